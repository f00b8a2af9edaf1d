/*
 * Static helpers for a Windows tool. They create, append to and delete files, find a cmd.exe to
 * read its product version, search folders for files by extension, read and write XML nodes
 * through XPath, detect WinPE from a registry start option, read the baseboard serial through WMI,
 * and run external programs with redirected output. The methods share no state except the public
 * static fields; StartProcess fills EXECOUTPUTLOG only when asked, so callers read that field
 * after the call. Most failures are caught inside: the caller gets an empty string, null, false or
 * a console message instead of an exception.
 */
using RentaTo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Management;

namespace DPKTool
{

    class Utils
    {
        public static string NEW_INJECTED_SN = string.Empty;
        public static string BIOSVENDOR = string.Empty;
        /// <summary>
        /// Holds the full standard output of the most recent StartProcess call made with
        /// IsOutPutLog true; calls without that flag leave the previous text in place.
        /// </summary>
        public static string EXECOUTPUTLOG = string.Empty;

        public static string AppName()
        {
            // Fallback returned only when reading the current process throws; on success the
            // process name gets ".exe" plus two trailing spaces, so a process named DPKTool yields
            // "DPKTool.exe  ".
            string appName = "xx.exe";
            try
            {
                Process process = Process.GetCurrentProcess();
                appName = process.ProcessName;
                
                return appName + ".exe  ";
            }
            catch(Exception ex)
            {
                Console.WriteLine("AppName:" + ex.Message);
                return appName;
            }
            
        }

        public const int DPKLENGTH = 29;

