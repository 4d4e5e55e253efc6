/*
 * Rebuilds the per-minute chart of outlet readings for one SmaJoint device on each call of
 * RsGraph_Get_0. It reads display settings from the device's registry key under the current user,
 * clears the chart's areas, series and titles, and works out a midnight-to-midnight window for the
 * current day and, when wGraphComp is 2, for a past day. For each outlet listed in registry values
 * 1 to 8, and for each day, it sends an IEEE 1888 storage query, follows the cursor page by page,
 * and writes each reading into a series of preset zero slots. Energy readings are first corrected
 * with the main form's stop and overflow offsets. A communication failure stops the main form's
 * timer_60, shows a message in label and returns, leaving the chart as far as it was built;
 * AxisPos and AxisPos2 keep the scroll position from one call to the next.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;                  //StringBuilder
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;

namespace SmartMultiTap
{
    public partial class RsGraph : Form
    {
        public void RsGraph_Get_0()
        {
            int pointNo, valueNo, seriesNo, comp;
            int keyNo;
            int outlet = 0, tapNo = 0;
            // For item 8, this holds the previous cumulative reading plus one, with zero meaning
            // no base yet. For the other items it stays zero, so together with pointCount it only
            // decides when a series is created.
            uint prevValue;
            // Set once to the current time below and carried across outlets and days. The first
            // span of each day is therefore measured from whatever time was left here.
            DateTime prevTime;
            // concentCount counts the configured outlets met so far and picks the series colour.
            // pointCount counts points in the current day's query, and the first one creates the
            // series.
            uint concentCount, pointCount;
            // Counted across the whole call, not reset per outlet or day.
            int retry;
            int concentNo;
            // fEnd ends paging for one day. fPosSet lets only the first reading of a day set the
            // scroll position. fNext marks a jump to the next outlet after a server error;
            // concentNo has already been advanced when it is set.
            bool fEnd;
            bool fPosSet;
            bool fNext;
            AxisScaleView scaleView;
            uint concentData;
            string subKeyName;

            // Index 0 is the current day and index 1 the past day. fsystime becomes the inclusive
            // start of each window and tsystime its exclusive end.
            DateTime[] tsystime = new DateTime[2];
            DateTime[] fsystime = new DateTime[2];

            int uiMinute;

            // Integer copy of MyInterval, used to offset the past day's stored date.
            uiMinute = (int)MyInterval;

            retry = 0;

            // CreateSubKey opens the key or creates it, so on a first run every value is missing.
            // Convert turns a missing value into 0, and the zero checks below then supply
            // defaults.
            subKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(subKeyName);
            wYear = Convert.ToInt16(regKey.GetValue("RsGraphYear"));
            wMonth = Convert.ToInt16(regKey.GetValue("RsGraphMonth"));
            wDay = Convert.ToInt16(regKey.GetValue("RsGraphDay"));
            wHour = Convert.ToInt16(regKey.GetValue("RsGraphHour"));
            wMinute = Convert.ToInt16(regKey.GetValue("RsGraphMinute"));
            wGraphItem = Convert.ToUInt16(regKey.GetValue("RsGraphItem"));
            wGraphConcent = Convert.ToUInt32(regKey.GetValue("RsGraphConcent"));
            regKey.Close();

            if (wGraphItem == 0)
            {
                wGraphItem = 4;       //0x04(電力)
            }


            if (wGraphConcent == 0)
            {
                wGraphConcent = 0x01010101;
            }

            // Only the item equal to wGraphItem gets a tick. A value combining bits ticks none,
            // while the query code below still acts on the highest set bit.
            ToolStripMenuItem_Amp.Checked = false;
            ToolStripMenuItem_Volt.Checked = false;
            ToolStripMenuItem_Power.Checked = false;
            ToolStripMenuItem_WATT.Checked = false;

            if (wGraphItem == 1)
            {
                ToolStripMenuItem_Amp.Checked = true;
            } else if (wGraphItem == 2)
            {
                ToolStripMenuItem_Volt.Checked = true;
            } else if (wGraphItem == 4)
            {
                ToolStripMenuItem_Power.Checked = true;
            } else if (wGraphItem == 8)
            {
                ToolStripMenuItem_WATT.Checked = true;
            }


            subKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            regKey = Registry.CurrentUser.CreateSubKey(subKeyName);
            // 1 plots only the current day and 2 adds a past day; a stored zero becomes 1. The
            // time arrays hold two entries, matching these values.
            wGraphComp = Convert.ToUInt16(regKey.GetValue("RsGraphComp"));
            if (wGraphComp == 0)
            {
                wGraphComp = 1;
            }

            regKey.Close();



            // The date picker and the sync box only matter when a past day is shown. The null
            // checks allow either control to be absent.
            if (wGraphComp == 1)
            {
                RsLabel.Hide();
                if(RsDatePicker != null) RsDatePicker.Hide();
                if (checkBox_Sync != null) checkBox_Sync.Hide();
            }
            else
            {
                RsLabel.Show();
                if (RsDatePicker != null) RsDatePicker.Show();
                if (checkBox_Sync != null) checkBox_Sync.Show();
            }

            // Kind 0 is the plotting mode. For other kinds, the value loop further down stops
            // before anything is plotted.
            if (wGraphKind == 0)
            {
                this.RsLabelTime.Show();
                this.RsTrackBar.Show();
            }

            // Without a chart this returns before any chart work, after the menu and control state
            // above have already been applied.
            if (RsChart == null)
            {
                return;
            }

            // Each call starts from an empty chart, so series indices counted in seriesNo begin at
            // 0 again.
            if (RsChart.ChartAreas.Count > 0)
            {
                RsChart.ChartAreas.Clear();
            }
            if (RsChart.Series.Count > 0)
            {
                RsChart.Series.Clear();
            }
            if (RsChart.Titles.Count > 0)
            {
                RsChart.Titles.Clear();
            }

            // チャートエリア
            ChartArea chartArea = new ChartArea();
            // Kept in MyRsChartArea because the scroll-position code further down reaches the axes
            // through that field.
            chartArea.Name = "RsChartArea";
            chartArea.AxisY.IsStartedFromZero = true;
            chartArea.AxisX.MajorGrid.LineColor = Color.Gray;
            chartArea.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chartArea.AxisX2.MajorGrid.LineColor = Color.Gray;
            chartArea.AxisX2.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chartArea.AxisY.MajorGrid.LineColor = Color.Gray;
            chartArea.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            MyRsChartArea = chartArea;
            RsChart.ChartAreas.Add(chartArea);

            // スクロール設定
            foreach (Axis axis in new Axis[] { chartArea.AxisX, chartArea.AxisX2 })
            {
                // Both X axes get the same view width of wGraphCount times MyInterval minutes and
                // scroll by one interval. For example, 60 points at 5 minutes show a 300-minute
                // window.
                scaleView = axis.ScaleView;
                scaleView.SizeType = DateTimeIntervalType.Minutes;
                scaleView.Size = wGraphCount * MyInterval;
                scaleView.SmallScrollSize = MyInterval;
                scaleView.SmallScrollSizeType = DateTimeIntervalType.Minutes;
                scaleView.SmallScrollMinSize = MyInterval;
                scaleView.SmallScrollMinSizeType = DateTimeIntervalType.Minutes;

                AxisScrollBar scrollBar = axis.ScrollBar;
                scrollBar.Size = SystemInformation.VerticalScrollBarWidth;
                scrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
                scrollBar.IsPositionedInside = true;
                scrollBar.BackColor = Color.White;
                scrollBar.ButtonColor = Color.FromArgb(70, Color.Silver);
                scrollBar.LineColor = Color.Black;
                scrollBar.Enabled = true;
            }

            RsChart.BackGradientStyle = GradientStyle.TopBottom;
            RsChart.BackColor = Color.Silver;
            RsChart.BackSecondaryColor = Color.White;
            RsChart.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;
            chartArea.BackGradientStyle = GradientStyle.TopBottom;
            chartArea.BackColor = Color.Thistle;
            chartArea.BackSecondaryColor = Color.White;

            // タイトル
            Title title = new Title();
            title.Name = "RsTitle";
            // Placeholder asking the user to choose outlets from the settings button. It is
            // replaced by the item name as soon as an outlet with a known item is queried.
            title.Text = "右上の設定ボタンからコンセントを選択してください";
            title.Alignment = ContentAlignment.TopCenter;
            title.Font = new Font("MS UI Gothic", 24f, FontStyle.Bold);
            title.ForeColor = Color.Navy;
            title.ShadowColor = Color.Gray;
            title.ShadowOffset = 2;
            RsChart.Titles.Add(title);

            if (wGraphKind == 0)
            {
                // Minute labels in HH:mm apply only to kind 0. The offset of 1 below applies to
                // every kind until a reading's span overwrites it.
                chartArea.AxisX.Interval = 1;
                chartArea.AxisX.IntervalType = DateTimeIntervalType.Minutes;
                chartArea.AxisX.LabelStyle.Format = "HH:mm";
                chartArea.AxisX2.Interval = 1;
                chartArea.AxisX2.IntervalType = DateTimeIntervalType.Minutes;
                chartArea.AxisX2.LabelStyle.Format = "HH:mm";
            }
            chartArea.AxisX.IntervalOffset = 1;
            chartArea.AxisX2.IntervalOffset = 1;

            prevTime = DateTime.Now;

            // 取得期間
            for (comp = 0; comp < wGraphComp; comp++)
            {
                // Works out one day per pass. With no stored date, comp 0 writes today's date into
                // wYear and the other fields. comp 1 then takes the stored-date branch and uses
                // that date.
                tsystime[comp] = DateTime.Now;
                if (wYear != 0)
                {
                    if (comp == 1)
                    {
                        // The stored fields are parsed as midnight and written back from the
                        // parsed value, so hour and minute become 0 before the picker is set.
                        tsystime[comp] = DateTime.Parse(wYear.ToString() + "-" + wMonth.ToString() + "-" + wDay.ToString() + " 00:00:00");
                        wYear = (short)tsystime[comp].Year;
                        wMonth = (short)tsystime[comp].Month;
                        wDay = (short)tsystime[comp].Day;
                        wHour = (short)tsystime[comp].Hour;
                        wMinute = (short)tsystime[comp].Minute;
                        // Only the date of this end point survives the stripping below. For
                        // example, 60 points at 1 minute reach 01:00 and keep the stored day,
                        // while a full 1440 minutes reaches the next midnight and moves the window
                        // one day on.
                        tsystime[comp] = tsystime[comp].AddMinutes(wGraphCount * uiMinute);
                    }
                }
                else
                {
                    // Moves the current time to 23:59 with seconds cleared; for example, 14:37:12
                    // becomes 23:59:00. Only the date matters once the window is derived below.
                    tsystime[comp] = tsystime[comp].AddHours(-tsystime[comp].Hour + 23);
                    tsystime[comp] = tsystime[comp].AddMinutes(-tsystime[comp].Minute + 59);
                    tsystime[comp] = tsystime[comp].AddSeconds(-tsystime[comp].Second);
                    wYear = (short)tsystime[comp].Year;
                    wMonth = (short)tsystime[comp].Month;
                    wDay = (short)tsystime[comp].Day;
                    wHour = (short)tsystime[comp].Hour;
                    wMinute = (short)tsystime[comp].Minute;
                }

                // fChangeDateTime is raised only while the picker's value is assigned.
                fChangeDateTime = true;
                // Set by value: Mono's DateTimePicker parses Text only in its display format.
                RsDatePicker.Value = new DateTime(wYear, wMonth, wDay, wHour, wMinute, 0);
                fChangeDateTime = false;

                // The next steps turn the pair into a half-open day. From 23:59:00, fsystime
                // becomes 00:00:00 of the same day and tsystime becomes 00:00:00 of the next day.
                fsystime[comp] = tsystime[comp];

                tsystime[comp] = tsystime[comp].AddDays(1);
                tsystime[comp] = tsystime[comp].AddHours(-tsystime[comp].Hour);
                tsystime[comp] = tsystime[comp].AddMinutes(-tsystime[comp].Minute);
                tsystime[comp] = tsystime[comp].AddSeconds(-tsystime[comp].Second);
                fsystime[comp] = fsystime[comp].AddHours(-fsystime[comp].Hour);
                fsystime[comp] = fsystime[comp].AddMinutes(-fsystime[comp].Minute);
                fsystime[comp] = fsystime[comp].AddSeconds(-fsystime[comp].Second);
            }

            // One bold 12-point font is shared by all three axis titles.
            Font titleFont = new Font(chartArea.AxisX.TitleFont.Name, 12f, chartArea.AxisX.TitleFont.Style | FontStyle.Bold);
            chartArea.AxisX.TitleFont = titleFont;
            chartArea.AxisX2.TitleFont = titleFont;
            chartArea.AxisY.TitleFont = titleFont;
            chartArea.AxisY.TextOrientation = TextOrientation.Horizontal;
            // The primary X axis carries the current day and the secondary X2 axis carries the
            // past day.
            chartArea.AxisX.Title = "現在時間";
            chartArea.AxisX2.Title = "過去時間";

            // Menu items indexed by outlet number minus one.
            ToolStripMenuItem[] concentItems = {
                ToolStripMenuItem_Concent1, ToolStripMenuItem_Concent2, ToolStripMenuItem_Concent3, ToolStripMenuItem_Concent4,
                ToolStripMenuItem_Concent5, ToolStripMenuItem_Concent6, ToolStripMenuItem_Concent7, ToolStripMenuItem_Concent8 };

            seriesNo = 0;
            concentCount = 0;
            concentNo = 1;

            // Outlet slots 1 to 8 are read from registry values named by their number, and a
            // missing or zero value skips the slot. concentNo is advanced at the bottom unless the
            // server-error path has already done it.
            while (concentNo <= 8)
            {
                fNext = false;

                subKeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
                regKey = Registry.CurrentUser.CreateSubKey(subKeyName);
                concentData = Convert.ToUInt32(regKey.GetValue(string.Format("{0}", concentNo)));
                regKey.Close();

                if (concentData != 0)
                {
                    // The tap number sits in bits 8 to 15 and the outlet in the low byte; for
                    // example, 0x0203 gives tap 2, outlet 3.
                    tapNo = (int)((concentData >> 8) & 0xff);
                    outlet = (int)(concentData & 0xff);
                    SmaTapID = tapNo;

                    if (outlet >= 1 && outlet <= ConcentCountMax)
                    {
                        // Unticking and then ticking leaves the item ticked and produces a change
                        // even when it was already ticked.
                        concentItems[outlet - 1].Checked = false;
                        concentItems[outlet - 1].Checked = true;
                    }

                    // The colour follows the order in which configured outlets are met, not the
                    // slot number.
                    concentCount++;

                    for (comp = 0; comp < wGraphComp; comp++)
                    {
                        pointCount = 0;

                        // A storage query with a fresh id. Two keys are allocated, and only index
                        // 0 is filled since keyNo stays 0.
                        IEEE1888.query fiapQuery = new IEEE1888.query();
                        fiapQuery.id = Guid.NewGuid().ToString();
                        fiapQuery.type = IEEE1888.queryType.storage;
                        fiapQuery.key = new IEEE1888.key[2];

                        prevValue = 0;
                        keyNo = 0;

                        // Window bounds in ISO 8601 form with a T between date and time and a
                        // fixed +09:00 suffix that is not taken from the local zone. gteq is the
                        // inclusive start and lt the exclusive end.
                        string ltTime = tsystime[comp].ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                        string gteqTime = fsystime[comp].ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');

                        string pointPrefix;
                        // fStorage picks between the device's own prefix and MyPrefixAdrs; the
                        // endpoint below follows the same flag.
                        if (!fStorage)
                        {
                            pointPrefix = "http://telterix.com/SmartMultiTap/SmaJoint/";
                        }
                        else
                        {
                            pointPrefix = MyPrefixAdrs;
                        }
                        string pointId = pointPrefix + "Tap/" + SmaTapID.ToString() + "/Outlet/" + outlet.ToString();

                        string itemName = null;
                        // The bits are tested in order and a later match overwrites an earlier
                        // one, so 12 ends as item 8. Items 4 and 8 both read the POWER point, and
                        // item 8 turns it into a rate further down.
                        if ((wGraphItem & 1) == 1)
                        {
                            chartArea.AxisY.Title = "A";
                            title.Text = "電流";
                            itemName = "/CURRENT";
                        }
                        if ((wGraphItem & 2) == 2)
                        {
                            chartArea.AxisY.Title = "V";
                            title.Text = "電圧";
                            itemName = "/VOLTE";
                        }
                        if ((wGraphItem & 4) == 4)
                        {
                            chartArea.AxisY.Title = "Wh";
                            title.Text = "総電力量";
                            itemName = "/POWER";
                        }
                        if ((wGraphItem & 8) == 8)
                        {
                            chartArea.AxisY.Title = "W";
                            title.Text = "消費電力";
                            itemName = "/POWER";
                        }

                        // With no known bit set, key[0] stays null in the query that is sent.
                        if (itemName != null)
                        {
                            fiapQuery.key[keyNo] = new IEEE1888.key();
                            fiapQuery.key[keyNo].attrName = IEEE1888.attrNameType.time;
                            fiapQuery.key[keyNo].gteq = gteqTime;
                            fiapQuery.key[keyNo].lt = ltTime;
                            fiapQuery.key[keyNo].id = pointId + itemName;
                        }

                        // A new client for each outlet and day, aborted once paging ends.
                        IEEE1888.FIAPServiceSoapClient client = new IEEE1888.FIAPServiceSoapClient();
                        // The loop repeats only on UriFormatException. Because retry is shared by
                        // the whole call, the third failure anywhere stops the main graph timer
                        // and ends the call.
                        while (true)
                        {
                            try
                            {
                                if (!fStorage)
                                {
                                    client.Endpoint.Address = new EndpointAddress(MySmaJointAdrs);
                                }
                                else
                                {
                                    client.Endpoint.Address = new EndpointAddress(MyStorageAdrs);
                                }
                            }
                            catch (UriFormatException)
                            {
                                retry++;
                                if (retry < 3)
                                {
                                    continue;
                                }
                                if (RsmainForm.fRsGraph != null)
                                {
                                    RsmainForm.fRsGraph.timer_60.Enabled = false;
                                }
                                label.Text = "SmaJointにアクセスできません";
                                return;
                            }
                            break;
                        }

                        fPosSet = false;
                        fEnd = false;
                        // Each pass sends the current query. While the server returns a cursor,
                        // the query it sends back is used for the next page.
                        while (!fEnd)
                        {
                            IEEE1888.transport transport = new IEEE1888.transport();
                            transport.header = new IEEE1888.header();
                            transport.header.query = fiapQuery;

                            try
                            {
                                // The response replaces the object passed by ref, so header and
                                // body below come from the server.
                                client.query(ref transport);
                            }
                            catch (EndpointNotFoundException)
                            {
                                if (RsmainForm.fRsGraph != null)
                                {
                                    RsmainForm.fRsGraph.timer_60.Enabled = false;
                                }
                                if (!fStorage)
                                {
                                    label.Text = "IPアドレスが異なります";
                                }
                                else
                                {
                                    label.Text = "Storage IPアドレスが異なります";
                                }
                                return;
                            }
                            catch (ProtocolException ee)
                            {
                                if (RsmainForm.fRsGraph != null)
                                {
                                    RsmainForm.fRsGraph.timer_60.Enabled = false;
                                }
                                label.Text = ee.Message;
                                return;
                            }
                            catch (TimeoutException)
                            {
                                if (RsmainForm.fRsGraph != null)
                                {
                                    RsmainForm.fRsGraph.timer_60.Enabled = false;
                                }
                                label.Text = "タイムアウトエラー";
                                return;
                            }
                            catch (CommunicationException)
                            {
                                if (RsmainForm.fRsGraph != null)
                                {
                                    RsmainForm.fRsGraph.timer_60.Enabled = false;
                                }
                                label.Text = "一度に取得するデータが多すぎます。時間軸を減らしてください。";
                                return;
                            }

                            // A null response resends the same query.
                            if (transport == null)
                            {
                                continue;
                            }

                            IEEE1888.header header = transport.header;
                            IEEE1888.body body = transport.body;

                            if (header != null)
                            {
                                if (header.OK != null)
                                {
                                    // The server's query carries the cursor for the next page.
                                    // Without a cursor this is the last page, and its body is
                                    // still plotted below.
                                    fiapQuery = header.query;
                                    if (fiapQuery.cursor == null)
                                    {
                                        fEnd = true;
                                    }
                                }
                                // A server error ends this outlet. fNext skips its remaining day
                                // and the increment at the bottom. If concentNo reaches 9, the
                                // page body is still processed and the outer loop ends after the
                                // usual increment.
                                if (header.error != null)
                                {
                                    fEnd = true;
                                    concentNo++;
                                    if (concentNo <= 8)
                                    {
                                        fNext = true;
                                        break;
                                    }
                                }
                            }

                            // continue returns to the while test, so a last page without a body
                            // ends paging.
                            if (body == null)
                            {
                                continue;
                            }

                            IEEE1888.point[] points = body.point;
                            for (pointNo = 0; points != null && pointNo < points.Length; pointNo++)
                            {
                                IEEE1888.value[] values = points[pointNo].value;

                                // label.Text doubles as the series name, for example "03 : " plus
                                // MyName[2] for slot 3, with a past-day suffix for comp 1.
                                if (wGraphKind == 0)
                                {
                                    if (comp == 0)
                                    {
                                        label.Text = string.Format("{0:d2} : ", concentNo) + MyName[concentNo - 1];
                                    }
                                    else if (comp == 1)
                                    {
                                        label.Text = string.Format("{0:d2} : ", concentNo) + MyName[concentNo - 1] + "(過去)";
                                    }
                                }

                                try
                                {
                                    // The series is created once per outlet and day, at its first
                                    // point. It is pre-filled with 1440 / MyInterval zero points
                                    // from midnight, for example 288 slots at 5 minutes, and each
                                    // reading later replaces its slot.
                                    if (prevValue == 0 && pointCount == 0)
                                    {
                                        RsChart.Series.Add(label.Text);
                                        double zero = 0;
                                        DateTime slotTime = fsystime[comp];
                                        for (int slot = 0; slot < (int)(1440u / MyInterval); slot++)
                                        {
                                            RsChart.Series[seriesNo].Points.AddXY(slotTime, zero.ToString());
                                            slotTime = slotTime.AddMinutes(MyInterval);
                                        }
                                    }
                                    // An ArgumentException from the chart, such as a series name
                                    // already in use, is ignored and plotting goes on with
                                    // Series[seriesNo].
                                    RsChart.Series[seriesNo].Name = label.Text;
                                }
                                catch (ArgumentException)
                                {
                                }
                                pointCount++;

                                // seriesNo equals Series.Count as it stood after the previous
                                // outlet and day.
                                Series series = RsChart.Series[seriesNo];

                                // The two days overlay on separate time axes, each with its own
                                // scroll position.
                                if (comp == 0)
                                {
                                    series.XAxisType = AxisType.Primary;
                                }
                                else
                                {
                                    series.XAxisType = AxisType.Secondary;
                                }

                                // A view of more than 60 points draws lines, voltage draws
                                // columns, and everything else draws stacked columns.
                                if (wGraphCount > 60)
                                {
                                    series.ChartType = SeriesChartType.Line;
                                }
                                else if ((wGraphItem & 2) == 2)
                                {
                                    series.ChartType = SeriesChartType.Column;
                                }
                                else
                                {
                                    series.ChartType = SeriesChartType.StackedColumn;
                                }

                                // The current day is opaque at 255 and the past day half
                                // transparent at 255 - 127 = 128.
                                int alpha = 255 - comp * 127;
                                switch (concentCount)
                                {
                                    case 1: series.Color = Color.FromArgb(alpha, 255, 0, 0); break;
                                    case 2: series.Color = Color.FromArgb(alpha, 0, 255, 0); break;
                                    case 3: series.Color = Color.FromArgb(alpha, 0, 0, 255); break;
                                    case 4: series.Color = Color.FromArgb(alpha, 255, 255, 0); break;
                                    case 5: series.Color = Color.FromArgb(alpha, 0, 255, 255); break;
                                    case 6: series.Color = Color.FromArgb(alpha, 255, 0, 255); break;
                                    case 7: series.Color = Color.FromArgb(alpha, 0, 0, 0); break;
                                    case 8: series.Color = Color.FromArgb(alpha, 255, 255, 255); break;
                                }

                                series.BorderDashStyle = ChartDashStyle.Solid;
                                // For comp 0 and comp 1 the width chosen here is reset to 1 by the
                                // next block.
                                if (wGraphType[comp] == 3)
                                {
                                    series.BorderWidth = 2;
                                }
                                else
                                {
                                    series.BorderWidth = 4;
                                }
                                if (comp == 0)
                                {
                                    series.BorderColor = Color.Black;
                                    series.BorderWidth = 1;
                                }
                                else if (comp == 1)
                                {
                                    series.BorderColor = Color.Black;
                                    series.BorderWidth = 1;
                                    series.BackHatchStyle = ChartHatchStyle.Percent25;
                                }
                                if (wGraphCount > 60)
                                {
                                    series.BorderWidth = 1;
                                    if (comp == 0)
                                    {
                                        series.MarkerStyle = MarkerStyle.Circle;
                                    }
                                    else
                                    {
                                        series.MarkerStyle = MarkerStyle.Triangle;
                                    }
                                }

                                // Chart custom properties passed as strings and set on every
                                // series whatever its chart type.
                                series["PriceDownColor"] = "Blue";
                                series["PriceUpColor"] = "White";
                                series["OpenCloseStyle"] = "Candlestick";
                                series["ShowOpenClose"] = "Both";
                                series["PointWidth"] = "0.5";
                                if (comp == 0)
                                {
                                    series["DrawingStyle"] = "Cylinder";
                                }

                                // Power-rate tooltips show only the series name and the value; the
                                // others also show the reading's time.
                                if ((wGraphItem & 8) == 8)
                                {
                                    series.ToolTip = "#SERIESNAME\n#VALY";
                                }
                                else
                                {
                                    series.ToolTip = "#SERIESNAME\n#VALX{yyyy/MM/dd HH:mm} \n#VALY";
                                }

                                for (valueNo = 0; values != null && valueNo < values.Length; valueNo++)
                                {
                                    DateTime time = values[valueNo].time;
                                    string valueStr = values[valueNo].Value;
                                    uint value = uint.Parse(valueStr);

                                    // 停止中・オーバーフロー分の補正
                                    if ((wGraphItem & 8) == 8 || (wGraphItem & 4) == 4)
                                    {
                                        for (int stopNo = 1; stopNo <= RsmainForm.StopData.Count / JointCountMax; stopNo++)
                                        {
                                            DateTime stopTime = DateTime.Parse((string)RsmainForm.StopTime[stopNo]);
                                            if (stopTime < time)
                                            {
                                                // StopData holds one block of TapCountMax *
                                                // ConcentCountMax entries per stop, ordered tap
                                                // first and then outlet. With 4 taps and 8 outlets,
                                                // tap 1 outlet 3 in the second stop is at 32 + 8 + 2
                                                // = 42. A stop counts only when it is strictly
                                                // earlier than the reading.
                                                value += uint.Parse((string)RsmainForm.StopData[(stopNo - 1) * TapCountMax * ConcentCountMax + tapNo * ConcentCountMax + outlet - 1]);
                                            }
                                        }
                                        // Each tap-and-outlet pair has its own overflow list. An
                                        // overflow counts when its time is at or before the
                                        // reading, unlike stops, which must be strictly earlier.
                                        for (int overNo = 0; overNo < RsmainForm.OverTime[tapNo * ConcentCountMax + outlet - 1].Count; overNo++)
                                        {
                                            DateTime overTime = DateTime.Parse((string)RsmainForm.OverTime[tapNo * ConcentCountMax + outlet - 1][overNo]);
                                            if (overTime <= time)
                                            {
                                                value += uint.Parse((string)RsmainForm.OverData[tapNo * ConcentCountMax + outlet - 1][overNo]);
                                            }
                                        }
                                        // From here on the corrected total stands in for the raw
                                        // text.
                                        valueStr = value.ToString();
                                    }

                                    // Recorded from the first value of the first point on each
                                    // page of a current-day query.
                                    if (comp == 0 && pointNo == 0 && valueNo == 0)
                                    {
                                        Settingtime = time;
                                    }

                                    // Once per day query, the view moves to the current hour on
                                    // the reading's date; a reading at 00:05 with the clock at
                                    // 14:37 gives 14:00. AxisPos or AxisPos2 is stored only while
                                    // still 0, so a later call keeps the earlier position.
                                    if (!fPosSet)
                                    {
                                        fPosSet = true;
                                        DateTime posTime = time.AddHours(-time.Hour + DateTime.Now.Hour);
                                        posTime = posTime.AddMinutes(-posTime.Minute);
                                        if (comp == 0)
                                        {
                                            scaleView = MyRsChartArea.AxisX.ScaleView;
                                            scaleView.Position = posTime.ToOADate();
                                            if (AxisPos == 0)
                                            {
                                                AxisPos = scaleView.Position;
                                            }
                                            OldAxisPos = AxisPos;
                                        }
                                        else
                                        {
                                            scaleView = MyRsChartArea.AxisX2.ScaleView;
                                            scaleView.Position = posTime.ToOADate();
                                            if (AxisPos2 == 0)
                                            {
                                                AxisPos2 = scaleView.Position;
                                            }
                                            OldAxisPos2 = AxisPos2;
                                        }
                                    }

                                    // Other kinds stop here for each value, after the corrections
                                    // and positioning but before plotting.
                                    if (wGraphKind != 0)
                                    {
                                        continue;
                                    }

                                    if (comp == 0)
                                    {
                                        chartArea.AxisX.Title = "現在時間( " + fsystime[comp].Year.ToString() + "/" + fsystime[comp].Month.ToString() + "/" + fsystime[comp].Day.ToString() + " )";
                                    }
                                    else if (comp == 1)
                                    {
                                        chartArea.AxisX2.Title = "過去時間( " + fsystime[comp].Year.ToString() + "/" + fsystime[comp].Month.ToString() + "/" + fsystime[comp].Day.ToString() + " )";
                                    }

                                    int span;
                                    int slotIndex;
                                    if ((wGraphItem & 8) == 8)
                                    {
                                        // 積算値の差分から消費電力を求める
                                        if (prevValue == 0)
                                        {
                                            // One is added so that a zero reading still leaves
                                            // prevValue non-zero, because zero is the no-base
                                            // marker; the decrement below undoes it.
                                            prevValue = uint.Parse(valueStr);
                                            prevValue++;
                                            prevTime = time.AddSeconds(-time.Second);
                                        }
                                        else
                                        {
                                            prevValue--;
                                            uint curValue = uint.Parse(valueStr);
                                            // A counter that went backwards is taken as the delta
                                            // itself. A base of 1000 and a reading of 1050 give
                                            // 50; a base of 1000 and a reading of 30 give 30.
                                            if (curValue >= prevValue)
                                            {
                                                prevValue = curValue - prevValue;
                                            }
                                            else
                                            {
                                                prevValue = curValue;
                                            }
                                            time = time.AddSeconds(-time.Second);
                                            // The gap between readings is the minutes between
                                            // them; a reading at the same minute counts as an
                                            // hour. From 10:55 to 12:05 the gap is 70.
                                            if (time > prevTime)
                                            {
                                                span = (int)(time - prevTime).TotalMinutes;
                                            }
                                            else
                                            {
                                                span = 60 + time.Minute - prevTime.Minute;
                                            }
                                            // Scales the energy delta to a per-hour rate: times
                                            // 60, divided by the gap. A 10-minute gap turns 50
                                            // into 300, which is shown as 0.3 after dividing by
                                            // 1000; a 25-minute gap turns 50 into 120.
                                            prevValue = (uint)(prevValue * 60UL / (uint)span);
                                            // The axis interval and offset follow the most recent
                                            // gap between readings.
                                            chartArea.AxisX.Interval = span;
                                            chartArea.AxisX2.Interval = span;
                                            chartArea.AxisX.IntervalOffset = span;
                                            chartArea.AxisX2.IntervalOffset = span;

                                            double kw = prevValue / 1000d;
                                            // The slot is minutes since midnight divided by
                                            // MyInterval, so 13:25 and 13:27 at 5 minutes both
                                            // give 161. RemoveAt followed by InsertXY keeps the
                                            // point count and replaces the placeholder.
                                            slotIndex = (int)((time.Hour * 60 + time.Minute) / MyInterval);
                                            series.Points.RemoveAt(slotIndex);
                                            series.Points.InsertXY(slotIndex, time, kw.ToString());

                                            // The raw reading plus one, as for the first reading,
                                            // not the computed delta, becomes the base for the next
                                            // difference. The very first reading of the day only
                                            // sets this base and is never plotted.
                                            prevValue = uint.Parse(valueStr);
                                            prevValue++;
                                            prevTime = time.AddSeconds(-time.Second);
                                        }
                                    }
                                    else
                                    {
                                        // Other items are divided by 1000, so 1500 becomes 1.5.
                                        // The gap counts only minutes within the hour: 10:55 to
                                        // 11:05 gives 60 + 5 - 55 = 10, and the same minute gives
                                        // 60.
                                        valueStr = (double.Parse(valueStr) / 1000d).ToString();
                                        if (time.Minute > prevTime.Minute)
                                        {
                                            span = time.Minute - prevTime.Minute;
                                        }
                                        else
                                        {
                                            span = 60 + time.Minute - prevTime.Minute;
                                        }
                                        chartArea.AxisX.Interval = span;
                                        chartArea.AxisX2.Interval = span;
                                        chartArea.AxisX.IntervalOffset = span;
                                        chartArea.AxisX2.IntervalOffset = span;

                                        // Seconds are cleared so the point lands on the minute and
                                        // uses the same slot formula as the power-rate path.
                                        time = time.AddSeconds(-time.Second);
                                        slotIndex = (int)((time.Hour * 60 + time.Minute) / MyInterval);
                                        series.Points.RemoveAt(slotIndex);
                                        series.Points.InsertXY(slotIndex, time, valueStr);
                                        prevTime = time.AddSeconds(-time.Second);
                                    }
                                    // Cleared after each value; the series keeps the name it was
                                    // given earlier.
                                    label.Text = "";
                                }
                            }

                            label.Text = SmaJointName;

                            // The legend is removed and built again after every page, so only one
                            // exists.
                            if (RsChart.Legends.Count > 0)
                            {
                                RsChart.Legends.Clear();
                            }
                            Legend legend = new Legend();
                            legend.Name = "RsLegend";
                            legend.Alignment = StringAlignment.Near;
                            legend.Docking = Docking.Right;
                            legend.BackColor = Color.Transparent;
                            RsChart.Legends.Add(legend);
                        }

                        // Abort shuts the client channel without a graceful close.
                        client.Abort();
                        // Series are appended in the order outlet then day; the next one takes the
                        // index after the last, also when this query produced no points.
                        seriesNo = RsChart.Series.Count;
                        // After a server error the past day of this outlet is skipped.
                        if (fNext)
                        {
                            break;
                        }
                    }
                }

                // Skipped when the error path has already moved concentNo on, so no slot is passed
                // over.
                if (!fNext)
                {
                    concentNo++;
                }
            }

            // 表示位置
            scaleView = chartArea.AxisX.ScaleView;
            DateTime startTime = fsystime[0];
            startTime = startTime.AddMinutes(-startTime.Minute);
            startTime = startTime.AddSeconds(-startTime.Second);
            scaleView.Position = startTime.ToOADate();
            if (AxisPos != 0)
            {
                scaleView.Position = AxisPos;
            }

            // When only one day is loaded, fsystime[1] still holds its default DateTime value. A
            // non-zero AxisPos2 overrides it as above.
            scaleView = chartArea.AxisX2.ScaleView;
            DateTime startTime2 = fsystime[1];
            startTime2 = startTime2.AddMinutes(-startTime2.Minute);
            startTime2 = startTime2.AddSeconds(-startTime2.Second);
            scaleView.Position = startTime2.ToOADate();
            if (AxisPos2 != 0)
            {
                scaleView.Position = AxisPos2;
            }
        }
    }
}
