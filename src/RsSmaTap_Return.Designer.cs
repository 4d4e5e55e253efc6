using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Windows.Forms;

namespace SmartMultiTap 
{
    partial class RsSmaTap_Return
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
            this.RsSmaTapName = new System.Windows.Forms.Label();
            this.RsSmaJointName = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.textBox_Message_Return = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.comboBox_RsConcent4 = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.comboBox_RsConcent8 = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.comboBox_RsConcent6 = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.comboBox_RsConcent7 = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBox_RsConcent2 = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBox_RsConcent3 = new System.Windows.Forms.ComboBox();
            this.comboBox_RsConcent5 = new System.Windows.Forms.ComboBox();
            this.comboBox_RsConcent1 = new System.Windows.Forms.ComboBox();
            this.button_Set_Return = new System.Windows.Forms.Button();
            this.button_Get_Return = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // RsSmaTapName
            // 
            this.RsSmaTapName.AutoSize = true;
            this.RsSmaTapName.Location = new System.Drawing.Point(180, 10);
            this.RsSmaTapName.Name = "RsSmaTapName";
            this.RsSmaTapName.Size = new System.Drawing.Size(35, 12);
            this.RsSmaTapName.TabIndex = 7;
            this.RsSmaTapName.Text = "label9";
            // 
            // RsSmaJointName
            // 
            this.RsSmaJointName.AutoSize = true;
            this.RsSmaJointName.Location = new System.Drawing.Point(10, 10);
            this.RsSmaJointName.Name = "RsSmaJointName";
            this.RsSmaJointName.Size = new System.Drawing.Size(35, 12);
            this.RsSmaJointName.TabIndex = 6;
            this.RsSmaJointName.Text = "label9";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.textBox_Message_Return);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent4);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent8);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent6);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent7);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent2);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent3);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent5);
            this.groupBox1.Controls.Add(this.comboBox_RsConcent1);
            this.groupBox1.Controls.Add(this.button_Set_Return);
            this.groupBox1.Controls.Add(this.button_Get_Return);
            this.groupBox1.Location = new System.Drawing.Point(10, 50);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(582, 86);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "電源復帰時動作( 保持 : 最後の状態を保持  /  OFF : 電源OFF )";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(37, 16);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(11, 12);
            this.label21.TabIndex = 0;
            this.label21.Text = "1";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(108, 16);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(11, 12);
            this.label20.TabIndex = 2;
            this.label20.Text = "2";
            // 
            // textBox_Message_Return
            // 
            this.textBox_Message_Return.Location = new System.Drawing.Point(100, 60);
            this.textBox_Message_Return.Name = "textBox_Message_Return";
            this.textBox_Message_Return.ReadOnly = true;
            this.textBox_Message_Return.Size = new System.Drawing.Size(297, 19);
            this.textBox_Message_Return.TabIndex = 16;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(179, 16);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(11, 12);
            this.label19.TabIndex = 4;
            this.label19.Text = "3";
            // 
            // comboBox_RsConcent4
            // 
            this.comboBox_RsConcent4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent4.FormattingEnabled = true;
            this.comboBox_RsConcent4.Location = new System.Drawing.Point(219, 32);
            this.comboBox_RsConcent4.Name = "comboBox_RsConcent4";
            this.comboBox_RsConcent4.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent4.TabIndex = 7;
            this.comboBox_RsConcent4.SelectedValueChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(250, 16);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(11, 12);
            this.label18.TabIndex = 6;
            this.label18.Text = "4";
            // 
            // comboBox_RsConcent8
            // 
            this.comboBox_RsConcent8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent8.FormattingEnabled = true;
            this.comboBox_RsConcent8.Location = new System.Drawing.Point(503, 32);
            this.comboBox_RsConcent8.Name = "comboBox_RsConcent8";
            this.comboBox_RsConcent8.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent8.TabIndex = 15;
            this.comboBox_RsConcent8.SelectedValueChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(321, 16);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(11, 12);
            this.label17.TabIndex = 8;
            this.label17.Text = "5";
            // 
            // comboBox_RsConcent6
            // 
            this.comboBox_RsConcent6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent6.FormattingEnabled = true;
            this.comboBox_RsConcent6.Location = new System.Drawing.Point(361, 32);
            this.comboBox_RsConcent6.Name = "comboBox_RsConcent6";
            this.comboBox_RsConcent6.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent6.TabIndex = 11;
            this.comboBox_RsConcent6.SelectedValueChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(392, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(11, 12);
            this.label12.TabIndex = 10;
            this.label12.Text = "6";
            // 
            // comboBox_RsConcent7
            // 
            this.comboBox_RsConcent7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent7.FormattingEnabled = true;
            this.comboBox_RsConcent7.Location = new System.Drawing.Point(432, 32);
            this.comboBox_RsConcent7.Name = "comboBox_RsConcent7";
            this.comboBox_RsConcent7.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent7.TabIndex = 13;
            this.comboBox_RsConcent7.SelectedValueChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(463, 16);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(11, 12);
            this.label11.TabIndex = 12;
            this.label11.Text = "7";
            // 
            // comboBox_RsConcent2
            // 
            this.comboBox_RsConcent2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent2.FormattingEnabled = true;
            this.comboBox_RsConcent2.Location = new System.Drawing.Point(77, 32);
            this.comboBox_RsConcent2.Name = "comboBox_RsConcent2";
            this.comboBox_RsConcent2.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent2.TabIndex = 3;
            this.comboBox_RsConcent2.SelectedValueChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(534, 16);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(11, 12);
            this.label10.TabIndex = 14;
            this.label10.Text = "8";
            // 
            // comboBox_RsConcent3
            // 
            this.comboBox_RsConcent3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent3.FormattingEnabled = true;
            this.comboBox_RsConcent3.Location = new System.Drawing.Point(148, 32);
            this.comboBox_RsConcent3.Name = "comboBox_RsConcent3";
            this.comboBox_RsConcent3.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent3.TabIndex = 5;
            this.comboBox_RsConcent3.SelectedValueChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // comboBox_RsConcent5
            // 
            this.comboBox_RsConcent5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent5.FormattingEnabled = true;
            this.comboBox_RsConcent5.Location = new System.Drawing.Point(290, 32);
            this.comboBox_RsConcent5.Name = "comboBox_RsConcent5";
            this.comboBox_RsConcent5.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent5.TabIndex = 9;
            this.comboBox_RsConcent5.SelectedValueChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // comboBox_RsConcent1
            // 
            this.comboBox_RsConcent1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RsConcent1.FormattingEnabled = true;
            this.comboBox_RsConcent1.Location = new System.Drawing.Point(6, 32);
            this.comboBox_RsConcent1.Name = "comboBox_RsConcent1";
            this.comboBox_RsConcent1.Size = new System.Drawing.Size(71, 20);
            this.comboBox_RsConcent1.TabIndex = 1;
            this.comboBox_RsConcent1.SelectedIndexChanged += new System.EventHandler(this.RsSmaTapSetting_Return_Changed);
            // 
            // button_Set_Return
            // 
            this.button_Set_Return.Location = new System.Drawing.Point(505, 58);
            this.button_Set_Return.Name = "button_Set_Return";
            this.button_Set_Return.Size = new System.Drawing.Size(70, 21);
            this.button_Set_Return.TabIndex = 18;
            this.button_Set_Return.Text = "設定";
            this.button_Set_Return.UseVisualStyleBackColor = true;
            this.button_Set_Return.Click += new System.EventHandler(this.button_Set_Return_Click);
            // 
            // button_Get_Return
            // 
            this.button_Get_Return.Location = new System.Drawing.Point(417, 58);
            this.button_Get_Return.Name = "button_Get_Return";
            this.button_Get_Return.Size = new System.Drawing.Size(70, 21);
            this.button_Get_Return.TabIndex = 17;
            this.button_Get_Return.Text = "取得";
            this.button_Get_Return.UseVisualStyleBackColor = true;
            this.button_Get_Return.Click += new System.EventHandler(this.button_Get_Return_Click);
            // 
            // RsSmaTap_Return
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(599, 139);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.RsSmaTapName);
            this.Controls.Add(this.RsSmaJointName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaTap_Return";
            this.Text = "電源復帰時動作設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaTap_Return_FormClosing);
            this.Load += new System.EventHandler(this.RsSmaTap_Return_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label RsSmaTapName;
        private System.Windows.Forms.Label RsSmaJointName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBox_Message_Return;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox comboBox_RsConcent4;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox comboBox_RsConcent8;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox comboBox_RsConcent6;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox comboBox_RsConcent7;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox comboBox_RsConcent2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox comboBox_RsConcent3;
        private System.Windows.Forms.ComboBox comboBox_RsConcent5;
        private System.Windows.Forms.ComboBox comboBox_RsConcent1;
        private System.Windows.Forms.Button button_Set_Return;
        private System.Windows.Forms.Button button_Get_Return;

        private void RsSmaTap_Return_Load(object sender, EventArgs e)
        {
            //多段のプルダウンメニュー追加
            comboBox_RsConcent1.Items.Add("保持");
            comboBox_RsConcent1.Items.Add("OFF");
            comboBox_RsConcent2.Items.Add("保持");
            comboBox_RsConcent2.Items.Add("OFF");
            comboBox_RsConcent3.Items.Add("保持");
            comboBox_RsConcent3.Items.Add("OFF");
            comboBox_RsConcent4.Items.Add("保持");
            comboBox_RsConcent4.Items.Add("OFF");
            comboBox_RsConcent5.Items.Add("保持");
            comboBox_RsConcent5.Items.Add("OFF");
            comboBox_RsConcent6.Items.Add("保持");
            comboBox_RsConcent6.Items.Add("OFF");
            comboBox_RsConcent7.Items.Add("保持");
            comboBox_RsConcent7.Items.Add("OFF");
            comboBox_RsConcent8.Items.Add("保持");
            comboBox_RsConcent8.Items.Add("OFF");

            RsSmaTap_Return_GetData();

            RsSmaTap_Return_SetToolTip(comboBox_RsConcent1, "コンセント1の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(comboBox_RsConcent2, "コンセント2の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(comboBox_RsConcent3, "コンセント3の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(comboBox_RsConcent4, "コンセント4の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(comboBox_RsConcent5, "コンセント5の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(comboBox_RsConcent6, "コンセント6の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(comboBox_RsConcent7, "コンセント7の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(comboBox_RsConcent8, "コンセント8の停電からの復帰状態");
            RsSmaTap_Return_SetToolTip(button_Get_Return, "コンセントの停電からの復帰状態を取得します");
            RsSmaTap_Return_SetToolTip(button_Set_Return, "コンセントの停電からの復帰状態を設定します");
        }

        public void RsSmaTap_Return_SetToolTip(Control ControlID, string Message)
        {
            // The tooltips belong to components, so Dispose frees them with the form.
            if (components == null) components = new System.ComponentModel.Container();
            ToolTip ToolTip1 = new ToolTip(components);

            //ToolTipの外観を設定
            ToolTip1.IsBalloon = true;
            ToolTip1.ToolTipTitle = this.Text;
            ToolTip1.ToolTipIcon = ToolTipIcon.Info;

            //ToolTipを作成する
            ToolTip1.SetToolTip(ControlID, Message);
        }

        private void RsSmaTap_Return_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fChanged_Return)
            {
                DialogResult result = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？",
                    "SmaTap 復帰時設定",
                    MessageBoxButtons.YesNo);

                if (result == DialogResult.No)
                {
                    e.Cancel = true; // フォームを閉じず処理を続行
                }
            }
        }
    }
}
