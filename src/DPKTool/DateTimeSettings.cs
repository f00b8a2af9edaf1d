/*
 * Lets the user pick a date and time to the minute and sets the local system clock to it from a
 * small, fixed-size, topmost dialog. The constructor builds the controls, localizes the title
 * through Main.LocRM and keeps the Main form for logging. It also routes mouse-wheel turns on the
 * picker into Up/Down key presses. Saving copies year through minute into a SystemTime, passes it
 * to SNTPClient.SetLocalTime, logs the clock reading that results through Main.ShowLog and closes
 * the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DPKTool
{
    public class DateTimeSettings : Form
    {
        private Main mainForm;
        private DateTimePicker dateTimePicker1;
        private Button btn_Save;
        private Button btn_Cancel;
        private IContainer components = null;

        public DateTimeSettings(Main f1)
        {
            InitializeComponent();
            this.Text = Main.LocRM.GetString("titileDateTimeSettings");
            mainForm = f1;

            //给DateTimePicker控件添加鼠标滚轮事件
            Control[] controls = new Control[] { this.dateTimePicker1 };
            addDateTimePickerWheelEvent(controls);
        }

        private void Form_DateTimeSettings_Load(object sender, EventArgs e)
        {
            // Replaces the designer's fixed "Save"/"Cancel" texts with localized ones once the
            // form loads.
            btn_Save.Text = Main.LocRM.GetString("btnSave");
            btn_Cancel.Text = Main.LocRM.GetString("btnExit");

            mainForm.ShowLog("", "btn_DateTimeSettings_Click");
        }

        //给给定的控件集合中所有支持MouseWheel事件的控件的MouseWheel事件添加事件处理方法。
        public void addDateTimePickerWheelEvent(Control[] controls)
        {
            foreach (Control c in controls)
            {
                c.MouseWheel += new MouseEventHandler(this.DateTimePickerWheel_MouseWheel);
            }
        }

        //日期时间控件添加滚轮事件
        private void DateTimePickerWheel_MouseWheel(object sender, MouseEventArgs e)
        {
            // Delta is negative when the wheel rolls toward the user, so one notch down (-120)
            // sends {Down}; a zero Delta falls to the Up branch.
            if (e.Delta < 0)    //向下滚动
            {
                SendKeys.Send("{Down}");
            }
            else
            {
                SendKeys.Send("{Up}");
            }
        }

        private void btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                btn_Save.Enabled = false;

                // Only year, month, day, hour and minute are filled, matching the picker's
                // minute-level format; the ushort casts cannot overflow because DateTime years
                // stay within 1 to 9999.
                SystemTime updatedTime = new SystemTime();
                updatedTime.vYear = (ushort)this.dateTimePicker1.Value.Year;
                updatedTime.vMonth = (ushort)this.dateTimePicker1.Value.Month;
                updatedTime.vDay = (ushort)this.dateTimePicker1.Value.Day;
                updatedTime.vHour = (ushort)this.dateTimePicker1.Value.Hour;
                updatedTime.vMinute = (ushort)this.dateTimePicker1.Value.Minute;

                SNTPClient.SetLocalTime(ref updatedTime);   //设置本地系统时间

                // The clock is read after the set call, so the log shows the time actually in
                // effect rather than the picker's value.
                string localtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mainForm.ShowLog(Main.LocRM.GetString("String_newTime") + localtime, "The New Date&Time:" + localtime);

                btn_Save.Enabled = true;

                base.Close();  //关闭窗体
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            base.Close();  //关闭窗体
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
            this.dateTimePicker1 = new DateTimePicker();
            this.btn_Save = new Button();
            this.btn_Cancel = new Button();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dateTimePicker1.Font = new Font("宋体", 20F);
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.ImeMode = ImeMode.NoControl;
            this.dateTimePicker1.Location = new Point(26, 23);
            this.dateTimePicker1.MinDate = new DateTime(2015, 1, 20, 0, 0, 0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.ShowUpDown = true;
            this.dateTimePicker1.Size = new Size(258, 38);
            this.dateTimePicker1.TabIndex = 0;
            // 
            // btn_Save
            // 
            this.btn_Save.Location = new Point(123, 89);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new Size(75, 25);
            this.btn_Save.TabIndex = 1;
            this.btn_Save.Text = "Save";
            this.btn_Save.UseVisualStyleBackColor = true;
            this.btn_Save.Click += new EventHandler(this.btn_Save_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new Point(209, 89);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(75, 25);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // DateTimeSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(310, 126);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Save);
            this.Controls.Add(this.dateTimePicker1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ImeMode = ImeMode.On;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_DateTimeSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Date&TimeSettings";
            this.TopMost = true;
            this.Load += new EventHandler(this.Form_DateTimeSettings_Load);
            this.ResumeLayout(false);
        }
    }
}
