/*
 * A modal form whose OK and cancel handlers only set DialogResult, which closes it. The caller
 * reads the three public text boxes after ShowDialog returns, and both password boxes mask what is
 * typed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SmartMultiTap
{
	/// <summary>
	/// Dialog of ファイル → パスワード登録/変更. The caller logs in with textBox_User and
	/// textBox_Password1 and sends textBox_Password2 to the unit as the new password.
	/// </summary>
	public class RsPassword : Form
	{
		private IContainer components;
		private Label label_User;
		public TextBox textBox_User;
		private Label label_Password1;
		public TextBox textBox_Password1;
		private Label label_Password2;
		public TextBox textBox_Password2;
		private Button button_OK;
		private Button button_Cancel;
		RsMain RsmainForm;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label_User = new System.Windows.Forms.Label();
			this.textBox_User = new System.Windows.Forms.TextBox();
			this.label_Password1 = new System.Windows.Forms.Label();
			this.textBox_Password1 = new System.Windows.Forms.TextBox();
			this.label_Password2 = new System.Windows.Forms.Label();
			this.textBox_Password2 = new System.Windows.Forms.TextBox();
			this.button_OK = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.label_User.AutoSize = true;
			this.label_User.Location = new System.Drawing.Point(20, 18);
			this.label_User.Name = "label_User";
			this.label_User.TabIndex = 0;
			this.label_User.Text = "ユーザー名";
			this.textBox_User.Location = new System.Drawing.Point(140, 15);
			this.textBox_User.Name = "textBox_User";
			this.textBox_User.Size = new System.Drawing.Size(150, 19);
			this.textBox_User.TabIndex = 1;
			this.label_Password1.AutoSize = true;
			this.label_Password1.Location = new System.Drawing.Point(20, 46);
			this.label_Password1.Name = "label_Password1";
			this.label_Password1.TabIndex = 2;
			this.label_Password1.Text = "現在のパスワード";
			this.textBox_Password1.Location = new System.Drawing.Point(140, 43);
			this.textBox_Password1.Name = "textBox_Password1";
			this.textBox_Password1.Size = new System.Drawing.Size(150, 19);
			this.textBox_Password1.TabIndex = 3;
			this.textBox_Password1.UseSystemPasswordChar = true;
			this.label_Password2.AutoSize = true;
			this.label_Password2.Location = new System.Drawing.Point(20, 74);
			this.label_Password2.Name = "label_Password2";
			this.label_Password2.TabIndex = 4;
			this.label_Password2.Text = "新しいパスワード";
			this.textBox_Password2.Location = new System.Drawing.Point(140, 71);
			this.textBox_Password2.Name = "textBox_Password2";
			this.textBox_Password2.Size = new System.Drawing.Size(150, 19);
			this.textBox_Password2.TabIndex = 5;
			this.textBox_Password2.UseSystemPasswordChar = true;
			this.button_OK.Location = new System.Drawing.Point(71, 109);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(71, 19);
			this.button_OK.TabIndex = 6;
			this.button_OK.Text = "OK";
			this.button_OK.UseVisualStyleBackColor = true;
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			this.button_Cancel.Location = new System.Drawing.Point(185, 109);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(71, 19);
			this.button_Cancel.TabIndex = 7;
			this.button_Cancel.Text = "キャンセル";
			this.button_Cancel.UseVisualStyleBackColor = true;
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			base.AcceptButton = this.button_OK;
			base.CancelButton = this.button_Cancel;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(309, 141);
			base.Controls.Add(this.button_Cancel);
			base.Controls.Add(this.button_OK);
			base.Controls.Add(this.textBox_Password2);
			base.Controls.Add(this.label_Password2);
			base.Controls.Add(this.textBox_Password1);
			base.Controls.Add(this.label_Password1);
			base.Controls.Add(this.textBox_User);
			base.Controls.Add(this.label_User);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "RsPassword";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "パスワード登録/変更";
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public RsPassword(RsMain Parent)
		{
			this.RsmainForm = Parent;
			this.InitializeComponent();
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
	}
}
