/*
 * Runs an external program hidden, with its arguments joined by spaces and its standard output
 * captured, and returns that output. Each call of ExtApp or ExtAppStr also stores its output in a
 * shared static field, which ExeShowLog exposes. FileNet's Delete, Copy and Rename build cmd.exe
 * commands on top of ExtApp.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RentaTo
{
    public class ExeNet
    {
        /// <summary>
        /// Shared by ExtApp and ExtAppStr and overwritten on each call, so ExeShowLog only reflects
        /// the latest run.
        /// </summary>
        static string outputLog = string.Empty;
        public static string ExeShowLog
        {
            get
            {
                return outputLog;
            }
        }

        /// <summary>
        /// ShellCmd
        /// </summary>
        /// <param name="exefile">可执行文件</param>
        /// <param name="args">参数</param>
        /// <returns></returns>
        public static bool ExtApp(string exefile, out string outputResaultLog, params object[] args)
        {
            bool success = false;
            string log = string.Empty;
            string arg = string.Empty;
            // Each argument is followed by one space, so "/c", "DEL", "x" becomes "/c DEL x " with
            // a trailing space. A null element throws here, outside the try.
            foreach (object temp in args)
            {
                arg = arg + temp.ToString() + " ";
            }
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = exefile;
            psi.Arguments = arg;
            psi.CreateNoWindow = true;
            // Shell execution must be off for RedirectStandardOutput to work.
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process p = new Process();
            p.StartInfo = psi;
            try
            {
                p.Start();
                // Output is read to the end, then the exit is waited for before the exit code is
                // checked. Only exit code zero counts as success; any exception leaves success false.
                log = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode == 0) success = true;
                p.Close();
            }
            catch
            {
                if (p != null) p.Close();
            }
            // After an exception, both the out value and ExeShowLog hold whatever was read before
            // it, which is an empty string when the start itself failed.
            outputResaultLog = log;
            outputLog = log;
            return success;
        }
        public static string ExtAppStr(string exefile, params object[] args)
        {
            string log = string.Empty;
            string arg = string.Empty;
            foreach (object temp in args)
            {
                arg = arg + temp.ToString() + " ";
            }
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = exefile;
            psi.Arguments = arg;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process p = new Process();
            p.StartInfo = psi;
            try
            {
                // Unlike ExtApp, this method does not wait for the process or check its exit code.
                // The result is the standard output read until the stream closes, or an empty
                // string when starting fails.
                p.Start();
                log = p.StandardOutput.ReadToEnd();
                p.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("ExtAppStr:" + ex.Message);
                if (p != null) p.Close();
            }
            outputLog = log;
            return log;
        }

        /// <summary>
        /// ShellCmd with PowerShell script
        /// </summary>
        /// <param name="psFilePath">PowerShell script file</param>
        /// <returns></returns>
        /// <remarks>bool RunPsFile(text.ps1, args)</remarks>
        bool RunPsFile(string psFilePath, string args = null)
        {
            try
            {
                // A missing script gives false. Otherwise PowerShell starts with the execution
                // policy bypassed, and true is returned as soon as it starts, without waiting for
                // the script or reading its output.
                if (!File.Exists(psFilePath))
                    return false;

                string arguments = (string.IsNullOrEmpty(args) ? string.Empty : args);
                Process.Start("Powershell.exe", "-ExecutionPolicy ByPass -file \"" + psFilePath + "\" " + arguments);
                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
