/*
 * Maps a remote share to a local drive letter through the Windows networking API in mpr.dll, and
 * separately resolves a computer name to its addresses. Connect builds a single NETRESOURCE
 * describing a disk share and first clears the drive letter through Disconnect. It then calls
 * WNetAddConnection2A and returns the raw Windows error code, leaving callers to decide how to
 * react. RemoteNetDeviceIP does not touch the mapping calls: it asks DNS and returns each address
 * prefixed with two backslashes. The structures and enums mirror their Win32 counterparts, so
 * their field order and numeric values must stay unchanged for marshaling to work.
 */
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
namespace RentaTo
{
    public class RcNet
    {
        /// <summary>
        /// NETRESOURCEstructure; This structure is used to create a connection to a network resource.
        /// </summary>
        private struct NETRESOURCE
        {
            public RESOURCE_SCOPE dwScope;
            public RESOURCE_TYPE dwType;
            public RESOURCE_DISPLAYTYPE dwDisplayType;
            public RESOURCE_USAGE dwUsage;
            /// <summary>
            /// The A-suffixed entry points take single-byte strings, which is why every string
            /// field and parameter is marshaled as LPStr. Switching to wide strings would also
            /// require the W functions.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpLocalName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpRemoteName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpComment;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpProvider;
        }

        /// <summary>
        /// These are Windows system error codes that the WNet calls can return, useful for reading
        /// the ints that Connect and Disconnect hand back.
        /// </summary>
        private enum ExitCode : int
        {
            ERROR_SUCCESS = 0,
            ERROR_ACCESS_DENIED = 5,
            ERROR_NOT_ENOUGH_MEMORY = 8,
            ERROR_READ_FAULT = 30,
            Windows_cannot_find_the_network_path = 51,
            ERROR_BAD_NETPATH = 53,
            ERROR_NETWORK_BUSY = 54,
            ERROR_NETWORK_ACCESS_DENIED = 65,
            ERROR_BAD_DEV_TYPE = 66,
            ERROR_BAD_NET_NAME = 67,
            ERROR_REQ_NOT_ACCEP = 71,
            ERROR_ALREADY_ASSIGNED = 85,
            ERROR_INVALID_PASSWORD = 86,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_OPEN_FAILED = 110,
            ERROR_INVALID_LEVEL = 124,
            ERROR_BUSY = 170,
            ERROR_MORE_DATA = 234,
            ERROR_NO_BROWSER_SERVERS_FOUND = 6118,
            ERROR_NO_NETWORK = 1222,
            ERROR_INVALID_HANDLE_STATE = 1609,
            ERROR_EXTENDED_ERROR = 1208,
            ERROR_DEVICE_ALREADY_REMEMBERED = 1202,
            ERROR_NO_NET_OR_BAD_PATH = 1203,
            the_user_has_not_been_granted_the_requested_logon_type_at_this_computer = 1385,
            unknown_user_name_or_bad_password = 1326,
            ERROR_ACCOUNT_RESTRICTION = 1327,
            ERROR_INVALID_WORKSTATION = 1329,
            logon_request_contained_an_invalid_logon_type_value = 1367,
        }
        /// <summary>
        /// RESOURCE_DISPLAYTYPE enumeration; These values specify the type of resource for display purposes.
        /// </summary>
        private enum RESOURCE_DISPLAYTYPE : int
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0x0,
            RESOURCEDISPLAYTYPE_DOMAIN = 0x1,
            RESOURCEDISPLAYTYPE_SERVER = 0x2,
            RESOURCEDISPLAYTYPE_SHARE = 0x3,
            RESOURCEDISPLAYTYPE_FILE = 0x4,
            RESOURCEDISPLAYTYPE_GROUP = 0x5,
            RESOURCEDISPLAYTYPE_NETWORK = 0x6,
            RESOURCEDISPLAYTYPE_ROOT = 0x7,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 0x8,
            RESOURCEDISPLAYTYPE_DIRECTORY = 0x9,
            RESOURCEDISPLAYTYPE_TREE = 0xa,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 0xb
        }
        /// <summary>
        /// RESOURCE_SCOPE enumeration; These values specify how to enumerate network objects.
        /// </summary>
        private enum RESOURCE_SCOPE : int
        {
            RESOURCE_CONNECTED = 0x1,
            RESOURCE_GLOBALNET = 0x2,
            RESOURCE_REMEMBERED = 0x3,
            RESOURCE_RECENT = 0x4,
            RESOURCE_CONTEXT = 0x5
        }

