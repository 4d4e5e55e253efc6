/*
 * Draws a chart of outlet readings for one joint from settings kept under its per-user registry
 * key: the measure, the period kind (a day by hours, a week, a month or a year) and an optional
 * earlier period for comparison. After the period bounds are computed, each outlet slot found in
 * the registry sends one two-key storage query per bucket to the FIAP SOAP service. The earliest
 * and latest readings fill one series per outlet and period. wGraphCount is borrowed as the bucket
 * count and restored on return. A service failure shows a message, stops timer_60 and returns
 * early; otherwise transparent zero series per period finish each axis.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
	public partial class RsGraph : Form
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Every input comes from form fields and the
		/// registry, and every result lands in RsChart, label, the axis titles and the menu check
		/// marks. An early return leaves the chart as far as it was built.
		/// </summary>
		public void RsGraph_Get_1_4()
		{
			
			// s indexes the period (0 current, 1 comparison) in several loops. x is the registry
			// slot 1 to 8, w the outlet number read from that slot, and r the index of the next
			// series to fill. retry counts failed endpoint setups over the whole call.
			int o,p,q,r,s,retry=0;
			// u is the next free index into the query's two keys; it is reset to 0 for each
			// bucket.
			UInt16 u=0;
			// Data holds one value per bucket index for the series being filled; a fresh array is
			// made for each outlet and period.
			UInt32[] Data;
			// Title1 tracks the x value of the latest plotted bucket and is reset to the current
			// time for each series.
			DateTime Title1;
			int w,x;
			
			// CreateSubKey opens the key or creates an empty one, so a first run finds no values.
			// Convert.ToInt16 and the other Convert calls turn a missing (null) value into 0,
			// which the defaults below then replace.
			string MyKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser;
			Microsoft.Win32.RegistryKey subKey = regKey.CreateSubKey(MyKeyName);
			
			// These five fields hold the end time chosen for the comparison period. A year of 0
			// means none is stored, and the period loop then fills all five from the current time.
			wYear = Convert.ToInt16(subKey.GetValue("RsGraphYear"));
			wMonth = Convert.ToInt16(subKey.GetValue("RsGraphMonth"));
			wDay = Convert.ToInt16(subKey.GetValue("RsGraphDay"));
			wHour = Convert.ToInt16(subKey.GetValue("RsGraphHour"));
			wMinute = Convert.ToInt16(subKey.GetValue("RsGraphMinute"));
			wGraphItem = Convert.ToUInt16(subKey.GetValue("RsGraphItem"));
			wGraphConcent = Convert.ToUInt32(subKey.GetValue("RsGraphConcent"));
			subKey.Close();
			
			// An unset measure falls back to 0x04 (total energy in Wh) and an unset outlet mask to
			// 0x01010101, so wGraphItem is not 0 past this point.
			if(wGraphItem == 0) wGraphItem = 4;
			if(wGraphConcent == 0) wGraphConcent = 0x01010101;
			ToolStripMenuItem_Amp.Checked = false;
			ToolStripMenuItem_Volt.Checked = false;
			ToolStripMenuItem_Power.Checked = false;
			ToolStripMenuItem_WATT.Checked = false;
			// Only the four single-bit values check a menu item; a combined value such as 0x05
			// leaves all four unchecked. The query code below tests the bits one by one.
			if(wGraphItem == 0x01)
			{
				ToolStripMenuItem_Amp.Checked = true;
			}
			else if(wGraphItem == 0x02)
			{
				ToolStripMenuItem_Volt.Checked = true;
			}
			else if(wGraphItem == 0x04)
			{
				ToolStripMenuItem_Power.Checked = true;
			}
			else if(wGraphItem == 0x08)
			{
				ToolStripMenuItem_WATT.Checked = true;
			}
			
			// The same key is opened again for RsGraphComp, the number of periods to draw; 0 or
			// missing becomes 1, meaning the current period alone.
			MyKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
			regKey = Microsoft.Win32.Registry.CurrentUser;
			subKey = regKey.CreateSubKey(MyKeyName);
			wGraphComp = Convert.ToUInt16(subKey.GetValue("RsGraphComp"));
			if(wGraphComp == 0) wGraphComp = 1;
			subKey.Close();
			
			// With wGraphComp 1 the date picker and its label are hidden, and any other value
			// shows them. checkBox_Sync is hidden in both cases.
			if(wGraphComp == 1)
			{
				RsLabel.Hide();
				if (RsDatePicker != null)
				{
					RsDatePicker.Hide();
				}
				if (checkBox_Sync != null) checkBox_Sync.Hide();
			}
			else
			{
				RsLabel.Show();
				if(RsDatePicker != null)
				{
					RsDatePicker.Show();
				}
				if (checkBox_Sync != null) checkBox_Sync.Hide();
			}
			
			// The time label and the track bar are hidden on every call of this view.
			RsLabelTime.Hide();
			RsTrackBar.Hide();			
			
			s=0;
			// Without a chart control nothing is drawn. Clearing areas, series and titles lets
			// each call rebuild the chart from nothing, which the series indexing below relies on,
			// since r starts at 0.
			if (RsChart == null) return;
			if(RsChart.ChartAreas.Count > 0) RsChart.ChartAreas.Clear();
			if(RsChart.Series.Count > 0) RsChart.Series.Clear();
			if(RsChart.Titles.Count > 0) RsChart.Titles.Clear();
			if( wGraphItem == 0 ) return;
			
			// ChartAreaを作成して、ChartのChartAreasに追加する
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			// The area gets a fixed name and a Y axis starting at zero. Dashed gray major grids go
			// on the primary X axis (current period), the secondary X axis (comparison period) and
			// Y.
			chartArea1.Name = "RsChartArea";
			chartArea1.BackColor = Color.AntiqueWhite;
			chartArea1.AxisY.IsStartedFromZero = true;
			chartArea1.AxisX.MajorGrid.LineColor = Color.Gray;
			chartArea1.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
			chartArea1.AxisX2.MajorGrid.LineColor = Color.Gray;
			chartArea1.AxisX2.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
			chartArea1.AxisY.MajorGrid.LineColor = Color.Gray;
			chartArea1.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
			// MyRsChartArea keeps a reference to this area on the form after the method returns.
			MyRsChartArea = chartArea1;
			this.RsChart.ChartAreas.Add(chartArea1);
			// These lines run after the area's AntiqueWhite color was set, so the area ends with a
			// Thistle-to-white top-bottom gradient on a silver-to-white chart background.
			RsChart.BackGradientStyle = GradientStyle.TopBottom;
			RsChart.BackColor = Color.Silver;
			RsChart.BackSecondaryColor = Color.White;
			RsChart.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;
		     this.RsChart.ChartAreas[0].BackGradientStyle = GradientStyle.TopBottom;
		     this.RsChart.ChartAreas[0].BackColor=Color.Thistle;
		     this.RsChart.ChartAreas[0].BackSecondaryColor=Color.White;
		     
			//Graphを作成
			
			// Titleを作成して、ChartのTitlesに追加する
			System.Windows.Forms.DataVisualization.Charting.Title RsTitle = new System.Windows.Forms.DataVisualization.Charting.Title();
			RsTitle.Name = "RsTitle";
			// This prompt stays only when no registry slot holds an outlet. The bucket loop
			// replaces the text with the measure's name as soon as one outlet is queried.
			RsTitle.Text = "右上の設定ボタンからコンセントを選択してください";
			RsTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
			RsTitle.Font = new System.Drawing.Font("MS UI Gothic", 24, System.Drawing.FontStyle.Bold);
			RsTitle.ForeColor = Color.Navy;
			RsTitle.ShadowColor = Color.Gray;
			RsTitle.ShadowOffset = 2;
			this.RsChart.Titles.Add(RsTitle);
			
			s = 0;
			// wGraphCount is overwritten with the bucket count for the chosen kind (24, 7, 31 or
			// 12) and restored from wTemp at the end, or before an error return.
			Int16 wTemp = 0;
			// Kinds 1 to 4 are a day in hours, a week in days, a month in days and a year in
			// months. Both X axes get the same interval and label format, so comparison series
			// line up with current ones. Any other kind leaves wGraphCount as it is.
			if(wGraphKind == 1)
			{
				wTemp = wGraphCount;
				wGraphCount = 24;
				chartArea1.AxisX.Interval = 1;
			     	chartArea1.AxisX.IntervalType = DateTimeIntervalType.Hours;
			     	chartArea1.AxisX.LabelStyle.Format = "HH";
			     
			     	chartArea1.AxisX2.Interval = 1;
			     	chartArea1.AxisX2.IntervalType = DateTimeIntervalType.Hours;
			     	chartArea1.AxisX2.LabelStyle.Format = "HH";
			}
			else if(wGraphKind == 2)
			{
				wTemp = wGraphCount;
				wGraphCount = 7;
				chartArea1.AxisX.Interval = 1;
			     	chartArea1.AxisX.IntervalType = DateTimeIntervalType.Days;
			     	chartArea1.AxisX.LabelStyle.Format = "MM/dd";
			     
			     	chartArea1.AxisX2.Interval = 1;
			     	chartArea1.AxisX2.IntervalType = DateTimeIntervalType.Days;
			     	chartArea1.AxisX2.LabelStyle.Format = "MM/dd";
			}
			else if(wGraphKind == 3)
			{
				wTemp = wGraphCount;
				wGraphCount = 31;
				chartArea1.AxisX.Interval = 1;
			     	chartArea1.AxisX.IntervalType = DateTimeIntervalType.Days;
			     	chartArea1.AxisX.LabelStyle.Format = "dd";
			     
			     	chartArea1.AxisX2.Interval = 1;
			     	chartArea1.AxisX2.IntervalType = DateTimeIntervalType.Days;
			     	chartArea1.AxisX2.LabelStyle.Format = "dd";
			}
			else if(wGraphKind == 4)
			{
				wTemp = wGraphCount;
				wGraphCount = 12;
				chartArea1.AxisX.Interval = 1;
			     	chartArea1.AxisX.IntervalType = DateTimeIntervalType.Months;
			     	chartArea1.AxisX.LabelStyle.Format = "MM";
			     
			     	chartArea1.AxisX2.Interval = 1;
			     	chartArea1.AxisX2.IntervalType = DateTimeIntervalType.Months;
			     	chartArea1.AxisX2.LabelStyle.Format = "MM";
			}
			
			DateTime[] periodEnd, periodStart;
			periodEnd = new DateTime[2];
			periodStart = new DateTime[2];
			// periodEnd and periodStart hold two entries, so wGraphComp must be 1 or 2. Index 0 is the
			// current period and index 1 is the earlier comparison period.
			for(s=0; s<wGraphComp; s++)
			{
			     	// Each period starts from the current time. With no stored date, the stored
			     	// fields take the current time during the first pass, so a comparison period
			     	// is then built from that same moment.
			     	periodEnd[s] = DateTime.Now;
				if(wYear == 0)
				{
			     		wYear = (Int16)periodEnd[s].Year;
			     		wMonth = (Int16)periodEnd[s].Month;
			     		wDay = (Int16)periodEnd[s].Day;
			     		wHour = (Int16)periodEnd[s].Hour;
			     		wMinute = (Int16)periodEnd[s].Minute;
				}
				else
				{
					if(s == 1)
					{
						// The comparison period starts from the stored date and time. A string
						// that does not form a valid date makes DateTime.Parse throw, which is not
						// caught here. The fields are refreshed from the parsed value, then the
						// end moves wGraphCount-1 minutes later: 23 minutes in the hourly view, so
						// 14:25 becomes 14:48 on the same day.
						periodEnd[s] = DateTime.Parse(wYear.ToString() + "-" + wMonth.ToString() + "-" + wDay.ToString() + " " + wHour.ToString() + ":" + wMinute.ToString() + ":00");
			     			wYear = (Int16)periodEnd[s].Year;
			     			wMonth = (Int16)periodEnd[s].Month;
			     			wDay = (Int16)periodEnd[s].Day;
			     			wHour = (Int16)periodEnd[s].Hour;
			     			wMinute = (Int16)periodEnd[s].Minute;
			     			periodEnd[s] = periodEnd[s].AddMinutes(wGraphCount-1);
					}
				}
				fChangeDateTime = true;
				// fChangeDateTime is raised only while the picker value is being set from this
				// code, and it is cleared right after.
				// Set by value: Mono's DateTimePicker parses Text only in its display format.
				RsDatePicker.Value = new DateTime(wYear, wMonth, wDay, wHour, wMinute, 0);
				fChangeDateTime = false;
			     	// periodStart begins as a copy of the end, and each kind below derives both
			     	// bounds from that same reference time.
			     	periodStart[s] = periodEnd[s];
				if(wGraphKind == 1)
				{
			     		// Hourly view: periodEnd becomes the end of that day and periodStart its start. For
			     		// example, 14:25:10 gives 23:59:59 and 00:00:00 of the same date.
			     		periodEnd[s] = periodEnd[s].AddHours(23-periodEnd[s].Hour);
			     		periodEnd[s] = periodEnd[s].AddMinutes(59-periodEnd[s].Minute);
			     		// Fractions of a second from the current time are not cleared, but the
			     		// query strings format whole seconds only, so they drop out there.
			     		periodEnd[s] = periodEnd[s].AddSeconds(59-periodEnd[s].Second);
			     		var Offset = new TimeSpan(0,periodEnd[s].Hour,periodEnd[s].Minute,periodEnd[s].Second);
					periodStart[s] = periodEnd[s] - Offset;
				}
				else if(wGraphKind == 2)
				{
					// Weekly view: periodEnd moves forward to Saturday 23:59:59, and periodStart goes back
					// 6 days 23:59:59 to Sunday 00:00:00. A Wednesday the 10th gives Saturday the
					// 13th and Sunday the 7th.
					if(periodEnd[s].DayOfWeek == DayOfWeek.Sunday)	periodEnd[s] = periodEnd[s].AddDays(6);
			     		else if(periodEnd[s].DayOfWeek == DayOfWeek.Monday) periodEnd[s] = periodEnd[s].AddDays(5);
			     		else if(periodEnd[s].DayOfWeek == DayOfWeek.Tuesday) periodEnd[s] = periodEnd[s].AddDays(4);
			     		else if(periodEnd[s].DayOfWeek == DayOfWeek.Wednesday) periodEnd[s] = periodEnd[s].AddDays(3);
			     		else if(periodEnd[s].DayOfWeek == DayOfWeek.Thursday) periodEnd[s] = periodEnd[s].AddDays(2);
			     		else if(periodEnd[s].DayOfWeek == DayOfWeek.Friday) periodEnd[s] = periodEnd[s].AddDays(1);

			     		periodEnd[s] = periodEnd[s].AddHours(23-periodEnd[s].Hour);
			     		periodEnd[s] = periodEnd[s].AddMinutes(59-periodEnd[s].Minute);
			     		periodEnd[s] = periodEnd[s].AddSeconds(59-periodEnd[s].Second);
			     		var Offset = new TimeSpan(6,periodEnd[s].Hour,periodEnd[s].Minute,periodEnd[s].Second);
					periodStart[s] = periodEnd[s] - Offset;
				}
				else if(wGraphKind == 3)
				{
			     		// Monthly view: periodEnd steps forward at least one day, then on to the
			     		// next month's 1st, and one day back gives the month's last day.
			     		// periodStart goes back Day-1 days plus the time part. From the 10th of a
			     		// 30-day month this gives the 30th 23:59:59 and the 1st 00:00:00. On the
			     		// last day itself, the first step already lands on the 1st.
			     		periodEnd[s] = periodEnd[s].AddDays(1);
					while(periodEnd[s].Day != 1) periodEnd[s] = periodEnd[s].AddDays(1);
					periodEnd[s] = periodEnd[s].AddDays(-1);
			     		periodEnd[s] = periodEnd[s].AddHours(23-periodEnd[s].Hour);
			     		periodEnd[s] = periodEnd[s].AddMinutes(59-periodEnd[s].Minute);
			     		periodEnd[s] = periodEnd[s].AddSeconds(59-periodEnd[s].Second);
			     		var Offset = new TimeSpan(periodEnd[s].Day-1,periodEnd[s].Hour,periodEnd[s].Minute,periodEnd[s].Second);
					periodStart[s] = periodEnd[s] - Offset;
				}
				else if(wGraphKind == 4)
				{
			     		// Yearly view: periodEnd is walked forward to Dec 31 23:59:59, and periodStart is
			     		// walked back to Jan 1 00:00:00 of the same year.
			     		periodEnd[s] = periodEnd[s].AddDays(1);
					while((periodEnd[s].Month != 1)||(periodEnd[s].Day != 1)) periodEnd[s] = periodEnd[s].AddDays(1);
					periodEnd[s] = periodEnd[s].AddDays(-1);
			     		periodEnd[s] = periodEnd[s].AddHours(23-periodEnd[s].Hour);
			     		periodEnd[s] = periodEnd[s].AddMinutes(59-periodEnd[s].Minute);
			     		periodEnd[s] = periodEnd[s].AddSeconds(59-periodEnd[s].Second);
			     		// The offset has zero days, so periodStart sits at midnight of the year's
			     		// last day here, and the loop then walks it back one day at a time to its
			     		// first day.
			     		var Offset = new TimeSpan(0,periodEnd[s].Hour,periodEnd[s].Minute,periodEnd[s].Second);
					periodStart[s] = periodEnd[s] - Offset;
					while((periodStart[s].Month != 1)||(periodStart[s].Day != 1)) periodStart[s] = periodStart[s].AddDays(-1);
				}
			}
			
			// The X, X2 and Y titles share one bold 12-point font, built from the X title's
			// current font name and style.
			System.Drawing.FontStyle NewStyle = (chartArea1.AxisX.TitleFont.Style | System.Drawing.FontStyle.Bold);
			Font NewFont = new Font(chartArea1.AxisX.TitleFont.Name, 12, NewStyle);
			chartArea1.AxisX.TitleFont = NewFont;
			chartArea1.AxisX2.TitleFont = NewFont;
			chartArea1.AxisY.TitleFont = NewFont;
			chartArea1.AxisY.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
			// The first reading of each period replaces these titles with text that adds the
			// period's start date.
			chartArea1.AxisX.Title = "現在時間";
			chartArea1.AxisX2.Title = "過去時間";
			
			// Each bucket of kinds 1 to 4 reassigns both bounds before its query is built.
			DateTime bucketEnd = new DateTime(periodStart[0].Year, periodStart[0].Month,periodStart[0].Day,0,0,0);
			DateTime bucketStart = new DateTime(periodStart[0].Year, periodStart[0].Month,periodStart[0].Day,23,59,59);
			Int32 RsGraphCount;
			// r starts at the first series index. uCount counts configured outlets and picks each
			// outlet's color.
			r=0;
			s=0;
			UInt32 uCount = 0;

#region '31日x12月分モノ'
			DateTime[] bucketTimes;
			// bucketTimes maps a bucket index to its x value. The first series (r == 0) fills it from
			// its own readings, and later series replace their times with these entries. This puts
			// every series on the same x positions.
			bucketTimes = new DateTime[60];
			if(r == 0)
			{
				DateTime Title_this = System.DateTime.Now;
				
				// Hourly: index i is today at hour i with the current minute and second, so at
				// 14:25 index 0 is 00:25 and index 23 is 23:25. The weekly view does not use this
				// table.
				if(wGraphKind == 1)
				{
					Int32 wHourNow = Title_this.Hour;
					for(Int32 w1 = 0; w1 < wGraphCount; w1++)
					{
						bucketTimes[w1] = Title_this.AddHours(w1-wHourNow);
					}
				}
				else if(wGraphKind == 3)
				{
					// Monthly: index i is day i+1 of this month at the current time. In a shorter
					// month the last indexes run into the next month, so in a 30-day month index
					// 30 is the next month's 1st.
					Int32 wDayNow = (Title_this.Day-1);
					for(Int32 w1 = 0; w1 < 31; w1++)
					{
						bucketTimes[w1] = Title_this.AddDays(w1-wDayNow);
					}
				}
				else if(wGraphKind == 4)
				{
					// Yearly: index i is month i+1 on today's day number. AddMonths clamps that
					// day to the month's length, so the 31st gives the last day of a 30-day month.
					Int32 wMonthNow = (Title_this.Month-1);
					for(Int32 w1 = 0; w1 < 12; w1++)
					{
						bucketTimes[w1] = Title_this.AddMonths(w1-wMonthNow);
					}
				}
			}
#endregion
			
			// Registry values named "1" to "8" describe the outlet slots, and a missing or zero
			// value skips the slot. The low byte is the outlet number w and the next byte the tap
			// ID, so 0x0203 gives outlet 3 on tap 2. The slot number x, not w, picks the display
			// name below.
			for(x=1;x<=8;x++)
			{
				subKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(MyKeyName);
				string st = String.Format("{0}",x);
				UInt32 concentData = Convert.ToUInt32(subKey.GetValue(st));
				subKey.Close();
				if(concentData != 0)
				{
					w = (int)concentData & 0x00ff;
					SmaTapID = (int)(concentData>>8) & 0x00ff;
					
					if(w == 1) ToolStripMenuItem_Concent1.Checked = false;
					if(w == 2) ToolStripMenuItem_Concent2.Checked = false;
					if(w == 3) ToolStripMenuItem_Concent3.Checked = false;
					if(w == 4) ToolStripMenuItem_Concent4.Checked = false;
					if(w == 5) ToolStripMenuItem_Concent5.Checked = false;
					if(w == 6) ToolStripMenuItem_Concent6.Checked = false;
					if(w == 7) ToolStripMenuItem_Concent7.Checked = false;
					if(w == 8) ToolStripMenuItem_Concent8.Checked = false;
					
					// Each configured outlet checks its menu item; items of unconfigured outlets
					// keep whatever state they had.
					if(w == 1) ToolStripMenuItem_Concent1.Checked = true;
					if(w == 2) ToolStripMenuItem_Concent2.Checked = true;
					if(w == 3) ToolStripMenuItem_Concent3.Checked = true;
					if(w == 4) ToolStripMenuItem_Concent4.Checked = true;
					if(w == 5) ToolStripMenuItem_Concent5.Checked = true;
					if(w == 6) ToolStripMenuItem_Concent6.Checked = true;
					if(w == 7) ToolStripMenuItem_Concent7.Checked = true;
					if(w == 8) ToolStripMenuItem_Concent8.Checked = true;
					// uCount numbers the configured outlets 1, 2, 3 and so on in slot order, and
					// the number picks the series color below.
					uCount++;
					
					// fNextTap ends this outlet early when the service answers with an error
					// header.
					bool fNextTap = false;
					for(s=0; s<wGraphComp; s++)
					{
						// RsGraphCount counts the points handled for this outlet and period; 0
						// means its series has not been added yet.
						RsGraphCount = 0;
					
						// One query object is reused for every bucket of this outlet and period:
						// each bucket overwrites its two keys and sends it again under the same
						// id. The two-element key array holds one measure's pair, so wGraphItem
						// must have a single bit set; a second bit would index key[2] and throw.
						query OneQuery = new query();
						OneQuery.id = Guid.NewGuid().ToString();
						OneQuery.type = queryType.storage;
						OneQuery.key = new key[2];
						
						// A zero entry marks a bucket with no reading yet. The first value for a
						// bucket takes the zero branch below, and the next value the other branch.
						Data = new UInt32[60];
						for(p=0; p<60; p++)
						{
							Data[p] = 0;
						}
						string str,str2;
						Title1 = System.DateTime.Now;
						// Buckets run over wGraphCount indexes from periodStart: hours for kind 1,
						// days for kinds 2 and 3, months for kind 4. Each bucket covers
						// bucketStart up to bucketEnd.
						for(p=0; p<wGraphCount; p++)
						{
							if(wGraphKind == 1)
							{
								bucketStart = periodStart[s].AddHours(1*p);
								bucketEnd = bucketStart.AddHours(1);
							}
							else if(wGraphKind == 2)
							{
								bucketStart = periodStart[s].AddDays(1*p);
								bucketEnd = bucketStart.AddDays(1);
							}
							else if(wGraphKind == 3)
							{
								bucketStart = periodStart[s].AddDays(1*p);
								// A month shorter than 31 days ends at its last day: the next
								// month's days would fall on its first day indexes.
								if(bucketStart.Month != periodStart[s].Month) break;
								bucketEnd = bucketStart.AddDays(1);
							}
							else if(wGraphKind == 4)
							{
								bucketStart = periodStart[s].AddMonths(1*p);
								bucketEnd = bucketStart.AddMonths(1);
							}

							// Each measure bit adds a pair of keys on the same point. Select
							// minimum on time asks for the earliest reading in the range, and
							// select maximum asks for the latest. The axis title and chart title
							// name the measure being queried.
							u=0;
							if((wGraphItem & 0x01)==0x01)
							{
								chartArea1.AxisY.Title="A";
								RsTitle.Text="電流";
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.minimum;
								OneQuery.key[u].selectSpecified = true;
								// Timestamps are written as local time with the literal "+09:00"
								// offset text. The space is then replaced by 'T' to give the ISO
								// 8601 form, so a bucket starting at 14:00 yields a string ending
								// "T14:00:00+09:00". The plain assignments just before are
								// overwritten by these.
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lt   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lt = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								// The point id joins a fixed prefix, or MyPrefixAdrs when fStorage
								// is set, with the tap ID, the outlet number w and a measure
								// suffix, here CURRENT.
								if(fStorage == false) OneQuery.key[u].id   = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/CURRENT";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/CURRENT";
								u++;
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.maximum;
								OneQuery.key[u].selectSpecified = true;
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lt   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lt = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								if(fStorage == false) OneQuery.key[u].id   = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/CURRENT";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/CURRENT";
								u++;
							}
							if((wGraphItem & 0x02)==0x02)
							{
								// Voltage uses the same pair of keys against the VOLTE point.
								chartArea1.AxisY.Title="V";
								RsTitle.Text="電圧";
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.minimum;
								OneQuery.key[u].selectSpecified = true;
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lt   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lt = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								if(fStorage == false) OneQuery.key[u].id  = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/VOLTE";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/VOLTE";
								u++;
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.maximum;
								OneQuery.key[u].selectSpecified = true;
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lt   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lt = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								if(fStorage == false) OneQuery.key[u].id  = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/VOLTE";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/VOLTE";
								u++;
							}
							if((wGraphItem & 0x04)==0x04)
							{
								// Total energy reads the POWER point; its latest reading in the
								// bucket becomes the plotted value.
								chartArea1.AxisY.Title="Wh";
								RsTitle.Text="総電力量";
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.minimum;
								OneQuery.key[u].selectSpecified = true;
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lt   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lt = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								if(fStorage == false) OneQuery.key[u].id  = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/POWER";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/POWER";
								u++;
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.maximum;
								OneQuery.key[u].selectSpecified = true;
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lt   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lt = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								if(fStorage == false) OneQuery.key[u].id  = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/POWER";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/POWER";
								u++;
							}
							if((wGraphItem & 0x08)==0x08)
							{
								// Consumption in W reads the same POWER point as 0x04 but plots
								// the rise between the earliest and latest readings. Its maximum
								// key ends with lteq, so a reading exactly at bucketEnd is
								// included.
								chartArea1.AxisY.Title="W";
								RsTitle.Text="消費電力";
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.minimum;
								OneQuery.key[u].selectSpecified = true;
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lt   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lt = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								if(fStorage == false) OneQuery.key[u].id  = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/POWER";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/POWER";
								u++;
								OneQuery.key[u] = new key();
								OneQuery.key[u].attrName = attrNameType.time;
								OneQuery.key[u].select = selectType.maximum;
								OneQuery.key[u].selectSpecified = true;
								OneQuery.key[u].gteq = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								OneQuery.key[u].lteq   = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str = bucketEnd.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].lteq = str2;
								str = bucketStart.ToString("yyyy-MM-dd HH:mm:ss+09:00");
								str2 = str.Replace(' ', 'T');
								OneQuery.key[u].gteq = str2;
								if(fStorage == false) OneQuery.key[u].id  = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + (SmaTapID).ToString() + "/Outlet/" + (w).ToString()+ "/POWER";
								else OneQuery.key[u].id = MyPrefixAdrs + "Tap/" + (SmaTapID).ToString()+ "/Outlet/" + (w).ToString() + "/POWER";
								u++;
							}
							// A new client is made for every bucket. The finally block aborts it
							// after the call, also on the error paths that return.
							FIAPServiceSoapClient OneClient = new FIAPServiceSoapClient();
							// Building the endpoint address is tried up to three times. retry is never
							// reset during the call, so failures add up across all outlets and
							// buckets.
							while(true)
							{
								try
								{
									// The endpoint follows the same fStorage flag as the key ids,
									// choosing the joint address or the storage address. A
									// malformed address throws UriFormatException.
									if(fStorage == false) OneClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(MySmaJointAdrs);
									else OneClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(MyStorageAdrs);
									break;
								}
								catch(UriFormatException error)
								{
									retry++;
									if(retry < 3) continue;
									else
									{
										// On the third failure (retry reaching 3), the graph
										// form's timer is stopped, the label says the joint cannot
										// be reached, and wGraphCount is restored before
										// returning.
										if(RsmainForm.fRsGraph != null) RsmainForm.fRsGraph.timer_60.Enabled = false;
										label.Text = error.Message;
										label.Text = "SmaJointにアクセスできません";
										wGraphCount = wTemp;
										return;
									}
								}
							}
							// The query travels in the transport header. query(ref) replaces
							// OneTransport with the response, whose header and body are read
							// below.
							transport OneTransport = new transport();
							OneTransport.header = new header();
							OneTransport.header.query = OneQuery;
							// Each failure below stops timer_60 on the graph form, shows a
							// message, restores wGraphCount and returns, leaving the series built
							// so far. EndpointNotFoundException and ProtocolException derive from
							// CommunicationException, so the general CommunicationException
							// handler has to come after them.
							try
							{
								OneClient.query(ref OneTransport);
							}
							catch(System.ServiceModel.EndpointNotFoundException error)
							{
								if(RsmainForm.fRsGraph != null) RsmainForm.fRsGraph.timer_60.Enabled = false;
								label.Text = error.Message;
								if(fStorage == false) label.Text = "IPアドレスが異なります";
								else label.Text = "Storage IPアドレスが異なります";
								wGraphCount = wTemp;
								return;
							}
							catch(System.ServiceModel.ProtocolException error)
							{
								if(RsmainForm.fRsGraph != null) RsmainForm.fRsGraph.timer_60.Enabled = false;
								label.Text = error.Message;
								wGraphCount = wTemp;
								return;
							}
							catch(System.TimeoutException error)
							{
								if(RsmainForm.fRsGraph != null) RsmainForm.fRsGraph.timer_60.Enabled = false;
								label.Text = error.Message;
								label.Text = "タイムアウトエラー";
								wGraphCount = wTemp;
								return;
							}
							catch(System.ServiceModel.CommunicationException)
							{
								if(RsmainForm.fRsGraph != null) RsmainForm.fRsGraph.timer_60.Enabled = false;
								// Any other communication failure is reported as too much data in
								// one request, asking for a shorter time axis.
								label.Text = "一度に取得するデータが多すぎます。時間軸を減らしてください。";
								wGraphCount = wTemp;
								return;
							}
							finally
							{
								OneClient.Abort();
							}
							if(OneTransport != null)
							{
								header OneHeader = OneTransport.header;
								body OneBody = OneTransport.body;
								
								if(OneHeader != null)
								{
									        // An error header on slots 1 to 7 sets fNextTap and
									        // leaves the bucket loop, so the rest of this outlet
									        // is skipped, its comparison period included. On slot
									        // 8, x is raised past 8 instead and the body is still
									        // read, after which the outlet loop ends.
									        if(OneHeader.error != null)
									        {
									        	if(x < 8)
									        	{
									        		fNextTap = true;
									        		break;
									        	}
									        	x++;
									        }
								}
								
								if(OneBody != null)
								{
									pointSet[] pointSet = OneBody.pointSet;
									point[] onePoint = OneBody.point;
									
									for(o = 0; (pointSet != null)&&(o < pointSet.Length); o++)
									{
									}
									
									// Each point in the response is handled with its values. o is
									// the point's position, and o == 1 marks the second one.
									for(o = 0; (onePoint != null)&&(o < onePoint.Length); o++)
									{
										value[] one_values = onePoint[o].value;
										// label.Text briefly holds the series name: the slot
										// number and the MyName entry, for example "03 : " plus
										// the third name. The comparison period adds "(過去)".
										if(s==0)
										{
											if(wGraphKind == 1)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1];
											}
											else if(wGraphKind == 2)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1];
											}
											else if(wGraphKind == 3)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1];
											}
											else if(wGraphKind == 4)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1];
											}
										}
										else if(s==1)
										{
											if(wGraphKind == 1)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1] + "(過去)";
											}
											else if(wGraphKind == 2)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1] + "(過去)";
											}
											else if(wGraphKind == 3)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1] + "(過去)";
											}
											else if(wGraphKind == 4)
											{
												label.Text = string.Format("{0:d2} : ",x)+MyName[x-1] + "(過去)";
											}
										}
										// A series is added on the first point of each
										// outlet/period pair only. r is the count of series before
										// it, so it is the index used to fetch the series back.
										if(RsGraphCount == 0)
										{
											RsChart.Series.Add(label.Text);
										}
										
										System.Windows.Forms.DataVisualization.Charting.Series updatedSeries = RsChart.Series[r];
										updatedSeries.Name = label.Text;
										// The current period plots against the primary X axis and
										// the comparison period against the secondary one.
										if(s == 0)
										{
										     updatedSeries.XAxisType =  System.Windows.Forms.DataVisualization.Charting.AxisType.Primary;
										}
										else
										{
										     updatedSeries.XAxisType =  System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;
										}
										// Three chains set the chart type, and each later one
										// overrides the earlier, so the last one alone decides.
										// With wGraphCount at most 31 for kinds 1 to 4, voltage
										// draws as Column and every other measure as
										// StackedColumn, whatever wGraphType and the period are.
										if(wGraphType[s] == 1)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
										}
										else if(wGraphType[s] == 2)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar;
										}
										else if(wGraphType[s] == 3)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
										}
										else if(wGraphType[s] == 4)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
										}
										else if(wGraphType[s] == 5)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Doughnut;
										}
										else if(wGraphType[s] == 6)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn;
										}
										else
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
										}
										if(s == 0)
										{
											if((wGraphItem & 0x02)==0x02)
											{
												updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
											}
											else
											{
												updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn;
											}
										}
										else if(s == 1)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
										}
										if(wGraphCount > 60)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
										}
										else if((wGraphItem & 0x02)==0x02)
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
										}
										else
										{
											updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn;
										}
										// The outlet's order picks the hue: red, green, blue,
										// yellow, cyan, magenta, black, white. Alpha is 255 for
										// the current period and 128 for the comparison, so the
										// second outlet's comparison series is ARGB(128, 0, 255,
										// 0).
										if(uCount == 1)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0xff, 0x00, 0x00);
										}
										else if(uCount == 2)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0x00, 0xff, 0x00);
										}
										else if(uCount == 3)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0x00, 0x00, 0xff);
										}
										else if(uCount == 4)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0xff, 0xff, 0x00);
										}
										else if(uCount == 5)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0x00, 0xff, 0xff);
										}
										else if(uCount == 6)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0xff, 0x00, 0xff);
										}
										else if(uCount == 7)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0x00, 0x00, 0x00);
										}
										else if(uCount == 8)
										{
											updatedSeries.Color = Color.FromArgb(255 - s*127, 0xff, 0xff, 0xff);
										}
										// As with the type, the later assignments decide: every
										// series ends with a black border of width 1 for these
										// counts. The comparison series also gets a 25 percent
										// hatch.
										updatedSeries.BorderDashStyle = ChartDashStyle.Solid;
										if(wGraphType[s] == 3)
										{
											if(s == 0)
											{
												updatedSeries.BorderWidth = 2;
											}
											else
											{
												updatedSeries.BorderWidth = 2;
											}
										}
										else
										{
											if(s == 0)
											{
												updatedSeries.BorderWidth = 4;
											}
											else
											{
												updatedSeries.BorderWidth = 4;
											}
										}
										if(s == 0)
										{
											updatedSeries.BorderColor = Color.Black;
											updatedSeries.BorderWidth = 1;
										}
										else if(s == 1)
										{
											updatedSeries.BorderColor = Color.Black;
											updatedSeries.BorderWidth = 1;
											updatedSeries.BackHatchStyle = ChartHatchStyle.Percent25;
										}
										if(wGraphCount > 60)
										{
											updatedSeries.BorderWidth = 1;
											if(s == 0)
											{
												updatedSeries.MarkerStyle = MarkerStyle.Circle;
											}
											else
											{
												updatedSeries.MarkerStyle = MarkerStyle.Triangle;
											}
										}
										// These custom properties are read only by chart types
										// that use them. The open/close ones apply to stock and
										// candlestick charts, PointWidth 0.5 makes columns half
										// the slot width, and the current period's columns are
										// drawn as cylinders.
										updatedSeries["PriceDownColor"] = "Blue";
										updatedSeries["PriceUpColor"] = "White";
										updatedSeries["OpenCloseStyle"] = "Candlestick";
										updatedSeries["ShowOpenClose"] = "Both";
										updatedSeries["PointWidth"] = "0.5";
										if(s == 0)
										{
											updatedSeries["DrawingStyle"] = "Cylinder";
										}
										
										// #SERIESNAME and #VALY are chart keywords, replaced in
										// the tooltip by the series name and the point's Y value.
										updatedSeries.ToolTip = "#SERIESNAME\n#VALY";
										RsGraphCount++;
										
										// Each value is parsed as an unsigned integer. Text that
										// is not one, such as a negative or decimal number, makes
										// UInt32.Parse throw, which nothing here catches.
										for(q=0; (one_values != null)&&(q < one_values.Length); q++)
										{
											DateTime time = one_values[q].time;
											string valueStr = one_values[q].Value;
											UInt32 DataA = UInt32.Parse(valueStr);
											// For the energy measures (0x04 and 0x08), the raw
											// value is raised by stored offsets from the main
											// form. It adds the stop data of every stop time
											// earlier than the reading, and every over data entry
											// timed at or before it. valueStr then carries the
											// raised value.
											if(((wGraphItem & 0x08)==0x08)||((wGraphItem & 0x04)==0x04))
											{
												// StopTime is read from index 1 on. In StopData,
												// each stop entry i has a block of
												// TapCountMax*ConcentCountMax values. Inside that
												// block, tap SmaTapID has ConcentCountMax slots, and
												// outlet w takes slot w-1.
												for(int i=1; i<=RsmainForm.StopData.Count/JointCountMax; i++)
												{
													string StopTime = (string)RsmainForm.StopTime[i];
													DateTime SwitchTime = DateTime.Parse(StopTime);
													if(SwitchTime < time)
													{
														string StopData = (string)RsmainForm.StopData[((i-1)*TapCountMax*ConcentCountMax)+(SmaTapID*ConcentCountMax)+w-1];
														UInt32 DataB = UInt32.Parse(StopData);
														DataA+=DataB;
													}
												}
												// OverTime and OverData hold one list per tap and
												// outlet, found at SmaTapID*ConcentCountMax+w-1,
												// with times and values at matching positions.
												for(int p2=0; p2<RsmainForm.OverTime[(SmaTapID*ConcentCountMax)+w-1].Count; p2++)
												{
													string OverTime = (string)RsmainForm.OverTime[(SmaTapID*ConcentCountMax)+w-1][p2];
													DateTime time3 = DateTime.Parse(OverTime);
													if(time3 <= time)
													{
														string OverData = (string)RsmainForm.OverData[(SmaTapID*ConcentCountMax)+w-1][p2];
														UInt32 DataB = UInt32.Parse(OverData);
														DataA+=DataB;
													}
												}
												valueStr = DataA.ToString();
											}
											// For consumption, the second point's time moves back
											// one second unless it equals Title1. Because the
											// maximum key includes bucketEnd, a reading at
											// 15:00:00 in the 14:00 bucket becomes 14:59:59 and
											// keeps hour index 14.
											if(((wGraphItem & 0x08)==0x08)&&(o==1)&&(Title1 != time))
											{
												time = time.AddSeconds(-1);
											}
											if(wGraphKind == 1)
											{
												// Hourly: the reading is cut to its whole hour, and
												// that hour is the bucket index ii1. A time of year
												// 1 is the default DateTime and does not replace the
												// shared table.
												Int32 ii1 = 0;
												if(s==0)
												{
													chartArea1.AxisX.Title = "現在時間( " + periodStart[s].Year + "/" + periodStart[s].Month + "/" + periodStart[s].Day + " )";
												}
												else if(s==1)
												{
													chartArea1.AxisX2.Title = "過去時間( " + periodStart[s].Year + "/" + periodStart[s].Month + "/" + periodStart[s].Day + " )";
												}
												time = time.AddMinutes(-time.Minute);
												time = time.AddSeconds(-time.Second);
												ii1 = time.Hour;
												if(r==0)
												{
													if(time.Year != 1)
													{
														for(int q2 = 0; q2 < wGraphCount; q2++)
														{
															bucketTimes[q2] = time.AddHours(q2-ii1);
														}
													}
												}
												else
												{
													// A later series takes the shared time for its hour,
													// unless that entry still holds the default.
													if(bucketTimes[ii1].Year != 1) time = bucketTimes[ii1];
												}
												// First value for this hour: it is stored, plus 1
												// for consumption, so a reading of 0 still marks the
												// bucket as filled. The point is placed at the hour
												// plus 30 minutes, in the middle of the hour's
												// column.
												if(Data[ii1] == 0)
												{
													Data[ii1] = UInt32.Parse(valueStr);
													if((wGraphItem & 0x08)==0x08)
													{
														Data[ii1]++;
													}
													Title1 = time.AddSeconds(-time.Second);
													// RemoveAt throws when the series has no point at
													// ii1 yet. The catch then pads the missing indexes
													// with zero points before inserting. If the series
													// holds 2 points and the reading is for hour 5,
													// indexes 2 to 4 get zeros at their hour plus 30
													// minutes, and hour 5 gets its value.
													try
													{
														// Stored values are shown divided by 1000, so 1500
														// plots as 1.5.
														double dt = (double)Data[ii1]/(double)(1000);
														updatedSeries.Points.RemoveAt(ii1);
														updatedSeries.Points.InsertXY(ii1, Title1.AddMinutes(30), dt.ToString());
													}
													catch
													{
														for(int ii3 = updatedSeries.Points.Count; ii3 < ii1; ii3++)
														{
															DateTime time1 = Title1.AddHours(-Title1.Hour+ii3);
															updatedSeries.Points.InsertXY(ii3, time1.AddMinutes(30), "0");
														}
														double dt = (double)Data[ii1]/(double)(1000);
														updatedSeries.Points.InsertXY(ii1, Title1.AddMinutes(30), dt.ToString());
													}
												}
												else
												{
													// Second value for this hour. For consumption, the
													// added 1 is taken back, and the plotted value is
													// the rise from the first reading to this one; if
													// this one is lower, it is plotted as it is. With
													// 120000 then 150000 the bucket plots 30000, shown
													// as 30. Other measures plot the latest value.
													if((wGraphItem & 0x08)==0x08)
													{
														Data[ii1]--;
														if(UInt32.Parse(valueStr) >= Data[ii1])
														{
															Data[ii1] = UInt32.Parse(valueStr)-Data[ii1];
														}
														else
														{
															Data[ii1] = UInt32.Parse(valueStr);
														}
													}
													else
													{
														Data[ii1] = UInt32.Parse(valueStr);
													}
													try
													{
														double dt = (double)Data[ii1]/(double)(1000);
														updatedSeries.Points.RemoveAt(ii1);
														updatedSeries.Points.InsertXY(ii1, Title1.AddMinutes(30), dt.ToString());
													}
													catch
													{
														for(int ii3 = updatedSeries.Points.Count; ii3 < ii1; ii3++)
														{
															DateTime time1 = Title1.AddHours(-Title1.Hour+ii3);
															updatedSeries.Points.InsertXY(ii3, time1.AddMinutes(30), "0");
														}
														double dt = (double)Data[ii1]/(double)(1000);
														updatedSeries.Points.InsertXY(ii1, Title1.AddMinutes(30), dt.ToString());
													}
													// The entry then keeps this reading's raw value, and
													// Title1 advances when this reading is later.
													Data[ii1] = UInt32.Parse(valueStr);
													if(Title1 < time)
													{
														Title1 = time.AddSeconds(-time.Second);
													}
												}
												// label.Text is cleared after every value and set to
												// the joint name once the point loop ends.
												label.Text = "";
											}
											else if(wGraphKind == 2)
											{
												// Weekly: the reading is cut to midnight, and its
												// weekday is the bucket index, Sunday 0 to Saturday
												// 6. The x value is the DayOfWeek enum name, not a
												// time, so weekly series use text categories.
												string strWeek = "-";
												string strWeek1 = "-";
												Int32 tt2 = 0;
												Int32 tt1 = 0;
												if(s==0)
												{
													chartArea1.AxisX.Title = "現在週( " + periodStart[s].Year + "/" + periodStart[s].Month + "/" + periodStart[s].Day + " - )";
												}
												else if(s==1)
												{
													chartArea1.AxisX2.Title = "過去週( " + periodStart[s].Year + "/" + periodStart[s].Month + "/" + periodStart[s].Day + " - )";
												}
												time = time.AddHours(-time.Hour);
												time = time.AddMinutes(-time.Minute);
												time = time.AddSeconds(-time.Second);
												strWeek = DayOfWeek.Sunday.ToString();
												if(time.DayOfWeek == DayOfWeek.Sunday)
												{
													tt2 = 0;
													strWeek = DayOfWeek.Sunday.ToString();
												}
										     		else if(time.DayOfWeek == DayOfWeek.Monday)
										     		{
										     			tt2 = 1;
										     			strWeek = DayOfWeek.Monday.ToString();
										     		}
										     		else if(time.DayOfWeek == DayOfWeek.Tuesday)
										     		{
										     			tt2 = 2;
										     			strWeek = DayOfWeek.Tuesday.ToString();
										     		}
										     		else if(time.DayOfWeek == DayOfWeek.Wednesday)
										     		{
										     			tt2 = 3;
										     			strWeek = DayOfWeek.Wednesday.ToString();
										     		}
										     		else if(time.DayOfWeek == DayOfWeek.Thursday)
										     		{
										     			tt2 = 4;
										     			strWeek = DayOfWeek.Thursday.ToString();
										     		}
										     		else if(time.DayOfWeek == DayOfWeek.Friday)
										     		{
										     			tt2 = 5;
										     			strWeek = DayOfWeek.Friday.ToString();
										     		}
										     		else if(time.DayOfWeek == DayOfWeek.Saturday)
										     		{
										     			tt2 = 6;
										     			strWeek = DayOfWeek.Saturday.ToString();
										     		}
												// Same first- and second-value handling as the
												// hourly view, with the weekday name as the x value.
												if(Data[tt2] == 0)
												{
													Data[tt2] = UInt32.Parse(valueStr);
													if((wGraphItem & 0x08)==0x08)
													{
														Data[tt2]++;
													}
													Title1 = time.AddSeconds(-time.Second);
													try
													{
														double dt = (double)Data[tt2]/(double)(1000);
														updatedSeries.Points.RemoveAt(tt2);
														updatedSeries.Points.InsertXY(tt2, strWeek, dt.ToString());
													}
													catch
													{
														// Padding names each missing index by stepping from
														// Title1: index ii3 takes the weekday of Title1
														// moved by ii3 - tt2 days.
														for(int ii3 = updatedSeries.Points.Count; ii3 < tt2; ii3++)
														{
															DateTime time1 = Title1.AddDays(-tt2+ii3);
															if(time1.DayOfWeek == DayOfWeek.Sunday)
															{
																tt1 = 0;
																strWeek1 = DayOfWeek.Sunday.ToString();
															}
													     		else if(time1.DayOfWeek == DayOfWeek.Monday)
													     		{
													     			tt1 = 1;
													     			strWeek1 = DayOfWeek.Monday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Tuesday)
													     		{
													     			tt1 = 2;
													     			strWeek1 = DayOfWeek.Tuesday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Wednesday)
													     		{
													     			tt1 = 3;
													     			strWeek1 = DayOfWeek.Wednesday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Thursday)
													     		{
													     			tt1 = 4;
													     			strWeek1 = DayOfWeek.Thursday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Friday)
													     		{
													     			tt1 = 5;
													     			strWeek1 = DayOfWeek.Friday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Saturday)
													     		{
													     			tt1 = 6;
													     			strWeek1 = DayOfWeek.Saturday.ToString();
													     		}
															updatedSeries.Points.InsertXY(tt1, strWeek1, "0");
														}
														double dt = (double)Data[tt2]/(double)(1000);
														updatedSeries.Points.InsertXY(tt2, strWeek, dt.ToString());
													}
												}
												else
												{
													if((wGraphItem & 0x08)==0x08)
													{
														Data[tt2]--;
														if(UInt32.Parse(valueStr) >= Data[tt2])
														{
															Data[tt2] = UInt32.Parse(valueStr)-Data[tt2];
														}
														else
														{
															Data[tt2] = UInt32.Parse(valueStr);
														}
														// For consumption the daily rise is divided by 24: a
														// rise of 48000 becomes 2000, shown as 2.
														Data[tt2] = Data[tt2]/24;
													}
													else
													{
														Data[tt2] = UInt32.Parse(valueStr);
													}
													Title1 = time.AddSeconds(-time.Second);
													try
													{
														double dt = (double)Data[tt2]/(double)(1000);
														updatedSeries.Points.RemoveAt(tt2);
														updatedSeries.Points.InsertXY(tt2, strWeek, dt.ToString());
													}
													catch
													{
														for(int ii3 = updatedSeries.Points.Count; ii3 < tt2; ii3++)
														{
															DateTime time1 = Title1.AddDays(-tt2+ii3);
															if(time1.DayOfWeek == DayOfWeek.Sunday)
															{
																tt1 = 0;
																strWeek1 = DayOfWeek.Sunday.ToString();
															}
													     		else if(time1.DayOfWeek == DayOfWeek.Monday)
													     		{
													     			tt1 = 1;
													     			strWeek1 = DayOfWeek.Monday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Tuesday)
													     		{
													     			tt1 = 2;
													     			strWeek1 = DayOfWeek.Tuesday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Wednesday)
													     		{
													     			tt1 = 3;
													     			strWeek1 = DayOfWeek.Wednesday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Thursday)
													     		{
													     			tt1 = 4;
													     			strWeek1 = DayOfWeek.Thursday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Friday)
													     		{
													     			tt1 = 5;
													     			strWeek1 = DayOfWeek.Friday.ToString();
													     		}
													     		else if(time1.DayOfWeek == DayOfWeek.Saturday)
													     		{
													     			tt1 = 6;
													     			strWeek1 = DayOfWeek.Saturday.ToString();
													     		}
															updatedSeries.Points.InsertXY(tt1, strWeek1, "0");
														}
														double dt = (double)Data[tt2]/(double)(1000);
														updatedSeries.Points.InsertXY(tt2, strWeek, dt.ToString());
													}
													Data[tt2] = UInt32.Parse(valueStr);
													if(Title1 < time)
													{
														Title1 = time.AddSeconds(-time.Second);
													}
												}
												label.Text = "";
											}
											else if(wGraphKind == 3)
											{
							     		// Monthly: the reading is cut to midnight, and its day
							     		// number minus 1 is the bucket index, so the 1st is index
							     		// 0 and the 31st index 30.
							     		Int32 t3 = 0;
							     		if(s==0)
							     		{
							     			chartArea1.AxisX.Title = "現在月日( " + periodStart[s].Year + "/" + periodStart[s].Month + " )";
							     		}
							     		else if(s==1)
							     		{
							     			chartArea1.AxisX2.Title = "過去月日( " + periodStart[s].Year + "/" + periodStart[s].Month + " )";
							     		}
							     		time = time.AddHours(-time.Hour);
							     		time = time.AddMinutes(-time.Minute);
							     		time = time.AddSeconds(-time.Second);
							     		t3 = time.Day-1;
									if(r==0)
									{
										if(time.Year != 1)
										{
											for(int q2 = 0; q2 < 31; q2++)
											{
												bucketTimes[q2] = time.AddDays(q2-t3);
											}
										}
									}
									else
									{
										if(bucketTimes[t3].Year != 1) time = bucketTimes[t3];
									}
												// Same first- and second-value handling as above,
												// with the day's time as the x value.
												if(Data[t3] == 0)
												{
													Data[t3] = UInt32.Parse(valueStr);
													if((wGraphItem & 0x08)==0x08)
													{
														Data[t3]++;
													}
													Title1 = time.AddHours(-time.Hour);
													Title1 = time.AddMinutes(-time.Minute);
													Title1 = time.AddSeconds(-time.Second);
													try
													{
														double dt = (double)Data[t3]/(double)(1000);
														updatedSeries.Points.RemoveAt(t3);
														updatedSeries.Points.InsertXY(t3, Title1, dt.ToString());
													}
													catch
													{
														for(int ii3 = updatedSeries.Points.Count; ii3 < t3; ii3++)
														{
															// Padding puts zero points on each missing day,
															// counted back from the reading's day.
															DateTime time1 = time.AddDays(-t3+ii3);
															updatedSeries.Points.InsertXY(ii3, time1, "0");
														}
														double dt = (double)Data[t3]/(double)(1000);
														updatedSeries.Points.InsertXY(t3, Title1, dt.ToString());
													}
												}
												else
												{
													if((wGraphItem & 0x08)==0x08)
													{
														Data[t3]--;
														if(UInt32.Parse(valueStr) >= Data[t3])
														{
															Data[t3] = UInt32.Parse(valueStr)-Data[t3];
														}
														else
														{
															Data[t3] = UInt32.Parse(valueStr);
														}
														// For consumption the day's rise is divided by 24,
														// as in the weekly view.
														Data[t3] = Data[t3]/24;
													}
													else
													{
														Data[t3] = UInt32.Parse(valueStr);
													}
													Title1 = time.AddHours(-time.Hour);
													Title1 = time.AddMinutes(-time.Minute);
													Title1 = time.AddSeconds(-time.Second);
													try
													{
														double dt = (double)Data[t3]/(double)(1000);
														updatedSeries.Points.RemoveAt(t3);
														updatedSeries.Points.InsertXY(t3, Title1, dt.ToString());
													}
													catch
													{
														for(int ii3 = updatedSeries.Points.Count; ii3 < t3; ii3++)
														{
															DateTime time1 = time.AddDays(-t3+ii3);
															updatedSeries.Points.InsertXY(ii3, time1, "0");
														}
														double dt = (double)Data[t3]/(double)(1000);
														updatedSeries.Points.InsertXY(t3, Title1, dt.ToString());
													}
													Data[t3] = UInt32.Parse(valueStr);
													if(Title1 < time)
													{
														Title1 = time.AddHours(-time.Hour);
														Title1 = time.AddMinutes(-time.Minute);
														Title1 = time.AddSeconds(-time.Second);
													}
												}
												label.Text = "";
											}
											else if(wGraphKind == 4)
											{
											// Yearly: the reading is cut to the 1st of its month
											// at midnight, and its month number minus 1 is the
											// bucket index.
											Int32 t4 = 0;
							     		if(s==0)
							     		{
							     			chartArea1.AxisX.Title = "現在月( " + periodStart[s].Year + " )";
							     		}
							     		else if(s==1)
							     		{
							     			chartArea1.AxisX2.Title = "過去月( " + periodStart[s].Year + " )";
							     		}
							     		time = time.AddDays(1-time.Day);
							     		time = time.AddHours(-time.Hour);
							     		time = time.AddMinutes(-time.Minute);
							     		time = time.AddSeconds(-time.Second);
							     		t4 = time.Month-1;
									if(r==0)
									{
										if(time.Year != 1)
										{
											for(int q2 = 0; q2 < 12; q2++)
											{
												bucketTimes[q2] = time.AddMonths(q2-t4);
											}
										}
									}
									else
									{
										if(bucketTimes[t4].Year != 1) time = bucketTimes[t4];
									}
												// Same first- and second-value handling as above,
												// with the month's first day as the x value.
												if(Data[t4] == 0)
												{
													Data[t4] = UInt32.Parse(valueStr);
													if((wGraphItem & 0x08)==0x08)
													{
														Data[t4]++;
													}
													Title1 = time.AddDays(1-time.Day);
													Title1 = time.AddHours(-time.Hour);
													Title1 = time.AddMinutes(-time.Minute);
													Title1 = time.AddSeconds(-time.Second);
													try
													{
														double dt = (double)Data[t4]/(double)(1000);
														updatedSeries.Points.RemoveAt(t4);
														updatedSeries.Points.InsertXY(t4, Title1, dt.ToString());
													}
													catch
													{
														for(int ii3 = updatedSeries.Points.Count; ii3 < t4; ii3++)
														{
															// Padding puts zero points on each missing month,
															// counted back from the reading's month.
															DateTime time1 = time.AddMonths(-t4+ii3);
															updatedSeries.Points.InsertXY(ii3, time1, "0");
														}
														double dt = (double)Data[t4]/(double)(1000);
														updatedSeries.Points.InsertXY(t4, Title1, dt.ToString());
													}
												}
												else
												{
													if((wGraphItem & 0x08)==0x08)
													{
														Data[t4]--;
														if(UInt32.Parse(valueStr) >= Data[t4])
														{
															Data[t4] = UInt32.Parse(valueStr)-Data[t4];
														}
														else
														{
															Data[t4] = UInt32.Parse(valueStr);
														}
														// For consumption the month's rise is divided by 24
														// times the month's length. The loop walks forward
														// from time and keeps the last day number seen
														// before reaching a 1st. From the 1st of a 30-day
														// month it finds 30, so a rise of 720000 becomes
														// 1000.
														DateTime Get_DayOfMonth = time;
														int DayOfMonth;
														DayOfMonth = Get_DayOfMonth.Day;
													while(true)
													{
												        Get_DayOfMonth = Get_DayOfMonth.AddDays(1);
												        if(Get_DayOfMonth.Day == 1) break;
														DayOfMonth = Get_DayOfMonth.Day;
													}
														Data[t4] = (UInt32)(Data[t4]/(24*DayOfMonth));
													}
													else
													{
														Data[t4] = UInt32.Parse(valueStr);
													}
													Title1 = time.AddDays(1-time.Day);
													Title1 = time.AddHours(-time.Hour);
													Title1 = time.AddMinutes(-time.Minute);
													Title1 = time.AddSeconds(-time.Second);
													try
													{
														double dt = (double)Data[t4]/(double)(1000);
														updatedSeries.Points.RemoveAt(t4);
														updatedSeries.Points.InsertXY(t4, Title1, dt.ToString());
													}
													catch
													{
														for(int ii3 = updatedSeries.Points.Count; ii3 < t4; ii3++)
														{
															DateTime time1 = time.AddMonths(-t4+ii3);
															updatedSeries.Points.InsertXY(ii3, time1, "0");
														}
														double dt = (double)Data[t4]/(double)(1000);
														updatedSeries.Points.InsertXY(t4, Title1, dt.ToString());
													}
													Data[t4] = UInt32.Parse(valueStr);
													if(Title1 < time)
													{
														Title1 = time.AddDays(1-time.Day);
														Title1 = time.AddHours(-time.Hour);
														Title1 = time.AddMinutes(-time.Minute);
														Title1 = time.AddSeconds(-time.Second);
													}
												}
												label.Text = "";
											}
										}
									}
									// After the points of one response, the label shows the joint
									// name again and the legend is rebuilt, docked on the right.
									// This repeats for every bucket that returned a body.
									label.Text = SmaJointName;
									if(RsChart.Legends.Count > 0) RsChart.Legends.Clear();			
									// Legendを作成して、ChartのLegendsに追加する
									System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
									legend1.Name = "RsLegend";
									legend1.Alignment = StringAlignment.Near;
									legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Right;
									legend1.BackColor = Color.Transparent;
									this.RsChart.Legends.Add(legend1);
								}
							}
						}
						// r follows the series list: the next series takes the index after the last, also
						// when this period gave no points or an error ended its queries.
						r = RsChart.Series.Count;
						if(fNextTap) break;
					}
				}
			}
			
			// One helper series per period closes the chart: a transparent Point series with a
			// zero at every bucket position, so each X axis spans all buckets even where no outlet
			// had data. The names " " and "  " (one and two spaces) keep the two apart. Series[r]
			// works because r equals the series count before the add.
			for(s=0; s<wGraphComp; s++)
			{
				Title1 = System.DateTime.Now;
				if(s==0)
				{
					label.Text = " ";
				}
				else if(s==1)
				{
					label.Text = "  ";
				}
				RsChart.Series.Add(label.Text);
				System.Windows.Forms.DataVisualization.Charting.Series updatedSeries = RsChart.Series[r];
				updatedSeries.Name = label.Text;
				label.Text = SmaJointName;
				if(s == 0)
				{
				     updatedSeries.XAxisType =  System.Windows.Forms.DataVisualization.Charting.AxisType.Primary;
				}
				else if(s == 1)
				{
				     updatedSeries.XAxisType =  System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;
				}
				updatedSeries.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
				updatedSeries.Color = Color.Transparent;
				Title1 = System.DateTime.Now;
				
				if(wGraphKind == 1)
				{
				     // Hourly: index t1 gets today at hour t1 plus 30 minutes, matching the data
				     // points' x values.
				     Title1 = Title1.AddSeconds(-Title1.Second);
				     Title1 = Title1.AddMinutes(-Title1.Minute);
				     for(Int32 t1 = 0; t1 < wGraphCount; t1++)
				     {
				     	Title1 = Title1.AddHours(-Title1.Hour+t1);
				     	updatedSeries.Points.InsertXY(t1, Title1.AddMinutes(30), "0");
				     }
				}
				else if(wGraphKind == 2)
				{
					string strWeek2 = "-";
					// Weekly: the names Sunday to Saturday, matching the weekday categories of the
					// data series.
					for(Int32 t1 = 0; t1 < 7; t1++)
					{
				     		if(t1==0)
				     		{
				     			strWeek2 = DayOfWeek.Sunday.ToString();
				     		}
				     		else if(t1==1)
				     		{
				     			strWeek2 = DayOfWeek.Monday.ToString();
				     		}
				     		else if(t1==2)
				     		{
				     			strWeek2 = DayOfWeek.Tuesday.ToString();
				     		}
				     		else if(t1==3)
				     		{
				     			strWeek2 = DayOfWeek.Wednesday.ToString();
				     		}
				     		else if(t1==4)
				     		{
				     			strWeek2 = DayOfWeek.Thursday.ToString();
				     		}
				     		else if(t1==5)
				     		{
				     			strWeek2 = DayOfWeek.Friday.ToString();
				     		}
				     		else if(t1==6)
				     		{
				     			strWeek2 = DayOfWeek.Saturday.ToString();
				     		}
						updatedSeries.Points.InsertXY(t1, strWeek2, "0");
					}
				}
				else if(wGraphKind == 3)
				{
				     Title1 = Title1.AddSeconds(-Title1.Second);
				     Title1 = Title1.AddMinutes(-Title1.Minute);
				     Title1 = Title1.AddHours(-Title1.Hour);
				     for(Int32 t1 = 0; t1 < 31; t1++)
				     {
				     	// Monthly: AddDays(-Day+t1+1) moves to day t1+1 of the month held in
				     	// Title1. In a 30-day month, t1 = 30 gives the next month's 1st.
				     	Title1 = Title1.AddDays(-Title1.Day+t1+1);
				     	updatedSeries.Points.InsertXY(t1, Title1, "0");
				     }
				}
				else if(wGraphKind == 4)
				{
				     Title1 = Title1.AddSeconds(-Title1.Second);
				     Title1 = Title1.AddMinutes(-Title1.Minute);
				     Title1 = Title1.AddHours(-Title1.Hour);
				     Title1 = Title1.AddDays(-Title1.Day+1);
				     for(Int32 t1 = 0; t1 < 12; t1++)
				     {
				     	// Yearly: AddMonths(-Month+t1+1) moves to month t1+1 of the year, on day
				     	// 1.
				     	Title1 = Title1.AddMonths(-Title1.Month+t1+1);
				     	updatedSeries.Points.InsertXY(t1, Title1, "0");
				     }
				}
				r++;
			}
			// Both X axes offset their labels and grid lines by one interval unit.
			chartArea1.AxisX.IntervalOffset =1;
			chartArea1.AxisX2.IntervalOffset =1;
			// Only kinds 1 to 4 borrowed wGraphCount, so only they put back the value saved in
			// wTemp.
			if(wGraphKind == 1)
			{
				wGraphCount = wTemp;
			}
			else if(wGraphKind == 2)
			{
				wGraphCount = wTemp;
			}
			else if(wGraphKind == 3)
			{
				wGraphCount = wTemp;
			}
			else if(wGraphKind == 4)
			{
				wGraphCount = wTemp;
			}
		}
	}
}
