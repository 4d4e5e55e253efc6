/*
 * Drives a timer-settings form that reads, writes and deletes up to ten schedule entries for one
 * tap and outlet of a device, using an IEEE1888 SOAP client. RsTimer_GetData queries timers 1–5
 * and then 6–10, turns each returned command string into a list row and, for the timer picked in
 * RsTimerNo, into the radio buttons, pickers and weekday boxes. RsTimer_SetData and
 * RsTimer_DeleteData build one command string from those same controls, send it, then call
 * RsTimer_GetData so the list shows what the device now holds. Each of the three network methods
 * holds the parent's syncObject lock, turns off the process-wide Expect100Continue setting and
 * disables the three action buttons until it ends. The fLoad flag keeps the selection and radio
 * handlers silent while controls are being filled, and fChanged_Timer records user edits so that
 * closing the form can ask before discarding them. The endpoint lookup, digest credentials and
 * their expiry live on the parent RsMain form and are shared with it.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using System.Net;

using System.Security.Principal;
using System.ServiceModel;

namespace SmartMultiTap
{
    public partial class RsTimer : Form
    {
        /// <summary>
        /// Display names of outlets 1–8 for the selected tap. RsSmaTapID_SelectedIndexChanged
        /// copies them from the parent's MainConcentName arrays, and RsTimer_GetData shows each
        /// after its number in RsConcentNo; a null entry shows as the number and colon alone,
        /// because string concatenation treats null as empty.
        /// </summary>
        public string[] MyName = new string[ConcentCountMax];
        /// <summary>
        /// Names shown after each tap number in RsSmaTapID when RsTimer_GetData rebuilds that combo
        /// box. This class only reads these entries; a null entry shows as the number and colon
        /// alone.
        /// </summary>
        public string[] MyTapName = new string[TapCountMax];
        /// <summary>
        /// The arrays above are sized from these counts, and RsTimer_GetData indexes MyTapName
        /// and MyName up to them.
        /// </summary>
        private const int TapCountMax = 4;
        private const int ConcentCountMax = 8;

        /// <summary>
        /// Owning main form. It supplies the lock object shared with other threads, the endpoint
        /// lookup for SmaJointName, the digest user, password, lifetime and expiry, the outlet
        /// names for each tap, the fRsSmaJointSetting flag read after a password dialog, and the
        /// busy label toggled by TimerLabelShow.
        /// </summary>
        private RsMain RsmainForm;
        /// <summary>
        /// Passed to RsmainForm.RsEndPointAdrs before every request to get the device address; an
        /// address that Uri cannot parse is retried a limited number of times and then reported in
        /// the message box.
        /// </summary>
        public string SmaJointName;        //選択中のスマコンジョイント名
        /// <summary>
        /// Set by the change handlers and RsTimer_Changed when the user edits a choice, read by
        /// RsTimer_Closing to ask before closing, and cleared after a successful write or delete.
        /// RsTimer_GetData also clears it in its finally block, because filling the controls fires
        /// those same handlers.
        /// </summary>
        public bool fChanged_Timer;
        /// <summary>
        /// While false, the selection and radio handlers return at once. It is false from
        /// construction until RsTimer_GetData first sets it, and RsTimer_GetData drops it again
        /// while rebuilding the two combo boxes, so their SelectedIndexChanged events do not start
        /// a nested read.
        /// </summary>
        private bool fLoad;
//---------------------------------------------------------------------

        public RsTimer(RsMain Parent)
        {
            //インスタンス化
            RsmainForm = Parent;
            //
            fChanged_Timer = false;
            // Both flags are set before InitializeComponent wires the event handlers, so any
            // handler reached while the designer code runs sees fLoad false and returns without
            // reading or marking changes.
            fLoad = false;
            //
            InitializeComponent();
        }

//---------------------------------------------------------------------
        //マウスオーバー時のポップアップ機能の追加
        public void RsTimer_SetToolTip(System.Windows.Forms.Control ControlID, string Message)
        {
            // Each call creates a new ToolTip bound to one control, so RsTimer_Load ends up with
            // one balloon tip object per control. Every tip carries the info icon and uses the
            // form's Text as its title.
            System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
            //吹き出し表示の指定
            toolTip1.IsBalloon = true;
            //ToolTipのタイトルを指定
            toolTip1.ToolTipTitle = this.Text;
            //ToolTipにアイコンを表示する
            toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            //ToolsTipの設定
            toolTip1.SetToolTip(ControlID, Message);
        }

//---------------------------------------------------------------------
        //コントロールをまとめて、使用可（True）、使用不可（False）に切り替える
        public void RsTimer_EnableButton(bool fEnable)
        {
            // Only the three action buttons are toggled; the combo boxes, radios, pickers and
            // weekday boxes keep their current Enabled state. Each network method turns these off
            // before its request and back on in its finally block.
            button_Set.Enabled = fEnable;
            button_Get.Enabled = fEnable;
            button_Delete.Enabled = fEnable;
        }

//---------------------------------------------------------------------
        //スマコンへのデータ書込み処理
        public void RsTimer_SetData()
        {
            //タイムスタンプ設定
            DateTime NowDateTime1        =DateTime.Now;
            // The current local time with seconds and smaller parts dropped, so 14:37:52.8 becomes
            // 14:37:00. It is used as the time stamp of the single value sent to the device.
            DateTime Now =new DateTime(NowDateTime1.Year, NowDateTime1.Month, NowDateTime1.Day, NowDateTime1.Hour, NowDateTime1.Minute, 0, DateTimeKind.Local);

            // Default only; the real setting is read inside the try just after the lock is taken,
            // and the finally block writes this saved value back.
            bool Expect100Save = true;
            int MyConcentNo, MyTapID, MyTimerNo,MySelectDay;
            // Shared by the address retry and the password retry below, so failures of both kinds
            // count toward the same limits of three and four attempts.
            int MyPassCheckCount=0;
            // Set after a password dialog so the next attempt sends the new credentials even when
            // DigestSpan is zero and DigestTime is therefore not in the future.
            bool MyPassFlg = false;
            string MyOption, MyMethod, MyTime, MyDay;

            //ボタンコントロールをまとめて使用不可に切り替える
            RsTimer_EnableButton(false);
            // The form is repainted right away because the request below runs on the UI thread;
            // without the Refresh, the message and the disabled buttons would not appear until the
            // request had finished.
            textBox_Message_Timer.Text = "設定中";
            //画面のコントロールをオートリフレッシュする
            this.Refresh();
            // Everything from taking the lock onward sits inside this try, so every return,
            // including those made from the catch blocks below, passes through the finally that
            // restores Expect100Continue, releases the lock and re-enables the buttons.
            try
            {
                //タイマー設定データ設定（スレッド非同期処理実施中はスキップ）
                //※スレッドとの競合防止
                Monitor.Enter(RsmainForm.syncObject);
                // The lock taken just above waits while any other thread holds
                // RsmainForm.syncObject. Expect100Continue is a process-wide ServicePointManager
                // setting; it is saved here, turned off so requests are posted without first
                // waiting for a 100-continue reply, and restored in finally.
                Expect100Save = System.Net.ServicePointManager.Expect100Continue;
                //Expect100を無効化
                System.Net.ServicePointManager.Expect100Continue = false;

                // Holds the request and then, through the ref call, the device's response; the
                // code after the loop inspects it.
                IEEE1888.transport t;
                // Each pass rebuilds the request from the current controls. The loop is left by
                // break after a successful send, restarted by continue for an address or password
                // retry, or ended by return when a failure is reported.
                while (true)
                {
                    //※配列番号が０から始まるため、正しい番号に更新する[+1]
                    MyConcentNo = RsConcentNo.SelectedIndex + 1; 
                    // Unlike the outlet and timer numbers, the tap index goes into the point id
                    // unchanged, so taps are numbered 0–3 while outlets run 1–8 and timers 1–10.
                    MyTapID = RsSmaTapID.SelectedIndex; 
                    //※配列番号が０から始まるため、正しい番号に更新する[+1]
                    MyTimerNo = RsTimerNo.SelectedIndex + 1;
                    //xmlデータ作成
                    IEEE1888.point[] Points = new IEEE1888.point[1];
                    // Reset on each pass so a retry starts the weekday mask and all text parts
                    // from scratch.
                    MySelectDay= 0;
                    MyOption = "";
                    MyMethod = "";
                    MyTime = "";
                    MyDay = "";
                    //
                    Points[0] = new IEEE1888.point();
                    Points[0].value = new IEEE1888.value[2];
                    //１項目目
                    Points[0].value[0] = new IEEE1888.value();
                    Points[0].value[0].time = Now;
                    Points[0].value[0].timeSpecified = true; //TimeSpanを指定するためには必要
                    // MyOption encodes two choices, Enable/Disable and On/Off. Anything other than
                    // radioButton_Enable checked, including neither radio, takes the DISABLE
                    // branch; if neither On nor Off is checked, MyOption stays empty and the value
                    // starts with the comma before the method.
                    if(radioButton_Enable.Checked)
                    {
                        if(radioButton_On.Checked)
                        {
                            MyOption = "ENABLE,ON";
                        }
                        else if(radioButton_Off.Checked)
                        {
                            MyOption = "ENABLE,OFF";
                        }
                    }
                    else
                    {
                        if (radioButton_On.Checked)
                        {
                            MyOption = "DISABLE,ON";
                        }
                        else if (radioButton_Off.Checked)
                        {
                            MyOption = "DISABLE,OFF";
                        }
                    }
                    //２項目目
                    if (radioButton_Day.Checked) //一回だけ
                    {
                        MyMethod = "ONCE";
                        // The parsed result is not kept; a FormatException thrown here would skip
                        // the send and end the method in the outer catch.
                        DateTime.Parse(DatePicker.Value.Year.ToString() + "-" + DatePicker.Value.Month.ToString() + "-" + DatePicker.Value.Day.ToString() + " " + TimePicker.Value.Hour.ToString() + ":" + TimePicker.Value.Minute.ToString());
                        // {0:d2} pads to at least two digits: month 3, day 5 and 9:07 give 03, 05
                        // and 09:07, while the four-digit year is left as is. Swapping the space
                        // for T yields a value such as ENABLE,ON,ONCE,yyyy-03-05T09:07, which
                        // RsTimer_GetData reads back by cutting at fixed positions.
                        MyTime = string.Format("{0:d2}", DatePicker.Value.Year) + "-" + string.Format("{0:d2}", DatePicker.Value.Month) + "-" + string.Format("{0:d2}", DatePicker.Value.Day) + " " + string.Format("{0:d2}", TimePicker.Value.Hour) + ":" + string.Format("{0:d2}", TimePicker.Value.Minute);
                        Points[0].value[0].Value = MyOption + "," + MyMethod + "," + MyTime.Replace(' ', 'T');
                    }
                    else if (radioButton_Every.Checked) //毎週
                    {
                        // Weekly entries carry only hours and minutes plus a weekday bit mask; the
                        // date picker is not read in this branch.
                        MyMethod = "EVERY";
                        DateTime.Parse(TimePicker.Value.Hour.ToString() + ":" + TimePicker.Value.Minute.ToString());
                        MyTime = string.Format("{0:d2}", TimePicker.Value.Hour) + ":" + string.Format("{0:d2}", TimePicker.Value.Minute);
                        // Bits run from Sunday 0x01 to Saturday 0x40 and the mask is written in
                        // decimal. Monday, Wednesday and Friday give 0x02|0x08|0x20 = 42, so with
                        // 07:05 and Enable plus Off the value reads ENABLE,OFF,EVERY,07:05,42. No
                        // boxes checked gives a mask of 0.
                        if (checkBox_Sunday.Checked) { MySelectDay = MySelectDay | 0x01; } //日曜日
                        if (checkBox_Monday.Checked) { MySelectDay = MySelectDay | 0x02; } //月曜日
                        if (checkBox_Tuesday.Checked) { MySelectDay = MySelectDay | 0x04; } //火曜日
                        if (checkBox_Wednesday.Checked) { MySelectDay = MySelectDay | 0x08; } //水曜日
                        if (checkBox_Thursday.Checked) { MySelectDay = MySelectDay | 0x10; } //木曜日
                        if (checkBox_Friday.Checked) { MySelectDay = MySelectDay | 0x20; } //金曜日
                        if (checkBox_Saturday.Checked) { MySelectDay = MySelectDay | 0x40; } //土曜日
                        MyDay = MySelectDay.ToString();
                        //
                        Points[0].value[0].Value = MyOption + "," + MyMethod + "," + MyTime + "," + MyDay;
                    }




                    // The point id names tap, outlet and timer, so the write targets exactly one
                    // timer entry; RsTimer_GetData builds ids of the same form for its query keys.
                    // If neither mode radio is checked, Value is left unassigned.
                    Points[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + MyTapID + "/Outlet/" + MyConcentNo + "/TIMER/" + MyTimerNo + "/CONFIG";
					//
					t = new IEEE1888.transport();
					// The single point travels inside one pointSet in the body; no header is built
					// for a write.
					t.body = new IEEE1888.body();
					t.body.pointSet = new IEEE1888.pointSet[1];
					t.body.pointSet[0] = new IEEE1888.pointSet();
					t.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap";
					t.body.pointSet[0].point = Points;
					//
					IEEE1888.FIAPServiceSoapClient client = new IEEE1888.FIAPServiceSoapClient();
                    // A fresh client is made on every pass, so credentials set on an earlier
                    // attempt do not carry over; they are applied again only through the condition
                    // below.
                    try
                    {
                        // Uri throws UriFormatException when the address returned by
                        // RsEndPointAdrs cannot be parsed; that case is handled by the first
                        // catch, which retries.
                        Uri uri = new Uri(RsmainForm.RsEndPointAdrs(SmaJointName));
                        client.Endpoint.Address = new EndpointAddress(uri);
                        //認証確認
                        if (RsmainForm.DigestTime > DateTime.Now || MyPassFlg)
                        {
                            // Credentials are attached while the stored digest expiry lies ahead
                            // or right after a password dialog. Each use pushes DigestTime forward
                            // by DigestSpan, so the login stays valid while requests keep coming
                            // within that span: with a 10-minute span, a send at 14:00 keeps it
                            // until 14:10.
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                            RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                            MyPassFlg = false;
                        }
                        //RSに制御コマンド送信
                        client.data(ref t);
                        // client.data has replaced t with the device's response transport, which
                        // the header check after the loop reads.
                        break;
                    }
                    catch (System.UriFormatException exx)
                    {
                        // Three address failures in total end the write: counts 1 and 2 retry,
                        // count 3 reports. The same counter also counts authentication failures,
                        // so earlier password retries leave fewer address retries.
                        MyPassCheckCount++;
                        if (MyPassCheckCount < 3)
                        {
                            continue;
                        }
                        else
                        {
                            // The exception text is replaced at once by the fixed message, so only
                            // the fixed message remains visible to the user.
                            textBox_Message_Timer.Text = exx.Message;
                            textBox_Message_Timer.Text = "SmaJointにアクセスできません";
                            // Returning here still runs the finally block: the lock is released,
                            // Expect100Continue restored and the buttons re-enabled;
                            // fChanged_Timer stays set, as nothing was saved.
                            return;
                        }
                    }
                    catch (System.ServiceModel.EndpointNotFoundException exx)
                    {
                        // EndpointNotFoundException, ProtocolException and TimeoutException are
                        // not retried; the first such failure reports and returns, and the finally
                        // block still runs.
                        textBox_Message_Timer.Text = exx.Message;
                        textBox_Message_Timer.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException exx)
                    {
                        textBox_Message_Timer.Text = exx.Message;
                        return;
                    }
                    catch (System.TimeoutException)
                    {
                        textBox_Message_Timer.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException exx)
                    {
                        // Authentication failure: up to three password dialogs are offered, at
                        // counts 1 to 3. A fourth failure, or a dialog after which
                        // fRsSmaJointSetting is false, reports and returns. Address failures
                        // counted above reduce the number of dialogs left.
                        MyPassCheckCount++;
                        if (MyPassCheckCount < 4)
                        {
                            //認証情報入力画面表示（クローズはPasswordCecho画面からだけ可能）
                            RsPasswordCheck PwCheck = new RsPasswordCheck(RsmainForm);
                            // The lifetime box is preset to 0, which makes DigestSpan zero unless
                            // the user enters another number of minutes.
                            PwCheck.textBox_Time.Text = "0";
                            PwCheck.ShowDialog();
                            // Only when the parent's fRsSmaJointSetting flag is true after the
                            // dialog closes are the entered values taken and the send retried;
                            // otherwise the failure is reported below.
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                //時刻補正指示
                                RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(PwCheck.textBox_Time.Text), 0);
                                // TimeSpan(0, 0, n, 0) is n minutes, the arguments being days,
                                // hours, minutes and seconds. A lifetime of 0 makes DigestTime
                                // equal to now, so only MyPassFlg gets the credentials onto the
                                // next attempt and later requests go without them. A non-numeric
                                // lifetime makes int.Parse throw into the outer catch.
                                RsmainForm.DigestUser = PwCheck.textBox_User.Text;
                                RsmainForm.DigestPass = PwCheck.textBox_Password1.Text;
                                RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                                // Forces the credentials onto the retried request regardless of
                                // DigestTime; it is cleared again once they have been applied.
                                MyPassFlg = true;
                                continue;
                            }
                        }
                        textBox_Message_Timer.Text = exx.Message;
                        textBox_Message_Timer.Text = "パスワードを正しく入力してください";
                        return;
                    }
                }
                //応答データによる処理
                if (t != null)
                {
                    // ヘッダ部
                    IEEE1888.header theader = t.header;
                    string TempStr;
                    // Only the error part of the response header is acted on: the OK branch does
                    // nothing, and a response with no header counts as success.
                    if (theader != null)
                    {
                        // OK
                        if (theader.OK != null)
                        {
                            ;
                        }
                        // エラー
                        if (theader.error != null)
                        {
                            // As with the address failure, the error value is immediately replaced
                            // by the fixed text. Returning here skips the reload and leaves
                            // fChanged_Timer set.
                            TempStr = theader.error.Value; //エラー内容
                            textBox_Message_Timer.Text = TempStr;//エラー内容
                            textBox_Message_Timer.Text = "データがありません";
                            return;
                        }
                    }

                }

                // Reload so the list shows what the device now holds. An error of that read stays
                // shown in place of 設定完了. RsTimer_GetData saves and
                // restores Expect100Continue and the lock around its own work, leaving this
                // method's saved value for the outer finally.
                RsTimer_GetData();
                if (textBox_Message_Timer.Text == "取得完了")
                {
                    textBox_Message_Timer.Text = "設定完了";
                }
                // Cleared only once the save succeeded, so leaving after a failed save still
                // asks for confirmation.
                fChanged_Timer = false;
            }
            catch (Exception exx)
            {
                // Any exception not handled inside the loop, such as other communication failures
                // or a FormatException, ends here with its message shown, and fChanged_Timer stays
                // set.
                textBox_Message_Timer.Text = exx.Message;
            }
            finally
            {
                //Expect100を元に戻す
                System.Net.ServicePointManager.Expect100Continue = Expect100Save;
                //スレッドとの競合防止の解除
                Monitor.Exit(RsmainForm.syncObject);
                //ボタンコントロールを全て使用可に戻す
                RsTimer_EnableButton(true);
            }

        }

//---------------------------------------------------------------------
//---------------------------------------------------------------------------------------
        //スマコンからデータ読込み処理
        public void RsTimer_GetData()
        {
            // Each call re-reads all ten timers of the chosen tap and outlet in two queries of
            // five, rebuilds the list view row by row, and refreshes the edit controls from
            // whichever entry matches RsTimerNo.
            int i, t, j, k;
            // Timers are requested five at a time, 1–5 in the first query and 6–10 in the second,
            // so TimerNoMax is 10, matching the ten entries RsTimer_Load puts in RsTimerNo.
            int TimerSpace = 5;
            int TimerNoMax = TimerSpace * 2;

            // Indexed by timer number minus one; each row is created as its value is read and
            // added to the list at once.
            ListViewItem[] MyTimerItems = new ListViewItem[TimerNoMax];

            // Shared by the address retries of both queries, so three address failures across the
            // two batches end the read.
            int LoadCheck = 0;
            // Cleared while the combo boxes are rebuilt: Items.Clear and restoring SelectedIndex
            // raise SelectedIndexChanged, and with fLoad false those handlers return instead of
            // calling this method again.
            fLoad = false;
            //
            int SaveSelectedIndex;

            //コンセント表示を更新する
            SaveSelectedIndex = RsSmaTapID.SelectedIndex;
            // Rebuilt on each read so the current names in MyTapName are shown. The saved index is
            // put back afterwards; a saved -1 is restored as no selection.
            RsSmaTapID.Items.Clear();
            for (i = 0; i < TapCountMax; i++)//コンボボックスリスト
            {
                //項目を表示順で登録
                RsSmaTapID.Items.Add(String.Format("{0:d2}", i) + " : " + MyTapName[i]);
            }
            RsSmaTapID.SelectedIndex = SaveSelectedIndex;

            //コンセント表示を更新する
            SaveSelectedIndex = RsConcentNo.SelectedIndex;
            // Outlets are listed 1-based, so index 0 shows as 01 : followed by MyName[0], whereas
            // the taps above are listed from 00.
            RsConcentNo.Items.Clear();
            for (i = 0; i < ConcentCountMax; i++)//コンボボックスリスト
            {
                //項目を表示順で登録
                RsConcentNo.Items.Add(String.Format("{0:d2}", (i + 1)) + " : " + MyName[i]);
            }
            RsConcentNo.SelectedIndex = SaveSelectedIndex;
            //
            fLoad = true;


            // Cleared before the query, so a failed read leaves only the rows that arrived before
            // the failure. fLoad is already true again at this point, so radio and checkbox
            // changes made while parsing do run their handlers.
            listView.Items.Clear();

            //ボタンコントロールをまとめて使用不可に切り替える
            RsTimer_EnableButton(false);
            // Shows the parent's busy label; the finally block hides it again on every exit.
            RsmainForm.TimerLabelShow(true);
            textBox_Message_Timer.Text = "取得中";
            //画面のコントロールをオートリフレッシュする
            this.Refresh();

            // Default only; the actual setting is saved after the lock is taken.
            bool Expect100Save = true;
            // When this runs nested inside RsTimer_SetData or RsTimer_DeleteData, the lock is
            // already held on this thread. Monitor is re-entrant, so the inner Enter succeeds at
            // once and the inner Exit in finally leaves the outer hold in place.
            try
            {
                //設定データ読込（スレッド非同期処理実施中はスキップ）
                //※スレッドとの競合防止
                Monitor.Enter(RsmainForm.syncObject);
                //
                Expect100Save = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;


                int MyConcentNo, MyTapID, MySelectDay;
                //※配列番号が０から始まるため、正しい番号に更新する[+1]
                MyConcentNo = RsConcentNo.SelectedIndex + 1;
                // The tap index is used as is (0–3) and the outlet number is index plus one (1–8),
                // both taken from the selections restored above.
                MyTapID = RsSmaTapID.SelectedIndex;
                //xmlハンドラ生成
                IEEE1888.query q = new IEEE1888.query();
                // Each read uses a new query id; the same query object, id included, is sent again
                // for later pages and reused for the second batch.
                q.id = Guid.NewGuid().ToString();
                q.type = IEEE1888.queryType.storage;
                //
                q.key = new IEEE1888.key[8];
                
                // Fills key slots 0–4 with the CONFIG ids of timers 1–5, each keyed on the time
                // attribute. The key array has eight slots, of which each batch fills the first
                // five.
                for (i = 0, t = 1 ; t <= TimerSpace; t++)
                {
                    q.key[i] = new IEEE1888.key();
                    q.key[i].attrName = IEEE1888.attrNameType.time;
                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + MyTapID + "/Outlet/" + MyConcentNo + "/TIMER/" + t + "/CONFIG";
                    i++;
                }
                //
                IEEE1888.FIAPServiceSoapClient client = new IEEE1888.FIAPServiceSoapClient();
                // This loop only sets the endpoint and credentials; the query itself is sent in
                // the next loop. Unlike the write, no password dialog is offered and DigestTime is
                // not extended: credentials go along only while DigestTime lies ahead, and an
                // authentication failure surfaces as an exception in the outer catch.
                while (true)
                {
                    try
                    {
                        Uri uri = new Uri(RsmainForm.RsEndPointAdrs(SmaJointName));
                        client.Endpoint.Address = new EndpointAddress(uri);
                        //認証確認
                        if (RsmainForm.DigestTime > DateTime.Now)
                        {
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                        }
                        break;
                    }
                    catch (System.UriFormatException exx)
                    {
                        LoadCheck++;
                        if (LoadCheck < 3)
                        {
                            continue;
                        }
                        else
                        {
                            textBox_Message_Timer.Text = exx.Message;
                            textBox_Message_Timer.Text = "SmaJointにアクセスできません";
                            return;
                        }
                    }
                }
                // i counts values read across all pages of this batch and gives each its timer
                // number.
                i = 0;
                bool fEnd = false;
                // Paged retrieval: each response with an OK header supplies the query to send
                // next. The loop ends when that query comes back with a null cursor, or returns on
                // an error header or one of the caught exceptions.
                while (!fEnd)
                {
                    //RSにクエリ送信
                    IEEE1888.transport transport = new IEEE1888.transport();
                    transport.header = new IEEE1888.header();
                    transport.header.query = q;
                    //
                    try
                    {
                        // The response replaces transport; its header.query carries the cursor for
                        // the next page.
                        client.query(ref transport);
                    }
                    catch (System.ServiceModel.EndpointNotFoundException exx)
                    {
                        // These three failures end the read at once with a message; any other
                        // exception falls through to the outer catch.
                        textBox_Message_Timer.Text = exx.Message;
                        textBox_Message_Timer.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException exx)
                    {
                        textBox_Message_Timer.Text = exx.Message;
                        return;
                    }
                    catch (System.TimeoutException)
                    {
                        textBox_Message_Timer.Text = "タイムアウトエラー";
                        return;
                    }


                    if (transport != null)
                    {
                        // ヘッダ部
                        IEEE1888.header theader = transport.header;
                        // データ部
                        IEEE1888.body tbody = transport.body;
                        string TempStr;

                        if (theader != null)
                        {
                            // OK
                            if (theader.OK != null)
                            {
                                // Replacing q makes the next pass send the device's own query back
                                // with its cursor, so the following page continues where this one
                                // stopped.
                                q = theader.query;
                                string q_cur = q.cursor;
                                if (q_cur == null)
                                {
                                    fEnd = true;
                                }
                            }

                            // エラー
                            if (theader.error != null)
                            {
                                // Returning here skips 取得完了, so callers that test for that text
                                // keep this message showing.
                                TempStr = theader.error.Value; //エラー内容
                                textBox_Message_Timer.Text = TempStr;//エラー内容
                                textBox_Message_Timer.Text = "データがありません";
                                return;
                            }
                        }
                        // Point sets in the body are walked without effect; only the plain points
                        // carry the timer values read below.
                        if (tbody != null)
                        {
                            // ポイントセット部
                            IEEE1888.pointSet[] tpointSet = tbody.pointSet;
                            // ポイント部
                            IEEE1888.point[] tpoints = tbody.point;
                            // ポイントセット部
                            for (k = 0; tpointSet != null && k < tpointSet.Length; k++)
                            {
                            }
                            // ポイント部
                            for (k = 0; tpoints != null && k < tpoints.Length; k++)
                            {
                                //** タイマー応答データの読込と設定 **
                                IEEE1888.value[] MyValue;
                                // Each value of each returned point becomes one timer row. Rows
                                // are numbered by order of arrival rather than from the point id,
                                // so this relies on the device returning one value per timer in
                                // key order.
                                MyValue = tpoints[k].value;
                                //
                                for (j = 0; MyValue != null && j < MyValue.Length; j++)
                                {
                                     //タイマーの[time]から読み込める値から、
                                     //[time]、[ON/OFF]、[モード]、[日時]、[曜日][有効/無効]を切り出して代入
                                    DateTime MyTime;
                                    MyTime = MyValue[j].time;
                                    // Index 0 holds the value's time as HH:mm:ss; index 1 holds
                                    // the command text that all of the parsing below reads.
                                    string[] MyTimerData = { MyTime.ToString("HH:mm:ss"), MyValue[j].Value };
                                    string MyInfoText;
                                    string MyScheduleText = "", MyTimeText = "", MyDayText = "";
                                    // The command text must be at least six characters; a shorter
                                    // or missing value throws here and the outer catch ends the
                                    // read, keeping the rows added so far.
                                    MyInfoText = MyTimerData[1].Substring(0,6);
                                    // Values are matched by prefix: DELETE and ENABLE take six
                                    // characters, DISABLE seven, and ON or OFF follows the comma
                                    // at position 7 or 8 respectively.
                                    if (MyInfoText.CompareTo("DELETE") == 0)
                                    {
                                        // A DELETE value is only checked for ON or OFF, with no
                                        // effect, and needs at least ten characters for the
                                        // three-character check; MyScheduleText stays empty.
                                        MyInfoText = MyTimerData[1].Substring(7, 2);
                                        if (MyInfoText.CompareTo("ON") == 0)
                                        {
                                        }
                                        MyInfoText = MyTimerData[1].Substring(7, 3);
                                        if (MyInfoText.CompareTo("OFF") == 0)
                                        {
                                        }
                                    }
                                    else
                                    {
                                        MyInfoText = MyTimerData[1].Substring(0, 6);
                                        if (MyInfoText.CompareTo("ENABLE") == 0)
                                        {
                                            // Substring(7, 2) is ON only for ENABLE,ON; for
                                            // ENABLE,OFF it is OF. Substring(7, 3) is OFF only for
                                            // ENABLE,OFF, since ENABLE,ON gives ON followed by the
                                            // comma, so exactly one of the two tests applies.
                                            MyInfoText = MyTimerData[1].Substring(7, 2);
                                            if (MyInfoText.CompareTo("ON") == 0)
                                            {
                                                // MyScheduleText gets the schedule after the prefix:
                                                // ENABLE,ON, is 10 characters, ENABLE,OFF, is 11,
                                                // DISABLE,ON, is 11 and DISABLE,OFF, is 12. From
                                                // DISABLE,OFF,EVERY,07:05,42 this leaves
                                                // EVERY,07:05,42. For DELETE values MyScheduleText stays
                                                // empty.
                                                MyScheduleText = MyTimerData[1].Substring(10);
                                            }
                                            MyInfoText = MyTimerData[1].Substring(7, 3);
                                            if (MyInfoText.CompareTo("OFF") == 0)
                                            {
                                                MyScheduleText = MyTimerData[1].Substring(11);
                                            }
                                        }
                                        else
                                        {
                                            // Anything that is neither DELETE nor ENABLE is tested
                                            // for DISABLE; a value matching none of the three
                                            // prefixes leaves MyScheduleText empty.
                                            MyInfoText = MyTimerData[1].Substring(0, 7);
                                            if (MyInfoText.CompareTo("DISABLE") == 0)
                                            {
                                                // DISABLE followed by its comma is eight characters,
                                                // so ON or OFF is read from position 8 and the
                                                // schedule starts at 11 or 12.
                                                MyInfoText = MyTimerData[1].Substring(8, 2);
                                                if (MyInfoText.CompareTo("ON") == 0)
                                                {
                                                    MyScheduleText = MyTimerData[1].Substring(11);
                                                }
                                                MyInfoText = MyTimerData[1].Substring(8, 3);
                                                if (MyInfoText.CompareTo("OFF") == 0)
                                                {
                                                    MyScheduleText = MyTimerData[1].Substring(12);
                                                }
                                            }
                                        }
                                    }


                                    //タイマー設定状況
                                    t = i + 1;
                                    // Only the entry for the timer chosen in RsTimerNo is copied
                                    // into the edit controls; t is this value's 1-based timer
                                    // number and RsTimerNo's index is 0-based.
                                    if ((t - 1) == RsTimerNo.SelectedIndex)
                                    {
                                        //スマートタップの時間データを読込んで、RSにチェックを入れる
                                        radioButton_Enable.Checked = false;
                                        // Every choice is cleared first so nothing from the
                                        // previously shown timer survives; the matching ones are
                                        // checked again below.
                                        radioButton_Disable.Checked = false;
                                        radioButton_On.Checked = false;
                                        radioButton_Off.Checked = false;
                                        // Unchecking these two can fire
                                        // radioButton_Every_CheckedChanged and
                                        // radioButton_Day_CheckedChanged, which set the enabled
                                        // state of the date picker and weekday boxes; the explicit
                                        // Enabled = false lines that follow override whatever
                                        // those handlers left.
                                        radioButton_Every.Checked = false;
                                        radioButton_Day.Checked = false;
                                        checkBox_Sunday.Checked = false;
                                        checkBox_Monday.Checked = false;
                                        checkBox_Tuesday.Checked = false;
                                        checkBox_Wednesday.Checked = false;
                                        checkBox_Thursday.Checked = false;
                                        checkBox_Friday.Checked = false;
                                        checkBox_Saturday.Checked = false;
                                        // The date picker and weekday boxes all start disabled;
                                        // the ONCE or EVERY branch below enables the ones that
                                        // apply, so a DELETE entry or an unrecognised schedule
                                        // leaves them all off.
                                        DatePicker.Enabled = false;
                                        checkBox_Sunday.Enabled = false;
                                        checkBox_Monday.Enabled = false;
                                        checkBox_Tuesday.Enabled = false;
                                        checkBox_Wednesday.Enabled = false;
                                        checkBox_Thursday.Enabled = false;
                                        checkBox_Friday.Enabled = false;
                                        checkBox_Saturday.Enabled = false;
                                        //
                                        MyInfoText = MyTimerData[1].Substring(0, 6);
                                        // The same prefix rules as above, now applied to the
                                        // controls. The Enable/Disable pair and the On/Off pair
                                        // sit in separate panels, so checking one radio of each
                                        // pair does not clear the other pair.
                                        if(MyInfoText.CompareTo("DELETE") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(7, 2);
                                            if (MyInfoText.CompareTo("ON") == 0)
                                            {
                                            }
                                            MyInfoText = MyTimerData[1].Substring(7, 3);
                                            if (MyInfoText.CompareTo("OFF") == 0)
                                            {
                                            }
                                        }
                                        else
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            if (MyInfoText.CompareTo("ENABLE") == 0)
                                            {
                                                radioButton_Enable.Checked = true;
                                                MyInfoText = MyTimerData[1].Substring(7, 2);
                                                if (MyInfoText.CompareTo("ON") == 0)
                                                {
                                                    radioButton_On.Checked = true;
                                                }
                                                MyInfoText = MyTimerData[1].Substring(7, 3);
                                                if (MyInfoText.CompareTo("OFF") == 0)
                                                {
                                                    radioButton_Off.Checked = true;
                                                }
                                            }
                                            else
                                            {
                                                MyInfoText = MyTimerData[1].Substring(0, 7);
                                                if (MyInfoText.CompareTo("DISABLE") == 0)
                                                {
                                                    radioButton_Disable.Checked = true;
                                                    MyInfoText = MyTimerData[1].Substring(8, 2);
                                                    if (MyInfoText.CompareTo("ON") == 0)
                                                    {
                                                        radioButton_On.Checked = true;
                                                    }
                                                    MyInfoText = MyTimerData[1].Substring(8, 3);
                                                    if (MyInfoText.CompareTo("OFF") == 0)
                                                    {
                                                        radioButton_Off.Checked = true;
                                                    }
                                                }
                                            }
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            // MyScheduleText is empty for DELETE values, so this check
                                            // must stay before the Substring calls on it, which
                                            // would throw on an empty string.
                                            if(MyInfoText.CompareTo("DELETE") != 0)
                                            {
                                                // A non-DELETE value that matched neither ON nor OFF
                                                // leaves MyScheduleText empty, and this Substring
                                                // then throws into the outer catch.
                                                if (MyScheduleText.Substring(0, 4).CompareTo("ONCE") == 0)
                                                {
                                                    radioButton_Day.Checked = true;
                                                    DatePicker.Enabled = true;
                                                    // From ONCE,yyyy-03-05T09:07 this takes
                                                    // yyyy-03-05T09:07 and swaps T for a space so
                                                    // DateTime.Parse reads date and time together. Both
                                                    // pickers get the same value: the date picker shows
                                                    // its date part and the time picker, in HH:mm
                                                    // format, its time.
                                                    MyTimeText = MyScheduleText.Substring(5);
                                                    MyDayText = MyTimeText.Replace('T', ' ');
                                                    DateTime MyOnceTime = DateTime.Parse(MyDayText);
                                                    // Set by value: Mono's DateTimePicker parses Text only in its display format.
                                                    DatePicker.Value = MyOnceTime;
                                                    TimePicker.Value = MyOnceTime;
                                                }
                                                else if (MyScheduleText.Substring(0, 5).CompareTo("EVERY") == 0)
                                                {
                                                    radioButton_Every.Checked = true;
                                                    checkBox_Sunday.Enabled = true;
                                                    checkBox_Monday.Enabled = true;
                                                    checkBox_Tuesday.Enabled = true;
                                                    checkBox_Wednesday.Enabled = true;
                                                    checkBox_Thursday.Enabled = true;
                                                    checkBox_Friday.Enabled = true;
                                                    checkBox_Saturday.Enabled = true;
                                                    // From EVERY,07:05,42 the time is the five
                                                    // characters after EVERY and its comma, and the mask
                                                    // is everything from position 12, here 42.
                                                    MyTimeText = MyScheduleText.Substring(6, 5);
                                                    DateTime MyEveryTime = DateTime.Parse(MyTimeText);
                                                    TimePicker.Value = MyEveryTime;
                                                    //
                                                    MyDayText = MyScheduleText.Substring(12);
                                                    // A non-numeric mask throws and ends the read in
                                                    // the outer catch.
                                                    MySelectDay = int.Parse(MyDayText);
                                                    MyDayText = "";
                                                    // 42 = 0x02|0x08|0x20 checks Monday, Wednesday and
                                                    // Friday and clears the other four; each box is set
                                                    // either way, so the mask alone decides.
                                                    if ((MySelectDay & 0x01) == 0x01) { checkBox_Sunday.Checked = true; } else { checkBox_Sunday.Checked = false; } //日曜日
                                                    if ((MySelectDay & 0x02) == 0x02) { checkBox_Monday.Checked = true; } else { checkBox_Monday.Checked = false; } //月曜日
                                                    if ((MySelectDay & 0x04) == 0x04) { checkBox_Tuesday.Checked = true; } else { checkBox_Tuesday.Checked = false; } //火曜日
                                                    if ((MySelectDay & 0x08) == 0x08) { checkBox_Wednesday.Checked = true; } else { checkBox_Wednesday.Checked = false; } //水曜日
                                                    if ((MySelectDay & 0x10) == 0x10) { checkBox_Thursday.Checked = true; } else { checkBox_Thursday.Checked = false; } //木曜日
                                                    if ((MySelectDay & 0x20) == 0x20) { checkBox_Friday.Checked = true; } else { checkBox_Friday.Checked = false; } //金曜日
                                                    if ((MySelectDay & 0x40) == 0x40) { checkBox_Saturday.Checked = true; } else { checkBox_Saturday.Checked = false; } //土曜日
                                                }
                                            }
                                        }
                                    }
                                    //リストビュー表示
                                    MyTimerItems[(t - 1)] = new ListViewItem();
                                    // The No column shows the timer number; more than ten values
                                    // in one read would overrun MyTimerItems and end the read in
                                    // the outer catch.
                                    MyTimerItems[(t - 1)].Text = t.ToString();//No
                                    //
                                    if(MyTimerData[1] != null)
                                    {
                                        // The first sub-item shows enable state and action, e.g.
                                        // 有効 : ON for ENABLE,ON or 無効 : OFF for DISABLE,OFF;
                                        // DELETE entries get --- instead.
                                        MyInfoText = MyTimerData[1].Substring(0,6);
                                        if(MyInfoText.CompareTo("DELETE") == 0)
                                        {
                                            MyTimerItems[(t - 1)].SubItems.Add("---");
                                        }
                                        else if(MyInfoText.CompareTo("ENABLE") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(7, 2);
                                            if (MyInfoText.CompareTo("ON") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("有効 : ON");
                                            }
                                            MyInfoText = MyTimerData[1].Substring(7, 3);
                                            if (MyInfoText.CompareTo("OFF") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("有効 : OFF");
                                            }
                                        }
                                        else
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 7);
                                            if(MyInfoText.CompareTo("DISABLE") == 0)
                                            {
                                                MyInfoText = MyTimerData[1].Substring(8, 2);
                                                if (MyInfoText.CompareTo("ON") == 0)
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("無効 : ON");
                                                }
                                                MyInfoText = MyTimerData[1].Substring(8, 3);
                                                if (MyInfoText.CompareTo("OFF") == 0)
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("無効 : OFF");
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MyTimerItems[(t - 1)].SubItems.Add("---");
                                    }
                                    //
                                    MyInfoText = MyTimerData[1].Substring(0, 6);
                                    // DELETE rows get no further sub-items; other rows get the
                                    // schedule kind and then its details as two more sub-items.
                                    if(MyInfoText.CompareTo("DELETE") != 0)
                                    {
                                        // For rows other than the selected timer this is the first
                                        // Substring on MyScheduleText, so a non-DELETE value
                                        // without ON or OFF throws here.
                                        if (MyScheduleText.Substring(0, 4).CompareTo("ONCE") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            if (MyInfoText.CompareTo("DELETE") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("固定日");
                                            }
                                            //
                                            MyTimeText = MyScheduleText.Substring(5);
                                            // The next sub-item is the date and time with T
                                            // replaced by a space, e.g. yyyy-03-05 09:07; an empty
                                            // remainder after ONCE shows --- instead.
                                            MyDayText = MyTimeText.Replace('T', ' ');
                                            if (MyDayText.Length != 0)
                                            {
                                                MyInfoText = MyTimerData[1].Substring(0, 6);
                                                if (MyInfoText.CompareTo("DELETE") == 0)
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("---");
                                                }
                                                else
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add(MyDayText);
                                                }
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                        }
                                        else if (MyScheduleText.Substring(0, 5).CompareTo("EVERY") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            if (MyInfoText.CompareTo("DELETE") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("毎週");
                                            }
                                            //
                                            MyDayText = MyScheduleText.Substring(12);
                                            // The mask becomes weekday initials in
                                            // Sunday-to-Saturday bit order: 42 gives 月水金 and 65,
                                            // which is 0x01|0x40, gives 日土. A non-numeric mask
                                            // throws into the outer catch.
                                            MySelectDay = int.Parse(MyDayText);
                                            MyDayText = "";
                                            if ((MySelectDay & 0x01) == 0x01) { MyDayText = MyDayText + "日"; } //日曜日
                                            if ((MySelectDay & 0x02) == 0x02) { MyDayText = MyDayText + "月"; } //月曜日
                                            if ((MySelectDay & 0x04) == 0x04) { MyDayText = MyDayText + "火"; } //火曜日
                                            if ((MySelectDay & 0x08) == 0x08) { MyDayText = MyDayText + "水"; } //水曜日
                                            if ((MySelectDay & 0x10) == 0x10) { MyDayText = MyDayText + "木"; } //木曜日
                                            if ((MySelectDay & 0x20) == 0x20) { MyDayText = MyDayText + "金"; } //金曜日
                                            if ((MySelectDay & 0x40) == 0x40) { MyDayText = MyDayText + "土"; } //土曜日
                                            //
                                            MyTimeText = MyScheduleText.Substring(6, 5);
                                            if (MyTimeText.Length != 0)
                                            {
                                                if (MyDayText.Length != 0)
                                                {
                                                    MyInfoText = MyTimerData[1].Substring(0, 6);
                                                    if (MyInfoText.CompareTo("DELETE") == 0)
                                                    {
                                                        MyTimerItems[(t - 1)].SubItems.Add("---");
                                                    }
                                                    else
                                                    {
                                                        // The cell shows the days followed by the time in
                                                        // brackets, e.g. 月水金(07:05); a mask of 0 yields no
                                                        // initials and the cell shows --- through the else
                                                        // branch.
                                                        MyTimerItems[(t - 1)].SubItems.Add(MyDayText + "(" + MyTimeText + ")");
                                                    }
                                                }
                                                else
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("---");
                                                }
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                        }
                                    }
                                    // Each row is added as soon as it is built, so the list keeps
                                    // the order in which values arrived.
                                    listView.Items.Add(MyTimerItems[(t - 1)]);
                                    // Advances to the next timer number for the next value, across
                                    // points and pages of this batch.
                                    i++;
                                }
                            }
                        }
                    }
                }
//-----------------------------------------------------------------------------------
                //ここから５項目増やす

                for (i = 0, t = (TimerSpace + 1); t <= TimerNoMax; t++)
                {
                    // Reuses q, which now holds the last response's query: its cursor is null,
                    // which is what ended the first loop, so the second batch starts from its
                    // first page under the same query id. Key slots 0–4 are overwritten with
                    // timers 6–10.
                    q.key[i] = new IEEE1888.key();
                    q.key[i].attrName = IEEE1888.attrNameType.time;
                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + MyTapID + "/Outlet/" + MyConcentNo + "/TIMER/" + t + "/CONFIG";
                    i++;
                }
                //
                client = new IEEE1888.FIAPServiceSoapClient();
                // A new client is built and the address and credentials are looked up again.
                // Address failures add to the LoadCheck count left from the first batch, and the
                // read stops once the total reaches three.
                while (true)
                {
                    try
                    {
                        Uri uri = new Uri(RsmainForm.RsEndPointAdrs(SmaJointName));
                        client.Endpoint.Address = new EndpointAddress(uri);
                        //認証確認
                        if (RsmainForm.DigestTime > DateTime.Now)
                        {
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                        }
                        break;
                    }
                    catch (System.UriFormatException exx)
                    {
                        LoadCheck++;
                        if (LoadCheck < 3)
                        {
                            continue;
                        }
                        else
                        {
                            textBox_Message_Timer.Text = exx.Message;
                            textBox_Message_Timer.Text = "SmaJointにアクセスできません";
                            return;
                        }
                    }
                }
                // Starting at 5 numbers the values of this batch as timers 6–10 and places their
                // rows at MyTimerItems[5] through MyTimerItems[9].
                i = TimerSpace;
                fEnd = false;
                // Same paging loop as for the first batch, ending on a null cursor, an error
                // header or a caught exception.
                while (!fEnd)
                {
                    //RSにクエリ送信
                    IEEE1888.transport transport = new IEEE1888.transport();
                    transport.header = new IEEE1888.header();
                    transport.header.query = q;
                    //
                    try
                    {
                        client.query(ref transport);
                    }
                    catch (System.ServiceModel.EndpointNotFoundException exx)
                    {
                        textBox_Message_Timer.Text = exx.Message;
                        textBox_Message_Timer.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException exx)
                    {
                        textBox_Message_Timer.Text = exx.Message;
                        return;
                    }
                    catch (System.TimeoutException)
                    {
                        textBox_Message_Timer.Text = "タイムアウトエラー";
                        return;
                    }


                    if (transport != null)
                    {
                        // ヘッダ部
                        IEEE1888.header theader = transport.header;
                        // データ部
                        IEEE1888.body tbody = transport.body;
                        string TempStr;

                        if (theader != null)
                        {
                            // OK
                            if (theader.OK != null)
                            {
                                // Same cursor hand-off as in the first batch: the returned query
                                // is sent again for the next page.
                                q = theader.query;
                                string q_cur = q.cursor;
                                if (q_cur == null)
                                {
                                    fEnd = true;
                                }
                            }

                            // エラー
                            if (theader.error != null)
                            {
                                TempStr = theader.error.Value; //エラー内容
                                textBox_Message_Timer.Text = TempStr;//エラー内容
                                textBox_Message_Timer.Text = "データがありません";
                                return;
                            }
                        }
                        if (tbody != null)
                        {
                            // ポイントセット部
                            IEEE1888.pointSet[] tpointSet = tbody.pointSet;
                            // ポイント部
                            IEEE1888.point[] tpoints = tbody.point;
                            // ポイントセット部
                            for (k = 0; tpointSet != null && k < tpointSet.Length; k++)
                            {
                            }


                            // ポイント部
                            for (k = 0; tpoints != null && k < tpoints.Length; k++)
                            {
                                //** タイマー応答データの読込と設定 **
                                IEEE1888.value[] MyValue;
                                // As in the first batch, timer numbers come from the running
                                // count, here starting at 6.
                                MyValue = tpoints[k].value;
                                //
                                for (j = 0; MyValue != null && j < MyValue.Length; j++)
                                {
                                    //タイマーの[time]から読み込める値から、
                                    //[time]、[ON/OFF]、[モード]、[日時]、[曜日]
                                    //を切り出して代入
                                    DateTime MyTime;
                                    MyTime = MyValue[j].time;
                                    string[] MyTimerData = { MyTime.ToString("HH:mm:ss"), MyValue[j].Value };
                                    string MyInfoText;
                                    string MyScheduleText = "", MyTimeText = "", MyDayText = "";
                                    // Parsing is the same as for timers 1–5: at least six
                                    // characters, ON or OFF at position 7 or 8, and the schedule
                                    // after the matching prefix.
                                    MyInfoText = MyTimerData[1].Substring(0, 6);
                                    if (MyInfoText.CompareTo("DELETE") == 0)
                                    {
                                        MyInfoText = MyTimerData[1].Substring(7, 2);
                                        if (MyInfoText.CompareTo("ON") == 0)
                                        {
                                        }
                                        MyInfoText = MyTimerData[1].Substring(7, 3);
                                        if (MyInfoText.CompareTo("OFF") == 0)
                                        {
                                        }
                                    }
                                    else
                                    {
                                        MyInfoText = MyTimerData[1].Substring(0, 6);
                                        if (MyInfoText.CompareTo("ENABLE") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(7, 2);
                                            if (MyInfoText.CompareTo("ON") == 0)
                                            {
                                                MyScheduleText = MyTimerData[1].Substring(10);
                                            }
                                            MyInfoText = MyTimerData[1].Substring(7, 3);
                                            if (MyInfoText.CompareTo("OFF") == 0)
                                            {
                                                MyScheduleText = MyTimerData[1].Substring(11);
                                            }
                                        }
                                        else
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 7);
                                            if (MyInfoText.CompareTo("DISABLE") == 0)
                                            {
                                                MyInfoText = MyTimerData[1].Substring(8, 2);
                                                if (MyInfoText.CompareTo("ON") == 0)
                                                {
                                                    MyScheduleText = MyTimerData[1].Substring(11);
                                                }
                                                MyInfoText = MyTimerData[1].Substring(8, 3);
                                                if (MyInfoText.CompareTo("OFF") == 0)
                                                {
                                                    MyScheduleText = MyTimerData[1].Substring(12);
                                                }
                                            }
                                        }
                                    }

                                    //タイマー設定状況
                                    t = i + 1;
                                    // With i starting at 5, selecting 予約 6, which is index 5,
                                    // matches the first value of this batch.
                                    if ((t - 1) == RsTimerNo.SelectedIndex)
                                    {
                                        //スマートタップの時間データを読込んで、RSにチェックを入れる
                                        radioButton_Enable.Checked = false;
                                        radioButton_Disable.Checked = false;
                                        radioButton_On.Checked = false;
                                        radioButton_Off.Checked = false;
                                        radioButton_Every.Checked = false;
                                        radioButton_Day.Checked = false;
                                        checkBox_Sunday.Checked = false;
                                        checkBox_Monday.Checked = false;
                                        checkBox_Tuesday.Checked = false;
                                        checkBox_Wednesday.Checked = false;
                                        checkBox_Thursday.Checked = false;
                                        checkBox_Friday.Checked = false;
                                        checkBox_Saturday.Checked = false;
                                        // As in the first batch, these explicit Enabled settings
                                        // come after the unchecking so they win over whatever the
                                        // Every and Day handlers set.
                                        DatePicker.Enabled = false;
                                        checkBox_Sunday.Enabled = false;
                                        checkBox_Monday.Enabled = false;
                                        checkBox_Tuesday.Enabled = false;
                                        checkBox_Wednesday.Enabled = false;
                                        checkBox_Thursday.Enabled = false;
                                        checkBox_Friday.Enabled = false;
                                        checkBox_Saturday.Enabled = false;
                                        //
                                        MyInfoText = MyTimerData[1].Substring(0, 6);
                                        if (MyInfoText.CompareTo("DELETE") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(7, 2);
                                            if (MyInfoText.CompareTo("ON") == 0)
                                            {
                                            }
                                            MyInfoText = MyTimerData[1].Substring(7, 3);
                                            if (MyInfoText.CompareTo("OFF") == 0)
                                            {
                                            }
                                        }
                                        else
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            if (MyInfoText.CompareTo("ENABLE") == 0)
                                            {
                                                radioButton_Enable.Checked = true;
                                                MyInfoText = MyTimerData[1].Substring(7, 2);
                                                if (MyInfoText.CompareTo("ON") == 0)
                                                {
                                                    radioButton_On.Checked = true;
                                                }
                                                MyInfoText = MyTimerData[1].Substring(7, 3);
                                                if (MyInfoText.CompareTo("OFF") == 0)
                                                {
                                                    radioButton_Off.Checked = true;
                                                }
                                            }
                                            else
                                            {
                                                MyInfoText = MyTimerData[1].Substring(0, 7);
                                                if (MyInfoText.CompareTo("DISABLE") == 0)
                                                {
                                                    radioButton_Disable.Checked = true;
                                                    MyInfoText = MyTimerData[1].Substring(8, 2);
                                                    if (MyInfoText.CompareTo("ON") == 0)
                                                    {
                                                        radioButton_On.Checked = true;
                                                    }
                                                    MyInfoText = MyTimerData[1].Substring(8, 3);
                                                    if (MyInfoText.CompareTo("OFF") == 0)
                                                    {
                                                        radioButton_Off.Checked = true;
                                                    }
                                                }
                                            }
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            // Same order requirement as in the first batch: the
                                            // DELETE test must come before the Substring calls on
                                            // MyScheduleText.
                                            if (MyInfoText.CompareTo("DELETE") != 0)
                                            {
                                                if (MyScheduleText.Substring(0, 4).CompareTo("ONCE") == 0)
                                                {
                                                    radioButton_Day.Checked = true;
                                                    DatePicker.Enabled = true;
                                                    MyTimeText = MyScheduleText.Substring(5);
                                                    MyDayText = MyTimeText.Replace('T', ' ');
                                                    DateTime MyOnceTime = DateTime.Parse(MyDayText);
                                                    DatePicker.Value = MyOnceTime;
                                                    TimePicker.Value = MyOnceTime;
                                                }
                                                else if (MyScheduleText.Substring(0,5).CompareTo("EVERY") == 0)
                                                {
                                                    radioButton_Every.Checked = true;
                                                    checkBox_Sunday.Enabled = true;
                                                    checkBox_Monday.Enabled = true;
                                                    checkBox_Tuesday.Enabled = true;
                                                    checkBox_Wednesday.Enabled = true;
                                                    checkBox_Thursday.Enabled = true;
                                                    checkBox_Friday.Enabled = true;
                                                    checkBox_Saturday.Enabled = true;
                                                    MyTimeText = MyScheduleText.Substring(6, 5);
                                                    DateTime MyEveryTime = DateTime.Parse(MyTimeText);
                                                    TimePicker.Value = MyEveryTime;
                                                    //
                                                    MyDayText = MyScheduleText.Substring(12);
                                                    // A non-numeric mask throws here as well and ends
                                                    // the read in the outer catch, after the rows for
                                                    // timers 1–5 are already listed.
                                                    MySelectDay = int.Parse(MyDayText);
                                                    MyDayText = "";
                                                    if ((MySelectDay & 0x01) == 0x01) { checkBox_Sunday.Checked = true; } else { checkBox_Sunday.Checked = false; } //日曜日
                                                    if ((MySelectDay & 0x02) == 0x02) { checkBox_Monday.Checked = true; } else { checkBox_Monday.Checked = false; } //月曜日
                                                    if ((MySelectDay & 0x04) == 0x04) { checkBox_Tuesday.Checked = true; } else { checkBox_Tuesday.Checked = false; } //火曜日
                                                    if ((MySelectDay & 0x08) == 0x08) { checkBox_Wednesday.Checked = true; } else { checkBox_Wednesday.Checked = false; } //水曜日
                                                    if ((MySelectDay & 0x10) == 0x10) { checkBox_Thursday.Checked = true; } else { checkBox_Thursday.Checked = false; } //木曜日
                                                    if ((MySelectDay & 0x20) == 0x20) { checkBox_Friday.Checked = true; } else { checkBox_Friday.Checked = false; } //金曜日
                                                    if ((MySelectDay & 0x40) == 0x40) { checkBox_Saturday.Checked = true; } else { checkBox_Saturday.Checked = false; } //土曜日
                                                }
                                            }
                                        }
                                    }
                                    //リストビュー表示
                                    MyTimerItems[(t - 1)] = new ListViewItem();
                                    // Timer numbers 6–10 use slots 5–9 of MyTimerItems; an
                                    // eleventh value overall would overrun the array.
                                    MyTimerItems[(t - 1)].Text = t.ToString();//No
                                    //
                                    if (MyTimerData[1] != null)
                                    {
                                        MyInfoText = MyTimerData[1].Substring(0, 6);
                                        if (MyInfoText.CompareTo("DELETE") == 0)
                                        {
                                            MyTimerItems[(t - 1)].SubItems.Add("---");
                                        }
                                        else if (MyInfoText.CompareTo("ENABLE") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(7, 2);
                                            if (MyInfoText.CompareTo("ON") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("有効 : ON");
                                            }
                                            MyInfoText = MyTimerData[1].Substring(7, 3);
                                            if (MyInfoText.CompareTo("OFF") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("有効 : OFF");
                                            }
                                        }
                                        else
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 7);
                                            if (MyInfoText.CompareTo("DISABLE") == 0)
                                            {
                                                MyInfoText = MyTimerData[1].Substring(8, 2);
                                                if (MyInfoText.CompareTo("ON") == 0)
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("無効 : ON");
                                                }
                                                MyInfoText = MyTimerData[1].Substring(8, 3);
                                                if (MyInfoText.CompareTo("OFF") == 0)
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("無効 : OFF");
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MyTimerItems[(t - 1)].SubItems.Add("---");
                                    }
                                    //
                                    MyInfoText = MyTimerData[1].Substring(0, 6);
                                    // Same schedule sub-items as for timers 1–5: kind, then date
                                    // and time or weekdays and time.
                                    if (MyInfoText.CompareTo("DELETE") != 0)
                                    {
                                        if (MyScheduleText.Substring(0, 4).CompareTo("ONCE") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            if (MyInfoText.CompareTo("DELETE") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("固定日");
                                            }
                                            //
                                            MyTimeText = MyScheduleText.Substring(5);
                                            MyDayText = MyTimeText.Replace('T', ' ');
                                            if (MyDayText.Length != 0)
                                            {
                                                MyInfoText = MyTimerData[1].Substring(0, 6);
                                                if (MyInfoText.CompareTo("DELETE") == 0)
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("---");
                                                }
                                                else
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add(MyDayText);
                                                }
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                        }
                                        else if (MyScheduleText.Substring(0, 5).CompareTo("EVERY") == 0)
                                        {
                                            MyInfoText = MyTimerData[1].Substring(0, 6);
                                            if (MyInfoText.CompareTo("DELETE") == 0)
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("毎週");
                                            }
                                            //
                                            MyDayText = MyScheduleText.Substring(12);
                                            // Weekday initials again follow Sunday-to-Saturday bit
                                            // order; mask 3, which is 0x01|0x02, gives 日月.
                                            MySelectDay = int.Parse(MyDayText);
                                            MyDayText = "";
                                            if ((MySelectDay & 0x01) == 0x01) { MyDayText = MyDayText + "日"; } //日曜日
                                            if ((MySelectDay & 0x02) == 0x02) { MyDayText = MyDayText + "月"; } //月曜日
                                            if ((MySelectDay & 0x04) == 0x04) { MyDayText = MyDayText + "火"; } //火曜日
                                            if ((MySelectDay & 0x08) == 0x08) { MyDayText = MyDayText + "水"; } //水曜日
                                            if ((MySelectDay & 0x10) == 0x10) { MyDayText = MyDayText + "木"; } //木曜日
                                            if ((MySelectDay & 0x20) == 0x20) { MyDayText = MyDayText + "金"; } //金曜日
                                            if ((MySelectDay & 0x40) == 0x40) { MyDayText = MyDayText + "土"; } //土曜日
                                            //
                                            MyTimeText = MyScheduleText.Substring(6, 5);
                                            if (MyTimeText.Length != 0)
                                            {
                                                if (MyDayText.Length != 0)
                                                {
                                                    MyInfoText = MyTimerData[1].Substring(0, 6);
                                                    if (MyInfoText.CompareTo("DELETE") == 0)
                                                    {
                                                        MyTimerItems[(t - 1)].SubItems.Add("---");
                                                    }
                                                    else
                                                    {
                                                        MyTimerItems[(t - 1)].SubItems.Add(MyDayText + "(" + MyTimeText + ")");
                                                    }
                                                }
                                                else
                                                {
                                                    MyTimerItems[(t - 1)].SubItems.Add("---");
                                                }
                                            }
                                            else
                                            {
                                                MyTimerItems[(t - 1)].SubItems.Add("---");
                                            }
                                        }
                                    }
                                    // Rows for timers 6–10 follow those for timers 1–5 in the
                                    // list.
                                    listView.Items.Add(MyTimerItems[(t - 1)]);
                                    i++;
                                }
                            }
                        }
                    }
                }
//-----------------------------------------------------------------------------------
                textBox_Message_Timer.Text = "取得完了";
            }
            catch (Exception exx)
            {
                // Any other exception, including authentication failures, parse errors and array
                // overruns, shows its message here instead of 取得完了; rows added before it stay in
                // the list.
                textBox_Message_Timer.Text = exx.Message;
            }
            finally
            {
                //Expect100を元に戻す
                System.Net.ServicePointManager.Expect100Continue = Expect100Save;
                // Released on every exit, including the early returns inside the retry and paging
                // loops.
                Monitor.Exit(RsmainForm.syncObject);
                //
                RsTimer_EnableButton(true);
                // Columns are sized to their header texts after every read, whether it succeeded
                // or not.
                listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
                // Cleared unconditionally because filling the controls above fires the change
                // handlers, fLoad being true by then, and RsTimer_Changed, which would otherwise
                // mark the form as edited. It also discards the record of any edit the user made
                // before the reload.
                fChanged_Timer = false;
                // Pairs with the TimerLabelShow(true) made before the lock was taken.
                RsmainForm.TimerLabelShow(false);
            }

        }

//---------------------------------------------------------------------
        //スマコンへのデータ書込み処理（時刻情報削除）
        public void RsTimer_DeleteData()
        {
            //タイムスタンプ設定
            DateTime NowDateTime1 = DateTime.Now;
            // Same minute-truncated time stamp as for a write.
            DateTime Now = new DateTime(NowDateTime1.Year, NowDateTime1.Month, NowDateTime1.Day, NowDateTime1.Hour, NowDateTime1.Minute, 0, DateTimeKind.Local);

            bool Expect100Save = true;
            int MyConcentNo, MyTapID, MyTimerNo, MySelectDay;
            // Shared by the address and password retries, with the same limits as in
            // RsTimer_SetData.
            int MyPassCheckCount = 0;
            bool MyPassFlg = false;
            string MyOption, MyMethod, MyTime, MyDay;

            //ボタンコントロールをまとめて使用不可に切り替える
            RsTimer_EnableButton(false);
            // Shown and repainted before the blocking request, as in RsTimer_SetData.
            textBox_Message_Timer.Text = "削除中";
            //画面のコントロールをオートリフレッシュする
            this.Refresh();
            // Lock, Expect100Continue handling and the retry structure match RsTimer_SetData; only
            // the option part of the value differs.
            try
            {
                //タイマー設定データ設定（スレッド非同期処理実施中はスキップ）
                //※スレッドとの競合防止
                Monitor.Enter(RsmainForm.syncObject);
                Expect100Save = System.Net.ServicePointManager.Expect100Continue;
                //Expect100を無効化
                System.Net.ServicePointManager.Expect100Continue = false;

                IEEE1888.transport t;
                while (true)
                {
                    //※配列番号が０から始まるため、正しい番号に更新する[+1]
                    MyConcentNo = RsConcentNo.SelectedIndex + 1;
                    // Same numbering as the write: tap index 0–3, outlet 1–8 and timer 1–10.
                    MyTapID = RsSmaTapID.SelectedIndex;
                    //※配列番号が０から始まるため、正しい番号に更新する[+1]
                    MyTimerNo = RsTimerNo.SelectedIndex + 1;
                    //xmlデータ作成
                    IEEE1888.point[] Points = new IEEE1888.point[1];
                    MySelectDay = 0;
                    MyOption = "";
                    MyMethod = "";
                    MyTime = "";
                    MyDay = "";
                    //
                    Points[0] = new IEEE1888.point();
                    Points[0].value = new IEEE1888.value[2];
                    //１項目目
                    Points[0].value[0] = new IEEE1888.value();
                    Points[0].value[0].time = Now;
                    Points[0].value[0].timeSpecified = true; //TimeSpanを指定するためには必要
                    // A delete sends DELETE,ON or DELETE,OFF from the On/Off radios, with
                    // DELETE,ON when neither is checked; the Enable/Disable radios are not
                    // consulted. The schedule part below is still built from the current controls.
                    if (radioButton_On.Checked)
                    {
                        MyOption = "DELETE,ON";
                    }
                    else if (radioButton_Off.Checked)
                    {
                        MyOption = "DELETE,OFF";
                    }
                    else
                    {
                        MyOption = "DELETE,ON";
                    }
                    //２項目目
                    if (radioButton_Day.Checked) //一回だけ
                    {
                        MyMethod = "ONCE";
                        DateTime.Parse(DatePicker.Value.Year.ToString() + "-" + DatePicker.Value.Month.ToString() + "-" + DatePicker.Value.Day.ToString() + " " + TimePicker.Value.Hour.ToString() + ":" + TimePicker.Value.Minute.ToString());
                        MyTime = string.Format("{0:d2}", DatePicker.Value.Year) + "-" + string.Format("{0:d2}", DatePicker.Value.Month) + "-" + string.Format("{0:d2}", DatePicker.Value.Day) + " " + string.Format("{0:d2}", TimePicker.Value.Hour) + ":" + string.Format("{0:d2}", TimePicker.Value.Minute);
                        // E.g. DELETE,ON,ONCE,yyyy-03-05T09:07. RsTimer_GetData later shows such
                        // an entry with --- and no schedule details.
                        Points[0].value[0].Value = MyOption + "," + MyMethod + "," + MyTime.Replace(' ', 'T');
                    }
                    else if (radioButton_Every.Checked) //毎週
                    {
                        MyMethod = "EVERY";
                        DateTime.Parse(TimePicker.Value.Hour.ToString() + ":" + TimePicker.Value.Minute.ToString());
                        MyTime = string.Format("{0:d2}", TimePicker.Value.Hour) + ":" + string.Format("{0:d2}", TimePicker.Value.Minute);
                        if (checkBox_Sunday.Checked) { MySelectDay = MySelectDay | 0x01; } //日曜日
                        if (checkBox_Monday.Checked) { MySelectDay = MySelectDay | 0x02; } //月曜日
                        if (checkBox_Tuesday.Checked) { MySelectDay = MySelectDay | 0x04; } //火曜日
                        if (checkBox_Wednesday.Checked) { MySelectDay = MySelectDay | 0x08; } //水曜日
                        if (checkBox_Thursday.Checked) { MySelectDay = MySelectDay | 0x10; } //木曜日
                        if (checkBox_Friday.Checked) { MySelectDay = MySelectDay | 0x20; } //金曜日
                        if (checkBox_Saturday.Checked) { MySelectDay = MySelectDay | 0x40; } //土曜日
                        // Tuesday and Thursday give 0x04|0x10 = 20, so with 07:05 and Off checked
                        // the value reads DELETE,OFF,EVERY,07:05,20.
                        MyDay = MySelectDay.ToString();
                        //
                        Points[0].value[0].Value = MyOption + "," + MyMethod + "," + MyTime + "," + MyDay;
                    }




                    // The id addresses the timer chosen in RsTimerNo; a delete is a write of the
                    // DELETE value to that timer's CONFIG point.
                    Points[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + MyTapID + "/Outlet/" + MyConcentNo + "/TIMER/" + MyTimerNo + "/CONFIG";
                    //
                    t = new IEEE1888.transport();
                    t.body = new IEEE1888.body();
                    t.body.pointSet = new IEEE1888.pointSet[1];
                    t.body.pointSet[0] = new IEEE1888.pointSet();
                    t.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap";
                    t.body.pointSet[0].point = Points;
                    //
                    IEEE1888.FIAPServiceSoapClient client = new IEEE1888.FIAPServiceSoapClient();
                    try
                    {
                        Uri uri = new Uri(RsmainForm.RsEndPointAdrs(SmaJointName));
                        client.Endpoint.Address = new EndpointAddress(uri);
                        //認証確認
                        if (RsmainForm.DigestTime > DateTime.Now || MyPassFlg)
                        {
                            // Same credential rule as the write: the stored digest is still valid
                            // or a dialog has just completed, and each use extends DigestTime by
                            // DigestSpan.
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                            RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                            MyPassFlg = false;
                        }
                        //RSに制御コマンド送信
                        client.data(ref t);
                        // Success leaves the response in t for the header check after the loop.
                        break;
                    }
                    catch (System.UriFormatException exx)
                    {
                        MyPassCheckCount++;
                        // Three address failures end the delete, counting together with any
                        // password retries.
                        if (MyPassCheckCount < 3)
                        {
                            continue;
                        }
                        else
                        {
                            textBox_Message_Timer.Text = exx.Message;
                            textBox_Message_Timer.Text = "SmaJointにアクセスできません";
                            return;
                        }
                    }
                    catch (System.ServiceModel.EndpointNotFoundException exx)
                    {
                        // Not retried; the finally block still releases the lock and restores the
                        // buttons.
                        textBox_Message_Timer.Text = exx.Message;
                        textBox_Message_Timer.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException exx)
                    {
                        textBox_Message_Timer.Text = exx.Message;
                        return;
                    }
                    catch (System.TimeoutException)
                    {
                        textBox_Message_Timer.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException exx)
                    {
                        MyPassCheckCount++;
                        // Up to three password dialogs, fewer if address failures already raised
                        // the shared count.
                        if (MyPassCheckCount < 4)
                        {
                            //認証情報入力画面表示（クローズはPasswordCecho画面からだけ可能）
                            RsPasswordCheck PwCheck = new RsPasswordCheck(RsmainForm);
                            PwCheck.textBox_Time.Text = "0";
                            PwCheck.ShowDialog();
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                //時刻補正指示
                                RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(PwCheck.textBox_Time.Text), 0);
                                // The entered lifetime in minutes sets DigestSpan and a new
                                // expiry; a non-numeric entry has already thrown into the outer
                                // catch.
                                RsmainForm.DigestUser = PwCheck.textBox_User.Text;
                                RsmainForm.DigestPass = PwCheck.textBox_Password1.Text;
                                RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                                MyPassFlg = true;
                                continue;
                            }
                        }
                        textBox_Message_Timer.Text = exx.Message;
                        textBox_Message_Timer.Text = "パスワードを正しく入力してください";
                        return;
                    }
                }
                //応答データによる処理
                if (t != null)
                {
                    // ヘッダ部
                    IEEE1888.header theader = t.header;
                    string TempStr;
                    // Only an error header stops the delete; the reload is then skipped and
                    // fChanged_Timer keeps its value.
                    if (theader != null)
                    {
                        // OK
                        if (theader.OK != null)
                        {
                            ;
                        }
                        // エラー
                        if (theader.error != null)
                        {
                            TempStr = theader.error.Value; //エラー内容
                            textBox_Message_Timer.Text = TempStr;//エラー内容
                            textBox_Message_Timer.Text = "データがありません";
                            return;
                        }
                    }

                }

                // Reload so the list shows the timer as deleted; any error of that read stays
                // shown instead of 削除完了.
                RsTimer_GetData();
                if (textBox_Message_Timer.Text == "取得完了")
                {
                    textBox_Message_Timer.Text = "削除完了";
                }
                // Cleared only once the delete succeeded, as in RsTimer_SetData.
                fChanged_Timer = false;
            }
            catch (Exception exx)
            {
                // fChanged_Timer stays as it was when an exception ends the delete.
                textBox_Message_Timer.Text = exx.Message;
            }
            finally
            {
                //Expect100を元に戻す
                System.Net.ServicePointManager.Expect100Continue = Expect100Save;
                //スレッドとの競合防止の解除
                Monitor.Exit(RsmainForm.syncObject);
                //ボタンコントロールを全て使用可に戻す
                RsTimer_EnableButton(true);
            }

        }

//---------------------------------------------------------------------
        //データロード処理（Form起動時）
        private void RsTimer_Load(object sender, EventArgs e)
        {
            // These item texts are placeholders: RsTimer_GetData clears RsSmaTapID and RsConcentNo
            // and refills them with numbered names, keeping the selection. Setting SelectedIndex
            // here does not start a read because fLoad is still false.
            RsSmaTapID.Items.Add("TAP ID 0");
            RsSmaTapID.Items.Add("TAP ID 1");
            RsSmaTapID.Items.Add("TAP ID 2");
            RsSmaTapID.Items.Add("TAP ID 3");
            RsSmaTapID.SelectedIndex = 0;
            RsConcentNo.Items.Add("コンセント1");
            RsConcentNo.Items.Add("コンセント2");
            RsConcentNo.Items.Add("コンセント3");
            RsConcentNo.Items.Add("コンセント4");
            RsConcentNo.Items.Add("コンセント5");
            RsConcentNo.Items.Add("コンセント6");
            RsConcentNo.Items.Add("コンセント7");
            RsConcentNo.Items.Add("コンセント8");
            RsConcentNo.SelectedIndex = 0;
            // Ten reservation entries, matching the ten timers RsTimer_GetData reads in its two
            // batches of five.
            RsTimerNo.Items.Add("予約 1");
            RsTimerNo.Items.Add("予約 2");
            RsTimerNo.Items.Add("予約 3");
            RsTimerNo.Items.Add("予約 4");
            RsTimerNo.Items.Add("予約 5");
            RsTimerNo.Items.Add("予約 6");
            RsTimerNo.Items.Add("予約 7");
            RsTimerNo.Items.Add("予約 8");
            RsTimerNo.Items.Add("予約 9");
            RsTimerNo.Items.Add("予約 10");
            RsTimerNo.SelectedIndex = 0;
            // Four columns: the timer number plus up to three sub-items that RsTimer_GetData adds
            // to each row.
            listView.Columns.Add("No");
            listView.Columns.Add("モード");
            listView.Columns.Add("日時");
            listView.Columns.Add("曜日(毎週の場合)");
            //
            RsTimer_GetData();
            // RsTimer_GetData already sets fLoad before its query; it stays set so the handlers
            // act on user changes from now on.
            fLoad = true;
            //
            RsTimer_SetToolTip(RsSmaTapID, "SmaTapIDを選択します");
            RsTimer_SetToolTip(RsConcentNo, "コンセント番号を選択します");
            RsTimer_SetToolTip(RsTimerNo, "予約番号を選択します");
            RsTimer_SetToolTip(radioButton_On, "指定時間に電源をONにします");
            RsTimer_SetToolTip(radioButton_Off, "指定時間に電源をOFFにします");
            RsTimer_SetToolTip(radioButton_Enable, "タイマー予約を有効にします");
            RsTimer_SetToolTip(radioButton_Disable, "タイマー予約を無効にします");
            RsTimer_SetToolTip(checkBox_Monday, "毎週月曜日設定をします");
            RsTimer_SetToolTip(checkBox_Tuesday, "毎週火曜日設定をします");
            RsTimer_SetToolTip(checkBox_Wednesday, "毎週水曜日設定をします");
            RsTimer_SetToolTip(checkBox_Thursday, "毎週木曜日設定をします");
            RsTimer_SetToolTip(checkBox_Friday, "毎週金曜日設定をします");
            RsTimer_SetToolTip(checkBox_Saturday, "毎週土曜日設定をします");
            RsTimer_SetToolTip(checkBox_Sunday, "毎週日曜日設定をします");
            RsTimer_SetToolTip(DatePicker, "固定日設定をします");
            RsTimer_SetToolTip(TimePicker, "時刻設定をします");
            RsTimer_SetToolTip(button_Get, "タイマー状態を取得します");
            RsTimer_SetToolTip(button_Set, "タイマー状態を上記のように変更します");
            RsTimer_SetToolTip(button_Delete, "タイマー予約を削除します");
            RsTimer_SetToolTip(radioButton_Every, "毎週特定の曜日にタイマーを設定します");
            RsTimer_SetToolTip(radioButton_Day, "特定の日付にタイマーを設定します");
        }
//--------------------------------------------------------------------
        //アプリ閉鎖
        private void RsTimer_Closing(object sender, FormClosingEventArgs e)
        {
            //メッセージ表示（yes (false)でそのまま閉じる / no (true)でFormは閉じなくする）
            if (fChanged_Timer)
            {
                // Shown only when the user changed something since the last read, write or delete.
                // No cancels the close; Yes lets it proceed without sending.
                DialogResult ret = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "タイマー設定", MessageBoxButtons.YesNo);
                if (ret == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }

        }

//---------------------------------------------イベント処理---------------------------
        //スマコン選択
        private void RsSmaTapID_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while controls are being filled, which includes RsTimer_GetData rebuilding
            // this combo box, so the reload below cannot recurse.
            if (!fLoad)
            {
                return;
            }
            
            // The busy label is shown before the names are copied; RsTimer_GetData shows it again
            // and hides it in its finally block.
            RsmainForm.TimerLabelShow(true);
            for (int MyCount = 0; MyCount < ConcentCountMax; MyCount++)
            {
                // Copies the eight outlet names of the chosen tap from the parent's per-tap arrays
                // into MyName; with no selection (-1) none of the branches match and MyName keeps
                // its old names.
                if (RsSmaTapID.SelectedIndex == 0)
                {
                    MyName[MyCount] = RsmainForm.MainConcentName0[MyCount];
                }
                else if (RsSmaTapID.SelectedIndex == 1)
                {
                    MyName[MyCount] = RsmainForm.MainConcentName1[MyCount];
                }
                else if (RsSmaTapID.SelectedIndex == 2)
                {
                    MyName[MyCount] = RsmainForm.MainConcentName2[MyCount];
                }
                else if (RsSmaTapID.SelectedIndex == 3)
                {
                    MyName[MyCount] = RsmainForm.MainConcentName3[MyCount];
                }
            }
            // Reloads so the outlet combo box shows the new names and the list shows that tap's
            // timers.
            RsTimer_GetData();
        }

        //コンセント選択
        private void RsConcentNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            // Switching outlet changes every query key, so all ten timers are read again.
            RsTimer_GetData();
        }

        //タイマー選択
        private void RsTimerNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            // A new timer choice only changes which entry fills the edit controls, but the full
            // read of all ten timers is repeated to get it.
            RsTimer_GetData();
        }

        //ON指定
        private void radioButton_On_CheckedChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            // Also wired to radioButton_Enable, so choosing Enable marks the form as changed in
            // the same way.
            fChanged_Timer = true;
        }

        //OFF指定
        private void radioButton_Off_CheckedChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            // Also wired to radioButton_Disable, so choosing Disable marks the form as changed in
            // the same way.
            fChanged_Timer = true;
        }

        //タイマー予約無効
        private void radioButton_Disable_CheckedChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            fChanged_Timer = true;
        }

        private void radioButton_None_CheckedChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            fChanged_Timer = true;
        }

        private void radioButton_Every_CheckedChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            // Weekly mode: the weekday boxes become usable and the date picker does not, matching
            // what RsTimer_SetData reads for an EVERY value.
            DatePicker.Enabled = false;
            checkBox_Sunday.Enabled = true;
            checkBox_Monday.Enabled = true;
            checkBox_Tuesday.Enabled = true;
            checkBox_Wednesday.Enabled = true;
            checkBox_Thursday.Enabled = true;
            checkBox_Friday.Enabled = true;
            checkBox_Saturday.Enabled = true;
            //
            fChanged_Timer = true;
        }

        private void radioButton_Day_CheckedChanged(object sender, EventArgs e)
        {
            if (!fLoad)
            {
                return;
            }
            // Fixed-date mode: the date picker becomes usable and the weekday boxes do not,
            // matching what RsTimer_SetData reads for a ONCE value.
            DatePicker.Enabled = true;
            checkBox_Sunday.Enabled = false;
            checkBox_Monday.Enabled = false;
            checkBox_Tuesday.Enabled = false;
            checkBox_Wednesday.Enabled = false;
            checkBox_Thursday.Enabled = false;
            checkBox_Friday.Enabled = false;
            checkBox_Saturday.Enabled = false;
            //
            fChanged_Timer = true;
        }

        //データ設定
        private void button_Set_Click(object sender, EventArgs e)
        {
            // Sends the controls' current settings for the selected timer, then reloads.
            RsTimer_SetData();
        }

        //データ取得
        private void button_Get_Click(object sender, EventArgs e)
        {
            // Manual reload; unsent edits are dropped from fChanged_Timer, since the read resets
            // it.
            RsTimer_GetData();
        }

        //データ削除
        private void button_Delete_Click(object sender, EventArgs e)
        {
            // Writes a DELETE value for the selected timer, then reloads.
            RsTimer_DeleteData();
        }

        //変更の検知
        private void RsTimer_Changed(object sender, EventArgs e)
        {
            // Wired to both pickers and all seven weekday boxes. It has no fLoad test, so it also
            // fires while RsTimer_GetData fills them, which is why that method clears the flag in
            // its finally block.
            fChanged_Timer = true;
        }


    }
}
