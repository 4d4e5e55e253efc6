namespace SmartMultiTap
{
    partial class RsSmaJoint_Search
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.Button button_Search;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.TextBox textBox_IPADrs;
        private System.Windows.Forms.Button button_Add;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RsSmaJoint_Search));
            this.listView = new System.Windows.Forms.ListView();
            this.button_Search = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.textBox_IPADrs = new System.Windows.Forms.TextBox();
            this.button_Add = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.CheckBoxes = true;
            this.listView.Location = new System.Drawing.Point(4, 46);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(361, 138);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // button_Search
            // 
            this.button_Search.Location = new System.Drawing.Point(66, 193);
            this.button_Search.Name = "button_Search";
            this.button_Search.Size = new System.Drawing.Size(85, 23);
            this.button_Search.TabIndex = 1;
            this.button_Search.Text = "再検索";
            this.button_Search.UseVisualStyleBackColor = true;
            this.button_Search.Click += new System.EventHandler(this.button_Search_Click);
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(169, 193);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(85, 23);
            this.button_OK.TabIndex = 1;
            this.button_OK.Text = "追加/削除";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(270, 193);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(85, 23);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "終了";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // textBox_IPADrs
            // 
            this.textBox_IPADrs.Location = new System.Drawing.Point(59, 12);
            this.textBox_IPADrs.Name = "textBox_IPADrs";
            this.textBox_IPADrs.Size = new System.Drawing.Size(174, 19);
            this.textBox_IPADrs.TabIndex = 6;
            this.textBox_IPADrs.Text = "192.168.0.1";
            // 
            // button_Add
            // 
            this.button_Add.Location = new System.Drawing.Point(255, 12);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new System.Drawing.Size(100, 23);
            this.button_Add.TabIndex = 5;
            this.button_Add.Text = "リストに追加/削除";
            this.button_Add.UseVisualStyleBackColor = true;
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // RsSmaJoint_Search
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(371, 228);
            this.Controls.Add(this.textBox_IPADrs);
            this.Controls.Add(this.button_Add);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Search);
            this.Controls.Add(this.listView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RsSmaJoint_Search";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SmaJointの追加/削除";
            this.Load += new System.EventHandler(this.RsSmaJoint_Search_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