        /// <summary>
        /// RESOURCE_TYPE enumeration; These values indicate the type of resource.
        /// </summary>
        private enum RESOURCE_TYPE : int
        {
            RESOURCETYPE_ANY = 0x0,
            RESOURCETYPE_DISK = 0x1,
            RESOURCETYPE_PRINT = 0x2,
            RESOURCETYPE_RESERVED = 0x8,
        }
        /// <summary>
        /// RESOURCE_USAGE enumeration; These values specify how to enumerate network objects.
        /// </summary>
        private enum RESOURCE_USAGE : int
        {
            RESOURCEUSAGE_CONNECTABLE = 0x00000001,
            RESOURCEUSAGE_CONTAINER = 0x00000002,
            RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,
            RESOURCEUSAGE_SIBLING = 0x00000008,
            RESOURCEUSAGE_ATTACHED = 0x00000010,
            /// <summary>
            /// The three flags are combined by bitwise OR: 0x1 | 0x2 | 0x10 gives 0x13.
            /// </summary>
            RESOURCEUSAGE_ALL = (RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED),
        }

        /// <summary>
        /// The native call reads the array as a pointer to its first element, so a one-element
        /// array supplies the single structure it expects.
        /// </summary>
        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2A([In] NETRESOURCE[] lpNetResource, [MarshalAs(UnmanagedType.LPStr)]string lpPassword, [MarshalAs(UnmanagedType.LPStr)]string lpUserName, int dwFlags);
        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2A([MarshalAs(UnmanagedType.LPStr)]string sharename, int dwFlags, int fForce);

        /// <summary>
        /// 获取远程电脑的网络地址列表
        /// </summary>
        public static List<string> RemoteNetDeviceIP(string computerName)
        {
            List<string> ips = new List<string>();
            try
            {
                // GetHostEntry throws when the name cannot be resolved. The empty catch turns
                // that, and any other failure, into an empty list.
                IPHostEntry hostEntry = Dns.GetHostEntry(computerName);
                foreach (IPAddress address in hostEntry.AddressList)
                {
                    if (address.ToString().Length > 0)
                        ips.Add(@"\\" + address.ToString());
                }
            }
            catch { }
            return ips;
        }
        /// <summary>
        /// 将指定的远程路径连接到本地磁盘，该方法为 WNetAddConnection2 方法的封装
        /// </summary>
        /// <param name="remotePath">远程路径</param>
        /// <param name="localDriveLetter">本地盘符</param>
        /// <param name="userName">认证用户名</param>
        /// <param name="password">认证密码</param>
        /// <returns>
        /// 错误码：Windows 网络错误码 see:http://msdn.microsoft.com/en-us/library/windows/desktop/ms681388(v=vs.85).aspx
        /// 0 操作成功；5 访问被拒绝；86 用户名或密码错误；1326 用户名不存在或密码错误
        /// </returns>
        public static int Connect(string remotePath, string localDriveLetter, string userName, string password)
        {
            NETRESOURCE[] nr = new NETRESOURCE[1];
            // lpComment and lpProvider stay null, which lets Windows choose the network provider
            // itself.
            nr[0].dwScope = RESOURCE_SCOPE.RESOURCE_GLOBALNET;
            nr[0].dwType = RESOURCE_TYPE.RESOURCETYPE_DISK;
            nr[0].dwDisplayType = RESOURCE_DISPLAYTYPE.RESOURCEDISPLAYTYPE_SHARE;
            nr[0].dwUsage = RESOURCE_USAGE.RESOURCEUSAGE_CONNECTABLE;
            nr[0].lpLocalName = localDriveLetter;
            nr[0].lpRemoteName = remotePath;

            // Cancels any existing mapping on this drive letter first, so the add does not fail
            // with ERROR_ALREADY_ASSIGNED (85). The cancel's own result is ignored, so a letter
            // that was never mapped is fine.
            Disconnect(localDriveLetter);
            // Password precedes user name in the native signature. Flag 1 is
            // CONNECT_UPDATE_PROFILE, which makes Windows remember the mapping in the user
            // profile.
            int errorCode = WNetAddConnection2A(nr, password, userName, 0x00000001);
            return errorCode;
        }
        /// <summary>
        /// 取消指定资源的连接，该方法为 WNetCancelConnection2 方法的封装
        /// </summary>
        /// <param name="localDriveLetter">本地盘符</param>
        /// <returns>
        /// 错误码：Windows 网络错误码 see:http://msdn.microsoft.com/en-us/library/windows/desktop/ms681414(v=vs.85).aspx
        /// 0 操作成功
        /// </returns>
        public static int Disconnect( string localDriveLetter)
        {
            // Flag 1 also removes the remembered profile entry, and a nonzero fForce drops the
            // connection even while files on it are open.
            int result = WNetCancelConnection2A(localDriveLetter, 1, 1);
            return result;
        }
    }
}
