/*
 * Reads and writes a SmaJoint device's SMTP settings, five destination addresses and a sender
 * address over an IEEE 1888 SOAP client, and can trigger a test mail. Each Get method sends a
 * storage query for fixed point ids, pages through the replies by cursor, and fills the controls
 * in the order the values arrive. Each Set method and the test button pack control text into one
 * point set and post it with data(). Every exchange disables the buttons, takes the owner's
 * syncObject lock and turns off ServicePointManager.Expect100Continue, then restores all three in
 * finally. Digest credentials live on the owning RsMain and are renewed through a password dialog
 * when a post is rejected, and edits raise two dirty flags that FormClosing checks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.ServiceModel.Security;
using System.ServiceModel;

namespace SmartMultiTap
{
	/// <summary>
	/// Keeps no network state between calls: each exchange creates its own client and aborts it,
	/// and the longer-lived state (the lock and the digest credential cache) lives on RsmainForm.
	/// </summary>
	public class RsSmaJoint_Mail : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox_Sender;
		private System.Windows.Forms.Button button_Test;
		private System.Windows.Forms.TextBox textBox_Message_Mail;
		private System.Windows.Forms.TextBox textBox_Mail5;
		private System.Windows.Forms.TextBox textBox_Mail4;
		private System.Windows.Forms.Button button_Set_Mail;
		private System.Windows.Forms.Button button_Get_Mail;
		private System.Windows.Forms.TextBox textBox_Mail3;
		private System.Windows.Forms.TextBox textBox_Mail2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox comboBox_Auth;
		private System.Windows.Forms.TextBox textBox_Pass;
		private System.Windows.Forms.TextBox textBox_Message_SMTP;
		private System.Windows.Forms.TextBox textBox_User;
		private System.Windows.Forms.TextBox textBox_Port;
		private System.Windows.Forms.TextBox textBox_Server;
		private System.Windows.Forms.Button button_Set_SMTP;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button button_Get_SMTP;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox_Mail1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Owner passed to the constructor. It supplies the lock object shared by every exchange,
		/// the endpoint lookup by SmaJointName, the digest user, password, span and expiry, and the
		/// timer label toggled during the SMTP read.
		/// </summary>
		private RsMain RsmainForm;
		/// <summary>
		/// Passed to RsmainForm.RsEndPointAdrs on every exchange to find the device endpoint. The
		/// constructor does not set it, so the creator must assign it before the form loads,
		/// because Load reads both setting groups at once.
		/// </summary>
		public string SmaJointName;
		/// <summary>
		/// Set by any edit in the SMTP group and cleared in the finally block of each SMTP read or
		/// write. While it is true, FormClosing asks before letting the form close.
		/// </summary>
		public bool fChanged_SMTP;
		/// <summary>
		/// Plays the same role for the address group. It is raised by edits to the five destination
		/// boxes or the sender box, and cleared by the mail read and write.
		/// </summary>
		public bool fChanged_Mail;
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Lays out two groups. groupBox1 holds server, port, authentication list, user and a
		/// password box masked with '*', plus its own status box and Get/Set buttons. groupBox2
		/// nests the five destination boxes in groupBox4 and the sender box in groupBox3, with the
		/// test, Get and Set buttons. TextChanged of each editable SMTP box and
		/// SelectedIndexChanged of the list go to RsSmaJoint_SMTP_Changed, and the address boxes go
		/// to RsSmaJoint_Mail_Changed; this wiring is what raises the dirty flags.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox_Sender = new System.Windows.Forms.TextBox();
			this.button_Test = new System.Windows.Forms.Button();
			this.textBox_Message_Mail = new System.Windows.Forms.TextBox();
			this.textBox_Mail5 = new System.Windows.Forms.TextBox();
			this.textBox_Mail4 = new System.Windows.Forms.TextBox();
			this.button_Set_Mail = new System.Windows.Forms.Button();
			this.button_Get_Mail = new System.Windows.Forms.Button();
			this.textBox_Mail3 = new System.Windows.Forms.TextBox();
			this.textBox_Mail2 = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.comboBox_Auth = new System.Windows.Forms.ComboBox();
			this.textBox_Pass = new System.Windows.Forms.TextBox();
			this.textBox_Message_SMTP = new System.Windows.Forms.TextBox();
			this.textBox_User = new System.Windows.Forms.TextBox();
			this.textBox_Port = new System.Windows.Forms.TextBox();
			this.textBox_Server = new System.Windows.Forms.TextBox();
			this.button_Set_SMTP = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.button_Get_SMTP = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox_Mail1 = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBox_Sender
			// 
			this.textBox_Sender.Location = new System.Drawing.Point(101, 16);
			this.textBox_Sender.Name = "textBox_Sender";
			this.textBox_Sender.Size = new System.Drawing.Size(176, 19);
			this.textBox_Sender.TabIndex = 11;
			this.textBox_Sender.TextChanged += new System.EventHandler(this.RsSmaJoint_Mail_Changed);
			// 
			// button_Test
			// 
			this.button_Test.Location = new System.Drawing.Point(50, 285);
			this.button_Test.Name = "button_Test";
			this.button_Test.Size = new System.Drawing.Size(79, 22);
			this.button_Test.TabIndex = 13;
			this.button_Test.Text = "TESTメール";
			this.button_Test.UseVisualStyleBackColor = true;
			this.button_Test.Click += new System.EventHandler(this.button_Test_Click);
			// 
			// textBox_Message_Mail
			// 
			this.textBox_Message_Mail.Location = new System.Drawing.Point(12, 260);
			this.textBox_Message_Mail.Name = "textBox_Message_Mail";
			this.textBox_Message_Mail.ReadOnly = true;
			this.textBox_Message_Mail.Size = new System.Drawing.Size(281, 19);
			this.textBox_Message_Mail.TabIndex = 12;
			// 
			// textBox_Mail5
			// 
			this.textBox_Mail5.Location = new System.Drawing.Point(101, 127);
			this.textBox_Mail5.Name = "textBox_Mail5";
			this.textBox_Mail5.Size = new System.Drawing.Size(176, 19);
			this.textBox_Mail5.TabIndex = 9;
			this.textBox_Mail5.TextChanged += new System.EventHandler(this.RsSmaJoint_Mail_Changed);
			// 
			// textBox_Mail4
			// 
			this.textBox_Mail4.Location = new System.Drawing.Point(101, 103);
			this.textBox_Mail4.Name = "textBox_Mail4";
			this.textBox_Mail4.Size = new System.Drawing.Size(176, 19);
			this.textBox_Mail4.TabIndex = 7;
			this.textBox_Mail4.TextChanged += new System.EventHandler(this.RsSmaJoint_Mail_Changed);
			// 
			// button_Set_Mail
			// 
			this.button_Set_Mail.Location = new System.Drawing.Point(220, 285);
			this.button_Set_Mail.Name = "button_Set_Mail";
			this.button_Set_Mail.Size = new System.Drawing.Size(79, 22);
			this.button_Set_Mail.TabIndex = 15;
			this.button_Set_Mail.Text = "設定";
			this.button_Set_Mail.UseVisualStyleBackColor = true;
			this.button_Set_Mail.Click += new System.EventHandler(this.button_Set_Mail_Click);
			// 
			// button_Get_Mail
			// 
			this.button_Get_Mail.Location = new System.Drawing.Point(135, 285);
			this.button_Get_Mail.Name = "button_Get_Mail";
			this.button_Get_Mail.Size = new System.Drawing.Size(79, 22);
			this.button_Get_Mail.TabIndex = 14;
			this.button_Get_Mail.Text = "取得";
			this.button_Get_Mail.UseVisualStyleBackColor = true;
			this.button_Get_Mail.Click += new System.EventHandler(this.button_Get_Mail_Click);
			// 
			// textBox_Mail3
			// 
			this.textBox_Mail3.Location = new System.Drawing.Point(101, 78);
			this.textBox_Mail3.Name = "textBox_Mail3";
			this.textBox_Mail3.Size = new System.Drawing.Size(176, 19);
			this.textBox_Mail3.TabIndex = 5;
			this.textBox_Mail3.TextChanged += new System.EventHandler(this.RsSmaJoint_Mail_Changed);
			// 
			// textBox_Mail2
			// 
			this.textBox_Mail2.Location = new System.Drawing.Point(101, 53);
			this.textBox_Mail2.Name = "textBox_Mail2";
			this.textBox_Mail2.Size = new System.Drawing.Size(176, 19);
			this.textBox_Mail2.TabIndex = 3;
			this.textBox_Mail2.TextChanged += new System.EventHandler(this.RsSmaJoint_Mail_Changed);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.comboBox_Auth);
			this.groupBox1.Controls.Add(this.textBox_Pass);
			this.groupBox1.Controls.Add(this.textBox_Message_SMTP);
			this.groupBox1.Controls.Add(this.textBox_User);
			this.groupBox1.Controls.Add(this.textBox_Port);
			this.groupBox1.Controls.Add(this.textBox_Server);
			this.groupBox1.Controls.Add(this.button_Set_SMTP);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.button_Get_SMTP);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Location = new System.Drawing.Point(10, 50);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(305, 220);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "SMTP";
			// 
			// comboBox_Auth
			// 
			this.comboBox_Auth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_Auth.FormattingEnabled = true;
			this.comboBox_Auth.Location = new System.Drawing.Point(132, 75);
			this.comboBox_Auth.Name = "comboBox_Auth";
			this.comboBox_Auth.Size = new System.Drawing.Size(159, 20);
			this.comboBox_Auth.TabIndex = 5;
			this.comboBox_Auth.SelectedIndexChanged += new System.EventHandler(this.RsSmaJoint_SMTP_Changed);
			// 
			// textBox_Pass
			// 
			this.textBox_Pass.Location = new System.Drawing.Point(130, 133);
			this.textBox_Pass.Name = "textBox_Pass";
			this.textBox_Pass.PasswordChar = '*';
			this.textBox_Pass.Size = new System.Drawing.Size(159, 19);
			this.textBox_Pass.TabIndex = 9;
			this.textBox_Pass.TextChanged += new System.EventHandler(this.RsSmaJoint_SMTP_Changed);
			// 
			// textBox_Message_SMTP
			// 
			this.textBox_Message_SMTP.Location = new System.Drawing.Point(6, 161);
			this.textBox_Message_SMTP.Name = "textBox_Message_SMTP";
			this.textBox_Message_SMTP.ReadOnly = true;
			this.textBox_Message_SMTP.Size = new System.Drawing.Size(281, 19);
			this.textBox_Message_SMTP.TabIndex = 10;
			// 
			// textBox_User
			// 
			this.textBox_User.Location = new System.Drawing.Point(130, 108);
			this.textBox_User.Name = "textBox_User";
			this.textBox_User.Size = new System.Drawing.Size(159, 19);
			this.textBox_User.TabIndex = 7;
			this.textBox_User.TextChanged += new System.EventHandler(this.RsSmaJoint_SMTP_Changed);
			// 
			// textBox_Port
			// 
			this.textBox_Port.Location = new System.Drawing.Point(130, 46);
			this.textBox_Port.Name = "textBox_Port";
			this.textBox_Port.Size = new System.Drawing.Size(159, 19);
			this.textBox_Port.TabIndex = 3;
			this.textBox_Port.TextChanged += new System.EventHandler(this.RsSmaJoint_SMTP_Changed);
			// 
			// textBox_Server
			// 
			this.textBox_Server.Location = new System.Drawing.Point(130, 17);
			this.textBox_Server.Name = "textBox_Server";
			this.textBox_Server.Size = new System.Drawing.Size(159, 19);
			this.textBox_Server.TabIndex = 1;
			this.textBox_Server.TextChanged += new System.EventHandler(this.RsSmaJoint_SMTP_Changed);
			// 
			// button_Set_SMTP
			// 
			this.button_Set_SMTP.Location = new System.Drawing.Point(206, 186);
			this.button_Set_SMTP.Name = "button_Set_SMTP";
			this.button_Set_SMTP.Size = new System.Drawing.Size(79, 22);
			this.button_Set_SMTP.TabIndex = 12;
			this.button_Set_SMTP.Text = "設定";
			this.button_Set_SMTP.UseVisualStyleBackColor = true;
			this.button_Set_SMTP.Click += new System.EventHandler(this.button_Set_SMTP_Click);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(23, 134);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(52, 12);
			this.label8.TabIndex = 8;
			this.label8.Text = "パスワード";
			// 
			// button_Get_SMTP
			// 
			this.button_Get_SMTP.Location = new System.Drawing.Point(112, 186);
			this.button_Get_SMTP.Name = "button_Get_SMTP";
			this.button_Get_SMTP.Size = new System.Drawing.Size(79, 22);
			this.button_Get_SMTP.TabIndex = 11;
			this.button_Get_SMTP.Text = "取得";
			this.button_Get_SMTP.UseVisualStyleBackColor = true;
			this.button_Get_SMTP.Click += new System.EventHandler(this.button_Get_SMTP_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(23, 76);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(53, 12);
			this.label6.TabIndex = 4;
			this.label6.Text = "認証方式";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(23, 109);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(57, 12);
			this.label7.TabIndex = 6;
			this.label7.Text = "ユーザー名";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(23, 47);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(97, 12);
			this.label5.TabIndex = 2;
			this.label5.Text = "サーバーポート番号";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(23, 18);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(81, 12);
			this.label4.TabIndex = 0;
			this.label4.Text = "サーバーアドレス";
			// 
			// textBox_Mail1
			// 
			this.textBox_Mail1.Location = new System.Drawing.Point(101, 28);
			this.textBox_Mail1.Name = "textBox_Mail1";
			this.textBox_Mail1.Size = new System.Drawing.Size(176, 19);
			this.textBox_Mail1.TabIndex = 1;
			this.textBox_Mail1.TextChanged += new System.EventHandler(this.RsSmaJoint_Mail_Changed);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.groupBox4);
			this.groupBox2.Controls.Add(this.groupBox3);
			this.groupBox2.Controls.Add(this.button_Test);
			this.groupBox2.Controls.Add(this.textBox_Message_Mail);
			this.groupBox2.Controls.Add(this.button_Set_Mail);
			this.groupBox2.Controls.Add(this.button_Get_Mail);
			this.groupBox2.Location = new System.Drawing.Point(10, 290);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(305, 321);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "メールアドレス";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.textBox_Mail2);
			this.groupBox4.Controls.Add(this.label9);
			this.groupBox4.Controls.Add(this.textBox_Mail1);
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Controls.Add(this.textBox_Mail5);
			this.groupBox4.Controls.Add(this.label11);
			this.groupBox4.Controls.Add(this.label13);
			this.groupBox4.Controls.Add(this.textBox_Mail3);
			this.groupBox4.Controls.Add(this.textBox_Mail4);
			this.groupBox4.Controls.Add(this.label12);
			this.groupBox4.Location = new System.Drawing.Point(8, 27);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(291, 170);
			this.groupBox4.TabIndex = 17;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "送信先アドレス";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(45, 29);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(47, 12);
			this.label9.TabIndex = 0;
			this.label9.Text = "アドレス1";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(45, 54);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(47, 12);
			this.label10.TabIndex = 2;
			this.label10.Text = "アドレス2";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(45, 79);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(47, 12);
			this.label11.TabIndex = 4;
			this.label11.Text = "アドレス3";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(45, 128);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(47, 12);
			this.label13.TabIndex = 8;
			this.label13.Text = "アドレス5";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(45, 104);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(47, 12);
			this.label12.TabIndex = 6;
			this.label12.Text = "アドレス4";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.textBox_Sender);
			this.groupBox3.Location = new System.Drawing.Point(11, 212);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(289, 41);
			this.groupBox3.TabIndex = 16;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "送信者アドレス";
			// 
			// RsSmaJoint_Mail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(326, 623);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "RsSmaJoint_Mail";
			this.Text = "SmaJoint メール設定";
			this.Load += new System.EventHandler(this.RsSmaJoint_Mail_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaJoint_Mail_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
		}
		//**********************************************************************
		//*	RsSmaJoint_Mail()
		//*****
		public RsSmaJoint_Mail(RsMain Parent)
		{
			// The owner and both flags are set before the controls exist. The authentication list
			// stays empty until Load adds its items, so nothing may set
			// comboBox_Auth.SelectedIndex before the form loads.
			this.RsmainForm = Parent;
			this.fChanged_SMTP = false;
			this.fChanged_Mail = false;
			this.InitializeComponent();
		}
		//**********************************************************************
		//*	RsSmaJoint_Mail_SetToolTip()
		//*****
		public void RsSmaJoint_Mail_SetToolTip(Control ControlID, string Message)
		{
			// Creates a new balloon ToolTip on every call, titled with the form caption, so each
			// control gets its own ToolTip instance instead of sharing one.
			ToolTip toolTip1 = new ToolTip();
			toolTip1.IsBalloon = true;
			toolTip1.ToolTipTitle = this.Text;
			toolTip1.ToolTipIcon = ToolTipIcon.Info;
			toolTip1.SetToolTip(ControlID, Message);
		}
		//**********************************************************************
		//*	RsSmaJoint_Mail_EnableButton()
		//*****
		public void RsSmaJoint_Mail_EnableButton(bool fEnable)
		{
			// All five buttons switch together. Each exchange turns them off on entry and back on
			// in its finally block, so they stay disabled for the whole call, including while the
			// password dialog is open.
			this.button_Set_SMTP.Enabled = fEnable;
			this.button_Get_SMTP.Enabled = fEnable;

			this.button_Test.Enabled = fEnable;
			this.button_Set_Mail.Enabled = fEnable;
			this.button_Get_Mail.Enabled = fEnable;
		}
		//**********************************************************************
		//*	RsSmaJoint_SMTP_SetData()
		//*****
		public void RsSmaJoint_SMTP_SetData()
		{
			// The timestamp is cut to the whole minute and reused for every point and every retry.
			// For example, a call at 14:37:52 stamps each value 14:37:00.
			DateTime dtNow = DateTime.Now;
			DateTime dtTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day,
				dtNow.Hour, dtNow.Minute, 0, DateTimeKind.Local);
			bool fExpect100Continue;
			int iRetry;
			// Set after a password dialog is accepted, so the next pass applies the new
			// credentials even when the cached window has already closed. That happens when the
			// entered span is zero.
			bool fDigest = false;
			this.RsSmaJoint_Mail_EnableButton(false);
			fExpect100Continue = true;
			// Shows the in-progress state before the lock is taken; each later branch overwrites
			// it with the outcome.
			this.textBox_Message_SMTP.Text = "設定";
			try
			{
				// Holds the owner's shared lock for the whole exchange, which orders it against
				// other users of syncObject; it is released in the finally block.
				System.Threading.Monitor.Enter(this.RsmainForm.syncObject);
				// Saves the process-wide setting and turns it off, so the POST goes out without
				// first waiting for a 100-Continue reply. fExpect100Continue starts as true so
				// finally has a value to restore even when this line is never reached.
				fExpect100Continue = ServicePointManager.Expect100Continue;
				ServicePointManager.Expect100Continue = false;
				//***データの作成
				IEEE1888.point[] IEEE1888Point;
				IEEE1888.transport IEEE1888Transport;
				iRetry = 0;
				// Each pass rebuilds the point array, the transport and a new client, so a retry
				// after a URI or authentication failure sends a complete fresh request. The loop
				// ends only by break after data() returns, or by return from a handler.
				while (true)
				{
					// The five points map one to one onto the SMTP ids SERVER, PORT, AUTH, USER
					// and PASS. Each carries a single timestamped value in slot 0.
					IEEE1888Point = new IEEE1888.point[5];
					IEEE1888Point[0] = new IEEE1888.point();
					IEEE1888Point[0].value = new IEEE1888.value[2];
					IEEE1888Point[0].value[0] = new IEEE1888.value();
					IEEE1888Point[0].value[0].time = dtTime;
					IEEE1888Point[0].value[0].timeSpecified = true;
					IEEE1888Point[0].value[0].Value = this.textBox_Server.Text;
					IEEE1888Point[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/SERVER";
					IEEE1888Point[1] = new IEEE1888.point();
					IEEE1888Point[1].value = new IEEE1888.value[2];
					IEEE1888Point[1].value[0] = new IEEE1888.value();
					IEEE1888Point[1].value[0].time = dtTime;
					IEEE1888Point[1].value[0].timeSpecified = true;
					IEEE1888Point[1].value[0].Value = this.textBox_Port.Text;
					IEEE1888Point[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/PORT";
					IEEE1888Point[2] = new IEEE1888.point();
					IEEE1888Point[2].value = new IEEE1888.value[2];
					IEEE1888Point[2].value[0] = new IEEE1888.value();
					IEEE1888Point[2].value[0].time = dtTime;
					IEEE1888Point[2].value[0].timeSpecified = true;
					// Turns the list index into the string the device stores: 0 NONE, 1 PLAIN, 2
					// CRAM-MD5, 3 DIGEST. This matches the order Load adds the items and the
					// reverse mapping in RsSmaJoint_SMTP_GetData. With no selection (index -1), no
					// branch runs.
					if (this.comboBox_Auth.SelectedIndex == 0)
					{
						IEEE1888Point[2].value[0].Value = "NONE";
					}
					else if (this.comboBox_Auth.SelectedIndex == 1)
					{
						IEEE1888Point[2].value[0].Value = "PLAIN";
					}
					else if (this.comboBox_Auth.SelectedIndex == 2)
					{
						IEEE1888Point[2].value[0].Value = "CRAM-MD5";
					}
					else if (this.comboBox_Auth.SelectedIndex == 3)
					{
						IEEE1888Point[2].value[0].Value = "DIGEST";
					}
					IEEE1888Point[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/AUTH";
					IEEE1888Point[3] = new IEEE1888.point();
					IEEE1888Point[3].value = new IEEE1888.value[2];
					IEEE1888Point[3].value[0] = new IEEE1888.value();
					IEEE1888Point[3].value[0].time = dtTime;
					IEEE1888Point[3].value[0].timeSpecified = true;
					IEEE1888Point[3].value[0].Value = this.textBox_User.Text;
					IEEE1888Point[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/USER";
					IEEE1888Point[4] = new IEEE1888.point();
					IEEE1888Point[4].value = new IEEE1888.value[2];
					IEEE1888Point[4].value[0] = new IEEE1888.value();
					IEEE1888Point[4].value[0].time = dtTime;
					IEEE1888Point[4].value[0].timeSpecified = true;
					IEEE1888Point[4].value[0].Value = this.textBox_Pass.Text;
					IEEE1888Point[4].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/PASS";
					// All points travel in one pointSet whose id is the SmaJoint root, which is
					// the prefix of every point id above.
					IEEE1888Transport = new IEEE1888.transport();
					IEEE1888Transport.body = new IEEE1888.body();
					IEEE1888Transport.body.pointSet = new IEEE1888.pointSet[1];
					IEEE1888Transport.body.pointSet[0] = new IEEE1888.pointSet();
					IEEE1888Transport.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
					IEEE1888Transport.body.pointSet[0].point = IEEE1888Point;
					//***データの送信
					IEEE1888.FIAPServiceSoapClient IEEE1888Client = new IEEE1888.FIAPServiceSoapClient();
					try
					{
						// The address is looked up again from SmaJointName on every pass. A string
						// that does not parse as a URI raises UriFormatException, which drives the
						// retry count below.
						IEEE1888Client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
						// Credentials are applied while the owner's cached window is still open,
						// or right after a dialog supplied them. Applying them slides DigestTime
						// forward by DigestSpan, so each authenticated call keeps the window open.
						// fDigest is cleared so the fresh credentials are forced only once.
						if (this.RsmainForm.DigestTime > DateTime.Now || fDigest)
						{
							IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
							IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
							IEEE1888Client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
							this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
							fDigest = false;
						}
						// data() takes the transport by ref, so afterwards IEEE1888Transport holds
						// the service's reply, and its header is checked after the loop.
						IEEE1888Client.data(ref IEEE1888Transport);
						break;
					}
					catch (System.UriFormatException ex)
					{
						// Gives up after three passes: iRetry values 1 and 2 continue, and 3
						// reports that the SmaJoint cannot be reached and returns.
						iRetry++;
						if (iRetry < 3)
						{
							continue;
						}
						this.textBox_Message_SMTP.Text = ex.Message;
						this.textBox_Message_SMTP.Text = "SmaJointにアクセスできません";
						return;
					}
					catch (System.ServiceModel.EndpointNotFoundException ex)
					{
						// An unreachable endpoint, a protocol error or a timeout ends the call
						// with no retry. The return still runs both finally blocks, which abort
						// the client, release the lock and re-enable the buttons.
						this.textBox_Message_SMTP.Text = ex.Message;
						this.textBox_Message_SMTP.Text = "IPアドレスが異なります";
						return;
					}
					catch (System.ServiceModel.ProtocolException ex)
					{
						this.textBox_Message_SMTP.Text = ex.Message;
						return;
					}
					catch (System.TimeoutException)
					{
						this.textBox_Message_SMTP.Text = "タイムアウトエラー";
						return;
					}
					catch (System.ServiceModel.Security.MessageSecurityException ex)
					{
						iRetry++;
						// iRetry is shared with the URI retries above, so the password dialog is
						// offered at most three times per call, fewer if URI retries already ran.
						if (iRetry < 4)
						{
							// The dialog opens with its time field set to 0. The accepted entry is
							// read as minutes. So 0 gives a DigestTime equal to now, which has
							// lapsed by the next call, and only fDigest carries the credentials
							// into the retry. An entry of 5 keeps them cached for five minutes
							// after each use. A non-numeric entry makes int.Parse throw, and the
							// outer catch handles it.
							RsPasswordCheck fPasswordCheck = new RsPasswordCheck(this.RsmainForm);
							fPasswordCheck.textBox_Time.Text = "0";
							fPasswordCheck.ShowDialog();
							// Retries only when RsmainForm.fRsSmaJointSetting is true after the
							// dialog closes. Otherwise, or once iRetry reaches 4, the password
							// message is shown and the call returns.
							if (this.RsmainForm.fRsSmaJointSetting)
							{
								this.RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(fPasswordCheck.textBox_Time.Text), 0);
								this.RsmainForm.DigestUser = fPasswordCheck.textBox_User.Text;
								this.RsmainForm.DigestPass = fPasswordCheck.textBox_Password1.Text;
								this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
								fDigest = true;
								continue;
							}
						}
						this.textBox_Message_SMTP.Text = ex.Message;
						this.textBox_Message_SMTP.Text = "パスワードを正しく入力してください";
						return;
					}
					finally
					{
						// Runs on every pass, including passes that leave by continue, so each
						// retry's new client is the only one still alive.
						IEEE1888Client.Abort();
					}
				}
				//***エラーの確認
				if (IEEE1888Transport != null)
				{
					// An error header in the reply ends the call before the completion message is
					// shown.
					IEEE1888.header IEEE1888Header = IEEE1888Transport.header;
					if (IEEE1888Header != null)
					{
						if (IEEE1888Header.error != null)
						{
							string sMessage = IEEE1888Header.error.Value;
							this.textBox_Message_SMTP.Text = sMessage;
							this.textBox_Message_SMTP.Text = "データがありません";
							return;
						}
					}
				}
				// Reached only when data() returned and the reply header held no error.
				this.textBox_Message_SMTP.Text = "設定完了";
			}
			catch (Exception ex)
			{
				// Catches anything not handled inside the loop, such as a failing int.Parse of the
				// dialog's time field, and shows its message.
				this.textBox_Message_SMTP.Text = ex.Message;
			}
			finally
			{
				// Runs on every exit path, including the early returns. fChanged_SMTP is cleared
				// here as well, so after any write attempt closing the form no longer prompts for
				// the SMTP group.
				ServicePointManager.Expect100Continue = fExpect100Continue;
				System.Threading.Monitor.Exit(this.RsmainForm.syncObject);
				this.RsSmaJoint_Mail_EnableButton(true);
				this.fChanged_SMTP = false;
			}
		}
		//**********************************************************************
		//*	RsSmaJoint_SMTP_GetData()
		//*****
		public void RsSmaJoint_SMTP_GetData()
		{
			int iItem, iData;
			int iRetry;
			bool fFinish;
			bool fExpect100Continue;
			int iPassCnt;
			// Declared outside the try so the finally block can abort the single client used for
			// every page of the query.
			IEEE1888.FIAPServiceSoapClient IEEE1888Client = null;
			this.RsSmaJoint_Mail_EnableButton(false);
			// Of the exchanges here, only this SMTP read toggles the owner's timer label; finally
			// turns it off again.
			this.RsmainForm.TimerLabelShow(true);
			fExpect100Continue = true;
			this.textBox_Message_SMTP.Text = "取得";
			try
			{
				System.Threading.Monitor.Enter(this.RsmainForm.syncObject);
				fExpect100Continue = ServicePointManager.Expect100Continue;
				ServicePointManager.Expect100Continue = false;
				//***Queryの作成
				IEEE1888.query IEEE1888Query = new IEEE1888.query();
				IEEE1888Query.id = Guid.NewGuid().ToString();
				IEEE1888Query.type = IEEE1888.queryType.storage;
				IEEE1888Query.key = new IEEE1888.key[5];
				IEEE1888Query.key[0] = new IEEE1888.key();
				IEEE1888Query.key[0].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/SERVER";
				IEEE1888Query.key[1] = new IEEE1888.key();
				IEEE1888Query.key[1].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/PORT";
				IEEE1888Query.key[2] = new IEEE1888.key();
				IEEE1888Query.key[2].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/AUTH";
				IEEE1888Query.key[3] = new IEEE1888.key();
				IEEE1888Query.key[3].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/USER";
				IEEE1888Query.key[4] = new IEEE1888.key();
				IEEE1888Query.key[4].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[4].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/PASS";
				//***データの取得
				IEEE1888Client = new IEEE1888.FIAPServiceSoapClient();
				iRetry = 0;
				// Only setting the endpoint address is retried, up to three attempts on
				// UriFormatException. The query loop below catches no MessageSecurityException, so
				// an authentication failure goes to the outer catch without offering the password
				// dialog.
				while (true)
				{
					try
					{
						IEEE1888Client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
						break;
					}
					catch (System.UriFormatException ex)
					{
						iRetry++;
						if (iRetry < 3)
						{
							continue;
						}
						this.textBox_Message_SMTP.Text = ex.Message;
						this.textBox_Message_SMTP.Text = "SmaJointにアクセスできません";
						return;
					}
				}
				// The cached digest credentials go on the client as in the set methods while the
				// window in RsmainForm is still open.
				if (this.RsmainForm.DigestTime > DateTime.Now)
				{
					IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
					IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
					IEEE1888Client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
					this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
				}
				// iPassCnt counts every value read across all pages and picks which control to
				// fill. A value is placed by where it arrives, not by its point id.
				iPassCnt = 0;
				fFinish = false;
				// Each pass sends the current query. When the header reports OK, the returned
				// query replaces it, and a non-null cursor sends that query back to fetch the next
				// page. A null cursor ends the loop once this page's body has been processed.
				while (!fFinish)
				{
					IEEE1888.transport IEEE1888Transport = new IEEE1888.transport();
					IEEE1888Transport.header = new IEEE1888.header();
					IEEE1888Transport.header.query = IEEE1888Query;
					try
					{
						IEEE1888Client.query(ref IEEE1888Transport);
					}
					catch (System.ServiceModel.EndpointNotFoundException ex)
					{
						this.textBox_Message_SMTP.Text = ex.Message;
						this.textBox_Message_SMTP.Text = "IPアドレスが異なります";
						return;
					}
					catch (System.ServiceModel.ProtocolException ex)
					{
						this.textBox_Message_SMTP.Text = ex.Message;
						return;
					}
					catch (System.TimeoutException)
					{
						this.textBox_Message_SMTP.Text = "タイムアウトエラー";
						return;
					}
					if (IEEE1888Transport != null)
					{
						IEEE1888.header IEEE1888ResponseHeader = IEEE1888Transport.header;
						IEEE1888.body IEEE1888ResponseBody = IEEE1888Transport.body;
						if (IEEE1888ResponseHeader != null)
						{
							if (IEEE1888ResponseHeader.OK != null)
							{
								IEEE1888Query = IEEE1888ResponseHeader.query;
								string sCursor = IEEE1888Query.cursor;
								if (sCursor == null)
								{
									fFinish = true;
								}
							}
							// An error header, even one that comes with OK, shows the error and
							// returns before the body is read.
							if (IEEE1888ResponseHeader.error != null)
							{
								string sMessage = IEEE1888ResponseHeader.error.Value;
								this.textBox_Message_SMTP.Text = sMessage;
								this.textBox_Message_SMTP.Text = "データがありません";
								return;
							}
						}
						if (IEEE1888ResponseBody != null)
						{
							IEEE1888.pointSet[] IEEE1888ResponsePointSet = IEEE1888ResponseBody.pointSet;
							IEEE1888.point[] IEEE1888ResponsePoint = IEEE1888ResponseBody.point;
							for (iItem = 0; (IEEE1888ResponsePointSet != null) && (iItem < IEEE1888ResponsePointSet.Length); iItem++)
							{
							}
							// Values are walked point by point, then value by value. Example: five
							// points with one value each arrive as SERVER, PORT, AUTH, USER, PASS,
							// and iPassCnt 0 to 4 fills server, port, list, user and password. A
							// sixth value gets iPassCnt 5, matches no case and is skipped. Because
							// the count carries over between pages, a second page continues the
							// numbering.
							for (iItem = 0; (IEEE1888ResponsePoint != null) && (iItem < IEEE1888ResponsePoint.Length); iItem++)
							{
								IEEE1888.value[] IEEE1888ResponseValue = IEEE1888ResponsePoint[iItem].value;
								for (iData = 0; (IEEE1888ResponseValue != null) && (iData < IEEE1888ResponseValue.Length); iData++)
								{
									DateTime dTime = IEEE1888ResponseValue[iData].time;
									string[] sData = new string[2];
									sData[0] = dTime.ToString("HH:mm:ss");
									sData[1] = IEEE1888ResponseValue[iData].Value;
									switch (iPassCnt)
									{
										case 0:
											this.textBox_Server.Text = sData[1];
											break;
										case 1:
											this.textBox_Port.Text = sData[1];
											break;
										case 2:
											// Known strings select the matching entry; any other
											// string leaves the current selection as it was.
											// Setting SelectedIndex works only because Load filled
											// the list before reading.
											if (sData[1].CompareTo("NONE") == 0)
											{
												this.comboBox_Auth.SelectedIndex = 0;
											}
											else if (sData[1].CompareTo("PLAIN") == 0)
											{
												this.comboBox_Auth.SelectedIndex = 1;
											}
											else if (sData[1].CompareTo("CRAM-MD5") == 0)
											{
												this.comboBox_Auth.SelectedIndex = 2;
											}
											else if (sData[1].CompareTo("DIGEST") == 0)
											{
												this.comboBox_Auth.SelectedIndex = 3;
											}
											break;
										case 3:
											this.textBox_User.Text = sData[1];
											break;
										case 4:
											this.textBox_Pass.Text = sData[1];
											break;
									}
									iPassCnt++;
								}
							}
						}
					}
				}
				// Shown after the last page, when the cursor came back null.
				this.textBox_Message_SMTP.Text = "取得完了";
			}
			catch (Exception ex)
			{
				this.textBox_Message_SMTP.Text = ex.Message;
			}
			finally
			{
				ServicePointManager.Expect100Continue = fExpect100Continue;
				System.Threading.Monitor.Exit(this.RsmainForm.syncObject);
				this.RsSmaJoint_Mail_EnableButton(true);
				// Setting the controls above fired RsSmaJoint_SMTP_Changed, so the flag is cleared
				// again here. This keeps freshly loaded values from counting as unsaved edits.
				this.fChanged_SMTP = false;
				this.RsmainForm.TimerLabelShow(false);
				if (IEEE1888Client != null)
				{
					IEEE1888Client.Abort();
				}
			}
		}
		//**********************************************************************
		//*	RsSmaJoint_Mail_SetData()
		//*****
		public void RsSmaJoint_Mail_SetData()
		{
			// Follows the same retry, credential and error scheme as RsSmaJoint_SMTP_SetData, but
			// reports to textBox_Message_Mail and clears fChanged_Mail.
			DateTime dtNow = DateTime.Now;
			DateTime dtTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day,
				dtNow.Hour, dtNow.Minute, 0, DateTimeKind.Local);
			bool fExpect100Continue;
			int iRetry;
			bool fDigest = false;
			this.RsSmaJoint_Mail_EnableButton(false);
			fExpect100Continue = true;
			this.textBox_Message_Mail.Text = "設定";
			try
			{
				System.Threading.Monitor.Enter(this.RsmainForm.syncObject);
				fExpect100Continue = ServicePointManager.Expect100Continue;
				ServicePointManager.Expect100Continue = false;
				//***データの作成
				IEEE1888.point[] IEEE1888Point;
				IEEE1888.transport IEEE1888Transport;
				iRetry = 0;
				while (true)
				{
					// The first six slots carry MAIL1 to MAIL5 from the destination boxes and
					// SENDER from the sender box, in that order.
					IEEE1888Point = new IEEE1888.point[8];
					IEEE1888Point[0] = new IEEE1888.point();
					IEEE1888Point[0].value = new IEEE1888.value[2];
					IEEE1888Point[0].value[0] = new IEEE1888.value();
					IEEE1888Point[0].value[0].time = dtTime;
					IEEE1888Point[0].value[0].timeSpecified = true;
					IEEE1888Point[0].value[0].Value = this.textBox_Mail1.Text;
					IEEE1888Point[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL1";
					IEEE1888Point[1] = new IEEE1888.point();
					IEEE1888Point[1].value = new IEEE1888.value[2];
					IEEE1888Point[1].value[0] = new IEEE1888.value();
					IEEE1888Point[1].value[0].time = dtTime;
					IEEE1888Point[1].value[0].timeSpecified = true;
					IEEE1888Point[1].value[0].Value = this.textBox_Mail2.Text;
					IEEE1888Point[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL2";
					IEEE1888Point[2] = new IEEE1888.point();
					IEEE1888Point[2].value = new IEEE1888.value[2];
					IEEE1888Point[2].value[0] = new IEEE1888.value();
					IEEE1888Point[2].value[0].time = dtTime;
					IEEE1888Point[2].value[0].timeSpecified = true;
					IEEE1888Point[2].value[0].Value = this.textBox_Mail3.Text;
					IEEE1888Point[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL3";
					IEEE1888Point[3] = new IEEE1888.point();
					IEEE1888Point[3].value = new IEEE1888.value[2];
					IEEE1888Point[3].value[0] = new IEEE1888.value();
					IEEE1888Point[3].value[0].time = dtTime;
					IEEE1888Point[3].value[0].timeSpecified = true;
					IEEE1888Point[3].value[0].Value = this.textBox_Mail4.Text;
					IEEE1888Point[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL4";
					IEEE1888Point[4] = new IEEE1888.point();
					IEEE1888Point[4].value = new IEEE1888.value[2];
					IEEE1888Point[4].value[0] = new IEEE1888.value();
					IEEE1888Point[4].value[0].time = dtTime;
					IEEE1888Point[4].value[0].timeSpecified = true;
					IEEE1888Point[4].value[0].Value = this.textBox_Mail5.Text;
					IEEE1888Point[4].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL5";
					IEEE1888Point[5] = new IEEE1888.point();
					IEEE1888Point[5].value = new IEEE1888.value[2];
					IEEE1888Point[5].value[0] = new IEEE1888.value();
					IEEE1888Point[5].value[0].time = dtTime;
					IEEE1888Point[5].value[0].timeSpecified = true;
					IEEE1888Point[5].value[0].Value = this.textBox_Sender.Text;
					IEEE1888Point[5].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/SENDER";
					IEEE1888Transport = new IEEE1888.transport();
					IEEE1888Transport.body = new IEEE1888.body();
					IEEE1888Transport.body.pointSet = new IEEE1888.pointSet[1];
					IEEE1888Transport.body.pointSet[0] = new IEEE1888.pointSet();
					IEEE1888Transport.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
					IEEE1888Transport.body.pointSet[0].point = IEEE1888Point;
					//***データの送信
					IEEE1888.FIAPServiceSoapClient IEEE1888Client = new IEEE1888.FIAPServiceSoapClient();
					try
					{
						IEEE1888Client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
						if (this.RsmainForm.DigestTime > DateTime.Now || fDigest)
						{
							IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
							IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
							IEEE1888Client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
							this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
							fDigest = false;
						}
						IEEE1888Client.data(ref IEEE1888Transport);
						break;
					}
					catch (System.UriFormatException ex)
					{
						iRetry++;
						if (iRetry < 3)
						{
							continue;
						}
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "SmaJointにアクセスできません";
						return;
					}
					catch (System.ServiceModel.EndpointNotFoundException ex)
					{
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "IPアドレスが異なります";
						return;
					}
					catch (System.ServiceModel.ProtocolException ex)
					{
						this.textBox_Message_Mail.Text = ex.Message;
						return;
					}
					catch (System.TimeoutException)
					{
						this.textBox_Message_Mail.Text = "タイムアウトエラー";
						return;
					}
					catch (System.ServiceModel.Security.MessageSecurityException ex)
					{
						// Shares iRetry with the URI retries, as in the SMTP write, so the
						// password dialog is offered at most three times per call.
						iRetry++;
						if (iRetry < 4)
						{
							RsPasswordCheck fPasswordCheck = new RsPasswordCheck(this.RsmainForm);
							fPasswordCheck.textBox_Time.Text = "0";
							fPasswordCheck.ShowDialog();
							if (this.RsmainForm.fRsSmaJointSetting)
							{
								this.RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(fPasswordCheck.textBox_Time.Text), 0);
								this.RsmainForm.DigestUser = fPasswordCheck.textBox_User.Text;
								this.RsmainForm.DigestPass = fPasswordCheck.textBox_Password1.Text;
								this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
								fDigest = true;
								continue;
							}
						}
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "パスワードを正しく入力してください";
						return;
					}
					finally
					{
						IEEE1888Client.Abort();
					}
				}
				//***エラーの確認
				if (IEEE1888Transport != null)
				{
					IEEE1888.header IEEE1888Header = IEEE1888Transport.header;
					if (IEEE1888Header != null)
					{
						if (IEEE1888Header.error != null)
						{
							string sMessage = IEEE1888Header.error.Value;
							this.textBox_Message_Mail.Text = sMessage;
							this.textBox_Message_Mail.Text = "データがありません";
							return;
						}
					}
				}
				this.textBox_Message_Mail.Text = "設定完了";
			}
			catch (Exception ex)
			{
				this.textBox_Message_Mail.Text = ex.Message;
			}
			finally
			{
				ServicePointManager.Expect100Continue = fExpect100Continue;
				System.Threading.Monitor.Exit(this.RsmainForm.syncObject);
				this.RsSmaJoint_Mail_EnableButton(true);
				// Cleared on every exit path, so after any write attempt closing the form no
				// longer prompts for the address group.
				this.fChanged_Mail = false;
			}
		}
		//**********************************************************************
		//*	RsSmaJoint_Mail_GetData()
		//*****
		public void RsSmaJoint_Mail_GetData()
		{
			int iItem, iData;
			int iRetry;
			bool fFinish;
			bool fExpect100Continue;
			int iPassCnt;
			IEEE1888.FIAPServiceSoapClient IEEE1888Client = null;
			// Unlike the SMTP read, this one leaves the owner's timer label alone; otherwise the
			// query and paging follow RsSmaJoint_SMTP_GetData.
			this.RsSmaJoint_Mail_EnableButton(false);
			fExpect100Continue = true;
			this.textBox_Message_Mail.Text = "取得";
			try
			{
				System.Threading.Monitor.Enter(this.RsmainForm.syncObject);
				fExpect100Continue = ServicePointManager.Expect100Continue;
				ServicePointManager.Expect100Continue = false;
				//***Queryの作成
				IEEE1888.query IEEE1888Query = new IEEE1888.query();
				IEEE1888Query.id = Guid.NewGuid().ToString();
				IEEE1888Query.type = IEEE1888.queryType.storage;
				// Six keys, MAIL1 to MAIL5 then SENDER. The switch below fills the boxes in this
				// same order, by arrival position.
				IEEE1888Query.key = new IEEE1888.key[6];
				IEEE1888Query.key[0] = new IEEE1888.key();
				IEEE1888Query.key[0].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL1";
				IEEE1888Query.key[1] = new IEEE1888.key();
				IEEE1888Query.key[1].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL2";
				IEEE1888Query.key[2] = new IEEE1888.key();
				IEEE1888Query.key[2].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL3";
				IEEE1888Query.key[3] = new IEEE1888.key();
				IEEE1888Query.key[3].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL4";
				IEEE1888Query.key[4] = new IEEE1888.key();
				IEEE1888Query.key[4].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[4].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/MAIL5";
				IEEE1888Query.key[5] = new IEEE1888.key();
				IEEE1888Query.key[5].attrName = IEEE1888.attrNameType.time;
				IEEE1888Query.key[5].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/SENDER";
				//***データの取得
				IEEE1888Client = new IEEE1888.FIAPServiceSoapClient();
				iRetry = 0;
				while (true)
				{
					try
					{
						IEEE1888Client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
						break;
					}
					catch (System.UriFormatException ex)
					{
						iRetry++;
						if (iRetry < 3)
						{
							continue;
						}
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "SmaJointにアクセスできません";
						return;
					}
				}
				// The cached digest credentials go on the client as in the set methods while the
				// window in RsmainForm is still open.
				if (this.RsmainForm.DigestTime > DateTime.Now)
				{
					IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
					IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
					IEEE1888Client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
					this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
				}
				iPassCnt = 0;
				fFinish = false;
				// Pages by cursor exactly as the SMTP read does: an OK header swaps in the
				// returned query, and a null cursor ends the loop.
				while (!fFinish)
				{
					IEEE1888.transport IEEE1888Transport = new IEEE1888.transport();
					IEEE1888Transport.header = new IEEE1888.header();
					IEEE1888Transport.header.query = IEEE1888Query;
					try
					{
						IEEE1888Client.query(ref IEEE1888Transport);
					}
					catch (System.ServiceModel.EndpointNotFoundException ex)
					{
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "IPアドレスが異なります";
						return;
					}
					catch (System.ServiceModel.ProtocolException ex)
					{
						this.textBox_Message_Mail.Text = ex.Message;
						return;
					}
					catch (System.TimeoutException)
					{
						this.textBox_Message_Mail.Text = "タイムアウトエラー";
						return;
					}
					if (IEEE1888Transport != null)
					{
						IEEE1888.header IEEE1888ResponseHeader = IEEE1888Transport.header;
						IEEE1888.body IEEE1888ResponseBody = IEEE1888Transport.body;
						if (IEEE1888ResponseHeader != null)
						{
							if (IEEE1888ResponseHeader.OK != null)
							{
								IEEE1888Query = IEEE1888ResponseHeader.query;
								string sCursor = IEEE1888Query.cursor;
								if (sCursor == null)
								{
									fFinish = true;
								}
							}
							if (IEEE1888ResponseHeader.error != null)
							{
								string sMessage = IEEE1888ResponseHeader.error.Value;
								this.textBox_Message_Mail.Text = sMessage;
								this.textBox_Message_Mail.Text = "データがありません";
								return;
							}
						}
						if (IEEE1888ResponseBody != null)
						{
							IEEE1888.pointSet[] IEEE1888ResponsePointSet = IEEE1888ResponseBody.pointSet;
							IEEE1888.point[] IEEE1888ResponsePoint = IEEE1888ResponseBody.point;
							for (iItem = 0; (IEEE1888ResponsePointSet != null) && (iItem < IEEE1888ResponsePointSet.Length); iItem++)
							{
							}
							for (iItem = 0; (IEEE1888ResponsePoint != null) && (iItem < IEEE1888ResponsePoint.Length); iItem++)
							{
								IEEE1888.value[] IEEE1888ResponseValue = IEEE1888ResponsePoint[iItem].value;
								for (iData = 0; (IEEE1888ResponseValue != null) && (iData < IEEE1888ResponseValue.Length); iData++)
								{
									DateTime dTime = IEEE1888ResponseValue[iData].time;
									string[] sData = new string[2];
									sData[0] = dTime.ToString("HH:mm:ss");
									sData[1] = IEEE1888ResponseValue[iData].Value;
									// Example: values arriving as MAIL1 to MAIL5 and then SENDER
									// get iPassCnt 0 to 5. If the device returns fewer values, the
									// remaining boxes keep their previous text.
									switch (iPassCnt)
									{
										case 0:
											this.textBox_Mail1.Text = sData[1];
											break;
										case 1:
											this.textBox_Mail2.Text = sData[1];
											break;
										case 2:
											this.textBox_Mail3.Text = sData[1];
											break;
										case 3:
											this.textBox_Mail4.Text = sData[1];
											break;
										case 4:
											this.textBox_Mail5.Text = sData[1];
											break;
										case 5:
											this.textBox_Sender.Text = sData[1];
											break;
									}
									iPassCnt++;
								}
							}
						}
					}
				}
				this.textBox_Message_Mail.Text = "取得完了";
			}
			catch (Exception ex)
			{
				this.textBox_Message_Mail.Text = ex.Message;
			}
			finally
			{
				ServicePointManager.Expect100Continue = fExpect100Continue;
				System.Threading.Monitor.Exit(this.RsmainForm.syncObject);
				this.RsSmaJoint_Mail_EnableButton(true);
				// Clears the flag that RsSmaJoint_Mail_Changed raised while the boxes were filled
				// above, so loaded values are not treated as unsaved.
				this.fChanged_Mail = false;
				if (IEEE1888Client != null)
				{
					IEEE1888Client.Abort();
				}
			}
		}
		/// <summary>
		/// Adds the list items before any read, so the SelectedIndex assignments in
		/// RsSmaJoint_SMTP_GetData find entries. Their order defines the index-to-string mapping
		/// that both SMTP methods share. Both groups are then read from the device before the
		/// tooltips are attached, so a failed read leaves its status box showing the error when the
		/// form first appears.
		/// </summary>
		private void RsSmaJoint_Mail_Load(object sender, EventArgs e)
		{
			this.comboBox_Auth.Items.Add("NONE");
			this.comboBox_Auth.Items.Add("PLAIN");
			this.comboBox_Auth.Items.Add("CRAM-MD5");
			this.comboBox_Auth.Items.Add("DIGEST");
			this.RsSmaJoint_SMTP_GetData();
			this.RsSmaJoint_Mail_GetData();
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Server, "サーバーアドレス");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Port, "サーバーポート");
			this.RsSmaJoint_Mail_SetToolTip(this.comboBox_Auth, "認証方式");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_User, "ユーザー名");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Pass, "パスワード");
			this.RsSmaJoint_Mail_SetToolTip(this.button_Get_SMTP, "SMTP状態を取得します");
			this.RsSmaJoint_Mail_SetToolTip(this.button_Set_SMTP, "SMTP状態を設定します");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Sender, "送信者アドレス");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Mail1, "送信先アドレス1");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Mail2, "送信先アドレス2");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Mail3, "送信先アドレス3");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Mail4, "送信先アドレス4");
			this.RsSmaJoint_Mail_SetToolTip(this.textBox_Mail5, "送信先アドレス5");
			this.RsSmaJoint_Mail_SetToolTip(this.button_Test, "メール通信テストをします");
			this.RsSmaJoint_Mail_SetToolTip(this.button_Get_Mail, "Mail状態を取得します");
			this.RsSmaJoint_Mail_SetToolTip(this.button_Set_Mail, "Mail状態を変更します");
		}
		private void RsSmaJoint_Mail_FormClosing(object sender, FormClosingEventArgs e)
		{
			// With both flags clear, the close goes ahead without a prompt. Otherwise the user is
			// asked whether to close without writing, and answering No cancels the close.
			if (!this.fChanged_SMTP && !this.fChanged_Mail)
			{
			}
			else
			{
				DialogResult result = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "SmaJoint メール設定", MessageBoxButtons.YesNo);
				if (result == DialogResult.No)
				{
					e.Cancel = true;
				}
			}
		}
		private void button_Set_SMTP_Click(object sender, EventArgs e)
		{
			// Each button handler runs its exchange synchronously on the UI thread, with the
			// buttons disabled until it finishes.
			this.RsSmaJoint_SMTP_SetData();
		}
		private void button_Get_SMTP_Click(object sender, EventArgs e)
		{
			this.RsSmaJoint_SMTP_GetData();
		}
		private void button_Set_Mail_Click(object sender, EventArgs e)
		{
			this.RsSmaJoint_Mail_SetData();
		}
		private void button_Get_Mail_Click(object sender, EventArgs e)
		{
			this.RsSmaJoint_Mail_GetData();
		}
		/// <summary>
		/// Posts a single point with the value RUN to the SMTP Test id, using the same minute-cut
		/// timestamp and the same retry, credential and error scheme as the write methods. It
		/// leaves both dirty flags untouched, so a test is not treated as saving the edited fields.
		/// </summary>
		private void button_Test_Click(object sender, EventArgs e)
		{
			DateTime dtNow = DateTime.Now;
			DateTime dtTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day,
				dtNow.Hour, dtNow.Minute, 0, DateTimeKind.Local);
			bool fExpect100Continue;
			int iRetry;
			bool fDigest = false;
			this.RsSmaJoint_Mail_EnableButton(false);
			fExpect100Continue = true;
			this.textBox_Message_Mail.Text = "Testメール";
			try
			{
				System.Threading.Monitor.Enter(this.RsmainForm.syncObject);
				fExpect100Continue = ServicePointManager.Expect100Continue;
				ServicePointManager.Expect100Continue = false;
				//***Testデータの作成
				IEEE1888.point[] IEEE1888Point;
				IEEE1888.transport IEEE1888Transport;
				iRetry = 0;
				while (true)
				{
					// The one RUN point goes in slot 0, and the transport wraps it in the same
					// SmaJoint root pointSet the writes use.
					IEEE1888Point = new IEEE1888.point[2];
					IEEE1888Point[0] = new IEEE1888.point();
					IEEE1888Point[0].value = new IEEE1888.value[2];
					IEEE1888Point[0].value[0] = new IEEE1888.value();
					IEEE1888Point[0].value[0].time = dtTime;
					IEEE1888Point[0].value[0].timeSpecified = true;
					IEEE1888Point[0].value[0].Value = "RUN";
					IEEE1888Point[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/SMTP/Test";
					IEEE1888Transport = new IEEE1888.transport();
					IEEE1888Transport.body = new IEEE1888.body();
					IEEE1888Transport.body.pointSet = new IEEE1888.pointSet[1];
					IEEE1888Transport.body.pointSet[0] = new IEEE1888.pointSet();
					IEEE1888Transport.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
					IEEE1888Transport.body.pointSet[0].point = IEEE1888Point;
					//***Testデータの送信
					IEEE1888.FIAPServiceSoapClient IEEE1888Client = new IEEE1888.FIAPServiceSoapClient();
					try
					{
						IEEE1888Client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
						// Uses the same credential rule as the writes: the owner's cached window
						// or a just-accepted dialog, with the window slid forward on use.
						if (this.RsmainForm.DigestTime > DateTime.Now || fDigest)
						{
							IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
							IEEE1888Client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
							IEEE1888Client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
							this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
							fDigest = false;
						}
						IEEE1888Client.data(ref IEEE1888Transport);
						break;
					}
					catch (System.UriFormatException ex)
					{
						iRetry++;
						if (iRetry < 3)
						{
							continue;
						}
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "SmaJointにアクセスできません";
						return;
					}
					catch (System.ServiceModel.EndpointNotFoundException ex)
					{
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "IPアドレスが異なります";
						return;
					}
					catch (System.ServiceModel.ProtocolException ex)
					{
						this.textBox_Message_Mail.Text = ex.Message;
						return;
					}
					catch (System.TimeoutException)
					{
						this.textBox_Message_Mail.Text = "タイムアウトエラー";
						return;
					}
					catch (System.ServiceModel.Security.MessageSecurityException ex)
					{
						iRetry++;
						if (iRetry < 4)
						{
							RsPasswordCheck fPasswordCheck = new RsPasswordCheck(this.RsmainForm);
							fPasswordCheck.textBox_Time.Text = "0";
							fPasswordCheck.ShowDialog();
							if (this.RsmainForm.fRsSmaJointSetting)
							{
								this.RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(fPasswordCheck.textBox_Time.Text), 0);
								this.RsmainForm.DigestUser = fPasswordCheck.textBox_User.Text;
								this.RsmainForm.DigestPass = fPasswordCheck.textBox_Password1.Text;
								this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
								fDigest = true;
								continue;
							}
						}
						this.textBox_Message_Mail.Text = ex.Message;
						this.textBox_Message_Mail.Text = "パスワードを正しく入力してください";
						return;
					}
					finally
					{
						IEEE1888Client.Abort();
					}
				}
				//***エラーの確認
				if (IEEE1888Transport != null)
				{
					IEEE1888.header IEEE1888Header = IEEE1888Transport.header;
					if (IEEE1888Header != null)
					{
						if (IEEE1888Header.error != null)
						{
							string sMessage = IEEE1888Header.error.Value;
							this.textBox_Message_Mail.Text = sMessage;
							this.textBox_Message_Mail.Text = "データがありません";
							return;
						}
					}
				}
				this.textBox_Message_Mail.Text = "Testメール完了";
			}
			catch (Exception ex)
			{
				this.textBox_Message_Mail.Text = ex.Message;
			}
			finally
			{
				// Restores the global setting, releases the lock and re-enables the buttons. No
				// dirty flag is touched here.
				ServicePointManager.Expect100Continue = fExpect100Continue;
				System.Threading.Monitor.Exit(this.RsmainForm.syncObject);
				this.RsSmaJoint_Mail_EnableButton(true);
			}
		}
		private void RsSmaJoint_SMTP_Changed(object sender, EventArgs e)
		{
			// Also fires when RsSmaJoint_SMTP_GetData sets the controls, which is why that method
			// clears the flag in its finally block.
			this.fChanged_SMTP = true;
		}
		private void RsSmaJoint_Mail_Changed(object sender, EventArgs e)
		{
			// Also fires when RsSmaJoint_Mail_GetData fills the boxes; that method clears the flag
			// again in its finally block.
			this.fChanged_Mail = true;
		}

	}
}
