namespace SmartMultiTap
{
    partial class RsTimer
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.RsSmaTapID = new System.Windows.Forms.ComboBox();
            this.button_Set = new System.Windows.Forms.Button();
            this.button_Get = new System.Windows.Forms.Button();
            this.RsConcentNo = new System.Windows.Forms.ComboBox();
            this.RsTimerNo = new System.Windows.Forms.ComboBox();
            this.radioButton_Every = new System.Windows.Forms.RadioButton();
            this.radioButton_Day = new System.Windows.Forms.RadioButton();
            this.DatePicker = new System.Windows.Forms.DateTimePicker();
            this.TimePicker = new System.Windows.Forms.DateTimePicker();
            this.checkBox_Monday = new System.Windows.Forms.CheckBox();
            this.checkBox_Tuesday = new System.Windows.Forms.CheckBox();
            this.checkBox_Wednesday = new System.Windows.Forms.CheckBox();
            this.checkBox_Thursday = new System.Windows.Forms.CheckBox();
            this.checkBox_Friday = new System.Windows.Forms.CheckBox();
            this.checkBox_Saturday = new System.Windows.Forms.CheckBox();
            this.checkBox_Sunday = new System.Windows.Forms.CheckBox();
            this.radioButton_On = new System.Windows.Forms.RadioButton();
            this.radioButton_Off = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.listView = new System.Windows.Forms.ListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox_Message_Timer = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButton_Enable = new System.Windows.Forms.RadioButton();
            this.radioButton_Disable = new System.Windows.Forms.RadioButton();
            this.button_Delete = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // RsSmaTapID
            // 
            this.RsSmaTapID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RsSmaTapID.FormattingEnabled = true;
            this.RsSmaTapID.Location = new System.Drawing.Point(15, 0);
            this.RsSmaTapID.Name = "RsSmaTapID";
            this.RsSmaTapID.Size = new System.Drawing.Size(125, 20);
            this.RsSmaTapID.TabIndex = 0;
            this.RsSmaTapID.SelectedIndexChanged += new System.EventHandler(this.RsSmaTapID_SelectedIndexChanged);
            // 
            // button_Set
            // 
            this.button_Set.Location = new System.Drawing.Point(397, 220);
            this.button_Set.Name = "button_Set";
            this.button_Set.Size = new System.Drawing.Size(70, 21);
            this.button_Set.TabIndex = 18;
            this.button_Set.Text = "設定";
            this.button_Set.UseVisualStyleBackColor = true;
            this.button_Set.Click += new System.EventHandler(this.button_Set_Click);
            // 
            // button_Get
            // 
            this.button_Get.Location = new System.Drawing.Point(321, 220);
            this.button_Get.Name = "button_Get";
            this.button_Get.Size = new System.Drawing.Size(70, 21);
            this.button_Get.TabIndex = 17;
            this.button_Get.Text = "取得";
            this.button_Get.UseVisualStyleBackColor = true;
            this.button_Get.Click += new System.EventHandler(this.button_Get_Click);
            // 
            // RsConcentNo
            // 
            this.RsConcentNo.DropDownHeight = 50;
            this.RsConcentNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RsConcentNo.FormattingEnabled = true;
            this.RsConcentNo.IntegralHeight = false;
            this.RsConcentNo.Location = new System.Drawing.Point(164, 0);
            this.RsConcentNo.Name = "RsConcentNo";
            this.RsConcentNo.Size = new System.Drawing.Size(125, 20);
            this.RsConcentNo.TabIndex = 1;
            this.RsConcentNo.SelectedIndexChanged += new System.EventHandler(this.RsConcentNo_SelectedIndexChanged);
            // 
            // RsTimerNo
            // 
            this.RsTimerNo.DropDownHeight = 150;
            this.RsTimerNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RsTimerNo.FormattingEnabled = true;
            this.RsTimerNo.IntegralHeight = false;
            this.RsTimerNo.Location = new System.Drawing.Point(305, 0);
            this.RsTimerNo.MaxDropDownItems = 10;
            this.RsTimerNo.Name = "RsTimerNo";
            this.RsTimerNo.Size = new System.Drawing.Size(125, 20);
            this.RsTimerNo.TabIndex = 2;
            this.RsTimerNo.SelectedIndexChanged += new System.EventHandler(this.RsTimerNo_SelectedIndexChanged);
            // 
            // radioButton_Every
            // 
            this.radioButton_Every.AutoSize = true;
            this.radioButton_Every.Location = new System.Drawing.Point(12, 98);
            this.radioButton_Every.Name = "radioButton_Every";
            this.radioButton_Every.Size = new System.Drawing.Size(71, 16);
            this.radioButton_Every.TabIndex = 4;
            this.radioButton_Every.TabStop = true;
            this.radioButton_Every.Text = "毎週設定";
            this.radioButton_Every.UseVisualStyleBackColor = true;
            this.radioButton_Every.CheckedChanged += new System.EventHandler(this.radioButton_Every_CheckedChanged);
            // 
            // radioButton_Day
            // 
            this.radioButton_Day.AutoSize = true;
            this.radioButton_Day.Location = new System.Drawing.Point(12, 137);
            this.radioButton_Day.Name = "radioButton_Day";
            this.radioButton_Day.Size = new System.Drawing.Size(83, 16);
            this.radioButton_Day.TabIndex = 12;
            this.radioButton_Day.TabStop = true;
            this.radioButton_Day.Text = "固定日設定";
            this.radioButton_Day.UseVisualStyleBackColor = true;
            this.radioButton_Day.CheckedChanged += new System.EventHandler(this.radioButton_Day_CheckedChanged);
            // 
            // DatePicker
            // 
            this.DatePicker.Location = new System.Drawing.Point(49, 155);
            this.DatePicker.Name = "DatePicker";
            this.DatePicker.Size = new System.Drawing.Size(124, 19);
            this.DatePicker.TabIndex = 13;
            this.DatePicker.ValueChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // TimePicker
            // 
            this.TimePicker.CustomFormat = "HH:mm";
            this.TimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.TimePicker.Location = new System.Drawing.Point(12, 194);
            this.TimePicker.Name = "TimePicker";
            this.TimePicker.ShowUpDown = true;
            this.TimePicker.Size = new System.Drawing.Size(68, 19);
            this.TimePicker.TabIndex = 15;
            this.TimePicker.ValueChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // checkBox_Monday
            // 
            this.checkBox_Monday.AutoSize = true;
            this.checkBox_Monday.Location = new System.Drawing.Point(50, 119);
            this.checkBox_Monday.Name = "checkBox_Monday";
            this.checkBox_Monday.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Monday.TabIndex = 5;
            this.checkBox_Monday.Text = "月曜";
            this.checkBox_Monday.UseVisualStyleBackColor = true;
            this.checkBox_Monday.CheckedChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // checkBox_Tuesday
            // 
            this.checkBox_Tuesday.AutoSize = true;
            this.checkBox_Tuesday.Location = new System.Drawing.Point(104, 119);
            this.checkBox_Tuesday.Name = "checkBox_Tuesday";
            this.checkBox_Tuesday.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Tuesday.TabIndex = 6;
            this.checkBox_Tuesday.Text = "火曜";
            this.checkBox_Tuesday.UseVisualStyleBackColor = true;
            this.checkBox_Tuesday.CheckedChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // checkBox_Wednesday
            // 
            this.checkBox_Wednesday.AutoSize = true;
            this.checkBox_Wednesday.Location = new System.Drawing.Point(158, 119);
            this.checkBox_Wednesday.Name = "checkBox_Wednesday";
            this.checkBox_Wednesday.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Wednesday.TabIndex = 7;
            this.checkBox_Wednesday.Text = "水曜";
            this.checkBox_Wednesday.UseVisualStyleBackColor = true;
            this.checkBox_Wednesday.CheckedChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // checkBox_Thursday
            // 
            this.checkBox_Thursday.AutoSize = true;
            this.checkBox_Thursday.Location = new System.Drawing.Point(212, 119);
            this.checkBox_Thursday.Name = "checkBox_Thursday";
            this.checkBox_Thursday.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Thursday.TabIndex = 8;
            this.checkBox_Thursday.Text = "木曜";
            this.checkBox_Thursday.UseVisualStyleBackColor = true;
            this.checkBox_Thursday.CheckedChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // checkBox_Friday
            // 
            this.checkBox_Friday.AutoSize = true;
            this.checkBox_Friday.Location = new System.Drawing.Point(266, 119);
            this.checkBox_Friday.Name = "checkBox_Friday";
            this.checkBox_Friday.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Friday.TabIndex = 9;
            this.checkBox_Friday.Text = "金曜";
            this.checkBox_Friday.UseVisualStyleBackColor = true;
            this.checkBox_Friday.CheckedChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // checkBox_Saturday
            // 
            this.checkBox_Saturday.AutoSize = true;
            this.checkBox_Saturday.Location = new System.Drawing.Point(320, 119);
            this.checkBox_Saturday.Name = "checkBox_Saturday";
            this.checkBox_Saturday.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Saturday.TabIndex = 10;
            this.checkBox_Saturday.Text = "土曜";
            this.checkBox_Saturday.UseVisualStyleBackColor = true;
            this.checkBox_Saturday.CheckedChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // checkBox_Sunday
            // 
            this.checkBox_Sunday.AutoSize = true;
            this.checkBox_Sunday.Location = new System.Drawing.Point(374, 119);
            this.checkBox_Sunday.Name = "checkBox_Sunday";
            this.checkBox_Sunday.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Sunday.TabIndex = 11;
            this.checkBox_Sunday.Text = "日曜";
            this.checkBox_Sunday.UseVisualStyleBackColor = true;
            this.checkBox_Sunday.CheckedChanged += new System.EventHandler(this.RsTimer_Changed);
            // 
            // radioButton_On
            // 
            this.radioButton_On.AutoSize = true;
            this.radioButton_On.Location = new System.Drawing.Point(78, 3);
            this.radioButton_On.Name = "radioButton_On";
            this.radioButton_On.Size = new System.Drawing.Size(67, 16);
            this.radioButton_On.TabIndex = 1;
            this.radioButton_On.TabStop = true;
            this.radioButton_On.Text = "ONにする";
            this.radioButton_On.UseVisualStyleBackColor = true;
            this.radioButton_On.CheckedChanged += new System.EventHandler(this.radioButton_On_CheckedChanged);
            // 
            // radioButton_Off
            // 
            this.radioButton_Off.AutoSize = true;
            this.radioButton_Off.Location = new System.Drawing.Point(167, 3);
            this.radioButton_Off.Name = "radioButton_Off";
            this.radioButton_Off.Size = new System.Drawing.Size(73, 16);
            this.radioButton_Off.TabIndex = 2;
            this.radioButton_Off.TabStop = true;
            this.radioButton_Off.Text = "OFFにする";
            this.radioButton_Off.UseVisualStyleBackColor = true;
            this.radioButton_Off.CheckedChanged += new System.EventHandler(this.radioButton_Off_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 182);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 14;
            this.label1.Text = "時刻設定";
            // 
            // listView
            // 
            this.listView.Location = new System.Drawing.Point(7, 26);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(557, 216);
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.radioButton_On);
            this.panel1.Controls.Add(this.radioButton_Off);
            this.panel1.Location = new System.Drawing.Point(15, 69);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(302, 23);
            this.panel1.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "電源状態";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox_Message_Timer);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.radioButton_Every);
            this.groupBox1.Controls.Add(this.RsTimerNo);
            this.groupBox1.Controls.Add(this.button_Delete);
            this.groupBox1.Controls.Add(this.button_Set);
            this.groupBox1.Controls.Add(this.RsConcentNo);
            this.groupBox1.Controls.Add(this.RsSmaTapID);
            this.groupBox1.Controls.Add(this.button_Get);
            this.groupBox1.Controls.Add(this.radioButton_Day);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.DatePicker);
            this.groupBox1.Controls.Add(this.checkBox_Sunday);
            this.groupBox1.Controls.Add(this.TimePicker);
            this.groupBox1.Controls.Add(this.checkBox_Saturday);
            this.groupBox1.Controls.Add(this.checkBox_Monday);
            this.groupBox1.Controls.Add(this.checkBox_Friday);
            this.groupBox1.Controls.Add(this.checkBox_Tuesday);
            this.groupBox1.Controls.Add(this.checkBox_Thursday);
            this.groupBox1.Controls.Add(this.checkBox_Wednesday);
            this.groupBox1.Location = new System.Drawing.Point(7, 248);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(552, 253);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // textBox_Message_Timer
            // 
            this.textBox_Message_Timer.Location = new System.Drawing.Point(53, 223);
            this.textBox_Message_Timer.Name = "textBox_Message_Timer";
            this.textBox_Message_Timer.ReadOnly = true;
            this.textBox_Message_Timer.Size = new System.Drawing.Size(261, 19);
            this.textBox_Message_Timer.TabIndex = 16;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.radioButton_Enable);
            this.panel2.Controls.Add(this.radioButton_Disable);
            this.panel2.Location = new System.Drawing.Point(15, 39);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(302, 23);
            this.panel2.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "設定";
            // 
            // radioButton_Enable
            // 
            this.radioButton_Enable.AutoSize = true;
            this.radioButton_Enable.Location = new System.Drawing.Point(78, 3);
            this.radioButton_Enable.Name = "radioButton_Enable";
            this.radioButton_Enable.Size = new System.Drawing.Size(75, 16);
            this.radioButton_Enable.TabIndex = 1;
            this.radioButton_Enable.TabStop = true;
            this.radioButton_Enable.Text = "有効にする";
            this.radioButton_Enable.UseVisualStyleBackColor = true;
            this.radioButton_Enable.CheckedChanged += new System.EventHandler(this.radioButton_On_CheckedChanged);
            // 
            // radioButton_Disable
            // 
            this.radioButton_Disable.AutoSize = true;
            this.radioButton_Disable.Location = new System.Drawing.Point(167, 3);
            this.radioButton_Disable.Name = "radioButton_Disable";
            this.radioButton_Disable.Size = new System.Drawing.Size(75, 16);
            this.radioButton_Disable.TabIndex = 2;
            this.radioButton_Disable.TabStop = true;
            this.radioButton_Disable.Text = "無効にする";
            this.radioButton_Disable.UseVisualStyleBackColor = true;
            this.radioButton_Disable.CheckedChanged += new System.EventHandler(this.radioButton_Off_CheckedChanged);
            // 
            // button_Delete
            // 
            this.button_Delete.Location = new System.Drawing.Point(473, 220);
            this.button_Delete.Name = "button_Delete";
            this.button_Delete.Size = new System.Drawing.Size(70, 21);
            this.button_Delete.TabIndex = 18;
            this.button_Delete.Text = "削除";
            this.button_Delete.UseVisualStyleBackColor = true;
            this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
            // 
            // RsTimer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(570, 511);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.listView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsTimer";
            this.Text = "タイマー設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsTimer_Closing);
            this.Load += new System.EventHandler(this.RsTimer_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.ComboBox RsSmaTapID;
        private System.Windows.Forms.Button button_Set;
        private System.Windows.Forms.Button button_Get;
        private System.Windows.Forms.ComboBox RsConcentNo;
        private System.Windows.Forms.ComboBox RsTimerNo;
        private System.Windows.Forms.RadioButton radioButton_Every;
        private System.Windows.Forms.RadioButton radioButton_Day;
        private System.Windows.Forms.DateTimePicker DatePicker;
        private System.Windows.Forms.DateTimePicker TimePicker;
        private System.Windows.Forms.CheckBox checkBox_Monday;
        private System.Windows.Forms.CheckBox checkBox_Tuesday;
        private System.Windows.Forms.CheckBox checkBox_Wednesday;
        private System.Windows.Forms.CheckBox checkBox_Thursday;
        private System.Windows.Forms.CheckBox checkBox_Friday;
        private System.Windows.Forms.CheckBox checkBox_Saturday;
        private System.Windows.Forms.CheckBox checkBox_Sunday;
        private System.Windows.Forms.RadioButton radioButton_On;
        private System.Windows.Forms.RadioButton radioButton_Off;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBox_Message_Timer;
        private System.Windows.Forms.Button button_Delete;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButton_Enable;
        private System.Windows.Forms.RadioButton radioButton_Disable;
    }
}
