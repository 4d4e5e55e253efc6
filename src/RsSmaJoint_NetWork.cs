/*
 * Reads and writes a device's network and alarm settings through a FIAP SOAP client, and keeps its
 * alarm-sound choice in a per-device registry key. When the form loads, GetData restores the sound
 * settings from the registry and then pages through a storage query. The query's values fill the
 * eight read-only boxes in key order. SetData saves the sound settings, then sends the
 * alarm-notification address as a single point, and button_Test_Click sends "RUN" to a test point.
 * Each of the three holds the main form's syncObject lock, switches Expect100Continue off and
 * restores it, disables the buttons during the call, and reads and extends the main form's cached
 * digest credentials. fChanged_NetWork is set by the edit handlers, cleared at the end of GetData
 * and SetData, and checked before the form closes.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using SmartMultiTap.IEEE1888;
using System.ServiceModel;
using System.Security.Authentication;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace SmartMultiTap
{
    public partial class RsSmaJoint_NetWork : Form
    {
        /// <summary>
        /// Owning form. It supplies the endpoint address for each device name, the shared lock
        /// object, the digest user, password, span and expiry time, the settings-accepted flag and
        /// the timer label.
        /// </summary>
        RsMain RsmainForm;
        /// <summary>
        /// Must be set before the form loads, because Load calls GetData. The name selects both the
        /// registry subkey and the endpoint address.
        /// </summary>
        public string SmaJointName;
        /// <summary>
        /// Set by edits to the notification address, the sound box or the sound check box. It is
        /// cleared in the finally of GetData and SetData whether or not the call worked, and
        /// FormClosing reads it to ask before discarding changes.
        /// </summary>
        public bool fChanged_NetWork;
        /// <summary>
        /// Full path of the chosen sound file; textBox_Music shows only its file-name part. It is
        /// empty after a cancelled pick and null when the registry holds no file name.
        /// </summary>
        String MusicFileName;

        public RsSmaJoint_NetWork(RsMain Parent)
        {
            this.RsmainForm = Parent;
            this.fChanged_NetWork = false;
            this.MusicFileName = "";
            InitializeComponent();
        }

        /// <summary>
        /// A new balloon ToolTip object is created on every call. Its title is the form's caption
        /// and it shows an info icon.
        /// </summary>
        public void RsSmaJoint_NetWork_SetToolTip(Control ControlID, string Message)
        {
            ToolTip T1 = new ToolTip();
            T1.IsBalloon = true;
            T1.ToolTipTitle = this.Text;
            T1.ToolTipIcon = ToolTipIcon.Info;
            T1.SetToolTip(ControlID, Message);
        }

        /// <summary>
        /// Called with false at the start of each device call and with true in that call's finally,
        /// so the buttons come back after both success and failure.
        /// </summary>
        public void RsSmaJoint_NetWork_EnableButton(bool fEnable)
        {
            this.button_Set_NetWork.Enabled = fEnable;
            this.button_Get_NetWork.Enabled = fEnable;
            this.button_Test.Enabled = fEnable;
        }

        /// <summary>
        /// Saves the sound settings to the registry before any network work, so they are stored
        /// even if the device call fails. It then sends the notification address as one point,
        /// time-stamped to the current minute.
        /// </summary>
        public void RsSmaJoint_NetWork_SetData()
        {
            DateTime dt = DateTime.Now;
            // Seconds and fractions are dropped. For example, 14:37:52.8 local time becomes
            // 14:37:00.
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0, DateTimeKind.Local);
            bool bExpect;
            int retry_count=0;
            // Set after the password dialog supplies new credentials, so the retry attaches them.
            // If the dialog gives a span of 0 minutes, the new expiry equals "now", and the
            // DigestTime check alone would fail.
            bool fRsDigest = false;

            RsSmaJoint_NetWork_EnableButton(false);

            //レジストリ書き込み
            string sReg = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            // CreateSubKey opens the key and creates it if it is missing. Each device name gets
            // its own subkey.
            RegistryKey RsWriteKey = Registry.CurrentUser.CreateSubKey(sReg);
            // RegistryKey.SetValue throws on a null value, and MusicFileName is null when the
            // registry had no file name.
            if (MusicFileName != null)
            {
                RsWriteKey.SetValue("RsMusicFile", MusicFileName);
            }
            // Stored as the text "True" or "False"; GetData turns it back into a bool with
            // Convert.ToBoolean.
            RsWriteKey.SetValue("RsMusic", this.checkBox_Music.Checked.ToString());
            RsWriteKey.Close();


            // This default is what the finally restores if an exception occurs before the current
            // setting is read below.
            bExpect = true;
            this.textBox_Message_NetWork.Text = "設定";
            try
            {
                // Lock shared with the main form so that device traffic is serialized; the outer
                // finally releases it.
                System.Threading.Monitor.Enter(RsmainForm.syncObject);

                // The process-wide setting is saved so the finally can put it back. Setting it to
                // false makes requests send their body without first waiting for an HTTP
                // 100-Continue reply.
                bExpect = ServicePointManager.Expect100Continue;
                ServicePointManager.Expect100Continue = false;

                transport stMessage;
                // Each pass rebuilds the message and the client. An address-format failure and a
                // security failure both add to the same retry_count, so together they limit the
                // passes.
                while (true)
                {
                    // Rebuilt on every pass because client.data takes the message by ref, and an
                    // earlier pass may have replaced it.
                    point[] points = new point[1];
                    points[0] = new point();
                    points[0].value = new value[2];

                    points[0].value[0] = new value();
                    points[0].value[0].time = dt2;
                    points[0].value[0].timeSpecified = true;
                    points[0].value[0].Value = this.textBox_SNMPTrap.Text;

                    // The point id names the alarm-notification address setting; the pointSet id
                    // below groups the point under the device.
                    points[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/SNMPTRAP";

                    stMessage = new transport();
                    stMessage.body = new body();
                    stMessage.body.pointSet = new pointSet[1];
                    stMessage.body.pointSet[0] = new pointSet();
                    stMessage.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                    stMessage.body.pointSet[0].point = points;

                    // A new client is made for each attempt, and the inner finally aborts it
                    // whether the call succeeded or threw.
                    FIAPServiceSoapClient client = new FIAPServiceSoapClient();
                    try
                    {
                        // The endpoint address is recomputed from the main form on each attempt.
                        // An address string the Uri parser rejects raises the UriFormatException
                        // caught below.
                        client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));

                        // Credentials are attached while the cached expiry is still in the future,
                        // or right after a password prompt. Each use pushes the expiry forward by
                        // DigestSpan: with a 10-minute span, a use at 9:00 expires at 9:10, and a
                        // further use at 9:05 moves it to 9:15.
                        if (this.RsmainForm.DigestTime > DateTime.Now || fRsDigest)
                        {
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
                            this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
                            fRsDigest = false;
                        }

                        // On return, stMessage holds the device's reply, and its header is checked
                        // for an error after the loop.
                        client.data(ref stMessage);
                        break;
                    }
                    catch (UriFormatException RsUE)
                    {
                        // With no other retries, attempts 1 and 2 loop again and the third address
                        // failure gives up.
                        retry_count++;
                        if (retry_count < 3)
                        {
                            continue;
                        }
                        this.textBox_Message_NetWork.Text = RsUE.Message;
                        this.textBox_Message_NetWork.Text = "SmaJointにアクセスできません";
                        return;
                    }
                    catch (EndpointNotFoundException RsEN)
                    {
                        // A missing endpoint is not retried; the method returns through the outer
                        // finally, which releases the lock and re-enables the buttons.
                        this.textBox_Message_NetWork.Text = RsEN.Message;
                        this.textBox_Message_NetWork.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException RsPE)
                    {
                        this.textBox_Message_NetWork.Text = RsPE.Message;
                        return;
                    }
                    catch (System.TimeoutException)
                    {
                        this.textBox_Message_NetWork.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException RsME)
                    {
                        // The same counter also limits the password prompts. With no address
                        // failures, the first three security failures each open the dialog, and
                        // the fourth gives up.
                        retry_count++;
                        if (retry_count < 4)
                        {
                            RsPasswordCheck RsPassword = new RsPasswordCheck(this.RsmainForm);
                            // The minutes box starts at "0". Unless the user enters a value there,
                            // the new credentials expire at once and are carried into the retry
                            // only by fRsDigest.
                            RsPassword.textBox_Time.Text = "0";
                            RsPassword.ShowDialog();

                            // The dialog reports acceptance through the main form's
                            // fRsSmaJointSetting flag. If the flag is not set, the loop ends with
                            // the password message.
                            if (this.RsmainForm.fRsSmaJointSetting)
                            {
                                // The dialog text is parsed as minutes, so "15" gives an expiry 15
                                // minutes from now. Text that is not a number makes int.Parse
                                // throw, and the outer catch shows that exception's message.
                                this.RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(RsPassword.textBox_Time.Text), 0);
                                this.RsmainForm.DigestUser = RsPassword.textBox_User.Text;
                                this.RsmainForm.DigestPass = RsPassword.textBox_Password1.Text;
                                this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
                                fRsDigest = true;
                                continue;
                            }
                        }
                        this.textBox_Message_NetWork.Text = RsME.Message;
                        this.textBox_Message_NetWork.Text = "パスワードを正しく入力してください";
                        return;
                    }
                    finally
                    {
                        // Abort closes the channel without a graceful close, and it runs after
                        // successful calls too.
                        client.Abort();
                    }
                }
                // A reply that carries an error in its header is treated as a failure even though
                // the call itself returned normally.
                if (stMessage != null)
                {
                    header stHeader = stMessage.header;
                    if (stHeader != null)
                    {
                        error stError = stHeader.error;
                        if (stError != null)
                        {
                            string Message = stError.Value;

                            this.textBox_Message_NetWork.Text = Message;
                            this.textBox_Message_NetWork.Text = "データがありません";
                            return;
                        }
                    }
                }

                // Reached only when the send completed without an exception and the reply had no
                // error header.
                this.textBox_Message_NetWork.Text = "設定完了";

            }
            catch (Exception ex)
            {
                // Any exception not handled inside the loop ends up here, for example the
                // int.Parse failure in the password path.
                this.textBox_Message_NetWork.Text = ex.Message;
            }
            finally
            {
                // Restores the process-wide value saved above, or true if the code failed before
                // saving it.
                ServicePointManager.Expect100Continue = bExpect;

                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                RsSmaJoint_NetWork_EnableButton(true);
                // Cleared even after a failed send, so closing the form afterwards does not ask
                // for confirmation.
                this.fChanged_NetWork = false;
            }
        }

        /// <summary>
        /// Restores the sound settings from the registry, then sends a storage query with eight
        /// keys. It repeats the query with the returned cursor until the reply has no cursor,
        /// writing each value it receives into the next box.
        /// </summary>
        public void RsSmaJoint_NetWork_GetData()
        {
            int i, j, k;
            bool bExpect;
            bool fFinish=false;
            int retry_count = 0;
            FIAPServiceSoapClient client = null;

            RsSmaJoint_NetWork_EnableButton(false);
            // Shows the main form's timer label for the whole fetch; the finally hides it again.
            RsmainForm.TimerLabelShow(true);

            //レジストリ読み込み
            string sReg = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            // CreateSubKey also creates the key when it is missing, so a device seen for the first
            // time gets an empty key and reads defaults.
            RegistryKey RsReadKey = Registry.CurrentUser.CreateSubKey(sReg);
            // Null when no file was stored. Path.GetFileName passes null through and the box shows
            // empty. The box is filled before the tick below, whose handler warns when it is empty.
            this.MusicFileName = (String)RsReadKey.GetValue("RsMusicFile");
            this.textBox_Music.Text = Path.GetFileName(this.MusicFileName);

            // Convert.ToBoolean returns false for a missing (null) value, so the sound option
            // starts unchecked. A change to Checked runs checkBox_Music_Changed, which sets
            // fChanged_NetWork; the finally clears it again.
            if (Convert.ToBoolean(RsReadKey.GetValue("RsMusic")) == false)
                this.checkBox_Music.Checked = false;
            else
                this.checkBox_Music.Checked = true;
            RsReadKey.Close();

            // This default is what the finally restores if an exception occurs before the current
            // setting is read below.
            bExpect = true;
            this.textBox_Message_NetWork.Text = "取得";
            try
            {
                System.Threading.Monitor.Enter(RsmainForm.syncObject);

                bExpect = ServicePointManager.Expect100Continue;
                ServicePointManager.Expect100Continue = false;

                // A fresh GUID identifies the query. Keys 0 to 7 line up with switch cases 0 to 7
                // further down, because values are placed by arrival order. Adding or reordering
                // keys means the switch must change with them.
                query query = new query();
                query.id = System.Guid.NewGuid().ToString();
                query.type = queryType.storage;
                query.key = new key[8];

                query.key[0] = new key();
                query.key[0].attrName = attrNameType.time;
                query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/SNMPTRAP";

                query.key[1] = new key();
                query.key[1].attrName = attrNameType.time;
                query.key[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/DHCP";

                query.key[2] = new key();
                query.key[2].attrName = attrNameType.time;
                query.key[2].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/IP";

                query.key[3] = new key();
                query.key[3].attrName = attrNameType.time;
                query.key[3].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/NETMASK";

                query.key[4] = new key();
                query.key[4].attrName = attrNameType.time;
                query.key[4].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/GATEWAY";

                query.key[5] = new key();
                query.key[5].attrName = attrNameType.time;
                query.key[5].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/DNS";

                query.key[6] = new key();
                query.key[6].attrName = attrNameType.time;
                query.key[6].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/HTTPPORT";

                query.key[7] = new key();
                query.key[7].attrName = attrNameType.time;
                query.key[7].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/MAC";
 
                // One client serves all pages; finally releases it.
                client = new FIAPServiceSoapClient();
                // Only the address assignment is retried here; after three UriFormatExceptions the
                // method returns, and the outer finally aborts the client.
                while (true)
                {
                    try
                    {
                        client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));
                        break;
                    }
                    catch (UriFormatException RsUE)
                    {
                        retry_count++;
                        if (retry_count < 3)
                        {
                            continue;
                        }
                        this.textBox_Message_NetWork.Text = RsUE.Message;
                        this.textBox_Message_NetWork.Text = "SmaJointにアクセスできません";
                        return;
                    }
                }
                // The cached digest credentials go on the client as in SetData while their period
                // is still running.
                if (this.RsmainForm.DigestTime > DateTime.Now)
                {
                    client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
                    client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
                    client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
                    this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
                }

                // k counts every value received across all pages, not values per point.
                k = 0;
                fFinish = false;
                while (fFinish == false)
                {
                    // The first request carries the original query. Later requests carry the query
                    // echoed back in the reply header, which includes the cursor for the next
                    // page.
                    transport stmessage = new transport();
                    stmessage.header = new header();
                    stmessage.header.query = query;
                    try
                    {
                        client.query(ref stmessage);
                    }
                    catch (EndpointNotFoundException RsEN)
                    {
                        this.textBox_Message_NetWork.Text = RsEN.Message;
                        this.textBox_Message_NetWork.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException RsPE)
                    {
                        this.textBox_Message_NetWork.Text = RsPE.Message;
                        return;
                    }
                    catch (System.TimeoutException)
                    {
                        this.textBox_Message_NetWork.Text = "タイムアウトエラー";
                        return;
                    }

                    if (stmessage != null)
                    {
                        header stHeader = stmessage.header;
                        body stBody = stmessage.body;

                        if (stHeader != null)
                        {
                            // When the reply is OK, the returned query replaces the local one so
                            // that the next page request sends its cursor. A null cursor marks the
                            // last page.
                            if (stHeader.OK != null)
                            {
                                query = stHeader.query;
                                string cursor = query.cursor;
                                if (cursor == null)
                                {
                                    fFinish=true;
                                }
                            }
                            //成功か
                            error stError = stHeader.error;
                            // A header error ends the fetch at once. Values from earlier pages
                            // stay in the boxes.
                            if (stError != null)
                            {
                                string Message = stError.Value;

                                this.textBox_Message_NetWork.Text = Message;
                                this.textBox_Message_NetWork.Text = "データがありません";
                                return;
                            }
                        }
                        // The body is processed on every page, including the last one.
                        if (stBody != null)
                        {
                            //成功か
                            pointSet[] stpointset = stBody.pointSet;
                            point[] stpoint = stBody.point;

                            for (i = 0; (stpointset != null && i < stpointset.Length); i++)
                            {
                            }

                            // Every value of every point goes into the next box in turn. With one
                            // value per key, k runs from 0 for the notification address to 7 for
                            // the MAC address. Values after the eighth match no case and are not
                            // shown.
                            for (i = 0; (stpoint != null && i < stpoint.Length); i++)
                            {
                                value[] valueSet = stpoint[i].value;
                                for (j = 0; (valueSet != null && j < valueSet.Length); j++)
                                {
                                    DateTime time = valueSet[j].time;
                                    String[] strGetData = new String[2];
                                    strGetData[0] = time.ToString("HH:mm:ss");
                                    strGetData[1] = valueSet[j].Value;

                                    switch (k)
                                    {
                                        case 0:
                                            this.textBox_SNMPTrap.Text = strGetData[1];
                                            break;
                                        case 1:
                                            this.textBox_Dhcp.Text = strGetData[1];
                                            break;
                                        case 2:
                                            this.textBox_IP.Text = strGetData[1];
                                            break;
                                        case 3:
                                            this.textBox_Mask.Text = strGetData[1];
                                            break;
                                        case 4:
                                            this.textBox_Gateway.Text = strGetData[1];
                                            break;
                                        case 5:
                                            this.textBox_DNSServer.Text = strGetData[1];
                                            break;
                                        case 6:
                                            this.textBox_HTTPPort.Text = strGetData[1];
                                            break;
                                        case 7:
                                            this.textBox_MAC.Text = strGetData[1];
                                            break;
                                    }
                                    k++;
                                }
                            }
                        }
                    }
                }

                // Shown only after the final page has arrived without any error.
                this.textBox_Message_NetWork.Text = "取得完了";
            }
            catch (Exception ex)
            {
                this.textBox_Message_NetWork.Text = ex.Message;
            }
            finally
            {
                // Runs on every return path. It restores the global setting, releases the lock and
                // re-enables the buttons. It also clears the flag that the box updates above set,
                // and hides the timer label.
                ServicePointManager.Expect100Continue = bExpect;

                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                RsSmaJoint_NetWork_EnableButton(true);
                this.fChanged_NetWork = false;

                RsmainForm.TimerLabelShow(false);
                if (client != null)
                {
                    // Releases the single client shared by all pages, if it was created before the
                    // failure.
                    client.Abort();
                }

            }
       }

        private void RsSmaJoint_NetWork_Load(object sender, EventArgs e)
        {
            // The device is queried before the tooltips are attached, so opening the form blocks
            // until the fetch finishes.
            this.RsSmaJoint_NetWork_GetData();

            this.RsSmaJoint_NetWork_SetToolTip(this.textBox_SNMPTrap, "アラーム通知するPCのIPアドレス\n※要アプリケーション起動");
            this.RsSmaJoint_NetWork_SetToolTip(this.checkBox_Music, "アラーム通知に特定のWavファイルを使用するか設定します");
            this.RsSmaJoint_NetWork_SetToolTip(this.button_Music, "アラームのためのWavファイルを選択します");
            this.RsSmaJoint_NetWork_SetToolTip(this.button_Test, "SNMP通知テストをします");
            this.RsSmaJoint_NetWork_SetToolTip(this.button_Get_NetWork, "ネットワーク状態を取得します");
            this.RsSmaJoint_NetWork_SetToolTip(this.button_Set_NetWork, "ネットワーク状態を設定します");
       }

        private void RsSmaJoint_NetWork_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks only when edits are pending. Answering No cancels the close, and the form stays
            // open.
            if (this.fChanged_NetWork != false)
            {
                DialogResult dlgResult = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "SmaJoint NetWork設定", MessageBoxButtons.YesNo);
                if (dlgResult == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        private void button_Music_Click(object sender, EventArgs e)
        {
            // The picker opens in the Windows media folder with the WAV filter selected and only
            // accepts files that exist.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            //最初のファイル名を指定
            openFileDialog1.FileName = "default.wav";
            //初期のディレクトリを指定
            openFileDialog1.InitialDirectory = @"C:\Windows\Media";

            //[ファイルの種類]ボックスに表示される選択肢を指定
            openFileDialog1.Filter =
                "WAVファイル(*.wav)|*.wav|すべてのファイル(*.*)|*.*" ;
            //[ファイルの種類]ボックスの最初に表示されるファイルの種類を指定
            openFileDialog1.FilterIndex = 1;
            //ダイアログのタイトルを指定
            openFileDialog1.Title = "開くファイルを選択してください";
            //ダイアログボックスを閉じる前に現在のディレクトリを復元
            openFileDialog1.RestoreDirectory = true;

            //存在しないファイル名が指定されたとき警告を表示する
            //デフォルトでTrueなので指定する必要はない
            openFileDialog1.CheckFileExists = true;
            //存在しないパスが指定されたとき警告を表示する
            //デフォルトでTrueなので指定する必要はない
            openFileDialog1.CheckPathExists = true;

            //ダイアログを表示する
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The full path is kept for the registry, and only the file name is shown.
                this.textBox_Music.Text = Path.GetFileName(openFileDialog1.FileName);
                this.MusicFileName=openFileDialog1.FileName;
            }
            else
            {
                // Cancelling clears both the box and the stored path, so an earlier choice is
                // lost. The text change also marks the form as changed.
                this.textBox_Music.Text = "";
                this.MusicFileName = "";
            }
        }

        /// <summary>
        /// Refuses to save when sound is enabled but no file name is shown. The check reads the
        /// text box, not MusicFileName.
        /// </summary>
        private void button_Set_NetWork_Click(object sender, EventArgs e)
        {
            //wavファイルチェック
            if (this.checkBox_Music.Checked && this.textBox_Music.Text == "")
            {
                MessageBox.Show("wavファイルを選択してください");
                return;
            }

            // Runs synchronously on the UI thread; the form stays unresponsive until the send and
            // any password prompts are done.
            this.RsSmaJoint_NetWork_SetData();
        }

        private void button_Get_NetWork_Click(object sender, EventArgs e)
        {
            this.RsSmaJoint_NetWork_GetData();
        }

        /// <summary>
        /// Applies the same sound-file check as Set, then sends "RUN" to the test point, with the
        /// same retry and credential handling as SetData. It neither writes the registry nor clears
        /// fChanged_NetWork.
        /// </summary>
        private void button_Test_Click(object sender, EventArgs e)
        {
            DateTime dt = DateTime.Now;
            // Same truncation to the minute as in SetData: 09:05:41 becomes 09:05:00.
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0, DateTimeKind.Local);
            bool bExpect;
            int retry_count = 0;
            bool fRsDigest = false;

            //wavファイルチェック
            if (this.checkBox_Music.Checked && this.textBox_Music.Text == "")
            {
                MessageBox.Show("wavファイルを選択してください");
                return;
            }

            RsSmaJoint_NetWork_EnableButton(false);

            bExpect = true;
            this.textBox_Message_NetWork.Text = "Test SNMP";
            try
            {
                System.Threading.Monitor.Enter(RsmainForm.syncObject);

                bExpect = ServicePointManager.Expect100Continue;
                ServicePointManager.Expect100Continue = false;

                transport stMessage;
                while (true)
                {
                    point[] points = new point[2];
                    points[0] = new point();
                    points[0].value = new value[2];

                    points[0].value[0] = new value();
                    points[0].value[0].time = dt2;
                    points[0].value[0].timeSpecified = true;
                    points[0].value[0].Value = "RUN";

                    // This point id asks the device to send a test notification instead of storing
                    // a setting.
                    points[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NET/SNMPTEST";

                    stMessage = new transport();
                    stMessage.body = new body();
                    stMessage.body.pointSet = new pointSet[1];
                    stMessage.body.pointSet[0] = new pointSet();
                    stMessage.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                    stMessage.body.pointSet[0].point = points;

                    // A new client is made for each attempt and aborted in the inner finally, as
                    // in SetData.
                    FIAPServiceSoapClient client = new FIAPServiceSoapClient();
                    try
                    {
                        client.Endpoint.Address = new EndpointAddress(this.RsmainForm.RsEndPointAdrs(this.SmaJointName));

                        if (this.RsmainForm.DigestTime > DateTime.Now || fRsDigest)
                        {
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = this.RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = this.RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
                            this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
                            fRsDigest = false;
                        }

                        client.data(ref stMessage);
                        break;
                    }
                    catch (UriFormatException RsUE)
                    {
                        retry_count++;
                        if (retry_count < 3)
                        {
                            continue;
                        }
                        this.textBox_Message_NetWork.Text = RsUE.Message;
                        this.textBox_Message_NetWork.Text = "SmaJointにアクセスできません";
                        return;
                    }
                    catch (EndpointNotFoundException RsEN)
                    {
                        this.textBox_Message_NetWork.Text = RsEN.Message;
                        this.textBox_Message_NetWork.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (System.ServiceModel.ProtocolException RsPE)
                    {
                        this.textBox_Message_NetWork.Text = RsPE.Message;
                        return;
                    }
                    catch (System.TimeoutException)
                    {
                        this.textBox_Message_NetWork.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException RsME)
                    {
                        // Shares retry_count with the address-failure path: at most three password
                        // prompts, fewer if address failures happened first.
                        retry_count++;
                        if (retry_count < 4)
                        {
                            RsPasswordCheck RsPassword = new RsPasswordCheck(this.RsmainForm);
                            RsPassword.textBox_Time.Text = "0";
                            RsPassword.ShowDialog();

                            if (this.RsmainForm.fRsSmaJointSetting)
                            {
                                // Minutes from the dialog set a sliding expiry window that SetData
                                // and GetData also use.
                                this.RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(RsPassword.textBox_Time.Text), 0);
                                this.RsmainForm.DigestUser = RsPassword.textBox_User.Text;
                                this.RsmainForm.DigestPass = RsPassword.textBox_Password1.Text;
                                this.RsmainForm.DigestTime = DateTime.Now + this.RsmainForm.DigestSpan;
                                fRsDigest = true;
                                continue;
                            }
                        }
                        this.textBox_Message_NetWork.Text = RsME.Message;
                        this.textBox_Message_NetWork.Text = "パスワードを正しく入力してください";
                        return;
                    }
                    finally
                    {
                        client.Abort();
                    }
                }
                if (stMessage != null)
                {
                    header stHeader = stMessage.header;
                    if (stHeader != null)
                    {
                        error stError = stHeader.error;
                        if (stError != null)
                        {
                            string Message = stError.Value;

                            this.textBox_Message_NetWork.Text = Message;
                            this.textBox_Message_NetWork.Text = "データがありません";
                            return;
                        }
                    }
                }

                // Reached only when the send completed and the reply had no header error.
                this.textBox_Message_NetWork.Text = "Test SNMP完了";
            }
            catch (Exception ex)
            {
                this.textBox_Message_NetWork.Text = ex.Message;
            }
            finally
            {
                ServicePointManager.Expect100Continue = bExpect;
                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                // The pending-change flag is left as it was, so unsaved edits still trigger the
                // warning when closing.
                RsSmaJoint_NetWork_EnableButton(true);
            }
        }

        /// <summary>
        /// Any toggle marks the form as changed. The warning does not undo the tick; Set and Test
        /// check the same condition again before sending.
        /// </summary>
        private void checkBox_Music_Changed(object sender, EventArgs e)
        {
            this.fChanged_NetWork = true;

            if (this.checkBox_Music.Checked && this.textBox_Music.Text == "")
            {
                MessageBox.Show("wavファイルを選択してください");
            }

        }

        private void RsSmaJoint_NetWork_Changed(object sender, EventArgs e)
        {
            // Used for both the notification address box and the sound file box. Text set by code,
            // such as GetData filling the boxes or the file picker, counts as a change too.
            this.fChanged_NetWork = true;
        }

   }
}
