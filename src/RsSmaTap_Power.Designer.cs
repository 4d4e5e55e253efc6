namespace SmartMultiTap
{
    partial class RsSmaTap_Power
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
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox_RsConcent1 = new System.Windows.Forms.PictureBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_Message_Power = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox_RsConcent2 = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox_RsConcent5 = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox_RsConcent6 = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox_RsConcent3 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBox_RsConcent7 = new System.Windows.Forms.PictureBox();
            this.pictureBox_RsConcent4 = new System.Windows.Forms.PictureBox();
            this.pictureBox_RsConcent8 = new System.Windows.Forms.PictureBox();
            this.button_Set_Power = new System.Windows.Forms.Button();
            this.button_Get_Power = new System.Windows.Forms.Button();
            this.RsSmaJointName = new System.Windows.Forms.Label();
            this.RsSmaTapName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent1)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent8)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(108, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "2";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(179, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "3";
            // 
            // pictureBox_RsConcent1
            // 
            this.pictureBox_RsConcent1.Location = new System.Drawing.Point(6, 31);
            this.pictureBox_RsConcent1.Name = "pictureBox_RsConcent1";
            this.pictureBox_RsConcent1.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent1.TabIndex = 3;
            this.pictureBox_RsConcent1.TabStop = false;
            this.pictureBox_RsConcent1.Click += new System.EventHandler(this.pictureBox_RsConcent1_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.textBox_Message_Power);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent1);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent2);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent6);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent3);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent7);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent4);
            this.groupBox3.Controls.Add(this.pictureBox_RsConcent8);
            this.groupBox3.Controls.Add(this.button_Set_Power);
            this.groupBox3.Controls.Add(this.button_Get_Power);
            this.groupBox3.Location = new System.Drawing.Point(10, 50);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(582, 97);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "電源状態";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "1";
            // 
            // textBox_Message_Power
            // 
            this.textBox_Message_Power.Location = new System.Drawing.Point(100, 72);
            this.textBox_Message_Power.Name = "textBox_Message_Power";
            this.textBox_Message_Power.ReadOnly = true;
            this.textBox_Message_Power.Size = new System.Drawing.Size(297, 19);
            this.textBox_Message_Power.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(250, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "4";
            // 
            // pictureBox_RsConcent2
            // 
            this.pictureBox_RsConcent2.Location = new System.Drawing.Point(77, 31);
            this.pictureBox_RsConcent2.Name = "pictureBox_RsConcent2";
            this.pictureBox_RsConcent2.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent2.TabIndex = 3;
            this.pictureBox_RsConcent2.TabStop = false;
            this.pictureBox_RsConcent2.Click += new System.EventHandler(this.pictureBox_RsConcent2_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(321, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(11, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "5";
            // 
            // pictureBox_RsConcent5
            // 
            this.pictureBox_RsConcent5.Location = new System.Drawing.Point(290, 31);
            this.pictureBox_RsConcent5.Name = "pictureBox_RsConcent5";
            this.pictureBox_RsConcent5.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent5.TabIndex = 3;
            this.pictureBox_RsConcent5.TabStop = false;
            this.pictureBox_RsConcent5.Click += new System.EventHandler(this.pictureBox_RsConcent5_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(392, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(11, 12);
            this.label6.TabIndex = 5;
            this.label6.Text = "6";
            // 
            // pictureBox_RsConcent6
            // 
            this.pictureBox_RsConcent6.Location = new System.Drawing.Point(361, 31);
            this.pictureBox_RsConcent6.Name = "pictureBox_RsConcent6";
            this.pictureBox_RsConcent6.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent6.TabIndex = 3;
            this.pictureBox_RsConcent6.TabStop = false;
            this.pictureBox_RsConcent6.Click += new System.EventHandler(this.pictureBox_RsConcent6_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(463, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "7";
            // 
            // pictureBox_RsConcent3
            // 
            this.pictureBox_RsConcent3.Location = new System.Drawing.Point(148, 31);
            this.pictureBox_RsConcent3.Name = "pictureBox_RsConcent3";
            this.pictureBox_RsConcent3.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent3.TabIndex = 3;
            this.pictureBox_RsConcent3.TabStop = false;
            this.pictureBox_RsConcent3.Click += new System.EventHandler(this.pictureBox_RsConcent3_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(534, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(11, 12);
            this.label8.TabIndex = 7;
            this.label8.Text = "8";
            // 
            // pictureBox_RsConcent7
            // 
            this.pictureBox_RsConcent7.Location = new System.Drawing.Point(432, 31);
            this.pictureBox_RsConcent7.Name = "pictureBox_RsConcent7";
            this.pictureBox_RsConcent7.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent7.TabIndex = 3;
            this.pictureBox_RsConcent7.TabStop = false;
            this.pictureBox_RsConcent7.Click += new System.EventHandler(this.pictureBox_RsConcent7_Click);
            // 
            // pictureBox_RsConcent4
            // 
            this.pictureBox_RsConcent4.Location = new System.Drawing.Point(219, 31);
            this.pictureBox_RsConcent4.Name = "pictureBox_RsConcent4";
            this.pictureBox_RsConcent4.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent4.TabIndex = 3;
            this.pictureBox_RsConcent4.TabStop = false;
            this.pictureBox_RsConcent4.Click += new System.EventHandler(this.pictureBox_RsConcent4_Click);
            // 
            // pictureBox_RsConcent8
            // 
            this.pictureBox_RsConcent8.Location = new System.Drawing.Point(503, 31);
            this.pictureBox_RsConcent8.Name = "pictureBox_RsConcent8";
            this.pictureBox_RsConcent8.Size = new System.Drawing.Size(71, 33);
            this.pictureBox_RsConcent8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_RsConcent8.TabIndex = 3;
            this.pictureBox_RsConcent8.TabStop = false;
            this.pictureBox_RsConcent8.Click += new System.EventHandler(this.pictureBox_RsConcent8_Click);
            // 
            // button_Set_Power
            // 
            this.button_Set_Power.Location = new System.Drawing.Point(505, 70);
            this.button_Set_Power.Name = "button_Set_Power";
            this.button_Set_Power.Size = new System.Drawing.Size(70, 21);
            this.button_Set_Power.TabIndex = 10;
            this.button_Set_Power.Text = "設定";
            this.button_Set_Power.UseVisualStyleBackColor = true;
            this.button_Set_Power.Click += new System.EventHandler(this.button_Set_Power_Click);
            // 
            // button_Get_Power
            // 
            this.button_Get_Power.Location = new System.Drawing.Point(417, 70);
            this.button_Get_Power.Name = "button_Get_Power";
            this.button_Get_Power.Size = new System.Drawing.Size(70, 21);
            this.button_Get_Power.TabIndex = 9;
            this.button_Get_Power.Text = "取得";
            this.button_Get_Power.UseVisualStyleBackColor = true;
            this.button_Get_Power.Click += new System.EventHandler(this.button_Get_Power_Click);
            // 
            // RsSmaJointName
            // 
            this.RsSmaJointName.AutoSize = true;
            this.RsSmaJointName.Location = new System.Drawing.Point(10, 10);
            this.RsSmaJointName.Name = "RsSmaJointName";
            this.RsSmaJointName.Size = new System.Drawing.Size(35, 12);
            this.RsSmaJointName.TabIndex = 5;
            this.RsSmaJointName.Text = "label9";
            // 
            // RsSmaTapName
            // 
            this.RsSmaTapName.AutoSize = true;
            this.RsSmaTapName.Location = new System.Drawing.Point(180, 10);
            this.RsSmaTapName.Name = "RsSmaTapName";
            this.RsSmaTapName.Size = new System.Drawing.Size(35, 12);
            this.RsSmaTapName.TabIndex = 5;
            this.RsSmaTapName.Text = "label9";
            // 
            // RsSmaTap_Power
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(598, 155);
            this.ControlBox = false;
            this.Controls.Add(this.RsSmaTapName);
            this.Controls.Add(this.RsSmaJointName);
            this.Controls.Add(this.groupBox3);
            this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaTap_Power";
            this.Text = "電源On/Off設定";
            this.Load += new System.EventHandler(this.RsSmaTap_Power_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaTap_Power_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_RsConcent8)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_Message_Power;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent7;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent4;
        private System.Windows.Forms.PictureBox pictureBox_RsConcent8;
        private System.Windows.Forms.Button button_Set_Power;
        private System.Windows.Forms.Button button_Get_Power;
        private System.Windows.Forms.Label RsSmaJointName;
        private System.Windows.Forms.Label RsSmaTapName;
    }
}
