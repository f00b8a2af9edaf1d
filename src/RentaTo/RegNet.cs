/*
 * Reads and writes the Windows registry under a given root key. It checks whether a key or value
 * exists, lists subkeys, reads a value as text or a boxed number, creates keys, sets values,
 * grants the current user full control, and deletes keys or values. Each method opens the subkey
 * it needs, and all except ChangeRegSecurity close it before returning. GetRegKeyValue and
 * SetRegValue call IsExistRegKey first, and SetRegValue takes binary data as comma-separated hex
 * text. UpdateRegistry broadcasts shell and setting-change notifications so other programs notice
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace RentaTo
{
    public class RegNet
    {
        /// <summary>
        /// Describes the event that has occurred. Typically, only one event is specified at a time.
        /// If more than one event is specified, the values contained in the <i>dwItem1</i> and <i>dwItem2</i>
        /// parameters must be the same, respectively, for all specified events. This parameter can be one
        /// or more of the following values. 
        /// </summary>
        [Flags]
        public enum SHEventID : long
        {
            SHCNE_ALLEVENTS = 0x7FFFFFFF,
            SHCNE_ASSOCCHANGED = 0x08000000,
            SHCNE_ATTRIBUTES = 0x00000800,
            SHCNE_CREATE = 0x00000002,
            SHCNE_DELETE = 0x00000004,
            SHCNE_DRIVEADD = 0x00000100,
            SHCNE_DRIVEADDGUI = 0x00010000,
            SHCNE_DRIVEREMOVED = 0x00000080,
            SHCNE_EXTENDED_EVENT = 0x04000000,
            SHCNE_FREESPACE = 0x00040000,
            SHCNE_MEDIAINSERTED = 0x00000020,
            SHCNE_MEDIAREMOVED = 0x00000040,
            SHCNE_MKDIR = 0x00000008,
            SHCNE_NETSHARE = 0x00000200,
            SHCNE_NETUNSHARE = 0x00000400,
            SHCNE_RENAMEFOLDER = 0x00020000,
            SHCNE_RENAMEITEM = 0x00000001,
            SHCNE_RMDIR = 0x00000010,
            SHCNE_SERVERDISCONNECT = 0x00004000,
            SHCNE_UPDATEDIR = 0x00001000,
            SHCNE_UPDATEIMAGE = 0x00008000,
            SHCNE_DISKEVENTS = 0x0002381F,
            SHCNE_GLOBALEVENTS = 0x0C0581E0,
            /// <summary>
            /// 0x80000000 is above the int range, which the long base type allows.
            /// </summary>
            SHCNE_INTERRUPT = 0x80000000
        }

        /// <summary>
        /// Flags
        /// </summary>
        [Flags]
        public enum SHFlags : int
        {
            /// <summary>
            /// The low values are type codes that tell how dwItem1 and dwItem2 are read, not
            /// independent bits. SHCNF_FLUSH and SHCNF_FLUSHNOWAIT are bits added on top of them.
            /// </summary>
            SHCNF_DWORD = 0x0003,
            SHCNF_IDLIST = 0x0000,
            SHCNF_PATHA = 0x0001,
            SHCNF_PATHW = 0x0005,
            SHCNF_PRINTERA = 0x0002,
            SHCNF_PRINTERW = 0x0006,
            SHCNF_FLUSH = 0x1000,
            SHCNF_FLUSHNOWAIT = 0x2000
        }

        /// <summary>
        /// UpdateRegistry broadcasts WM_SETTINGCHANGE, and SMTO_ABORTIFHUNG makes
        /// SendMessageTimeout return at once for windows that seem hung.
        /// </summary>
        private const int WM_SETTINGCHANGE = 0x1a;
        private const int SMTO_ABORTIFHUNG = 0x0002;

        /// <summary>
        /// SHChangeNotify
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void SHChangeNotify(SHEventID wEventId, SHFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// Not Refresh desktop
        /// </summary>
        static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);

        /// <summary>
        /// SendMessageTimeout
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SendMessageTimeout(IntPtr hWnd, int Msg,
        IntPtr wParam, string lParam, uint fuFlags, uint uTimeout, IntPtr lpdwResult);

        /// <summary>
        /// 判断注册表键名是否存在
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subkey"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        /// <remarks>bool IsExistRegKey(root, subkey)</remarks>
        public static bool IsExistRegKey(RegistryKey root, string subkey, string name = null)
        {
            // With no name, true only means the subkey opens. With a name, a value of exactly that
            // name must exist, matched with ==, so the case must agree. A missing subkey gives
            // false, and the read-only key is closed before returning.
            bool exist = false;
            RegistryKey key = root.OpenSubKey(subkey);

            if (key != null)
            {
                if (string.IsNullOrEmpty(name))
                    exist = true;
                else
                {
                    string[] keyValues = key.GetValueNames();
                    foreach (string _value in keyValues)
                    {
                        if (_value == name)
                            exist = true;
                    }
                }
                key.Close();
            }
            return exist;
        }

        /// <summary>
        /// 遍历注册表中所有的子键
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        /// <remarks>List<strsing> ListRegKey(root, subkey)</remarks>
        public static System.Collections.Generic.List<string> ListRegKey(RegistryKey root, string subkey = null)
        {
            System.Collections.Generic.List<string> subKeys = new System.Collections.Generic.List<string>();
            string[] s;
            if (string.IsNullOrEmpty(subkey))
                s = root.GetSubKeyNames();
            else
            {
                RegistryKey regKey = root.OpenSubKey(subkey);
                s = regKey.GetSubKeyNames();
                regKey.Close();
            }
            foreach (string subName in s)
            {
                subKeys.Add(subName);
            }
            return subKeys;
        }

        /// <summary>
        /// 获取注册表键的指定属性的值
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subkey"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        /// <remarks>object GetRegKeyValue(root, subkey, name)</remarks>
        public static object GetRegKeyValue(RegistryKey root, string subkey, string name)
        {
            object value = string.Empty;
            RegistryKey key = root.OpenSubKey(subkey, true);
            if (key != null)
            {
                // This check opens the subkey a second time. A missing value then returns the
                // empty string instead of letting GetValueKind throw.
                if (!IsExistRegKey(root, subkey, name))
                {
                    key.Close();
                    return value;
                }

                switch (key.GetValueKind(name))
                {
                    // Each byte becomes two lowercase hex digits followed by a comma, trailing one
                    // included. For example, bytes 0x0A and 0xFF become "0a,ff,".
                    case RegistryValueKind.Binary:
                        string inf = "";
                        byte[] keyValue = (byte[])key.GetValue(name);
                        char[] chars = Encoding.ASCII.GetChars(keyValue);

                        foreach (byte temp in keyValue)
                        {
                            inf = inf + temp.ToString("x2") + ",";//x2表示16进制格式
                        }
                        value = inf;
                        break;
                    // DWord, QWord, String and ExpandString values are returned as GetValue gives
                    // them: a boxed int, a boxed long, or a string. GetValue expands environment
                    // variables in ExpandString values by default.
                    case RegistryValueKind.DWord:
                        value = key.GetValue(name);
                        break;
                    case RegistryValueKind.QWord:
                        value = key.GetValue(name);
                        break;
                    case RegistryValueKind.String:
                        value = key.GetValue(name);
                        break;
                    case RegistryValueKind.MultiString:
                        // The parts are appended to the initial empty string with no separator, so
                        // {"a","b"} becomes "ab".
                        string[] keyValues = (string[])key.GetValue(name);
                        for (int i = 0; i < keyValues.Count(); i++)
                        {
                            value = value + keyValues[i];
                        }
                        break;
                    case RegistryValueKind.ExpandString:
                        value = key.GetValue(name);
                        break;
                    // Other kinds, such as None or Unknown, give the text "Unknown".
                    default:
                        value = "Unknown";
                        break;
                }
            }
            if (key != null)
                key.Close();
            return value;
        }

        /// <summary>
        /// 创建注册表键
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subkey"></param>
        /// <remarks>void CreateRegSubkey(root, subkey)</remarks>
        public static void CreateRegSubkey(RegistryKey root, string subkey)
        {
            // CreateSubKey opens the key if it already exists and creates any missing levels of
            // the path.
            RegistryKey _key = root.CreateSubKey(subkey);
            _key.Close();
        }

        /// <summary>
        /// 修改指定属性值、没有则新建、有则打开属性键
        /// </summary>
        /// <param name="rootKey"></param>
        /// <param name="subKeyName"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="rvk"></param>
        /// <remarks>void SetRegValue(HKEY_*, Key, Name, Value, RegistryValueKind.*)</remarks>
        public static void SetRegValue(RegistryKey root, string subkey, string name, object value, RegistryValueKind rvk)
        {
            object setValue = value;
            RegistryKey key;
            // Afterwards the subkey exists and is open for writing, whether it was created here or
            // reopened.
            if (!IsExistRegKey(root, subkey))
            {
                key = root.CreateSubKey(subkey);
            }
            else
            {
                key = root.OpenSubKey(subkey, true);
            }
            if (rvk == RegistryValueKind.Binary)
            {
                // value's text is split on commas and each part parsed as hex, so "0a,ff" becomes
                // {0x0A, 0xFF}. An empty part or non-hex text throws, and this method catches
                // nothing. For other kinds, value must already suit rvk, such as an int for DWord.
                string[] valueToByte = value.ToString().Split(',');
                byte[] newvalue = new byte[valueToByte.Length];
                for (int i = 0; i < newvalue.Length; i++)
                {
                    newvalue[i] = Convert.ToByte(valueToByte[i], 16);
                }
                setValue = newvalue;
            }
            key.SetValue(name, setValue, rvk);
            // Flush writes the key's changes to storage before the handle is closed.
            key.Flush();
            key.Close();
        }

        /// <summary>
        /// 修改注册文件的安全属性为FullControl
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subkey"></param>
        /// <returns></returns>
        /// <remarks>void ChangeRegSecurity(HKEY_*, subkey)</remarks>
        public static bool ChangeRegSecurity(RegistryKey root, string subkey)
        {
            bool success = false;
            try
            {
                string userName = Environment.UserDomainName + "\\" + Environment.UserName;
                RegistrySecurity regSecurity = new RegistrySecurity();
                regSecurity.AddAccessRule(new RegistryAccessRule(userName, RegistryRights.FullControl,
                InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow));

                // Opened with the right to change its permissions, which SetAccessControl needs.
                RegistryKey VersionKey = root.OpenSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions);
                VersionKey.SetAccessControl(regSecurity);
                VersionKey.Close();
                success = true;
            }
            catch (UnauthorizedAccessException uae)
            {
                Console.WriteLine("ChangeRegistrySecurity:{0}", uae.Message);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// 删除键
        /// </summary>
        /// <param name="root">HKEY_*</param>
        /// <param name="subkey">键的路径</param>
        /// <param name="name">键名</param>
        public static void DeleteRegKey(RegistryKey root, string subkey, string name, bool IsKeyName = false)
        {
            // IsKeyName chooses between deleting a value (true) and a whole subkey tree (false).
            // The name is looked for among value names or subkey names, with exact case, and
            // nothing happens when none matches. The subkey must exist, because it is opened
            // writable and used without a null check.
            string[] subKeys;
            RegistryKey regKey = root.OpenSubKey(subkey, true);
            subKeys = regKey.GetSubKeyNames();
            if (IsKeyName)
                subKeys = regKey.GetValueNames();

            foreach (string _subkey in subKeys)
            {
                if (_subkey == name)
                {
                    if (IsKeyName)
                        regKey.DeleteValue(name);
                    else
                        regKey.DeleteSubKeyTree(name);
                }
            }
            regKey.Close();
        }

        /// <summary>
        /// 刷新注册表立即生效
        /// </summary>
        public static void UpdateRegistry()
        {
            // SHChangeNotify with all events and no items asks the shell to refresh, and FLUSH
            // makes the call return only after it is handled. WM_SETTINGCHANGE is then broadcast
            // with no section name, waiting up to 100 ms for each window.
            SHChangeNotify(SHEventID.SHCNE_ALLEVENTS, SHFlags.SHCNF_PATHA | SHFlags.SHCNF_PRINTERA | SHFlags.SHCNF_FLUSH, IntPtr.Zero, IntPtr.Zero);
            SendMessageTimeout(HWND_BROADCAST, WM_SETTINGCHANGE, IntPtr.Zero, null, SMTO_ABORTIFHUNG, 100, IntPtr.Zero);
        }
    }
}
