namespace SmartMultiTap
{
    partial class RsSelect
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_Profile = new System.Windows.Forms.ComboBox();
            this.textBox_ProfileName = new System.Windows.Forms.TextBox();
            this.textBox_Kind = new System.Windows.Forms.TextBox();
            this.comboBox_Kind = new System.Windows.Forms.ComboBox();
            this.checkBox_Comp = new System.Windows.Forms.CheckBox();
            this.button_Save = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "表示するコンセント";
            // 
            // label_No, comboBox_Tap, comboBox_Concent
            // 
            // One row per display slot "1"-"8": the tap, then the outlet of that tap.
            for (int i = 0; i < SlotCountMax; i++)
            {
                this.label_No[i] = new System.Windows.Forms.Label();
                this.label_No[i].AutoSize = true;
                this.label_No[i].Location = new System.Drawing.Point(14, 33 + 26 * i);
                this.label_No[i].Name = "label_No" + (i + 1).ToString();
                this.label_No[i].Size = new System.Drawing.Size(11, 12);
                this.label_No[i].Text = (i + 1).ToString();

                this.comboBox_Tap[i] = new System.Windows.Forms.ComboBox();
                this.comboBox_Tap[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBox_Tap[i].Location = new System.Drawing.Point(32, 30 + 26 * i);
                this.comboBox_Tap[i].Name = "comboBox_Tap" + (i + 1).ToString();
                this.comboBox_Tap[i].Size = new System.Drawing.Size(150, 20);
                this.comboBox_Tap[i].TabIndex = 1 + 2 * i;
                this.comboBox_Tap[i].SelectedIndexChanged += new System.EventHandler(this.comboBox_Tap_SelectedIndexChanged);

                this.comboBox_Concent[i] = new System.Windows.Forms.ComboBox();
                this.comboBox_Concent[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBox_Concent[i].Location = new System.Drawing.Point(188, 30 + 26 * i);
                this.comboBox_Concent[i].Name = "comboBox_Concent" + (i + 1).ToString();
                this.comboBox_Concent[i].Size = new System.Drawing.Size(180, 20);
                this.comboBox_Concent[i].TabIndex = 2 + 2 * i;

                this.Controls.Add(this.label_No[i]);
                this.Controls.Add(this.comboBox_Tap[i]);
                this.Controls.Add(this.comboBox_Concent[i]);
            }
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 249);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 12);
            this.label2.TabIndex = 17;
            this.label2.Text = "組み合わせ設定";
            // 
            // comboBox_Profile
            // 
            this.comboBox_Profile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Profile.Location = new System.Drawing.Point(102, 246);
            this.comboBox_Profile.Name = "comboBox_Profile";
            this.comboBox_Profile.Size = new System.Drawing.Size(50, 20);
            this.comboBox_Profile.TabIndex = 18;
            this.comboBox_Profile.SelectedIndexChanged += new System.EventHandler(this.comboBox_Profile_SelectedIndexChanged);
            // 
            // textBox_ProfileName
            // 
            this.textBox_ProfileName.Location = new System.Drawing.Point(158, 246);
            this.textBox_ProfileName.Name = "textBox_ProfileName";
            this.textBox_ProfileName.Size = new System.Drawing.Size(210, 19);
            this.textBox_ProfileName.TabIndex = 19;
            // 
            // textBox_Kind
            // 
            this.textBox_Kind.BackColor = System.Drawing.SystemColors.Control;
            this.textBox_Kind.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_Kind.Location = new System.Drawing.Point(12, 279);
            this.textBox_Kind.Name = "textBox_Kind";
            this.textBox_Kind.ReadOnly = true;
            this.textBox_Kind.Size = new System.Drawing.Size(84, 12);
            this.textBox_Kind.TabIndex = 20;
            this.textBox_Kind.TabStop = false;
            this.textBox_Kind.Text = "グラフの種類";
            // 
            // comboBox_Kind
            // 
            this.comboBox_Kind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Kind.Items.AddRange(new object[] {
            "計測間隔毎(1日)",
            "1時間毎(1日)",
            "1日毎(1週間)",
            "1日毎(1ヶ月)",
            "1ヶ月毎(1年)"});
            this.comboBox_Kind.Location = new System.Drawing.Point(102, 275);
            this.comboBox_Kind.Name = "comboBox_Kind";
            this.comboBox_Kind.Size = new System.Drawing.Size(150, 20);
            this.comboBox_Kind.TabIndex = 21;
            // 
            // checkBox_Comp
            // 
            this.checkBox_Comp.AutoSize = true;
            this.checkBox_Comp.Location = new System.Drawing.Point(14, 304);
            this.checkBox_Comp.Name = "checkBox_Comp";
            this.checkBox_Comp.Size = new System.Drawing.Size(148, 16);
            this.checkBox_Comp.TabIndex = 22;
            this.checkBox_Comp.Text = "過去のグラフを同時に見る";
            this.checkBox_Comp.UseVisualStyleBackColor = true;
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(216, 330);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(71, 23);
            this.button_Save.TabIndex = 23;
            this.button_Save.Text = "保存";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(297, 330);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(71, 23);
            this.button_Cancel.TabIndex = 24;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // RsSelect
            // 
            this.AcceptButton = this.button_Save;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(382, 365);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_Profile);
            this.Controls.Add(this.textBox_ProfileName);
            this.Controls.Add(this.textBox_Kind);
            this.Controls.Add(this.comboBox_Kind);
            this.Controls.Add(this.checkBox_Comp);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RsSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "表示設定";
            this.Load += new System.EventHandler(this.RsSelect_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label[] label_No = new System.Windows.Forms.Label[SlotCountMax];
        private System.Windows.Forms.ComboBox[] comboBox_Tap = new System.Windows.Forms.ComboBox[SlotCountMax];
        private System.Windows.Forms.ComboBox[] comboBox_Concent = new System.Windows.Forms.ComboBox[SlotCountMax];
        private System.Windows.Forms.ComboBox comboBox_Profile;
        private System.Windows.Forms.TextBox textBox_ProfileName;
        public System.Windows.Forms.TextBox textBox_Kind;
        public System.Windows.Forms.ComboBox comboBox_Kind;
        public System.Windows.Forms.CheckBox checkBox_Comp;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Button button_Cancel;
    }
}
