/*
 * Modal prompt for one line of text: the caller shows it with ShowDialog and then reads the public
 * textBox_Title.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SmartMultiTap
{
	public class RsPrintName : Form
	{
		private IContainer components;
		public TextBox textBox_Title;
		private Button button_OK;
		private Button button_Cancel;
		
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(RsPrintName));
			this.textBox_Title = new System.Windows.Forms.TextBox();
			this.button_OK = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.textBox_Title.Location = new System.Drawing.Point(28, 13);
			this.textBox_Title.Name = "textBox_Title";
			this.textBox_Title.Size = new System.Drawing.Size(269, 19);
			this.textBox_Title.TabIndex = 0;
			this.button_OK.Location = new System.Drawing.Point(71, 53);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(71, 19);
			this.button_OK.TabIndex = 1;
			this.button_OK.Text = "OK";
			this.button_OK.UseVisualStyleBackColor = true;
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			this.button_Cancel.Location = new System.Drawing.Point(185, 53);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(71, 19);
			this.button_Cancel.TabIndex = 2;
			this.button_Cancel.Text = "キャンセル";
			this.button_Cancel.UseVisualStyleBackColor = true;
			this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(309, 85);
			base.Controls.Add(this.button_Cancel);
			base.Controls.Add(this.button_OK);
			base.Controls.Add(this.textBox_Title);
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "RsPrintName";
			this.Text = "タイトルを入力してください";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		
		public RsPrintName()
		{
			this.InitializeComponent();
		}
		
		/// <summary>
		/// Setting DialogResult on a modally shown form closes it and makes ShowDialog return that
		/// value; the Cancel handler does the same with Cancel.
		/// </summary>
		private void button_OK_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		
		private void button_Cancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
	}
}
