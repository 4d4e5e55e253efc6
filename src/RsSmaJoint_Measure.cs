/*
 * Windows Forms panel that reads and changes a SmaJoint device's measurement state (start or stop)
 * and its averaging interval through IEEE 1888 SOAP calls made with FIAPServiceSoapClient. Load
 * fills the interval list and then calls RsSmaJoint_Measure_GetData, which pages through a storage
 * query and pushes the returned status and interval values into the radio buttons and combo box.
 * The Set button calls RsSmaJoint_Measure_SetData, which writes the current control values back as
 * points. Both calls share state held by the owning RsMain: its syncObject lock, the endpoint
 * lookup for SmaJointName, and the cached digest user, password, span and expiry time. Control
 * change events raise fChanged_Measure, both data calls clear it in their finally blocks, and
 * FormClosing asks for confirmation while it is still set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.ServiceModel;
using System.Security.Principal;

namespace SmartMultiTap
{
    //=========================================================================
    //
    //  SmaJoint 測定設定
    //
    //=========================================================================
    public class RsSmaJoint_Measure : Form
    {
        //======================================================================
        //
        //  コンストラクタ
        //
        //======================================================================
        public RsSmaJoint_Measure(RsMain Parent)
        {
            // The owner is stored before InitializeComponent runs, because both data calls later
            // reach the lock, the endpoint lookup and the digest credentials through it.
            RsmainForm = Parent;
            fChanged_Measure = false;

            // InitializeComponent wires CheckedChanged and SelectedIndexChanged to
            // RsSmaJoint_Measure_Changed, but the combo box gets its items only in Load, so
            // construction leaves fChanged_Measure false.
            InitializeComponent();
        }

        //======================================================================
        //
        //  RsSmaJoint_Measure_SetToolTip
        //
        //======================================================================
        public void RsSmaJoint_Measure_SetToolTip(System.Windows.Forms.Control ControlID, string Message)
        {
            // A separate ToolTip instance is created on each call, one for each control passed in,
            // styled as a balloon with an info icon.
            System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
            toolTip.IsBalloon = true;
            // The balloon title is the form's Text at the time of the call, so the tooltips set in
            // Load show the form caption as their title.
            toolTip.ToolTipTitle = this.Text;
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            toolTip.SetToolTip(ControlID, Message);

        }

        //======================================================================
        //
        //  RsSmaJoint_Measure_EnableButton
        //
        //======================================================================
        public void RsSmaJoint_Measure_EnableButton( bool fEnable )
        {
            // Both buttons are switched together so that neither a set nor a get can be started
            // while a request is running; the two data methods disable them first and re-enable
            // them in their finally blocks.
            button_Set_Measure.Enabled = fEnable;
            button_Get_Measure.Enabled = fEnable;
        }

        //======================================================================
        //
        //  RsSmaJoint_Measure_SetData
        //
        //======================================================================
        public void RsSmaJoint_Measure_SetData()
        {
            System.DateTime dtNow = System.DateTime.Now;
            // The timestamp is the local time cut to whole minutes, so 10:23:47.512 becomes
            // 10:23:00, and every point sent in this request carries that same time.
            DateTime dt = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, dtNow.Minute, 0, DateTimeKind.Local);
            bool fBack;
            int RetryLoop = 0;
            // RetryLoop counts failures on both the URI path and the authentication path of this
            // call; fRetry forces credentials onto the next client after the password dialog has
            // supplied new ones.
            bool fRetry = false;

            //---------------------------
            //  ボタンを無効にする
            //---------------------------
            RsSmaJoint_Measure_EnableButton( false );
            // fBack starts at true so the finally block still has a value to restore if an
            // exception is thrown before the real setting is read.
            fBack = true;
            
            textBox_Message_Measure.Text = "設定";

            // Every return inside this try still passes through the finally below, so the lock is
            // released, Expect100Continue is restored, the buttons come back and fChanged_Measure
            // is cleared on success and on each error path alike.
            try
            {
                //-----------------------------
                //  排他処理用offを設定
                //-----------------------------
                System.Threading.Monitor.Enter(RsmainForm.syncObject);

                //-------------------------------
                //  通信パラメータ　バック　
                //-------------------------------
                fBack = System.Net.ServicePointManager.Expect100Continue;
                // ServicePointManager.Expect100Continue is a process-wide setting, so the previous
                // value is saved first and put back in finally; with false, the HTTP POST body is
                // sent without first waiting for a 100-Continue reply.
                System.Net.ServicePointManager.Expect100Continue = false;

                // envelope is declared outside the loop because the reply that proxy.data writes
                // back into it is examined after the loop ends.
                IEEE1888.point[] points;
                IEEE1888.transport envelope;
                while (true)
                {
                    //=========================================================
                    //  SmaJoint　設定読み込み
                    //=========================================================
                    points = new IEEE1888.point[2];
                    // Start sends two points, INTERVAL and MEASURING; Stop sends only MEASURING,
                    // and the second slot of points stays null in that case.
                    if (radioButton_Start.Checked)
                    {
                        //-----------------------------------------------------
                        //  計測開始
                        //-----------------------------------------------------
                        points[0] = new IEEE1888.point();
                        points[0].value = new IEEE1888.value[2];
                        points[0].value[0] = new IEEE1888.value();
                        points[0].value[0].time = dt;
                        points[0].value[0].timeSpecified = true;
                        // The combo index maps to minutes in the same order as the items added in
                        // Load: 0→"1", 1→"5", 2→"10", 3→"15", 4→"20", 5→"30", 6→"60"; selecting
                        // the fourth item (index 3), for example, sends "15". An index outside
                        // 0–6, such as -1 with nothing selected, leaves Value unset.
                        if (comboBox_Measure.SelectedIndex == 0)
                        {
                            points[0].value[0].Value = "1";
                        }
                        else if (comboBox_Measure.SelectedIndex == 1)
                        {
                            points[0].value[0].Value = "5";
                        }
                        else if (comboBox_Measure.SelectedIndex == 2)
                        {
                            points[0].value[0].Value = "10";
                        }
                        else if (comboBox_Measure.SelectedIndex == 3)
                        {
                            points[0].value[0].Value = "15";
                        }
                        else if (comboBox_Measure.SelectedIndex == 4)
                        {
                            points[0].value[0].Value = "20";
                        }
                        else if (comboBox_Measure.SelectedIndex == 5)
                        {
                            points[0].value[0].Value = "30";
                        }
                        else if (comboBox_Measure.SelectedIndex == 6)
                        {
                            points[0].value[0].Value = "60";
                        }
                        points[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/INTERVAL";

                        points[1] = new IEEE1888.point();
                        points[1].value = new IEEE1888.value[2];
                        points[1].value[0] = new IEEE1888.value();
                        points[1].value[0].time = dt;
                        points[1].value[0].timeSpecified = true;
                        points[1].value[0].Value = "START";
                        points[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/MEASURING";
                    }
                    else if (radioButton_Stop.Checked)
                    {
                        //-----------------------------------------------------
                        //  計測停止
                        //-----------------------------------------------------
                        points[0] = new IEEE1888.point();
                        points[0].value = new IEEE1888.value[2];
                        points[0].value[0] = new IEEE1888.value();
                        points[0].value[0].time = dt;
                        points[0].value[0].timeSpecified = true;
                        // Inside this branch the value is taken from the radio buttons again, and
                        // with Stop checked it becomes "STOP".
                        if (radioButton_Start.Checked)
                        {
                            points[0].value[0].Value = "START";
                        }
                        else if (radioButton_Stop.Checked)
                        {
                            points[0].value[0].Value = "STOP";
                        }
                        points[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/MEASURING";                    
                    }
                    //=========================================================

                    envelope = new IEEE1888.transport();
                    // The transport wraps one pointSet whose point array is points; it is built
                    // anew on each pass of the loop, so a retry sends a freshly built request.
                    envelope.body = new IEEE1888.body();
                    envelope.body.pointSet = new IEEE1888.pointSet[1];
                    envelope.body.pointSet[0] = new IEEE1888.pointSet();
                    envelope.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                    envelope.body.pointSet[0].point = points;

                    //-------------------------------------------------------------
                    //  SmaJoint　データセット
                    //-------------------------------------------------------------
                    IEEE1888.FIAPServiceSoapClient proxy = new IEEE1888.FIAPServiceSoapClient();
                    // A new client is created for each attempt, and the finally of this inner try
                    // calls Abort on it whether the attempt breaks, continues or returns.
                    try
                    {
                        // RsEndPointAdrs turns SmaJointName into the address string; a malformed
                        // address makes EndpointAddress throw UriFormatException, which is counted
                        // below.
                        proxy.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        // Digest credentials are attached only while the cached window is open
                        // (DigestTime later than now) or right after the password dialog. Each use
                        // pushes DigestTime forward by DigestSpan, so with a 10-minute span a call
                        // at 10:00 keeps the credentials in use until 10:10.
                        if (RsmainForm.DigestTime > System.DateTime.Now || fRetry)
                        {
                            //-------------------------------
                            //  ダイジェスト認証（ユーザー/パスワード設定）
                            //-------------------------------
                            proxy.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            proxy.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;

                            //-------------------------------
                            //  ダイジェスト認証（IDフォーマット設定）
                            //-------------------------------
                            proxy.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;

                            RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
                            fRetry = false;
                        }

                        // proxy.data sends the points and, through the ref parameter, replaces
                        // envelope with the reply whose header is checked after the loop.
                        proxy.data(ref envelope);

                        // The loop is left this way only after a call that returned without an
                        // exception.
                        break;
                    }
                    catch (System.UriFormatException ex_url)
                    {
                        //-------------------------------
                        //  リトライオーバー（最大リトライ3回）
                        //-------------------------------
                        RetryLoop++;
                        // A URI error loops back for another attempt; on the third failure
                        // (RetryLoop reaching 3) the call gives up. Both Text assignments run, so
                        // the fixed access message is the one left on screen.
                        if (RetryLoop >= (3))
                        {
                            textBox_Message_Measure.Text = ex_url.Message;
                            textBox_Message_Measure.Text = "SmaJointにアクセスできません";
                            return;
                        }
                    }
                    catch (System.ServiceModel.EndpointNotFoundException ex_ep)
                    {
                        //-------------------------------
                        //  IPアドレス間違い
                        //-------------------------------
                        textBox_Message_Measure.Text = ex_ep.Message;
                        // An unreachable endpoint, a protocol error and a timeout each end the
                        // call at once with a message and are not retried.
                        textBox_Message_Measure.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException ex_pro)
                    {
                        //-------------------------------
                        //  プロトコルーエラー
                        //-------------------------------
                        textBox_Message_Measure.Text = ex_pro.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        //-------------------------------
                        //  タイムアウトエラー
                        //-------------------------------
                        textBox_Message_Measure.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException ex_AuErr)
                    {
                        //-------------------------------
                        //  リトライオーバー（最大リトライ3回）
                        //-------------------------------
                        RetryLoop++;
                        // An authentication failure opens the password dialog while RetryLoop
                        // stays below 4, that is for the first three counted failures; a later
                        // failure, or a dialog after which RsmainForm.fRsSmaJointSetting is false,
                        // falls through to the error message and return. RetryLoop is shared with
                        // the URI path, so earlier URI failures reduce the number of dialogs.
                        if (RetryLoop < (4))
                        {
                            RsPasswordCheck frmPassChk = new RsPasswordCheck(RsmainForm);
                            // The dialog's time field is preset to "0" before it is shown.
                            frmPassChk.textBox_Time.Text = "0";
                            frmPassChk.ShowDialog();
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                // The time field is read as minutes, since TimeSpan(0, 0, n, 0)
                                // takes days, hours, minutes and seconds; "15" gives a 15-minute
                                // window. Non-numeric text makes int.Parse throw FormatException,
                                // which the outer catch shows as the message.
                                RsmainForm.DigestSpan = new System.TimeSpan(0, 0, int.Parse(frmPassChk.textBox_Time.Text), 0);
                                RsmainForm.DigestUser = frmPassChk.textBox_User.Text;
                                RsmainForm.DigestPass = frmPassChk.textBox_Password1.Text;
                                RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
                                // fRetry makes the next pass attach the new credentials even for a
                                // zero span: with "0" minutes DigestTime is set to now, which is
                                // no longer later than now when tested again at the top of the
                                // next pass.
                                fRetry = true;
                                continue;
                            }
                        }

                        textBox_Message_Measure.Text = ex_AuErr.Message;
                        textBox_Message_Measure.Text = "パスワードを正しく入力してください";
                        return;
                    }
                    finally
                    {
                        // Abort drops the channel without a graceful close, so it can be called on
                        // a client that has just faulted without a second exception from here.
                        proxy.Abort();
                    }
                }

                //-------------------------------
                //  結果解析
                //-------------------------------
                if (envelope != null)
                {
                    // After the loop, a reply whose header carries an error element is reported
                    // and returns without the completion message; a null envelope or missing
                    // header is treated as success.
                    IEEE1888.header header = envelope.header;
                    if (header != null)
                    {
                        if (header.error != null)
                        {
                            string ErrMessage = header.error.Value;
                            textBox_Message_Measure.Text = ErrMessage;
                            
                            textBox_Message_Measure.Text = "データがありません";
                            return;
                        }
                    }
                }

                // Reached only when the call returned and its header had no error element.
                textBox_Message_Measure.Text = "設定完了";
            }
            catch (Exception ex)
            {
                // Any exception not handled inside the retry loop, such as a FormatException from
                // the password dialog's time field, ends the call with its message shown.
                textBox_Message_Measure.Text = ex.Message;
            }
            finally
            {
                //-------------------------------
                //  通信パラメータ　元にもどす
                //-------------------------------
                System.Net.ServicePointManager.Expect100Continue = fBack;

                //-----------------------------
                //  排他処理用offを元に戻す
                //-----------------------------
                System.Threading.Monitor.Exit(RsmainForm.syncObject);

                //-------------------------------
                //  ボタンを有効にする
                //-------------------------------
                RsSmaJoint_Measure_EnableButton( true );

                // Cleared in finally after success and after failure alike, so the closing prompt
                // no longer asks about values that were already sent or attempted.
                fChanged_Measure = false;
            }
        }
        //======================================================================
        //
        //  RsSmaJoint_Measure_GetData
        //
        //======================================================================
        public void RsSmaJoint_Measure_GetData()
        {
            // Unlike SetData, one client is kept in proxy for the whole query, reused across every
            // page of the cursor loop and aborted only in the final finally.
            bool fBack;
            bool fFinish = false;
            int RetryLoop = 0;
            IEEE1888.FIAPServiceSoapClient proxy = null;

            //---------------------------
            //  ボタンを無効にする
            //---------------------------
            RsSmaJoint_Measure_EnableButton( false );
            // The owner's timer label is shown for the duration of the query and hidden again in
            // finally.
            RsmainForm.TimerLabelShow(true);

            fBack = true;
            
            textBox_Message_Measure.Text = "取得";
            try
            {
                //-----------------------------
                //  排他処理用offを設定
                //-----------------------------
                System.Threading.Monitor.Enter(RsmainForm.syncObject);

                //-------------------------------
                //  通信パラメータ　バック　
                //-------------------------------
                fBack = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                //-------------------------------------------------------------
                //  SmaJoint　クエリ作成
                //-------------------------------------------------------------
                IEEE1888.query query = new IEEE1888.query();
                // Each call makes a fresh query id; the two keys ask the storage side for the
                // STATUS and INTERVAL points by their time attribute, and the iPos switch below
                // takes the first returned value as the status and the second as the interval.
                query.id = Guid.NewGuid().ToString();       //クエリの識別子としてUUIDを利用
                query.type = IEEE1888.queryType.storage;    //蓄積DBに問い合わせを行う場合は「storage」
                query.key = new IEEE1888.key[2];

                query.key[0] = new IEEE1888.key();
                query.key[0].attrName = IEEE1888.attrNameType.time; // ※セキュリティ・パラメータを取得する場合は「securityParameter」
                query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/STATUS";

                query.key[1] = new IEEE1888.key();
                query.key[1].attrName = IEEE1888.attrNameType.time; // ※セキュリティ・パラメータを取得する場合は「securityParameter」
                query.key[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/INTERVAL";


                //-------------------------------------------------------------
                //  SmaJoint　データセット
                //-------------------------------------------------------------
                proxy = new IEEE1888.FIAPServiceSoapClient();

                //-------------------------------
                //  URL設定
                //-------------------------------
                while (true)
                {
                    try
                    {
                        // Only the endpoint assignment is retried here, up to three attempts,
                        // because it is the step that throws UriFormatException for a malformed
                        // address.
                        proxy.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        break;
                    }
                    catch (System.UriFormatException ex)
                    {
                        //-------------------------------
                        //  リトライオーバー（最大リトライ3回）
                        //-------------------------------
                        RetryLoop++;
                        if (RetryLoop >= 3)
                        {
                            textBox_Message_Measure.Text = ex.Message;
                            textBox_Message_Measure.Text = "SmaJointにアクセスできません";
                            return;
                        }
                    }
                }
                // The cached digest credentials go on the query client as in SetData while their
                // window is still open.
                if (RsmainForm.DigestTime > System.DateTime.Now)
                {
                    // There is no password dialog on this path; an authentication failure is not
                    // among the catches of the query loop and reaches the outer catch, which shows
                    // its message.
                    proxy.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                    proxy.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                    proxy.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                    // Using the cached credentials slides the window forward by DigestSpan, as in
                    // SetData.
                    RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
                }
                               
                // iPos counts values across all pages rather than per page, so the
                // status-then-interval mapping still holds when the two values arrive in separate
                // replies.
                int iPos = 0;
                fFinish = false;
                // fFinish is the "done" flag. A reply with OK replaces query with the
                // returned header.query, and the loop ends only when that query carries no cursor.
                while (!fFinish)
                {
                    //-------------------------------
                    //  SmaJointにクエリ送信
                    //-------------------------------
                    IEEE1888.transport response = new IEEE1888.transport();
                    // Each request carries the current query inside its header; on later pages
                    // this is the query returned by the previous reply, with its cursor set.
                    response.header = new IEEE1888.header();
                    response.header.query = query;
                    try
                    {
                        // On return, response has been replaced through the ref parameter by the
                        // reply from the service.
                        proxy.query(ref response);
                    }
                    catch (System.ServiceModel.EndpointNotFoundException ex_ep)
                    {
                        //-------------------------------
                        //  IPアドレス間違い
                        //-------------------------------
                        textBox_Message_Measure.Text = ex_ep.Message;
                        textBox_Message_Measure.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException ex_pro)
                    {
                        //-------------------------------
                        //  プロトコルーエラー
                        //-------------------------------
                        textBox_Message_Measure.Text = ex_pro.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        //-------------------------------
                        //  タイムアウトエラー
                        //-------------------------------
                        textBox_Message_Measure.Text = "タイムアウトエラー";
                        return;
                    }

                    //-------------------------------
                    //  結果解析
                    //-------------------------------
                    if (response != null)
                    {
                        IEEE1888.header header = response.header;
                        IEEE1888.body body = response.body;
                        if (header != null)
                        {
                            // The presence of the OK element marks success; only then is the query
                            // taken from the reply, so the next request continues from its cursor,
                            // and a null cursor means no further page remains.
                            bool bSuccess = (header.OK != null);
                            if (bSuccess )
                            {
                                query = header.query;
                                if (query.cursor == null)
                                {
                                    fFinish = true;
                                }
                            }
                            // An error element ends the call with a message even if OK was also
                            // present; the fixed message replaces the error text on screen.
                            if (header.error != null)
                            {
                                string ErrMessage = header.error.Value;
                                textBox_Message_Measure.Text = ErrMessage;
                                
                                textBox_Message_Measure.Text = "データがありません";
                                return;
                            }
                        }


                        //=================================================================
                        //  SmaJoint　設定読み込み（ポイント解析）
                        //=================================================================
                        if (body != null)
                        {
                            // Values are read from body.point only.
                            IEEE1888.pointSet[] pointsets = body.pointSet;
                            IEEE1888.point[] points = body.point;

                            //---------------------------
                            //  pointsetの取得（lenght=0）
                            //---------------------------
                            int iCount = 0;
                            for (; pointsets != null && iCount < pointsets.Length; iCount++)
                            {
                            }

                            //---------------------------
                            //  pointの取得
                            //---------------------------
                            iCount = 0;
                            for (; points != null && iCount < points.Length; iCount++)
                            {
                                //---------------------------
                                //  valueの取得
                                //---------------------------
                                IEEE1888.value[] values = points[iCount].value;
                                // Every value of every point passes through the switch; values
                                // after the first two match no case and only advance iPos.
                                for (int jCount = 0; values != null && jCount < values.Length; jCount++)
                                {
                                    System.DateTime time = values[jCount].time;
                                    string[] Data = new string[2];
                                    Data[0] = time.ToString("HH:mm:ss");
                                    Data[1] = values[jCount].Value;
                   
                                    switch (iPos)
                                    {
                                        // Status text: NORMAL and UNUSUAL select Stop, MEASURE
                                        // selects Start, and any other text leaves both radio
                                        // buttons as they were.
                                        case 0:
                                            {
                                                //-----------------------------------------------
                                                //  計測状態
                                                //-----------------------------------------------
                                                if (Data[1].CompareTo("NORMAL") == 0)
                                                {
                                                    // Setting Checked from code raises CheckedChanged
                                                    // just as a user click does.
                                                    radioButton_Start.Checked = false;
                                                    radioButton_Stop.Checked = true;
                                                }
                                                else if (Data[1].CompareTo("MEASURE") == 0)
                                                {
                                                    radioButton_Start.Checked = true;
                                                    radioButton_Stop.Checked = false;
                                                }
                                                else if (Data[1].CompareTo("UNUSUAL") == 0)
                                                {
                                                    radioButton_Start.Checked = false;
                                                    radioButton_Stop.Checked = true;
                                                }

                                            }
                                            break;
                                        // Interval text is mapped back to the combo index with the
                                        // same table SetData uses, so "30" selects index 5; a
                                        // value outside the list leaves the selection unchanged.
                                        case 1:
                                            {
                                                //-----------------------------------------------
                                                //  平均計測間隔
                                                //-----------------------------------------------
                                                if (Data[1].CompareTo("1") == 0)
                                                {
                                                    comboBox_Measure.SelectedIndex = 0;
                                                }
                                                else if (Data[1].CompareTo("5") == 0)
                                                {
                                                    comboBox_Measure.SelectedIndex = 1;
                                                }
                                                else if (Data[1].CompareTo("10") == 0)
                                                {
                                                    comboBox_Measure.SelectedIndex = 2;
                                                }
                                                else if (Data[1].CompareTo("15") == 0)
                                                {
                                                    comboBox_Measure.SelectedIndex = 3;
                                                }
                                                else if (Data[1].CompareTo("20") == 0)
                                                {
                                                    comboBox_Measure.SelectedIndex = 4;
                                                }
                                                else if (Data[1].CompareTo("30") == 0)
                                                {
                                                    comboBox_Measure.SelectedIndex = 5;
                                                }
                                                else if (Data[1].CompareTo("60") == 0)
                                                {
                                                    comboBox_Measure.SelectedIndex = 6;
                                                }

                                            }
                                            break;
                                    }
                                    // Advanced for each value whether or not a case matched.
                                    iPos++;

                                }
                            }
                        }
                        //=================================================================
                    }
                }
                //-------------------------------
                textBox_Message_Measure.Text = "取得完了";

            }
            catch (Exception ex)
            {
                // Failures not caught inside, such as an authentication error or an exception
                // while updating the controls, end the query here with their message shown.
                textBox_Message_Measure.Text = ex.Message;
            }
            finally
            {
                //-------------------------------
                //  通信パラメータ　元にもどす
                //-------------------------------
                System.Net.ServicePointManager.Expect100Continue = fBack;

                //-----------------------------
                //  排他処理用offを元に戻す
                //-----------------------------
                System.Threading.Monitor.Exit(RsmainForm.syncObject);

                //-------------------------------
                //  ボタン復活（有効にする）
                //-------------------------------
                RsSmaJoint_Measure_EnableButton( true);

                // Cleared after the controls have been filled, because the radio and combo updates
                // above raise RsSmaJoint_Measure_Changed and would otherwise count as user edits.
                fChanged_Measure = false;
                RsmainForm.TimerLabelShow(false);
                // proxy is still null if an exception occurred before it was created, for example
                // in Monitor.Enter, hence the check before Abort.
                if (proxy != null)
                {
                    proxy.Abort();
                }
            }
        }

        //======================================================================
        //
        //  RsSmaJoint_Measure_Load
        //
        //======================================================================
        private void RsSmaJoint_Measure_Load(object sender, EventArgs e)
        {
            // Overrides the designer's Highlight colour so the note on the threshold time settings
            // is shown in red.
            label.ForeColor = Color.Red;

            // The order of these items fixes the index-to-minutes table used by both SetData and
            // GetData; adding or reordering an entry means changing both if-chains to match.
            comboBox_Measure.Items.Add("1");
            comboBox_Measure.Items.Add("5");
            comboBox_Measure.Items.Add("10");
            comboBox_Measure.Items.Add("15");
            comboBox_Measure.Items.Add("20");
            comboBox_Measure.Items.Add("30");
            comboBox_Measure.Items.Add("60");
            // The items must exist before this call because GetData sets SelectedIndex from the
            // returned interval; the call also runs while the form loads, so SmaJointName must
            // already hold a value when the form is shown.
            RsSmaJoint_Measure_GetData();

            //-----------------------------
            //  ツールチップ設定
            //-----------------------------
            RsSmaJoint_Measure_SetToolTip(comboBox_Measure, "測定間隔(分)");
            RsSmaJoint_Measure_SetToolTip(radioButton_Start, "測定開始");
            RsSmaJoint_Measure_SetToolTip(radioButton_Stop, "測定停止");
            RsSmaJoint_Measure_SetToolTip(button_Get_Measure, "測定状態を取得します");
            RsSmaJoint_Measure_SetToolTip(button_Set_Measure, "測定状態を変更します");

        }

        //======================================================================
        //
        //  RsSmaJoint_Measure_FormClosing
        //
        //======================================================================
        private void RsSmaJoint_Measure_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The prompt appears only while fChanged_Measure is set, that is after an edit that
            // has been neither sent nor replaced by a fresh get.
            if (fChanged_Measure)
            {
                switch(MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "SmaJoint 計測設定", MessageBoxButtons.YesNo))
            	{
            		case DialogResult.Yes:
                        //------------------------
                        //  終了する
                        //------------------------
                        break;
                    // No cancels the close and keeps the form open; Yes lets it close and drops
                    // the unsent edits.
                    case DialogResult.No:
                        //------------------------
                        //  終了しない                    
                        //------------------------
                        e.Cancel = true;
                        break;
                }
            }
        }

        //======================================================================
        //
        //  button_Set_Measure_Click
        //
        //======================================================================
        private void button_Set_Measure_Click(object sender, EventArgs e)
        {
            // The request runs on the UI thread, so SetData reads the radio buttons and combo box
            // directly.
            RsSmaJoint_Measure_SetData();
        }

        //======================================================================
        //
        //  button_Get_Measure_Click
        //
        //======================================================================
        private void button_Get_Measure_Click(object sender, EventArgs e)
        {
            RsSmaJoint_Measure_GetData();
        }

        //======================================================================
        //
        //  RsSmaJoint_Measure_Changed
        //
        //======================================================================
        private void RsSmaJoint_Measure_Changed(object sender, EventArgs e)
        {
            // Shared by both radio buttons and the combo box, so any selection change, whether by
            // the user or by GetData, marks the settings as changed.
            fChanged_Measure = true;
        }

        //======================================================================
        protected override void Dispose(bool disposing)
        {
            // Designer pattern: components is disposed only on an explicit Dispose call, not from
            // a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        //======================================================================
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.radioButton_Stop = new System.Windows.Forms.RadioButton();
            this.radioButton_Start = new System.Windows.Forms.RadioButton();
            this.textBox_Message_Measure = new System.Windows.Forms.TextBox();
            this.comboBox_Measure = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.button_Set_Measure = new System.Windows.Forms.Button();
            this.button_Get_Measure = new System.Windows.Forms.Button();
            this.label = new System.Windows.Forms.Label();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label);
            this.groupBox7.Controls.Add(this.radioButton_Stop);
            this.groupBox7.Controls.Add(this.radioButton_Start);
            this.groupBox7.Controls.Add(this.textBox_Message_Measure);
            this.groupBox7.Controls.Add(this.comboBox_Measure);
            this.groupBox7.Controls.Add(this.label27);
            this.groupBox7.Controls.Add(this.button_Set_Measure);
            this.groupBox7.Controls.Add(this.button_Get_Measure);
            this.groupBox7.Location = new System.Drawing.Point(10, 50);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(369, 123);
            this.groupBox7.TabIndex = 3;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "電力測定";
            // 
            // radioButton_Stop
            // 
            this.radioButton_Stop.AutoSize = true;
            this.radioButton_Stop.Location = new System.Drawing.Point(238, 19);
            this.radioButton_Stop.Name = "radioButton_Stop";
            this.radioButton_Stop.Size = new System.Drawing.Size(47, 16);
            this.radioButton_Stop.TabIndex = 3;
            this.radioButton_Stop.TabStop = true;
            this.radioButton_Stop.Text = "停止";
            this.radioButton_Stop.UseVisualStyleBackColor = true;
            this.radioButton_Stop.CheckedChanged += new System.EventHandler(this.RsSmaJoint_Measure_Changed);
            // 
            // radioButton_Start
            // 
            this.radioButton_Start.AutoSize = true;
            this.radioButton_Start.Location = new System.Drawing.Point(187, 19);
            this.radioButton_Start.Name = "radioButton_Start";
            this.radioButton_Start.Size = new System.Drawing.Size(47, 16);
            this.radioButton_Start.TabIndex = 2;
            this.radioButton_Start.TabStop = true;
            this.radioButton_Start.Text = "開始";
            this.radioButton_Start.UseVisualStyleBackColor = true;
            this.radioButton_Start.CheckedChanged += new System.EventHandler(this.RsSmaJoint_Measure_Changed);
            // 
            // textBox_Message_Measure
            // 
            this.textBox_Message_Measure.Location = new System.Drawing.Point(3, 73);
            this.textBox_Message_Measure.Name = "textBox_Message_Measure";
            this.textBox_Message_Measure.ReadOnly = true;
            this.textBox_Message_Measure.Size = new System.Drawing.Size(281, 19);
            this.textBox_Message_Measure.TabIndex = 4;
            // 
            // comboBox_Measure
            // 
            this.comboBox_Measure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Measure.FormattingEnabled = true;
            this.comboBox_Measure.Location = new System.Drawing.Point(114, 18);
            this.comboBox_Measure.Name = "comboBox_Measure";
            this.comboBox_Measure.Size = new System.Drawing.Size(59, 20);
            this.comboBox_Measure.TabIndex = 1;
            this.comboBox_Measure.SelectedIndexChanged += new System.EventHandler(this.RsSmaJoint_Measure_Changed);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(2, 24);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(73, 12);
            this.label27.TabIndex = 0;
            this.label27.Text = "測定間隔(分)";
            // 
            // button_Set_Measure
            // 
            this.button_Set_Measure.Location = new System.Drawing.Point(206, 95);
            this.button_Set_Measure.Name = "button_Set_Measure";
            this.button_Set_Measure.Size = new System.Drawing.Size(79, 22);
            this.button_Set_Measure.TabIndex = 6;
            this.button_Set_Measure.Text = "設定";
            this.button_Set_Measure.UseVisualStyleBackColor = true;
            this.button_Set_Measure.Click += new System.EventHandler(this.button_Set_Measure_Click);
            // 
            // button_Get_Measure
            // 
            this.button_Get_Measure.Location = new System.Drawing.Point(112, 95);
            this.button_Get_Measure.Name = "button_Get_Measure";
            this.button_Get_Measure.Size = new System.Drawing.Size(79, 22);
            this.button_Get_Measure.TabIndex = 5;
            this.button_Get_Measure.Text = "取得";
            this.button_Get_Measure.UseVisualStyleBackColor = true;
            this.button_Get_Measure.Click += new System.EventHandler(this.button_Get_Measure_Click);
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label.Location = new System.Drawing.Point(6, 48);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(356, 12);
            this.label.TabIndex = 7;
            this.label.Text = "※測定間隔を変更した場合は、閾値設定の時間設定を確認してください。";
            // 
            // RsSmaJoint_Measure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(391, 185);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox7);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaJoint_Measure";
            this.Text = "SmaJoint 測定設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaJoint_Measure_FormClosing);
            this.Load += new System.EventHandler(this.RsSmaJoint_Measure_Load);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private IContainer components;
        //======================================================================
        // コントロール
        //======================================================================
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton radioButton_Stop;
        private System.Windows.Forms.RadioButton radioButton_Start;
        private System.Windows.Forms.TextBox textBox_Message_Measure;
        private System.Windows.Forms.ComboBox comboBox_Measure;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button button_Set_Measure;
        private System.Windows.Forms.Button button_Get_Measure;
        private Label label;
        //======================================================================
        // 引数
        //======================================================================
        private RsMain RsmainForm;

        /// <summary>
        /// SmaJointName is passed to RsmainForm.RsEndPointAdrs to find the device address for both
        /// data calls; being public, it is set from outside the form.
        /// </summary>
        public string SmaJointName; 
        //======================================================================
        // 変更フラグ
        //======================================================================
        public bool fChanged_Measure;
    }
}
