using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SmartMultiTap
{
    partial class RsNewData
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Timer timer_60;
        private ListView RsList;
        private TextBox textBox_NewData;
        private Button button_update;
        private Button button_setting;
        public ComboBox comboBox_Profile;
        public CheckBox checkBox_Auto;
        private Label textBox;

        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem ToolStripMenuItem_Volt;
        private ToolStripMenuItem ToolStripMenuItem_Amp;
        private ToolStripMenuItem ToolStripMenuItem_Power;
        private ToolStripMenuItem ToolStripMenuItem_WATT;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ToolStripMenuItem_Concent1;
        private ToolStripMenuItem ToolStripMenuItem_Concent2;
        private ToolStripMenuItem ToolStripMenuItem_Concent3;
        private ToolStripMenuItem ToolStripMenuItem_Concent4;
        private ToolStripMenuItem ToolStripMenuItem_Concent5;
        private ToolStripMenuItem ToolStripMenuItem_Concent6;
        private ToolStripMenuItem ToolStripMenuItem_Concent7;
        private ToolStripMenuItem ToolStripMenuItem_Concent8;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem ToolStripMenuItem_Show;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem ToolStripMenuItem_Auto;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            this.components = new System.ComponentModel.Container();
            this.timer_60 = new System.Windows.Forms.Timer(components);
            this.RsList = new System.Windows.Forms.ListView();
            this.textBox_NewData = new System.Windows.Forms.TextBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_Volt = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Amp = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Power = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_WATT = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Concent1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Concent2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Concent3 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Concent4 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Concent5 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Concent6 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Concent7 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Concent8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Auto = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Show = new System.Windows.Forms.ToolStripMenuItem();
            this.button_update = new System.Windows.Forms.Button();
            this.button_setting = new System.Windows.Forms.Button();
            this.comboBox_Profile = new System.Windows.Forms.ComboBox();
            this.checkBox_Auto = new System.Windows.Forms.CheckBox();
            this.textBox = new System.Windows.Forms.Label();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // timer_60
            //
            this.timer_60.Interval = 60000;
            this.timer_60.Tick += new System.EventHandler(this.RsNewData_Timer_60);
            //
            // RsList
            //
            this.RsList.Location = new System.Drawing.Point(19, 44);
            this.RsList.Name = "RsList";
            this.RsList.Size = new System.Drawing.Size(517, 287);
            this.RsList.TabIndex = 0;
            this.RsList.UseCompatibleStateImageBehavior = false;
            this.RsList.View = System.Windows.Forms.View.Details;
            this.RsList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RsList_MouseDown);
            //
            // textBox_NewData
            //
            this.textBox_NewData.Location = new System.Drawing.Point(19, 343);
            this.textBox_NewData.Name = "textBox_NewData";
            this.textBox_NewData.ReadOnly = true;
            this.textBox_NewData.Size = new System.Drawing.Size(517, 19);
            this.textBox_NewData.TabIndex = 1;
            //
            // contextMenuStrip
            //
            this.contextMenuStrip.AutoClose = false;
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Volt,
            this.ToolStripMenuItem_Amp,
            this.ToolStripMenuItem_Power,
            this.ToolStripMenuItem_WATT,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_Concent1,
            this.ToolStripMenuItem_Concent2,
            this.ToolStripMenuItem_Concent3,
            this.ToolStripMenuItem_Concent4,
            this.ToolStripMenuItem_Concent5,
            this.ToolStripMenuItem_Concent6,
            this.ToolStripMenuItem_Concent7,
            this.ToolStripMenuItem_Concent8,
            this.toolStripSeparator3,
            this.ToolStripMenuItem_Auto,
            this.toolStripSeparator2,
            this.ToolStripMenuItem_Show});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(144, 330);
            this.contextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip_ItemClicked);
            //
            // ToolStripMenuItem_Volt
            //
            this.ToolStripMenuItem_Volt.Name = "ToolStripMenuItem_Volt";
            this.ToolStripMenuItem_Volt.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Volt.Text = "電圧";
            this.ToolStripMenuItem_Volt.Click += new System.EventHandler(this.ToolStripMenuItem_Volt_Click);
            //
            // ToolStripMenuItem_Amp
            //
            this.ToolStripMenuItem_Amp.Name = "ToolStripMenuItem_Amp";
            this.ToolStripMenuItem_Amp.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Amp.Text = "電流";
            this.ToolStripMenuItem_Amp.Click += new System.EventHandler(this.ToolStripMenuItem_Amp_Click);
            //
            // ToolStripMenuItem_Power
            //
            this.ToolStripMenuItem_Power.Name = "ToolStripMenuItem_Power";
            this.ToolStripMenuItem_Power.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Power.Text = "総電力量";
            this.ToolStripMenuItem_Power.Click += new System.EventHandler(this.ToolStripMenuItem_Power_Click);
            //
            // ToolStripMenuItem_WATT
            //
            this.ToolStripMenuItem_WATT.Name = "ToolStripMenuItem_WATT";
            this.ToolStripMenuItem_WATT.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_WATT.Text = "消費電力";
            this.ToolStripMenuItem_WATT.Click += new System.EventHandler(this.ToolStripMenuItem_WATT_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(140, 6);
            //
            // ToolStripMenuItem_Concent1
            //
            this.ToolStripMenuItem_Concent1.Name = "ToolStripMenuItem_Concent1";
            this.ToolStripMenuItem_Concent1.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent1.Text = "コンセント1";
            this.ToolStripMenuItem_Concent1.Click += new System.EventHandler(this.ToolStripMenuItem_Concent1_Click);
            //
            // ToolStripMenuItem_Concent2
            //
            this.ToolStripMenuItem_Concent2.Name = "ToolStripMenuItem_Concent2";
            this.ToolStripMenuItem_Concent2.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent2.Text = "コンセント2";
            this.ToolStripMenuItem_Concent2.Click += new System.EventHandler(this.ToolStripMenuItem_Concent2_Click);
            //
            // ToolStripMenuItem_Concent3
            //
            this.ToolStripMenuItem_Concent3.Name = "ToolStripMenuItem_Concent3";
            this.ToolStripMenuItem_Concent3.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent3.Text = "コンセント3";
            this.ToolStripMenuItem_Concent3.Click += new System.EventHandler(this.ToolStripMenuItem_Concent3_Click);
            //
            // ToolStripMenuItem_Concent4
            //
            this.ToolStripMenuItem_Concent4.Name = "ToolStripMenuItem_Concent4";
            this.ToolStripMenuItem_Concent4.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent4.Text = "コンセント4";
            this.ToolStripMenuItem_Concent4.Click += new System.EventHandler(this.ToolStripMenuItem_Concent4_Click);
            //
            // ToolStripMenuItem_Concent5
            //
            this.ToolStripMenuItem_Concent5.Name = "ToolStripMenuItem_Concent5";
            this.ToolStripMenuItem_Concent5.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent5.Text = "コンセント5";
            this.ToolStripMenuItem_Concent5.Click += new System.EventHandler(this.ToolStripMenuItem_Concent5_Click);
            //
            // ToolStripMenuItem_Concent6
            //
            this.ToolStripMenuItem_Concent6.Name = "ToolStripMenuItem_Concent6";
            this.ToolStripMenuItem_Concent6.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent6.Text = "コンセント6";
            this.ToolStripMenuItem_Concent6.Click += new System.EventHandler(this.ToolStripMenuItem_Concent6_Click);
            //
            // ToolStripMenuItem_Concent7
            //
            this.ToolStripMenuItem_Concent7.Name = "ToolStripMenuItem_Concent7";
            this.ToolStripMenuItem_Concent7.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent7.Text = "コンセント7";
            this.ToolStripMenuItem_Concent7.Click += new System.EventHandler(this.ToolStripMenuItem_Concent7_Click);
            //
            // ToolStripMenuItem_Concent8
            //
            this.ToolStripMenuItem_Concent8.Name = "ToolStripMenuItem_Concent8";
            this.ToolStripMenuItem_Concent8.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Concent8.Text = "コンセント8";
            this.ToolStripMenuItem_Concent8.Click += new System.EventHandler(this.ToolStripMenuItem_Concent8_Click);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(140, 6);
            //
            // ToolStripMenuItem_Auto
            //
            this.ToolStripMenuItem_Auto.Name = "ToolStripMenuItem_Auto";
            this.ToolStripMenuItem_Auto.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Auto.Text = "自動更新ON";
            this.ToolStripMenuItem_Auto.Click += new System.EventHandler(this.ToolStripMenuItem_Auto_Click);
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(140, 6);
            //
            // ToolStripMenuItem_Show
            //
            this.ToolStripMenuItem_Show.Name = "ToolStripMenuItem_Show";
            this.ToolStripMenuItem_Show.Size = new System.Drawing.Size(143, 22);
            this.ToolStripMenuItem_Show.Text = "表示変更";
            this.ToolStripMenuItem_Show.Click += new System.EventHandler(this.ToolStripMenuItem_Show_Click);
            //
            // button_update
            //
            this.button_update.Location = new System.Drawing.Point(353, 10);
            this.button_update.Name = "button_update";
            this.button_update.Size = new System.Drawing.Size(54, 23);
            this.button_update.TabIndex = 2;
            this.button_update.Text = "更新";
            this.button_update.UseVisualStyleBackColor = true;
            this.button_update.Click += new System.EventHandler(this.button_update_Click);
            //
            // button_setting
            //
            this.button_setting.Location = new System.Drawing.Point(285, 10);
            this.button_setting.Name = "button_setting";
            this.button_setting.Size = new System.Drawing.Size(54, 23);
            this.button_setting.TabIndex = 3;
            this.button_setting.Text = "設定";
            this.button_setting.UseVisualStyleBackColor = true;
            this.button_setting.Click += new System.EventHandler(this.button_setting_Click);
            //
            // comboBox_Profile
            //
            this.comboBox_Profile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Profile.FormattingEnabled = true;
            this.comboBox_Profile.Location = new System.Drawing.Point(111, 12);
            this.comboBox_Profile.Name = "comboBox_Profile";
            this.comboBox_Profile.Size = new System.Drawing.Size(130, 20);
            this.comboBox_Profile.TabIndex = 6;
            this.comboBox_Profile.SelectedIndexChanged += new System.EventHandler(this.comboBox_Profile_SelectedIndexChanged);
            //
            // checkBox_Auto
            //
            this.checkBox_Auto.AutoSize = true;
            this.checkBox_Auto.Location = new System.Drawing.Point(412, 14);
            this.checkBox_Auto.Name = "checkBox_Auto";
            this.checkBox_Auto.Size = new System.Drawing.Size(124, 16);
            this.checkBox_Auto.TabIndex = 8;
            this.checkBox_Auto.Text = "自動更新を許可する";
            this.checkBox_Auto.UseVisualStyleBackColor = true;
            this.checkBox_Auto.CheckedChanged += new System.EventHandler(this.checkBox_Auto_CheckedChanged);
            //
            // textBox
            //
            this.textBox.AutoSize = true;
            this.textBox.Location = new System.Drawing.Point(22, 16);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(84, 12);
            this.textBox.TabIndex = 9;
            this.textBox.Text = "組み合わせ設定";
            //
            // RsNewData
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(569, 430);
            this.ControlBox = false;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.checkBox_Auto);
            this.Controls.Add(this.comboBox_Profile);
            this.Controls.Add(this.button_setting);
            this.Controls.Add(this.button_update);
            this.Controls.Add(this.textBox_NewData);
            this.Controls.Add(this.RsList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Name = "RsNewData";
            this.Text = "最新値表示";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsNewData_FormClosing);
            this.Load += new System.EventHandler(this.RsNewData_Load);
            this.VisibleChanged += new System.EventHandler(this.RsNewData_VisibleChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RsNewData_MouseClick);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
