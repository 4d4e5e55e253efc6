namespace SmartMultiTap
{
    partial class RsSmaJoint_Time
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。その他の場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dateTimePicker_time = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker_date = new System.Windows.Forms.DateTimePicker();
            this.button_Set_Time = new System.Windows.Forms.Button();
            this.button_Get_OSTime = new System.Windows.Forms.Button();
            this.button_Get_Time = new System.Windows.Forms.Button();
            this.textBox_Message_Time = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBox_Timezone = new System.Windows.Forms.ComboBox();
            this.comboBox_Config = new System.Windows.Forms.ComboBox();
            this.textBox_Message_NTP = new System.Windows.Forms.TextBox();
            this.textBox_NTPServer = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.button_Set_NTP = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.button_Get_NTP = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dateTimePicker_time);
            this.groupBox1.Controls.Add(this.dateTimePicker_date);
            this.groupBox1.Controls.Add(this.button_Set_Time);
            this.groupBox1.Controls.Add(this.button_Get_OSTime);
            this.groupBox1.Controls.Add(this.button_Get_Time);
            this.groupBox1.Controls.Add(this.textBox_Message_Time);
            this.groupBox1.Location = new System.Drawing.Point(10, 220);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(331, 106);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "時刻";
            // 
            // dateTimePicker_time
            // 
            this.dateTimePicker_time.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePicker_time.Location = new System.Drawing.Point(208, 22);
            this.dateTimePicker_time.Name = "dateTimePicker_time";
            this.dateTimePicker_time.Size = new System.Drawing.Size(95, 19);
            this.dateTimePicker_time.TabIndex = 1;
            this.dateTimePicker_time.Value = new System.DateTime(2014, 5, 7, 10, 57, 15, 0);
            this.dateTimePicker_time.ValueChanged += new System.EventHandler(this.RsSmaJoint_Time_Changed);
            // 
            // dateTimePicker_date
            // 
            this.dateTimePicker_date.Location = new System.Drawing.Point(54, 22);
            this.dateTimePicker_date.Name = "dateTimePicker_date";
            this.dateTimePicker_date.Size = new System.Drawing.Size(130, 19);
            this.dateTimePicker_date.TabIndex = 0;
            this.dateTimePicker_date.Value = new System.DateTime(2014, 5, 7, 10, 57, 15, 0);
            this.dateTimePicker_date.ValueChanged += new System.EventHandler(this.RsSmaJoint_Time_Changed);
            // 
            // button_Set_Time
            // 
            this.button_Set_Time.Location = new System.Drawing.Point(226, 72);
            this.button_Set_Time.Name = "button_Set_Time";
            this.button_Set_Time.Size = new System.Drawing.Size(79, 22);
            this.button_Set_Time.TabIndex = 5;
            this.button_Set_Time.Text = "設定";
            this.button_Set_Time.UseVisualStyleBackColor = true;
            this.button_Set_Time.Click += new System.EventHandler(this.button_Set_Time_Click);
            // 
            // button_Get_OSTime
            // 
            this.button_Get_OSTime.Location = new System.Drawing.Point(37, 72);
            this.button_Get_OSTime.Name = "button_Get_OSTime";
            this.button_Get_OSTime.Size = new System.Drawing.Size(79, 22);
            this.button_Get_OSTime.TabIndex = 3;
            this.button_Get_OSTime.Text = "OSから取得";
            this.button_Get_OSTime.UseVisualStyleBackColor = true;
            this.button_Get_OSTime.Click += new System.EventHandler(this.button_Get_OSTime_Click);
            // 
            // button_Get_Time
            // 
            this.button_Get_Time.Location = new System.Drawing.Point(132, 72);
            this.button_Get_Time.Name = "button_Get_Time";
            this.button_Get_Time.Size = new System.Drawing.Size(79, 22);
            this.button_Get_Time.TabIndex = 4;
            this.button_Get_Time.Text = "取得";
            this.button_Get_Time.UseVisualStyleBackColor = true;
            this.button_Get_Time.Click += new System.EventHandler(this.button_Get_Time_Click);
            // 
            // textBox_Message_Time
            // 
            this.textBox_Message_Time.Location = new System.Drawing.Point(26, 47);
            this.textBox_Message_Time.Name = "textBox_Message_Time";
            this.textBox_Message_Time.ReadOnly = true;
            this.textBox_Message_Time.Size = new System.Drawing.Size(281, 19);
            this.textBox_Message_Time.TabIndex = 2;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBox_Timezone);
            this.groupBox3.Controls.Add(this.comboBox_Config);
            this.groupBox3.Controls.Add(this.textBox_Message_NTP);
            this.groupBox3.Controls.Add(this.textBox_NTPServer);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.button_Set_NTP);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.button_Get_NTP);
            this.groupBox3.Location = new System.Drawing.Point(10, 50);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(332, 162);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "NTP";
            // 
            // comboBox_Timezone
            // 
            this.comboBox_Timezone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Timezone.FormattingEnabled = true;
            this.comboBox_Timezone.Location = new System.Drawing.Point(133, 69);
            this.comboBox_Timezone.Name = "comboBox_Timezone";
            this.comboBox_Timezone.Size = new System.Drawing.Size(173, 20);
            this.comboBox_Timezone.TabIndex = 5;
            this.comboBox_Timezone.SelectedIndexChanged += new System.EventHandler(this.RsSmaJoint_NTP_Changed);
            // 
            // comboBox_Config
            // 
            this.comboBox_Config.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Config.FormattingEnabled = true;
            this.comboBox_Config.Location = new System.Drawing.Point(133, 14);
            this.comboBox_Config.Name = "comboBox_Config";
            this.comboBox_Config.Size = new System.Drawing.Size(173, 20);
            this.comboBox_Config.TabIndex = 1;
            this.comboBox_Config.SelectedIndexChanged += new System.EventHandler(this.RsSmaJoint_NTP_Changed);
            // 
            // textBox_Message_NTP
            // 
            this.textBox_Message_NTP.Location = new System.Drawing.Point(26, 95);
            this.textBox_Message_NTP.Name = "textBox_Message_NTP";
            this.textBox_Message_NTP.ReadOnly = true;
            this.textBox_Message_NTP.Size = new System.Drawing.Size(281, 19);
            this.textBox_Message_NTP.TabIndex = 6;
            // 
            // textBox_NTPServer
            // 
            this.textBox_NTPServer.Location = new System.Drawing.Point(130, 37);
            this.textBox_NTPServer.Name = "textBox_NTPServer";
            this.textBox_NTPServer.Size = new System.Drawing.Size(176, 19);
            this.textBox_NTPServer.TabIndex = 3;
            this.textBox_NTPServer.TextChanged += new System.EventHandler(this.RsSmaJoint_NTP_Changed);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(24, 15);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(29, 12);
            this.label17.TabIndex = 0;
            this.label17.Text = "設定";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(23, 67);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(61, 12);
            this.label19.TabIndex = 4;
            this.label19.Text = "タイムゾーン";
            // 
            // button_Set_NTP
            // 
            this.button_Set_NTP.Location = new System.Drawing.Point(226, 120);
            this.button_Set_NTP.Name = "button_Set_NTP";
            this.button_Set_NTP.Size = new System.Drawing.Size(79, 22);
            this.button_Set_NTP.TabIndex = 8;
            this.button_Set_NTP.Text = "設定";
            this.button_Set_NTP.UseVisualStyleBackColor = true;
            this.button_Set_NTP.Click += new System.EventHandler(this.button_Set_NTP_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(23, 38);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(81, 12);
            this.label20.TabIndex = 2;
            this.label20.Text = "サーバーアドレス";
            // 
            // button_Get_NTP
            // 
            this.button_Get_NTP.Location = new System.Drawing.Point(132, 120);
            this.button_Get_NTP.Name = "button_Get_NTP";
            this.button_Get_NTP.Size = new System.Drawing.Size(79, 22);
            this.button_Get_NTP.TabIndex = 7;
            this.button_Get_NTP.Text = "取得";
            this.button_Get_NTP.UseVisualStyleBackColor = true;
            this.button_Get_NTP.Click += new System.EventHandler(this.button_Get_NTP_Click);
            // 
            // RsSmaJoint_Time
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(349, 334);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaJoint_Time";
            this.Text = "SmaJoint 時間設定";
            this.Load += new System.EventHandler(this.RsSmaJoint_Time_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaJoint_Time_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DateTimePicker dateTimePicker_time;
        private System.Windows.Forms.DateTimePicker dateTimePicker_date;
        private System.Windows.Forms.Button button_Set_Time;
        private System.Windows.Forms.Button button_Get_OSTime;
        private System.Windows.Forms.Button button_Get_Time;
        private System.Windows.Forms.TextBox textBox_Message_Time;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox comboBox_Timezone;
        private System.Windows.Forms.ComboBox comboBox_Config;
        private System.Windows.Forms.TextBox textBox_Message_NTP;
        private System.Windows.Forms.TextBox textBox_NTPServer;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button button_Set_NTP;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Button button_Get_NTP;
    }
}
