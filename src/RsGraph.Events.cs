/*
 * Runs a chart window whose settings are kept in a current-user registry subkey named by
 * SmaJointName. RsGraph_Load builds the chart, the date picker, the buttons and the check boxes,
 * restores the stored settings and makes the first RsGraph_GetData call. The timer, the date
 * picker, the track bar, both buttons and the Show menu item call RsGraph_GetData again later.
 * RsGraph_GetData refreshes the eight Concent labels, re-reads the display settings under
 * RsmainForm.syncObject, and hands drawing to RsGraph_Get_0 or RsGraph_Get_1_4 depending on the
 * graph kind. The item, Concent and Comp menu handlers only store their choice. Before most
 * reloads, both X-axis scroll positions are recorded in the AxisPos/OldAxisPos and
 * AxisPos2/OldAxisPos2 pairs, which RsGraph_MouseClick compares to keep the two axes in step.
 */
namespace SmartMultiTap
{
	using System;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	using System.ServiceModel;
	using System.Threading;
	using System.Xml.Serialization;
	using Microsoft.Win32;
	using System.Windows.Forms.DataVisualization;
	using System.Windows.Forms.DataVisualization.Charting;

	public partial class RsGraph : System.Windows.Forms.Form
	{
		/// <summary>
		/// Any exception ends the refresh early and shows its message in label instead of reaching
		/// the caller. The finally block still restores Expect100Continue, releases the lock if it
		/// was taken, and hides the timer label.
		/// </summary>
		public void RsGraph_GetData()
		{
			// グラフの取得
			bool savedExpect100Continue = true;
			bool fLocked = false;
			RsmainForm.TimerLabelShow(true);

			try
			{
						int i = 0;
						int j = 0;
						int k = 0;
						ushort l = 0;

						// 接続の入れ替え検出
						for (i = 0; i < 8; i++ ) {
							// Each of the values "1" to "8" packs a name source. Bits 8–15 pick
							// one of RsmainForm's four MainConcentName arrays, and bits 0–7 give a
							// 1-based index into it. For example, 0x0203 gives j = 2 and k = 3, so
							// MainConcentName2[2] is read. A missing value converts to 0, so k is
							// 0 and MyName[i] keeps its earlier text. A j above 3 also leaves it
							// unchanged.
							string subKey = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
							RegistryKey regkey = Registry.CurrentUser.CreateSubKey(subKey);
							string index = string.Format("{0}",i+1);
							uint readReg = Convert.ToUInt32(regkey.GetValue(index));
							regkey.Close();
							j = (int )((readReg >> 8) & 0xFF);
							k = (int )(readReg & 0xff);
							if ( k > 0 ) {
								if ( j == 0 ) {
									MyName[i] = RsmainForm.MainConcentName0[k-1];		// ０番目ｶﾝｾﾝﾄ名
								} else if ( j == 1 ) {
									MyName[i] = RsmainForm.MainConcentName1[k-1];
								} else if ( j == 2 ) {
									MyName[i] = RsmainForm.MainConcentName2[k-1];
								} else if ( j == 3 ) {
									MyName[i] = RsmainForm.MainConcentName3[k-1];
								}
							}

						}

						// The lock is taken inside the try, and the finally releases it when it
						// was taken, so a failure before this line exits no lock.
						System.Threading.Monitor.Enter(RsmainForm.syncObject, ref fLocked);
						// Expect100Continue is a process-wide ServicePointManager setting. It is
						// turned off for the loads below and written back in finally, so the rest
						// of the process sees its old value once the refresh ends.
						savedExpect100Continue = System.Net.ServicePointManager.Expect100Continue;
						System.Net.ServicePointManager.Expect100Continue = false;

						// MyName entries the loop skipped still hold whatever they held before, so
						// these labels may show earlier names.
						ToolStripMenuItem_Concent1.Text = MyName[0];
						ToolStripMenuItem_Concent2.Text = MyName[1];
						ToolStripMenuItem_Concent3.Text = MyName[2];
						ToolStripMenuItem_Concent4.Text = MyName[3];
						ToolStripMenuItem_Concent5.Text = MyName[4];
						ToolStripMenuItem_Concent6.Text = MyName[5];
						ToolStripMenuItem_Concent7.Text = MyName[6];
						ToolStripMenuItem_Concent8.Text = MyName[7];

						string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
						RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
						// グラフの種類を取得
						wGraphKind = Convert.ToUInt16(regkey2.GetValue("RsGraphKind"));
						// 表示グラフ個数を取得
						wGraphCount = Convert.ToInt16(regkey2.GetValue("RsGraphCount"));
						// A missing value reads as 0. Any count below 3, the track bar's minimum,
						// falls back to 30.
						if ( wGraphCount < 3 ) {
							wGraphCount = 30;
						}
						// Entries are named with a two-digit index (RsGraphType00, RsGraphType01,
						// and so on), and a missing one reads as 0.
						for ( l = 0; l < CompCountMax; l++ ) {
							// グラフ種類
							wGraphType[l] = Convert.ToUInt16(regkey2.GetValue("RsGraphType" + string.Format("{0:d2}",l)));
						}
						// 自動表示か
						bool auto = Convert.ToBoolean(regkey2.GetValue("RsGraphAuto"));
						// checkBox_Auto is created in RsGraph_Load, so this check covers a call
						// made before it exists.
						if ( checkBox_Auto != null ) {
							checkBox_Auto.Checked = auto;
						}
						if ( auto ) {
							timer_60.Enabled = true;
						} else {
							timer_60.Enabled = false;
						}
						regkey2.Close();
						// Both branches give the track bar the range 3 to 60. Only with fStorage
						// set is a stored count above 60 clamped and written back. Without it,
						// wGraphCount may stay larger than the bar's maximum.
						if ( ! fStorage ) {
							RsTrackBar.Minimum = 3;
							RsTrackBar.Maximum = 60;
						} else {
							if ( wGraphCount > 60 ) {
								wGraphCount = 60;
								subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
								regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
								regkey2.SetValue("RsGraphCount",wGraphCount.ToString());
								regkey2.Close();
							}
							RsTrackBar.Minimum = 3;
							RsTrackBar.Maximum = 60;
						}
						// A missing RsGraphKind reads as 0 and takes the first loader. Every other
						// value goes to the second.
						if ( wGraphKind == 0 ) {
							RsGraph_Get_0();
						} else {
							RsGraph_Get_1_4();
						}
			} catch ( Exception ex ) {
						// A registry string that cannot convert to a number ends up here, for
						// example as a FormatException message.
						label.Text = ex.Message;
			} finally {
						System.Net.ServicePointManager.Expect100Continue = savedExpect100Continue;
						if ( fLocked ) {
							System.Threading.Monitor.Exit(RsmainForm.syncObject);
						}
						RsmainForm.TimerLabelShow(false);
			}
		}