        public struct BIOSVendor
        {
            public const string INSYDE = "Insyde";
            public const string AMI = "American";
            public const string UNKNOWN = "other";
        }
        /// <summary>
        /// Writes cmdline as one line, appending to an existing file or creating a new one; errors
        /// are printed to the console and never reach the caller.
        /// </summary>
        public static void CreateFile(string scriptFile,string cmdline)
        {
            try
            {
                if(File.Exists(scriptFile))
                {
                    using (StreamWriter fileStream = File.AppendText(scriptFile))
                    {
                        fileStream.WriteLine(cmdline);
                    }
                }
                else
                {
                    TextWriter fileStream = new StreamWriter(scriptFile);
                    fileStream.WriteLine(cmdline);
                    fileStream.Flush();
                    fileStream.Close();
                    fileStream = null;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("CreateFile:" + ex.Message);
            }
            
        }

        /// <summary>
        /// 删除文件,文件为只读属性自动修改为可写属性
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void DeleteFile(string filePath)
        {
            try
            {
                // A missing file is silently ignored. File.Delete refuses read-only files, so the
                // flag is cleared first; setting Normal also drops any other attributes.
                if (File.Exists(filePath))
                {
                    //判断文件是否为只读属性，如果是，则更改文件属性为可写
                    if ((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        File.SetAttributes(filePath, FileAttributes.Normal);

                    File.Delete(filePath);
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("Error:" + e.Message);
            }
                      
        }

        /// <summary>
        /// 获取Windows OS version:6.1.7601.20084
        /// </summary>
        public static string GetOSVersion()
        {
            string result = string.Empty;
            string osCmd = @"C:\Windows\System32\cmd.exe";
            // Fallback drive letters, tried in this order only when C:\Windows\System32\cmd.exe is
            // absent; the first one holding cmd.exe wins.
            List<string> driList = new List<string>() {"W","D", "E", "F", "G", "H" };
            if (!File.Exists(osCmd))
            {
                for(int i=0;i< driList.Count;i++)
                {
                    if(File.Exists(driList[i]+":\\Windows\\System32\\cmd.exe"))
                    {
                        osCmd = driList[i] + ":\\Windows\\System32\\cmd.exe";
                        break;
                    }
                }
                // When no listed drive has cmd.exe, X: is used without a check; if it is missing
                // too, GetVersionInfo throws and nothing here catches it.
                if (!File.Exists(osCmd))
                    osCmd = @"X:\Windows\System32\cmd.exe";
            }
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(osCmd);
            result = version.ProductVersion;

            return result;
        }



        /// <summary>
        /// 检索某一路径下所有文件
        /// </summary>
        public static List<string> MapFiles(string dirPath, string fileExt, bool IsSubDir=false)
        {
            // A missing folder gives an empty list rather than an exception.
            List<string> result = new List<string>();
            if (Directory.Exists(dirPath))
            {
                DirectoryInfo fileDir = new DirectoryInfo(dirPath);
                FileInfo[] files = fileDir.GetFiles();
                foreach (FileInfo fi in files)
                {
                    // Only the extension is lowercased, and it includes the dot, so fileExt must
                    // be lowercase with a dot: "A.XML" matches ".xml" but nothing matches "xml" or
                    // ".XML".
                    if (fi.Extension.ToLower() == fileExt)
                        result.Add(fi.FullName);
                }
                if(IsSubDir)
                {
                    DirectoryInfo[] diArr = fileDir.GetDirectories();  
                    foreach (DirectoryInfo dir in diArr)
                    {
                        // Depth-first recursion: a folder's own files come before the results from
                        // its subfolders.
                        List<string> rf = MapFiles(dir.FullName, fileExt, true);
                        foreach (string r in rf)
                        {
                            result.Add(r);
                        }
                    }
                }
               
            }
            return result;
        }

        /// <summary>
        /// 读XML神奇节点内容
        /// </summary>
        /// <param name="xmlFile">XML文件</param>
        /// <param name="nodePath">节点路径，以"/"开头</param>
        /// <param name="attributeName">属性名，读取属性需此参数</param>
        public static string ReadXmlNode(string xmlFile, string nodePath,string attributeName = null)
        {
            string returnInfor = string.Empty;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(xmlFile);
                XmlNode node = doc.SelectSingleNode(nodePath);//"/Configurations/Mach"
                // A missing node gives null, while load or lookup errors give an empty string, so
                // callers can tell the two apart.
                if (node == null)
                    return null;
                // A node with any attributes never has its InnerText read. Without attributeName
                // the result stays empty, and a name the node lacks throws inside the try, which
                // also yields empty.
                if (node.Attributes.Count > 0)
                {
                    if (!String.IsNullOrWhiteSpace(attributeName))
                        returnInfor = node.Attributes[attributeName].Value;
                }
                else
                    returnInfor = node.InnerText;
            }
            catch
            {

            }
            return returnInfor;
        }

        /// <summary>
        /// 写XML神奇节点内容
        /// </summary>
        /// <param name="xmlFile">XML文件</param>
        /// <param name="nodePath">节点路径，以"/"开头</param>
        /// <param name="attributeName">属性名，写入节点需此参数</param>
        /// <param name="newValue">要写入的新内容</param>
        public static bool WriteXmlNode(string xmlFile, string nodePath,string newValue, string attributeName=null)
        {
            bool returnInfor = false;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(xmlFile);
                XmlNode node = doc.SelectSingleNode(nodePath);//"/Configurations/Mach"
                if (node == null)
                    return returnInfor;
                // Same branching as ReadXmlNode. A node that has attributes but gets no
                // attributeName is left unchanged, yet the file is still saved and true is
                // returned.
                if (node.Attributes.Count > 0)
                {
                    if (!String.IsNullOrWhiteSpace(attributeName))
                        node.Attributes[attributeName].Value = newValue;
                }
                else
                    node.InnerText = newValue;

                doc.Save(xmlFile);
                // True only after Save succeeds; a missing node or any exception returns false.
                returnInfor = true;
            }
            catch
            {
                
            }
            return returnInfor;
        }

    /// <summary>
    /// Scans the direct children of parentNode named childNode, each expected to hold Name and
    /// Value children. It reads or writes the Value of the first child whose Name text equals
    /// targetName. With newValue null or empty it returns that Value text, so an empty value can
    /// never be written. Otherwise it sets the value, saves the file and returns "write_OK". No
    /// match, or any exception such as a missing parent node or a missing Name or Value child,
    /// gives an empty string.
    /// </summary>
    public static string RWMultMatchNode(string xmlFile, string parentNode,string childNode, string targetName,string newValue = null)
        {
            string returnInfor = string.Empty;
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(xmlFile);
                XmlNode node = doc.SelectSingleNode(parentNode);
                foreach (XmlNode eachNode in node.ChildNodes)
                {
                    if (eachNode.Name != childNode)
                        continue;
                    else
                    {
                        //判断有无此Board ID
                        if (eachNode.SelectSingleNode("Name").InnerText == targetName)
                        {
                            if (String.IsNullOrEmpty(newValue))
                                returnInfor = eachNode.SelectSingleNode("Value").InnerText;
                            else
                            {
                                eachNode.SelectSingleNode("Value").InnerText = newValue;
                                doc.Save(xmlFile);
                                returnInfor = "write_OK";
                            }
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            return returnInfor;
        }

        /// <summary>
        /// 判断是否在WinPE
        /// </summary>
        public static bool IsRunWinPE()
        {
            bool runWinPE = false;
            // The option text is lowercased and trimmed before the prefix test, so " MININT" also
            // counts as WinPE.
            string option = RegNet.GetRegKeyValue(Registry.LocalMachine, "SYSTEM\\\\CurrentControlSet\\\\Control", "SystemStartOptions").ToString().ToLower().Trim();
            if (option.StartsWith("mini"))
                runWinPE = true;
            return runWinPE;
        }

        /// <summary>
        /// 获取SN
        /// </summary>
        public static string GetSerialNumber()
        {
            // Every Win32_BaseBoard instance overwrites serialNumber, so the last one wins; with
            // no instances the result is null.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_baseboard");
            string serialNumber = null;
            //执行该查询，迭代返回的值，从而获取序列号属性  
            foreach (ManagementObject mo in mos.Get())
            {
                serialNumber = mo["SerialNumber"].ToString();
            }
            return serialNumber;
        }

       public static bool StartProcess(string exefile, List<string> args, bool IsOutPutLog=false)
        {
            // Stays -1 when Start or reading throws, which makes the method return false; only
            // exit code 0 gives true.
            long exitCode = -1;
            string argStr = string.Empty;
            foreach (string arg in args)
            {
                // Each argument is followed by one space and none is quoted, so an argument
                // containing spaces must already carry its own quotes; {"/a","b c"} becomes "/a b
                // c ".
                argStr += arg + " ";
            }
            
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = exefile;
            psi.Arguments = argStr;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;

            Process process = new Process();
            process.StartInfo = psi;
            try
            {
                process.Start();
                // Output is redirected, so it is always drained, even when not logged, before
                // WaitForExit. Waiting first could block a child that fills the pipe buffer, and
                // neither call would return.
                if(IsOutPutLog)
                    EXECOUTPUTLOG = process.StandardOutput.ReadToEnd();
                else
                    process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
                process.Close();
            }
            catch
            {
                if (process != null)
                    process.Close();
            }
            
            if (0 == exitCode)
                return true;
            return false;
        }


        /// <summary>
        /// 调用调试工具返回信息
        /// </summary>
        public static string StartProcessStr(string exefile, List<string> args)
        {
            string strConsoleOutput=string.Empty;
            string argStr = string.Empty;
            foreach (string arg in args)
            {
                argStr += arg + " ";
            }

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = exefile;
            psi.Arguments = argStr;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;

            Process process = new Process();
            process.StartInfo = psi;
            try
            {
                process.Start();
                strConsoleOutput = process.StandardOutput.ReadToEnd();
                process.Close();
            }
            catch
            {
                if (process != null)
                    process.Close();
            }
            return strConsoleOutput;
        }

        /// <summary>
        /// Each line is the local time as yyyy/MM/dd HH:mm:ss.fff, then " -&gt; ", then the
        /// message. Write failures are swallowed, and the finally block flushes and closes whatever
        /// writer was opened.
        /// </summary>
        public static void LogDebug(string message)
        {
            TextWriter tw = null;
            try
            {
                // Each message is appended to the file. The path is relative to the current working
                // directory.
                tw = new StreamWriter("Debug.txt", true);
                string info = string.Format("{0} -> {1}", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"), message);
                tw.WriteLine(info);
            }
            catch
            {

            }
            finally
            {
                if (tw != null)
                {
                    tw.Flush();
                    tw.Close();
                    tw = null;
                }
            }

        }
    }
}
