namespace SmartMultiTap
{
    partial class RsSmaJoint_Trap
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox_ConcentNo = new System.Windows.Forms.ComboBox();
            this.comboBox_TapID = new System.Windows.Forms.ComboBox();
            this.comboBox_TRAP = new System.Windows.Forms.ComboBox();
            this.textBox_Message_TRAP = new System.Windows.Forms.TextBox();
            this.button_Trap_End = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.button_Trap_Start = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBox_ConcentNo);
            this.groupBox1.Controls.Add(this.comboBox_TapID);
            this.groupBox1.Controls.Add(this.comboBox_TRAP);
            this.groupBox1.Controls.Add(this.textBox_Message_TRAP);
            this.groupBox1.Controls.Add(this.button_Trap_End);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label32);
            this.groupBox1.Controls.Add(this.button_Trap_Start);
            this.groupBox1.Location = new System.Drawing.Point(10, 50);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(314, 168);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "TRAPプロトコル";
            // 
            // comboBox_ConcentNo
            // 
            this.comboBox_ConcentNo.DropDownHeight = 50;
            this.comboBox_ConcentNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ConcentNo.FormattingEnabled = true;
            this.comboBox_ConcentNo.IntegralHeight = false;
            this.comboBox_ConcentNo.Location = new System.Drawing.Point(127, 83);
            this.comboBox_ConcentNo.Name = "comboBox_ConcentNo";
            this.comboBox_ConcentNo.Size = new System.Drawing.Size(125, 20);
            this.comboBox_ConcentNo.TabIndex = 16;
            // 
            // comboBox_TapID
            // 
            this.comboBox_TapID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_TapID.FormattingEnabled = true;
            this.comboBox_TapID.Location = new System.Drawing.Point(127, 57);
            this.comboBox_TapID.Name = "comboBox_TapID";
            this.comboBox_TapID.Size = new System.Drawing.Size(125, 20);
            this.comboBox_TapID.TabIndex = 15;
            this.comboBox_TapID.SelectedIndexChanged += new System.EventHandler(this.comboBox_TapID_SelectedIndexChanged);
            // 
            // comboBox_TRAP
            // 
            this.comboBox_TRAP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_TRAP.FormattingEnabled = true;
            this.comboBox_TRAP.Location = new System.Drawing.Point(127, 31);
            this.comboBox_TRAP.Name = "comboBox_TRAP";
            this.comboBox_TRAP.Size = new System.Drawing.Size(159, 20);
            this.comboBox_TRAP.TabIndex = 11;
            // 
            // textBox_Message_TRAP
            // 
            this.textBox_Message_TRAP.Location = new System.Drawing.Point(15, 110);
            this.textBox_Message_TRAP.Name = "textBox_Message_TRAP";
            this.textBox_Message_TRAP.ReadOnly = true;
            this.textBox_Message_TRAP.Size = new System.Drawing.Size(281, 19);
            this.textBox_Message_TRAP.TabIndex = 12;
            // 
            // button_Trap_End
            // 
            this.button_Trap_End.Location = new System.Drawing.Point(210, 131);
            this.button_Trap_End.Name = "button_Trap_End";
            this.button_Trap_End.Size = new System.Drawing.Size(79, 22);
            this.button_Trap_End.TabIndex = 14;
            this.button_Trap_End.Text = "TRAP END";
            this.button_Trap_End.UseVisualStyleBackColor = true;
            this.button_Trap_End.Click += new System.EventHandler(this.button_Trap_End_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 83);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "コンセント";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "TAP ID";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(18, 32);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(41, 12);
            this.label32.TabIndex = 9;
            this.label32.Text = "イベント";
            // 
            // button_Trap_Start
            // 
            this.button_Trap_Start.Location = new System.Drawing.Point(111, 131);
            this.button_Trap_Start.Name = "button_Trap_Start";
            this.button_Trap_Start.Size = new System.Drawing.Size(84, 22);
            this.button_Trap_Start.TabIndex = 13;
            this.button_Trap_Start.Text = "TRAP START";
            this.button_Trap_Start.UseVisualStyleBackColor = true;
            this.button_Trap_Start.Click += new System.EventHandler(this.button_Trap_Start_Click);
            // 
            // RsSmaJoint_Trap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(339, 232);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaJoint_Trap";
            this.Text = "SmaJoint Trap設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaJoint_Trap_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RsSmaJoint_Trap_FormClosed);
            this.Load += new System.EventHandler(this.RsSmaJoint_Trap_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBox_ConcentNo;
        public System.Windows.Forms.ComboBox comboBox_TapID;
        private System.Windows.Forms.ComboBox comboBox_TRAP;
        private System.Windows.Forms.TextBox textBox_Message_TRAP;
        private System.Windows.Forms.Button button_Trap_End;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Button button_Trap_Start;
    }
}