		/// <summary>
		/// fLoad stays false from the start until every control and setting is in place and the
		/// first refresh has run.
		/// </summary>
		private void RsGraph_Load(object sender, System.EventArgs e)
		{
			fLoad = false;

			ushort i;
			System.Drawing.Size size;
			size = ClientSize;

			RsChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
			RsChart.Parent = this;
			// The controls created below start at fixed points. RsGraph_Resize recomputes all of
			// their bounds.
			RsChart.SetBounds(30, 30, size.Width - 60, size.Height - 60);
			RsChart.BackColor = Color.AliceBlue;
			// Left clicks on the chart go to RsGraph_MouseClick, which aligns the two X-axis views
			// when checkBox_Sync is checked.
			RsChart.MouseClick+=new System.Windows.Forms.MouseEventHandler(RsGraph_MouseClick);
			RsChart.ContextMenuStrip = contextMenuStrip;

			RsDatePicker = new System.Windows.Forms.DateTimePicker();
			RsDatePicker.Location = new System.Drawing.Point(150, 30);
			RsDatePicker.Name = "DatePicker";
			RsDatePicker.Size = new System.Drawing.Size(120, 30);
			RsDatePicker.ValueChanged += new System.EventHandler(RsDatePicker_ValueChanged);
			this.Controls.Add(RsDatePicker);
			// While fChangeDateTime is true, RsDatePicker_ValueChanged ignores picker changes. It
			// starts false so that user picks are saved and loaded.
			fChangeDateTime = false;
			
			RsUpdateBtn = new Button();
			RsUpdateBtn.Location = new System.Drawing.Point(100, 5);
			RsUpdateBtn.Name = "RsUpdateBtn";
			RsUpdateBtn.Size = new System.Drawing.Size(50, 25);
			RsUpdateBtn.TabIndex = 2;
			RsUpdateBtn.Text = "更新";
			RsUpdateBtn.UseVisualStyleBackColor = true;
			RsUpdateBtn.Click +=new EventHandler(RsUpdateBtn_Click);
			this.Controls.Add(RsUpdateBtn);

			RsSettingBtn = new Button();
			RsSettingBtn.Location = new System.Drawing.Point(100, 5);
			RsSettingBtn.Name = "RsSettingBtn";
			RsSettingBtn.Size = new System.Drawing.Size(50, 25);
			RsSettingBtn.TabIndex = 2;
			RsSettingBtn.Text = "設定";
			RsSettingBtn.UseVisualStyleBackColor = true;
			RsSettingBtn.Click +=new EventHandler(RsSettingBtn_Click);
			this.Controls.Add(RsSettingBtn);

			checkBox_Auto = new CheckBox();
			checkBox_Auto.AutoSize = true;
			checkBox_Auto.Location = new System.Drawing.Point(412, 14);
			checkBox_Auto.Name = "checkBox_Auto";
			checkBox_Auto.Size = new System.Drawing.Size(125, 25);
			checkBox_Auto.TabIndex = 8;
			checkBox_Auto.Text = "自動更新を許可する";
			checkBox_Auto.UseVisualStyleBackColor = true;
			checkBox_Auto.CheckedChanged += new EventHandler(checkBox_Auto_CheckedChanged);
			this.Controls.Add(checkBox_Auto);

			checkBox_Sync = new CheckBox();
			checkBox_Sync.AutoSize = true;
			checkBox_Sync.Location = new System.Drawing.Point(412, 14);
			checkBox_Sync.Name = "checkBox_Sync";
			checkBox_Sync.Size = new System.Drawing.Size(125, 25);
			checkBox_Sync.TabIndex = 8;
			checkBox_Sync.Text = "過去グラフと同期を取る";
			checkBox_Sync.UseVisualStyleBackColor = true;
			checkBox_Sync.CheckedChanged += new EventHandler(checkBox_Sync_CheckedChanged);
			this.Controls.Add(checkBox_Sync);

			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			// Load needs these values before the track bar, the menus and the profile list are set
			// up. RsGraph_GetData reads several of them again at the end of Load.
			for ( i = 0; i < CompCountMax; i++ ) {
				// グラフ種類
				wGraphType[i] = Convert.ToUInt16(regkey2.GetValue("RsGraphType" + string.Format("{0:d2}",i)));
			}
			wGraphCount = Convert.ToInt16(regkey2.GetValue("RsGraphCount"));
			if ( wGraphCount < 3 ) {
				wGraphCount = 30;
			}
			wYear = Convert.ToInt16(regkey2.GetValue("RsGraphYear"));
			wMonth = Convert.ToInt16(regkey2.GetValue("RsGraphMonth"));
			wDay = Convert.ToInt16(regkey2.GetValue("RsGraphDay"));
			wHour = Convert.ToInt16(regkey2.GetValue("RsGraphHour"));
			wMinute = Convert.ToInt16(regkey2.GetValue("RsGraphMinute"));
			wGraphKind = Convert.ToUInt16(regkey2.GetValue("RsGraphKind"));
			wGraphItem = Convert.ToUInt16(regkey2.GetValue("RsGraphItem"));
			wGraphConcent = Convert.ToUInt32(regkey2.GetValue("RsGraphConcent"));
			bool auto = Convert.ToBoolean(regkey2.GetValue("RsGraphAuto"));
			ushort profile_num = Convert.ToUInt16(regkey2.GetValue("RsGraphProfile"));
			regkey2.Close();

			// Zero means nothing was stored. The item then falls back to 4, which checks the Power
			// entry. The Concent mask falls back to 0x01010101, the lowest bit of each of its four
			// bytes.
			if ( wGraphItem == 0 ) {
				wGraphItem = 4;
			}
			if ( wGraphConcent == 0 ) {
				wGraphConcent = 0x01010101;
			}
			// Only the stored codes 1, 2, 4 and 8 check an entry. Any other value leaves all four
			// unchecked.
			ToolStripMenuItem_Amp.Checked = false;
			ToolStripMenuItem_Volt.Checked = false;
			ToolStripMenuItem_Power.Checked = false;
			ToolStripMenuItem_WATT.Checked = false;
			if ( wGraphItem == 1 ) {
				ToolStripMenuItem_Amp.Checked = true;
			} else if ( wGraphItem == 2 ) {
				ToolStripMenuItem_Volt.Checked = true;
			} else if ( wGraphItem == 4 ) {
				ToolStripMenuItem_Power.Checked = true;
			} else if ( wGraphItem == 8 ) {
				ToolStripMenuItem_WATT.Checked = true;
			}
			if ( ! fStorage ) {
				RsTrackBar.Minimum = 3;
				RsTrackBar.Maximum = 60;
			} else {
				if ( wGraphCount > 60 ) {
					wGraphCount = 60;
					subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
					regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
					regkey2.SetValue("RsGraphCount",wGraphCount.ToString());
					regkey2.Close();
				}
				RsTrackBar.Minimum = 3;
				RsTrackBar.Maximum = 60;
			}
			// The value is set before the ValueChanged handler is attached. As a result, restoring
			// it during load neither rewrites the registry nor starts a fetch. A count above the
			// track bar's range (kept as it is for the unit) shows as the maximum.
			RsTrackBar.Value = Math.Min( wGraphCount, RsTrackBar.Maximum );
			// Arrow keys move the count by 1, and page keys by 10.
			RsTrackBar.SmallChange = 1;
			RsTrackBar.LargeChange = 10;
			RsTrackBar.ValueChanged += new EventHandler(RsTrackBar_ValueChanged);

			subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			// A missing RsGraphComp (0) becomes 1. The Comp entry shows checked for any value
			// other than 1, which matches the 1 or 2 written by ToolStripMenuItem_Comp_Click.
			wGraphComp = Convert.ToUInt16(regkey2.GetValue("RsGraphComp"));
			if ( wGraphComp == 0 ) {
				wGraphComp = 1;
			}
			regkey2.Close();
			if ( wGraphComp == 1 ) {
				ToolStripMenuItem_Comp.Checked = false;
			} else {
				ToolStripMenuItem_Comp.Checked = true;
			}

			// RsGraph_SetProfile must fill comboBox_Profile first. SelectedIndex throws for an
			// index outside the list, and nothing in Load catches it.
			RsGraph_SetProfile();
			comboBox_Profile.SelectedIndex = profile_num;

			// Setting Checked runs checkBox_Auto_CheckedChanged when the value changes. The timer
			// state set next is then set again by RsGraph_GetData from the registry.
			checkBox_Auto.Checked = auto;
			if ( checkBox_Auto.Checked ) {
				timer_60.Enabled = true;
			} else {
				timer_60.Enabled = false;
			}

			RsGraph_GetData();

			RsGraph_SetToolTip(RsTrackBar,"右へ移動させると表示させるグラフ個数が増えます");
			RsGraph_SetToolTip(RsChart,"現在のグラフは棒グラフで表示します");
			RsGraph_SetToolTip(RsDatePicker,"表示する過去の日付を設定します\n棒グラフで表示します");
			RsGraph_SetToolTip(RsUpdateBtn,"グラフを更新します");
			RsGraph_SetToolTip(RsSettingBtn,"グラフの設定を行います");
			RsGraph_SetToolTip(comboBox_Profile,"保存された組み合わせ設定で表示します");
			RsGraph_SetToolTip(checkBox_Auto,"自動更新をして表示します");
			RsGraph_SetToolTip(checkBox_Sync,"過去のグラフと時間の同期を取ります");
			fLoad = true;

		}

