/*
 * Reads and writes the names of the eight outlets of one tap through a SOAP data service. The form
 * shows eight text boxes; the read sends a paged storage query and the write sends all eight names
 * in one data call. Each name travels as code page 932 (Shift_JIS) bytes in Base64, under a point
 * id built from the tap number and the outlet number 1 to 8. While either call runs it holds the
 * owner form's syncObject, switches off Expect100Continue and restores it afterwards, and disables
 * both buttons. The write also copies the names into the owner's per-tap arrays, asks for HTTP
 * digest credentials after a security failure, and finally has the owner reload names;
 * fChanged_Name tracks unsaved edits for the closing prompt.
 */
using System;
using System.Text;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using System.Drawing;
using System.ServiceModel;
using System.Net;
using System.Threading;

using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
    /// <summary>
    /// The Load handler immediately reads SmaJointName, SmaTapName and SmaTapID, so the owner must
    /// set these public fields before the form is shown.
    /// </summary>
    public class RsSmaTap_Name : Form
    {
        // Design Code Variable
        private const int TapCountMax = 4;
        /// <summary>
        /// Number of outlets per tap. It sizes the point and key arrays and bounds the outlet
        /// loops, but outlet n reaches text box n only through fixed if-chains, so changing it also
        /// means adding matching boxes and branches.
        /// </summary>
        private const int ConcentCountMax = 8;

        /// <summary>
        /// Owner form passed to the constructor. It supplies the lock (syncObject), the endpoint
        /// lookup, the digest credential state with its expiry, and the per-tap name arrays that
        /// SetData mirrors into.
        /// </summary>
        private RsMain RsmainForm;

        // 通知変数
        public string SmaJointName;         // Joint名称
        /// <summary>
        /// Only shown in the RsSmaTapName label by GetData; it takes no part in any request.
        /// </summary>
        public string SmaTapName;           // Tap名称
        /// <summary>
        /// The tap number used in every point and key id. It also selects which owner name array
        /// and which RsGetNameAll argument SetData uses; only 0 to 3 select one.
        /// </summary>
        public UInt32 SmaTapID;             // Smaのタップ番号

        // Input Changed Variable
        public Boolean fChanged_Name;       // コンセント名   Change Flag

        /// <summary>
        /// Stores the owner before InitializeComponent. Nothing reaches the network here; the first
        /// read happens in the Load handler.
        /// </summary>
        public RsSmaTap_Name(RsMain Parent)
        {
            RsmainForm = Parent;

            // Input Changed Variable
            fChanged_Name = false;  // コンセント名   Change Flag

            // Builds the controls and wires all eight name boxes' TextChanged to
            // RsSmaTapSetting_Name_Changed, so any later write to their Text marks the form as
            // changed.
            InitializeComponent();
        }

        /// <summary>
        /// Attaches an information balloon tip to one control, titled with the form's caption. Each
        /// call creates its own ToolTip instance.
        /// </summary>
        public void RsSmaTap_Name_SetToolTip(Control ControlID,string Message)
        {
            ToolTip ts = new ToolTip();
            ts.IsBalloon = true;
            // Text here is the form's caption, set in InitializeComponent.
            ts.ToolTipTitle = Text;
            ts.ToolTipIcon = ToolTipIcon.Info;
            ts.SetToolTip(ControlID, Message);
        }

        /// <summary>
        /// Turns the read and write buttons off or on together. Both data methods disable them at
        /// the start and re-enable them in their finally block, so a second click cannot start a
        /// call while one is running.
        /// </summary>
        public void RsSmaTap_Name_EnableButton(bool fEnable)
        {
            this.button_Set_Name.Enabled = fEnable;
            this.button_Get_Name.Enabled = fEnable;
        }

        /// <summary>
        /// Sends the eight box texts to the service as outlet names for SmaTapID. The send retries
        /// on URI errors and re-asks for credentials on security errors. Whatever the outcome, the
        /// finally block restores Expect100Continue, releases the lock, asks the owner to reload
        /// names for the tap and re-enables the buttons.
        /// </summary>
        public void RsSmaTap_Name_SetData()
        {
            // 現在時刻の取得
            System.DateTime DateTime_Now = DateTime.Now;
            // Timestamp for every point in this write, cut to the whole minute with seconds set to
            // zero; for example 14:37:52 becomes 14:37:00.
            System.DateTime dt = new DateTime(DateTime_Now.Year, DateTime_Now.Month, DateTime_Now.Day, DateTime_Now.Hour, DateTime_Now.Minute, 0, System.DateTimeKind.Local);

            // Exectute
            Boolean flg100Continue = true;
            int QueryNum;
            // Counts failed attempts across both retrying catches. UriFormatException and
            // MessageSecurityException share this counter, so their limits add up.
            int SetCount = 0;
            // Set after the password dialog so the next attempt carries credentials even if the
            // new DigestTime has already passed (a span of 0 minutes).
            Boolean flgPasswordShow = false;

            // ボタンを押下禁止
            RsSmaTap_Name_EnableButton(false);

            // メッセージクリア
            textBox_Message_Name.Text = "設定";

            try
            {
                // The owner's syncObject is entered before any network work and always exited in
                // the outer finally, including on the early returns below.
                Monitor.Enter(RsmainForm.syncObject);

                try
                {
                    // ServicePointManager.Expect100Continue is process-wide, so the current value
                    // is saved here and put back in the finally block.
                    flg100Continue = System.Net.ServicePointManager.Expect100Continue;

                    // 1.0.6 拠点登録通信不具合対応[S]
                    // 100-Continueレスポンスを待機しない
                    System.Net.ServicePointManager.Expect100Continue = false;
                    // 1.0.6 拠点登録通信不具合対応[E]

                    transport paramTransport;

                    // クエリ
                    SetCount = 0;
                    // Each pass rebuilds the whole request and makes one attempt. The loop is left
                    // by break on success or by return on a final error; continue is used only by
                    // the retrying catches.
                    while (true)
                    {
                        // Setting Data
                        point[] paramSetPoint = new point[ConcentCountMax];
                        // Outlets are numbered 1 to 8 in the ids, while array slots run from 0 to
                        // 7, hence QueryNum - 1 throughout.
                        for (QueryNum = 1; QueryNum <= ConcentCountMax; QueryNum++)
                        {
                            // Only value[0] of each point is filled, with the minute-truncated
                            // time and the encoded name.
                            paramSetPoint[QueryNum - 1] = new point();
                            paramSetPoint[QueryNum - 1].value = new value[2];
                            paramSetPoint[QueryNum - 1].value[0] = new value();
                            paramSetPoint[QueryNum - 1].value[0].time = dt;
                            paramSetPoint[QueryNum - 1].value[0].timeSpecified = true;

                            // 文字列解析
                            string ConcentName = "";
                            // Picks the text box for this outlet. If QueryNum were outside 1 to 8,
                            // the name would stay an empty string.
                            if (QueryNum == 1)
                            {
                                ConcentName = textBox_RsConcent1.Text;
                            }
                            else if (QueryNum == 2)
                            {
                                ConcentName = textBox_RsConcent2.Text;
                            }
                            else if (QueryNum == 3)
                            {
                                ConcentName = textBox_RsConcent3.Text;
                            }
                            else if (QueryNum == 4)
                            {
                                ConcentName = textBox_RsConcent4.Text;
                            }
                            else if (QueryNum == 5)
                            {
                                ConcentName = textBox_RsConcent5.Text;
                            }
                            else if (QueryNum == 6)
                            {
                                ConcentName = textBox_RsConcent6.Text;
                            }
                            else if (QueryNum == 7)
                            {
                                ConcentName = textBox_RsConcent7.Text;
                            }
                            else if (QueryNum == 8)
                            {
                                ConcentName = textBox_RsConcent8.Text;
                            }

                            // Valueの値を変更
                            if (SmaTapID == 0)
                            {
                                // Copies the name into the owner's array for this tap
                                // (MainConcentName0 to 3 for taps 0 to 3, index QueryNum - 1).
                                // This happens before the send, so the array holds the typed name
                                // even if the call below fails.
                                if (QueryNum == 1)
                                {
                                    RsmainForm.MainConcentName0[0] = textBox_RsConcent1.Text;
                                }
                                else if (QueryNum == 2)
                                {
                                    RsmainForm.MainConcentName0[1] = textBox_RsConcent2.Text;
                                }
                                else if (QueryNum == 3)
                                {
                                    RsmainForm.MainConcentName0[2] = textBox_RsConcent3.Text;
                                }
                                else if (QueryNum == 4)
                                {
                                    RsmainForm.MainConcentName0[3] = textBox_RsConcent4.Text;
                                }
                                else if (QueryNum == 5)
                                {
                                    RsmainForm.MainConcentName0[4] = textBox_RsConcent5.Text;
                                }
                                else if (QueryNum == 6)
                                {
                                    RsmainForm.MainConcentName0[5] = textBox_RsConcent6.Text;
                                }
                                else if (QueryNum == 7)
                                {
                                    RsmainForm.MainConcentName0[6] = textBox_RsConcent7.Text;
                                }
                                else if (QueryNum == 8)
                                {
                                    RsmainForm.MainConcentName0[7] = textBox_RsConcent8.Text;
                                }
                            }
                            else if (SmaTapID == 1)
                            {
                                if (QueryNum == 1)
                                {
                                    RsmainForm.MainConcentName1[0] = textBox_RsConcent1.Text;
                                }
                                else if (QueryNum == 2)
                                {
                                    RsmainForm.MainConcentName1[1] = textBox_RsConcent2.Text;
                                }
                                else if (QueryNum == 3)
                                {
                                    RsmainForm.MainConcentName1[2] = textBox_RsConcent3.Text;
                                }
                                else if (QueryNum == 4)
                                {
                                    RsmainForm.MainConcentName1[3] = textBox_RsConcent4.Text;
                                }
                                else if (QueryNum == 5)
                                {
                                    RsmainForm.MainConcentName1[4] = textBox_RsConcent5.Text;
                                }
                                else if (QueryNum == 6)
                                {
                                    RsmainForm.MainConcentName1[5] = textBox_RsConcent6.Text;
                                }
                                else if (QueryNum == 7)
                                {
                                    RsmainForm.MainConcentName1[6] = textBox_RsConcent7.Text;
                                }
                                else if (QueryNum == 8)
                                {
                                    RsmainForm.MainConcentName1[7] = textBox_RsConcent8.Text;
                                }
                            }
                            else if (SmaTapID == 2)
                            {
                                if (QueryNum == 1)
                                {
                                    RsmainForm.MainConcentName2[0] = textBox_RsConcent1.Text;
                                }
                                else if (QueryNum == 2)
                                {
                                    RsmainForm.MainConcentName2[1] = textBox_RsConcent2.Text;
                                }
                                else if (QueryNum == 3)
                                {
                                    RsmainForm.MainConcentName2[2] = textBox_RsConcent3.Text;
                                }
                                else if (QueryNum == 4)
                                {
                                    RsmainForm.MainConcentName2[3] = textBox_RsConcent4.Text;
                                }
                                else if (QueryNum == 5)
                                {
                                    RsmainForm.MainConcentName2[4] = textBox_RsConcent5.Text;
                                }
                                else if (QueryNum == 6)
                                {
                                    RsmainForm.MainConcentName2[5] = textBox_RsConcent6.Text;
                                }
                                else if (QueryNum == 7)
                                {
                                    RsmainForm.MainConcentName2[6] = textBox_RsConcent7.Text;
                                }
                                else if (QueryNum == 8)
                                {
                                    RsmainForm.MainConcentName2[7] = textBox_RsConcent8.Text;
                                }
                            }
                            else if (SmaTapID == 3)
                            {
                                if (QueryNum == 1)
                                {
                                    RsmainForm.MainConcentName3[0] = textBox_RsConcent1.Text;
                                }
                                else if (QueryNum == 2)
                                {
                                    RsmainForm.MainConcentName3[1] = textBox_RsConcent2.Text;
                                }
                                else if (QueryNum == 3)
                                {
                                    RsmainForm.MainConcentName3[2] = textBox_RsConcent3.Text;
                                }
                                else if (QueryNum == 4)
                                {
                                    RsmainForm.MainConcentName3[3] = textBox_RsConcent4.Text;
                                }
                                else if (QueryNum == 5)
                                {
                                    RsmainForm.MainConcentName3[4] = textBox_RsConcent5.Text;
                                }
                                else if (QueryNum == 6)
                                {
                                    RsmainForm.MainConcentName3[5] = textBox_RsConcent6.Text;
                                }
                                else if (QueryNum == 7)
                                {
                                    RsmainForm.MainConcentName3[6] = textBox_RsConcent7.Text;
                                }
                                else if (QueryNum == 8)
                                {
                                    RsmainForm.MainConcentName3[7] = textBox_RsConcent8.Text;
                                }
                            }

                            // ShiftJISのバイト列をBase64に
                            Encoding enc = Encoding.GetEncoding(932);
                            // Code page 932 turns the name into Shift_JIS bytes. An empty box
                            // gives zero bytes and so an empty Base64 string, which is still sent.
                            byte[] buff = enc.GetBytes(ConcentName);
                            // Base64 keeps the multibyte Shift_JIS text intact inside the SOAP
                            // value string; GetData reverses this with FromBase64String and the
                            // same code page.
                            paramSetPoint[QueryNum - 1].value[0].Value = Convert.ToBase64String(buff);


                            // Attributeによって取得するアドレスを変更する
                            paramSetPoint[QueryNum - 1].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/Outlet/" + QueryNum.ToString() + "/NAME";
                        }

                        // Parameter
                        paramTransport = new transport();
                        // A write carries only a body with points and no header query, unlike the
                        // read in GetData.
                        paramTransport.body = new body();

                        // All eight points go into a single pointSet under the joint's id, so
                        // every outlet name is written in one call.
                        paramTransport.body.pointSet = new pointSet[1];
                        paramTransport.body.pointSet[0] = new pointSet();

                        paramTransport.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                        paramTransport.body.pointSet[0].point = paramSetPoint;

                        // Client
                        FIAPServiceSoapClient client = new FIAPServiceSoapClient();
                        // Errors from the endpoint setup and from the call itself are caught
                        // together here. Any exception not listed below goes to the outer catch.
                        try
                        {
                            // The address is resolved by the owner from SmaJointName on every
                            // attempt; a malformed result raises UriFormatException.
                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));

                            // Credentials are attached only while the owner's DigestTime lies in
                            // the future, or just after the password dialog. For example, with
                            // DigestSpan set to 10 minutes, a write 5 minutes after the last one
                            // sends them and pushes the expiry 10 minutes past now.
                            if (RsmainForm.DigestTime > DateTime.Now || flgPasswordShow == true)
                            {
                                client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                                client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                                client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;

                                // Each credentialed call extends the expiry by DigestSpan from
                                // now, so regular use keeps the credentials active.
                                RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                                // Cleared so the dialog's forced use applies to one attempt only.
                                flgPasswordShow = false;
                            }
                            // The reply replaces paramTransport through the ref parameter; its
                            // header is checked after the loop.
                            client.data(ref paramTransport);
                            break;

                        }
                        catch (System.UriFormatException ex2)
                        {
                            // Three URI failures in a row go like this: SetCount reaches 1 and 2
                            // and the request is retried, then at 3 the message is shown and the
                            // method returns.
                            SetCount++;
                            if (SetCount < 3)
                            {
                                continue;
                            }
                            else
                            {
                                textBox_Message_Name.Text = ex2.Message;
                                textBox_Message_Name.Text = "SmaJointにアクセスできません";
                                return;
                            }
                        }
                        catch (EndpointNotFoundException ex3)
                        {
                            textBox_Message_Name.Text = ex3.Message;
                            textBox_Message_Name.Text = "IPアドレスが異なります";
                            return;
                        }
                        catch (ProtocolException ex5)
                        {
                            textBox_Message_Name.Text = ex5.Message;
                            return;
                        }
                        catch (System.TimeoutException)
                        {
                            textBox_Message_Name.Text = "タイムアウトエラー";
                            return;
                        }
                        catch (System.ServiceModel.Security.MessageSecurityException ex7)
                        {
                            SetCount++;
                            // The password dialog can appear at most three times (SetCount 1, 2
                            // and 3). Earlier URI retries use up this allowance; for example,
                            // after one URI failure only two prompts remain.
                            if (SetCount < 4)
                            {
                                // ソフトのパスワード入力
                                RsPasswordCheck PasswordfrmInst = new RsPasswordCheck(RsmainForm);
                                // The time box is preset to "0", which gives a span of zero
                                // minutes unless the user changes it.
                                PasswordfrmInst.textBox_Time.Text = "0";

                                // The dialog is modal, so the loop waits here while the lock is
                                // still held.
                                PasswordfrmInst.ShowDialog();
                                // Only when the owner's fRsSmaJointSetting is true after the
                                // dialog closes are the entries taken and the send retried;
                                // otherwise control falls through to the error message.
                                if (RsmainForm.fRsSmaJointSetting == true)
                                {
                                    // DigestSpan is read in minutes from the dialog's time box,
                                    // which was preset to "0". If that is left unchanged,
                                    // DigestTime becomes now, and only flgPasswordShow gets the
                                    // credentials onto the next attempt. A non-numeric entry makes
                                    // int.Parse throw; the outer catch shows its message and the
                                    // method ends, still running the finally block.
                                    RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(PasswordfrmInst.textBox_Time.Text), 0);
                                    // User name and password replace the owner's stored pair,
                                    // which later writes then reuse until DigestTime passes.
                                    RsmainForm.DigestUser = PasswordfrmInst.textBox_User.Text;
                                    RsmainForm.DigestPass = PasswordfrmInst.textBox_Password1.Text;
                                    RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;

                                    // Forces credentials onto the retry even if the zero-minute
                                    // span has already expired.
                                    flgPasswordShow = true;
                                    continue;
                                }
                            }

                            // Reached when prompts are used up or the dialog is not confirmed; the
                            // finally block still runs.
                            textBox_Message_Name.Text = ex7.Message;
                            textBox_Message_Name.Text = "パスワードを正しく入力してください";
                            return;
                        }
                    }

                    // エラーディスプレイ
                    if (paramTransport != null)
                    {
                        // An error element in the reply header ends the write with a message and
                        // leaves fChanged_Name set, so closing the form will still ask.
                        header h = paramTransport.header;
                        if (h != null)
                        {
                            if (h.error != null)
                            {
                                textBox_Message_Name.Text = h.error.Value;
                                textBox_Message_Name.Text = "データがありません";
                                return;
                            }
                        }
                    }
                    // Success is reported only when the reply carries no header error, or no
                    // header at all.
                    textBox_Message_Name.Text = "設定完了";
                    // Clearing the flag lets the form close without the unsaved-changes prompt.
                    fChanged_Name = false;	// Change flag Off
                }
                catch (Exception ex)
                {
                    // Any other failure, including a bad number in the password dialog's time box,
                    // only shows its message; the finally block still reloads and re-enables.
                    textBox_Message_Name.Text = ex.Message;
                }
            }
            finally
            {
                // Restored even after a failed call, so other code in the process sees the
                // original Expect100Continue setting.
                System.Net.ServicePointManager.Expect100Continue = flg100Continue;

                // The lock is released before RsGetNameAll is called, so that call runs outside
                // this lock.
                Monitor.Exit(RsmainForm.syncObject);

                // The true argument sits in the position matching the tap: the third argument for
                // tap 0 through the sixth for tap 3. Any other tap id reloads nothing.
                if (SmaTapID == 0)
                {
                    RsmainForm.RsGetNameAll(false, false, true, false, false, false);
                }
                else if (SmaTapID == 1)
                {
                    RsmainForm.RsGetNameAll(false, false, false, true, false, false);
                }
                else if (SmaTapID == 2)
                {
                    RsmainForm.RsGetNameAll(false, false, false, false, true, false);
                }
                else if (SmaTapID == 3)
                {
                    RsmainForm.RsGetNameAll(false, false, false, false, false, true);
                }

                // ボタン押下禁止解除
                RsSmaTap_Name_EnableButton(true);
            }
        }

        /// <summary>
        /// Fills the eight boxes with the stored names for SmaTapID. It queries all eight ids,
        /// follows cursors until the reply has none, and decodes each value into the matching box.
        /// The finally block clears fChanged_Name, because filling the boxes fires their
        /// TextChanged handler.
        /// </summary>
        public void RsSmaTap_Name_GetData()
        {
            int QueryNum;
            int i, j, k;
            Boolean flg100Continue;
            Boolean isFinished = false;
            int Errcount = 0;

            // The labels show the joint and tap names taken from the public fields set by the
            // owner.
            RsSmaJointName.Text = SmaJointName;
            RsSmaTapName.Text = SmaTapName;

            // ボタンを押下禁止
            RsSmaTap_Name_EnableButton(false);
            // The owner's timer label is shown during the read and hidden again in the finally
            // block.
            RsmainForm.TimerLabelShow(true);

            // Set before the try so the finally block has a value to restore even if reading the
            // setting is never reached.
            flg100Continue = true;

            // メッセージクリア
            textBox_Message_Name.Text = "取得";


            try
            {
                // This runs on the UI thread; a read started from Load therefore blocks the form
                // until the query ends.
                Monitor.Enter(RsmainForm.syncObject);

                try
                {
                    flg100Continue = System.Net.ServicePointManager.Expect100Continue;

                    // 1.0.6 拠点登録通信不具合対応[S]
                    // 100-Continueレスポンスを待機しない
                    System.Net.ServicePointManager.Expect100Continue = false;
                    // 1.0.6 拠点登録通信不具合対応[E]

                    // Query全般
                    query paramQuery = new query();
                    // A fresh GUID identifies each read query.
                    paramQuery.id = System.Guid.NewGuid().ToString();
                    // Storage query with key attribute time: each key asks the service for stored
                    // values of one outlet's name id.
                    paramQuery.type = queryType.storage;

                    // Keys are built in outlet order, 1 to 8; a point of the reply fills the box of
                    // the key with its id.
                    paramQuery.key = new key[ConcentCountMax];
                    QueryNum = 0;
                    for (k = 1; k <= ConcentCountMax; k++)
                    {
                        paramQuery.key[QueryNum] = new key();
                        paramQuery.key[QueryNum].attrName = attrNameType.time;

                        // Attributeによって取得するアドレスを変更する
                        paramQuery.key[QueryNum].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/Outlet/" + k.ToString() + "/NAME";

                        QueryNum++;
                    }
                    // The original keys are kept because paramQuery is replaced by each reply's
                    // query, while point ids are matched against these keys.
                    key[] keys = paramQuery.key;

                    // One client serves every page of the query.
                    FIAPServiceSoapClient client = new FIAPServiceSoapClient();

                    // Only the endpoint address setup is retried here: up to three tries, after
                    // which a message is shown and the method returns.
                    while (true)
                    {
                        try
                        {
                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                            break;
                        }
                        catch (System.UriFormatException ex)
                        {
                            Errcount++;
                            if(Errcount < 3)
                            {
                                continue;
                            }
                            else
                            {
                                textBox_Message_Name.Text = ex.Message;
                                textBox_Message_Name.Text = "SmaJointにアクセスできません";
                                return;
                            }
                        }
                    }

                    // QueryNum now picks the target box: 0 for outlet 1 to 7 for outlet 8.
                    QueryNum = 0;
                    isFinished = false;
                    // isFinished becomes true once a reply without a cursor arrives. The reply's
                    // query replaces paramQuery, so any cursor it carries is sent back to fetch
                    // the next page.
                    while (!isFinished)
                    {
                        // Every page sends a new transport with only a header query. The reply
                        // replaces it through the ref parameter.
                        transport paramTransport = new transport();
                        // header付加
                        paramTransport.header = new header();
                        paramTransport.header.query = paramQuery;
                        try
                        {
                            // Only these three exception types are handled per page; others go to
                            // the outer catch.
                            client.query(ref paramTransport);
                        }
                        catch (EndpointNotFoundException ex3)
                        {
                            textBox_Message_Name.Text = ex3.Message;
                            textBox_Message_Name.Text = "IPアドレスが異なります";
                            return;
                        }
                        catch (ProtocolException ex5)
                        {
                            textBox_Message_Name.Text = ex5.Message;
                            return;
                        }
                        catch (System.TimeoutException)
                        {
                            textBox_Message_Name.Text = "タイムアウトエラー";
                            return;
                        }

                        // エラーディスプレイ
                        if (paramTransport != null)
                        {
                            header h = paramTransport.header;
                            body b = paramTransport.body;
                            if (h != null)
                            {
                                // If a reply has neither OK nor error, isFinished stays false and
                                // the same paramQuery is sent again.
                                if (h.OK != null)
                                {
                                    paramQuery = h.query;
                                    string str_Cursor = paramQuery.cursor;
                                    if (str_Cursor == null)
                                    {
                                        isFinished = true;
                                    }
                                }
                                // This is checked after OK, so an error still ends the read, even
                                // when OK was also set.
                                if (h.error != null)
                                {
                                    string str_error;
                                    str_error = h.error.Value;
                                    textBox_Message_Name.Text = str_error;
                                    textBox_Message_Name.Text = "データがありません";
                                    return;
                                }
                            }
                            // Points are read from the body even on the last page, so the final
                            // page's names are applied before the loop ends.
                            if (b != null)
                            {
                                pointSet[] pointset = b.pointSet;
                                point[] param_point = b.point;

                                // Pointset
                                for (i = 0; pointset != null && i < pointset.Length; i++)
                                {

                                }
                                for (i = 0; param_point != null && i < param_point.Length; i++)
                                {
                                    // ID
                                    String param_id = param_point[i].id;
                                    value[] param_value = param_point[i].value;
                                    // The index of the key with this point's id (8, which fills no
                                    // box, for any other id). An outlet with no value keeps its box,
                                    // and of several values (oldest first) the newest is left.
                                    for (QueryNum = 0; QueryNum < ConcentCountMax && keys[QueryNum].id != param_id; QueryNum++) { }

                                    // A point with a null value array fills nothing; otherwise
                                    // each value overwrites the box in order.
                                    for (j = 0; param_value != null && j < param_value.Length; j++)
                                    {
                                        // The time is formatted into data[0], but only data[1],
                                        // the Base64 name, is used for the box.
                                        DateTime dt = param_value[j].time;
                                        string[] data = new string[2];
                                        data[0] = dt.ToString("HH:mm:ss");
                                        data[1] = param_value[j].Value;

                                        // QueryNum 0 to 7 maps to boxes 1 to 8. QueryNum 8 means
                                        // no key matched, and none of the branches run.
                                        if (QueryNum == 0)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                // Invalid Base64, or any other exception in this
                                                // block, is taken by the outer catch, which shows
                                                // its message. The remaining boxes keep their text.
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                // Writing Text fires TextChanged and sets
                                                // fChanged_Name; the finally block clears it again.
                                                textBox_RsConcent1.Text = enc.GetString(bytes);
                                            }
                                        }
                                        else if (QueryNum == 1)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                textBox_RsConcent2.Text = enc.GetString(bytes);
                                            }
                                        }
                                        else if (QueryNum == 2)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                textBox_RsConcent3.Text = enc.GetString(bytes);
                                            }
                                        }
                                        else if (QueryNum == 3)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                textBox_RsConcent4.Text = enc.GetString(bytes);
                                            }
                                        }
                                        else if (QueryNum == 4)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                textBox_RsConcent5.Text = enc.GetString(bytes);
                                            }
                                        }
                                        else if (QueryNum == 5)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                textBox_RsConcent6.Text = enc.GetString(bytes);
                                            }
                                        }
                                        else if (QueryNum == 6)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                textBox_RsConcent7.Text = enc.GetString(bytes);
                                            }
                                        }
                                        else if (QueryNum == 7)
                                        {
                                            {
                                                Encoding enc = Encoding.GetEncoding(932);
                                                byte[] bytes = Convert.FromBase64String(data[1]);

                                                textBox_RsConcent8.Text = enc.GetString(bytes);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Shown only when the paging loop ends normally without any early return.
                    textBox_Message_Name.Text = "取得完了";
                }
                catch (Exception ex)
                {
                    // A decode or encoding failure stops the read here; boxes already filled keep
                    // their new text.
                    textBox_Message_Name.Text = ex.Message;
                }
            }
            finally
            {
                // Restores the process-wide Expect100Continue value saved before the query.
                System.Net.ServicePointManager.Expect100Continue = flg100Continue;

                Monitor.Exit(RsmainForm.syncObject);

                // ボタン押下禁止解除
                RsSmaTap_Name_EnableButton(true);
                // Cleared even after a failure, so names loaded from the service do not count as
                // user edits.
                fChanged_Name = false;	// Change flag Off
                // Hides the timer label that was shown at the start.
                RsmainForm.TimerLabelShow(false);
            }
        }

        /// <summary>
        /// Reads the names first, blocking until the query ends, then attaches the tool tips.
        /// </summary>
        private void RsSmaTap_Name_Load(object sender, EventArgs e)
        {
            // 情報取得
            RsSmaTap_Name_GetData();

            // ToolTip表示
            RsSmaTap_Name_SetToolTip(textBox_RsConcent1, "コンセント1の名前");
            // The tool tips are added on every Load; each call creates a new ToolTip for its
            // control.
            RsSmaTap_Name_SetToolTip(textBox_RsConcent2, "コンセント2の名前");
            RsSmaTap_Name_SetToolTip(textBox_RsConcent3, "コンセント3の名前");
            RsSmaTap_Name_SetToolTip(textBox_RsConcent4, "コンセント4の名前");
            RsSmaTap_Name_SetToolTip(textBox_RsConcent5, "コンセント5の名前");
            RsSmaTap_Name_SetToolTip(textBox_RsConcent6, "コンセント6の名前");
            RsSmaTap_Name_SetToolTip(textBox_RsConcent7, "コンセント7の名前");
            RsSmaTap_Name_SetToolTip(textBox_RsConcent8, "コンセント8の名前");

            RsSmaTap_Name_SetToolTip(button_Get_Name, "コンセントの名前を取得します");
            RsSmaTap_Name_SetToolTip(button_Set_Name, "コンセントの名前を設定します");
        }

        /// <summary>
        /// Asks for confirmation only while fChanged_Name is set. Answering No cancels the close;
        /// Yes, or no pending change, lets it proceed.
        /// </summary>
        private void RsSmaTap_Name_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fChanged_Name == true)
            {
                //メッセージ表示
                DialogResult ret = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？",
                    "SmaTap 名前設定",
                    MessageBoxButtons.YesNo);

                //何が選択されたか調べる
                if (ret == DialogResult.No)
                {
                    //「いいえ」が選択された時
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Runs the write synchronously on the UI thread.
        /// </summary>
        private void button_Set_Name_Click(object sender, EventArgs e)
        {
            RsSmaTap_Name_SetData();
        }

        /// <summary>
        /// Re-reads the names, replacing any unsaved edits in the boxes without asking.
        /// </summary>
        private void button_Get_Name_Click(object sender, EventArgs e)
        {
            RsSmaTap_Name_GetData();

        }
        /// <summary>
        /// Shared TextChanged handler for all eight name boxes. It also fires on writes made by
        /// GetData, which clears the flag afterwards.
        /// </summary>
        private void RsSmaTapSetting_Name_Changed(object sender, EventArgs e)
        {
            fChanged_Name = true;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the components container is released only when disposing
            // is true and the container exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// Designer container; InitializeComponent here never assigns it, so Dispose skips it while
        /// it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer layout: eight name boxes in a row with number labels, a read-only message box
        /// and the read and write buttons. The form has no border and no control box, and its Load
        /// and FormClosing events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.RsSmaTapName = new System.Windows.Forms.Label();
            this.RsSmaJointName = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.textBox_Message_Name = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.textBox_RsConcent2 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.textBox_RsConcent1 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textBox_RsConcent5 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textBox_RsConcent3 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.textBox_RsConcent6 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textBox_RsConcent7 = new System.Windows.Forms.TextBox();
            this.textBox_RsConcent4 = new System.Windows.Forms.TextBox();
            this.textBox_RsConcent8 = new System.Windows.Forms.TextBox();
            this.button_Set_Name = new System.Windows.Forms.Button();
            this.button_Get_Name = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // RsSmaTapName
            // 
            this.RsSmaTapName.AutoSize = true;
            this.RsSmaTapName.Location = new System.Drawing.Point(180, 10);
            this.RsSmaTapName.Name = "RsSmaTapName";
            this.RsSmaTapName.Size = new System.Drawing.Size(35, 12);
            this.RsSmaTapName.TabIndex = 9;
            this.RsSmaTapName.Text = "label9";
            // 
            // RsSmaJointName
            // 
            this.RsSmaJointName.AutoSize = true;
            this.RsSmaJointName.Location = new System.Drawing.Point(10, 10);
            this.RsSmaJointName.Name = "RsSmaJointName";
            this.RsSmaJointName.Size = new System.Drawing.Size(35, 12);
            this.RsSmaJointName.TabIndex = 8;
            this.RsSmaJointName.Text = "label9";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label29);
            this.groupBox2.Controls.Add(this.label28);
            this.groupBox2.Controls.Add(this.textBox_Message_Name);
            this.groupBox2.Controls.Add(this.label27);
            this.groupBox2.Controls.Add(this.textBox_RsConcent2);
            this.groupBox2.Controls.Add(this.label26);
            this.groupBox2.Controls.Add(this.textBox_RsConcent1);
            this.groupBox2.Controls.Add(this.label25);
            this.groupBox2.Controls.Add(this.textBox_RsConcent5);
            this.groupBox2.Controls.Add(this.label24);
            this.groupBox2.Controls.Add(this.textBox_RsConcent3);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.textBox_RsConcent6);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.textBox_RsConcent7);
            this.groupBox2.Controls.Add(this.textBox_RsConcent4);
            this.groupBox2.Controls.Add(this.textBox_RsConcent8);
            this.groupBox2.Controls.Add(this.button_Set_Name);
            this.groupBox2.Controls.Add(this.button_Get_Name);
            this.groupBox2.Location = new System.Drawing.Point(10, 50);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(582, 88);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "コンセント名";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(37, 16);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(11, 12);
            this.label29.TabIndex = 0;
            this.label29.Text = "1";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(108, 16);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(11, 12);
            this.label28.TabIndex = 2;
            this.label28.Text = "2";
            // 
            // textBox_Message_Name
            // 
            this.textBox_Message_Name.Location = new System.Drawing.Point(100, 58);
            this.textBox_Message_Name.Name = "textBox_Message_Name";
            this.textBox_Message_Name.ReadOnly = true;
            this.textBox_Message_Name.Size = new System.Drawing.Size(297, 19);
            this.textBox_Message_Name.TabIndex = 16;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(179, 16);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(11, 12);
            this.label27.TabIndex = 4;
            this.label27.Text = "3";
            // 
            // textBox_RsConcent2
            // 
            this.textBox_RsConcent2.Location = new System.Drawing.Point(77, 31);
            this.textBox_RsConcent2.Name = "textBox_RsConcent2";
            this.textBox_RsConcent2.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent2.TabIndex = 3;
            this.textBox_RsConcent2.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(250, 16);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(11, 12);
            this.label26.TabIndex = 6;
            this.label26.Text = "4";
            // 
            // textBox_RsConcent1
            // 
            this.textBox_RsConcent1.Location = new System.Drawing.Point(6, 31);
            this.textBox_RsConcent1.Name = "textBox_RsConcent1";
            this.textBox_RsConcent1.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent1.TabIndex = 1;
            this.textBox_RsConcent1.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(321, 16);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(11, 12);
            this.label25.TabIndex = 8;
            this.label25.Text = "5";
            // 
            // textBox_RsConcent5
            // 
            this.textBox_RsConcent5.Location = new System.Drawing.Point(290, 31);
            this.textBox_RsConcent5.Name = "textBox_RsConcent5";
            this.textBox_RsConcent5.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent5.TabIndex = 9;
            this.textBox_RsConcent5.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(392, 16);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(11, 12);
            this.label24.TabIndex = 10;
            this.label24.Text = "6";
            // 
            // textBox_RsConcent3
            // 
            this.textBox_RsConcent3.Location = new System.Drawing.Point(148, 31);
            this.textBox_RsConcent3.Name = "textBox_RsConcent3";
            this.textBox_RsConcent3.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent3.TabIndex = 5;
            this.textBox_RsConcent3.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(463, 16);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(11, 12);
            this.label23.TabIndex = 12;
            this.label23.Text = "7";
            // 
            // textBox_RsConcent6
            // 
            this.textBox_RsConcent6.Location = new System.Drawing.Point(361, 31);
            this.textBox_RsConcent6.Name = "textBox_RsConcent6";
            this.textBox_RsConcent6.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent6.TabIndex = 11;
            this.textBox_RsConcent6.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(534, 16);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(11, 12);
            this.label22.TabIndex = 14;
            this.label22.Text = "8";
            // 
            // textBox_RsConcent7
            // 
            this.textBox_RsConcent7.Location = new System.Drawing.Point(432, 31);
            this.textBox_RsConcent7.Name = "textBox_RsConcent7";
            this.textBox_RsConcent7.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent7.TabIndex = 13;
            this.textBox_RsConcent7.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // textBox_RsConcent4
            // 
            this.textBox_RsConcent4.Location = new System.Drawing.Point(219, 31);
            this.textBox_RsConcent4.Name = "textBox_RsConcent4";
            this.textBox_RsConcent4.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent4.TabIndex = 7;
            this.textBox_RsConcent4.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // textBox_RsConcent8
            // 
            this.textBox_RsConcent8.Location = new System.Drawing.Point(503, 31);
            this.textBox_RsConcent8.Name = "textBox_RsConcent8";
            this.textBox_RsConcent8.Size = new System.Drawing.Size(71, 19);
            this.textBox_RsConcent8.TabIndex = 15;
            this.textBox_RsConcent8.TextChanged += new System.EventHandler(this.RsSmaTapSetting_Name_Changed);
            // 
            // button_Set_Name
            // 
            this.button_Set_Name.Location = new System.Drawing.Point(505, 56);
            this.button_Set_Name.Name = "button_Set_Name";
            this.button_Set_Name.Size = new System.Drawing.Size(70, 21);
            this.button_Set_Name.TabIndex = 18;
            this.button_Set_Name.Text = "設定";
            this.button_Set_Name.UseVisualStyleBackColor = true;
            this.button_Set_Name.Click += new System.EventHandler(this.button_Set_Name_Click);
            // 
            // button_Get_Name
            // 
            this.button_Get_Name.Location = new System.Drawing.Point(417, 56);
            this.button_Get_Name.Name = "button_Get_Name";
            this.button_Get_Name.Size = new System.Drawing.Size(70, 21);
            this.button_Get_Name.TabIndex = 17;
            this.button_Get_Name.Text = "取得";
            this.button_Get_Name.UseVisualStyleBackColor = true;
            this.button_Get_Name.Click += new System.EventHandler(this.button_Get_Name_Click);
            // 
            // RsSmaTap_Name
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(596, 144);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.RsSmaTapName);
            this.Controls.Add(this.RsSmaJointName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaTap_Name";
            this.Text = "コンセント名設定";
            this.Load += new System.EventHandler(this.RsSmaTap_Name_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaTap_Name_FormClosing);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label RsSmaTapName;
        private System.Windows.Forms.Label RsSmaJointName;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        /// <summary>
        /// Read-only status line where both data methods report progress, results and error
        /// messages.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_Message_Name;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox textBox_RsConcent2;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox textBox_RsConcent1;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBox_RsConcent5;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBox_RsConcent3;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox textBox_RsConcent6;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox textBox_RsConcent7;
        private System.Windows.Forms.TextBox textBox_RsConcent4;
        private System.Windows.Forms.TextBox textBox_RsConcent8;
        private System.Windows.Forms.Button button_Set_Name;
        private System.Windows.Forms.Button button_Get_Name;
    }
}
