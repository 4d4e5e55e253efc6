namespace SmartMultiTap
{
    partial class RsSave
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
            this.textBox_Save = new System.Windows.Forms.TextBox();
            this.button_Save = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.TimePickerAgo = new System.Windows.Forms.DateTimePicker();
            this.TimePicker = new System.Windows.Forms.DateTimePicker();
            this.DatePicker = new System.Windows.Forms.DateTimePicker();
            this.DatePickerAgo = new System.Windows.Forms.DateTimePicker();
            this.radioButton_WATT = new System.Windows.Forms.RadioButton();
            this.radioButton_POWER = new System.Windows.Forms.RadioButton();
            this.radioButton_VOLTE = new System.Windows.Forms.RadioButton();
            this.radioButton_CURRENT = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // textBox_Save
            // 
            this.textBox_Save.Location = new System.Drawing.Point(13, 118);
            this.textBox_Save.Name = "textBox_Save";
            this.textBox_Save.ReadOnly = true;
            this.textBox_Save.Size = new System.Drawing.Size(194, 19);
            this.textBox_Save.TabIndex = 27;
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(212, 118);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(71, 23);
            this.button_Save.TabIndex = 26;
            this.button_Save.Text = "保存";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(119, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "～";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 16;
            this.label1.Text = "保存期間";
            // 
            // TimePickerAgo
            // 
            this.TimePickerAgo.CustomFormat = "HH:mm";
            this.TimePickerAgo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.TimePickerAgo.Location = new System.Drawing.Point(129, 26);
            this.TimePickerAgo.Name = "TimePickerAgo";
            this.TimePickerAgo.ShowUpDown = true;
            this.TimePickerAgo.Size = new System.Drawing.Size(104, 19);
            this.TimePickerAgo.TabIndex = 18;
            // 
            // TimePicker
            // 
            this.TimePicker.CustomFormat = "HH:mm";
            this.TimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.TimePicker.Location = new System.Drawing.Point(129, 66);
            this.TimePicker.Name = "TimePicker";
            this.TimePicker.ShowUpDown = true;
            this.TimePicker.Size = new System.Drawing.Size(104, 19);
            this.TimePicker.TabIndex = 21;
            // 
            // DatePicker
            // 
            this.DatePicker.Location = new System.Drawing.Point(15, 66);
            this.DatePicker.Name = "DatePicker";
            this.DatePicker.Size = new System.Drawing.Size(109, 19);
            this.DatePicker.TabIndex = 20;
            // 
            // DatePickerAgo
            // 
            this.DatePickerAgo.CustomFormat = "";
            this.DatePickerAgo.Location = new System.Drawing.Point(15, 26);
            this.DatePickerAgo.Name = "DatePickerAgo";
            this.DatePickerAgo.Size = new System.Drawing.Size(109, 19);
            this.DatePickerAgo.TabIndex = 17;
            // 
            // radioButton_WATT
            // 
            this.radioButton_WATT.AutoSize = true;
            this.radioButton_WATT.Location = new System.Drawing.Point(212, 96);
            this.radioButton_WATT.Name = "radioButton_WATT";
            this.radioButton_WATT.Size = new System.Drawing.Size(71, 16);
            this.radioButton_WATT.TabIndex = 25;
            this.radioButton_WATT.TabStop = true;
            this.radioButton_WATT.Text = "消費電力";
            this.radioButton_WATT.UseVisualStyleBackColor = true;
            this.radioButton_WATT.CheckedChanged += new System.EventHandler(this.radioButton_WATT_CheckedChanged);
            // 
            // radioButton_POWER
            // 
            this.radioButton_POWER.AutoSize = true;
            this.radioButton_POWER.Location = new System.Drawing.Point(128, 96);
            this.radioButton_POWER.Name = "radioButton_POWER";
            this.radioButton_POWER.Size = new System.Drawing.Size(71, 16);
            this.radioButton_POWER.TabIndex = 24;
            this.radioButton_POWER.TabStop = true;
            this.radioButton_POWER.Text = "総電力量";
            this.radioButton_POWER.UseVisualStyleBackColor = true;
            this.radioButton_POWER.CheckedChanged += new System.EventHandler(this.radioButton_POWER_CheckedChanged);
            // 
            // radioButton_VOLTE
            // 
            this.radioButton_VOLTE.AutoSize = true;
            this.radioButton_VOLTE.Location = new System.Drawing.Point(68, 96);
            this.radioButton_VOLTE.Name = "radioButton_VOLTE";
            this.radioButton_VOLTE.Size = new System.Drawing.Size(47, 16);
            this.radioButton_VOLTE.TabIndex = 23;
            this.radioButton_VOLTE.TabStop = true;
            this.radioButton_VOLTE.Text = "電圧";
            this.radioButton_VOLTE.UseVisualStyleBackColor = true;
            this.radioButton_VOLTE.CheckedChanged += new System.EventHandler(this.radioButton_VOLTE_CheckedChanged);
            // 
            // radioButton_CURRENT
            // 
            this.radioButton_CURRENT.AutoSize = true;
            this.radioButton_CURRENT.Location = new System.Drawing.Point(8, 96);
            this.radioButton_CURRENT.Name = "radioButton_CURRENT";
            this.radioButton_CURRENT.Size = new System.Drawing.Size(47, 16);
            this.radioButton_CURRENT.TabIndex = 22;
            this.radioButton_CURRENT.TabStop = true;
            this.radioButton_CURRENT.Text = "電流";
            this.radioButton_CURRENT.UseVisualStyleBackColor = true;
            this.radioButton_CURRENT.CheckedChanged += new System.EventHandler(this.radioButton_CURRENT_CheckedChanged);
            // 
            // RsSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(300, 158);
            this.ControlBox = false;
            this.Controls.Add(this.textBox_Save);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TimePickerAgo);
            this.Controls.Add(this.TimePicker);
            this.Controls.Add(this.DatePicker);
            this.Controls.Add(this.DatePickerAgo);
            this.Controls.Add(this.radioButton_WATT);
            this.Controls.Add(this.radioButton_POWER);
            this.Controls.Add(this.radioButton_VOLTE);
            this.Controls.Add(this.radioButton_CURRENT);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSave";
            this.Text = "CSVファイル保存";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSave_FormClosing);
            this.Load += new System.EventHandler(this.RsSave_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox textBox_Save;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker TimePickerAgo;
        private System.Windows.Forms.DateTimePicker TimePicker;
        private System.Windows.Forms.DateTimePicker DatePicker;
        private System.Windows.Forms.DateTimePicker DatePickerAgo;
        private System.Windows.Forms.RadioButton radioButton_WATT;
        private System.Windows.Forms.RadioButton radioButton_POWER;
        private System.Windows.Forms.RadioButton radioButton_VOLTE;
        private System.Windows.Forms.RadioButton radioButton_CURRENT;
    }
}
