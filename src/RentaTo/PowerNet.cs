/*
 * Reads and switches Windows power plans by running powercfg.exe through ExeNet and picking each
 * GUID out of its text output. Both reading methods use one parsing rule: take the text between
 * the first colon and the first opening parenthesis, then trim it. For example, "Power Scheme
 * GUID: 381b4222-… (Balanced)" yields "381b4222-…". setCurrentPowerScheme passes its GUID to
 * powercfg unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RentaTo
{
    public class PowerNet
    {
        public struct GUIDs
        {
            public string GuidRoot;
            public string GuidSub;
            public string GuidItem;
        }

        /// <summary>
        /// 获取当前计算机电源模式列表
        /// </summary>
        /// <returns>
        /// 每一个元素为一种电源模式GUID,类似 381b4222-f694-41f0-9685-ff5bb260df2e
        /// </returns>
        public static List<string> listPowerScheme()
        {
            List<string> ret = new List<string>();
            string guid = string.Empty;                                 // 模式GUID
            string strExe = ExeNet.ExtAppStr("powercfg.exe", "/list");  // output    | 命令执行结果
            // 格式化返回数据
            string[] strArr = strExe.Split(new char[] { '\r', '\n' });
            foreach (string str in strArr)
            {
                // A line qualifies only if it holds the literal text GUID plus a colon and a
                // parenthesis. Header lines, separators and the empty strings left by splitting on
                // both \r and \n are skipped.
                if (str.Contains("GUID") && str.Contains(":") && str.Contains("("))
                {
                    guid = str.Substring(str.IndexOf(":") + 1, str.IndexOf("(") - str.IndexOf(":") - 1).Trim();
                    ret.Add(guid);
                }
            }
            return ret;
        }
        /// <summary>
        /// 获取当前计算机活动的电源模式
        /// </summary>
        /// <returns>模式GUID,类似 381b4222-f694-41f0-9685-ff5bb260df2e</returns>
        public static string getCurrentPowerScheme()
        {
            string guid = string.Empty;                                 // 模式GUID
            string strExe = ExeNet.ExtAppStr("powercfg.exe", "/getactivescheme");  // output    | 命令执行结果
            // If the output lacks either marker, the empty string is returned instead of a GUID.
            if( strExe.Contains(":") && strExe.Contains( "(" ) )
                guid = strExe.Substring(strExe.IndexOf(":") + 1, strExe.IndexOf("(") - strExe.IndexOf(":") - 1).Trim();
            return guid;
        }
        /// <summary>
        /// 设置当前计算机活动的电源模式
        /// </summary>
        /// <param name="guid">模式GUID,类似 381b4222-f694-41f0-9685-ff5bb260df2e</param>
        /// <returns>成功或失败</returns>
        public static bool setCurrentPowerScheme(string guid)
        {
            bool ret = false;
            string strExeRet = string.Empty;
            // The result is exactly what ExtApp reports, and the command output in strExeRet is
            // discarded.
            if (ExeNet.ExtApp("powercfg.exe", out strExeRet, "/setactive", guid) )
                ret = true;
            return ret;
        }

    }
}
