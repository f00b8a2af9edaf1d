/*
 * Exposes the Windows language settings as static read-only properties, each calling straight into
 * kernel32 on every read with nothing cached, so a language change made while running shows up
 * immediately.
 */
using System.Runtime.InteropServices;

namespace RentaTo
{
    public class LangNet
    {
        /// <summary>
        /// Each import takes no arguments and returns a 16-bit language identifier.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern ushort GetUserDefaultUILanguage();
        [DllImport("kernel32.dll")]
        private static extern ushort GetSystemDefaultLangID();
        [DllImport("kernel32.dll")]
        private static extern ushort GetUserDefaultLangID();
        /// <summary>
        /// 获取用户默认界面语言
        /// </summary>
        public static ushort UserDefaultUILanguage
        {
            get { return GetUserDefaultUILanguage(); }
        }
        /// <summary>
        /// 获取用户默认语言ID
        /// </summary>
        public static ushort UserDefaultLangID
        {
            get { return GetUserDefaultLangID(); }
        }
        /// <summary>
        /// 获取系统默认语言ID
        /// </summary>
        public static ushort SystemDefaultLangID
        {
            get { return GetSystemDefaultLangID(); }
        }
    }
}
