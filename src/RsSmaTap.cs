/*
 * Provides an embedded settings screen for one tap on a SmaJoint: it reads and writes the tap's
 * name and fault-notification mode through an IEEE 1888 FIAP SOAP client. A read sends a storage
 * query for four point ids built from SmaTapID, then pages through the replies to fill the
 * version, name and status boxes and the two checkboxes. A write sends the name and the
 * notification mode as two timestamped points. Both paths hold the main form's syncObject, turn
 * off Expect100Continue for the call, and gray out Get and Set until they finish. The fChanged
 * flag is raised by edits and drives the discard prompts on close and before jumping to the
 * SmaJoint's alarm or mail screens.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using System.Text;

using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
    public class RsSmaTap : Form
    {
        // Max値
        private const int TapCountMax = 4;      // 4タップ
        private const int ConcentCountMax = 8;  // 8コンセント
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBox_Message;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBox_Status;
        private System.Windows.Forms.TextBox textBox_Version;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.Button button_Set;
        private System.Windows.Forms.CheckBox checkBox_Mail;
        private System.Windows.Forms.Button button_Get;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox checkBox_Trap;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button button_Mail;
        private System.Windows.Forms.Button button_Trap;
        /// <summary>
        /// Owning main form. It supplies the shared lock, the endpoint lookup, the cached digest
        /// credentials, the tree view and the panel that hosts sub-screens.
        /// </summary>
        RsMain RsmainForm;
        /// <summary>
        /// Passed to RsEndPointAdrs to resolve the service address, and handed on to the alarm and
        /// mail screens.
        /// </summary>
        public string SmaJointName;     // SmaJoint名称
        public string SmaTapName;       // SmaTap名称
        /// <summary>
        /// Inserted into every point id, so it decides which tap the reads and writes address.
        /// </summary>
        public uint SmaTapID;     // SmaTap番号
        /// <summary>
        /// Set by any edit to the name or checkboxes. Cleared by a write that reached the SmaJoint,
        /// after every read, or when the user agrees to drop edits before switching screens.
        /// </summary>
        public bool fChanged;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the controls and wires the edit events that raise fChanged. It assigns no name
        /// text and no checked state, so building the form does not mark it as changed.
        /// </summary>
        void InitializeComponent()
        {
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBox_Message = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.textBox_Status = new System.Windows.Forms.TextBox();
            this.textBox_Version = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.button_Set = new System.Windows.Forms.Button();
            this.checkBox_Mail = new System.Windows.Forms.CheckBox();
            this.button_Mail = new System.Windows.Forms.Button();
            this.button_Trap = new System.Windows.Forms.Button();
            this.button_Get = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.checkBox_Trap = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add( this.textBox_Message );
            this.groupBox5.Controls.Add( this.label15 );
            this.groupBox5.Controls.Add( this.textBox_Status );
            this.groupBox5.Controls.Add( this.textBox_Version );
            this.groupBox5.Controls.Add( this.label13 );
            this.groupBox5.Controls.Add( this.textBox_Name );
            this.groupBox5.Controls.Add( this.button_Set );
            this.groupBox5.Controls.Add( this.checkBox_Mail );
            this.groupBox5.Controls.Add( this.button_Mail );
            this.groupBox5.Controls.Add( this.button_Trap );
            this.groupBox5.Controls.Add( this.button_Get );
            this.groupBox5.Controls.Add( this.label14 );
            this.groupBox5.Controls.Add( this.checkBox_Trap );
            this.groupBox5.Controls.Add( this.label16 );
            this.groupBox5.Location = new System.Drawing.Point( 10, 50 );
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size( 582, 172 );
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "SmaTap情報";
            // 
            // textBox_Message
            // 
            this.textBox_Message.Location = new System.Drawing.Point( 100, 135 );
            this.textBox_Message.Name = "textBox_Message";
            this.textBox_Message.ReadOnly = true;
            this.textBox_Message.Size = new System.Drawing.Size( 297, 19 );
            this.textBox_Message.TabIndex = 9;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point( 15, 29 );
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size( 78, 12 );
            this.label15.TabIndex = 0;
            this.label15.Text = "VERSION情報";
            // 
            // textBox_Status
            // 
            this.textBox_Status.Location = new System.Drawing.Point( 389, 26 );
            this.textBox_Status.Name = "textBox_Status";
            this.textBox_Status.ReadOnly = true;
            this.textBox_Status.Size = new System.Drawing.Size( 176, 19 );
            this.textBox_Status.TabIndex = 3;
            // 
            // textBox_Version
            // 
            this.textBox_Version.Location = new System.Drawing.Point( 100, 28 );
            this.textBox_Version.Name = "textBox_Version";
            this.textBox_Version.ReadOnly = true;
            this.textBox_Version.Size = new System.Drawing.Size( 176, 19 );
            this.textBox_Version.TabIndex = 1;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point( 22, 63 );
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size( 55, 12 );
            this.label13.TabIndex = 4;
            this.label13.Text = "デバイス名";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Location = new System.Drawing.Point( 100, 62 );
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size( 176, 19 );
            this.textBox_Name.TabIndex = 5;
            this.textBox_Name.TextChanged += new System.EventHandler( this.textBox_Name_TextChanged );
            // 
            // button_Set
            // 
            this.button_Set.Location = new System.Drawing.Point( 503, 133 );
            this.button_Set.Name = "button_Set";
            this.button_Set.Size = new System.Drawing.Size( 70, 21 );
            this.button_Set.TabIndex = 11;
            this.button_Set.Text = "設定";
            this.button_Set.UseVisualStyleBackColor = true;
            this.button_Set.Click += new System.EventHandler( this.button_Set_Click );
            // 
            // checkBox_Mail
            // 
            this.checkBox_Mail.AutoSize = true;
            this.checkBox_Mail.Location = new System.Drawing.Point( 482, 65 );
            this.checkBox_Mail.Name = "checkBox_Mail";
            this.checkBox_Mail.Size = new System.Drawing.Size( 76, 16 );
            this.checkBox_Mail.TabIndex = 8;
            this.checkBox_Mail.Text = "メール通知";
            this.checkBox_Mail.UseVisualStyleBackColor = true;
            this.checkBox_Mail.CheckedChanged += new System.EventHandler( this.checkBox_Mail_CheckedChanged );
            // 
            // button_Mail
            // 
            this.button_Mail.Location = new System.Drawing.Point( 499, 87 );
            this.button_Mail.Name = "button_Mail";
            this.button_Mail.Size = new System.Drawing.Size( 74, 21 );
            this.button_Mail.TabIndex = 10;
            this.button_Mail.Text = "メール設定";
            this.button_Mail.UseVisualStyleBackColor = true;
            this.button_Mail.Click += new System.EventHandler( this.button_Mail_Click );
            // 
            // button_Trap
            // 
            this.button_Trap.Location = new System.Drawing.Point( 400, 87 );
            this.button_Trap.Name = "button_Trap";
            this.button_Trap.Size = new System.Drawing.Size( 74, 21 );
            this.button_Trap.TabIndex = 10;
            this.button_Trap.Text = "アラーム設定";
            this.button_Trap.UseVisualStyleBackColor = true;
            this.button_Trap.Click += new System.EventHandler( this.button_Trap_Click );
            // 
            // button_Get
            // 
            this.button_Get.Location = new System.Drawing.Point( 415, 133 );
            this.button_Get.Name = "button_Get";
            this.button_Get.Size = new System.Drawing.Size( 70, 21 );
            this.button_Get.TabIndex = 10;
            this.button_Get.Text = "取得";
            this.button_Get.UseVisualStyleBackColor = true;
            this.button_Get.Click += new System.EventHandler( this.button_Get_Click );
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point( 285, 28 );
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size( 74, 12 );
            this.label14.TabIndex = 2;
            this.label14.Text = "ステータス状態";
            // 
            // checkBox_Trap
            // 
            this.checkBox_Trap.AutoSize = true;
            this.checkBox_Trap.Location = new System.Drawing.Point( 389, 65 );
            this.checkBox_Trap.Name = "checkBox_Trap";
            this.checkBox_Trap.Size = new System.Drawing.Size( 85, 16 );
            this.checkBox_Trap.TabIndex = 7;
            this.checkBox_Trap.Text = "アラーム通知";
            this.checkBox_Trap.UseVisualStyleBackColor = true;
            this.checkBox_Trap.CheckedChanged += new System.EventHandler( this.checkBox_Trap_CheckedChanged );
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point( 285, 69 );
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size( 99, 12 );
            this.label16.TabIndex = 6;
            this.label16.Text = "異常発生時の動作";
            // 
            // RsSmaTap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size( 598, 234 );
            this.ControlBox = false;
            this.Controls.Add( this.groupBox5 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaTap";
            this.Text = "SmaTap8設定";
            this.Load += new System.EventHandler( this.RsSmaTap_Load );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.RsSmaTap_FormClosing );
            this.groupBox5.ResumeLayout( false );
            this.groupBox5.PerformLayout();
            this.ResumeLayout( false );
        }

        public RsSmaTap(RsMain Parent)
        {
            this.RsmainForm = Parent;
            fChanged = false;
            InitializeComponent();
        }
        /// <summary>
        /// Creates a new balloon ToolTip on each call, titles it with the form's caption and
        /// attaches the message to the given control.
        /// </summary>
        public void RsSmaTap_SetToolTip(Control ControlID, string Message)
        {
            ToolTip SetTip = new ToolTip();
            SetTip.IsBalloon = true;
            SetTip.ToolTipTitle = this.Text;
            SetTip.ToolTipIcon = ToolTipIcon.Info;
            SetTip.SetToolTip(ControlID, Message);
        }
        /// <summary>
        /// Set and Get are turned off at the start of each request and back on in its finally
        /// block, so every exit path, early returns included, restores them.
        /// </summary>
        public void RsSmaTap_EnableButton(bool fEnable)
        {
            button_Set.Enabled = fEnable;
            button_Get.Enabled = fEnable;
        }        

        //=====================================
        //   SmaTap設定
        //   Input  :無し
        //   Output :無し
        //=====================================
        public void RsSmaTap_SetData()
        {
            // Sends the name and the notification mode to the SmaJoint in one data call. Each pass
            // of the loop rebuilds the request and creates a new client. A pass leaves by break on
            // success, by continue to retry, or by return after showing a message. Address
            // failures and password failures count against the same iReTry counter.
            DateTime dt, dt2;
            bool Expect = true;
            int iReTry = 0;
            bool fDigestTime = false;

            dt = DateTime.Now;
            // Both points share the current local time cut to the minute, so 14:37:52.4 becomes
            // 14:37:00.
            dt2 = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0, DateTimeKind.Local);
            RsSmaTap_EnableButton(false);
            textBox_Message.Text = "設定";
            try
            {
                // Taken inside the try so that the finally's Monitor.Exit always pairs with it and
                // other work on syncObject waits until this write ends.
                System.Threading.Monitor.Enter(RsmainForm.syncObject);
                // Expect100Continue is a process-wide setting. The old value is saved here and put
                // back in the finally.
                Expect = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;
                transport transport1;
                for (; ; )
                {
                    point[] points1 = new point[8];
                    points1[0] = new point();
                    points1[0].value = new value[2];
                    points1[0].value[0] = new value();
                    points1[0].value[0].time = dt2;
                    points1[0].value[0].timeSpecified = true;
                    // The name travels as Base64 of its code page 932 (Shift_JIS) bytes. For
                    // example, "AB" gives bytes 0x41 0x42, which encode to "QUI=". GetData
                    // reverses this.
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding(932);
                    byte[] sjis = enc.GetBytes(textBox_Name.Text);
                    points1[0].value[0].Value = Convert.ToBase64String(sjis);
                    points1[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/NAME";
                    points1[1] = new point();
                    points1[1].value = new value[2];
                    points1[1].value[0] = new value();
                    points1[1].value[0].time = dt2;
                    points1[1].value[0].timeSpecified = true;
                    // The two checkboxes map to four strings: both on gives "MAIL,ALARM", only
                    // mail gives "MAIL", only alarm gives "ALARM", and neither gives "DISABLE".
                    if (checkBox_Mail.Checked)
                    {
                        if (checkBox_Trap.Checked)
                        {
                            points1[1].value[0].Value = "MAIL,ALARM";
                        }
                        else
                        {
                            points1[1].value[0].Value = "MAIL";
                        }
                    }
                    else
                    {
                        if (checkBox_Trap.Checked)
                        {
                            points1[1].value[0].Value = "ALARM";
                        }
                        else
                        {
                            points1[1].value[0].Value = "DISABLE";
                        }
                    }
                    points1[1].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/EMERGENCY";
                    transport1 = new transport();
                    transport1.body = new body();
                    transport1.body.pointSet = new pointSet[1];
                    transport1.body.pointSet[0] = new pointSet();
                    transport1.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                    transport1.body.pointSet[0].point = points1;
                    // A new client is made on each attempt. The finally below aborts it however
                    // the attempt ends, so a retry never reuses a channel.
                    SmartMultiTap.IEEE1888.FIAPServiceSoapClient client = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
                    try
                    {
                        client.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        // Digest credentials are attached while the cached DigestTime is still in
                        // the future, or when a password retry forces it. Sending them pushes
                        // DigestTime forward by DigestSpan. With a span of 0, DigestTime becomes
                        // now, so later calls stop sending credentials until the dialog runs
                        // again.
                        if (RsmainForm.DigestTime > DateTime.Now || fDigestTime)
                        {
                            client.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            client.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            client.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
                            RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
                            fDigestTime = false;
                        }
                        // The reply overwrites transport1. Its header is checked for an error
                        // after the loop.
                        client.data(ref transport1);
                        break;
                    }
                    catch (UriFormatException uriEx)
                    {
                        // Address resolution is tried again until the shared counter reaches 3.
                        // Each retry asks RsEndPointAdrs for the address anew.
                        iReTry++;
                        if (iReTry < 3)
                        {
                            continue;
                        }
                        textBox_Message.Text = uriEx.Message;
                        textBox_Message.Text = "SmaJointにアクセスできません";
                        return;
                    }
                    catch (EndpointNotFoundException EndEx)
                    {
                        textBox_Message.Text = EndEx.Message;
                        textBox_Message.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (ProtocolException ProEx)
                    {
                        textBox_Message.Text = ProEx.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        textBox_Message.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException msEx)
                    {
                        // While the shared counter stays below 4, the password dialog is shown
                        // with a time of "0". If the main form's fRsSmaJointSetting is then set,
                        // the entered user, password and span are cached and the write is retried
                        // with credentials forced on. Otherwise the failure is reported.
                        iReTry++;
                        if (iReTry < 4)
                        {
                            RsPasswordCheck PasswordForm = new RsPasswordCheck(RsmainForm);
                            PasswordForm.textBox_Time.Text = "0";
                            PasswordForm.ShowDialog();
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                // The time box is read as minutes: "15" gives TimeSpan(0,15,0). A
                                // non-numeric entry throws FormatException, which the outer catch
                                // displays.
                                RsmainForm.DigestSpan = new System.TimeSpan(0, 0, int.Parse(PasswordForm.textBox_Time.Text), 0);
                                RsmainForm.DigestUser = PasswordForm.textBox_User.Text;
                                RsmainForm.DigestPass = PasswordForm.textBox_Password1.Text;
                                RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
                                fDigestTime = true;
                                continue;
                            }
                        }
                        textBox_Message.Text = msEx.Message;
                        textBox_Message.Text = "パスワードを正しく入力してください";
                        return;
                    }
                    finally
                    {
                        // Runs after success, retry and return alike, so each attempt's client is
                        // torn down before the next one is built.
                        client.Abort();
                    }
                }
                // Even a call that completes can carry an error in its reply header. In that case
                // the method returns before the tree node is renamed and fChanged is cleared.
                if (transport1 != null)
                {
                    header header1 = transport1.header;
                    if (header1 != null)
                    {
                        error error1 = header1.error;
                        if (error1 != null)
                        {
                            string description = error1.Value;
                            textBox_Message.Text = description;
                            textBox_Message.Text = "データがありません";
                            return;
                        }
                    }
                }
                textBox_Message.Text = "設定完了";
                // Only a write that reached the hub renames the tree node and clears fChanged.
                // This relies on the selected tree node being this tap's node.
                RsmainForm.treeView.SelectedNode.Text = textBox_Name.Text;
                fChanged = false;
            }
            catch (Exception ex)
            {
                // Anything not caught per attempt lands here, including a bad minute value or a
                // failure to build the client, and only its message is shown.
                textBox_Message.Text = ex.Message;
            }
            finally
            {
                // This block runs after every outcome, early returns included: all names are
                // reread and the buttons come back.
                System.Net.ServicePointManager.Expect100Continue = Expect;
                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                // RsGetNameAll rereads only for another unit, so the last one is forgotten first.
                RsmainForm.OldSmaJointName = null;
                RsmainForm.RsGetNameAll(false, true, false, false, false, false);
                RsSmaTap_EnableButton(true);
            }

            return;
        }

        //=====================================
        //   SmaTap取得
        //   Input  :無し
        //   Output :無し
        //=====================================
        public void RsSmaTap_GetData()
        {
            // Reads version, name, notification mode and status for this tap with a storage query
            // and pages through the replies. Values are applied to the controls as they arrive, so
            // a failure partway through leaves the fields from earlier pages in place.
            int i, j, k;
            query cur;
            bool end;
            bool Expect = true;
            int iReTry = 0;
            SmartMultiTap.IEEE1888.FIAPServiceSoapClient client = null;

            RsSmaTap_EnableButton(false);
            RsmainForm.TimerLabelShow(true);
            textBox_Message.Text = "取得";

            try
            {
                System.Threading.Monitor.Enter(RsmainForm.syncObject);
                Expect = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                cur = new SmartMultiTap.IEEE1888.query();
                // Each call gets a fresh query id from a new GUID.
                cur.id = System.Guid.NewGuid().ToString();
                cur.type = queryType.storage;
                // The key array has eight slots, and j counts the four that are filled below.
                cur.key = new key[8];
                // A key's index picks the control that the values of its point fill below.
                j = 0;
                cur.key[j] = new key();
                cur.key[j].attrName = attrNameType.time;
                cur.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/VERSION";
                j++;
                cur.key[j] = new key();
                cur.key[j].attrName = attrNameType.time;
                cur.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/NAME";
                j++;
                cur.key[j] = new key();
                cur.key[j].attrName = attrNameType.time;
                cur.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/EMERGENCY";
                j++;
                cur.key[j] = new key();
                cur.key[j].attrName = attrNameType.time;
                cur.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/STATUS";
                j++;
                // A reference to the original key array is kept because cur is replaced by the
                // server's returned query on each page, while the id lookup below needs the keys
                // as they were sent.
                key[] keys = cur.key;

                // One client serves every page. It is created before the address loop, so the
                // finally can abort it even when resolution fails.
                client = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
                for (; ; )
                {
                    // Only address resolution is retried: up to three attempts before the method
                    // gives up with a message.
                    try
                    {
                        client.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        break;
                    }
                    catch (UriFormatException uriEx)
                    {
                        iReTry++;
                        if (iReTry < 3)
                        {
                            continue;
                        }
                        textBox_Message.Text = uriEx.Message;
                        textBox_Message.Text = "SmaJointにアクセスできません";
                        return;
                    }
                }

                // Result pages are read until the hub answers OK with no cursor.
                j = 0;
                end = false;
                while (end == false)
                {
                    // Each page sends a new transport whose header carries cur, which after the
                    // first page is the query the server returned, cursor included.
                    transport transport1 = new transport();
                    transport1.header = new header();
                    transport1.header.query = cur;
                    try
                    {
                        client.query(ref transport1);
                    }
                    catch (EndpointNotFoundException EndEx)
                    {
                        textBox_Message.Text = EndEx.Message;
                        textBox_Message.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (ProtocolException ProEx)
                    {
                        textBox_Message.Text = ProEx.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        textBox_Message.Text = "タイムアウトエラー";
                        return;
                    }

                    if (transport1 != null)
                    {
                        header header1 = transport1.header;
                        body body1 = transport1.body;
                        if (header1 != null)
                        {
                            // An OK header makes the returned query the next request. A null
                            // cursor ends the loop once this page's points have been applied.
                            if (header1.OK != null)
                            {
                                cur = header1.query;
                                string cursor1 = cur.cursor;
                                if (cursor1 == null)
                                {
                                    end = true;
                                }
                            }
                            // An error in any page stops the read at once. Fields filled from
                            // earlier pages stay as they are.
                            error error1 = header1.error;
                            if (error1 != null)
                            {
                                string description = error1.Value;
                                textBox_Message.Text = description;
                                textBox_Message.Text = "データがありません";
                                return;
                            }
                        }
                        if (body1 != null)
                        {
                            point[] points = body1.point;
                            if (points != null)
                            {
                                for (i = 0; i < points.Length; i++)
                                {
                                    string id = points[i].id;
                                    value[] values = points[i].value;
                                    // The point's id picks the field: j is the index of the key
                                    // with that id (0 VERSION, 1 NAME, 2 EMERGENCY, 3 STATUS; 4
                                    // fills nothing). A point with no value leaves its field, and
                                    // of several values (oldest first) the newest stays.
                                    for (j = 0; j < 4 && keys[j].id != id; j++) { }
                                    if (values != null)
                                    {
                                        for (k = 0; k < values.Length; k++)
                                        {
                                            DateTime time = values[k].time;
                                            string[] str = new string[2];
                                            str[0] = time.ToString("HH:mm:ss");
                                            str[1] = values[k].Value;
                                            // j, found from the point id, chooses the target.
                                            // VERSION is prefixed with "Ver.", STATUS is shown as
                                            // sent, and NAME and EMERGENCY are decoded below.
                                            if ((j == 0))
                                            {
                                                textBox_Version.Text = "Ver." + str[1];
                                            }
                                            else if ((j == 1))
                                            {
                                                System.Text.Encoding enc = System.Text.Encoding.GetEncoding(932);
                                                // Malformed Base64 throws FormatException. The outer
                                                // catch takes it and shows its message.
                                                byte[] sjis = System.Convert.FromBase64String(str[1]);
                                                textBox_Name.Text = enc.GetString(sjis);
                                            }
                                            else if ((j == 2))
                                            {
                                                // Both boxes are cleared first, so "DISABLE" or any
                                                // unknown string leaves both off. "ALARM,MAIL" is
                                                // accepted as well as the "MAIL,ALARM" order that
                                                // SetData writes.
                                                checkBox_Trap.Checked = false;
                                                checkBox_Mail.Checked = false;
                                                if ((str[1].CompareTo("MAIL") == 0))
                                                {
                                                    checkBox_Mail.Checked = true;
                                                }
                                                else if ((str[1].CompareTo("ALARM") == 0))
                                                {
                                                    checkBox_Trap.Checked = true;
                                                }
                                                else if ((str[1].CompareTo("DISABLE") == 0))
                                                {
                                                }
                                                else if ((str[1].CompareTo("MAIL,ALARM") == 0))
                                                {
                                                    checkBox_Mail.Checked = true;
                                                    checkBox_Trap.Checked = true;
                                                }
                                                else if ((str[1].CompareTo("ALARM,MAIL") == 0))
                                                {
                                                    checkBox_Mail.Checked = true;
                                                    checkBox_Trap.Checked = true;
                                                }
                                            }
                                            else if ((j == 3))
                                            {
                                                textBox_Status.Text = str[1];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                textBox_Message.Text = "取得完了";
            }
            catch (Exception ex)
            {
                textBox_Message.Text = ex.Message;
            }
            finally
            {
                // The client is null only when the method left before it was created. Releasing
                // the lock and restoring Expect100Continue here keeps early returns from leaving
                // either changed.
                if (client != null) client.Abort();
                System.Net.ServicePointManager.Expect100Continue = Expect;
                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                RsSmaTap_EnableButton(true);
                // Filling the controls fires their change events and raises fChanged, so the flag
                // is cleared here to mean that no edit has been made since the read.
                fChanged = false;
                RsmainForm.TimerLabelShow(false);
            }

            return;
        }

        /// <summary>
        /// Reads the tap as soon as the form loads, then attaches the tooltips.
        /// </summary>
        private void RsSmaTap_Load(object sender, EventArgs e)
        {
            RsSmaTap_GetData();
            RsSmaTap_SetToolTip(textBox_Name, "SmaTap8の名前");
            RsSmaTap_SetToolTip(textBox_Version, "SmaTap8のバージョン情報");
            RsSmaTap_SetToolTip(textBox_Status, "SmaTap8のステータス状態");
            RsSmaTap_SetToolTip(button_Get, "SmaTap8の状態を取得します");
            RsSmaTap_SetToolTip(button_Set, "SmaTap8の状態を設定します");
            RsSmaTap_SetToolTip(checkBox_Trap, "SmaTap8異常動作時アラーム通知設定をします");
            RsSmaTap_SetToolTip(checkBox_Mail, "SmaTap8異常動作時メール通知設定をします");
            RsSmaTap_SetToolTip(button_Trap, "アラーム設定を行います");
            RsSmaTap_SetToolTip(button_Mail, "メール設定を行います");
        }

        /// <summary>
        /// Only unsaved edits prompt. Answering No cancels the close and keeps the form open.
        /// </summary>
        private void RsSmaTap_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fChanged)
            {
                DialogResult result;
                result = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "SmaTap設定", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Switches to the SmaJoint's network screen. Unsaved edits are confirmed first; if the
        /// user goes on, fChanged is cleared so the prompt does not appear again.
        /// </summary>
        private void button_Trap_Click(object sender, EventArgs e)
        {
            TreeNode tapNode;
            TreeNode jointAccessNode;

            if (fChanged)
            {
                DialogResult result;
                result = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaTap設定", MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                {
                    return;
                }
                fChanged = false;
            }
            tapNode = RsmainForm.treeView.SelectedNode;
            // The target is reached by walking the tree from the selected tap node: up to its
            // parent, back to the parent's previous sibling, and into that sibling's first child.
            // The first child beneath that is selected.
            jointAccessNode = tapNode.Parent.PrevNode;
            RsmainForm.treeView.SelectedNode = jointAccessNode.FirstNode.FirstNode;
            RsSmaJoint_NetWork NetWorkForm;

            // 画面取得
            if (RsmainForm.fRsSmaJointNetWork == null)
            {
                // Only one network screen exists at a time. It is created on first use and reused
                // from the main form afterwards.
                NetWorkForm = new RsSmaJoint_NetWork(RsmainForm);
            }
            else
            {
                NetWorkForm = RsmainForm.fRsSmaJointNetWork;
            }
            // パラメータ設定
            NetWorkForm.SmaJointName = SmaJointName;
            // アクティベート (最前面表示)
            NetWorkForm.Activate();
            // データ取得
            NetWorkForm.RsSmaJoint_NetWork_GetData();
            // 画面取得変数 設定
            RsmainForm.fRsSmaJointNetWork = NetWorkForm;
            // 画面表示設定
            NetWorkForm.TopLevel = false;
            // With TopLevel off, the form sits inside the main panel as a child control.
            // RsMain_Resize then lays it out.
            NetWorkForm.Location = new System.Drawing.Point(0, 0);
            RsmainForm.panel.Controls.Add(NetWorkForm);
            NetWorkForm.Show();
            NetWorkForm.BringToFront();
            RsmainForm.RsMain_Resize(sender, e);
            return;

        }

        /// <summary>
        /// Works like button_Trap_Click, but selects the last child under the same node and opens
        /// the mail screen, which reads its SMTP settings before its mail settings.
        /// </summary>
        private void button_Mail_Click(object sender, EventArgs e)
        {
            TreeNode tapNode;
            TreeNode jointAccessNode;

            if (fChanged)
            {
                DialogResult result;
                result = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaTap設定", MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                {
                    return;
                }
                fChanged = false;
            }
            tapNode = RsmainForm.treeView.SelectedNode;
            jointAccessNode = tapNode.Parent.PrevNode;
            // The last child here is what the Trap path's FirstNode.FirstNode is to the network
            // screen.
            RsmainForm.treeView.SelectedNode = jointAccessNode.FirstNode.LastNode;
            RsSmaJoint_Mail MailForm;

            // 画面取得
            if (RsmainForm.fRsSmaJointMail == null)
            {
                MailForm = new RsSmaJoint_Mail(RsmainForm);
            }
            else
            {
                MailForm = RsmainForm.fRsSmaJointMail;
            }
            // パラメータ設定
            MailForm.SmaJointName = SmaJointName;
            // アクティベート (最前面表示)
            MailForm.Activate();
            // データ取得
            MailForm.RsSmaJoint_SMTP_GetData();
            MailForm.RsSmaJoint_Mail_GetData();
            // 画面取得変数 設定
            RsmainForm.fRsSmaJointMail = MailForm;
            // 画面表示設定
            MailForm.TopLevel = false;
            MailForm.Location = new System.Drawing.Point(0, 0);
            RsmainForm.panel.Controls.Add(MailForm);
            MailForm.Show();
            MailForm.BringToFront();
            RsmainForm.RsMain_Resize(sender, e);
            return;

        }

        /// <summary>
        /// Runs the write synchronously on the UI thread; the buttons stay disabled until it
        /// returns.
        /// </summary>
        private void button_Set_Click(object sender, EventArgs e)
        {
            RsSmaTap_SetData();
        }

        /// <summary>
        /// Runs the read synchronously on the UI thread, the same as the Load handler.
        /// </summary>
        private void button_Get_Click(object sender, EventArgs e)
        {
            RsSmaTap_GetData();
        }

        /// <summary>
        /// Also fires when GetData fills the name; GetData clears the flag once it is done.
        /// </summary>
        private void textBox_Name_TextChanged(object sender, EventArgs e)
        {
            fChanged = true;
        }

        /// <summary>
        /// Also fires when GetData sets the box from the EMERGENCY value.
        /// </summary>
        private void checkBox_Trap_CheckedChanged(object sender, EventArgs e)
        {
            fChanged = true;
        }

        /// <summary>
        /// Also fires when GetData sets the box from the EMERGENCY value.
        /// </summary>
        private void checkBox_Mail_CheckedChanged(object sender, EventArgs e)
        {
            fChanged = true;
        }

    }
}
