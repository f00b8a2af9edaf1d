/*
 * Wraps file and folder work. INI values are read and written through the kernel32 profile calls,
 * and text lines are appended to files. Deletes, copies and renames are run as cmd.exe commands
 * through ExeNet.ExtApp, and files are searched recursively by extension. Other helpers check for
 * empty folders, locked files, read-only attributes and file size in whole megabytes. Most
 * failures become false, null, zero or an empty string; CreateFile writes the error to the console
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace RentaTo
{
    public class FileNet
    {
        /// <summary>
        /// 测试目录是否为空
        /// </summary>
        /// <param name="lpszDir"></param>
        /// <returns></returns>
        /// <remarks>bool pseudoEmptyFolder = PathIsDirectoryEmpty(folderpath);</remarks>
        [DllImport("Shlwapi.dll")]
        static extern bool PathIsDirectoryEmpty(string dirPath);

        /// <summary>
        /// ini文件读写-写
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// ini文件读写-读
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <param name="retVal"></param>
        /// <param name="size"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// ini文件数据库-读
        /// </summary>
        /// <remarks>string ReadIniData( Section,  Key, IniPath)</remarks>
        public static string ReadIniData(string Section, string Key, string NoText, string iniFilePath)
        {
            // A missing file gives an empty string, not NoText. With the file present, a missing
            // section or key yields NoText. The 1024-character buffer holds at most 1023
            // characters of a value plus its terminator.
            if (File.Exists(iniFilePath))
            {
                StringBuilder temp = new StringBuilder(1024);
                GetPrivateProfileString(Section, Key, NoText, temp, 1024, iniFilePath);
                return temp.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// ini文件数据库-写
        /// </summary>
        /// <remarks>bool WriteIniData(section, key, value, IniPath)</remarks>
        public static bool WriteIniData(string Section, string Key, string Value, string iniFilePath)
        {
            // Only writes to an existing file. WritePrivateProfileString returns zero on failure,
            // and that zero becomes false.
            if (File.Exists(iniFilePath))
            {
                int OpStation = WritePrivateProfileString(Section, Key, Value, iniFilePath);
                if (OpStation == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 文件创建
        /// </summary>
        /// <param name="scriptFile">文件名</param>
        /// <param name="cmdline">写入字符串</param>
        /// <remarks>void CreateFile(文件名，写入字符串)</remarks>
        public static void CreateFile(string scriptFile, string cmdline)
        {
            try
            {
                // An existing file gets cmdline appended as a new line. Otherwise a new file is
                // created holding just that line. Either way a line break follows cmdline.
                if (File.Exists(scriptFile))
                {
                    StreamWriter streamWriter = File.AppendText(scriptFile);
                    streamWriter.WriteLine(cmdline);
                    streamWriter.Flush();
                    streamWriter.Close();
                    streamWriter = null;
                }
                else
                {
                    TextWriter tw = new StreamWriter(scriptFile);
                    tw.WriteLine(cmdline);
                    tw.Flush();
                    tw.Close();
                    tw = null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CreateFile:" + ex.Message);
            }
        }

        /// <summary>
        /// Builds, for example, cmd.exe /c DEL "C:\a.txt" /f /q, or RMDIR "C:\dir" /s /q for a
        /// folder, and only an exit code of zero counts as success. The captured text goes into the
        /// local outputLog parameter; callers can read it through ExeNet.ExeShowLog.
        /// </summary>
        public static bool Delete(string fileFullPath, string outputLog, bool IsFolder = false)
        {
            string command = (IsFolder ? "RMDIR" : "DEL");
            string arg = (IsFolder ? "/s /q" : "/f /q");
            if (ExeNet.ExtApp("cmd.exe", out outputLog, "/c", command, "\"" + fileFullPath + "\"", arg))
                return true;
            else
                return false;
        }

        /// <summary>
        /// The XCOPY switches: /c continues past errors, /h includes hidden and system files, /r
        /// overwrites read-only files, /i treats the destination as a folder, /k keeps attributes,
        /// /f lists full names and /y skips prompts. For a folder, /e is added so subfolders are
        /// copied too, including empty ones.
        /// </summary>
        public static bool Copy(string sourcePath, string destPath, string outputLog, bool IsFolder = false, bool IsRename = false)
        {
            bool success = false;
            string command = "XCOPY";
            string arg = "/chrikfy";
            if (IsFolder)
                arg = "/cherikfy";
            // IsRename switches to COPY /y so the file gets the name given in destPath. The
            // destination folder is created first, because COPY does not create folders.
            if (IsRename)
            {
                command = "COPY";
                arg = "/y";
                //检查是否重命名至新子目录
                string folderPath = Path.GetDirectoryName(destPath);
                if (!Directory.Exists(folderPath))
                    Directory.CreateDirectory(folderPath);
            }
            // Example: Copy("C:\a.txt", "D:\b\c.txt", log, false, true) first creates D:\b, then
            // runs cmd.exe /c COPY "C:\a.txt" "D:\b\c.txt" /y.
            if (ExeNet.ExtApp("cmd.exe", out outputLog, "/c", command, "\"" + sourcePath + "\"", "\"" + destPath + "\"", arg))
                success = true;

            return success;
        }

        /// <summary>
        /// 重命名文件
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <param name="newFileName"></param>
        /// <returns></returns>
        public static bool Rename(string fileFullPath, string newFileName, string outputLog)
        {
            // RENAME accepts only a bare new name as its second argument, not a path, so
            // newFileName must hold just the file name.
            if (ExeNet.ExtApp("cmd.exe", out outputLog, "/c", "RENAME", "\"" + fileFullPath + "\"", "\"" + newFileName + "\""))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 扫描文件并返回文件的路径
        /// </summary>
        /// <param name="dirPath"></param>
        /// <param name="fileExt">"*.*"</param>
        /// <param name="IsSubDir"></param>
        /// <param name="excludeFileName"></param>
        /// <returns></returns>
        /// <remarks>MapFiles(dirPath, fileExt, IsSubDir, excludeFileName)</remarks>
        public static System.Collections.Generic.List<string> MapFiles(string dirPath, string fileExt, bool IsSubDir = true, string excludeFileName = null)
        {
            System.Collections.Generic.List<string> pathList = new System.Collections.Generic.List<string>();
            // A missing dirPath gives null, not an empty list, so callers must check for null.
            if (!Directory.Exists(dirPath))
                return null;

            DirectoryInfo di = new DirectoryInfo(dirPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                // fileExt is compared against FileInfo.Extension, which includes the dot, with
                // both sides lowered. So ".XML" matches "a.xml", and fileExt must be an extension
                // with its dot.
                if (fi.Extension.ToLower() == fileExt.ToLower())
                {
                    if (!string.IsNullOrEmpty(excludeFileName))
                    {
                        if (fi.Name.ToLower().Equals(excludeFileName.ToLower()))
                        {
                            continue;
                        }
                    }
                    pathList.Add(fi.FullName);
                }
            }
            if (IsSubDir)
            {
                foreach (DirectoryInfo di1 in di.GetDirectories())
                {
                    // The recursive call passes only the path and the extension, so IsSubDir stays
                    // true and every deeper level is searched. Exclusion is applied here, by file
                    // name, to the paths each subfolder returns. Each subfolder exists at this
                    // point, so the returned list is not null.
                    System.Collections.Generic.List<string> subPath = MapFiles(di1.FullName, fileExt.ToLower());
                    foreach (string str in subPath)
                    {
                        if (!string.IsNullOrEmpty(excludeFileName))
                        {
                            string excludeFile = Path.GetFileName(str);
                            if (excludeFile.ToLower().Equals(excludeFileName.ToLower()))
                            {
                                continue;
                            }
                        }
                        pathList.Add(str);
                    }
                }
            }
            return pathList;
        }

        /// <summary>
        /// 参数目录是否为空
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        /// <remarks>bool IsDirectoryEmpty(dirPath)</remarks>
        public static bool IsDirectoryEmpty(string dirPath)
        {
            // Shlwapi's PathIsDirectoryEmpty is true only for an existing folder holding no files
            // or subfolders, and false for a missing path or a file.
            bool status = PathIsDirectoryEmpty(dirPath);
            return status;
        }

        /// <summary>
        /// 判断文件是否被占用
        /// </summary>
        /// <param name="fileName">文件的绝对路径</param>
        /// <remarks>bool IsFileInUse(fileName)</remarks>
        public static bool IsFileInUse(string fileName)
        {
            // inUse starts true, and only a successful open with FileShare.None clears it. Any
            // failure to open therefore reports the file as in use, including a missing file,
            // denied access, or a handle another process holds.
            bool inUse = true;
            FileStream fs = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                inUse = false;
            }
            catch
            {
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
            return inUse;//true表示正在使用,false没有使用
        }

        /// <summary>
        /// 变更文件属性为normal
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        /// <remarks>bool ResetFileAttributes(filePath)</remarks>
        public static bool ResetFileAttributes(string filePath)
        {
            try
            {
                // Only a read-only file is changed. Setting Normal then also clears its hidden,
                // system and archive flags. The result is true even when nothing changed, and
                // false only when an exception occurs, such as for a missing file.
                if ((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 返回文件的大小MB
        /// </summary>
        /// <param name="fileFullName"></param>
        /// <returns></returns>
        /// <remarks>float FileMBSize(fileName)</remarks>
        public static long GetFileMBSize(string fileFullName)
        {
            long fileMBSize = 0;  // 返回的文件大小
            if(!File.Exists(fileFullName))
                return fileMBSize;
            try
            {
                FileInfo fileInfo = new FileInfo(fileFullName);
                // Integer division truncates the size. For example, 5,242,879 bytes becomes 5119
                // KB, then 4 MB, and any file under 1 MB gives 0, the same as a missing file.
                long fileByteSize = fileInfo.Length / 1024 / 1024;
                fileMBSize = fileByteSize;
            }
            catch
            {
            }
            return fileMBSize;
        }
    }
}