		private void RsGraph_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Keeps a 30-pixel margin at the left, top and right of the chart, and 90 pixels below it
		/// for two 30-pixel rows. With an 800 × 600 client area, the chart gets 30, 30, 740 × 510.
		/// RsLabel and RsDatePicker sit at y = 540, and RsLabelTime and RsTrackBar sit at y = 570,
		/// with the bar 620 wide from x = 150.
		/// </summary>
		private void RsGraph_Resize(object sender, System.EventArgs e)
		{
			System.Drawing.Size size;
			size = ClientSize;
			// These checks cover the controls RsGraph_Load creates, for a Resize raised before
			// Load has made them.
			if ( RsChart != null ) {
				RsChart.SetBounds(30, 30, size.Width - 60, size.Height - 90);
			}
			RsLabelTime.SetBounds(30, size.Height - 30, RsLabelTime.Width, RsLabelTime.Height);
			RsTrackBar.SetBounds(150, size.Height - 30, size.Width - 150 - 30, 30);
			RsLabel.SetBounds(30, size.Height - 60, RsLabel.Width, RsLabel.Height);
			if ( RsDatePicker != null ) {
				RsDatePicker.SetBounds(150, size.Height - 60, RsDatePicker.Width, RsDatePicker.Height);
			}
			if ( RsUpdateBtn != null ) {
				// The top row is laid out from the right: a 30-pixel margin, 100 pixels for
				// checkBox_Auto, a 10-pixel gap, then the update button. With a width of 800 and
				// 50-pixel buttons, the update button starts at x = 610 and the settings button at
				// x = 550.
				RsUpdateBtn.SetBounds(size.Width - 30 - 100 - 10 - RsUpdateBtn.Width, 5, RsUpdateBtn.Width, RsUpdateBtn.Height);
			}

			if ( RsSettingBtn != null ) {
				// Load creates RsUpdateBtn before RsSettingBtn, so its width can be read whenever
				// this branch runs.
				RsSettingBtn.SetBounds(size.Width - 30 - 100 - 10 - RsUpdateBtn.Width - 10 - RsSettingBtn.Width, 5, RsSettingBtn.Width, RsSettingBtn.Height);
			}

			// comboBox_Profile is centred horizontally, and textBox sits 10 pixels to its left.
			comboBox_Profile.SetBounds(size.Width / 2 - comboBox_Profile.Width / 2, 5, comboBox_Profile.Width, comboBox_Profile.Height);
			textBox.SetBounds(size.Width / 2 - comboBox_Profile.Width / 2 - 10 - textBox.Width, 10, textBox.Width, textBox.Height);

			if ( checkBox_Auto != null ) {
				checkBox_Auto.SetBounds(size.Width - 30 - 100, 5, checkBox_Auto.Width, checkBox_Auto.Height);
			}

			if ( checkBox_Sync != null ) {
				// Load creates RsDatePicker before checkBox_Sync, so the picker exists here. The
				// box goes 30 pixels to the right of it.
				checkBox_Sync.SetBounds(150 + RsDatePicker.Width + 30, size.Height - 60, checkBox_Sync.Width, checkBox_Sync.Height);
			}

		}

