/*
 * Lets the user read and rename a SmaJoint unit through the IEEE 1888 FIAP SOAP service, on a
 * borderless page with get and set buttons. Both calls hold RsMain.syncObject, switch
 * Expect100Continue off and disable the buttons, and their finally blocks undo all three. A write
 * that the unit refuses is retried with HTTP digest credentials from an RsPasswordCheck prompt. A
 * read follows result cursors page by page. fChanged tracks unsent edits of the name, so closing
 * the page can ask before discarding them.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;

using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
    /// <summary>
    /// Page of the SmaJoint's own node, hosted inside RsMain. It reads and writes the unit's name
    /// (system/NAME) on the SmaJoint named SmaJointName through the IEEE 1888 FIAP service.
    /// </summary>
    public class RsSmaJoint : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBox_Message;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.Button button_Set;
        private System.Windows.Forms.Button button_Get;
        RsMain RsmainForm;
        public string SmaJointName;     // SmaJoint名称
        /// <summary>
        /// Set by any change of the name box, including one made by code. Cleared by a completed
        /// write or at the end of any read, and checked when the page closes.
        /// </summary>
        public bool fChanged;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox_Message = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.button_Set = new System.Windows.Forms.Button();
            this.button_Get = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox_Message);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBox_Name);
            this.groupBox1.Controls.Add(this.button_Set);
            this.groupBox1.Controls.Add(this.button_Get);
            this.groupBox1.Location = new System.Drawing.Point(10, 50);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(582, 110);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SmaJoint情報";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "デバイス名";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Location = new System.Drawing.Point(100, 28);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(176, 19);
            this.textBox_Name.TabIndex = 1;
            this.textBox_Name.TextChanged += new System.EventHandler(this.textBox_Name_TextChanged);
            // 
            // textBox_Message
            // 
            this.textBox_Message.Location = new System.Drawing.Point(100, 73);
            this.textBox_Message.Name = "textBox_Message";
            this.textBox_Message.ReadOnly = true;
            this.textBox_Message.Size = new System.Drawing.Size(297, 19);
            this.textBox_Message.TabIndex = 2;
            // 
            // button_Get
            // 
            this.button_Get.Location = new System.Drawing.Point(415, 71);
            this.button_Get.Name = "button_Get";
            this.button_Get.Size = new System.Drawing.Size(70, 21);
            this.button_Get.TabIndex = 3;
            this.button_Get.Text = "取得";
            this.button_Get.UseVisualStyleBackColor = true;
            this.button_Get.Click += new System.EventHandler(this.button_Get_Click);
            // 
            // button_Set
            // 
            this.button_Set.Location = new System.Drawing.Point(503, 71);
            this.button_Set.Name = "button_Set";
            this.button_Set.Size = new System.Drawing.Size(70, 21);
            this.button_Set.TabIndex = 4;
            this.button_Set.Text = "設定";
            this.button_Set.UseVisualStyleBackColor = true;
            this.button_Set.Click += new System.EventHandler(this.button_Set_Click);
            // 
            // RsSmaJoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(598, 172);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RsSmaJoint";
            this.Text = "SmaJoint設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RsSmaJoint_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        public RsSmaJoint(RsMain Parent)
        {
            this.RsmainForm = Parent;
            fChanged = false;
            InitializeComponent();
        }

        /// <summary>
        /// The click handlers call SetData and GetData synchronously, so both buttons are off while
        /// a call runs.
        /// </summary>
        public void RsSmaJoint_EnableButton(bool fEnable)
        {
            button_Set.Enabled = fEnable;
            button_Get.Enabled = fEnable;
        }

        //=====================================
        //   SmaJoint設定
        //   Input  :無し
        //   Output :無し
        //=====================================
        public void RsSmaJoint_SetData()
        {
            DateTime dt, dt2;
            bool Expect = true;
            // Shared by the URI and security retries below, so both kinds of failure count against
            // the same budget.
            int iReTry = 0;
            // Set after a password prompt so that the next attempt attaches credentials even when
            // DigestSpan is zero.
            bool fDigestTime = false;

            dt = DateTime.Now;
            // The value's timestamp is the current local time cut to the whole minute, e.g.
            // 10:42:37 becomes 10:42:00. It is taken once, so every retry sends the same time.
            dt2 = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0, DateTimeKind.Local);
            RsSmaJoint_EnableButton(false);
            textBox_Message.Text = "設定";
            try
            {
                // Serializes this exchange with other code that locks RsMain.syncObject. The
                // finally block releases the lock on every return inside the try.
                System.Threading.Monitor.Enter(RsmainForm.syncObject);
                // ServicePointManager settings apply to the whole process, so the old value is
                // saved here and restored in finally.
                Expect = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;
                transport transport1;
                // Each pass builds a fresh request and client. The loop repeats only for a retry,
                // and a completed data call breaks out.
                for (; ; )
                {
                    point[] points1 = new point[1];
                    points1[0] = new point();
                    points1[0].value = new value[1];
                    points1[0].value[0] = new value();
                    points1[0].value[0].time = dt2;
                    points1[0].value[0].timeSpecified = true;
                    // The name goes out as code page 932 bytes in Base64, as RsSmaTap does for a tap.
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding(932);
                    byte[] sjis = enc.GetBytes(textBox_Name.Text);
                    points1[0].value[0].Value = Convert.ToBase64String(sjis);
                    points1[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NAME";
                    transport1 = new transport();
                    transport1.body = new body();
                    transport1.body.pointSet = new pointSet[1];
                    transport1.body.pointSet[0] = new pointSet();
                    transport1.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                    transport1.body.pointSet[0].point = points1;
                    SmartMultiTap.IEEE1888.FIAPServiceSoapClient Cul = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
                    try
                    {
                        Cul.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        // Credentials are attached while DigestTime is still ahead of now, or
                        // right after a prompt. Each attach moves DigestTime to now plus
                        // DigestSpan. With the preset time 0, DigestSpan is zero, so only the
                        // flagged retry sends them.
                        if (RsmainForm.DigestTime > DateTime.Now || fDigestTime)
                        {
                            Cul.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            Cul.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            Cul.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
                            RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
                            fDigestTime = false;
                        }
                        // transport1 is passed by ref, so after the call it holds the unit's
                        // reply, whose header is checked below.
                        Cul.data(ref transport1);
                        break;
                    }
                    catch (UriFormatException ulrEx)
                    {
                        // From a counter of 0, the first two URI failures retry and the third
                        // gives up; earlier security retries use up part of this budget.
                        iReTry++;
                        if (iReTry < 3)
                        {
                            continue;
                        }
                        textBox_Message.Text = ulrEx.Message;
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
                    catch (TimeoutException timeEx)
                    {
                        string strErr = timeEx.Message;
                        textBox_Message.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException msEx)
                    {
                        // The counter reaches 1, 2 and 3 on the first three refusals, and each of
                        // these opens a prompt. A fourth refusal, or a prompt closed without OK,
                        // shows the password message.
                        iReTry++;
                        if (iReTry < 4)
                        {
                            RsPasswordCheck PasswordForm = new RsPasswordCheck(RsmainForm);
                            // The prompt starts at 0 minutes, so unless the user enters more, the
                            // credentials serve only this write.
                            PasswordForm.textBox_Time.Text = "0";
                            PasswordForm.ShowDialog();
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                // TimeSpan(days, hours, minutes, seconds) reads the box as
                                // minutes, so 15 gives a 15-minute span. Text that int.Parse
                                // rejects throws out to the outer catch, which ends the write with
                                // no further message.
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
                }
                // A reply that carries a header error counts as a failed write, and the tree node
                // and the stored name keep their old text.
                if (transport1 != null && transport1.header != null && transport1.header.error != null)
                {
                    textBox_Message.Text = transport1.header.error.Value;
                    textBox_Message.Text = "データがありません";
                    return;
                }
                // The tree node and the name that RsMain keeps take the new name.
                RsmainForm.treeView.SelectedNode.Text = textBox_Name.Text;
                RsmainForm.MainJointName = textBox_Name.Text;
                textBox_Message.Text = "設定完了";
                // Only a completed write clears the flag; every other path leaves it as it was.
                fChanged = false;
            }
            catch
            {
                // 例外処理
            }
            finally
            {
                System.Net.ServicePointManager.Expect100Continue = Expect;
                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                // The buttons come back on however the write ended, including through the outer
                // catch.
                RsSmaJoint_EnableButton(true);
            }
        }

        //=====================================
        //   SmaJoint取得
        //   Input  :無し
        //   Output :無し
        //=====================================
        public void RsSmaJoint_GetData()
        {
            bool Expect = true;

            RsSmaJoint_EnableButton(false);
            // The timer label is shown for the duration of the read and hidden again in finally.
            RsmainForm.TimerLabelShow(true);
            textBox_Message.Text = "取得";

            try
            {
                System.Threading.Monitor.Enter(RsmainForm.syncObject);
                Expect = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                // A storage query on the NAME point with a single time key. The new GUID
                // identifies this query, and the query returned by the unit replaces it while
                // paging continues.
                query cur = new SmartMultiTap.IEEE1888.query();
                cur.id = System.Guid.NewGuid().ToString();
                cur.type = queryType.storage;
                cur.key = new key[1];
                cur.key[0] = new key();
                cur.key[0].attrName = attrNameType.time;
                cur.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/NAME";

                SmartMultiTap.IEEE1888.FIAPServiceSoapClient Cul = new SmartMultiTap.IEEE1888.FIAPServiceSoapClient();
                try
                {
                    // Only the endpoint setup is guarded here against a bad URI. Failures of the
                    // query itself are caught for each page inside the loop.
                    Cul.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                }
                catch (UriFormatException ulrEx)
                {
                    textBox_Message.Text = ulrEx.Message;
                    textBox_Message.Text = "SmaJointにアクセスできません";
                    return;
                }

                // Result pages are read until the unit answers OK with no cursor.
                bool end = false;
                while (end == false)
                {
                    transport transport1 = new transport();
                    transport1.header = new header();
                    transport1.header.query = cur;
                    try
                    {
                        Cul.query(ref transport1);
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
                    catch (TimeoutException timeEx)
                    {
                        string strErr = timeEx.Message;
                        textBox_Message.Text = "タイムアウトエラー";
                        return;
                    }

                    // The loop ends after this page unless the header reports OK together with a
                    // query that carries a cursor. That returned query then becomes the next
                    // request, so the cursor goes back to the unit.
                    end = true;
                    if (transport1 != null && transport1.header != null)
                    {
                        if (transport1.header.error != null)
                        {
                            textBox_Message.Text = transport1.header.error.Value;
                            textBox_Message.Text = "データがありません";
                            return;
                        }
                        if (transport1.header.OK != null && transport1.header.query != null && transport1.header.query.cursor != null)
                        {
                            cur = transport1.header.query;
                            end = false;
                        }
                    }
                    if (transport1 != null && transport1.body != null && transport1.body.point != null)
                    {
                        foreach (point pt in transport1.body.point)
                        {
                            if (pt.value == null)
                            {
                                continue;
                            }
                            // Each value overwrites the name box, so when there are several values
                            // or pages, the last one decoded wins.
                            foreach (value val in pt.value)
                            {
                                System.Text.Encoding enc = System.Text.Encoding.GetEncoding(932);
                                // Text that is not valid Base64 throws to the outer catch, leaving
                                // the message at its starting text.
                                byte[] sjis = System.Convert.FromBase64String(val.Value);
                                textBox_Name.Text = enc.GetString(sjis);
                            }
                        }
                    }
                }
                // Reached only when paging finished without an error. The early returns skip this
                // line but still run finally.
                textBox_Message.Text = "取得完了";
            }
            catch
            {
                // 例外処理
            }
            finally
            {
                System.Net.ServicePointManager.Expect100Continue = Expect;
                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                RsSmaJoint_EnableButton(true);
                // Filling the name box raises TextChanged; freshly loaded data is no edit.
                fChanged = false;
                RsmainForm.TimerLabelShow(false);
            }
        }

        /// <summary>
        /// Closing with unsent edits asks whether to discard them. Answering No cancels the close,
        /// while Yes, or an unchanged name, lets it go ahead.
        /// </summary>
        private void RsSmaJoint_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fChanged)
            {
                DialogResult result;
                result = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "SmaJoint設定", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        private void button_Set_Click(object sender, EventArgs e)
        {
            RsSmaJoint_SetData();
        }

        private void button_Get_Click(object sender, EventArgs e)
        {
            RsSmaJoint_GetData();
        }

        private void textBox_Name_TextChanged(object sender, EventArgs e)
        {
            // Any change, whether typed or set by code, marks the name as unsent.
            fChanged = true;
        }
    }
}
