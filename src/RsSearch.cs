/*
 * Asks a storage server, through FIAPServiceSoapClient, for one chosen quantity of every outlet on
 * up to four taps over a picked time range, and lists the largest value found for each outlet. The
 * parent RsMain supplies the storage and prefix addresses for SmaJointName, the outlet names, the
 * stored stop and over offsets, and the lock object that a search holds while it runs. On Load the
 * form builds the list columns and restores the quantity stored under RsGraphItem in the registry.
 * The search button then runs RsSearch_SearchData on the UI thread. That method pages through each
 * outlet's range with cursors and adds one RsList row per outlet that returned data.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Timers;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ServiceModel;
using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
    /// <summary>
    /// Holds the search controls and the per-outlet names for one SmaJoint. SmaJointName has to be
    /// set before the form loads, because the registry lookup and the address lookups both use it.
    /// </summary>
    public class RsSearch : System.Windows.Forms.Form
    {
        /// <summary>
        /// Four taps of eight outlets give 32 slots. A tap t counted from 0 and an outlet s counted
        /// from 1 share the flat index t * ConcentCountMax + s - 1, so tap 3, outlet 8 lands at 31.
        /// </summary>
        private const int TapCountMax = 4;    //最大台数
        private const int ConcentCountMax = 8;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton radioButton_POWER;
        private System.Windows.Forms.RadioButton radioButton_VOLTE;
        private System.Windows.Forms.RadioButton radioButton_CURRENT;
        private System.Windows.Forms.DateTimePicker DatePickerAgo;
        private System.Windows.Forms.DateTimePicker TimePicker;
        private System.Windows.Forms.DateTimePicker DatePicker;
        private System.Windows.Forms.DateTimePicker TimePickerAgo;
        private System.Windows.Forms.Button button_Search;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButton_WATT;
        private System.Windows.Forms.TextBox textBox_Search;
        private System.Windows.Forms.ListView RsList;
        private RsMain RsmainForm;        //親フォーム
        public string SmaJointName;     //SmaJoint
        private string MySmaJointAdrs;    //IPアドレス
        private string MyStorageAdrs;    //Storageアドレス
        private string MyPrefixAdrs;      //Prefix
        /// <summary>
        /// Filled during each search from the parent's four name arrays, and used to label the
        /// status text, the result rows and the text collected in allresult.
        /// </summary>
        private string[] MyName = new string[TapCountMax * ConcentCountMax];    //コンセント名称
        /// <summary>
        /// Disposes the designer container only on an explicit Dispose call, then lets the base
        /// Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) //破棄
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates and places the controls. The Ago pickers hold the start of the search range and
        /// the plain pickers its end, and the four radio buttons choose the quantity. The button
        /// click and the form's Load and FormClosing events are wired here; the hidden multiline
        /// textBox collects result text while textBox_Search shows status.
        /// </summary>
        void InitializeComponent()
        {
            this.radioButton_POWER = new System.Windows.Forms.RadioButton();
            this.radioButton_VOLTE = new System.Windows.Forms.RadioButton();
            this.radioButton_CURRENT = new System.Windows.Forms.RadioButton();
            this.DatePickerAgo = new System.Windows.Forms.DateTimePicker();
            this.TimePicker = new System.Windows.Forms.DateTimePicker();
            this.DatePicker = new System.Windows.Forms.DateTimePicker();
            this.TimePickerAgo = new System.Windows.Forms.DateTimePicker();
            this.textBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButton_WATT = new System.Windows.Forms.RadioButton();
            this.textBox_Search = new System.Windows.Forms.TextBox();
            this.button_Search = new System.Windows.Forms.Button();
            this.RsList = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // radioButton_POWER
            // 
            this.radioButton_POWER.AutoSize = true;
            this.radioButton_POWER.Location = new System.Drawing.Point(139, 118);
            this.radioButton_POWER.Name = "radioButton_POWER";
            this.radioButton_POWER.Size = new System.Drawing.Size(71, 16);
            this.radioButton_POWER.TabIndex = 9;
            this.radioButton_POWER.TabStop = true;
            this.radioButton_POWER.Text = "総電力量";
            this.radioButton_POWER.UseVisualStyleBackColor = true;
            // 
            // radioButton_VOLTE
            // 
            this.radioButton_VOLTE.AutoSize = true;
            this.radioButton_VOLTE.Location = new System.Drawing.Point(79, 118);
            this.radioButton_VOLTE.Name = "radioButton_VOLTE";
            this.radioButton_VOLTE.Size = new System.Drawing.Size(47, 16);
            this.radioButton_VOLTE.TabIndex = 8;
            this.radioButton_VOLTE.TabStop = true;
            this.radioButton_VOLTE.Text = "電圧";
            this.radioButton_VOLTE.UseVisualStyleBackColor = true;
            // 
            // radioButton_CURRENT
            // 
            this.radioButton_CURRENT.AutoSize = true;
            this.radioButton_CURRENT.Location = new System.Drawing.Point(19, 118);
            this.radioButton_CURRENT.Name = "radioButton_CURRENT";
            this.radioButton_CURRENT.Size = new System.Drawing.Size(47, 16);
            this.radioButton_CURRENT.TabIndex = 7;
            this.radioButton_CURRENT.TabStop = true;
            this.radioButton_CURRENT.Text = "電流";
            this.radioButton_CURRENT.UseVisualStyleBackColor = true;
            // 
            // DatePickerAgo
            // 
            this.DatePickerAgo.CustomFormat = "";
            this.DatePickerAgo.Location = new System.Drawing.Point(26, 48);
            this.DatePickerAgo.Name = "DatePickerAgo";
            this.DatePickerAgo.Size = new System.Drawing.Size(109, 19);
            this.DatePickerAgo.TabIndex = 2;
            // 
            // TimePicker
            // 
            this.TimePicker.CustomFormat = "HH:mm";
            this.TimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.TimePicker.Location = new System.Drawing.Point(140, 88);
            this.TimePicker.Name = "TimePicker";
            this.TimePicker.ShowUpDown = true;
            this.TimePicker.Size = new System.Drawing.Size(104, 19);
            this.TimePicker.TabIndex = 6;
            // 
            // DatePicker
            // 
            this.DatePicker.Location = new System.Drawing.Point(26, 88);
            this.DatePicker.Name = "DatePicker";
            this.DatePicker.Size = new System.Drawing.Size(109, 19);
            this.DatePicker.TabIndex = 5;
            // 
            // TimePickerAgo
            // 
            this.TimePickerAgo.CustomFormat = "HH:mm";
            this.TimePickerAgo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.TimePickerAgo.Location = new System.Drawing.Point(140, 48);
            this.TimePickerAgo.Name = "TimePickerAgo";
            this.TimePickerAgo.ShowUpDown = true;
            this.TimePickerAgo.Size = new System.Drawing.Size(104, 19);
            this.TimePickerAgo.TabIndex = 3;
            // 
            // textBox
            // 
            this.textBox.Location = new System.Drawing.Point(12, 331);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.Size = new System.Drawing.Size(273, 14);
            this.textBox.TabIndex = 11;
            this.textBox.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "検索期間";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(130, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "～";
            // 
            // radioButton_WATT
            // 
            this.radioButton_WATT.AutoSize = true;
            this.radioButton_WATT.Location = new System.Drawing.Point(223, 118);
            this.radioButton_WATT.Name = "radioButton_WATT";
            this.radioButton_WATT.Size = new System.Drawing.Size(71, 16);
            this.radioButton_WATT.TabIndex = 10;
            this.radioButton_WATT.TabStop = true;
            this.radioButton_WATT.Text = "消費電力";
            this.radioButton_WATT.UseVisualStyleBackColor = true;
            // 
            // textBox_Search
            // 
            this.textBox_Search.Location = new System.Drawing.Point(15, 344);
            this.textBox_Search.Name = "textBox_Search";
            this.textBox_Search.ReadOnly = true;
            this.textBox_Search.Size = new System.Drawing.Size(194, 19);
            this.textBox_Search.TabIndex = 15;
            // 
            // button_Search
            // 
            this.button_Search.Location = new System.Drawing.Point(214, 344);
            this.button_Search.Name = "button_Search";
            this.button_Search.Size = new System.Drawing.Size(80, 23);
            this.button_Search.TabIndex = 14;
            this.button_Search.Text = "最大値検索";
            this.button_Search.UseVisualStyleBackColor = true;
            this.button_Search.Click += new System.EventHandler(this.button_Search_Click);
            // 
            // RsList
            // 
            this.RsList.FullRowSelect = true;
            this.RsList.Location = new System.Drawing.Point(13, 141);
            this.RsList.Name = "RsList";
            this.RsList.Size = new System.Drawing.Size(329, 197);
            this.RsList.TabIndex = 16;
            this.RsList.UseCompatibleStateImageBehavior = false;
            this.RsList.View = System.Windows.Forms.View.Details;  
            // 
            // RsSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(354, 379);
            this.ControlBox = false;
            this.Controls.Add(this.RsList);
            this.Controls.Add(this.textBox_Search);
            this.Controls.Add(this.button_Search);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.TimePickerAgo);
            this.Controls.Add(this.TimePicker);
            this.Controls.Add(this.DatePicker);
            this.Controls.Add(this.DatePickerAgo);
            this.Controls.Add(this.radioButton_WATT);
            this.Controls.Add(this.radioButton_POWER);
            this.Controls.Add(this.radioButton_VOLTE);
            this.Controls.Add(this.radioButton_CURRENT);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSearch";
            this.Text = "検索結果表示";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSearch_FormClosing);
            this.Load += new System.EventHandler(this.RsSearch_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
 
        }

    

        /// <summary>
        /// Stores the parent first so later calls can reach it, and clears the three address
        /// fields, which each search fills again from the parent.
        /// </summary>
        public RsSearch(RsMain Parent)      //親
        {         
            this.RsmainForm = Parent;            
            MySmaJointAdrs = "";    //IPアドレス   
            MyStorageAdrs = "";    //Storageアドレス
            MyPrefixAdrs = "";      //Prefix
            InitializeComponent();
        }

        /// <summary>
        /// Creates a fresh balloon ToolTip on each call, titled with the form's caption, so each
        /// control passed in gets its own tooltip component.
        /// </summary>
        public  void RsSearch_SetToolTip(Control ControlID,string Message)
        {	
            ToolTip temp = new ToolTip();
            temp.IsBalloon = true;
            temp.ToolTipTitle = this.Text;
            temp.ToolTipIcon = ToolTipIcon.Info;
            temp.SetToolTip(ControlID, Message);
	    }
	    /// <summary>
	    /// Called with false as a search starts and with true in its finally block, so the button
	    /// is enabled again even after an early return or an exception.
	    /// </summary>
	    public void RsSearch_EnableButton(bool fEnable)
	    {
            button_Search.Enabled = fEnable;       
	    }
	    /// <summary>
	    /// Builds a query per outlet for the chosen quantity over the picked range and sends it
	    /// repeatedly until no cursor comes back, tracking the largest value per outlet. Current
	    /// and voltage compare the raw value, total energy first adds stored offsets, and power
	    /// turns successive counter readings into an hourly rate. Status goes to textBox_Search,
	    /// and each outlet with a maximum adds one row to RsList.
	    /// </summary>
	    public void RsSearch_SearchData()     //検索
	    {
            UInt16 i;
            int s, t;
            UInt32 tempint, tempmax;		//数値格納用
            // maxwatt holds the largest value seen for the current outlet: raw units for current,
            // voltage and total energy, and an hourly rate for power.
            Double tempwatt, maxwatt;//ワット数格納用
            bool sw;
            String allresult;
            UInt32 difint;
            double difdouble;
            DateTime difTime;
            // Receives the process-wide Expect100Continue setting before the search changes it, so
            // the finally block can put the earlier value back; it starts as true in case that
            // read is never reached.
            bool BkExpect100Continue = true;
            int cnt = 0;

            //各SmaTap
            string[] result = new string[5];    //検索結果格納用

            BkExpect100Continue = true;

            // 19DEC2019 Inheritance
            RsmainForm.TimerLabelShow(true);

            // Refresh forces an immediate repaint, since the search runs on the UI thread and the
            // status text would otherwise not show until it returns.
            textBox_Search.Text = "検索します"; textBox_Search.Refresh();
            RsSearch_EnableButton(false);
            //リストビュークリア
            if (this.RsList.Items.Count > 0)
            {
                this.RsList.Items.Clear();
            }//RsList

            // Collects the text of every outlet that produced a maximum. The finally block copies
            // it to textBox, and the error path checks its length to tell whether anything has
            // been found yet.
            allresult = "";
            try
            {
                // All three lookups use SmaJointName. The storage address becomes each client's
                // endpoint, and the prefix starts every point ID.
                MySmaJointAdrs = RsmainForm.RsEndPointAdrs(SmaJointName); //IPアドレス
                MyStorageAdrs = RsmainForm.RsGetStorageAdrs(SmaJointName); //Storageアドレス
                MyPrefixAdrs = RsmainForm.RsGetPrefixAdrs(SmaJointName); //Prefix
                // Holds the parent's shared lock for the rest of the search. Every return inside
                // the try still passes through the finally block, which releases it.
                Monitor.Enter(RsmainForm.syncObject);

                // ServicePointManager is process-wide, so the old value is kept and restored in
                // finally. With false, HTTP requests send their body without first waiting for a
                // 100 Continue reply.
                BkExpect100Continue = ServicePointManager.Expect100Continue;
                ServicePointManager.Expect100Continue = false;
                textBox.Text = "";
                    //--------------------<検索期間設定>--------------------
                    DateTime EndTime = DateTime.Now;
                    DateTime StartTime = DateTime.Now;

                    //---表示期間<---
                    string DateTimeStr = DatePicker.Value.Year.ToString() + "-";//年
                    DateTimeStr += DatePicker.Value.Month.ToString() + "-";//月
                    DateTimeStr += DatePicker.Value.Day.ToString() + " ";//日

                    string Time = TimePicker.Value.Hour.ToString() + ":";//時
                    Time += TimePicker.Value.Minute.ToString() + ":";//分
                    Time += "00";
                    DateTimeStr += Time;
                    // The picker parts are joined into text and parsed, with seconds fixed at 00.
                    // A time picker at 9:05 gives the time part 9:5:00, which parses as 09:05:00.
                    EndTime = DateTime.Parse(DateTimeStr);    //検索日時
                    DateTimeStr = DatePickerAgo.Value.Year.ToString() + "-";//年
                    DateTimeStr += DatePickerAgo.Value.Month.ToString() + "-";//月
                    DateTimeStr += DatePickerAgo.Value.Day.ToString() + " ";//日

                    Time = TimePickerAgo.Value.Hour.ToString() + ":";//時
                    Time += TimePickerAgo.Value.Minute.ToString() + ":";//分
                    Time += "00";
                    DateTimeStr += Time;
                    // The start comes from the Ago pickers and becomes each key's gteq bound.
                    StartTime = DateTime.Parse(DateTimeStr);    //検索日時

                    //--------------------<始まり>--------------------
                    //トランザクション生成
                    query myquery = new query();
                    // A fresh GUID identifies the query. This query object, or the one the server
                    // returns in its header, is reused for every outlet and page.
                    myquery.id = System.Guid.NewGuid().ToString();  //ID
                    myquery.type = queryType.storage;               //Storageにて実行
                    //key生成
                    myquery.key = new key[TapCountMax * ConcentCountMax];     //最大台数分
                    textBox.Text = "";
                    // The outer loop walks taps 0 to 3 and the inner loop outlets 1 to 8. Each
                    // outlet gets its own query round, its own client and its own maximum.
                    for (t = 0; t < TapCountMax; t++)
                    {
                        for (s = 1; s <= ConcentCountMax; s++)
                        {
                            // Copies this outlet's name from the parent array for tap t; each of
                            // the four arrays is indexed by s - 1.
                            if (t == 0) MyName[ConcentCountMax * t + s - 1] = RsmainForm.MainConcentName0[s - 1];
                            else if (t == 1) MyName[ConcentCountMax * t + s - 1] = RsmainForm.MainConcentName1[s - 1];
                            else if (t == 2) MyName[ConcentCountMax * t + s - 1] = RsmainForm.MainConcentName2[s - 1];
                            else if (t == 3) MyName[ConcentCountMax * t + s - 1] = RsmainForm.MainConcentName3[s - 1];
                            textBox_Search.Text = MyName[ConcentCountMax * t + s - 1] + "検索中"; textBox_Search.Refresh();

                            //変数初期化
                            i = 0;          
                            // difint at 0 marks that no earlier counter reading has been seen for
                            // this outlet, which the power branch relies on.
                            difint = 0;
                            difdouble = 0;
                            //トランザクション生成
                            //複数の条件を同時にコンストラクタで生成できない環境の場合を考慮して
                            //条件(key)の数に従って新規にtransportを作成する
                            difTime = System.DateTime.Now;
                            // Each checked button adds one key and moves i on. The four buttons
                            // share one container, so only one can be checked and only key[0] is
                            // set.
                            if (radioButton_CURRENT.Checked)
                            {
                                myquery.key[i] = new key();                     //初期化
                                myquery.key[i].attrName = attrNameType.time;    //検索属性
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");   //検索開始
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00"); //検索終了
                                // The final bounds replace the space with T, giving text of the
                                // form yyyy-MM-ddTHH:mm:ss+09:00 with a fixed +09:00 offset. gteq
                                // and lteq make both ends of the range inclusive.
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                // Tap numbers start at 0 and outlets at 1, so tap 0, outlet 3 asks
                                // for the point Prefix plus Tap/0/Outlet/3/CURRENT.
                                myquery.key[i].id = MyPrefixAdrs + "Tap/" + t.ToString() + "/Outlet/" + s.ToString() + "/CURRENT";   //Point ID // Prefix(@SmaTapID)/Tap/(Num)/Outlet/(Num)/CURRENT
                                i++; //インクリメント
                            }
                            if (radioButton_VOLTE.Checked)
                            {
                                myquery.key[i] = new key();                     //初期化
                                myquery.key[i].attrName = attrNameType.time;    //検索属性
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");   //検索開始
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00"); //検索終了
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                myquery.key[i].id = MyPrefixAdrs + "Tap/" + t.ToString() + "/Outlet/" + s.ToString() + "/VOLTE";   //Point ID // Prefix(@SmaTapID)/Tap/(Num)/Outlet/(Num)/VOLTE
                                i++; //インクリメント
                            }
                            if (radioButton_POWER.Checked)
                            {
                                myquery.key[i] = new key();                     //初期化
                                myquery.key[i].attrName = attrNameType.time;    //検索属性
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");   //検索開始
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00"); //検索終了
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                myquery.key[i].id = MyPrefixAdrs + "Tap/" + t.ToString() + "/Outlet/" + s.ToString() + "/POWER";   //Point ID // Prefix(@SmaTapID)/Tap/(Num)/Outlet/(Num)/POWER
                                i++; //インクリメント
                            }
                            if (radioButton_WATT.Checked)
                            {
                                myquery.key[i] = new key();                     //初期化
                                myquery.key[i].attrName = attrNameType.time;    //検索属性
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");   //検索開始
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00"); //検索終了
                                myquery.key[i].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                myquery.key[i].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00").Replace(' ', 'T');
                                // The power search asks for the same POWER point as total energy
                                // and derives its rate from successive readings.
                                myquery.key[i].id = MyPrefixAdrs + "Tap/" + t.ToString() + "/Outlet/" + s.ToString() + "/POWER";   //Point ID // Prefix(@SmaTapID)/Tap/(Num)/Outlet/(Num)/POWER
                                i++; //インクリメント
                            }

                            // A new client is made for each outlet and aborted once that outlet's
                            // paging ends.
                            FIAPServiceSoapClient client = new FIAPServiceSoapClient();
                            // A UriFormatException from the storage address is retried until cnt
                            // reaches 3, after which the search ends. cnt is not reset, so the
                            // count runs across all outlets of one search.
                            while (true)
                            {
                                try
                                {
                                    client.Endpoint.Address = new EndpointAddress(MyStorageAdrs);
                                    break;
                                }
                                catch (UriFormatException ex)
                                {
                                    cnt++;
                                    if (cnt < 3) continue;
                                    textBox_Search.Text = ex.Message;
                                    textBox_Search.Text = "SmaJointにアクセスできません";
                                    return;
                                }
                            }
                            // The maximum and the text shown for it start over for each outlet, so
                            // each row reflects one outlet only.
                            textBox.Text = "";
                            tempmax = 0;
                            maxwatt = 0;
                            sw = false;
                            // Repeats the query until the server answers OK with no cursor or
                            // reports an error. Each new transport carries myquery, which may hold
                            // a cursor from the previous answer.
                            while (sw != true)
                            {
                                var transport = new transport();    //トランザクション生成
                                transport.header = new header();    //ヘッダ生成
                                transport.header.query = myquery;   //transportにqueryメッセージを格納

                                try
                                {
                                    // These three failures end the search at once. Any other
                                    // exception falls to the outer catch, which shows its message.
                                    client.query(ref transport);        //server側のqueryメソッドを呼び出す              
                                }
                                catch (EndpointNotFoundException ex)
                                {
                                    textBox_Search.Text = ex.Message;
                                    textBox_Search.Text = "Storage IPアドレスが異なります";
                                    return;
                                }
                                catch (ProtocolException ex)
                                {
                                    textBox_Search.Text = ex.Message;
                                    return;
                                }
                                catch (TimeoutException ex)
                                {
                                    textBox_Search.Text = ex.Message;
                                    return;
                                }

                                if (transport != null)
                                {
                                    var c_header = transport.header;
                                    var c_body = transport.body;

                                    //transport.headerがnullでないか確認
                                    if (c_header != null)
                                    {
                                        if (c_header.OK != null) //nullでないことまで確認できればtransport.header.OKが存在することが自明
                                        {
                                            // Taking the query returned in the header carries the
                                            // server's cursor into the next request, so the next
                                            // pass asks for the following page.
                                            myquery = c_header.query;
                                            var cursor = myquery.cursor;
                                            if (cursor == null)
                                            {
                                                sw = true;
                                            }
                                        }
                                        // An error ends this outlet's loop through break. Setting
                                        // s to ConcentCountMax makes the inner for end, so the
                                        // rest of this tap's outlets are skipped and the search
                                        // goes on with the next tap.
                                        if (c_header.error != null)
                                        {
                                            var eMessage = c_header.error.Value;

                                            // The no-data message appears only if no outlet has
                                            // produced a result so far in this search.
                                            if (allresult.Length == 0)
                                            {
                                                textBox_Search.Text = eMessage;
                                                textBox_Search.Text = "データがありません";
                                            }
                                            sw = true;
                                            s = ConcentCountMax;
                                            break;
                                        }
                                    }//c_header != null
                                    if (c_body != null)
                                    {
                                        var pointSet = c_body.pointSet;
                                        var point = c_body.point;

                                        //pointSetが存在する場合
                                        int pointSetIndex;
                                        if (pointSet != null)
                                        {
                                            for (pointSetIndex = 0; pointSet != null && pointSetIndex < pointSet.Length; pointSetIndex++)
                                            {
                                            }
                                        }
                                        //pointが存在する場合
                                        int pointIndex;
                                        int valueIndex;
                                        // Each point's values are read in order. The power branch
                                        // depends on that order, since it takes each value's
                                        // difference from the one before it.
                                        for (pointIndex = 0; point != null && pointIndex < point.Length; pointIndex++)
                                        {
                                            var value = point[pointIndex].value;
                                            for (valueIndex = 0; value != null && valueIndex < value.Length; valueIndex++)
                                            {
                                                var v_time = value[valueIndex].time;
                                                string v_data = value[valueIndex].Value;
                                                // UInt32.Parse throws on empty, negative or decimal
                                                // text, or text past UInt32.MaxValue. The outer
                                                // catch then ends the whole search and shows its
                                                // message.
                                                tempint = UInt32.Parse(v_data);
                                                // Total energy and power work on the counter after
                                                // the offsets are added, so both see the adjusted
                                                // value in v_data.
                                                if (radioButton_WATT.Checked || radioButton_POWER.Checked) //消費電力
                                                {
                                                    // Adds the stored offsets recorded before this
                                                    // reading's time. StopData holds 32 values per
                                                    // record, indexed by (p - 1) * 32 + t * 8 + (s - 1);
                                                    // for p = 2, t = 1, s = 3 that is 32 + 8 + 2 = 42.
                                                    for (int p = 1; p <= RsmainForm.StopData.Count / (TapCountMax * ConcentCountMax); p++)
                                                    {
                                                        string stoptime = (string)RsmainForm.StopTime[p];
                                                        DateTime Tstoptime = DateTime.Parse(stoptime);
                                                        if (Tstoptime < v_time)
                                                        {
                                                            string stopdata = (string)RsmainForm.StopData[(p - 1) * TapCountMax * ConcentCountMax + t * ConcentCountMax + s - 1];
                                                            tempint += UInt32.Parse(stopdata);
                                                        }
                                                    }
                                                    // OverTime and OverData are per-outlet lists at the
                                                    // flat index, which is 20 for tap 2, outlet 5. An
                                                    // entry is added when its time is at or before the
                                                    // reading's time, unlike the stop offsets, which
                                                    // need a strictly earlier time.
                                                    for (int u = 0; u < RsmainForm.OverTime[t * ConcentCountMax + s - 1].Count; u++)
                                                    {
                                                        string OverTimeStr = (string)RsmainForm.OverTime[t * ConcentCountMax + s - 1][u];
                                                        DateTime OverTimeOBJ = DateTime.Parse(OverTimeStr);
                                                        if (OverTimeOBJ <= v_time)
                                                        {
                                                            string OverDataOBJ = (string)RsmainForm.OverData[t * ConcentCountMax + s - 1][u];
                                                            UInt32 OverDataINT = UInt32.Parse(OverDataOBJ);
                                                            tempint += OverDataINT;
                                                        }
                                                    }
                                                    // The adjusted counter replaces the raw text, so the
                                                    // later parses in the total energy and power
                                                    // branches read the sum.
                                                    v_data = tempint.ToString();
                                                }
                                                // Current and voltage compare the raw reading; the
                                                // two later branches are reached only for total
                                                // energy or power.
                                                if (!radioButton_WATT.Checked && !radioButton_POWER.Checked) //消費電力、総電力量でない場合
                                                {
                                                    tempint = UInt32.Parse(v_data);
                                                    tempwatt = Double.Parse(v_data);
                                                    // Both parses read the same text. Because the
                                                    // comparison is <=, an equal later reading replaces
                                                    // an earlier one, so the row keeps the latest time
                                                    // at which the maximum occurred.
                                                    if (tempmax <= tempint || maxwatt <= tempwatt) //比較して一番大きいものをmax,maxwattに格納する
                                                    {
                                                        tempmax = tempint;
                                                        maxwatt = tempwatt;
                                                        // The shown value is the reading divided by 1000, so
                                                        // a raw 1234 appears as 1.234, while the comparisons
                                                        // keep the raw scale.
                                                        tempwatt = Double.Parse(v_data) / 1000;  //AMP or V
                                                        v_data = tempwatt.ToString();       //消費電力
                                                        textBox.Text = v_time.ToString("g") + " : " + v_data + "\r\n"; //現状表示  
                                                        result[0] = t.ToString();
                                                        result[1] = s.ToString();
                                                        result[2] = MyName[ConcentCountMax * t + s - 1];
                                                        result[3] = v_time.ToString("g");
                                                        result[4] = v_data;
                                                    }
                                                }
                                                else if (radioButton_POWER.Checked) //総電力量
                                                {
                                                    // Here v_data already holds the counter plus its
                                                    // offsets: a raw 5000 with a 1200 offset compares as
                                                    // 6200 and shows as 6.2.
                                                    tempint = UInt32.Parse(v_data);
                                                    tempwatt = Double.Parse(v_data);
                                                    if (tempmax <= tempint || maxwatt <= tempwatt) //比較して一番大きいものをmax,maxwattに格納する
                                                    {
                                                        tempmax = tempint;
                                                        maxwatt = tempwatt;
                                                        tempwatt = Double.Parse(v_data) / 1000;  //AMP or V
                                                        v_data = tempwatt.ToString();       //消費電力
                                                        textBox.Text = v_time.ToString("g") + " : " + v_data + "\r\n"; //現状表示  
                                                        result[0] = t.ToString();
                                                        result[1] = s.ToString();
                                                        result[2] = MyName[ConcentCountMax * t + s - 1];
                                                        result[3] = v_time.ToString("g");
                                                        result[4] = v_data;
                                                    }
                                                }
                                                else if (radioButton_WATT.Checked) //消費電力
                                                {
                                                    // The first reading of an outlet only seeds the
                                                    // difference. It is stored one higher, so even a
                                                    // reading of 0 leaves difint nonzero and the next
                                                    // reading takes the else path.
                                                    if (difint == 0)
                                                    {
                                                        difint = UInt32.Parse(v_data); //先頭用
                                                        difdouble = Double.Parse(v_data);
                                                        difint++; difdouble++;      //差分、２進で切り捨て補正
                                                        difTime = v_time;
                                                    }
                                                    else
                                                    {
                                                        // Undoing the stored +1 restores the previous
                                                        // reading before the subtraction. A previous 1000
                                                        // stored as 1001 goes back to 1000, and a current
                                                        // 1700 then gives 700.
                                                        difint--; difdouble--;      //差分、２進補正
                                                        tempwatt = Double.Parse(v_data);   //現状の値
                                                        tempwatt -= difdouble;      //差分
                                                        // A counter that went down yields 0 instead of a
                                                        // negative rate.
                                                        if (tempwatt < 0) tempwatt = 0;  //差分０超(0未満０に補正)
                                                        difint = UInt32.Parse(v_data);
                                                        difdouble = Double.Parse(v_data);
                                                        difint++; difdouble++;      //次の差分でも補正を戻すため
                                                        // Scales the counter difference to an hourly rate:
                                                        // 60 divided by the minutes between the two readings,
                                                        // taken from their whole time difference, so a gap
                                                        // across the hour or of an hour or more counts in
                                                        // full. Readings 7 minutes apart with a difference of
                                                        // 700 give 700 * 60 / 7 = 6000.
                                                        tempwatt = tempwatt * 60 / (v_time - difTime).TotalMinutes;

                                                        // maxwatt keeps the hourly rate before scaling, so
                                                        // later comparisons stay in one unit while the row
                                                        // shows the rate divided by 1000.
                                                        if (maxwatt <= tempwatt) //比較して一番大きいものをmax,maxwattに格納する
                                                        {
                                                            maxwatt = tempwatt;
                                                            tempwatt = tempwatt / 1000;   //AMP or V
                                                            v_data = tempwatt.ToString();      //消費電力
                                                            textBox.Text = v_time.ToString("g") + " : " + v_data + "\r\n"; //現状表示
                                                            result[0] = t.ToString();
                                                            result[1] = s.ToString();
                                                            result[2] = MyName[ConcentCountMax * t + s - 1];
                                                            // The time column shows the span between the two
                                                            // readings the rate was taken from.
                                                            result[3] = difTime.ToString("g") + "-" + v_time.ToString("g");
                                                            result[4] = v_data;
                                                        }
                                                        // Each later rate covers the gap between consecutive
                                                        // readings. difTime and difint carry over between
                                                        // cursor pages of one outlet but are reset for the
                                                        // next outlet.
                                                        difTime = v_time;
                                                    }//else
                                                }
                                            }//value ForNext
                                        }//point ForNext   
                                    }//c_body != null
                                }//transport ! = null
                            }//while
                            // Abort closes the client at once, without a graceful close exchange.
                            client.Abort();     //接続の解放
                            // textBox is non-empty only when a maximum was recorded for this
                            // outlet, so outlets with no values get no row.
                            if (textBox.Text.Length != 0)
                            {
                                // Prefixes the outlet name and appends the text to allresult. The
                                // row takes its five columns from result: tap, outlet, name, time
                                // and value.
                                textBox.Text = MyName[ConcentCountMax * t + s - 1] + "   " + textBox.Text;
                                allresult += textBox.Text; //取得値表示用
                                textBox.Text = allresult;
                                this.RsList.Items.Add(new ListViewItem(result));    //リストビューに格納
                            }
                        }//コンセント
                    }//タップ
                // Reached only when every tap and outlet has finished without an early return or
                // an exception.
                textBox_Search.Text = "検索しました"; textBox_Search.Refresh();
            }
            catch (Exception ex)
            {
                // Any exception not caught inside, such as a failed UInt32.Parse or
                // DateTime.Parse, ends the search with its message as the status.
                textBox_Search.Text = ex.Message;
            }
            finally
            {
                //--------------------<終わり>--------------------
                ServicePointManager.Expect100Continue = BkExpect100Continue;

                Monitor.Exit(RsmainForm.syncObject);
                RsSearch_EnableButton(true);
                // textBox ends up holding all collected results, also after an early return.
                textBox.Text = allresult;

                // 19DEC2019 Inheritance
                RsmainForm.TimerLabelShow(false);

                // Column widths are fitted to the header text once the rows have been added.
                RsList.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            }
        }//RsSearch_SearchData
        /// <summary>
        /// Reads RsGraphItem under the current user's key for this SmaJoint, creating the key if it
        /// is absent. A missing value converts to 0 and falls back to 0x04, total energy. The
        /// values 0x01, 0x02, 0x04 and 0x08 select current, voltage, total energy and power; any
        /// other nonzero value leaves all four unchecked.
        /// </summary>
        public void RsSearch_GetData()    //前回設定の取得
        {
            //初期化
            UInt16 temp;
            string MY_SMASPACE = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName; //エリア
            RegistryKey objRegKey = Registry.CurrentUser.CreateSubKey(MY_SMASPACE);
            temp = Convert.ToUInt16(objRegKey.GetValue("RsGraphItem"));
            if (temp == 0) temp = 0x04;    //初期値（総電力量）
            objRegKey.Close();//レジストの情報を閉じる
            /*前回設定のUI表示*/
            radioButton_CURRENT.Checked = false;
            radioButton_VOLTE.Checked = false;
            radioButton_POWER.Checked = false;
            radioButton_WATT.Checked = false;
            //消費電流
            if (temp == 0x01)
            {
                radioButton_CURRENT.Checked = true;
            }
            //電圧
            if (temp == 0x02)
            {
                radioButton_VOLTE.Checked = true;
            }
            //総電力
            if (temp == 0x04)
            {
                radioButton_POWER.Checked = true;
            }
            //消費電力
            if (temp == 0x08)
            {
                radioButton_WATT.Checked = true;
            }
        }
	    /// <summary>
	    /// Sets the pickers to a long date and a 24-hour HH:mm time, and adds the five result
	    /// columns at 100 pixels each. It checks power as a default that RsSearch_GetData then
	    /// replaces with the stored choice, and attaches the tooltips.
	    /// </summary>
	    private void RsSearch_Load(object sender, System.EventArgs e)
	    {
	        DatePickerAgo.Format = DateTimePickerFormat.Long;
            TimePickerAgo.Format = DateTimePickerFormat.Custom;
            TimePickerAgo.CustomFormat = "HH:mm";    //hh:mm
            
            DatePicker.Format = DateTimePickerFormat.Long;
            TimePicker.Format = DateTimePickerFormat.Custom;
            TimePicker.CustomFormat = "HH:mm";    //hh:mm

            // The column order matches the result array built during a search: tap, outlet, name,
            // time and value.
            RsList.Columns.Add("SmaTapID");
            RsList.Columns.Add("コンセント");
            RsList.Columns.Add("名前");
            RsList.Columns.Add("時間");
            RsList.Columns.Add("値");
            RsList.Columns[0].Width = 100;
            RsList.Columns[1].Width = 100;
            RsList.Columns[2].Width = 100;
            RsList.Columns[3].Width = 100;
            RsList.Columns[4].Width = 100;
            this.Controls.Add(this.RsList);
       
            radioButton_CURRENT.Checked = false;
            radioButton_VOLTE.Checked = false;
            radioButton_POWER.Checked = false;
	        radioButton_WATT.Checked = true;

            //記録の取得
	        RsSearch_GetData();           
	        //ツールチップ
	        RsSearch_SetToolTip(DatePickerAgo, "検索開始日時を指定します");
	        RsSearch_SetToolTip(TimePickerAgo, "検索開始時刻を指定します");
            RsSearch_SetToolTip(DatePicker, "検索終了日時を指定します");
            RsSearch_SetToolTip(TimePicker, "検索終了時刻を指定します");
            RsSearch_SetToolTip(radioButton_CURRENT, "電流の値で検索します");
            RsSearch_SetToolTip(radioButton_VOLTE, "電圧の値で検索します");
            RsSearch_SetToolTip(radioButton_POWER, "総電力量の値で検索します");
            RsSearch_SetToolTip(radioButton_WATT, "消費電力の値で検索します");
            RsSearch_SetToolTip(textBox, "検索結果を表示します");
            RsSearch_SetToolTip(button_Search, "指定の設定で検索します");
            RsSearch_SetToolTip(RsList, "最大値を表示します");
        }

        private void RsSearch_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
        //-------------------------------------------
        //検索
        private void button_Search_Click(object sender, EventArgs e)
        {
            // Runs the whole search synchronously, so the form stays busy until it returns.
            RsSearch_SearchData();
        }
    }
}