		/// <summary>
		/// Sets both X-axis views to wGraphCount × MyInterval units, computed in long before
		/// becoming double. For example, 30 × 60 gives a view 1800 units wide. It then records each
		/// current position as both current and old, so RsGraph_MouseClick sees no movement until
		/// the user scrolls, and reloads.
		/// </summary>
		private void RsGraph_Timer_60(object sender, System.EventArgs e)
		{
			if ( RsChart != null ) {
				if ( MyRsChartArea != null ) {
					AxisScaleView ViewX = MyRsChartArea.AxisX.ScaleView;
					ViewX.Size = (double )(wGraphCount * (long )MyInterval);
					AxisPos = ViewX.Position;
					OldAxisPos = AxisPos;
					ViewX = MyRsChartArea.AxisX2.ScaleView;
					ViewX.Size = (double )(wGraphCount * (long )MyInterval);
					AxisPos2 = ViewX.Position;
					OldAxisPos2 = AxisPos2;
				}
				RsGraph_GetData();
			}

		}

		/// <summary>
		/// Stores the picked date with hour and minute set to 0, then reloads. Only the primary
		/// axis size and AxisPos are refreshed, AxisPos2 is set to 0, and both old positions are
		/// left untouched.
		/// </summary>
		private void RsDatePicker_ValueChanged(object sender, System.EventArgs e)
		{
			if ( RsChart != null ) {
				if ( ! fChangeDateTime ) {
					wYear = (short )RsDatePicker.Value.Year;
					wMonth = (short )RsDatePicker.Value.Month;
					wDay = (short )RsDatePicker.Value.Day;
					wHour = 0;
					wMinute = 0;						
					string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
					RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
					regkey2.SetValue("RsGraphYear",wYear.ToString());
					regkey2.SetValue("RsGraphMonth",wMonth.ToString());
					regkey2.SetValue("RsGraphDay",wDay.ToString());
					regkey2.SetValue("RsGraphHour",wHour.ToString());
					regkey2.SetValue("RsGraphMinute",wMinute.ToString());
					regkey2.Close();
					if ( MyRsChartArea != null ) {
						AxisScaleView ViewX = MyRsChartArea.AxisX.ScaleView;
						ViewX.Size = (double )(wGraphCount * (long )MyInterval);
						AxisPos = ViewX.Position;
					}
					AxisPos2 = 0;
					RsGraph_GetData();
				
				}
			}
		}

