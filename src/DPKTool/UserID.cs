/*
 * Shows the board serial number from Main.BIOSSN in a read-only box, with the title and texts
 * taken from Main.LocRM; the serial is read when the form loads, not when it is built.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DPKTool
{
    /// <summary>
    /// Shown instead of the settings when the tool is not authorized: it shows this machine's
    /// identity (the board serial number) to send to the maker.
    /// </summary>
    public class UserID : Form
    {
        private Label lbUserID;
        private TextBox tbUserID;
        private Button btnClose;
        private IContainer components = null;

        public UserID()
        {
            InitializeComponent();
            this.Text = Main.LocRM.GetString("lbUserID");
        }

        private void UserID_Load(object sender, EventArgs e)
        {
            lbUserID.Text = Main.LocRM.GetString("lbUserID");
            btnClose.Text = Main.LocRM.GetString("btnClose");
            // A null BIOSSN leaves the box blank.
            tbUserID.Text = Main.BIOSSN;
        }

        private void btnClose_Click(object sender, EventArgs e)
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

        private void InitializeComponent()
        {
            this.lbUserID = new Label();
            this.tbUserID = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lbUserID
            // 
            this.lbUserID.Location = new Point(12, 14);
            this.lbUserID.Name = "lbUserID";
            this.lbUserID.Size = new Size(366, 20);
            this.lbUserID.Text = "User ID";
            // 
            // tbUserID
            // 
            this.tbUserID.Font = new Font("宋体", 12F);
            this.tbUserID.Location = new Point(12, 40);
            this.tbUserID.Name = "tbUserID";
            this.tbUserID.ReadOnly = true;
            this.tbUserID.Size = new Size(366, 26);
            this.tbUserID.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(303, 80);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // UserID
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(394, 118);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tbUserID);
            this.Controls.Add(this.lbUserID);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserID";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "UserID";
            this.TopMost = true;
            this.Load += new EventHandler(this.UserID_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
