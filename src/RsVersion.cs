/*
 * Shows an about dialog. The constructor builds the designer layout and then fills the two labels
 * from the executing assembly's product attribute and version. The OK button closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace SmartMultiTap
{
	/// <summary>
	/// Version dialog of ヘルプ → バージョン情報. It shows the product name and the version of
	/// this assembly.
	/// </summary>
	public class RsVersion : Form
	{
		private IContainer components;
		private Label label_Product;
		private Label label_Version;
		private Button button_OK;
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
			this.label_Product = new System.Windows.Forms.Label();
			this.label_Version = new System.Windows.Forms.Label();
			this.button_OK = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.label_Product.AutoSize = true;
			this.label_Product.Location = new System.Drawing.Point(28, 18);
			this.label_Product.Name = "label_Product";
			this.label_Product.TabIndex = 0;
			this.label_Version.AutoSize = true;
			this.label_Version.Location = new System.Drawing.Point(28, 42);
			this.label_Version.Name = "label_Version";
			this.label_Version.TabIndex = 1;
			this.button_OK.Location = new System.Drawing.Point(119, 75);
			this.button_OK.Name = "button_OK";
			this.button_OK.Size = new System.Drawing.Size(71, 19);
			this.button_OK.TabIndex = 2;
			this.button_OK.Text = "OK";
			this.button_OK.UseVisualStyleBackColor = true;
			this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(309, 107);
			base.Controls.Add(this.button_OK);
			base.Controls.Add(this.label_Version);
			base.Controls.Add(this.label_Product);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "RsVersion";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public RsVersion(RsMain Parent)
		{
			this.RsmainForm = Parent;
			// The labels are created here, so this must run before their Text is set below.
			this.InitializeComponent();
			Assembly assembly = Assembly.GetExecutingAssembly();
			this.label_Product.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
			this.label_Version.Text = "Version " + assembly.GetName().Version.ToString();
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it, and ShowDialog then
			// returns OK.
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
