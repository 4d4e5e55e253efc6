namespace SmartMultiTap
{
	partial class RsThreshold
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.RsSmaTapID = new System.Windows.Forms.ComboBox();
			this.button_Set = new System.Windows.Forms.Button();
			this.button_Get = new System.Windows.Forms.Button();
			this.RsThresholdNo = new System.Windows.Forms.ComboBox();
			this.checkBox_Concent1 = new System.Windows.Forms.CheckBox();
			this.checkBox_Concent2 = new System.Windows.Forms.CheckBox();
			this.checkBox_Concent3 = new System.Windows.Forms.CheckBox();
			this.checkBox_Concent4 = new System.Windows.Forms.CheckBox();
			this.checkBox_Concent5 = new System.Windows.Forms.CheckBox();
			this.checkBox_Concent6 = new System.Windows.Forms.CheckBox();
			this.checkBox_Concent7 = new System.Windows.Forms.CheckBox();
			this.checkBox_Concent8 = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.checkBox_Trap = new System.Windows.Forms.CheckBox();
			this.checkBox_Off = new System.Windows.Forms.CheckBox();
			this.checkBox_Mail = new System.Windows.Forms.CheckBox();
			this.radioButton_EST = new System.Windows.Forms.RadioButton();
			this.radioButton_Upper = new System.Windows.Forms.RadioButton();
			this.radioButton_Lower = new System.Windows.Forms.RadioButton();
			this.textBox_Value = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.listView = new System.Windows.Forms.ListView();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.trackBar_End = new System.Windows.Forms.TrackBar();
			this.trackBar_Start = new System.Windows.Forms.TrackBar();
			this.label7 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBox_End_Minute = new System.Windows.Forms.ComboBox();
			this.comboBox_End_Hour = new System.Windows.Forms.ComboBox();
			this.comboBox_Start_Minute = new System.Windows.Forms.ComboBox();
			this.comboBox_Start_Hour = new System.Windows.Forms.ComboBox();
			this.button_Mail = new System.Windows.Forms.Button();
			this.button_Trap = new System.Windows.Forms.Button();
			this.textBox_Message_Threshold = new System.Windows.Forms.TextBox();
			this.button_Delete = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_End)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_Start)).BeginInit();
			this.SuspendLayout();
			// 
			// RsSmaTapID
			// 
			this.RsSmaTapID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RsSmaTapID.FormattingEnabled = true;
			this.RsSmaTapID.Location = new System.Drawing.Point(129, 0);
			this.RsSmaTapID.Name = "RsSmaTapID";
			this.RsSmaTapID.Size = new System.Drawing.Size(125, 20);
			this.RsSmaTapID.TabIndex = 0;
			this.RsSmaTapID.SelectedIndexChanged += new System.EventHandler(this.RsSmaTapID_SelectedIndexChanged);
			// 
			// button_Set
			// 
			this.button_Set.Location = new System.Drawing.Point(384, 349);
			this.button_Set.Name = "button_Set";
			this.button_Set.Size = new System.Drawing.Size(70, 21);
			this.button_Set.TabIndex = 24;
			this.button_Set.Text = "設定";
			this.button_Set.UseVisualStyleBackColor = true;
			this.button_Set.Click += new System.EventHandler(this.button_Set_Click);
			// 
			// button_Get
			// 
			this.button_Get.Location = new System.Drawing.Point(308, 349);
			this.button_Get.Name = "button_Get";
			this.button_Get.Size = new System.Drawing.Size(70, 21);
			this.button_Get.TabIndex = 23;
			this.button_Get.Text = "取得";
			this.button_Get.UseVisualStyleBackColor = true;
			this.button_Get.Click += new System.EventHandler(this.button_Get_Click);
			// 
			// RsThresholdNo
			// 
			this.RsThresholdNo.DropDownHeight = 150;
			this.RsThresholdNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.RsThresholdNo.DropDownWidth = 125;
			this.RsThresholdNo.FormattingEnabled = true;
			this.RsThresholdNo.IntegralHeight = false;
			this.RsThresholdNo.Location = new System.Drawing.Point(292, 0);
			this.RsThresholdNo.MaxDropDownItems = 10;
			this.RsThresholdNo.Name = "RsThresholdNo";
			this.RsThresholdNo.Size = new System.Drawing.Size(125, 20);
			this.RsThresholdNo.TabIndex = 1;
			this.RsThresholdNo.SelectedIndexChanged += new System.EventHandler(this.RsThresholdNo_SelectedIndexChanged);
			// 
			// checkBox_Concent1
			// 
			this.checkBox_Concent1.AutoSize = true;
			this.checkBox_Concent1.Location = new System.Drawing.Point(13, 29);
			this.checkBox_Concent1.Name = "checkBox_Concent1";
			this.checkBox_Concent1.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent1.TabIndex = 2;
			this.checkBox_Concent1.Text = "コンセント1";
			this.checkBox_Concent1.UseVisualStyleBackColor = true;
			this.checkBox_Concent1.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Concent2
			// 
			this.checkBox_Concent2.AutoSize = true;
			this.checkBox_Concent2.Location = new System.Drawing.Point(151, 29);
			this.checkBox_Concent2.Name = "checkBox_Concent2";
			this.checkBox_Concent2.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent2.TabIndex = 3;
			this.checkBox_Concent2.Text = "コンセント2";
			this.checkBox_Concent2.UseVisualStyleBackColor = true;
			this.checkBox_Concent2.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Concent3
			// 
			this.checkBox_Concent3.AutoSize = true;
			this.checkBox_Concent3.Location = new System.Drawing.Point(289, 29);
			this.checkBox_Concent3.Name = "checkBox_Concent3";
			this.checkBox_Concent3.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent3.TabIndex = 4;
			this.checkBox_Concent3.Text = "コンセント3";
			this.checkBox_Concent3.UseVisualStyleBackColor = true;
			this.checkBox_Concent3.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Concent4
			// 
			this.checkBox_Concent4.AutoSize = true;
			this.checkBox_Concent4.Location = new System.Drawing.Point(427, 29);
			this.checkBox_Concent4.Name = "checkBox_Concent4";
			this.checkBox_Concent4.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent4.TabIndex = 5;
			this.checkBox_Concent4.Text = "コンセント4";
			this.checkBox_Concent4.UseVisualStyleBackColor = true;
			this.checkBox_Concent4.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Concent5
			// 
			this.checkBox_Concent5.AutoSize = true;
			this.checkBox_Concent5.Location = new System.Drawing.Point(13, 51);
			this.checkBox_Concent5.Name = "checkBox_Concent5";
			this.checkBox_Concent5.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent5.TabIndex = 6;
			this.checkBox_Concent5.Text = "コンセント5";
			this.checkBox_Concent5.UseVisualStyleBackColor = true;
			this.checkBox_Concent5.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Concent6
			// 
			this.checkBox_Concent6.AutoSize = true;
			this.checkBox_Concent6.Location = new System.Drawing.Point(151, 51);
			this.checkBox_Concent6.Name = "checkBox_Concent6";
			this.checkBox_Concent6.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent6.TabIndex = 7;
			this.checkBox_Concent6.Text = "コンセント6";
			this.checkBox_Concent6.UseVisualStyleBackColor = true;
			this.checkBox_Concent6.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Concent7
			// 
			this.checkBox_Concent7.AutoSize = true;
			this.checkBox_Concent7.Location = new System.Drawing.Point(289, 51);
			this.checkBox_Concent7.Name = "checkBox_Concent7";
			this.checkBox_Concent7.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent7.TabIndex = 8;
			this.checkBox_Concent7.Text = "コンセント7";
			this.checkBox_Concent7.UseVisualStyleBackColor = true;
			this.checkBox_Concent7.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Concent8
			// 
			this.checkBox_Concent8.AutoSize = true;
			this.checkBox_Concent8.Location = new System.Drawing.Point(427, 51);
			this.checkBox_Concent8.Name = "checkBox_Concent8";
			this.checkBox_Concent8.Size = new System.Drawing.Size(74, 16);
			this.checkBox_Concent8.TabIndex = 9;
			this.checkBox_Concent8.Text = "コンセント8";
			this.checkBox_Concent8.UseVisualStyleBackColor = true;
			this.checkBox_Concent8.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(18, 83);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 10;
			this.label1.Text = "開始時間";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(218, 83);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 12);
			this.label2.TabIndex = 12;
			this.label2.Text = "終了時間";
			// 
			// checkBox_Trap
			// 
			this.checkBox_Trap.AutoSize = true;
			this.checkBox_Trap.Location = new System.Drawing.Point(11, 294);
			this.checkBox_Trap.Name = "checkBox_Trap";
			this.checkBox_Trap.Size = new System.Drawing.Size(85, 16);
			this.checkBox_Trap.TabIndex = 14;
			this.checkBox_Trap.Text = "アラーム通知";
			this.checkBox_Trap.UseVisualStyleBackColor = true;
			this.checkBox_Trap.CheckedChanged += new System.EventHandler(this.RsThreshold_Trap_Changed);
			// 
			// checkBox_Off
			// 
			this.checkBox_Off.AutoSize = true;
			this.checkBox_Off.Location = new System.Drawing.Point(112, 294);
			this.checkBox_Off.Name = "checkBox_Off";
			this.checkBox_Off.Size = new System.Drawing.Size(70, 16);
			this.checkBox_Off.TabIndex = 15;
			this.checkBox_Off.Text = "電源OFF";
			this.checkBox_Off.UseVisualStyleBackColor = true;
			this.checkBox_Off.CheckedChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// checkBox_Mail
			// 
			this.checkBox_Mail.AutoSize = true;
			this.checkBox_Mail.Location = new System.Drawing.Point(192, 294);
			this.checkBox_Mail.Name = "checkBox_Mail";
			this.checkBox_Mail.Size = new System.Drawing.Size(76, 16);
			this.checkBox_Mail.TabIndex = 16;
			this.checkBox_Mail.Text = "メール通知";
			this.checkBox_Mail.UseVisualStyleBackColor = true;
			this.checkBox_Mail.CheckedChanged += new System.EventHandler(this.RsThreshold_Mail_Changed);
			// 
			// radioButton_EST
			// 
			this.radioButton_EST.AutoSize = true;
			this.radioButton_EST.Location = new System.Drawing.Point(13, 240);
			this.radioButton_EST.Name = "radioButton_EST";
			this.radioButton_EST.Size = new System.Drawing.Size(94, 16);
			this.radioButton_EST.TabIndex = 17;
			this.radioButton_EST.TabStop = true;
			this.radioButton_EST.Text = "総電力量(Wh)";
			this.radioButton_EST.UseVisualStyleBackColor = true;
			this.radioButton_EST.CheckedChanged += new System.EventHandler(this.radioButton_EST_CheckedChanged);
			// 
			// radioButton_Upper
			// 
			this.radioButton_Upper.AutoSize = true;
			this.radioButton_Upper.Location = new System.Drawing.Point(107, 240);
			this.radioButton_Upper.Name = "radioButton_Upper";
			this.radioButton_Upper.Size = new System.Drawing.Size(170, 16);
			this.radioButton_Upper.TabIndex = 18;
			this.radioButton_Upper.TabStop = true;
			this.radioButton_Upper.Text = "指定期間の消費電力上限(W)";
			this.radioButton_Upper.UseVisualStyleBackColor = true;
			this.radioButton_Upper.CheckedChanged += new System.EventHandler(this.radioButton_Upper_CheckedChanged);
			// 
			// radioButton_Lower
			// 
			this.radioButton_Lower.AutoSize = true;
			this.radioButton_Lower.Location = new System.Drawing.Point(277, 240);
			this.radioButton_Lower.Name = "radioButton_Lower";
			this.radioButton_Lower.Size = new System.Drawing.Size(170, 16);
			this.radioButton_Lower.TabIndex = 19;
			this.radioButton_Lower.TabStop = true;
			this.radioButton_Lower.Text = "指定期間の消費電力下限(W)";
			this.radioButton_Lower.UseVisualStyleBackColor = true;
			this.radioButton_Lower.CheckedChanged += new System.EventHandler(this.radioButton_Lower_CheckedChanged);
			// 
			// textBox_Value
			// 
			this.textBox_Value.Location = new System.Drawing.Point(148, 262);
			this.textBox_Value.Name = "textBox_Value";
			this.textBox_Value.Size = new System.Drawing.Size(77, 19);
			this.textBox_Value.TabIndex = 21;
			this.textBox_Value.TextChanged += new System.EventHandler(this.RsThreshold_Changed);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(77, 265);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 12);
			this.label3.TabIndex = 20;
			this.label3.Text = "閾値設定値";
			// 
			// listView
			// 
			this.listView.Location = new System.Drawing.Point(7, 41);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(541, 201);
			this.listView.TabIndex = 1;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.trackBar_End);
			this.groupBox1.Controls.Add(this.trackBar_Start);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.comboBox_End_Minute);
			this.groupBox1.Controls.Add(this.comboBox_End_Hour);
			this.groupBox1.Controls.Add(this.comboBox_Start_Minute);
			this.groupBox1.Controls.Add(this.comboBox_Start_Hour);
			this.groupBox1.Controls.Add(this.button_Mail);
			this.groupBox1.Controls.Add(this.button_Trap);
			this.groupBox1.Controls.Add(this.textBox_Message_Threshold);
			this.groupBox1.Controls.Add(this.button_Get);
			this.groupBox1.Controls.Add(this.button_Delete);
			this.groupBox1.Controls.Add(this.button_Set);
			this.groupBox1.Controls.Add(this.RsThresholdNo);
			this.groupBox1.Controls.Add(this.RsSmaTapID);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.checkBox_Concent1);
			this.groupBox1.Controls.Add(this.textBox_Value);
			this.groupBox1.Controls.Add(this.checkBox_Concent2);
			this.groupBox1.Controls.Add(this.radioButton_Lower);
			this.groupBox1.Controls.Add(this.checkBox_Concent5);
			this.groupBox1.Controls.Add(this.radioButton_Upper);
			this.groupBox1.Controls.Add(this.checkBox_Concent3);
			this.groupBox1.Controls.Add(this.radioButton_EST);
			this.groupBox1.Controls.Add(this.checkBox_Concent6);
			this.groupBox1.Controls.Add(this.checkBox_Mail);
			this.groupBox1.Controls.Add(this.checkBox_Concent7);
			this.groupBox1.Controls.Add(this.checkBox_Off);
			this.groupBox1.Controls.Add(this.checkBox_Concent4);
			this.groupBox1.Controls.Add(this.checkBox_Trap);
			this.groupBox1.Controls.Add(this.checkBox_Concent8);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(7, 257);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(541, 395);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// trackBar_End
			// 
			this.trackBar_End.LargeChange = 1;
			this.trackBar_End.Location = new System.Drawing.Point(40, 183);
			this.trackBar_End.Name = "trackBar_End";
			this.trackBar_End.Size = new System.Drawing.Size(495, 45);
			this.trackBar_End.TabIndex = 28;
			this.trackBar_End.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBar_End.ValueChanged += new System.EventHandler(this.trackBar_ValueChanged);
			// 
			// trackBar_Start
			// 
			this.trackBar_Start.LargeChange = 1;
			this.trackBar_Start.Location = new System.Drawing.Point(40, 152);
			this.trackBar_Start.Name = "trackBar_Start";
			this.trackBar_Start.Size = new System.Drawing.Size(495, 45);
			this.trackBar_Start.TabIndex = 28;
			this.trackBar_Start.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBar_Start.ValueChanged += new System.EventHandler(this.trackBar_ValueChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(387, 83);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(17, 12);
			this.label7.TabIndex = 27;
			this.label7.Text = "分";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(185, 83);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(17, 12);
			this.label5.TabIndex = 27;
			this.label5.Text = "分";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(320, 83);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(17, 12);
			this.label6.TabIndex = 27;
			this.label6.Text = "時";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(118, 83);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(17, 12);
			this.label4.TabIndex = 27;
			this.label4.Text = "時";
			// 
			// comboBox_End_Minute
			// 
			this.comboBox_End_Minute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_End_Minute.FormattingEnabled = true;
			this.comboBox_End_Minute.Location = new System.Drawing.Point(343, 83);
			this.comboBox_End_Minute.Name = "comboBox_End_Minute";
			this.comboBox_End_Minute.Size = new System.Drawing.Size(38, 20);
			this.comboBox_End_Minute.TabIndex = 26;
			this.comboBox_End_Minute.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// comboBox_End_Hour
			// 
			this.comboBox_End_Hour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_End_Hour.FormattingEnabled = true;
			this.comboBox_End_Hour.Location = new System.Drawing.Point(276, 83);
			this.comboBox_End_Hour.Name = "comboBox_End_Hour";
			this.comboBox_End_Hour.Size = new System.Drawing.Size(38, 20);
			this.comboBox_End_Hour.TabIndex = 26;
			this.comboBox_End_Hour.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// comboBox_Start_Minute
			// 
			this.comboBox_Start_Minute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Start_Minute.FormattingEnabled = true;
			this.comboBox_Start_Minute.Location = new System.Drawing.Point(141, 83);
			this.comboBox_Start_Minute.Name = "comboBox_Start_Minute";
			this.comboBox_Start_Minute.Size = new System.Drawing.Size(38, 20);
			this.comboBox_Start_Minute.TabIndex = 26;
			this.comboBox_Start_Minute.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// comboBox_Start_Hour
			// 
			this.comboBox_Start_Hour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Start_Hour.FormattingEnabled = true;
			this.comboBox_Start_Hour.Location = new System.Drawing.Point(74, 83);
			this.comboBox_Start_Hour.Name = "comboBox_Start_Hour";
			this.comboBox_Start_Hour.Size = new System.Drawing.Size(38, 20);
			this.comboBox_Start_Hour.TabIndex = 26;
			this.comboBox_Start_Hour.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// button_Mail
			// 
			this.button_Mail.Location = new System.Drawing.Point(206, 316);
			this.button_Mail.Name = "button_Mail";
			this.button_Mail.Size = new System.Drawing.Size(77, 21);
			this.button_Mail.TabIndex = 25;
			this.button_Mail.Text = "メール設定";
			this.button_Mail.UseVisualStyleBackColor = true;
			this.button_Mail.Click += new System.EventHandler(this.button_Mail_Click);
			// 
			// button_Trap
			// 
			this.button_Trap.Location = new System.Drawing.Point(19, 316);
			this.button_Trap.Name = "button_Trap";
			this.button_Trap.Size = new System.Drawing.Size(77, 21);
			this.button_Trap.TabIndex = 25;
			this.button_Trap.Text = "アラーム設定";
			this.button_Trap.UseVisualStyleBackColor = true;
			this.button_Trap.Click += new System.EventHandler(this.button_Trap_Click);
			// 
			// textBox_Message_Threshold
			// 
			this.textBox_Message_Threshold.Location = new System.Drawing.Point(16, 354);
			this.textBox_Message_Threshold.Name = "textBox_Message_Threshold";
			this.textBox_Message_Threshold.ReadOnly = true;
			this.textBox_Message_Threshold.Size = new System.Drawing.Size(284, 19);
			this.textBox_Message_Threshold.TabIndex = 22;
			// 
			// button_Delete
			// 
			this.button_Delete.Location = new System.Drawing.Point(460, 349);
			this.button_Delete.Name = "button_Delete";
			this.button_Delete.Size = new System.Drawing.Size(70, 21);
			this.button_Delete.TabIndex = 24;
			this.button_Delete.Text = "削除";
			this.button_Delete.UseVisualStyleBackColor = true;
			this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(15, 193);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(29, 12);
			this.label9.TabIndex = 10;
			this.label9.Text = "終了";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(15, 160);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(29, 12);
			this.label8.TabIndex = 10;
			this.label8.Text = "開始";
			// 
			// RsThreshold
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(557, 676);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.listView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "RsThreshold";
			this.Text = "閾値設定";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsThreshold_Closing);
			this.Load += new System.EventHandler(this.RsThreshold_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_End)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_Start)).EndInit();
			this.ResumeLayout(false);
		}

		public System.Windows.Forms.ComboBox RsSmaTapID;
		private System.Windows.Forms.Button button_Set;
		private System.Windows.Forms.Button button_Get;
		private System.Windows.Forms.ComboBox RsThresholdNo;
		private System.Windows.Forms.CheckBox checkBox_Concent1;
		private System.Windows.Forms.CheckBox checkBox_Concent2;
		private System.Windows.Forms.CheckBox checkBox_Concent3;
		private System.Windows.Forms.CheckBox checkBox_Concent4;
		private System.Windows.Forms.CheckBox checkBox_Concent5;
		private System.Windows.Forms.CheckBox checkBox_Concent6;
		private System.Windows.Forms.CheckBox checkBox_Concent7;
		private System.Windows.Forms.CheckBox checkBox_Concent8;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBox_Trap;
		private System.Windows.Forms.CheckBox checkBox_Off;
		private System.Windows.Forms.CheckBox checkBox_Mail;
		private System.Windows.Forms.RadioButton radioButton_EST;
		private System.Windows.Forms.RadioButton radioButton_Upper;
		private System.Windows.Forms.RadioButton radioButton_Lower;
		private System.Windows.Forms.TextBox textBox_Value;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBox_Message_Threshold;
		private System.Windows.Forms.Button button_Mail;
		private System.Windows.Forms.Button button_Trap;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBox_End_Minute;
		private System.Windows.Forms.ComboBox comboBox_End_Hour;
		private System.Windows.Forms.ComboBox comboBox_Start_Minute;
		private System.Windows.Forms.ComboBox comboBox_Start_Hour;
		private System.Windows.Forms.TrackBar trackBar_End;
		private System.Windows.Forms.TrackBar trackBar_Start;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button button_Delete;
	}
}
