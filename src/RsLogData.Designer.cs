namespace SmartMultiTap
{
    partial class RsLogData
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
            this.button_Update = new System.Windows.Forms.Button();
            this.textBox_LogData = new System.Windows.Forms.TextBox();
            this.RsList = new System.Windows.Forms.ListView();
            this.columnHeader_Time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Log = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // button_Update
            // 
            this.button_Update.Location = new System.Drawing.Point(12, 12);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new System.Drawing.Size(71, 23);
            this.button_Update.TabIndex = 0;
            this.button_Update.Text = "更新";
            this.button_Update.UseVisualStyleBackColor = true;
            this.button_Update.Click += new System.EventHandler(this.button_Update_Click);
            // 
            // textBox_LogData
            // 
            this.textBox_LogData.Location = new System.Drawing.Point(89, 14);
            this.textBox_LogData.Name = "textBox_LogData";
            this.textBox_LogData.ReadOnly = true;
            this.textBox_LogData.Size = new System.Drawing.Size(194, 19);
            this.textBox_LogData.TabIndex = 1;
            this.textBox_LogData.TabStop = false;
            // 
            // RsList
            // 
            this.RsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Time,
            this.columnHeader_Log});
            this.RsList.FullRowSelect = true;
            this.RsList.Location = new System.Drawing.Point(12, 43);
            this.RsList.Name = "RsList";
            this.RsList.Size = new System.Drawing.Size(520, 300);
            this.RsList.TabIndex = 2;
            this.RsList.UseCompatibleStateImageBehavior = false;
            this.RsList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Time
            // 
            this.columnHeader_Time.Text = "時刻";
            this.columnHeader_Time.Width = 130;
            // 
            // columnHeader_Log
            // 
            this.columnHeader_Log.Text = "ログ";
            this.columnHeader_Log.Width = 370;
            // 
            // RsLogData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 355);
            this.ControlBox = false;
            this.Controls.Add(this.RsList);
            this.Controls.Add(this.textBox_LogData);
            this.Controls.Add(this.button_Update);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsLogData";
            this.Text = "ログデータ表示";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button button_Update;
        private System.Windows.Forms.TextBox textBox_LogData;
        private System.Windows.Forms.ListView RsList;
        private System.Windows.Forms.ColumnHeader columnHeader_Time;
        private System.Windows.Forms.ColumnHeader columnHeader_Log;
    }
}
