using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using System.Drawing.Imaging;
using System.Windows.Forms.DataVisualization.Charting;

namespace SmartMultiTap
{
	public partial class RsGraph : Form
	{
		// グラフ表示設定調整用トラックバーOnMouseUp
		private void RsTrackBar_MouseUp(object sender, MouseEventArgs e)
		{
			fMouse = false;
			wGraphCount = (short)RsTrackBar.Value;
			String pszKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
			RegistryKey ppRegkey = Registry.CurrentUser.CreateSubKey(pszKeyName);
			ppRegkey.SetValue("RsGraphCount", wGraphCount.ToString());
			ppRegkey.Close();

			if (RsChart != null && fMouse == false) {
				if (MyRsChartArea == null) {
					// With no chart area there is no scale view to resize, so only the data is
					// fetched.
					RsGraph_GetData();
					return;
				}
				AxisScaleView scaleView = MyRsChartArea.AxisX.ScaleView;
				// Visible width is the trackbar count times MyInterval. For example, 6 × 10 gives
				// 60 axis units.
				scaleView.Size = (double)wGraphCount * (long)MyInterval * 1;
				AxisPos = scaleView.Position;
				OldAxisPos = AxisPos;

				scaleView = MyRsChartArea.AxisX2.ScaleView;
				scaleView.Size = (double)wGraphCount * (long)MyInterval * 1;
				AxisPos2 = scaleView.Position;
				OldAxisPos2 = AxisPos2;
			}
		}

		// 組み合わせ設定 項目選択動作
		private void comboBox_Profile_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Selection changes raised before fLoad is set are ignored, so filling the list does
			// not overwrite the stored outlets.
			if (fLoad == false) {
				return;
			}
			int i;
			ushort w;
			String wStr;
			// グラフ組み合わせのレジストリ保存領域のキー
			String pszKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
			RegistryKey ppRegkey = Registry.CurrentUser.CreateSubKey(pszKeyName);
			ushort wRsGraphProfile = (ushort)comboBox_Profile.SelectedIndex;
			
			// 選択した組み合わせ取得
			String pszKey = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName + String.Format("\\{0}", comboBox_Profile.SelectedIndex + 1);
			// Profiles live in numbered subkeys starting at 1, so index 0 reads subkey "1".
			RegistryKey ppKey = Registry.CurrentUser.CreateSubKey(pszKey);

			// 選択した組み合わせをメインのグラフ組み合わせ取得に移す
			ppRegkey.SetValue("RsGraphProfile", wRsGraphProfile.ToString());
			for (i = 1; i <= 8; i++) {
				wStr = String.Format("{0}", i);
				// A missing value converts from null to 0, so it is copied as 0.
				w = Convert.ToUInt16(ppKey.GetValue(wStr));
				ppRegkey.SetValue(wStr, w.ToString());
			}
			// レジストリキーを閉じる
			ppRegkey.Close();
			ppKey.Close();
			if (MyRsChartArea != null) {
				AxisScaleView scaleView = MyRsChartArea.AxisX.ScaleView;
				scaleView.Size = (double)wGraphCount * (long)MyInterval * 1;
				AxisPos = scaleView.Position;
				OldAxisPos = AxisPos;

				scaleView = MyRsChartArea.AxisX2.ScaleView;
				scaleView.Size = (double)wGraphCount * (long)MyInterval * 1;
				AxisPos2 = scaleView.Position;
				OldAxisPos2 = AxisPos2;
			}
			RsGraph_GetData();
		}