		/// <summary>
		/// The count is saved on every change. While fMouse is set, nothing else happens.
		/// Otherwise, once a chart area exists, only the view widths and position snapshot change,
		/// as in RsGraph_Timer_60, with no reload. A reload runs only while MyRsChartArea is still
		/// null.
		/// </summary>
		private void RsTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			// The bar's range of 3 to 60 always fits in a short.
			wGraphCount = (short )RsTrackBar.Value;
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphCount",wGraphCount.ToString());
			regkey2.Close();
			if ( RsChart !=null ) {
				if ( ! fMouse ) {
					if ( MyRsChartArea != null ) {
						AxisScaleView ViewX = MyRsChartArea.AxisX.ScaleView;
						ViewX.Size = (double )(wGraphCount * (long )MyInterval);
						AxisPos = ViewX.Position;
						OldAxisPos = AxisPos;
						ViewX = MyRsChartArea.AxisX2.ScaleView;
						ViewX.Size = (double )(wGraphCount * (long )MyInterval);
						AxisPos2 = ViewX.Position;
						OldAxisPos2 = AxisPos2;
					} else {
						RsGraph_GetData();
					}
				}
			}
		}

		/// <summary>
		/// The flag makes RsTrackBar_ValueChanged only save the count. This handler never clears
		/// it.
		/// </summary>
		private void RsTrackBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			fMouse = true;
		}

		/// <summary>
		/// Each of the four item handlers checks only its own entry and stores its code (Amp 1,
		/// Volt 2, Power 4, WATT 8) as RsGraphItem. None of them starts a reload.
		/// </summary>
		private void ToolStripMenuItem_Volt_Click(object sender, System.EventArgs e)
		{
			wGraphItem = 2;
			ToolStripMenuItem_Amp.Checked = false;
			ToolStripMenuItem_Volt.Checked = true;
			ToolStripMenuItem_Power.Checked = false;
			ToolStripMenuItem_WATT.Checked = false;
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphItem",wGraphItem.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Amp_Click(object sender, System.EventArgs e)
		{
			wGraphItem = 1;
			ToolStripMenuItem_Amp.Checked = true;
			ToolStripMenuItem_Volt.Checked = false;
			ToolStripMenuItem_Power.Checked = false;
			ToolStripMenuItem_WATT.Checked = false;
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphItem",wGraphItem.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Power_Click(object sender, System.EventArgs e)
		{
			wGraphItem = 4;
			ToolStripMenuItem_Amp.Checked = false;
			ToolStripMenuItem_Volt.Checked = false;
			ToolStripMenuItem_Power.Checked = true;
			ToolStripMenuItem_WATT.Checked = false;
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphItem",wGraphItem.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_WATT_Click(object sender, System.EventArgs e)
		{
			wGraphItem = 8;
			ToolStripMenuItem_Amp.Checked = false;
			ToolStripMenuItem_Volt.Checked = false;
			ToolStripMenuItem_Power.Checked = false;
			ToolStripMenuItem_WATT.Checked = true;
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphItem",wGraphItem.ToString());
			regkey2.Close();
		}

		/// <summary>
		/// Each Concent handler toggles one bit in the byte of wGraphConcent chosen by SmaTapID.
		/// Entry n uses the mask 1 &lt;&lt; (n − 1), shifted left by 8 × SmaTapID. For example,
		/// with SmaTapID 2, Concent3 toggles 0x04 &lt;&lt; 16 = 0x00040000. The bit follows the
		/// entry's check state, and the whole mask is saved without a reload.
		/// </summary>
		private void ToolStripMenuItem_Concent1_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent1.Checked ) {
				ToolStripMenuItem_Concent1.Checked = false;
				wGraphConcent &= ~ ( 0x01u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent1.Checked = true;
				wGraphConcent |= ( 0x01u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Concent2_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent2.Checked ) {
				ToolStripMenuItem_Concent2.Checked = false;
				wGraphConcent &= ~ ( 0x02u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent2.Checked = true;
				wGraphConcent |= ( 0x02u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Concent3_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent3.Checked ) {
				ToolStripMenuItem_Concent3.Checked = false;
				wGraphConcent &= ~ ( 0x04u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent3.Checked = true;
				wGraphConcent |= ( 0x04u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Concent4_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent4.Checked ) {
				ToolStripMenuItem_Concent4.Checked = false;
				wGraphConcent &= ~ ( 0x08u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent4.Checked = true;
				wGraphConcent |= ( 0x08u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Concent5_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent5.Checked ) {
				ToolStripMenuItem_Concent5.Checked = false;
				wGraphConcent &= ~ ( 0x10u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent5.Checked = true;
				wGraphConcent |= ( 0x10u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Concent6_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent6.Checked ) {
				ToolStripMenuItem_Concent6.Checked = false;
				wGraphConcent &= ~ ( 0x20u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent6.Checked = true;
				wGraphConcent |= ( 0x20u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Concent7_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent7.Checked ) {
				ToolStripMenuItem_Concent7.Checked = false;
				wGraphConcent &= ~ ( 0x40u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent7.Checked = true;
				wGraphConcent |= ( 0x40u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		private void ToolStripMenuItem_Concent8_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Concent8.Checked ) {
				ToolStripMenuItem_Concent8.Checked = false;
				wGraphConcent &= ~ ( 0x80u << 8 * SmaTapID );
			} else {
				ToolStripMenuItem_Concent8.Checked = true;
				wGraphConcent |= ( 0x80u << 8 * SmaTapID );
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphConcent",wGraphConcent.ToString());
			regkey2.Close();
		}

		/// <summary>
		/// Checked stores 2 and cleared stores 1, the same mapping RsGraph_Load reads back.
		/// </summary>
		private void ToolStripMenuItem_Comp_Click(object sender, System.EventArgs e)
		{
			if ( ToolStripMenuItem_Comp.Checked ) {
				ToolStripMenuItem_Comp.Checked = false;
				wGraphComp = 1;
			} else {
				ToolStripMenuItem_Comp.Checked = true;
				wGraphComp = 2;
			}
			string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
			RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
			regkey2.SetValue("RsGraphComp",wGraphComp.ToString());
			regkey2.Close();
		}

		/// <summary>
		/// Records both axis views as in RsGraph_Timer_60, then reloads.
		/// </summary>
		private void ToolStripMenuItem_Show_Click(object sender, System.EventArgs e)
		{
			if ( MyRsChartArea != null ) {
				AxisScaleView ViewX = MyRsChartArea.AxisX.ScaleView;
				ViewX.Size = (double )(wGraphCount * (long )MyInterval);
				AxisPos = ViewX.Position;
				OldAxisPos = AxisPos;
				ViewX = MyRsChartArea.AxisX2.ScaleView;
				ViewX.Size = (double )(wGraphCount * (long )MyInterval);
				AxisPos2 = ViewX.Position;
				OldAxisPos2 = AxisPos2;
			}
			RsGraph_GetData();
		}

		private void ToolStripMenuItem_Auto_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Clearing AutoClose for every item except Show keeps the menu open, so several entries
		/// can be toggled in one visit. Choosing Show lets it close.
		/// </summary>
		private void contextMenuStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			contextMenuStrip.AutoClose = false;
			if ( e.ClickedItem == ToolStripMenuItem_Show ) {
				contextMenuStrip.AutoClose = true;
			}
		}

		/// <summary>
		/// With checkBox_Sync checked, a left click aligns the two X-axis views. The view that
		/// moved since the last snapshot leads, and the other keeps its whole-number part but takes
		/// the leader's fraction. For example, if AxisX moved to 12.25 while AxisX2 sits at 3.75,
		/// AxisX2 becomes 3 + 0.25 = 3.25. Both old positions are then updated. If neither view
		/// moved, nothing is repositioned.
		/// </summary>
		private void RsGraph_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left ) {
				if ( checkBox_Sync.Checked ) {
					AxisScaleView ViewX = MyRsChartArea.AxisX.ScaleView;
					ViewX.Size = (double )(wGraphCount * (long )MyInterval);
					AxisPos = ViewX.Position;
					if ( OldAxisPos != AxisPos ) {
						ViewX = MyRsChartArea.AxisX2.ScaleView;
						ViewX.Size = (double )(wGraphCount * (long )MyInterval);
						AxisPos2 = (int )(Math.Truncate(ViewX.Position)) + (AxisPos % 1);
						ViewX.Position = AxisPos2;
						OldAxisPos = AxisPos;
						OldAxisPos2 = AxisPos2;
					} else {
						ViewX = MyRsChartArea.AxisX2.ScaleView;
						ViewX.Size = (double )(wGraphCount * (long )MyInterval);
						AxisPos2 = ViewX.Position;
						if ( OldAxisPos2 != AxisPos2 ) {
							ViewX = MyRsChartArea.AxisX.ScaleView;
							ViewX.Size = (double )(wGraphCount * (long )MyInterval);
							AxisPos = (int )(Math.Truncate(ViewX.Position)) + (AxisPos2 % 1);
							ViewX.Position = AxisPos;
							OldAxisPos = AxisPos;
							OldAxisPos2 = AxisPos2;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same snapshot and reload as the Show menu item.
		/// </summary>
		private void RsUpdateBtn_Click(object sender, System.EventArgs e)
		{
			if ( MyRsChartArea != null ) {
				AxisScaleView ViewX = MyRsChartArea.AxisX.ScaleView;
				ViewX.Size = (double )(wGraphCount * (long )MyInterval);
				AxisPos = ViewX.Position;
				OldAxisPos = AxisPos;
				ViewX = MyRsChartArea.AxisX2.ScaleView;
				ViewX.Size = (double )(wGraphCount * (long )MyInterval);
				AxisPos2 = ViewX.Position;
				OldAxisPos2 = AxisPos2;
			}
			RsGraph_GetData();
		}

		/// <summary>
		/// Shows RsSelect modally for this SmaJointName and disposes it after it closes. Only on OK
		/// are the views recorded and the data reloaded. After that, the profile list is rebuilt
		/// and its selection is set from RsGraphProfile as read after the dialog closed.
		/// </summary>
		private void RsSettingBtn_Click(object sender, System.EventArgs e)
		{
			RsmainForm.TimerLabelShow(true);
			ushort profile_num;
			DialogResult dialogResult;
			RsSelect SelectForm = new RsSelect(RsmainForm);
			SelectForm.SmaJointName = SmaJointName;
			dialogResult = SelectForm.ShowDialog();
			SelectForm.Dispose();
			if ( dialogResult == DialogResult.OK ) {
				if ( MyRsChartArea != null ) {
					AxisScaleView ViewX = MyRsChartArea.AxisX.ScaleView;
					ViewX.Size = (double )(wGraphCount * (long )MyInterval);
					AxisPos = ViewX.Position;
					OldAxisPos = AxisPos;
					ViewX = MyRsChartArea.AxisX2.ScaleView;
					ViewX.Size = (double )(wGraphCount * (long )MyInterval);
					AxisPos2 = ViewX.Position;
					OldAxisPos2 = AxisPos2;
				}
				RsGraph_GetData();
				// プロファイル番号を取得
				string subKey2 = @"Software\SYRATIX Systems\SmartMultiTap" + @"\" + SmaJointName;
				RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey(subKey2);
				profile_num = Convert.ToUInt16(regkey2.GetValue("RsGraphProfile"));
				regkey2.Close();
				RsGraph_SetProfile();
				comboBox_Profile.SelectedIndex = profile_num;
			}
			RsmainForm.TimerLabelShow(false);
		}

		private void RsGraph_VisibleChanged(object sender, System.EventArgs e)
		{
		}
	}
}
