/*
 * Shows a modal dialog with an icon, a message and two or three buttons labelled from the caller's
 * array, and returns the DialogResult of the button clicked. YesNoCancel gives Yes, No and Cancel;
 * every other MessageBoxButtons value gives OK and Cancel. The private constructor creates one
 * button per result. Show then sets the texts and the default button and runs ShowDialog inside
 * using, so the form is disposed once it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DPKTool
{
    /// <summary>
    /// A message box whose buttons carry the caller's own texts. The buttons are those of
    /// MessageBoxButtons (OKCancel or YesNoCancel), in MessageBox order, and the clicked one's
    /// DialogResult is returned.
    /// </summary>
    public class MsgBoxEx : Form
    {
        private PictureBox pbIcon;
        private Label lbText;
        /// <summary>
        /// Built in the order of the results array; buttonTexts and the default-button index both
        /// refer to this order.
        /// </summary>
        private Button[] buttons;
        private IContainer components = null;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string[] buttonTexts)
        {
            return Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, buttonTexts);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string[] buttonTexts)
        {
            using (MsgBoxEx box = new MsgBoxEx(buttons == MessageBoxButtons.YesNoCancel ? new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel } : new DialogResult[] { DialogResult.OK, DialogResult.Cancel }))
            {
                box.Text = caption;
                box.lbText.Text = text;
                // Hand, which Error shares, shows the error icon; Exclamation, which Warning
                // shares, shows the warning icon; every other value shows the information icon.
                box.pbIcon.Image = (icon == MessageBoxIcon.Hand ? SystemIcons.Error : icon == MessageBoxIcon.Exclamation ? SystemIcons.Warning : SystemIcons.Information).ToBitmap();
                for (int i = 0; i < box.buttons.Length; i++)
                {
                    // buttonTexts needs at least one entry per button (three for YesNoCancel, two
                    // otherwise); extra entries are ignored.
                    box.buttons[i].Text = buttonTexts[i];
                }
                // Button1 is the first, Button2 the second, Button3 the third.
                Button accept = box.buttons[(int)defaultButton >> 8];
                // The enum values are 0, 0x100 and 0x200, so the shift gives indices 0 to 2;
                // Button3 needs the three-button layout.
                box.AcceptButton = accept;
                box.ActiveControl = accept;
                return box.ShowDialog();
            }
        }

        private MsgBoxEx(DialogResult[] results)
        {
            InitializeComponent(results);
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
        /// Buttons sit 81 pixels apart and end at x 307: with three buttons they are at 145, 226
        /// and 307, and with two at 226 and 307.
        /// </summary>
        private void InitializeComponent(DialogResult[] results)
        {
            this.pbIcon = new PictureBox();
            this.lbText = new Label();
            this.buttons = new Button[results.Length];
            this.SuspendLayout();
            // 
            // pbIcon
            // 
            this.pbIcon.Location = new Point(20, 20);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new Size(32, 32);
            // 
            // lbText
            // 
            this.lbText.Location = new Point(64, 20);
            this.lbText.Name = "lbText";
            this.lbText.Size = new Size(316, 64);
            // 
            // buttons, right-aligned in MessageBox order
            // 
            for (int i = 0; i < results.Length; i++)
            {
                this.buttons[i] = new Button();
                this.buttons[i].DialogResult = results[i];
                this.buttons[i].Location = new Point(388 - (results.Length - i) * 81, 100);
                this.buttons[i].Size = new Size(75, 25);
                this.buttons[i].TabIndex = i;
                this.buttons[i].UseVisualStyleBackColor = true;
                this.Controls.Add(this.buttons[i]);
            }
            // 
            // MsgBoxEx
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 137);
            this.Controls.Add(this.lbText);
            this.Controls.Add(this.pbIcon);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgBoxEx";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
