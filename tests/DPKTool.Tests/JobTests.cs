using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DPKTool;
using Xunit;

// Main keeps its state in statics and in files beside the program: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DPKTool.Tests
{
    /// <summary>
    /// The Online, Offline and Erase jobs through Main's own code, on the firmware stand-in
    /// (stubs/FirmwareTools) in a DPK_FIRMWARE folder made anew for each machine.
    /// </summary>
    public class JobTests : IDisposable
    {
        string firmware;
        Main main;

        /// <summary>
        /// A control on the thread that runs the windows' message loop. Mono's X11 driver hangs
        /// when a window scrolls on another thread while this one reads the display's events.
        /// </summary>
        internal static readonly Control Window = StartWindowThread();

        static Control StartWindowThread()
        {
            Control control = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                control = new Control();
                IntPtr handle = control.Handle;
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        static JobTests()
        {
            // As on Windows under a debugger: a job thread that touches the window fails.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
            // The program's folder paths end with a separator (its BaseDirectory does, as on
            // Windows); the test AppDomain's under Mono does not: add it and work out Main's and
            // Setting's paths again.
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            if (!setup.ApplicationBase.EndsWith("/"))
            {
                setup.ApplicationBase += "/";
                typeof(Setting).TypeInitializer.Invoke(null, null);
                typeof(Main).TypeInitializer.Invoke(null, null);
            }
        }

        public JobTests()
        {
            NewFirmware(null, null);
            foreach (string dir in new[] { Main.BIN_PATH, Main.OFFLINE_PATH })
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            File.Delete(Main.LOG_FILE);
            // As Program.Main does: the window lives on one thread that runs its message loop, and
            // the job threads hand their log lines over to it.
            main = (Main)Window.Invoke(new Func<Main>(() =>
            {
                Main window = new Main("en-US");
                IntPtr handle = window.Handle;
                return window;
            }));
            // No report marker left by an earlier test.
            Utils.DeleteFile((string)typeof(Main).GetField("REPORT_LOG_FILE", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        public void Dispose()
        {
            // A message box that the job opened over the window may still be closing.
            for (int i = 0; i < 50 && main.OwnedForms.Length > 0; i++)
                Thread.Sleep(100);
            main.Invoke(new Action(main.Dispose));
        }

        void NewFirmware(string key, string keyId)
        {
            firmware = Path.Combine(Main.CURRENT_DIR_PATH, "firmware");
            if (Directory.Exists(firmware))
                Directory.Delete(firmware, true);
            Directory.CreateDirectory(firmware);
            File.WriteAllText(Path.Combine(firmware, "serial"), "SN0001");
            if (key != null)
                File.WriteAllText(Path.Combine(firmware, "key"), key);
            if (keyId != null)
                File.WriteAllText(Path.Combine(firmware, "keyid"), keyId);
            Environment.SetEnvironmentVariable("DPK_FIRMWARE", firmware);
        }

        string Firmware(string file)
        {
            string path = Path.Combine(firmware, file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }

        /// <summary>
        /// Runs Main's method on the window's thread, as its events run.
        /// </summary>
        object Call(string method, params object[] args)
        {
            return main.Invoke(new Func<object>(() => typeof(Main).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, args)));
        }

        /// <summary>
        /// Clicks the job's button, answers its dialogs with the given captions, and waits until the
        /// job gives Exit back.
        /// </summary>
        void Run(string job, params string[] answers)
        {
            // As Form1_Load does: the key ID in the firmware decides between writing and erasing.
            Call("ShowDpkOrSnInfo", null, null, null);
            Call(job, null, EventArgs.Empty);
            foreach (string caption in answers)
                Click(caption);
            Button exit = (Button)typeof(Main).GetField("btnExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            for (int i = 0; i < 300 && !exit.Enabled; i++)
                Thread.Sleep(100);
            Assert.True(exit.Enabled);
        }

        internal static void Click(string caption)
        {
            Button button = Find(caption);
            button.Invoke(new Action(button.PerformClick));
        }

        /// <summary>
        /// Waits for a shown button captioned caption in an open form.
        /// </summary>
        static Button Find(string caption)
        {
            Button button = null;
            for (int i = 0; i < 300 && button == null; i++)
            {
                Thread.Sleep(100);
                button = Application.OpenForms.Cast<Form>().ToList().SelectMany(Buttons).FirstOrDefault(b => b.Text == caption && b.Visible);
            }
            Assert.NotNull(button);
            return button;
        }

        static IEnumerable<Button> Buttons(Control parent)
        {
            return parent.Controls.OfType<Button>().Concat(parent.Controls.Cast<Control>().SelectMany(Buttons));
        }

        static string Log()
        {
            return File.ReadAllText(Main.LOG_FILE);
        }

        [Fact]
        public void Online_DownloadsWritesAndReportsANewKey()
        {
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.IPAddress, "127.0.0.1");
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.BusinessID, "b1");
            Run("btnOnline_Click", "Download");
            Assert.Equal("3300000000001", Firmware("keyid"));
            Assert.Equal(29, Firmware("key").Length);
            Assert.Equal("3300000000001", Firmware("reported"));
            Assert.Equal("3300000000001", Main.BIOSDPKID);
            Assert.True(File.Exists(Main.CURRENT_DIR_PATH + "OA3_LOG/3300000000001.log"));
        }

        [Fact]
        public void Online_StopsAtAnInvalidServerIP()
        {
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.BusinessID, "b1");
            Run("btnOnline_Click");
            Assert.Contains("Server IP address is invalid", Log());
            Assert.Equal(string.Empty, Firmware("issued"));
        }

        [Fact]
        public void Offline_WritesReportsAndRemovesEachKeyXmlInTurn()
        {
            foreach (string id in new[] { "3311111111111", "3322222222222" })
                File.WriteAllText(Path.Combine(Main.OFFLINE_DPK_PATH, id + ".xml"), "<Key><ProductKey>BCDFG-HJKMP-QRTVW-XY234-6789" + id[3] + "</ProductKey><ProductKeyID>" + id + "</ProductKeyID></Key>");
            foreach (string id in new[] { "3311111111111", "3322222222222" })
            {
                // The next machine on the line.
                NewFirmware(null, null);
                Run("btnOffline_Click");
                Assert.Equal(id, Firmware("keyid"));
                Assert.True(File.Exists(Path.Combine(Main.OFFLINE_CBR_PATH, id + ".xml")));
                Assert.False(File.Exists(Path.Combine(Main.OFFLINE_DPK_PATH, id + ".xml")));
            }
            Assert.False(File.Exists(Main.OFFLINE_DPK_BIN_FILE));
        }

        [Fact]
        public void Offline_StopsWithNoKeyXml()
        {
            Run("btnOffline_Click");
            Assert.Contains("No xml file in:", Log());
            Assert.Equal(string.Empty, Firmware("key"));
        }

        [Fact]
        public void Erase_ClearsTheKeyInTheFirmware()
        {
            NewFirmware("BCDFG-HJKMP-QRTVW-XY234-67899", "3399999999999");
            Run("btnOffline_Click", "EraseDPK", "OK");
            Assert.Equal(string.Empty, Firmware("key"));
            Assert.Contains("DPK erased success", Log());
        }

        [Fact]
        public void Write_RefusedWhenTheFirmwareHoldsAKeyOfUnknownID()
        {
            // A key with no key ID reads as no key, so the job writes and the tool refuses: 191.
            NewFirmware("BCDFG-HJKMP-QRTVW-XY234-67899", null);
            File.WriteAllText(Path.Combine(Main.OFFLINE_DPK_PATH, "3311111111111.xml"), "<Key><ProductKey>BCDFG-HJKMP-QRTVW-XY234-67891</ProductKey><ProductKeyID>3311111111111</ProductKeyID></Key>");
            Run("btnOffline_Click", "No");
            Assert.Contains("191:BIOS exist DPK", Log());
            Assert.Equal("BCDFG-HJKMP-QRTVW-XY234-67899", Firmware("key"));
            Assert.True(File.Exists(Path.Combine(Main.OFFLINE_DPK_PATH, "3311111111111.xml")));
        }

        [Fact]
        public void Erase_RefusedWhenTheKeyIsAlreadyGone()
        {
            // The key is read at start and erased elsewhere before the job: 183.
            NewFirmware("BCDFG-HJKMP-QRTVW-XY234-67899", "3399999999999");
            Call("ShowDpkOrSnInfo", null, null, null);
            File.Delete(Path.Combine(firmware, "key"));
            Call("btnOffline_Click", null, EventArgs.Empty);
            Click("EraseDPK");
            Click("OK");
            Click("No");
            Assert.Contains("183:Bios not exist DPK", Log());
        }

        [Fact]
        public void Start_ShowsTheToolVersionTheKeyAndTheSerial()
        {
            NewFirmware("BCDFG-HJKMP-QRTVW-XY234-67899", "3399999999999");
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.ShowDPKDetail, "1");
            // As Application.Run does: showing the window loads it.
            main.Invoke(new Action(main.Show));
            Assert.Equal("MDOS | OA3Tool version: 10.0.19041.1", Control("gbOperation").Text);
            Assert.Equal("KeyID:3399999999999", Control("lbKeyID").Text);
            Assert.Equal("Key:BCDFG-HJKMP-QRTVW-XY234-67899", Control("lbKey").Text);
            Assert.Equal("SN:SN0001", Control("lbSN").Text);
            Assert.Contains("==================<<<<< START >>>>>==================", Log());
        }

        [Fact]
        public void DateTimeSettings_SetsTheClockThroughSetLocalTime()
        {
            string record = Path.Combine(Environment.GetEnvironmentVariable("DPK_STATE"), "localtime");
            File.Delete(record);
            System.Threading.Tasks.Task dialog = System.Threading.Tasks.Task.Run(() => Call("lbTime_DoubleClick", null, EventArgs.Empty));
            Button save = Find("Save");
            DateTimePicker picker = (DateTimePicker)save.FindForm().Controls.Find("dateTimePicker1", true)[0];
            // The dialog opens at the current time, and a time today can be picked.
            Assert.Equal(DateTime.Today, ((DateTime)picker.Invoke(new Func<DateTime>(() => picker.Value))).Date);
            picker.Invoke(new Action(() => picker.Value = DateTime.Today.AddHours(10).AddMinutes(30)));
            save.Invoke(new Action(save.PerformClick));
            Assert.True(dialog.Wait(10000));
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + " 10:30:00.000", File.ReadAllText(record).Trim());
            Assert.Contains("The New Date&Time:", Log());
        }

        [Fact]
        public void Setting_WithoutTheAuthorizationShowsTheUserIDInstead()
        {
            Call("ShowDpkOrSnInfo", null, null, null);
            System.Threading.Tasks.Task dialog = System.Threading.Tasks.Task.Run(() => Call("btnSetting_Click", null, EventArgs.Empty));
            Button close = Find("Close");
            Form shown = close.FindForm();
            Assert.IsType<UserID>(shown);
            Assert.Equal("SN0001", shown.Invoke(new Func<string>(() => shown.Controls.Find("tbUserID", true)[0].Text)));
            close.Invoke(new Action(close.PerformClick));
            Assert.True(dialog.Wait(10000));
            Assert.False(File.Exists(Main.QUADAREL));
            Assert.Empty(Application.OpenForms.OfType<Setting>());
        }

        Control Control(string name)
        {
            return (Control)typeof(Main).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
        }

        [Fact]
        public void InjectSN_WritesTheAutoSNSerialAndCountsOn()
        {
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.AutoSN_Switch, "1");
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNFixStart, "AB");
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNChange, "0009");
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNFixEnd, "Z");
            System.Threading.Tasks.Task dialog = System.Threading.Tasks.Task.Run(() => Call("lbCopyright_DoubleClick", null, EventArgs.Empty));
            Click("Write SN");
            Assert.True(dialog.Wait(10000));
            Assert.Equal("AB0009Z", Firmware("serial"));
            Assert.Equal("0010", Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNChange));
        }

        [Fact]
        public void InjectSN_RefusesAnSNChangeThatIsNoNumberOrPastTheMax()
        {
            Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.AutoSN_Switch, "1");
            foreach (string change in new[] { "12a", "100000" })
            {
                Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNChange, change);
                System.Threading.Tasks.Task dialog = System.Threading.Tasks.Task.Run(() => Call("lbCopyright_DoubleClick", null, EventArgs.Empty));
                Click("Write SN");
                Form injectSN = Application.OpenForms.OfType<InjectSN>().Single();
                injectSN.Invoke(new Action(injectSN.Close));
                Assert.True(dialog.Wait(10000));
            }
            Assert.Contains("SNChange is not a number:12a", Log());
            Assert.Contains("SNChange is past SNChangeMax:100000", Log());
            Assert.Contains("SN is empty", Log());
            Assert.Equal("SN0001", Firmware("serial"));
        }

        [Fact]
        public void StartProcess_ReadsTheExitCodeOnlyAfterTheExit()
        {
            // The tool closes its output before it exits.
            Assert.Equal(0, main.StartProcess("/bin/sh", false, "-c", "\"exec >&-; sleep 0.5; exit 0\""));
            Assert.Equal(3, main.StartProcess("/bin/sh", false, "-c", "\"exit 3\""));
        }
    }
}
