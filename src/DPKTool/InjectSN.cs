/*
 * Lets the operator write a new board serial number with the vendor's serial tool, showing the
 * serial in Main.BIOSSN beside it. Loading clears Utils.NEW_INJECTED_SN. With the AutoSN switch
 * on, loading also fills and locks the new-serial box from the OA3Tool configuration. The write
 * button runs the tool through the main form and logs the outcome. Only on a zero result does it
 * store the serial in Utils.NEW_INJECTED_SN, advance SNChange and close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DPKTool
{
    /// <summary>
    /// Writes the board serial number with the BIOS vendor's tool. With AutoSN on, the new serial
    /// is SNFixStart + SNChange + SNFixEnd, and SNChange counts up after each write.
    /// </summary>
    public class InjectSN : Form
    {
        /// <summary>
        /// The form passed to the constructor; every log line and every tool run go through it.
        /// </summary>
        private Main mainForm;
        /// <summary>
        /// Set once in Load; the write handler reads it to decide whether SNChange must be
        /// advanced.
        /// </summary>
        private bool IsAutoSN;
        private Label lbOldSN;
        private Label lbNewSN;
        private TextBox tbOldSN;
        private TextBox tbNewSN;
        private Button btnSN;
        private Button btnExit;
        private IContainer components = null;

        public InjectSN(Main f)
        {
            InitializeComponent();
            this.Text = Main.LocRM.GetString("titleWriteSN");
            mainForm = f;
        }

        private void InjectSN_Load(object sender, EventArgs e)
        {
            lbOldSN.Text = Main.LocRM.GetString("writeOldSN");
            lbNewSN.Text = Main.LocRM.GetString("writeNewSN");
            btnSN.Text = Main.LocRM.GetString("btnSN");
            btnExit.Text = Main.LocRM.GetString("btnExit");
            // Cleared on every opening, so a serial from an earlier write does not outlive a later
            // failed or abandoned one.
            Utils.NEW_INJECTED_SN = string.Empty;

            // A serial that could not be read is null; an empty one means the BIOS holds none.
            if (Main.BIOSSN == null)
                tbOldSN.Text = Main.LocRM.GetString("writeReadSN_no");
            else if (Main.BIOSSN.Trim().Length < 1)
                tbOldSN.Text = Main.LocRM.GetString("BiosNoSN");
            else
                tbOldSN.Text = Main.BIOSSN;

            // The switch is on only when the stored value equals Setting.CfgValue.SwitchOn; any
            // other value leaves the box editable.
            IsAutoSN = Setting.CfgValue.SwitchOn == Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.AutoSN_Switch);
            if (IsAutoSN)
            {
                tbNewSN.ReadOnly = true;
                // When AutoSN returns empty, the box stays empty and read-only, so the write
                // button can only log that the serial is empty.
                tbNewSN.Text = AutoSN();
            }
            mainForm.ShowLog("", "InjectSN opened");
        }

        /// <summary>
        /// The next serial from the AutoSN settings, or empty when SNChange is not a number or is
        /// past SNChangeMax.
        /// </summary>
        private string AutoSN()
        {
            // SNChange is kept as text so its leading zeros reach the serial; the parsed value is
            // used only for the range check.
            string change = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNChange);
            long changeValue, changeMax;
            if (!long.TryParse(change, out changeValue) || !long.TryParse(Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNChangeMax), out changeMax))
            {
                mainForm.ShowLog(Main.LocRM.GetString("writeSn_changeValue_no") + change, "SNChange is not a number:" + change);
                return string.Empty;
            }
            // The maximum is inclusive: with SNChangeMax 100, SNChange 100 still yields a serial
            // and 101 yields empty.
            if (changeValue > changeMax)
            {
                mainForm.ShowLog(Main.LocRM.GetString("writeSn_changeValueMax") + change, "SNChange is past SNChangeMax:" + change);
                return string.Empty;
            }
            // Example: SNFixStart "AB", SNChange "0042" and SNFixEnd "X" give "AB0042X".
            return Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNFixStart) + change + Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNFixEnd);
        }

        private void btnSN_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are dropped, so a box of only spaces counts as empty and no tool
            // is run.
            string sn = tbNewSN.Text.Trim();
            if (sn.Length < 1)
            {
                mainForm.ShowLog(Main.LocRM.GetString("snNull"), "SN is empty");
                return;
            }
            // The button is disabled only for the StartProcess call and enabled again before the
            // result is checked, so it is usable after a failure.
            btnSN.Enabled = false;
            mainForm.ShowLog(Main.LocRM.GetString("writeSNStart") + sn, "Write SN:" + sn);
            long result;
            // Only the AMI vendor value selects the AMI tool with /BS; every other value goes to
            // the Insyde tool with -BS. The serial is passed wrapped in double quotes.
            if (Utils.BIOSVENDOR == Utils.BIOSVendor.AMI)
                result = mainForm.StartProcess(Main.AMI_SN_TOOL, true, "/BS", "\"" + sn + "\"");
            else
                result = mainForm.StartProcess(Main.INSYDE_SN_TOOL, true, "-BS", "\"" + sn + "\"");
            btnSN.Enabled = true;
            // Any non-zero result is a failure: the form stays open with the serial still in the
            // box, and SNChange is not advanced.
            if (result != 0)
            {
                mainForm.ShowLog(Main.LocRM.GetString("writeSNError"), "Fail to write SN:" + sn);
                return;
            }
            mainForm.ShowLog(Main.LocRM.GetString("writeSNSuccess") + sn, "Write SN success:" + sn);
            Utils.NEW_INJECTED_SN = sn;
            if (IsAutoSN)
            {
                // The next number keeps the width of the current one, e.g. "00009" -> "00010".
                string change = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNChange);
                // The padding width is only a minimum: "99" becomes "100".
                Utils.WriteXmlNode(Setting.CFG_OA3TOOL, Setting.OA3NodePath.SNChange, (long.Parse(change) + 1).ToString().PadLeft(change.Length, '0'));
            }
            base.Close();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed layout. Load replaces the English texts and the constructor replaces the
        /// title. AcceptButton makes Enter act as the write button.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbOldSN = new Label();
            this.lbNewSN = new Label();
            this.tbOldSN = new TextBox();
            this.tbNewSN = new TextBox();
            this.btnSN = new Button();
            this.btnExit = new Button();
            this.SuspendLayout();
            // 
            // lbOldSN
            // 
            this.lbOldSN.Location = new Point(12, 22);
            this.lbOldSN.Name = "lbOldSN";
            this.lbOldSN.Size = new Size(100, 20);
            this.lbOldSN.Text = "Old SN";
            // 
            // tbOldSN
            // 
            this.tbOldSN.Font = new Font("宋体", 12F);
            this.tbOldSN.Location = new Point(118, 18);
            this.tbOldSN.Name = "tbOldSN";
            this.tbOldSN.ReadOnly = true;
            this.tbOldSN.Size = new Size(260, 26);
            this.tbOldSN.TabStop = false;
            // 
            // lbNewSN
            // 
            this.lbNewSN.Location = new Point(12, 62);
            this.lbNewSN.Name = "lbNewSN";
            this.lbNewSN.Size = new Size(100, 20);
            this.lbNewSN.Text = "New SN";
            // 
            // tbNewSN
            // 
            this.tbNewSN.Font = new Font("宋体", 12F);
            this.tbNewSN.Location = new Point(118, 58);
            this.tbNewSN.Name = "tbNewSN";
            this.tbNewSN.Size = new Size(260, 26);
            this.tbNewSN.TabIndex = 0;
            // 
            // btnSN
            // 
            this.btnSN.Location = new Point(217, 102);
            this.btnSN.Name = "btnSN";
            this.btnSN.Size = new Size(75, 25);
            this.btnSN.TabIndex = 1;
            this.btnSN.Text = "Write";
            this.btnSN.UseVisualStyleBackColor = true;
            this.btnSN.Click += new EventHandler(this.btnSN_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new Point(303, 102);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(75, 25);
            this.btnExit.TabIndex = 2;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // InjectSN
            // 
            this.AcceptButton = this.btnSN;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(394, 142);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnSN);
            this.Controls.Add(this.tbNewSN);
            this.Controls.Add(this.lbNewSN);
            this.Controls.Add(this.tbOldSN);
            this.Controls.Add(this.lbOldSN);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InjectSN";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Write SN";
            this.TopMost = true;
            this.Load += new EventHandler(this.InjectSN_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