		private void checkBox_Auto_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBox_Auto.Checked) {
				// timer_60 ticks every 60000 ms.
				timer_60.Enabled = true;
			} else {
				timer_60.Enabled = false;
			}
			String pszKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
			RegistryKey ppRegkey = Registry.CurrentUser.CreateSubKey(pszKeyName);
			ppRegkey.SetValue("RsGraphAuto", checkBox_Auto.Checked.ToString());
			ppRegkey.Close();
		}

		private void checkBox_Sync_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBox_Sync.Checked) {
				AxisScaleView scaleView = MyRsChartArea.AxisX.ScaleView;
				scaleView.Size = (double)wGraphCount * (long)MyInterval * 1;
				AxisPos = scaleView.Position;
				// X2 is moved only when X has scrolled since the last sync.
				if (OldAxisPos != AxisPos) {
					scaleView = MyRsChartArea.AxisX2.ScaleView;
					scaleView.Size = (double)wGraphCount * (long)MyInterval * 1;
					// Keeps X2's whole-number position and takes X's fractional part, so both axes
					// show the same offset within a unit. For example, X2 at 41.7 and X at 12.25
					// gives 41.25.
					AxisPos2 = (int)Math.Truncate(scaleView.Position) + (AxisPos % 1);
					scaleView.Position = AxisPos2;

					OldAxisPos = AxisPos;
					OldAxisPos2 = AxisPos2;
				}
			}
		}

     /// <summary>
     /// 使用中のリソースをすべてクリーンアップします。
     /// </summary>
     /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
     protected override void Dispose(bool disposing)
     {
      if (disposing && (components != null))
      {
          components.Dispose();
      }
      base.Dispose(disposing);
     }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
         this.components = new System.ComponentModel.Container();
         this.label = new System.Windows.Forms.Label();
         this.RsLabel = new System.Windows.Forms.Label();
         this.RsTrackBar = new System.Windows.Forms.TrackBar();
         this.RsLabelTime = new System.Windows.Forms.Label();
         this.timer_60 = new System.Windows.Forms.Timer(this.components);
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
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.ToolStripMenuItem_Comp = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
         this.ToolStripMenuItem_Auto = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
         this.ToolStripMenuItem_Show = new System.Windows.Forms.ToolStripMenuItem();
         this.comboBox_Profile = new System.Windows.Forms.ComboBox();
         this.textBox = new System.Windows.Forms.Label();
         ((System.ComponentModel.ISupportInitialize)(this.RsTrackBar)).BeginInit();
         this.contextMenuStrip.SuspendLayout();
         this.SuspendLayout();
         // label
         this.label.AutoSize = true;
         this.label.Location = new System.Drawing.Point(12, 9);
         this.label.Name = "label";
         this.label.Size = new System.Drawing.Size(95, 12);
         this.label.TabIndex = 0;
         this.label.Text = "xxxx/xx/xx xx:xx";
         // RsLabel
         this.RsLabel.AutoSize = true;
         this.RsLabel.Location = new System.Drawing.Point(12, 242);
         this.RsLabel.Name = "RsLabel";
         this.RsLabel.Size = new System.Drawing.Size(78, 12);
         this.RsLabel.TabIndex = 3;
         this.RsLabel.Text = "過去グラフ時間";
         // RsTrackBar
         this.RsTrackBar.Location = new System.Drawing.Point(124, 211);
         this.RsTrackBar.Name = "RsTrackBar";
         this.RsTrackBar.Size = new System.Drawing.Size(121, 45);
         this.RsTrackBar.TabIndex = 2;
         this.RsTrackBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RsTrackBar_MouseDown);
         this.RsTrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RsTrackBar_MouseUp);
         // RsLabelTime
         this.RsLabelTime.AutoSize = true;
         this.RsLabelTime.Location = new System.Drawing.Point(12, 220);
         this.RsLabelTime.Name = "RsLabelTime";
         this.RsLabelTime.Size = new System.Drawing.Size(77, 12);
         this.RsLabelTime.TabIndex = 1;
         this.RsLabelTime.Text = "時間軸（拡大）";
         // timer_60
         this.timer_60.Interval = 60000;
         this.timer_60.Tick += new System.EventHandler(this.RsGraph_Timer_60);
         // contextMenuStrip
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
            this.toolStripSeparator2,
            this.ToolStripMenuItem_Comp,
            this.toolStripSeparator3,
            this.ToolStripMenuItem_Auto,
            this.toolStripSeparator4,
            this.ToolStripMenuItem_Show});
         this.contextMenuStrip.Name = "contextMenuStrip";
         this.contextMenuStrip.Size = new System.Drawing.Size(221, 358);
         this.contextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip_ItemClicked);
         // ToolStripMenuItem_Volt
         this.ToolStripMenuItem_Volt.Name = "ToolStripMenuItem_Volt";
         this.ToolStripMenuItem_Volt.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Volt.Text = "電圧";
         this.ToolStripMenuItem_Volt.Click += new System.EventHandler(this.ToolStripMenuItem_Volt_Click);
         // ToolStripMenuItem_Amp
         this.ToolStripMenuItem_Amp.Name = "ToolStripMenuItem_Amp";
         this.ToolStripMenuItem_Amp.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Amp.Text = "電流";
         this.ToolStripMenuItem_Amp.Click += new System.EventHandler(this.ToolStripMenuItem_Amp_Click);
         // ToolStripMenuItem_Power
         this.ToolStripMenuItem_Power.Name = "ToolStripMenuItem_Power";
         this.ToolStripMenuItem_Power.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Power.Text = "総電力量";
         this.ToolStripMenuItem_Power.Click += new System.EventHandler(this.ToolStripMenuItem_Power_Click);
         // ToolStripMenuItem_WATT
         this.ToolStripMenuItem_WATT.Name = "ToolStripMenuItem_WATT";
         this.ToolStripMenuItem_WATT.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_WATT.Text = "消費電力";
         this.ToolStripMenuItem_WATT.Click += new System.EventHandler(this.ToolStripMenuItem_WATT_Click);
         // toolStripSeparator1
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new System.Drawing.Size(217, 6);
         // ToolStripMenuItem_Concent1
         this.ToolStripMenuItem_Concent1.Checked = true;
         this.ToolStripMenuItem_Concent1.CheckState = System.Windows.Forms.CheckState.Checked;
         this.ToolStripMenuItem_Concent1.Name = "ToolStripMenuItem_Concent1";
         this.ToolStripMenuItem_Concent1.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent1.Text = "コンセント1";
         this.ToolStripMenuItem_Concent1.Click += new System.EventHandler(this.ToolStripMenuItem_Concent1_Click);
         // ToolStripMenuItem_Concent2
         this.ToolStripMenuItem_Concent2.Name = "ToolStripMenuItem_Concent2";
         this.ToolStripMenuItem_Concent2.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent2.Text = "コンセント2";
         this.ToolStripMenuItem_Concent2.Click += new System.EventHandler(this.ToolStripMenuItem_Concent2_Click);
         // ToolStripMenuItem_Concent3
         this.ToolStripMenuItem_Concent3.Name = "ToolStripMenuItem_Concent3";
         this.ToolStripMenuItem_Concent3.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent3.Text = "コンセント3";
         this.ToolStripMenuItem_Concent3.Click += new System.EventHandler(this.ToolStripMenuItem_Concent3_Click);
         // ToolStripMenuItem_Concent4
         this.ToolStripMenuItem_Concent4.Name = "ToolStripMenuItem_Concent4";
         this.ToolStripMenuItem_Concent4.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent4.Text = "コンセント4";
         this.ToolStripMenuItem_Concent4.Click += new System.EventHandler(this.ToolStripMenuItem_Concent4_Click);
         // ToolStripMenuItem_Concent5
         this.ToolStripMenuItem_Concent5.Name = "ToolStripMenuItem_Concent5";
         this.ToolStripMenuItem_Concent5.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent5.Text = "コンセント5";
         this.ToolStripMenuItem_Concent5.Click += new System.EventHandler(this.ToolStripMenuItem_Concent5_Click);
         // ToolStripMenuItem_Concent6
         this.ToolStripMenuItem_Concent6.Name = "ToolStripMenuItem_Concent6";
         this.ToolStripMenuItem_Concent6.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent6.Text = "コンセント6";
         this.ToolStripMenuItem_Concent6.Click += new System.EventHandler(this.ToolStripMenuItem_Concent6_Click);
         // ToolStripMenuItem_Concent7
         this.ToolStripMenuItem_Concent7.Name = "ToolStripMenuItem_Concent7";
         this.ToolStripMenuItem_Concent7.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent7.Text = "コンセント7";
         this.ToolStripMenuItem_Concent7.Click += new System.EventHandler(this.ToolStripMenuItem_Concent7_Click);
         // ToolStripMenuItem_Concent8
         this.ToolStripMenuItem_Concent8.Name = "ToolStripMenuItem_Concent8";
         this.ToolStripMenuItem_Concent8.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Concent8.Text = "コンセント8";
         this.ToolStripMenuItem_Concent8.Click += new System.EventHandler(this.ToolStripMenuItem_Concent8_Click);
         // toolStripSeparator2
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new System.Drawing.Size(217, 6);
         // ToolStripMenuItem_Comp
         this.ToolStripMenuItem_Comp.Name = "ToolStripMenuItem_Comp";
         this.ToolStripMenuItem_Comp.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Comp.Text = "過去のグラフを同時に見る";
         this.ToolStripMenuItem_Comp.Click += new System.EventHandler(this.ToolStripMenuItem_Comp_Click);
         // toolStripSeparator3
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         this.toolStripSeparator3.Size = new System.Drawing.Size(217, 6);
         // ToolStripMenuItem_Auto
         this.ToolStripMenuItem_Auto.Name = "ToolStripMenuItem_Auto";
         this.ToolStripMenuItem_Auto.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Auto.Text = "自動更新ON";
         this.ToolStripMenuItem_Auto.Click += new System.EventHandler(this.ToolStripMenuItem_Auto_Click);
         // toolStripSeparator4
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         this.toolStripSeparator4.Size = new System.Drawing.Size(217, 6);
         // ToolStripMenuItem_Show
         this.ToolStripMenuItem_Show.Name = "ToolStripMenuItem_Show";
         this.ToolStripMenuItem_Show.Size = new System.Drawing.Size(220, 22);
         this.ToolStripMenuItem_Show.Text = "表示変更";
         this.ToolStripMenuItem_Show.Click += new System.EventHandler(this.ToolStripMenuItem_Show_Click);
         // comboBox_Profile
         this.comboBox_Profile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBox_Profile.FormattingEnabled = true;
         this.comboBox_Profile.Location = new System.Drawing.Point(113, 12);
         this.comboBox_Profile.Name = "comboBox_Profile";
         this.comboBox_Profile.Size = new System.Drawing.Size(130, 20);
         this.comboBox_Profile.TabIndex = 6;
         this.comboBox_Profile.SelectedIndexChanged += new System.EventHandler(this.comboBox_Profile_SelectedIndexChanged);
         // textBox
         this.textBox.AutoSize = true;
         this.textBox.Location = new System.Drawing.Point(43, 58);
         this.textBox.Name = "textBox";
         this.textBox.Size = new System.Drawing.Size(84, 12);
         this.textBox.TabIndex = 8;
         this.textBox.Text = "組み合わせ設定";
         // RsGraph
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(284, 308);
         this.ControlBox = false;
         this.Controls.Add(this.textBox);
         this.Controls.Add(this.comboBox_Profile);
         this.Controls.Add(this.RsTrackBar);
         this.Controls.Add(this.RsLabelTime);
         this.Controls.Add(this.RsLabel);
         this.Controls.Add(this.label);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.ContextMenuStrip = this.contextMenuStrip;
         this.Name = "RsGraph";
         this.Text = "グラフ表示";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsGraph_FormClosing);
         this.Load += new System.EventHandler(this.RsGraph_Load);
         this.VisibleChanged += new System.EventHandler(this.RsGraph_VisibleChanged);
         this.Resize += new System.EventHandler(this.RsGraph_Resize);
         ((System.ComponentModel.ISupportInitialize)(this.RsTrackBar)).EndInit();
         this.contextMenuStrip.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

        }

        #endregion
	}
}
