/*
 * Holds the state of a chart window for tap measurements and provides three helpers for it:
 * balloon tooltips, a profile list read from the current user's registry, and a chart start offset
 * taken from the oldest stored reading. The constructor sets the defaults that
 * RsGraph_GetStartTime reads: wGraphCount, MyInterval and wGraphPos. Before calling that method,
 * the caller sets fStorage and the address fields, because they decide which SOAP endpoint and
 * point id are queried. The IEEE1888 query, key, transport and body types carry the request and
 * the reply.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.ServiceModel;
using Microsoft.Win32;
using System.Windows.Forms.DataVisualization.Charting; // macOS mono no support
using SmartMultiTap.IEEE1888;

namespace SmartMultiTap 
{
    public partial class RsGraph : Form
    {
        private RsMain RsmainForm;

        public string[] MyName = new string[8];
        public System.Windows.Forms.DataVisualization.Charting.Chart RsChart;
        /// <summary>
        /// Upper bounds for the selection fields: TapCountMax sets how many taps
        /// RsGraph_GetStartTime queries (ids 0 to 3), and CompCountMax sets the length of
        /// wGraphType.
        /// </summary>
        private const int JointCountMax = 32;
        private const int TapCountMax = 4;
        private const int ConcentCountMax = 8;
        private const int CompCountMax = 2;

        private ushort wGraphItem;
        private UInt32 wGraphConcent;
        private ushort wGraphComp;
        private DateTimePicker RsDatePicker;
        private bool fChangeDateTime;
        private Button RsUpdateBtn;
        private Button RsSettingBtn;
        private CheckBox checkBox_Auto;
        private CheckBox checkBox_Sync;

        public ushort[] wGraphType = new ushort[CompCountMax];
        private short wYear;
        private short wMonth;
        private short wDay;
        private short wHour;
        private short wMinute;
        /// <summary>
        /// Number of points the chart shows; RsGraph_GetStartTime multiplies it by MyInterval to
        /// get the minutes held back from the start offset.
        /// </summary>
        public short wGraphCount;
        /// <summary>
        /// Start offset in intervals; the constructor sets it to 1, and RsGraph_GetStartTime only
        /// ever raises it, never lowers it.
        /// </summary>
        private short wGraphPos;

        public string SmaJointName;
        public int SmaTapID;

        public string MySmaJointAdrs;
        public string MyStorageAdrs;
        public string MyPrefixAdrs;
        /// <summary>
        /// Minutes per chart point; RsGraph_GetStartTime divides by it, so with the default of 1
        /// the offset counts whole minutes.
        /// </summary>
        public UInt32 MyInterval;
        /// <summary>
        /// Chooses the source for RsGraph_GetStartTime: false queries MySmaJointAdrs with a fixed
        /// point-id prefix, and true queries MyStorageAdrs with MyPrefixAdrs as the prefix.
        /// </summary>
        public bool fStorage;
        private bool fMouse;
        public ushort wGraphKind;

        public bool fLoad;

        private DateTime Settingtime;
        public System.Windows.Forms.DataVisualization.Charting.ChartArea MyRsChartArea;

        public double AxisPos;
        public double AxisPos2;
        public double OldAxisPos;
        public double OldAxisPos2;

        private IContainer components;
        private Label label;
        private Label RsLabel;
        private TrackBar RsTrackBar;
        private Label RsLabelTime;
        public Timer timer_60;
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
        private ToolStripMenuItem ToolStripMenuItem_Comp;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem ToolStripMenuItem_Show;
        private ToolStripMenuItem ToolStripMenuItem_Auto;
        private ToolStripSeparator toolStripSeparator4;
        public ComboBox comboBox_Profile;
        private Label textBox;

        /// <summary>
        /// All defaults are assigned before InitializeComponent runs, so they are already in place
        /// whenever the form's setup code reads them.
        /// </summary>
        public RsGraph(RsMain Parent)
        {
            this.RsmainForm = Parent;
            wGraphItem = 8;           // 電圧
            wGraphKind = 0;           // 毎分
            wGraphConcent = 0x01010101;  // 選択1～4
            wGraphComp = 1;           // 比較1
            for (ushort i = 0; i < CompCountMax; i++)
            {
                wGraphType[i] =  0;     // 比較1-4選択（本日）
                wGraphType[i] =  0;     // 比較2-4選択（1時間）
            }
            MySmaJointAdrs = "";
            MyStorageAdrs = "";
            MyPrefixAdrs = "";
            MyInterval = 1;
            fStorage = false;
            fMouse = false;
            wGraphCount = 30;
            wGraphPos = 1;
            wYear   = 0;
            wMonth  = 0;
            wDay    = 0;
            wHour   = 0;
            wMinute = 0;

            fLoad = false;

            AxisPos = 0;
            AxisPos2 = 0;
            OldAxisPos = 0;
            OldAxisPos2 = 0;

            Settingtime = DateTime.Now;
            MyRsChartArea = null;

            InitializeComponent();
        }

        //------------------------------------
        //Toolチップの表示
        //------------------------------------
        public void RsGraph_SetToolTip(Control ControlID, String Message)
        {
            // A new ToolTip is created on every call, titled with the current window caption; it
            // is kept in the form's components, so it is disposed with the form.
            ToolTip tip = new ToolTip(this.components);
            tip.IsBalloon = true;
            tip.ToolTipTitle = this.Text;
            tip.ToolTipIcon = ToolTipIcon.Info;
            tip.SetToolTip(ControlID, Message);
        }

        //------------------------------------
        //プロファイルの設定
        //------------------------------------
        public void RsGraph_SetProfile()
        {
            this.comboBox_Profile.Items.Clear();     //プロファイル名1～10の設定
            for (int no = 1; no <= 10; no++)
            {
                // Profiles live in ten numbered subkeys under the joint's name, so combo index 0
                // holds profile 1 and index 9 holds profile 10.
                string mykey = @"Software\SYRATIX Systems\SmartMultiTap\" + SmaJointName + string.Format(@"\{0}", no);
                // CreateSubKey opens the key or creates it if it is missing, so regkey is a usable
                // key for every slot, even one never saved.
                RegistryKey regkey = Registry.CurrentUser.CreateSubKey(mykey);
                // Each entry text is built in a local, so the form keeps its own Name.
                string name = (string)regkey.GetValue("Name");
                // A slot with no Name value is listed as its number followed by the unset label,
                // so the combo always gets exactly ten entries.
                if (name == null)
                {
                    name = string.Format("{0}.未設定", no);
                }
                else
                {
                    name = string.Format("{0}.{1}", no, name);
                }
                this.comboBox_Profile.Items.Add(name);
                regkey.Close();
            }
        }

        //------------------------------------
        // 計測開始時刻から表示開始時刻を算出する
        //------------------------------------
        public void RsGraph_GetStartTime()
        {
            // For each tap, asks the server for the oldest CURRENT value of outlet 1 in the last
            // ten years, then moves wGraphPos so the chart can scroll back to the earliest data
            // across all taps.
            int t;
            TimeSpan diffTime;

            DateTime NowTime = DateTime.Now;
            DateTime PastTime = DateTime.Now;
            PastTime = PastTime.AddYears(-10);

            query qry = new query();
            qry.id = Guid.NewGuid().ToString();
            qry.type = queryType.storage;
            // Only key[0] is filled and reused for every tap, so each request carries a single
            // time-range condition.
            qry.key = new key[2];

            for (t = 0; t < TapCountMax; t++)
            {
                int keyNo = 0;
                qry.key[keyNo] = new key();
                qry.key[keyNo].attrName = attrNameType.time;              // 時刻で取得
                qry.key[keyNo].select = selectType.minimum;               // 最古データで取得
                qry.key[keyNo].selectSpecified = true;
                qry.key[keyNo].gteq = PastTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                qry.key[keyNo].lt = NowTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string str = NowTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                // The range ends sent are the ones with the space replaced by 'T', giving ISO-8601
                // style timestamps; they replace the strings set a few lines earlier, and each
                // carries a fixed +09:00 offset whatever the local zone.
                string strCnv = str.Replace(' ', 'T');
                qry.key[keyNo].lt = strCnv;

                str = PastTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                strCnv = str.Replace(' ', 'T');
                qry.key[keyNo].gteq = strCnv;

                if (!fStorage)
                {
                    // The point id is the prefix followed by Tap/<t>/Outlet/1/CURRENT, so only
                    // outlet 1 of each tap decides the start time.
                    qry.key[keyNo].id = @"http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + t.ToString() + @"/Outlet/1/CURRENT";
                }
                else
                {
                    qry.key[keyNo].id = MyPrefixAdrs + @"Tap/" + t.ToString() + @"/Outlet/1/CURRENT";
                }

                // A new client is made for each tap and aborted in the finally block, so its
                // channel is released whether the call succeeds or throws.
                FIAPServiceSoapClient Client = new FIAPServiceSoapClient();
                transport Tran = new transport();
                Tran.header = new header();
                Tran.header.query = qry;
                if (!fStorage)
                {
                    Client.Endpoint.Address = new EndpointAddress(MySmaJointAdrs);
                }
                else
                {
                    Client.Endpoint.Address = new EndpointAddress(MyStorageAdrs);
                }
                // IEEE1888管理装置とSOAPで接続を実施
                try
                {
                    // Any exception is swallowed, and the reply is then read from whatever Tran
                    // holds, so one tap that cannot be reached does not stop the loop over the
                    // others.
                    Client.query(ref Tran);
                }
                catch
                {
                }
                finally
                {
                    Client.Abort();
                }

                // 結果返却を含む応答メッセージを解析
                if (Tran != null)
                {
                    body Ebody = Tran.body;

                    if (Ebody != null)
                    {
                        point[] p = Ebody.point;

                        UInt32 cnt;
                        cnt = 0;
                        while ((p != null) && (cnt < p.Length))
                        {
                            value[] val = p[cnt].value;
                            int vcnt = 0;
                            while ((val != null) && (vcnt < val.Length))
                            {
                                DateTime valueTime = val[vcnt].time;
                                diffTime = NowTime - valueTime;
                                // Offset = (minutes since the value − wGraphCount × MyInterval) /
                                // MyInterval, truncated to short. Example: a value 100 minutes old
                                // with 30 points at interval 1 gives (100−30)/1 = 70. At interval
                                // 5 it gives (100−150)/5 = −10, which is below 1, so wGraphPos
                                // stays unchanged.
                                if (wGraphPos < ((short)((diffTime.TotalMinutes - (wGraphCount * MyInterval)) / MyInterval)))
                                {
                                    wGraphPos = (short)((diffTime.TotalMinutes - (wGraphCount * MyInterval)) / MyInterval);
                                }
                                vcnt++;
                            }
                            cnt++;
                        }
                    }
                }
            }
        }
    }
}
