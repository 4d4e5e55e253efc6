/*
 * Shows and edits, for one tap, what each of its eight outlets does when power comes back, and
 * reads and writes those settings through the FIAP SOAP client as one point per outlet. The form's
 * Load handler puts the two choices into each box and calls GetData. After that, the Get button
 * calls GetData again and the Set button calls SetData. Both methods hold the main form's
 * syncObject for the whole request, turn ServicePointManager.Expect100Continue off and restore it
 * afterwards, and keep the two buttons disabled until they finish. SetData reuses and renews the
 * Digest user, password and expiry kept on the main form, and asks for them through
 * RsPasswordCheck when the call throws MessageSecurityException. Any change to a box sets
 * fChanged_Return, which the closing handler checks. A successful write clears it, and so does
 * every read.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Threading;
using System.Windows.Forms;
using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
    public partial class RsSmaTap_Return : Form
    {
        private const int TapCountMax = 4;
        /// <summary>
        /// Sizes the point and key arrays and bounds the outlet loops. The if chains below name
        /// exactly eight combo boxes, so this value and the number of boxes must agree.
        /// </summary>
        private const int ConcentCountMax = 8;

        /// <summary>
        /// SmaJointName, SmaTapName and SmaTapID must be set before the form loads, because Load
        /// calls GetData. GetData copies both names into the labels and builds every point ID from
        /// SmaTapID.
        /// </summary>
        public string SmaJointName;
        public string SmaTapName;
        public UInt32 SmaTapID;

        /// <summary>
        /// Set by the boxes' change handler and read by the closing handler to ask before
        /// discarding edits. Changes made by the code to SelectedIndex also set it, which is why
        /// both data methods clear it at the end.
        /// </summary>
        public bool fChanged_Return;

        /// <summary>
        /// The main form supplies the lock, the endpoint address lookup, the Digest settings shared
        /// by all requests, and the timer label.
        /// </summary>
        private RsMain RsmainForm;

        public RsSmaTap_Return(RsMain Parent)
        {
            // The parent is stored before InitializeComponent, so it is already set by the time
            // Load runs GetData.
            this.RsmainForm = Parent;
            this.fChanged_Return = false;
            InitializeComponent();
        }

        /// <summary>
        /// Both buttons go off together, so neither a read nor a write can be started while a
        /// request is still running.
        /// </summary>
        public void RsSmaTap_Return_EnableButton(bool fEnable)
        {
            button_Set_Return.Enabled = fEnable;
            button_Get_Return.Enabled = fEnable;
        }

        /// <summary>
        /// Sends all eight outlets in one write, retrying as described below. It reports the
        /// outcome in the message box, and every exit path runs the outer finally.
        /// </summary>
        public void RsSmaTap_Return_SetData()
        {
            DateTime tempTime = DateTime.Now;
            // Truncates the current local time to the whole minute. For example, 14:37:52.418
            // becomes 14:37:00.000, and that same time is stamped on all eight values.
            DateTime nowTime = new DateTime(tempTime.Year, tempTime.Month, tempTime.Day,
                                              tempTime.Hour, tempTime.Minute, 0, DateTimeKind.Local);

            int i;
            //エラーメッセージ受け取り用
            string error_message;
            // Shared by both retry paths below. A bad address and a rejected password both add to
            // it, so the two kinds of failure together count toward one limit.
            int ConnectRetryCount = 0;
            // Forces credentials onto the next attempt even when the stored expiry has already
            // passed. This matters when the user has just typed them with a span of 0 minutes.
            bool fDigestRetryOK = false;

            bool fExpect;

            // The buttons are turned back on only in the outer finally, which also runs after each
            // early return inside the try.
            RsSmaTap_Return_EnableButton(false);
            // fExpect starts as true, so true is what the finally restores if the saved value is
            // never read.
            fExpect = true;
            textBox_Message_Return.Text = "設定";
            try
            {
                // The lock is held through every retry, including while the password dialog is
                // open, and is released in the outer finally. Because Monitor is reentrant, a
                // nested call on the same thread would not block.
                Monitor.Enter(RsmainForm.syncObject);

                //一時的にExpect100Continueを無効化
                fExpect = ServicePointManager.Expect100Continue;
                // Expect100Continue is process-wide in ServicePointManager. The previous value is
                // saved in fExpect and put back in the finally, so other requests see their own
                // setting again.
                ServicePointManager.Expect100Continue = false;

                transport transportObj;
                // Each pass rebuilds the points and a new client, then either breaks after a
                // successful call, continues to retry, or returns. The transport object is rebuilt
                // on every pass because the previous call may have replaced it through ref.
                do
                {
                    point[] setpointArray = new point[ConcentCountMax];
                    for (i = 1; i <= ConcentCountMax; i++)
                    {
                        setpointArray[i - 1] = new point();
                        // Only the first value slot of each point is filled.
                        setpointArray[i - 1].value = new value[2];
                        setpointArray[i - 1].value[0] = new value();
                        setpointArray[i - 1].value[0].time = nowTime;
                        // The XmlSerializer writes the optional time element only when this flag
                        // is true.
                        setpointArray[i - 1].value[0].timeSpecified = true;

                        if (i == 1)
                        {
                            // Index 0, the first item, is sent as "ON" and index 1 as "OFF".
                            // GetData maps them back the same way.
                            switch (comboBox_RsConcent1.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                // With no selection (index -1), the code sends "OFF" and also
                                // moves the box to OFF, so the box shows what was sent.
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent1.SelectedIndex = 1;
                                    break;
                            }
                        }
                        else if (i == 2)
                        {
                            switch (comboBox_RsConcent2.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent2.SelectedIndex = 1;
                                    break;
                            }
                        }
                        else if (i == 3)
                        {
                            switch (comboBox_RsConcent3.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent3.SelectedIndex = 1;
                                    break;
                            }
                        }
                        else if (i == 4)
                        {
                            switch (comboBox_RsConcent4.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent4.SelectedIndex = 1;
                                    break;
                            }
                        }
                        else if (i == 5)
                        {
                            switch (comboBox_RsConcent5.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent5.SelectedIndex = 1;
                                    break;
                            }
                        }
                        else if (i == 6)
                        {
                            switch (comboBox_RsConcent6.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent6.SelectedIndex = 1;
                                    break;
                            }
                        }
                        else if (i == 7)
                        {
                            switch (comboBox_RsConcent7.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent7.SelectedIndex = 1;
                                    break;
                            }
                        }
                        else if (i == 8)
                        {
                            switch (comboBox_RsConcent8.SelectedIndex)
                            {
                                case 0:
                                    setpointArray[i - 1].value[0].Value = "ON";
                                    break;
                                case 1:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    break;
                                default:
                                    setpointArray[i - 1].value[0].Value = "OFF";
                                    comboBox_RsConcent8.SelectedIndex = 1;
                                    break;
                            }
                        }

                        // The point ID is built from the tap ID and the outlet number. For tap 12
                        // and outlet 3, it ends in "/Tap/12/Outlet/3/RETURN". GetData queries
                        // exactly these IDs.
                        setpointArray[i - 1].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" +
                                                SmaTapID.ToString() + "/Outlet/" + i.ToString() + "/RETURN";
                    }

                    // transportオブジェクトの作成
                    transportObj = new transport();
                    transportObj.body = new body();
                    transportObj.body.pointSet = new pointSet[1];
                    transportObj.body.pointSet[0] = new pointSet();

                    // All eight points go in one pointSet under a fixed ID, so a single data call
                    // writes every outlet at once.
                    transportObj.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                    transportObj.body.pointSet[0].point = setpointArray;

                    FIAPServiceSoapClient client = new FIAPServiceSoapClient();

                    // FIAPServiceサービスのエンドポイントアドレスを設定
                    try
                    {
                        // The address is looked up again from the joint name on every attempt, so
                        // a retry uses whatever the main form returns at that moment.
                        client.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        // Credentials are attached while the stored expiry is still in the future,
                        // or right after a password prompt. Otherwise the call goes out without
                        // them, and a MessageSecurityException leads to the prompt below.
                        if (RsmainForm.DigestTime > DateTime.Now || fDigestRetryOK)
                        {
                            // Digest認証情報を設定 アプリケーションが用意する認証情報
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel =
                                System.Security.Principal.TokenImpersonationLevel.Impersonation;

                            // Each credentialed call pushes the shared expiry one DigestSpan past
                            // now, so credentials stay in use while requests keep coming within
                            // that span.
                            RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                            fDigestRetryOK = false;
                        }
                        // dataメソッドを実行し値の確認
                        client.data(ref transportObj);
                        // Leaving the loop here runs the inner finally first, which aborts the
                        // client that was just used.
                        break;
                    }
                    catch (UriFormatException Excep)
                    {
                        ConnectRetryCount++;
                        // The counter goes from 0 to 1 and 2 on the first two failures, which are
                        // retried. The third failure brings it to 3 and gives up, so the address
                        // is tried three times in all.
                        if (ConnectRetryCount < (3))
                        {
                            continue;
                        }
                        textBox_Message_Return.Text = Excep.Message;
                        textBox_Message_Return.Text = "SmaJointにアクセスできません";

                        return;
                    }
                    catch (EndpointNotFoundException Excep)
                    {
                        // Unlike the bad-address case, these transport failures are not retried.
                        // Each one shows its message and returns.
                        textBox_Message_Return.Text = Excep.Message;
                        textBox_Message_Return.Text = "IPアドレスが異なります";

                        return;
                    }
                    catch (ProtocolException Excep)
                    {
                        textBox_Message_Return.Text = Excep.Message;

                        return;
                    }
                    catch (TimeoutException)
                    {
                        textBox_Message_Return.Text = "タイムアウトエラー";

                        return;
                    }
                    catch (MessageSecurityException SecurityExcep)
                    {
                        ConnectRetryCount++;
                        // The limit is 3 + 1, so the password dialog can appear up to three times.
                        // Because the counter is shared, earlier address failures leave fewer
                        // prompts.
                        if (ConnectRetryCount < (3 + 1))
                        {
                            RsPasswordCheck RsPassCheck = new RsPasswordCheck(RsmainForm);
                            // The span field is preset to 0 minutes before the dialog opens.
                            RsPassCheck.textBox_Time.Text = "0";
                            RsPassCheck.ShowDialog();
                            // The new credentials are used only when the main form's flag is set
                            // after the dialog closes. Otherwise the password message is shown and
                            // the method returns.
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                // The four-argument TimeSpan takes days, hours, minutes and
                                // seconds, so the typed number counts minutes. For example, "5"
                                // gives an expiry five minutes from now. Text that is not a number
                                // makes Int32.Parse throw, and the outer catch shows that message.
                                RsmainForm.DigestSpan = new TimeSpan(0, 0, System.Int32.Parse(RsPassCheck.textBox_Time.Text), 0);
                                RsmainForm.DigestUser = RsPassCheck.textBox_User.Text;
                                RsmainForm.DigestPass = RsPassCheck.textBox_Password1.Text;

                                RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                                // With a span of 0, the expiry equals now and would already be
                                // past at the next check. This flag makes sure the retry still
                                // carries the new credentials.
                                fDigestRetryOK = true;
                                continue;
                            }
                        }
                        textBox_Message_Return.Text = SecurityExcep.Message;
                        textBox_Message_Return.Text = "パスワードを正しく入力してください";

                        return;
                    }
                    finally
                    {
                        // This runs on every exit from the try, whether by break, continue or
                        // return, so each attempt's client is aborted before the next one is
                        // built.
                        client.Abort();
                    }
                } while (true);

                // The data call may hand back a transport with an error header. That case counts
                // as a failure even though no exception was thrown.
                if (transportObj != null)
                {// 戻りメッセージあり
                 // headerオブジェクトのnullチェック
                    header headerObj = transportObj.header;
                    if (headerObj != null)
                    {
                        // errorオブジェクトのnullチェック
                        if (headerObj.error != null)
                        {
                            //エラーメッセージ
                            error_message = headerObj.error.Value;
                            textBox_Message_Return.Text = error_message;
                            textBox_Message_Return.Text = "データがありません";

                            return;
                        }
                    }
                }
                // The success text is shown only when no exception was thrown and no error header
                // came back.
                textBox_Message_Return.Text = "設定完了";

                // The change flag is cleared only once the write succeeded. It also clears the
                // flag raised by the programmatic SelectedIndex changes in the default cases.
                this.fChanged_Return = false;
            }
            catch (Exception Excep)
            {
                // Any other exception, including a failed parse of the span, ends up here. The
                // finally below still runs.
                textBox_Message_Return.Text = Excep.Message;
            }
            finally
            {
                // If the lock or the flag read threw before the saved value was taken, fExpect
                // still holds the true it was initialised with.
                ServicePointManager.Expect100Continue = fExpect;
                Monitor.Exit(RsmainForm.syncObject);

                RsSmaTap_Return_EnableButton(true);
            }
        }

        /// <summary>
        /// Queries the stored RETURN points of all eight outlets and moves each box to match. It
        /// follows the cursor until the service reports no more data. The finally always clears the
        /// change flag, so a completed read never leaves the form marked as edited.
        /// </summary>
        public void RsSmaTap_Return_GetData()
        {
            //コネクション受信数カウント
            int setPointCnt, valueCnt;
            int cnt;

            //エラーメッセージ受け取り用
            string error_message;
            bool endflag = false;
            int ConnectRetryCount = 0;
            FIAPServiceSoapClient client = null;

            // The labels come from the public fields, so the caller must assign those fields
            // before the form loads.
            RsSmaJointName.Text = this.SmaJointName;
            RsSmaTapName.Text = this.SmaTapName;

            RsSmaTap_Return_EnableButton(false);

            // The main form's timer label is shown for the whole read and hidden again in the
            // finally.
            RsmainForm.TimerLabelShow(true);

            bool fExpect;
            // This initial value is what the finally restores if the current setting is never
            // read. The current setting is then saved and replaced, as in SetData.
            fExpect = true;
            textBox_Message_Return.Text = "取得";
            try
            {
                Monitor.Enter(RsmainForm.syncObject);

                //一時的にExpect100Continueを無効化
                fExpect = ServicePointManager.Expect100Continue;
                ServicePointManager.Expect100Continue = false;

                // 検索条件の作成
                query queryObj = new query();
                // A new GUID identifies each read request.
                queryObj.id = System.Guid.NewGuid().ToString();
                queryObj.type = queryType.storage;
                // One key per outlet, each asking for values by time. Paging is driven by the
                // cursor that the service returns.
                queryObj.key = new key[ConcentCountMax];

                cnt = 0;
                // One key per outlet, 1 to 8 in order. The IDs must match those written by
                // SetData, and the point-to-outlet mapping below finds a point's outlet by its key.
                for (int i = 1; i < (ConcentCountMax + 1); i++)
                {
                    queryObj.key[cnt] = new key();
                    queryObj.key[cnt].attrName = attrNameType.time;
                    // 取得したいポイントのポイントIDを指定
                    queryObj.key[cnt].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" +
                                            SmaTapID.ToString() + "/Outlet/" + i.ToString() + "/RETURN";
                    cnt++;
                }
                // Keeps the original key array. When queryObj is replaced by the response's query
                // below, point IDs are still matched against these same eight keys.
                key[] keys = queryObj.key;

                // Unlike SetData, one client serves the whole read, including every page. It is
                // aborted only in the finally.
                client = new FIAPServiceSoapClient();

                // Only the endpoint assignment is retried here, up to three times in all,
                // re-fetching the address each time. The query calls below are not retried.
                while (true)
                {
                    try
                    {
                        // FIAPServiceサービスのエンドポイントのアドレスを設定
                        client.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        break;
                    }
                    catch (UriFormatException Excep)
                    {
                        ConnectRetryCount++;
                        if (ConnectRetryCount < (3))
                        {
                            continue;
                        }
                        textBox_Message_Return.Text = Excep.Message;
                        textBox_Message_Return.Text = "SmaJointにアクセスできません";

                        return;
                    }
                }

                // This is reset here but recomputed for every point in the mapping loop below.
                cnt = 0;
                // queryメソッドで取得できるデータがなくなるまでループ
                endflag = false;
                // The loop ends only when an OK header comes back without a cursor. An error
                // header or a caught transport exception returns instead, and any other exception
                // goes to the outer catch.
                while (!endflag)
                {
                    // Each page sends a new transport whose header carries the current query,
                    // which holds the cursor from the previous response once paging has started.
                    transport tranSport_1 = new transport();
                    tranSport_1.header = new header();
                    tranSport_1.header.query = queryObj;

                    //queryメソッドを呼び出す
                    try
                    {
                        client.query(ref tranSport_1);
                    }
                    catch (EndpointNotFoundException Excep)
                    {
                        textBox_Message_Return.Text = Excep.Message;
                        textBox_Message_Return.Text = "IPアドレスが異なります";

                        return;
                    }
                    catch (ProtocolException Excep)
                    {
                        textBox_Message_Return.Text = Excep.Message;

                        return;
                    }
                    catch (TimeoutException)
                    {
                        textBox_Message_Return.Text = "タイムアウトエラー";

                        return;
                    }


                    if (tranSport_1 != null)
                    {// 戻りメッセージあり
                     // レスポンス用headerオブジェクト
                        header headerObj = tranSport_1.header;
                        // レスポンス用bodyオブジェクト
                        body bodyObj = tranSport_1.body;
                        if (headerObj != null)
                        {
                            // On an OK header, the response's query replaces the one sent. A
                            // non-null cursor in it means more pages remain, and the next pass
                            // sends that query back.
                            if (headerObj.OK != null)
                            {
                                //続きがある場合cursorキーに続き用のキーが入る
                                queryObj = headerObj.query;
                                String cursor = queryObj.cursor;

                                if (cursor == null)
                                {
                                    endflag = true;
                                }
                            }
                            // errorオブジェクトのnullチェック
                            if (headerObj.error != null)
                            {
                                //エラーメッセージ
                                error_message = headerObj.error.Value;
                                textBox_Message_Return.Text = error_message;
                                textBox_Message_Return.Text = "データがありません";
                                return;
                            }
                        }

                        // Values in the body are applied even on a page that will be followed by
                        // more. A later page can therefore overwrite a box set by an earlier one.
                        if (bodyObj != null)
                        {
                            // pointSetオブジェクトの取得 ポイントIDのみ取得可能
                            pointSet[] returnpointSet_Array = bodyObj.pointSet;

                            // pointオブジェクトの取得
                            point[] returnpoint_Array = bodyObj.point;

                            // レスポンスデータの解析
                            for (setPointCnt = 0; returnpointSet_Array != null && setPointCnt < returnpointSet_Array.Length; setPointCnt++)
                            {
                            }

                            for (setPointCnt = 0; returnpoint_Array != null && setPointCnt < returnpoint_Array.Length; setPointCnt++)
                            {
                                // pointオブジェクトからのデータ取得
                                point returnpoint = returnpoint_Array[setPointCnt];
                                // A point without values leaves its box as it was, and so does an
                                // ID that matches none of the keys.
                                string pointID = returnpoint.id;
                                value[] returnvalue_Array = returnpoint.value;
                                // The point's id picks the outlet: cnt is the index of the key with
                                // that id (8, which fills nothing, for any other id). An outlet
                                // with no value keeps its box, and of several values (oldest
                                // first) the newest is applied last.
                                for (cnt = 0; cnt < ConcentCountMax && keys[cnt].id != pointID; cnt++) { }
                                for (valueCnt = 0; returnvalue_Array != null && valueCnt < returnvalue_Array.Length; valueCnt++)
                                {
                                    // valueオブジェクトからのデータ取得
                                    DateTime measureTime = returnvalue_Array[valueCnt].time;// 測定時刻
                                    // Only the value string, at index 1, is used below. The
                                    // formatted time at index 0 is not used for the boxes.
                                    String[] timeValueArray = { measureTime.ToString("HH:mm:ss"),                 // 測定時刻
                                                             returnvalue_Array[valueCnt].Value };                 // 測定値

                                    // An unknown string leaves that box unchanged.
                                    if (cnt == 0)
                                    {
                                        // "ON" selects the first item and "OFF" the second,
                                        // mirroring SetData. "UNCONNECTED" and "UNUSUAL" clear the
                                        // selection to -1 and put a note in the message box.
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent1.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent1.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent1.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent1.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                    else if (cnt == 1)
                                    {
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent2.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent2.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent2.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent2.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                    else if (cnt == 2)
                                    {
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent3.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent3.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent3.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent3.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                    else if (cnt == 3)
                                    {
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent4.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent4.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent4.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent4.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                    else if (cnt == 4)
                                    {
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent5.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent5.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent5.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent5.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                    else if (cnt == 5)
                                    {
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent6.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent6.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent6.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent6.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                    else if (cnt == 6)
                                    {
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent7.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent7.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent7.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent7.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                    else if (cnt == 7)
                                    {
                                        if (timeValueArray[1].CompareTo("ON") == 0)
                                        {
                                            comboBox_RsConcent8.SelectedIndex = 0;
                                        }
                                        else if (timeValueArray[1].CompareTo("OFF") == 0)
                                        {
                                            comboBox_RsConcent8.SelectedIndex = 1;
                                        }
                                        else if (timeValueArray[1].CompareTo("UNCONNECTED") == 0)
                                        {
                                            comboBox_RsConcent8.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "接続していません";
                                        }
                                        else if (timeValueArray[1].CompareTo("UNUSUAL") == 0)
                                        {
                                            comboBox_RsConcent8.SelectedIndex = -1;
                                            textBox_Message_Return.Text = "使用していません";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached after the last page. This text replaces any note written while the boxes
                // were being filled.
                textBox_Message_Return.Text = "取得完了";
            }
            catch (Exception Excep)
            {
                textBox_Message_Return.Text = Excep.Message;
            }
            finally
            {
                // The client may still be null if an exception was thrown before it was created,
                // for example while the keys were being built.
                if (client != null) client.Abort();
                ServicePointManager.Expect100Continue = fExpect;
                // Released on every path, because each return above runs this finally. It pairs
                // with the Monitor.Enter at the top.
                Monitor.Exit(RsmainForm.syncObject);

                RsSmaTap_Return_EnableButton(true);

                // After the buttons are turned back on, writing stays blocked when outlet 1's box
                // has no selection. That is the case after "UNCONNECTED" or "UNUSUAL", or when no
                // value came back for it.
                if (comboBox_RsConcent1.SelectedIndex == -1)
                {
                    button_Set_Return.Enabled = false;
                }

                // The SelectedIndex changes made above fired the change handler. This clears the
                // flag they raised, so closing right after a read does not ask about unsaved
                // edits.
                this.fChanged_Return = false;

                RsmainForm.TimerLabelShow(false);
            }
        }

        /// <summary>
        /// The write runs synchronously on the UI thread. Both buttons stay disabled until it
        /// returns.
        /// </summary>
        private void button_Set_Return_Click(object sender, EventArgs e)
        {
            RsSmaTap_Return_SetData();
        }

        /// <summary>
        /// Reading again replaces the boxes' contents and clears the change flag, which discards
        /// any unsent edits without asking.
        /// </summary>
        private void button_Get_Return_Click(object sender, EventArgs e)
        {
            RsSmaTap_Return_GetData();
        }

        /// <summary>
        /// Every combo box is wired to this handler in the designer part. It only raises the flag,
        /// and clearing it is left to the data methods.
        /// </summary>
        private void RsSmaTapSetting_Return_Changed(object sender, EventArgs e)
        {
            fChanged_Return = true;
        }

    }
}
