/*
 * Shows the eight outlets of one tap as on/off pictures and keeps their state in the byte TapData,
 * where bit n-1 is outlet n. Reading sends an IEEE1888 storage query and rebuilds TapData and the
 * pictures from the reply. Writing turns TapData into eight ON/OFF points and sends them in one
 * data call. Clicking an outlet only flips its bit and picture, and the Set button sends the
 * result. Both network methods hold RsmainForm.syncObject and switch Expect100Continue off for the
 * call. Loading the form reads at once, so SmaJointName, SmaTapName and SmaTapID must be set
 * before the form loads.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Description;


namespace SmartMultiTap
{
    public partial class RsSmaTap_Power : Form
    {
        // パブリック変数
        public string   SmaJointName;
        /// <summary>
        /// SmaTapName is only shown in the title label. SmaJointName, above, is passed to
        /// RsmainForm.RsEndPointAdrs to find the endpoint for every call.
        /// </summary>
        public string   SmaTapName;
        /// <summary>
        /// Goes into every point id, so one form instance addresses the eight outlets of this one
        /// tap.
        /// </summary>
        public uint     SmaTapID;
        /// <summary>
        /// Set by any outlet click. Cleared by a set that reached the controller and at the end of
        /// every get, and checked when the form closes.
        /// </summary>
        public bool     fChanged_Power;             // データ変更フラグ

        // プライベート定数
        private const int TapCountMax = 4;              // タップ数
        /// <summary>
        /// Sizes the point and key arrays and bounds every outlet loop. TapData is a byte, so it
        /// has room for exactly this many outlets.
        /// </summary>
        private const int ConcentCountMax = 8;          // コンセント数
        
        //--------------------------------------------
        // プライベート変数
        //--------------------------------------------
        private RsMain  RsmainForm;

        //--------------------------------------------
        // 初期化
        //--------------------------------------------
        public RsSmaTap_Power(RsMain Parent)
        {
            // 変数の初期化
            RsmainForm = Parent;
            // Load runs RsSmaTap_Power_GetData before the user can click, so these starting values
            // are replaced right away.
            fChanged_Power = false;
            TapData = 0;

            // フォーム初期化
            InitializeComponent();
        }

        //--------------------------------------------
        // ツールチップ表示関数
        //--------------------------------------------
        public void RsSmaTap_Power_SetToolTip(Control ControlID, string Message)
        {
            // A new ToolTip is made for each control. Its title is the form's Text, so every
            // balloon shows the same heading.
            ToolTip tip = new ToolTip();
            tip.IsBalloon = true;
            tip.ToolTipTitle = Text;
            tip.ToolTipIcon = ToolTipIcon.Info;
            tip.SetToolTip(ControlID, Message);
        }

        //--------------------------------------------
        // ボタンEnable設定
        //--------------------------------------------
        public void RsSmaTap_Power_EnableButton(bool fEnable)
        {
            // Both buttons change together here. After a read, RsSmaTap_Power_GetData may turn Set
            // off again.
            button_Set_Power.Enabled = fEnable;
            button_Get_Power.Enabled = fEnable;
        }

        //--------------------------------------------
        // 設定
        //--------------------------------------------
        // プライベート変数
        private byte TapData;

        /// <summary>
        /// Sends all eight outlets at once, with ON where the TapData bit is set and OFF where it
        /// is clear. It goes through one loop that is left by a successful call or by a return.
        /// Errors that allow a retry go back to the top of the loop, which rebuilds the points and
        /// makes a new client.
        /// </summary>
        public void RsSmaTap_Power_SetData()
        {
            bool fExpect;               // Expect100Continueの保存用
            // Makes the next attempt attach credentials even when the digest window has already
            // ended. If the dialog returns 0 minutes, DigestTime becomes now, so DigestTime > Now
            // is false and only this flag sends the new password.
            bool ResetPass = false;     // iPointのパスワード

            DateTime Current, UpdateTime;
            Current = DateTime.Now;
            // The timestamp is cut to the minute, so a set at 14:37:52.4 is sent as 14:37:00 local
            // time. All eight points carry the same time.
            UpdateTime = new System.DateTime(Current.Year, Current.Month,
                            Current.Day, Current.Hour, Current.Minute, 0, DateTimeKind.Local);

            // One counter is shared by both retrying catches. Address errors stop once it reaches
            // 3 and password errors once it reaches 4, so mixed failures count toward both limits.
            int ErrCnt = 0;
            // The buttons stay disabled until the outer finally block, which runs on every exit,
            // returns included.
            RsSmaTap_Power_EnableButton(false);

            // Set to true before the try, so the finally block has a value to restore even if the
            // real setting is never read.
            fExpect = true;
            textBox_Message_Power.Text = "設定";
            try
            {
                // 排他処理
                Monitor.Enter(RsmainForm.syncObject);

                // Expect100-Continueヘッダを使用しない
                fExpect = System.Net.ServicePointManager.Expect100Continue;
                // Expect100Continue is a process-wide ServicePointManager setting. It is saved
                // above and put back in the finally block, so other requests keep it.
                System.Net.ServicePointManager.Expect100Continue = false;

                // Declared outside the loop because service.data replaces it with the reply, and
                // the reply header is checked after the loop.
                IEEE1888.transport trans;
                while (true)
                {
                    // コンセント単位でデータ作成
                    IEEE1888.point[] point = new IEEE1888.point[ConcentCountMax];
                    // Outlet numbers run from 1 to 8. Outlet n uses array slot n-1 and TapData bit
                    // n-1.
                    for (int Concent = 1; Concent <= ConcentCountMax; Concent++)
                    {
                        point[Concent - 1] = new IEEE1888.point();
                        // Only value[0] is filled below.
                        point[Concent - 1].value = new IEEE1888.value[2];
                        // 0
                        point[Concent - 1].value[0] = new IEEE1888.value();
                        point[Concent - 1].value[0].time = UpdateTime;
                        point[Concent - 1].value[0].timeSpecified = true;
                        // Example: with TapData 0x05 (binary 00000101), outlets 1 and 3 are sent
                        // as ON and outlets 2 and 4 to 8 as OFF.
                        if ((TapData & (1 << (Concent - 1))) == (1 << (Concent - 1)))
                        {
                            point[Concent - 1].value[0].Value = "ON";
                        }
                        else
                        {
                            point[Concent - 1].value[0].Value = "OFF";
                        }
                        // For tap 2 and outlet 3 the path ends in /Tap/2/Outlet/3/SWITCH. It has
                        // to match the key ids that RsSmaTap_Power_GetData queries, or a read will
                        // not find what was set.
                        point[Concent - 1].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString()
                                              + "/Outlet/" + Concent.ToString() + "/SWITCH";
                    }

                    // データ格納用
                    trans = new IEEE1888.transport();
                    trans.body = new IEEE1888.body();
                    // All eight points go in a single pointSet with a fixed id, so one call writes
                    // the whole tap.
                    trans.body.pointSet = new IEEE1888.pointSet[1];
                    trans.body.pointSet[0] = new IEEE1888.pointSet();
                    trans.body.pointSet[0].id = "http://telterix.com/SmartMultiTap/SmaJoint";
                    trans.body.pointSet[0].point = point;

                    // サービスインスタンスを生成
                    IEEE1888.FIAPServiceSoapClient service = new IEEE1888.FIAPServiceSoapClient();
                    // Every pass gets its own client, and the finally block below aborts it
                    // whether the call worked or failed.
                    try
                    {
                        // IPアドレスセットアップ
                        service.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));

                        // ユーザ認証 設定時
                        if (RsmainForm.DigestTime > System.DateTime.Now || ResetPass)
                        {
                            // Digest credentials are attached only while RsmainForm.DigestTime is
                            // still ahead or right after a new password was entered. Otherwise the
                            // call goes out without them, and a security failure leads to the
                            // password dialog below.
                            service.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            service.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            service.ClientCredentials.HttpDigest.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
                            // Each call made with credentials pushes the expiry to now plus
                            // DigestSpan, so steady use keeps the window open.
                            RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;        // ExpireTime set
                            ResetPass = false;
                        }
                        // データセット
                        service.data(ref trans);
                        // Only a call that returns without an exception reaches this break.
                        break;
                    }
                    catch (UriFormatException er)
                    {
                        // IPアドレス設定エラー
                        ErrCnt++;
                        // A bad address is retried twice. When ErrCnt is 1 or 2 the loop runs
                        // again, and at 3 it gives up with a message.
                        if (ErrCnt < 3)
                        {
                            continue;
                        }
                        textBox_Message_Power.Text = er.Message;
                        textBox_Message_Power.Text = "SmaJointにアクセスできません";
                        // Returning from inside the outer try still runs its finally block, which
                        // restores the header setting, releases the lock and re-enables the
                        // buttons. fChanged_Power stays set, so closing still asks for
                        // confirmation.
                        return;
                    }
                    catch (EndpointNotFoundException er)
                    {
                        // IPアドレス設定エラー
                        textBox_Message_Power.Text = er.Message;
                        textBox_Message_Power.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (ProtocolException er)
                    {
                        // iPoint接続不可
                        textBox_Message_Power.Text = er.Message;
                        // The exception's own message is the one left on screen.
                        return;
                    }
                    catch (TimeoutException)
                    {
                        textBox_Message_Power.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException er)
                    {
                        // パスワード設定
                        ErrCnt++;
                        // The password dialog can open at most three times, when ErrCnt is 1, 2 or
                        // 3. An earlier address retry uses up one of those turns.
                        if (ErrCnt < 4)
                        {
                            RsPasswordCheck PassForm = new RsPasswordCheck(RsmainForm);
                            // Sent as 0 and read back as the minutes argument of the TimeSpan
                            // below (days, hours, minutes, seconds). If the text is not a number,
                            // int.Parse throws, and the outer catch shows that message.
                            PassForm.textBox_Time.Text = "0";       // 時間を非表示に設定
                            PassForm.ShowDialog();
                            // When RsmainForm.fRsSmaJointSetting is false after the dialog closes,
                            // there is no retry and the password message is shown.
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(PassForm.textBox_Time.Text), 0);
                                RsmainForm.DigestUser = PassForm.textBox_User.Text;
                                RsmainForm.DigestPass = PassForm.textBox_Password1.Text;
                                RsmainForm.DigestTime = System.DateTime.Now + RsmainForm.DigestSpan;
                                // Makes the next pass attach the new credentials no matter what
                                // DigestSpan was entered.
                                ResetPass = true;
                                continue;
                            }
                        }
                        textBox_Message_Power.Text = er.Message;
                        textBox_Message_Power.Text = "パスワードを正しく入力してください";
                        return;
                    }
                    finally
                    {
                        // Runs once for every attempt, so each client is shut down before the loop
                        // continues or returns.
                        service.Abort();
                    }
                }

                // エラーチェック
                if (trans != null)
                {
                    // A reply header with an error ends the set without clearing fChanged_Power,
                    // so the change still counts as unsent.
                    IEEE1888.header header = trans.header;
                    if (header != null)
                    {
                        // エラー検出
                        if (header.error != null)
                        {
                            string error = header.error.Value;
                            textBox_Message_Power.Text = error;
                            textBox_Message_Power.Text = "データがありません";
                            return;
                        }
                    }
                }
                // Reached only when service.data returned and the reply header holds no error.
                textBox_Message_Power.Text = "設定完了";
                fChanged_Power = false;
            }
            catch (Exception er)
            {
                // Anything not caught inside the loop, such as a failure in RsEndPointAdrs or
                // int.Parse, is reported here. fChanged_Power is left as it was.
                textBox_Message_Power.Text = er.Message;
            }
            finally
            {
                // Expect100-Continueヘッダを使用する
                System.Net.ServicePointManager.Expect100Continue = fExpect;
                // Matches the Monitor.Enter at the top, so other users of syncObject can run
                // again.
                Monitor.Exit(RsmainForm.syncObject);

                // Runs on every exit path, so the buttons are never left disabled after a set.
                RsSmaTap_Power_EnableButton(true);
            }
        }


        //--------------------------------------------
        // 取得
        //--------------------------------------------
        public void RsSmaTap_Power_GetData()
        {
            // ip is first used to fill the keys and later reused to map a received point to its
            // outlet.
            int i, j, ip;               // 汎用カウンタ
            bool fExpect;               // Expect100Continueの保存用

            // タイトルラベル
            RsSmaJointName.Text = SmaJointName;
            RsSmaTapName.Text = SmaTapName;
            // The buttons and the timer label stay in this state until the finally block.
            RsSmaTap_Power_EnableButton(false);
            RsmainForm.TimerLabelShow(true);

            // 画像ファイル読込
            Bitmap   OffBitmap = new Bitmap(GetType(), "Off.gif");
            OffBitmap.MakeTransparent();

            // 初期化
            TapData = 0;
            // Every outlet starts as OFF, with TapData at 0 and the same bitmap on all eight
            // pictures. An outlet the reply never mentions therefore stays OFF. Clicks not yet
            // sent are also lost here.
            pictureBox_RsConcent1.Image = OffBitmap;
            pictureBox_RsConcent2.Image = OffBitmap;
            pictureBox_RsConcent3.Image = OffBitmap;
            pictureBox_RsConcent4.Image = OffBitmap;
            pictureBox_RsConcent5.Image = OffBitmap;
            pictureBox_RsConcent6.Image = OffBitmap;
            pictureBox_RsConcent7.Image = OffBitmap;
            pictureBox_RsConcent8.Image = OffBitmap;

            int ErrCnt = 0;
            // Reset on every read, so whether Set is enabled afterwards depends only on this read.
            bool fDisableSet = false;
            fExpect = true;
            textBox_Message_Power.Text = "取得";
            try
            {
                // 排他処理
                Monitor.Enter(RsmainForm.syncObject);

                // Expect100-Continueヘッダを使用しない
                fExpect = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                // queryデータ作成
                IEEE1888.query query = new IEEE1888.query();
                // Each read uses a new random query id.
                query.id = System.Guid.NewGuid().ToString();
                query.type = IEEE1888.queryType.storage;
                query.key = new IEEE1888.key[ConcentCountMax];

                // 汎用カウンタ
                ip = 0;

                // コンセント単位のデータのセット
                for (int Concent = 1; Concent <= ConcentCountMax; Concent++)
                {
                    // Keys are filled in outlet order, so keys[k] belongs to outlet k+1. The
                    // lookup of each point's outlet below depends on this order.
                    query.key[ip] = new IEEE1888.key();
                    query.key[ip].attrName = IEEE1888.attrNameType.time;
                    query.key[ip].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString()
                                       + "/Outlet/" + Concent.ToString() + "/SWITCH";
                    ip++;
                }
                // Keeps the original keys, because query is later replaced by the reply's query.
                IEEE1888.key[] keys = query.key;

                // サービスインスタンスを生成
                IEEE1888.FIAPServiceSoapClient service = new IEEE1888.FIAPServiceSoapClient();

                // IPアドレスセットアップ
                while (true)
                {
                    try
                    {
                        // Only building the endpoint address is retried here. The query loop below
                        // attaches no digest credentials, and any exception it does not catch by
                        // name goes to the outer catch.
                        service.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        break;
                    }
                    catch (UriFormatException er)
                    {
                        // URL設定エラー
                        ErrCnt++;
                        // Same count as in RsSmaTap_Power_SetData: ErrCnt 1 and 2 retry, and 3
                        // ends the read.
                        if (ErrCnt < 3)
                        {
                            continue;
                        }
                        textBox_Message_Power.Text = er.Message;
                        textBox_Message_Power.Text = "SmaJointにアクセスできません";
                        fDisableSet = true;
                        // The finally block then disables Set and clears fChanged_Power.
                        return;
                    }
                }

                // From here ip is the outlet of the point being read, less one: the index of the key
                // with that point's id (8, which matches no branch, for any other id).
                ip = 0;
                bool fEOD;      // 全データ受信完了
                // Becomes true only when an OK reply carries a query with no cursor, which means
                // the last part of the answer has arrived.
                fEOD = false;

                // 通信処理
                while (!fEOD)
                {
                    // queryデータ格納用
                    IEEE1888.transport trans = new IEEE1888.transport();
                    // Each round sends the current query. After an OK reply that query is the
                    // reply's own, with its cursor, so the next round asks for the following part.
                    trans.header = new IEEE1888.header();
                    trans.header.query = query;
                    try
                    {
                        // 通信
                        service.query(ref trans);
                    }
                    catch (EndpointNotFoundException er)
                    {
                        // IPアドレス設定エラー
                        textBox_Message_Power.Text = er.Message;
                        textBox_Message_Power.Text = "IPアドレスが異なります";
                        fDisableSet = true;
                        return;
                    }
                    catch (ProtocolException er)
                    {
                        // iPoint接続不可
                        textBox_Message_Power.Text = er.Message;
                        fDisableSet = true;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        textBox_Message_Power.Text = "タイムアウトエラー";
                        fDisableSet = true;
                        return;
                    }

                    // エラーチェック
                    if (trans != null)
                    {
                        IEEE1888.header header = trans.header;
                        IEEE1888.body body = trans.body;

                        // ヘッダエラーチェック
                        if (header != null)
                        {
                            // If a header has neither OK nor error, fEOD and query stay as they
                            // are, and the next round sends the same request again.
                            if (header.OK != null)
                            {
                                // 受信データ管理用
                                query = header.query;
                                string cursor = query.cursor;
                                if (cursor == null)
                                {
                                    fEOD = true;
                                }
                            }

                            // エラー検出
                            if (header.error != null)
                            {
                                // Checked after the OK step, so an error ends the read even in a
                                // reply that also has OK set.
                                string error = header.error.Value;
                                textBox_Message_Power.Text = error;
                                textBox_Message_Power.Text = "データがありません";
                                fDisableSet = true;
                                return;
                            }
                        }
                        // ボディ処理
                        if (body != null)
                        {
                            // The body of each part is applied as it arrives. Values from later
                            // parts overwrite those of earlier ones.
                            IEEE1888.point[] point = body.point;

                            // ポイントのデータ解析
                            for (i = 0; point != null && i < point.Length; i++)
                            {
                                IEEE1888.value[] value = point[i].value;
                                // An outlet with no value keeps its OFF, and of several values
                                // (oldest first) the newest is applied last.
                                for (ip = 0; ip < ConcentCountMax && keys[ip].id != point[i].id; ip++) { }

                                // 受信データ解析
                                for (j = 0; value != null && j < value.Length; j++)
                                {
                                    // Data[0] holds the value's time formatted as hours, minutes
                                    // and seconds. Only Data[1] is tested below.
                                    DateTime xTime;
                                    xTime = value[j].time;

                                    string[] Data = new string[2];
                                    Data[0] = xTime.ToString("HH:mm:ss");
                                    Data[1] = value[j].Value;
                                    // 電源状態チェック
                                    if (Data[1].CompareTo("ON") == 0)
                                    {
                                        // A new On bitmap is loaded for every ON value that
                                        // arrives.
                                        Bitmap   OnBitmap = new Bitmap(GetType(), "On.gif");
                                        OnBitmap.MakeTransparent();
                                        // 接続状態の更新
                                        if (ip == 0)
                                        {
                                            // Example: ip 2 is outlet 3, so TapData gets 0x04 ORed
                                            // in. From 0x01 it becomes 0x05.
                                            TapData |= 0x01;
                                            pictureBox_RsConcent1.Image = OnBitmap;
                                        }
                                        else if (ip == 1)
                                        {
                                            TapData |= 0x02;
                                            pictureBox_RsConcent2.Image = OnBitmap;
                                        }
                                        else if (ip == 2)
                                        {
                                            TapData |= 0x04;
                                            pictureBox_RsConcent3.Image = OnBitmap;
                                        }
                                        else if (ip == 3)
                                        {
                                            TapData |= 0x08;
                                            pictureBox_RsConcent4.Image = OnBitmap;
                                        }
                                        else if (ip == 4)
                                        {
                                            TapData |= 0x10;
                                            pictureBox_RsConcent5.Image = OnBitmap;
                                        }
                                        else if (ip == 5)
                                        {
                                            TapData |= 0x20;
                                            pictureBox_RsConcent6.Image = OnBitmap;
                                        }
                                        else if (ip == 6)
                                        {
                                            TapData |= 0x40;
                                            pictureBox_RsConcent7.Image = OnBitmap;
                                        }
                                        else if (ip == 7)
                                        {
                                            TapData |= 0x80;
                                            pictureBox_RsConcent8.Image = OnBitmap;
                                        }
                                    }
                                    else if (Data[1].CompareTo("OFF") == 0)
                                    {
                                        Bitmap   OffBitmap2 = new Bitmap(GetType(), "Off.gif");
                                        OffBitmap2.MakeTransparent();
                                        // 接続状態の更新
                                        if (ip == 0)
                                        {
                                            // ~ gives a negative int constant, and casting it to
                                            // byte only compiles inside unchecked. The result is
                                            // the mask 0xFE, which clears only bit 0.
                                            TapData &= unchecked((byte)~(1 << 0));
                                            pictureBox_RsConcent1.Image = OffBitmap2;
                                        }
                                        else if (ip == 1)
                                        {
                                            TapData &= unchecked((byte)~(1 << 1));
                                            pictureBox_RsConcent2.Image = OffBitmap2;
                                        }
                                        else if (ip == 2)
                                        {
                                            // Example: ~(1 << 2) becomes 0xFB, so TapData 0x05
                                            // turns into 0x01 and outlet 3 shows OFF.
                                            TapData &= unchecked((byte)~(1 << 2));
                                            pictureBox_RsConcent3.Image = OffBitmap2;
                                        }
                                        else if (ip == 3)
                                        {
                                            TapData &= unchecked((byte)~(1 << 3));
                                            pictureBox_RsConcent4.Image = OffBitmap2;
                                        }
                                        else if (ip == 4)
                                        {
                                            TapData &= unchecked((byte)~(1 << 4));
                                            pictureBox_RsConcent5.Image = OffBitmap2;
                                        }
                                        else if (ip == 5)
                                        {
                                            TapData &= unchecked((byte)~(1 << 5));
                                            pictureBox_RsConcent6.Image = OffBitmap2;
                                        }
                                        else if (ip == 6)
                                        {
                                            TapData &= unchecked((byte)~(1 << 6));
                                            pictureBox_RsConcent7.Image = OffBitmap2;
                                        }
                                        else if (ip == 7)
                                        {
                                            TapData &= unchecked((byte)~(1 << 7));
                                            pictureBox_RsConcent8.Image = OffBitmap2;
                                        }
                                    }
                                    else if (Data[1].CompareTo("UNCONNECTED") == 0)
                                    {
                                        // This value changes neither TapData nor the picture for
                                        // its outlet. Only the message and the Set block change.
                                        textBox_Message_Power.Text = "UNCONNECTED";
                                        // fDisableSet marks that some outlet reported UNCONNECTED
                                        // or UNUSUAL, or that the read failed. Set then stays
                                        // disabled after this read.
                                        fDisableSet = true;
                                    }
                                    else if (Data[1].CompareTo("UNUSUAL") == 0)
                                    {
                                        textBox_Message_Power.Text = "UNUSUAL";
                                        fDisableSet = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Written after the loop, so on a read that completes it replaces any UNCONNECTED
                // or UNUSUAL text shown above.
                textBox_Message_Power.Text = "取得完了";
            }
            catch (Exception er)
            {
                // Reached by exceptions that the inner handlers do not catch, including a security
                // failure on the query.
                textBox_Message_Power.Text = er.Message;
                fDisableSet = true;
            }
            finally
            {
                // Expect100-Continueヘッダを使用する
                System.Net.ServicePointManager.Expect100Continue = fExpect;
                // Releases the lock taken at the top, also when the read ended with a return.
                Monitor.Exit(RsmainForm.syncObject);

                RsSmaTap_Power_EnableButton(true);
                // This runs after the buttons are re-enabled, so it overrides the enable for Set
                // only. fDisableSet starts false on every read, so a later clean read enables Set
                // again.
                if (fDisableSet)
                {
                    button_Set_Power.Enabled = false;
                }
                // Cleared whether the read worked or failed, because TapData was rebuilt from the
                // controller's reply or from zero.
                fChanged_Power = false;
                RsmainForm.TimerLabelShow(false);
            }
        }


        //--------------------------------------------
        // 初期化
        //--------------------------------------------
        private void RsSmaTap_Power_Load(object sender, EventArgs e)
        {
            // The state is read before the tooltips are set, so the first thing the form shows is
            // the controller's current state.
            RsSmaTap_Power_GetData();

            // ツールチップの設定
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent1, "コンセント1の電源状態");
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent2, "コンセント2の電源状態");
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent3, "コンセント3の電源状態");
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent4, "コンセント4の電源状態");
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent5, "コンセント5の電源状態");
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent6, "コンセント6の電源状態");
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent7, "コンセント7の電源状態");
            RsSmaTap_Power_SetToolTip(pictureBox_RsConcent8, "コンセント8の電源状態");
            RsSmaTap_Power_SetToolTip(button_Get_Power, "コンセントの電源状態を取得します");
            RsSmaTap_Power_SetToolTip(button_Set_Power, "コンセントの電源状態を設定します");
        }

        //--------------------------------------------
        // フォームクローズ処理
        //--------------------------------------------
        private void RsSmaTap_Power_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks only when an outlet click has not yet been followed by a successful set or by
            // any read.
            if (fChanged_Power)
            {
                DialogResult dlg = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？",
                                                   "SmaTap 電源設定", MessageBoxButtons.YesNo);
                if (dlg == DialogResult.No)
                {
                    // Answering No cancels the close and keeps the form open with the unsent
                    // changes.
                    e.Cancel = true;
                }
            }
        }

        //--------------------------------------------
        // 設定ボタン
        //--------------------------------------------
        private void button_Set_Power_Click(object sender, EventArgs e)
        {
            // Runs on the UI thread and returns only after the whole set, including any password
            // dialogs.
            RsSmaTap_Power_SetData();
        }

        //--------------------------------------------
        // 取得ボタン
        //--------------------------------------------
        private void button_Get_Power_Click(object sender, EventArgs e)
        {
            // A read replaces TapData completely, so clicks made before it and not sent are
            // dropped.
            RsSmaTap_Power_GetData();
        }

        //--------------------------------------------
        // コンセント1
        //--------------------------------------------
        private void pictureBox_RsConcent1_Click(object sender, EventArgs e)
        {
            // Clicking an outlet changes only this form's state. Nothing reaches the controller
            // until Set is pressed.
            fChanged_Power = true;
            // Bit 0 is outlet 1. A set bit is cleared and shows OFF, and a clear bit is set and
            // shows ON.
            if ((TapData & (1 << 0)) == (1 << 0))
            {
                TapData &= unchecked((byte)~(1 << 0));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent1.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 0);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent1.Image = OnBitmap;
            }
        }

        //--------------------------------------------
        // コンセント2
        //--------------------------------------------
        private void pictureBox_RsConcent2_Click(object sender, EventArgs e)
        {
            // Same toggle for outlet 2 on bit 1 (mask 0x02). For example, TapData 0x03 becomes
            // 0x01.
            fChanged_Power = true;
            if ((TapData & (1 << 1)) == (1 << 1))
            {
                TapData &= unchecked((byte)~(1 << 1));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent2.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 1);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent2.Image = OnBitmap;
            }
        }

        //--------------------------------------------
        // コンセント3
        //--------------------------------------------
        private void pictureBox_RsConcent3_Click(object sender, EventArgs e)
        {
            // Same toggle for outlet 3 on bit 2 (mask 0x04).
            fChanged_Power = true;
            if ((TapData & (1 << 2)) == (1 << 2))
            {
                TapData &= unchecked((byte)~(1 << 2));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent3.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 2);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent3.Image = OnBitmap;
            }
        }

        //--------------------------------------------
        // コンセント4
        //--------------------------------------------
        private void pictureBox_RsConcent4_Click(object sender, EventArgs e)
        {
            // Same toggle for outlet 4 on bit 3 (mask 0x08).
            fChanged_Power = true;
            if ((TapData & (1 << 3)) == (1 << 3))
            {
                TapData &= unchecked((byte)~(1 << 3));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent4.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 3);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent4.Image = OnBitmap;
            }
        }

        //--------------------------------------------
        // コンセント5
        //--------------------------------------------
        private void pictureBox_RsConcent5_Click(object sender, EventArgs e)
        {
            // Same toggle for outlet 5 on bit 4 (mask 0x10).
            fChanged_Power = true;
            if ((TapData & (1 << 4)) == (1 << 4))
            {
                TapData &= unchecked((byte)~(1 << 4));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent5.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 4);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent5.Image = OnBitmap;
            }
        }

        //--------------------------------------------
        // コンセント6
        //--------------------------------------------
        private void pictureBox_RsConcent6_Click(object sender, EventArgs e)
        {
            // Same toggle for outlet 6 on bit 5 (mask 0x20).
            fChanged_Power = true;
            if ((TapData & (1 << 5)) == (1 << 5))
            {
                TapData &= unchecked((byte)~(1 << 5));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent6.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 5);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent6.Image = OnBitmap;
            }
        }

        //--------------------------------------------
        // コンセント7
        //--------------------------------------------
        private void pictureBox_RsConcent7_Click(object sender, EventArgs e)
        {
            // Same toggle for outlet 7 on bit 6 (mask 0x40).
            fChanged_Power = true;
            if ((TapData & (1 << 6)) == (1 << 6))
            {
                TapData &= unchecked((byte)~(1 << 6));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent7.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 6);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent7.Image = OnBitmap;
            }
        }

        //--------------------------------------------
        // コンセント8
        //--------------------------------------------
        private void pictureBox_RsConcent8_Click(object sender, EventArgs e)
        {
            // Same toggle for outlet 8 on bit 7 (mask 0x80), the highest bit the byte can hold.
            fChanged_Power = true;
            if ((TapData & (1 << 7)) == (1 << 7))
            {
                // ~(1 << 7) gives the mask 0x7F, so TapData 0xFF becomes 0x7F and only outlet 8
                // turns OFF.
                TapData &= unchecked((byte)~(1 << 7));
                Bitmap OffBitmap = new Bitmap(GetType(), "Off.gif");
                OffBitmap.MakeTransparent();
                pictureBox_RsConcent8.Image = OffBitmap;
            }
            else
            {
                TapData |= (1 << 7);
                Bitmap OnBitmap = new Bitmap(GetType(), "On.gif");
                OnBitmap.MakeTransparent();
                pictureBox_RsConcent8.Image = OnBitmap;
            }
        }
    }
}
