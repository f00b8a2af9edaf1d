using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DPKTool;
using RentaTo;
using Xunit;

namespace DPKTool.Tests
{
    public class FormTests
    {
        static FormTests()
        {
            // LocRM is static and every form reads its texts from it, so it is set once before any
            // test.
            Main.LocRM = new ResourceManager("DPKTool.language.en-US", typeof(Main).Assembly);
        }

        /// <summary>
        /// Runs show on the windows' thread for a job thread, as the jobs do, and clicks the button
        /// captioned click.
        /// </summary>
        static DialogResult Answer(Func<DialogResult> show, string click)
        {
            // Invoke returns only when the modal dialog closes, so it waits on a pool thread while
            // this thread clicks.
            Task<DialogResult> answer = Task.Run(() => (DialogResult)JobTests.Window.Invoke(show));
            JobTests.Click(click);
            // Fails within 5 s instead of hanging when no button closed the dialog.
            Assert.True(answer.Wait(5000));
            return answer.Result;
        }

        /// <summary>
        /// The Setting dialog (behind the licence check) on a settings file of the given content,
        /// on the windows' thread.
        /// </summary>
        static Setting OpenSetting(string cfg, out TreeView tree)
        {
            // Backslashes become / so that GetDirectoryName finds the folder on a system where \
            // is not a separator.
            Directory.CreateDirectory(Path.GetDirectoryName(Setting.CFG_OA3TOOL.Replace('\\', '/')));
            File.WriteAllText(Setting.CFG_OA3TOOL, cfg);
            Setting setting = (Setting)JobTests.Window.Invoke(new Func<Setting>(() =>
            {
                Setting window = new Setting();
                // Reading Handle creates the handle on the windows' thread. Invoke on the form
                // needs it.
                IntPtr handle = window.Handle;
                return window;
            }));
            tree = (TreeView)setting.Controls.Find("tvItems", true)[0];
            Call(setting, "BandtvItemsData", false);
            return setting;
        }

        [Fact]
        public void MsgBoxEx_AnswersTheClickedButtonInMessageBoxOrder()
        {
            Assert.Equal(DialogResult.Cancel, Answer(() => MsgBoxEx.Show("t", "c", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, new[] { "EraseDPK", "Cancel" }), "Cancel"));
            Assert.Equal(DialogResult.OK, Answer(() => MsgBoxEx.Show("t", "c", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, new[] { "EraseDPK", "Cancel" }), "EraseDPK"));
            // With YesNoCancel, the second text belongs to the No button.
            Assert.Equal(DialogResult.No, Answer(() => MsgBoxEx.Show("t", "c", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, new[] { "ReportCBR", "EraseDPK", "Cancel" }), "EraseDPK"));
        }

        [Fact]
        public void SNTPClient_ReadsTheServersReceiveTimeAsLocalTime()
        {
            DateTime sent = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            // Port 123 is below 1024, so binding it needs privileges on Linux.
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)))
            {
                Task.Run(() =>
                {
                    IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = server.Receive(ref client);
                    byte[] answer = new byte[48];
                    // 0x1C is version 3, server mode. The fraction stays zero so the seconds
                    // compare exactly.
                    answer[0] = 0x1C;
                    byte[] seconds = BitConverter.GetBytes((uint)(sent - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
                    // BitConverter gives host order; reversing yields big-endian on a
                    // little-endian host.
                    Array.Reverse(seconds);
                    seconds.CopyTo(answer, 32);
                    server.Send(answer, answer.Length, client);
                });
                SNTPClient sntp = new SNTPClient("127.0.0.1");
                sntp.Connect();
                Assert.Equal(sent.ToLocalTime(), sntp.ReceiveTimestamp);
            }
            // Nobody answers: Connect throws, and SyncSystemTime logs and retries.
            Assert.ThrowsAny<Exception>(() => new SNTPClient("127.0.0.1").Connect());
        }

        [Fact]
        public void ExtApp_ReadsTheExitCodeOnlyAfterTheExit()
        {
            // The tool closes its output, then exits later: the code must still be read.
            string log;
            Assert.True(ExeNet.ExtApp("/bin/sh", out log, "-c", "\"echo done; exec >&-; sleep 0.5; exit 0\""));
            Assert.Equal("done\n", log);
            // ExeShowLog holds the same output as log.
            Assert.Equal("done\n", ExeNet.ExeShowLog);
            Assert.False(ExeNet.ExtApp("/bin/sh", out log, "-c", "\"exit 3\""));
        }

        [Fact]
        public void SettingDelete_RemovesTheChosenEntryOnly()
        {
            TreeView tree;
            Setting setting = OpenSetting("<OA3><ServerBased><KeyProviderServerLocation><IPAddress>x.x.x.x</IPAddress></KeyProviderServerLocation><Parameters><CloudConfigurationID>cc</CloudConfigurationID><BusinessID>bb</BusinessID></Parameters></ServerBased></OA3>", out tree);
            // IPAddress is selected first so that only the right click can move the choice to
            // BusinessID.
            setting.Invoke(new Action(() => tree.SelectedNode = tree.Nodes[0].Nodes[0]));
            // A right click on BusinessID, while IPAddress is selected, chooses it for the menu.
            Rectangle bounds = (Rectangle)setting.Invoke(new Func<Rectangle>(() => tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "BusinessID = bb").Bounds));
            // The +2 offset puts the point inside the node's text, not on its edge.
            Call(setting, "tvItems_MouseDown", tree, new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + 2, 0));
            Assert.True(tree.SelectedNode.ContextMenuStrip.Items["cmsItemDelete"].Enabled);
            Call(setting, "cmsItemDelete_Click", null, EventArgs.Empty);
            setting.Invoke(new Action(setting.Dispose));
            string cfg = File.ReadAllText(Setting.CFG_OA3TOOL);
            Assert.Contains("<CloudConfigurationID>cc</CloudConfigurationID>", cfg);
            Assert.DoesNotContain("BusinessID", cfg);
        }

        [Fact]
        public void Setting_DescribesAndModifiesTheChosenEntry()
        {
            TreeView tree;
            Setting setting = OpenSetting("<OA3><ServerBased><KeyProviderServerLocation><IPAddress>x.x.x.x</IPAddress></KeyProviderServerLocation></ServerBased></OA3>", out tree);
            setting.Invoke(new Action(() => tree.SelectedNode = tree.Nodes[0].Nodes[0]));
            Assert.Equal(Main.LocRM.GetString("cfgRM_IPAddress"), setting.Controls.Find("rbReadMe", true)[0].Text);
            Call(setting, "cmsItemModify_Click", null, EventArgs.Empty);
            setting.Invoke(new Action(() => setting.Controls.Find("tbValue", true)[0].Text = "127.0.0.1"));
            Call(setting, "btnModify_Click", null, EventArgs.Empty);
            Assert.Equal("IPAddress = 127.0.0.1", tree.Nodes[0].Nodes[0].Text);
            setting.Invoke(new Action(setting.Dispose));
            // The change must reach the file, not only the tree.
            Assert.Equal("127.0.0.1", Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.IPAddress));
        }

        static void Call(Setting setting, string method, params object[] args)
        {
            // The handlers are private, hence reflection. They run on the windows' thread, as
            // WinForms controls require.
            setting.Invoke(new Action(() => typeof(Setting).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(setting, args)));
        }
    }
}
