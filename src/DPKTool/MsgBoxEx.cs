using System;
using System.Drawing;
using System.Windows.Forms;

namespace DPKTool
{
    /// <summary>
    /// A message box whose buttons carry the caller's own texts. The buttons are those of
    /// MessageBoxButtons, in MessageBox order, and the clicked one's DialogResult is returned.
    /// </summary>
    public class MsgBoxEx : Form
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string[] buttonTexts)
        {
            return Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, buttonTexts);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string[] buttonTexts)
        {
            using (MsgBoxEx box = new MsgBoxEx(text, caption, ButtonResults(buttons), icon, defaultButton, buttonTexts))
            {
                return box.ShowDialog();
            }
        }

        private static DialogResult[] ButtonResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel:
                    return new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new DialogResult[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel:
                    return new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
                default:
                    return new DialogResult[] { DialogResult.OK };
            }
        }

        private MsgBoxEx(string text, string caption, DialogResult[] results, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string[] buttonTexts)
        {
            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TableLayoutPanel tlpMain = new TableLayoutPanel() { AutoSize = true, ColumnCount = 2, Padding = new Padding(10) };
            PictureBox pbIcon = new PictureBox() { Size = new Size(32, 32), Image = IconOf(icon) };
            Label lbText = new Label() { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(10, 8, 3, 10) };
            FlowLayoutPanel flpButtons = new FlowLayoutPanel() { AutoSize = true, Anchor = AnchorStyles.Right, WrapContents = false };
            tlpMain.Controls.Add(pbIcon, 0, 0);
            tlpMain.Controls.Add(lbText, 1, 0);
            tlpMain.Controls.Add(flpButtons, 0, 1);
            tlpMain.SetColumnSpan(flpButtons, 2);
            this.Controls.Add(tlpMain);

            for (int i = 0; i < results.Length; i++)
            {
                Button button = new Button()
                {
                    Text = (buttonTexts != null && i < buttonTexts.Length) ? buttonTexts[i] : results[i].ToString(),
                    DialogResult = results[i],
                    AutoSize = true,
                    MinimumSize = new Size(75, 25)
                };
                flpButtons.Controls.Add(button);
                // Button1 is the first, Button2 the second, Button3 the third.
                if (i == ((int)defaultButton >> 8))
                    this.AcceptButton = button;
            }
            if (this.AcceptButton == null)
                this.AcceptButton = (IButtonControl)flpButtons.Controls[0];
            this.ActiveControl = (Control)this.AcceptButton;
        }

        /// <summary>
        /// Closing the window without a button answers Cancel.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.None)
                this.DialogResult = DialogResult.Cancel;
            base.OnFormClosing(e);
        }

        private static Image IconOf(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    return SystemIcons.Error.ToBitmap();
                case MessageBoxIcon.Exclamation:
                    return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Question:
                    return SystemIcons.Question.ToBitmap();
                case MessageBoxIcon.Asterisk:
                    return SystemIcons.Information.ToBitmap();
                default:
                    return null;
            }
        }
    }
}
