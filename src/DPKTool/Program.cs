using System;
using System.Windows.Forms;

namespace DPKTool
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // On the first start bin\OA3Tool.cfg does not exist yet; Main's constructor writes it.
            string lang = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.Language);
            if (string.IsNullOrEmpty(lang))
                lang = Setting.CfgValue.DefaultUILanguage;
            Application.Run(new Main(lang));
        }
    }
}
