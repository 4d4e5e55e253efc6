/*
 * Shows the newest readings of up to eight chosen outlets in a list, and refreshes them on
 * request, on a one-minute timer, or when a saved profile is picked. Settings live in HKCU under
 * RegKeyBase plus SmaJointName: the item code, eight slot values that each pack a tap and a port,
 * the auto-refresh flag and the chosen profile index; the handlers write them back as they change.
 * RsNewData_GetData does the work: it reads those values, sends an IEEE1888 storage query per slot
 * through FIAPServiceSoapClient to the SmaJoint or storage address, adds the stop and over
 * corrections held by RsmainForm to energy counts, and fills the list. Load builds the columns and
 * state before the first refresh, and fLoad keeps the profile handler idle until Load has
 * finished.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using SmartMultiTap.IEEE1888;
using System.ServiceModel;  // EndpointNotFoundException

namespace SmartMultiTap
{
    public partial class RsNewData : Form
    {
        /// <summary>
        /// Size of one stop record in RsmainForm.StopData; it equals TapCountMax × ConcentCountMax,
        /// so StopData.Count / 32 is the number of stop records.
        /// </summary>
        const int JointCountMax = 32;
        const int TapCountMax = 4;
        const int ConcentCountMax = 8;
        const int ProfileCountMax = 10;

        /// <summary>
        /// Per-joint settings sit under this root plus SmaJointName, and the profiles sit in
        /// numbered subkeys 1 to 10 below that.
        /// </summary>
        const string RegKeyBase = "Software\\SYRATIX Systems\\SmartMultiTap\\";
        /// <summary>
        /// Start of a point id when fStorage is false; the tap number, "/Outlet/", the port number
        /// and an item suffix follow it.
        /// </summary>
        const string PointIdBase = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/";

        /// <summary>
        /// Parent form that supplies outlet names, stop and over corrections, the shared lock and
        /// the busy label.
        /// </summary>
        RsMain RsmainForm;

        /// <summary>
        /// Item code: 1 current, 2 voltage, 4 total energy, 8 power. GetData tests it bit by bit
        /// when building keys and rows.
        /// </summary>
        ushort  wGraphItem;
        /// <summary>
        /// One byte per tap, with bit n-1 of the byte for outlet n; 0x01010101 marks outlet 1 on
        /// taps 0 to 3.
        /// </summary>
        uint    wGraphConcent;

        /// <summary>
        /// Display names by slot (index = slot - 1), filled from RsmainForm's name tables in
        /// GetData; a slot with port 0 keeps whatever name it had, which is null at first.
        /// </summary>
        public string[] MyName = new string[ConcentCountMax];

        /// <summary>
        /// SmaJointName picks the registry key, so it must be set before Load runs; SmaTapID is the
        /// tap of the slot GetData is working on.
        /// </summary>
        public string   SmaJointName;
        public int      SmaTapID;

        /// <summary>
        /// GetData queries MySmaJointAdrs when fStorage is false and MyStorageAdrs when it is true;
        /// MyPrefixAdrs starts the point ids in storage mode.
        /// </summary>
        public string   MySmaJointAdrs;
        public string   MyStorageAdrs;
        public string   MyPrefixAdrs;

        /// <summary>
        /// Chooses both the endpoint and the shape of the point id in GetData.
        /// </summary>
        public bool     fStorage;
        /// <summary>
        /// Stays false until Load ends, so the profile handler does nothing while Load sets the
        /// combo box.
        /// </summary>
        private bool    fLoad;


        // ｺﾝｽﾄﾗｸﾀ
        public RsNewData(RsMain Parent)
        {
            // Load and GetData replace these starting values with registry values before anything
            // is shown.
            RsmainForm          = Parent;

            wGraphItem          = 8;            // 消費電力
            // Outlet 1 on each of taps 0 to 3, the same default that GetData applies when the
            // saved mask is 0.
            wGraphConcent       = 0x01010101;

            MySmaJointAdrs      = "";
            MyStorageAdrs       = "";
            MyPrefixAdrs        = "";

            fStorage            = false;
            fLoad               = false;

            // Controls exist only after this call, so the field setup above cannot touch them.
            InitializeComponent();
        }

        /******************************************/
        // 機能     : ツールチップ
        // 返り値   : 
        // 引き数   :
        //          : Control ControlID ｺﾝﾄﾛｰﾙID
        //          : String Message   メッセージ
        // 処理     :
        /******************************************/
        public void RsNewData_SetToolTip(System.Windows.Forms.Control ControlID, string Message)
        {
            // Each call makes a new balloon ToolTip titled with the form's caption and binds it to
            // one control.
            ToolTip ToolTipControl  = new ToolTip();

            ToolTipControl.IsBalloon    = true;
            ToolTipControl.ToolTipTitle = this.Text;
            ToolTipControl.ToolTipIcon  = ToolTipIcon.Info;
            ToolTipControl.SetToolTip(ControlID , Message );
        }

        /******************************************/
        // 機能     : 組合せ設定名取得処理
        // 返り値   :
        // 引き数   :
        // 処理     : 組合せ設定名をレジストリから読み込み、コンボボックスに設定する
        /******************************************/
        public void RsNewData_SetProfile()
        {
            // Rebuilds the list as ten entries in order, so combo index k corresponds to profile
            // subkey k+1, the mapping the profile handler relies on.
            comboBox_Profile.Items.Clear();

            for (int i = 1; i <= ProfileCountMax; ++i)
            {
                string SubKey1 = RegKeyBase + SmaJointName + string.Format("\\{0}", i);
                // CreateSubKey opens the key or creates it, so a missing profile ends up as an
                // empty key and its entry is shown as unset.
                RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey1);

                // Name is the form's own Name property here; after the loop it holds the tenth
                // label.
                Name    = (string)rk1.GetValue("Name");
                if (Name == null)
                {
                    // Profile 3 with no "Name" value gives "3.未設定"; a stored name "A" gives "3.A".
                    Name = string.Format("{0}.未設定", i);
                }
                else
                {
                    Name = string.Format("{0}.{1}", i, Name);
                }

                comboBox_Profile.Items.Add(Name);
                rk1.Close();
            }

        }

        /******************************************/
        // 機能     : データ取得
        // 返り値   : 
        // 引き数   :
        // 処理     : 表示するコンセントの最新値を取得し、一覧に表示する
        /******************************************/
        public void RsNewData_GetData()
        {
            int     i, j;
            int     Tap;
            int     Port;
            ushort  Indx;
            uint    Slot;

            DateTime   PrevTime;
            DateTime   BaseTime;

            uint Wx;
            uint Wh1;
            double Wh;
            UInt32 OverWh;
            DateTime OverTime;

            // Counts UriFormatException failures over the whole refresh rather than per slot; the
            // third failure ends the refresh.
            int  Retry  = 0;
            // Each slot starts with a newest-value query; in power mode a second query then
            // fetches the previous hour.
            bool fRefer = true;     // true=最新値取得、false=時間範囲指定で取得
            bool BkExpect100Continue;
            bool MyAuto;

            string SubKey1;
            RegistryKey rk1;

            // Starts as true so the finally block has a value to restore even if it runs before
            // the real setting is saved.
            BkExpect100Continue = true;

            // Busy indicator on the parent; the finally block hides it again on every way out.
            RsmainForm.TimerLabelShow(true);

            // 設定
            SubKey1 = RegKeyBase + SmaJointName;
            // A missing value converts to 0 or false, and the defaults below then apply.
            rk1 = Registry.CurrentUser.CreateSubKey(SubKey1);
            wGraphItem      = Convert.ToUInt16(rk1.GetValue("RsGraphItem"));
            wGraphConcent   = Convert.ToUInt32(rk1.GetValue("RsGraphConcent"));
            MyAuto          = Convert.ToBoolean(rk1.GetValue("RsNewDataAuto"));
            rk1.Close();

            // An unset item code falls back to total energy, and an unset mask to the
            // constructor's default.
            if (wGraphItem == 0)
            {
                wGraphItem = 4;             // 総電力量
            }
            if (wGraphConcent == 0)
            {
                wGraphConcent = 0x01010101;
            }

            // The menu marks mirror the saved code; only the exact values 1, 2, 4 and 8 check an
            // item.
            ToolStripMenuItem_Amp.Checked   = false;
            ToolStripMenuItem_Volt.Checked  = false;
            ToolStripMenuItem_Power.Checked = false;
            ToolStripMenuItem_WATT.Checked  = false;

            if (wGraphItem   == 1)              // 電流
            {
                ToolStripMenuItem_Amp.Checked   = true;
            }
            else if (wGraphItem   == 2)         // 電圧
            {
                ToolStripMenuItem_Volt.Checked  = true;
            }
            else if (wGraphItem   == 4)         // 総電力量
            {
                ToolStripMenuItem_Power.Checked = true;
            }
            else if (wGraphItem   == 8)         // 消費電力
            {
                ToolStripMenuItem_WATT.Checked  = true;
            }

            // The saved auto flag switches the timer on every refresh, so a timer that a failed
            // query turned off is switched back on by the next manual refresh when the flag is
            // true.
            ToolStripMenuItem_Auto.Checked  = MyAuto;
            timer_60.Enabled                = MyAuto;

            // A starting value; the power branch sets it from the newest reading before using it.
            PrevTime    = DateTime.Now;
            // Cleared first, so any text shown afterwards comes from this refresh.
            textBox_NewData.Text = "";

            try
            {
                // Any exception not handled below, such as a non-numeric value in UInt32.Parse or
                // an unparsable stop time, ends the refresh in the catch below, which shows its
                // message. Rows added so far stay.
                try
                {
                    // 名前取得
                    for (j = 1; j <= ConcentCountMax; ++ j)
                    {
                        // A slot value is stored as a decimal string; 515 is 0x0203, which gives
                        // tap 2 and port 3.
                        SubKey1 = RegKeyBase + SmaJointName;
                        rk1 = Registry.CurrentUser.CreateSubKey(SubKey1);
                        Slot = Convert.ToUInt32(rk1.GetValue(string.Format("{0}", j)));
                        rk1.Close();

                        Tap     = (int)((Slot >> 8) & 0xFF);
                        Port    = (int)(Slot & 0xFF);
                        // Port 0 means an empty slot. Ports are numbered from 1, hence Port - 1 as
                        // the name index; a tap above 3 leaves the name unchanged.
                        if (Port > 0)
                        {
                            if (Tap == 0)
                            {
                                MyName[j - 1] = RsmainForm.MainConcentName0[Port - 1];
                            }
                            else if (Tap == 1)
                            {
                                MyName[j - 1] = RsmainForm.MainConcentName1[Port - 1];
                            }
                            else if (Tap == 2)
                            {
                                MyName[j - 1] = RsmainForm.MainConcentName2[Port - 1];
                            }
                            else if (Tap == 3)
                            {
                                MyName[j - 1] = RsmainForm.MainConcentName3[Port - 1];
                            }
                        }
                    }

                    // Taken after the name pass and held until the finally block, so other users
                    // of RsmainForm.syncObject wait while the queries run; the returns below still
                    // release it through finally.
                    System.Threading.Monitor.Enter(RsmainForm.syncObject);
                    // The global setting is turned off so the SOAP posts go out without the
                    // Expect: 100-continue header; the saved value is put back in finally.
                    BkExpect100Continue = System.Net.ServicePointManager.Expect100Continue;
                    System.Net.ServicePointManager.Expect100Continue = false;

                    // Menu item k takes slot k's name, while the checks set below go by port
                    // number.
                    ToolStripMenuItem_Concent1.Text = MyName[0];
                    ToolStripMenuItem_Concent2.Text = MyName[1];
                    ToolStripMenuItem_Concent3.Text = MyName[2];
                    ToolStripMenuItem_Concent4.Text = MyName[3];
                    ToolStripMenuItem_Concent5.Text = MyName[4];
                    ToolStripMenuItem_Concent6.Text = MyName[5];
                    ToolStripMenuItem_Concent7.Text = MyName[6];
                    ToolStripMenuItem_Concent8.Text = MyName[7];

                    // Rows of the previous refresh are dropped, so the list shows only this run.
                    if (RsList.Items.Count > 0)
                    {
                        RsList.Items.Clear();
                    }

                    if (wGraphItem == 0)
                    {
                        return;
                    }

                    // Marks of ports that no slot uses any more are cleared first.
                    ToolStripMenuItem_Concent1.Checked = false;
                    ToolStripMenuItem_Concent2.Checked = false;
                    ToolStripMenuItem_Concent3.Checked = false;
                    ToolStripMenuItem_Concent4.Checked = false;
                    ToolStripMenuItem_Concent5.Checked = false;
                    ToolStripMenuItem_Concent6.Checked = false;
                    ToolStripMenuItem_Concent7.Checked = false;
                    ToolStripMenuItem_Concent8.Checked = false;

                    // The second pass reads each slot again and sends its queries.
                    for (j = 1; j <= ConcentCountMax; ++ j)
                    {
                        SubKey1 = RegKeyBase + SmaJointName;
                        rk1 = Registry.CurrentUser.CreateSubKey(SubKey1);
                        Slot = Convert.ToUInt32(rk1.GetValue(string.Format("{0}", j)));
                        rk1.Close();

                        // An empty slot sends no query and adds no row.
                        if (Slot != 0)
                        {
                            Tap     = (int)((Slot >> 8) & 0xFF);
                            Port    = (int)(Slot & 0xFF);

                            // After the loop, SmaTapID is left at the tap of the last non-empty
                            // slot, and the outlet menu handlers shift their bits by that tap.
                            SmaTapID    = Tap;

                            // A port that appears in any non-empty slot ends up checked; the others
                            // stay unchecked from above.
                            if (Port == 1)
                            {
                                ToolStripMenuItem_Concent1.Checked = false;
                            }
                            if (Port == 2)
                            {
                                ToolStripMenuItem_Concent2.Checked = false;
                            }
                            if (Port == 3)
                            {
                                ToolStripMenuItem_Concent3.Checked = false;
                            }
                            if (Port == 4)
                            {
                                ToolStripMenuItem_Concent4.Checked = false;
                            }
                            if (Port == 5)
                            {
                                ToolStripMenuItem_Concent5.Checked = false;
                            }
                            if (Port == 6)
                            {
                                ToolStripMenuItem_Concent6.Checked = false;
                            }
                            if (Port == 7)
                            {
                                ToolStripMenuItem_Concent7.Checked = false;
                            }
                            if (Port == 8)
                            {
                                ToolStripMenuItem_Concent8.Checked = false;
                            }

                            if (Port == 1)
                            {
                                ToolStripMenuItem_Concent1.Checked = true;
                            }
                            if (Port == 2)
                            {
                                ToolStripMenuItem_Concent2.Checked = true;
                            }
                            if (Port == 3)
                            {
                                ToolStripMenuItem_Concent3.Checked = true;
                            }
                            if (Port == 4)
                            {
                                ToolStripMenuItem_Concent4.Checked = true;
                            }
                            if (Port == 5)
                            {
                                ToolStripMenuItem_Concent5.Checked = true;
                            }
                            if (Port == 6)
                            {
                                ToolStripMenuItem_Concent6.Checked = true;
                            }
                            if (Port == 7)
                            {
                                ToolStripMenuItem_Concent7.Checked = true;
                            }
                            if (Port == 8)
                            {
                                ToolStripMenuItem_Concent8.Checked = true;
                            }

                            // Reset for every slot, so the power logic always begins with the
                            // newest reading.
                            fRefer  = true;

                            // 基準時間取得
                            BaseTime        = DateTime.Now;
                            // Drops the seconds of the current time; fractions of a second remain.
                            // The power branch sets BaseTime to the reading's time before the
                            // range query uses it.
                            TimeSpan Sec    = new TimeSpan( 0, 0, 0, BaseTime.Second);
                            BaseTime        = BaseTime - Sec;
                            // Zero means the newest reading for this slot has not been taken yet.
                            Wx              = 0x00000000;

                            // Set by the power branch to send one more query for the same slot.
                            bool fOnceMore;

                            do
                            {
                                fOnceMore   = false;

                                // リクエストメッセージ作成
                                query query         = new query();

                                // Each query gets a fresh GUID as its id.
                                query.id            = System.Guid.NewGuid().ToString();
                                query.type          = queryType.storage;

                                // Room for two keys; with one of the codes 1, 2, 4 or 8 only index
                                // 0 is filled, and key[1] stays null.
                                query.key           = new key[2];

                                Indx    = 0;

                                // The time attribute with maximum select asks the server for the
                                // newest value of the point.
                                if ((wGraphItem & 1) == 1)          // 電流
                                {
                                    query.key[Indx]             = new key();
                                    query.key[Indx].attrName    = attrNameType.time;
                                    query.key[Indx].select      = selectType.maximum;
                                    query.key[Indx].selectSpecified = true;

                                    if (fStorage == false)
                                    {
                                        // With tap 1 and port 3 this gives PointIdBase followed by
                                        // "1/Outlet/3/CURRENT".
                                        query.key[Indx].id      =
                                                    PointIdBase +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/CURRENT";
                                    }
                                    else
                                    {
                                        // In storage mode the same point becomes MyPrefixAdrs +
                                        // "Tap/1/Outlet/3/CURRENT".
                                        query.key[Indx].id      =
                                                    MyPrefixAdrs +
                                                    "Tap/" +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/CURRENT";
                                    }

                                    Indx++;
                                }

                                if ((wGraphItem & 2) == 2)          // 電圧
                                {
                                    query.key[Indx]             = new key();
                                    query.key[Indx].attrName    = attrNameType.time;
                                    query.key[Indx].select      = selectType.maximum;
                                    query.key[Indx].selectSpecified = true;

                                    if (fStorage == false)
                                    {
                                        query.key[Indx].id      =
                                                    PointIdBase +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/VOLTE";
                                    }
                                    else
                                    {
                                        query.key[Indx].id      =
                                                    MyPrefixAdrs +
                                                    "Tap/" +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/VOLTE";
                                    }

                                    Indx++;
                                }

                                // Total energy and power both read the POWER point; power is
                                // worked out from two energy readings.
                                if ((wGraphItem & 4) == 4)          // 総電力量
                                {
                                    query.key[Indx]             = new key();
                                    query.key[Indx].attrName    = attrNameType.time;
                                    query.key[Indx].select      = selectType.maximum;
                                    query.key[Indx].selectSpecified = true;

                                    if (fStorage == false)
                                    {
                                        query.key[Indx].id      =
                                                    PointIdBase +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/POWER";
                                    }
                                    else
                                    {
                                        query.key[Indx].id      =
                                                    MyPrefixAdrs +
                                                    "Tap/" +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/POWER";
                                    }
                                    Indx++;
                                }

                                if ((wGraphItem & 8) == 8)          // 消費電力
                                {
                                    query.key[Indx]             = new key();
                                    query.key[Indx].attrName    = attrNameType.time;
                                    if (fRefer == true)
                                    {
                                        // First pass: newest value, with no time range.
                                        query.key[Indx].select      = selectType.maximum;
                                        query.key[Indx].selectSpecified = true;
                                        query.key[Indx].lteq        = null;
                                        query.key[Indx].gteq        = null;
                                    }
                                    else if (fRefer == false)
                                    {
                                        query.key[Indx].select      = selectType.maximum;
                                        query.key[Indx].selectSpecified = true;

                                        // Second pass: a window that ends one minute before the
                                        // first reading and starts an hour before that, so a
                                        // reading at 12:05:30 gives lteq 12:04:30 and gteq
                                        // 11:04:30; select maximum then picks the newest reading
                                        // in the window.
                                        BaseTime    = BaseTime.AddMinutes(-1);
                                        // Written as date, 'T', time and a fixed +09:00 offset,
                                        // whatever the machine's time zone.
                                        query.key[Indx].lteq        = BaseTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');

                                        BaseTime    = BaseTime.AddMinutes(-60);
                                        query.key[Indx].gteq        = BaseTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                    }

                                    if (fStorage == false)
                                    {
                                        query.key[Indx].id      =
                                                    PointIdBase +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/POWER";
                                    }
                                    else
                                    {
                                        query.key[Indx].id      =
                                                    MyPrefixAdrs +
                                                    "Tap/" +
                                                    SmaTapID.ToString() +
                                                    "/Outlet/" +
                                                    Port.ToString() +
                                                    "/POWER";
                                    }
                                    Indx++;
                                }

                                // SOAPクライアント作成
                                FIAPServiceSoapClient client = new FIAPServiceSoapClient();

                                transport transport = new transport();
                                transport.header = new header();
                                transport.header.query = query;

                                bool fRetry  = true;
                                // Only a UriFormatException sets fRetry, so the other failures
                                // leave through their return.
                                do
                                {
                                    fRetry  = false;

                                    try
                                    {
                                        if (fStorage == false)
                                        {
                                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(MySmaJointAdrs);
                                        }
                                        else
                                        {
                                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(MyStorageAdrs);
                                        }

                                        // The reply comes back in the same transport object, which
                                        // is read below.
                                        client.query(ref transport);
                                    }
                                    catch (UriFormatException ex)
                                    {
                                        // The first and second failures send the query again; the
                                        // third shows the message and ends the refresh.
                                        ++Retry;
                                        if(Retry < 3)
                                        {
                                            fRetry  = true;
                                        }
                                        else
                                        {
                                            // Each failure path turns off the auto timer on the
                                            // form that RsmainForm.fRsNewData holds, so the
                                            // refresh does not run again every minute until auto
                                            // is switched back on.
                                            if ( RsmainForm.fRsNewData != null)
                                            {
                                                RsmainForm.fRsNewData.timer_60.Enabled = false;
                                            }
                                            textBox_NewData.Text = ex.Message;
                                            textBox_NewData.Text = "SmaJointにアクセスできません";

                                            return;
                                        }
                                    }
                                    catch (EndpointNotFoundException ex)
                                    {
                                        // The box ends up with a fixed message chosen by mode,
                                        // SmaJoint address or storage address.
                                        if ( RsmainForm.fRsNewData != null)
                                        {
                                            RsmainForm.fRsNewData.timer_60.Enabled = false;
                                        }
                                        textBox_NewData.Text = ex.Message;
                                        if (fStorage == false)
                                        {
                                            textBox_NewData.Text = "IPアドレスが異なります";
                                        }
                                        else
                                        {
                                            textBox_NewData.Text = "Storage IPアドレスが異なります";
                                        }

                                        return;
                                    }
                                    catch (ProtocolException ex)
                                    {
                                        // A protocol failure shows the exception's own text.
                                        if ( RsmainForm.fRsNewData != null)
                                        {
                                            RsmainForm.fRsNewData.timer_60.Enabled = false;
                                        }

                                        textBox_NewData.Text = ex.Message;

                                        return;
                                    }
                                    catch (TimeoutException ex)
                                    {
                                        // A timeout also stops the timer and ends the whole
                                        // refresh, not only this slot.
                                        if ( RsmainForm.fRsNewData != null)
                                        {
                                            RsmainForm.fRsNewData.timer_60.Enabled = false;
                                        }
                                        textBox_NewData.Text = ex.Message;
                                        textBox_NewData.Text = "タイムアウトエラー";

                                        return;
                                    }
                                } while (fRetry);
                                // The call has finished, so the channel is closed before the reply
                                // is read.
                                client.Abort();     // 接続の解放


                                // An error in the reply header leaves this slot's query loop with
                                // no row, and the next slot goes on.
                                if (transport != null)
                                {
                                    header header = transport.header;
                                    body body = transport.body;

                                    if (header != null)
                                    {
                                        if (header.error != null)
                                        {
                                            break;
                                        }
                                    }

                                    if (body != null)
                                    {
                                        // A null point or value array simply runs no loop passes.
                                        point[] points = body.point;
                                        int point_index;
                                        int value_index;

                                        // Six cells in the same order as the columns made in Load.
                                        string[] val            = new string[6];

                                        for (point_index = 0; points != null && point_index < points.Length; ++ point_index)
                                        {
                                            value[] values = points[point_index].value;

                                            for (value_index = 0; values != null && value_index < values.Length; ++ value_index)
                                            {
                                                DateTime time = values[value_index].time;
                                                // Readings are parsed as UInt32, so a value with a
                                                // decimal point or a minus sign throws and ends the
                                                // refresh in the outer catch.
                                                UInt32 Data = UInt32.Parse(values[value_index].Value);

                                                // Only energy-based items get the corrections: stop
                                                // amounts and over amounts recorded before this
                                                // reading are added to it.
                                                if (
                                                ( (wGraphItem & 8) == 8 ) ||        // 消費電力
                                                ( (wGraphItem & 4) == 4 )           // 総電力量
                                                )
                                                {
                                                    // StopTime is indexed from 1 to the number of stop
                                                    // records; each record earlier than the reading adds
                                                    // its amount for this outlet.
                                                    for (i = 1; i <= (RsmainForm.StopData.Count / JointCountMax); ++ i)
                                                    {
                                                        String TimeS  = (string)RsmainForm.StopTime[i];
                                                        DateTime Time = DateTime.Parse(TimeS);
                                                        if (Time < time)
                                                        {
                                                            // Record i, tap 1, port 3 is entry (i-1)×32 + 8 + 2,
                                                            // so record 2 gives 42.
                                                            String Str2 = (string)RsmainForm.StopData[((i - 1) * TapCountMax * ConcentCountMax) + (Tap * ConcentCountMax) + Port - 1];

                                                            Data += UInt32.Parse(Str2);
                                                        }
                                                    }

                                                    // OverTime and OverData are lists kept per outlet at
                                                    // index Tap×8 + Port - 1, so tap 1 port 3 uses list
                                                    // 10; each entry at or before the reading adds its
                                                    // amount.
                                                    for (i = 0; i < RsmainForm.OverTime[(Tap * ConcentCountMax) + Port - 1].Count; ++ i)
                                                    {
                                                        String TimeS    = (string)RsmainForm.OverTime[(Tap * ConcentCountMax) + Port - 1][i];
                                                        OverTime        = DateTime.Parse(TimeS);
                                                        if (OverTime <= time)
                                                        {
                                                            String SubS     = (string)RsmainForm.OverData[(Tap * ConcentCountMax) + Port - 1][i];
                                                            OverWh          = UInt32.Parse(SubS);

                                                            Data            += OverWh;
                                                        }
                                                    }

                                                    // The corrected value is written back so that the
                                                    // rows and the power calculation below both use it.
                                                    values[value_index].Value = Data.ToString();
                                                }

                                                // Displayed values are the raw number divided by
                                                // 1000, so 1234 is shown as 1.234.
                                                if ((wGraphItem & 1) == 1)
                                                {
                                                    val[0]  = "電流(A)";
                                                    val[1]  = SmaTapID.ToString();
                                                    val[2]  = Port.ToString();
                                                    val[3]  = MyName[j - 1];
                                                    val[4]  = time.ToString("g");
                                                    Wh      = double.Parse(values[value_index].Value) / 1000;
                                                    val[5]  = Wh.ToString();

                                                    RsList.Items.Add(new ListViewItem(val));
                                                }

                                                if ((wGraphItem & 2) == 2)
                                                {
                                                    val[0]  = "電圧(V)";
                                                    val[1]  = SmaTapID.ToString();
                                                    val[2]  = Port.ToString();
                                                    val[3]  = MyName[j - 1];
                                                    val[4]  = time.ToString("g");
                                                    Wh      = double.Parse(values[value_index].Value) / 1000;
                                                    val[5]  = Wh.ToString();

                                                    RsList.Items.Add(new ListViewItem(val));
                                                }

                                                if ((wGraphItem & 4) == 4)
                                                {
                                                    val[0]  = "総電力量(Wh)";
                                                    val[1]  = SmaTapID.ToString();
                                                    val[2]  = Port.ToString();
                                                    val[3]  = MyName[j - 1];
                                                    val[4]  = time.ToString("g");
                                                    Wh      = double.Parse(values[value_index].Value) / 1000;
                                                    val[5]  = Wh.ToString();

                                                    RsList.Items.Add(new ListViewItem(val));
                                                }

                                                // 消費電力
                                                if ((wGraphItem & 8) == 8)
                                                {
                                                    // Adding 1 keeps Wx nonzero even for a reading of 0,
                                                    // so the second pass takes the else branch; a
                                                    // reading of 5000 leaves Wx at 5001.
                                                    if (Wx == 0)
                                                    {
                                                        Wx  = UInt32.Parse(values[value_index].Value);
                                                        Wx  += 1;

                                                        PrevTime  = time;

                                                        // 前の時間帯の値を取得し直す
                                                        fRefer      = false;
                                                        BaseTime    = time;
                                                        fOnceMore   = true;
                                                        // This break leaves the value loop, the check below
                                                        // leaves the point loop, and the do-while sends the
                                                        // range query for the same slot.
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // Takes off the 1 added above to get the newer
                                                        // reading back.
                                                        Wx  -= 1;

                                                        Wh1 = UInt32.Parse(values[value_index].Value);
                                                        // The difference is the newer reading minus the
                                                        // older; when the older reading is larger, the older
                                                        // reading itself is taken as the difference.
                                                        if (Wh1 <= Wx)
                                                        {
                                                            Wx  -= Wh1;
                                                        }
                                                        else
                                                        {
                                                            Wx  = Wh1;
                                                        }

            // 値  × 60 ÷ 経過時間(分) ＝ 消費電力(W)
                                                        // This scales the energy change to a per-hour rate:
                                                        // difference × 60 ÷ minutes between the two
                                                        // readings, taken from their whole time difference,
                                                        // so a gap across the hour or of an hour or more
                                                        // counts in full. For example, 5000 at 12:05 and 4300
                                                        // at 11:58 give 700 × 60 ÷ 7 = 6000, shown as 6.
                                                        Wx  = (uint)(Wx * 60 / (PrevTime - time).TotalMinutes);

                                                        val[0]  = "消費電力(W)";
                                                        val[1]  = SmaTapID.ToString();
                                                        val[2]  = Port.ToString();
                                                        val[3]  = "";
                                                        val[4]  = time.ToString("g") + "-" + PrevTime.ToString("g");

                                                        Wh      = (double)Wx / 1000;
                                                        val[5]  = Wh.ToString();

                                                        // Only the last value of the last point makes a row,
                                                        // and only that row gets the outlet's name.
                                                        if (
                                                        (points.Length - 1 == point_index) &&
                                                        (values.Length - 1 == value_index)
                                                        )
                                                        {
                                                            val[3]  = MyName[j - 1];
                                                            RsList.Items.Add(new ListViewItem(val));
                                                        }

                                                        // Moves the reference to this reading in case more
                                                        // values follow.
                                                        Wx          = UInt32.Parse(values[value_index].Value);
                                                        PrevTime    = time;
                                                    }
                                                }
                                            }

                                            if (fOnceMore)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            } while (fOnceMore);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure shows its text here; rows added before it stay in the
                    // list.
                    textBox_NewData.Text = ex.Message;
                }
            }
            finally
            {
                // Runs on every way out: it restores the global setting, releases the lock, fits
                // the column widths to the headers and hides the busy indicator.
                System.Net.ServicePointManager.Expect100Continue = BkExpect100Continue;
                System.Threading.Monitor.Exit(RsmainForm.syncObject); // ロック解除

                RsList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);   // 列の幅 自動調整

                RsmainForm.TimerLabelShow(false);
            }

        }

        /******************************************/
        // 機能     : Load
        // 返り値   :
        // 引き数 : System.Object sender   イベントの名前
        //        : System.EventArgs e
        // 処理   :
        /******************************************/
        private void RsNewData_Load(object sender, EventArgs e)
        {
            // False during setup, so setting SelectedIndex below does not copy a profile or start
            // an extra refresh.
            fLoad   = false;

            // Six columns in the order of the val array that GetData fills.
            RsList.Columns.Add("項目");
            RsList.Columns.Add("SmaTapID");
            RsList.Columns.Add("コンセント");
            RsList.Columns.Add("名前");
            RsList.Columns.Add("時間");
            RsList.Columns.Add("値");

            // Starting widths only; each refresh resizes the columns to their headers.
            RsList.Columns[0].Width = 100;
            RsList.Columns[1].Width = 100;
            RsList.Columns[2].Width = 100;
            RsList.Columns[3].Width = 100;
            RsList.Columns[4].Width = 100;
            RsList.Columns[5].Width = 100;

            Controls.Add(RsList);

            ushort Prof;
            bool MyGraphAuto;

            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk2 = Registry.CurrentUser.CreateSubKey(SubKey2);
            // An unset item code falls back to total energy, the same as in GetData.
            wGraphItem      = Convert.ToUInt16(rk2.GetValue("RsGraphItem"));
            if (wGraphItem == 0)
            {
                wGraphItem  = 4;            // 総電力量
            }
            MyGraphAuto     = Convert.ToBoolean(rk2.GetValue("RsNewDataAuto"));
            // Combo index 0 to 9 from RsGraphProfile; a missing value gives 0, the first profile.
            Prof            = Convert.ToUInt16(rk2.GetValue("RsGraphProfile"));
            rk2.Close();

            ToolStripMenuItem_Amp.Checked   = false;
            ToolStripMenuItem_Volt.Checked  = false;
            ToolStripMenuItem_Power.Checked = false;
            ToolStripMenuItem_WATT.Checked  = false;

            if (wGraphItem == 1)                // 電流
            {
                ToolStripMenuItem_Amp.Checked   = true;
            }
            else if (wGraphItem == 2)           // 電圧
            {
                ToolStripMenuItem_Volt.Checked  = true;
            }
            else if (wGraphItem == 4)           // 総電力量
            {
                ToolStripMenuItem_Power.Checked = true;
            }
            else if (wGraphItem == 8)           // 消費電力
            {
                ToolStripMenuItem_WATT.Checked  = true;
            }

            // Setting Checked raises CheckedChanged when the value changes, which also sets the
            // timer and saves the same flag again.
            checkBox_Auto.Checked   = MyGraphAuto;
            if (checkBox_Auto.Checked)
            {
                timer_60.Enabled = true;        // 起動時からタイマー動作
            }
            else
            {
                timer_60.Enabled = false;
            }

            // The ten entries must exist before SelectedIndex is set.
            RsNewData_SetProfile();
            comboBox_Profile.SelectedIndex      = (int)Prof;

            // The first refresh, which reads the item code and auto flag again itself.
            RsNewData_GetData();

            RsNewData_SetToolTip(RsList        ,"最新値を表示します");
            RsNewData_SetToolTip(button_update  ,"最新データを更新します");
            RsNewData_SetToolTip(button_setting ,"表示するコンセントの設定を行います");
            RsNewData_SetToolTip(comboBox_Profile ,"保存された組み合わせ設定で表示します");
            RsNewData_SetToolTip(checkBox_Auto ,"自動更新をして表示します");

            // From here on, a profile change copies the slots and refreshes.
            fLoad   = true;
        }

        /******************************************/
        // 機能   : フォームクローズ
        // 返り値 :
        // 引き数 : System.Object sender   イベントの名前
        //        : System.EventArgs e
        // 処理   :
        /******************************************/
        private void RsNewData_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /******************************************/
        // 機能   : 最新値表示
        // 返り値 :
        // 引き数 : System.Object sender   イベントの名前
        //        : System.EventArgs e
        // 処理   : タイマータイムアウトしたタイミングで１回実行される
        /******************************************/
        private void RsNewData_Timer_60(object sender, EventArgs e)
        {
            // Runs each time the 60000 ms interval from InitializeComponent passes while the timer
            // is enabled.
            if (RsList != null)
            {
                RsNewData_GetData();
            }
        }

        /******************************************/
        // 機能     : コンテクトメニュークリック
        // 返り値   :
        // 引き数   : System.Object sender   イベントの名前
        //          : System.EventArgs e
        // 処理     :
        /******************************************/
        private void ToolStripMenuItem_Volt_Click(object sender, EventArgs e)
        {
            // Marks are exclusive; the new code is saved as a string and is used from the next
            // refresh, which the Show item starts.
            ToolStripMenuItem_Amp.Checked = false;
            ToolStripMenuItem_Volt.Checked = true;
            ToolStripMenuItem_Power.Checked = false;
            ToolStripMenuItem_WATT.Checked = false;
            wGraphItem = 2;

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphItem", wGraphItem.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Amp_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem_Amp.Checked = true;
            ToolStripMenuItem_Volt.Checked = false;
            ToolStripMenuItem_Power.Checked = false;
            ToolStripMenuItem_WATT.Checked = false;
            // Current (1); saved and used like the voltage choice.
            wGraphItem = 1;

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphItem", wGraphItem.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Power_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem_Amp.Checked = false;
            ToolStripMenuItem_Volt.Checked = false;
            ToolStripMenuItem_Power.Checked = true;
            ToolStripMenuItem_WATT.Checked = false;
            // Total energy (4); saved and used from the next refresh.
            wGraphItem = 4;

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphItem", wGraphItem.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_WATT_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem_Amp.Checked = false;
            ToolStripMenuItem_Volt.Checked = false;
            ToolStripMenuItem_Power.Checked = false;
            ToolStripMenuItem_WATT.Checked = true;
            // Power (8); the next refresh then uses the two-reading calculation.
            wGraphItem = 8;

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphItem", wGraphItem.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent1_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent1.Checked)
            {
                ToolStripMenuItem_Concent1.Checked = false;
                // Bit 0 of the byte for SmaTapID: with SmaTapID 2 the mask is 1 << 16, which is
                // 0x10000. The next refresh sets the menu marks from the slot table again.
                wGraphConcent &= ~(uint)(1 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent1.Checked = true;
                wGraphConcent |= (uint)(1 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent2_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent2.Checked)
            {
                ToolStripMenuItem_Concent2.Checked = false;
                // Outlet 2 is bit 1 of the tap's byte; tap 1 gives 2 << 8, which is 0x200.
                wGraphConcent &= ~(uint)(2 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent2.Checked = true;
                wGraphConcent |= (uint)(2 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent3_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent3.Checked)
            {
                ToolStripMenuItem_Concent3.Checked = false;
                // Outlet 3 is bit 2 of the tap's byte.
                wGraphConcent &= ~(uint)(4 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent3.Checked = true;
                wGraphConcent |= (uint)(4 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent4_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent4.Checked)
            {
                ToolStripMenuItem_Concent4.Checked = false;
                // Outlet 4 is bit 3 of the tap's byte.
                wGraphConcent &= ~(uint)(8 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent4.Checked = true;
                wGraphConcent |= (uint)(8 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent5_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent5.Checked)
            {
                ToolStripMenuItem_Concent5.Checked = false;
                // Outlet 5 is bit 4 of the tap's byte.
                wGraphConcent &= ~(uint)(16 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent5.Checked = true;
                wGraphConcent |= (uint)(16 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent6_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent6.Checked)
            {
                ToolStripMenuItem_Concent6.Checked = false;
                // Outlet 6 is bit 5 of the tap's byte.
                wGraphConcent &= ~(uint)(32 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent6.Checked = true;
                wGraphConcent |= (uint)(32 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent7_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent7.Checked)
            {
                ToolStripMenuItem_Concent7.Checked = false;
                // Outlet 7 is bit 6 of the tap's byte.
                wGraphConcent &= ~(uint)(64 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent7.Checked = true;
                wGraphConcent |= (uint)(64 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Concent8_Click(object sender, EventArgs e)
        {
            if (ToolStripMenuItem_Concent8.Checked)
            {
                ToolStripMenuItem_Concent8.Checked = false;
                // Outlet 8 is bit 7; for tap 3 that is 128 << 24, the top bit 0x80000000.
                wGraphConcent &= ~(uint)(128 << (SmaTapID << 3));
            }
            else
            {
                ToolStripMenuItem_Concent8.Checked = true;
                wGraphConcent |= (uint)(128 << (SmaTapID << 3));
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            rk1.SetValue("RsGraphConcent", wGraphConcent.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Auto_Click(object sender, EventArgs e)
        {
            // Toggles the timer and saves the flag; checkBox_Auto is left as it is.
            if (ToolStripMenuItem_Auto.Checked)
            {
                ToolStripMenuItem_Auto.Checked = false;
                timer_60.Enabled = false;
            }
            else
            {
                ToolStripMenuItem_Auto.Checked = true;
                timer_60.Enabled = true;
            }

            // プロファイルの保存
            string SubKey2 = RegKeyBase + SmaJointName;
            RegistryKey rk1 = Registry.CurrentUser.CreateSubKey(SubKey2);
            // Saved as "True" or "False"; GetData reads this value and applies it to both the
            // timer and this menu mark.
            rk1.SetValue("RsNewDataAuto", ToolStripMenuItem_Auto.Checked.ToString());
            rk1.Close();
        }

        private void ToolStripMenuItem_Show_Click(object sender, EventArgs e)
        {
            // Refreshes with the saved settings; the ItemClicked handler lets the menu close for
            // this item.
            RsNewData_GetData();
        }

        /******************************************/
        // 機能     : コンテクトメニュークリック
        // 返り値   :
        // 引き数 : System.Object sender   ｺﾝﾃｸﾄ ﾒﾆｭｰｽﾄﾘｯﾌﾟ
        //        : System.Windows.Forms.ToolStripItemClickedEventArgs e
        // 処理   :
        /******************************************/
        private void contextMenuStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            // The menu stays open after a toggle so several items can be changed; only the Show
            // item lets it close.
            contextMenuStrip.AutoClose = false;

            // 自動で閉じる
            if (e.ClickedItem == ToolStripMenuItem_Show)
            {
                contextMenuStrip.AutoClose = true;
            }
        }

        /******************************************/
        // 機能   : 表示全体クリックで、コンテクストメニューを閉じる
        // 返り値 :
        // 引き数 : RsNewData sender
        //        : MouseEventArgs e
        // 処理   :
        /******************************************/
        private void RsNewData_MouseClick(object sender, MouseEventArgs e)
        {
            // The menu does not close by itself, so a click on the form closes it.
            this.contextMenuStrip.Close();
        }

        /******************************************/
        // 機能   : 一覧クリックで、コンテクストメニューを閉じる
        // 返り値 :
        // 引き数 : RsNewData sender
        //        : e
        // 処理   :
        /******************************************/
        private void RsList_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on the list closes the menu as well.
            this.contextMenuStrip.Close();
        }

        /******************************************/
        // 機能     : 更新ｸﾘｯｸ時
        // 返り値   :
        // 引き数   : RsNewData sender
        //          : e
        // 処理     :
        /******************************************/
        private void button_update_Click(object sender, EventArgs e)
        {
            // A manual refresh with the saved settings.
            RsNewData_GetData();
        }

        /******************************************/
        // 機能     : 設定ｸﾘｯｸ時
        // 返り値   :
        // 引き数   : RsNewData sender
        //          : e
        // 処理     :
        /******************************************/
        private void button_setting_Click(object sender, EventArgs e)
        {
            // The busy indicator stays on while the modal dialog is open.
            RsmainForm.TimerLabelShow(true);

            ushort Prof;

            DialogResult result;
            RsSelect RsSelectForm = new RsSelect( RsmainForm );

            // The dialog gets the same joint name, so it edits the key that GetData reads; the
            // kind controls are hidden.
            RsSelectForm.SmaJointName     = SmaJointName;
            RsSelectForm.textBox_Kind.Visible    = false;
            RsSelectForm.comboBox_Kind.Visible   = false;
            RsSelectForm.checkBox_Comp.Visible   = false;

            result              =　RsSelectForm.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Only OK refreshes and reloads the profile list; other results change nothing
                // here.
                RsNewData_GetData();

                string SubKey3 = RegKeyBase + SmaJointName;
                RegistryKey rk3 = Registry.CurrentUser.CreateSubKey(SubKey3);
                Prof = Convert.ToUInt16(rk3.GetValue("RsGraphProfile"));
                rk3.Close();

                // Once fLoad is true, setting the index can run the profile handler, which copies
                // that profile's slots and refreshes again.
                RsNewData_SetProfile();
                comboBox_Profile.SelectedIndex  = (int)Prof;
            }

            RsmainForm.TimerLabelShow(false);
        }

        /******************************************/
        // 機能     : 表示状態変更
        // 返り値   :
        // 引き数   : Object sender
        //          : EventArgs e
        // 処理     :
        /******************************************/
        private void RsNewData_VisibleChanged(object sender, EventArgs e)
        {
        }

        /******************************************/
        // 機能     : プロファイルの読込
        // 返り値   :
        // 引き数   : Object sender
        //          : EventArgs e
        // 処理     :
        /******************************************/
        private void comboBox_Profile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored during Load, because Load refreshes by itself after setting the index.
            if (! fLoad)       // Load前
            {
                return;
            }

            int i;

            // 現在有効のプロファイル番号を記録する（この情報から、プロファイルを読み込む）
            ushort ProfNum  = (ushort)this.comboBox_Profile.SelectedIndex;

            string sSub;
            ushort USub;

            string SubKeyTwo;
            RegistryKey rk2;

            // 選択した組合せ
            string SubKeyThree;
            RegistryKey rk3;

            SubKeyTwo = RegKeyBase + SmaJointName;
            rk2 = Registry.CurrentUser.CreateSubKey(SubKeyTwo);

            // Index k reads subkey k+1, matching the order that RsNewData_SetProfile adds entries.
            SubKeyThree = RegKeyBase + SmaJointName + string.Format("\\{0}", this.comboBox_Profile.SelectedIndex + 1);
            rk3 = Registry.CurrentUser.CreateSubKey(SubKeyThree);

            rk2.SetValue("RsGraphProfile", ProfNum.ToString());

            // 選択した組合せのコンセント設定を反映
            for (i = 1; i <= ConcentCountMax; ++i)
            {
                sSub        = string.Format("{0}", i);
                // A missing value converts to 0, which empties that slot.
                USub        = Convert.ToUInt16(rk3.GetValue(sSub));

                // The profile's slots overwrite the active slots "1" to "8" that GetData reads.
                rk2.SetValue(sSub, USub.ToString());
            }

            rk2.Close();
            rk3.Close();

            // Refreshes with the slots just copied.
            RsNewData_GetData();
        }

        private void checkBox_Auto_CheckedChanged(object sender, EventArgs e)
        {
            // The timer follows the box; the menu's auto mark is updated at the next refresh.
            if (checkBox_Auto.Checked)
            {
                timer_60.Enabled = true;
            }
            else
            {
                timer_60.Enabled = false;
            }

            // 自動更新の設定を保存
            string SubKey1;

            SubKey1             = RegKeyBase + SmaJointName;

            RegistryKey rk1;
            rk1 = Registry.CurrentUser.CreateSubKey(SubKey1);

            // Saved as "True" or "False", which Convert.ToBoolean reads in Load and GetData.
            rk1.SetValue("RsNewDataAuto", checkBox_Auto.Checked.ToString());

            rk1.Close();
        }

    }
}
