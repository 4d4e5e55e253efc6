namespace SmartMultiTap
{
    partial class RsSmaJoint_NetWork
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
            this.textBox_Message_NetWork = new System.Windows.Forms.TextBox();
            this.textBox_MAC = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textBox_HTTPPort = new System.Windows.Forms.TextBox();
            this.textBox_SNMPTrap = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.textBox_DNSServer = new System.Windows.Forms.TextBox();
            this.textBox_Dhcp = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.textBox_Gateway = new System.Windows.Forms.TextBox();
            this.textBox_IP = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.button_Set_NetWork = new System.Windows.Forms.Button();
            this.textBox_Mask = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.button_Test = new System.Windows.Forms.Button();
            this.button_Get_NetWork = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_Music = new System.Windows.Forms.CheckBox();
            this.textBox_Music = new System.Windows.Forms.TextBox();
            this.button_Music = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox_Message_NetWork
            // 
            this.textBox_Message_NetWork.Location = new System.Drawing.Point(36, 271);
            this.textBox_Message_NetWork.Name = "textBox_Message_NetWork";
            this.textBox_Message_NetWork.ReadOnly = true;
            this.textBox_Message_NetWork.Size = new System.Drawing.Size(281, 19);
            this.textBox_Message_NetWork.TabIndex = 36;
            // 
            // textBox_MAC
            // 
            this.textBox_MAC.Location = new System.Drawing.Point(141, 244);
            this.textBox_MAC.Name = "textBox_MAC";
            this.textBox_MAC.ReadOnly = true;
            this.textBox_MAC.Size = new System.Drawing.Size(176, 19);
            this.textBox_MAC.TabIndex = 35;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(15, 27);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(124, 12);
            this.label24.TabIndex = 20;
            this.label24.Text = "アラーム通知先IPアドレス";
            // 
            // textBox_HTTPPort
            // 
            this.textBox_HTTPPort.Location = new System.Drawing.Point(141, 219);
            this.textBox_HTTPPort.Name = "textBox_HTTPPort";
            this.textBox_HTTPPort.ReadOnly = true;
            this.textBox_HTTPPort.Size = new System.Drawing.Size(176, 19);
            this.textBox_HTTPPort.TabIndex = 33;
            // 
            // textBox_SNMPTrap
            // 
            this.textBox_SNMPTrap.Location = new System.Drawing.Point(141, 26);
            this.textBox_SNMPTrap.Name = "textBox_SNMPTrap";
            this.textBox_SNMPTrap.Size = new System.Drawing.Size(176, 19);
            this.textBox_SNMPTrap.TabIndex = 21;
            this.textBox_SNMPTrap.TextChanged += new System.EventHandler(this.RsSmaJoint_NetWork_Changed);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(15, 245);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(66, 12);
            this.label26.TabIndex = 34;
            this.label26.Text = "MACアドレス";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(15, 82);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(36, 12);
            this.label23.TabIndex = 22;
            this.label23.Text = "DHCP";
            // 
            // textBox_DNSServer
            // 
            this.textBox_DNSServer.Location = new System.Drawing.Point(141, 182);
            this.textBox_DNSServer.Name = "textBox_DNSServer";
            this.textBox_DNSServer.ReadOnly = true;
            this.textBox_DNSServer.Size = new System.Drawing.Size(176, 19);
            this.textBox_DNSServer.TabIndex = 31;
            // 
            // textBox_Dhcp
            // 
            this.textBox_Dhcp.Location = new System.Drawing.Point(141, 81);
            this.textBox_Dhcp.Name = "textBox_Dhcp";
            this.textBox_Dhcp.ReadOnly = true;
            this.textBox_Dhcp.Size = new System.Drawing.Size(176, 19);
            this.textBox_Dhcp.TabIndex = 23;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(15, 220);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(57, 12);
            this.label25.TabIndex = 32;
            this.label25.Text = "ポート番号";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(15, 107);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(51, 12);
            this.label22.TabIndex = 24;
            this.label22.Text = "IPアドレス";
            // 
            // textBox_Gateway
            // 
            this.textBox_Gateway.Location = new System.Drawing.Point(141, 155);
            this.textBox_Gateway.Name = "textBox_Gateway";
            this.textBox_Gateway.ReadOnly = true;
            this.textBox_Gateway.Size = new System.Drawing.Size(176, 19);
            this.textBox_Gateway.TabIndex = 29;
            // 
            // textBox_IP
            // 
            this.textBox_IP.Location = new System.Drawing.Point(141, 106);
            this.textBox_IP.Name = "textBox_IP";
            this.textBox_IP.ReadOnly = true;
            this.textBox_IP.Size = new System.Drawing.Size(176, 19);
            this.textBox_IP.TabIndex = 25;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(15, 183);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(68, 12);
            this.label16.TabIndex = 30;
            this.label16.Text = "DNSサーバー";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(15, 132);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(119, 12);
            this.label21.TabIndex = 26;
            this.label21.Text = "ネットワークマスクアドレス";
            // 
            // button_Set_NetWork
            // 
            this.button_Set_NetWork.Location = new System.Drawing.Point(231, 296);
            this.button_Set_NetWork.Name = "button_Set_NetWork";
            this.button_Set_NetWork.Size = new System.Drawing.Size(79, 22);
            this.button_Set_NetWork.TabIndex = 39;
            this.button_Set_NetWork.Text = "設定";
            this.button_Set_NetWork.UseVisualStyleBackColor = true;
            this.button_Set_NetWork.Click += new System.EventHandler(this.button_Set_NetWork_Click);
            // 
            // textBox_Mask
            // 
            this.textBox_Mask.Location = new System.Drawing.Point(141, 131);
            this.textBox_Mask.Name = "textBox_Mask";
            this.textBox_Mask.ReadOnly = true;
            this.textBox_Mask.Size = new System.Drawing.Size(176, 19);
            this.textBox_Mask.TabIndex = 27;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(15, 156);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(102, 12);
            this.label18.TabIndex = 28;
            this.label18.Text = "デフォルトゲートウェイ";
            // 
            // button_Test
            // 
            this.button_Test.Location = new System.Drawing.Point(38, 296);
            this.button_Test.Name = "button_Test";
            this.button_Test.Size = new System.Drawing.Size(79, 22);
            this.button_Test.TabIndex = 37;
            this.button_Test.Text = "TESTアラーム";
            this.button_Test.UseVisualStyleBackColor = true;
            this.button_Test.Click += new System.EventHandler(this.button_Test_Click);
            // 
            // button_Get_NetWork
            // 
            this.button_Get_NetWork.Location = new System.Drawing.Point(137, 296);
            this.button_Get_NetWork.Name = "button_Get_NetWork";
            this.button_Get_NetWork.Size = new System.Drawing.Size(79, 22);
            this.button_Get_NetWork.TabIndex = 38;
            this.button_Get_NetWork.Text = "取得";
            this.button_Get_NetWork.UseVisualStyleBackColor = true;
            this.button_Get_NetWork.Click += new System.EventHandler(this.button_Get_NetWork_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox_Music);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Controls.Add(this.textBox_Message_NetWork);
            this.groupBox1.Controls.Add(this.button_Get_NetWork);
            this.groupBox1.Controls.Add(this.textBox_MAC);
            this.groupBox1.Controls.Add(this.button_Test);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.textBox_HTTPPort);
            this.groupBox1.Controls.Add(this.textBox_Mask);
            this.groupBox1.Controls.Add(this.textBox_Music);
            this.groupBox1.Controls.Add(this.textBox_SNMPTrap);
            this.groupBox1.Controls.Add(this.button_Music);
            this.groupBox1.Controls.Add(this.button_Set_NetWork);
            this.groupBox1.Controls.Add(this.label26);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.textBox_DNSServer);
            this.groupBox1.Controls.Add(this.textBox_IP);
            this.groupBox1.Controls.Add(this.textBox_Dhcp);
            this.groupBox1.Controls.Add(this.textBox_Gateway);
            this.groupBox1.Controls.Add(this.label25);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Location = new System.Drawing.Point(10, 50);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(334, 331);
            this.groupBox1.TabIndex = 40;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "NetWork設定";
            // 
            // checkBox_Music
            // 
            this.checkBox_Music.AutoSize = true;
            this.checkBox_Music.Location = new System.Drawing.Point(27, 55);
            this.checkBox_Music.Name = "checkBox_Music";
            this.checkBox_Music.Size = new System.Drawing.Size(106, 16);
            this.checkBox_Music.TabIndex = 40;
            this.checkBox_Music.Text = "通知ファイル使用";
            this.checkBox_Music.UseVisualStyleBackColor = true;
            this.checkBox_Music.CheckedChanged += new System.EventHandler(this.checkBox_Music_Changed);
            // 
            // textBox_Music
            // 
            this.textBox_Music.Location = new System.Drawing.Point(141, 53);
            this.textBox_Music.Name = "textBox_Music";
            this.textBox_Music.ReadOnly = true;
            this.textBox_Music.Size = new System.Drawing.Size(124, 19);
            this.textBox_Music.TabIndex = 21;
            this.textBox_Music.TextChanged += new System.EventHandler(this.RsSmaJoint_NetWork_Changed);
            // 
            // button_Music
            // 
            this.button_Music.Location = new System.Drawing.Point(271, 49);
            this.button_Music.Name = "button_Music";
            this.button_Music.Size = new System.Drawing.Size(45, 22);
            this.button_Music.TabIndex = 39;
            this.button_Music.Text = "参照";
            this.button_Music.UseVisualStyleBackColor = true;
            this.button_Music.Click += new System.EventHandler(this.button_Music_Click);
            // 
            // RsSmaJoint_NetWork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(360, 395);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaJoint_NetWork";
            this.Text = "SmaJoint\u3000ネットワーク設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaJoint_NetWork_FormClosing);
            this.Load += new System.EventHandler(this.RsSmaJoint_NetWork_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TextBox textBox_Message_NetWork;
        private System.Windows.Forms.TextBox textBox_MAC;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBox_HTTPPort;
        private System.Windows.Forms.TextBox textBox_SNMPTrap;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox textBox_DNSServer;
        private System.Windows.Forms.TextBox textBox_Dhcp;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox textBox_Gateway;
        private System.Windows.Forms.TextBox textBox_IP;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Button button_Set_NetWork;
        private System.Windows.Forms.TextBox textBox_Mask;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button button_Test;
        private System.Windows.Forms.Button button_Get_NetWork;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox_Music;
        private System.Windows.Forms.TextBox textBox_Music;
        private System.Windows.Forms.Button button_Music;
    }
}
