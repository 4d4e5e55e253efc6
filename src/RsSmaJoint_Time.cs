/*
 * Reads and writes the clock and NTP settings of the SmaJoint named by SmaJointName through an
 * IEEE1888 FIAPServiceSoapClient, in a form tied to an RsMain instance. Each of the four get/set
 * methods follows the same sequence: disable the five buttons, lock RsmainForm.syncObject and turn
 * off Expect100Continue. Its finally block then restores all three and clears that method's change
 * flag, so a failed exchange also drops any pending-change state. Writes send one pointSet of
 * timestamped points through data(). Reads send a storage query through query(), follow the
 * returned cursor and assign values to controls in arrival order. Digest credentials are cached on
 * RsMain with a sliding expiry, and control change events set fChanged_NTP or fChanged_Time, which
 * the closing handler checks.
 */
using System;
using System.Windows.Forms;

using System.ServiceModel;
using System.Security.Principal;

namespace SmartMultiTap
{
    public partial class RsSmaJoint_Time : Form
    {
        /// <summary>
        /// Parent passed to the constructor. It supplies the lock object, the endpoint lookup, the
        /// timer label and the digest user, password, span and expiry that every exchange reads and
        /// updates.
        /// </summary>
        RsMain RsmainForm;

        /// <summary>
        /// Passed to RsmainForm.RsEndPointAdrs to build the service address on every exchange. It
        /// has to be set before the form loads, because Load reads from the device at once.
        /// </summary>
        public string SmaJointName;
        /// <summary>
        /// Set by the NTP controls' change events and checked by the closing handler. It is cleared
        /// at the end of each NTP read or write, whether that exchange succeeded or failed.
        /// </summary>
        public bool fChanged_NTP;
        /// <summary>
        /// Same role for the two date pickers and the OS-time button. It is cleared at the end of
        /// each time read or write, failures included.
        /// </summary>
        public bool fChanged_Time;

        public RsSmaJoint_Time(RsMain Parent)
        {
            this.RsmainForm = Parent;

            // The flags start false. InitializeComponent assigns the pickers' Value before it
            // attaches ValueChanged, so building the controls does not raise them.
            this.fChanged_NTP = false;
            this.fChanged_Time = false;

            InitializeComponent();

        }
        /// <summary>
        /// Creates a new balloon ToolTip on each call, titled with the form's caption, so each of
        /// the ten calls in Load gets its own ToolTip instance.
        /// </summary>
        public void RsSmaJoint_Time_SetToolTip(System.Windows.Forms.Control ControlID, string Message)
        {
            System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
            toolTip1.IsBalloon = true;
            toolTip1.ToolTipTitle = this.Text;
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
            toolTip1.SetToolTip(ControlID, Message);
        }

        /// <summary>
        /// Turns all five action buttons on or off together. Each exchange calls this with false
        /// first and with true in its finally block, so the buttons stay off for the whole
        /// exchange, including any password dialog it opens.
        /// </summary>
        public void RsSmaJoint_Time_EnableButton(bool fEnable)
        {
            this.button_Set_NTP.Enabled = fEnable;
            this.button_Get_NTP.Enabled = fEnable;

            this.button_Get_OSTime.Enabled = fEnable;
            this.button_Set_Time.Enabled = fEnable;
            this.button_Get_Time.Enabled = fEnable;
        }

        /// <summary>
        /// Writes the NTP on/off state, the server text and the time zone index to the device in
        /// one data() call. It retries on a malformed address or a failed digest check, then
        /// reports the outcome in textBox_Message_NTP.
        /// </summary>
        public void RsSmaJoint_NTP_SetData()
        {
            //OSの現在時刻
            DateTime dateTime_osNow = System.DateTime.Now;
            //秒を排除した日時
            DateTime excludeSec = new DateTime(
                dateTime_osNow.Year,
                dateTime_osNow.Month,
                dateTime_osNow.Day,
                dateTime_osNow.Hour,
                dateTime_osNow.Minute,
                0, DateTimeKind.Local);

            // Every point value carries excludeSec, the current local time with the seconds set to
            // zero: at 10:57:15 it becomes 10:57:00.
            bool       oldval;
            // Shared by both retry paths. A UriFormatException gives up once the count reaches 3
            // and a MessageSecurityException once it reaches 4, so failures of either kind count
            // toward the same limit.
            int        Err_Counter = 0;
            // Set after the password dialog supplies new credentials. The next attempt then
            // applies them even when the entered span is 0 minutes, which means DigestTime no
            // longer lies ahead of DateTime.Now.
            bool       Err_Digest = false;

            RsSmaJoint_Time_EnableButton(false);

            // Starts true so the finally block has a value to restore if the try fails before the
            // current setting is read.
            oldval = true;
            this.textBox_Message_NTP.Text = "設定";

            try
            {
                // The lock is held for the whole exchange, password dialogs included, and is
                // released only in the outer finally. Any other code locking the same object waits
                // until then.
                System.Threading.Monitor.Enter(this.RsmainForm.syncObject);
                // Expect100Continue is process-wide on ServicePointManager, so the old value is
                // kept here and put back in the finally block.
                oldval = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                IEEE1888.transport transport;
                // Each pass rebuilds the request and creates a new client, because data() takes
                // transport by ref and replaces it, and the client is aborted after every attempt.
                // The loop ends with break after a successful call, or with return from a catch.
                while (true)
                {
                    // Only slots 0 to 2 are filled and the rest stay null. Each filled point gets
                    // a two-element value array in which only element 0 is set.
                    IEEE1888.point[] Points = new IEEE1888.point[8];

                    Points[0] = new IEEE1888.point();
                    Points[0].value = new IEEE1888.value[2];
                    {
                        Points[0].value[0] = new IEEE1888.value();
                        Points[0].value[0].time = excludeSec;
                        Points[0].value[0].timeSpecified = true;
                        // Index 0 sends "ON" and index 1 sends "OFF". With nothing selected (index
                        // -1) the value is left null.
                        if (this.comboBox_Config.SelectedIndex == 0)
                        {
                            Points[0].value[0].Value = "ON";
                        }
                        else if (this.comboBox_Config.SelectedIndex == 1)
                        {
                            Points[0].value[0].Value = "OFF";
                        }
                        Points[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/NTP/CONFIG";
                    }
                    Points[1] = new IEEE1888.point();
                    Points[1].value = new IEEE1888.value[2];
                    {
                        Points[1].value[0] = new IEEE1888.value();
                        Points[1].value[0].time = excludeSec;
                        Points[1].value[0].timeSpecified = true;
                        // The server text is sent as typed, with no check, so an empty box sends
                        // an empty string.
                        Points[1].value[0].Value = this.textBox_NTPServer.Text;
                        Points[1].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/NTP/SERVER";
                    }
                    Points[2] = new IEEE1888.point();
                    Points[2].value = new IEEE1888.value[2];
                    {
                        Points[2].value[0] = new IEEE1888.value();
                        Points[2].value[0].time = excludeSec;
                        Points[2].value[0].timeSpecified = true;
                        // The zone is sent as its list index, not its label. The UTC+09:00 Osaka
                        // entry is the 79th item added in Load, so it goes out as "78". Reordering
                        // the list in Load changes what stored indexes mean.
                        Points[2].value[0].Value = this.comboBox_Timezone.SelectedIndex.ToString();
                        Points[2].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/NTP/TIMEZONE";
                    }

                    transport = new IEEE1888.transport();
                    transport.body = new IEEE1888.body();
                    transport.body.pointSet = new IEEE1888.pointSet[1];
                    transport.body.pointSet[0] = new IEEE1888.pointSet();
                    // All points travel in one pointSet under this parent id.
                    transport.body.pointSet[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint";
                    transport.body.pointSet[0].point = Points;

                    IEEE1888.FIAPServiceSoapClient Proxy = new IEEE1888.FIAPServiceSoapClient();
                    try
                    {
                        // A UriFormatException raised while building this address is retried, up
                        // to three attempts in total.
                        Proxy.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        // Cached credentials are applied while their expiry lies ahead, or right
                        // after the dialog has supplied them. Using them moves the expiry to now
                        // plus DigestSpan, so it slides forward with each use.
                        if ((RsmainForm.DigestTime > DateTime.Now) || Err_Digest)
                        {
                            Proxy.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            Proxy.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            Proxy.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                            RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                            Err_Digest = false;
                        }
                        // On success transport now holds the reply, which is read after the loop.
                        Proxy.data(ref transport);
                        break;
                    }
                    catch (UriFormatException ex)
                    {
                        // Attempts 1 and 2 retry. On the third failure only the fixed message
                        // assigned second stays visible.
                        Err_Counter++;
                        if (Err_Counter < 3)
                        {
                            continue;
                        }
                        this.textBox_Message_NTP.Text = ex.Message;
                        this.textBox_Message_NTP.Text = "SmaJointにアクセスできません";
                        return;
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        // Unreachable endpoints, protocol errors and timeouts are not retried. A
                        // return from here still runs both finally blocks: the client is aborted,
                        // the lock is released, the buttons are re-enabled and fChanged_NTP is
                        // cleared.
                        this.textBox_Message_NTP.Text = ex.Message;
                        this.textBox_Message_NTP.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (ProtocolException ex)
                    {
                        this.textBox_Message_NTP.Text = ex.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        this.textBox_Message_NTP.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException ex)
                    {
                        // Up to three failures open RsPasswordCheck, and the fourth ends with the
                        // password message. The dialog's time box is preset to "0", a span in
                        // minutes.
                        Err_Counter++;
                        if (Err_Counter < 4)
                        {
                            //パスワードの入力などが行われていない場合
                            RsPasswordCheck InputForm = new RsPasswordCheck(this.RsmainForm);
                            InputForm.textBox_Time.Text = "0";
                            InputForm.ShowDialog();
                            // Credentials are stored only when RsmainForm.fRsSmaJointSetting is
                            // true after the dialog closes. Otherwise the password message is
                            // shown at once and the write stops.
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                // new TimeSpan(0, 0, n, 0) is n minutes, so an entry of "5" keeps
                                // the credentials for five minutes from now. A non-numeric entry
                                // throws FormatException, which passes the inner catches and lands
                                // in the outer catch showing its text.
                                RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(InputForm.textBox_Time.Text), 0);
                                RsmainForm.DigestUser = InputForm.textBox_User.Text;
                                RsmainForm.DigestPass = InputForm.textBox_Password1.Text;
                                RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                                Err_Digest = true;
                                continue;
                            }
                        }
                        this.textBox_Message_NTP.Text = ex.Message;
                        this.textBox_Message_NTP.Text = "パスワードを正しく入力してください";
                        return;
                    }
                    finally
                    {
                        // Runs after every attempt, including those that continue, so each pass
                        // works with a fresh client.
                        Proxy.Abort();
                    }
                }
                //通信を行い、通信結果の処理を行う。
                if (transport != null)
                {
                    // A reply header carrying an error shows a fixed message and returns. A reply
                    // with no header, or with a header that has no error, counts as success.
                    IEEE1888.header rcvhead = transport.header;
                    if (rcvhead != null)
                    {
                        string tmpstr1;
                        if (rcvhead.error != null)
                        {
                            tmpstr1 = rcvhead.error.Value;
                            this.textBox_Message_NTP.Text = tmpstr1;
                            this.textBox_Message_NTP.Text = "データがありません";
                            return;
                        }
                    }
                }
                this.textBox_Message_NTP.Text = "設定完了";
            }
            catch (Exception ex)
            {
                // Anything not caught inside the loop ends here with the exception text, for
                // example a FormatException from the dialog's time entry.
                this.textBox_Message_NTP.Text = ex.Message;
            }
            finally
            {
                // Setup is undone here on every path. fChanged_NTP is cleared even after a failed
                // write, so closing the form afterwards raises no warning.
                System.Net.ServicePointManager.Expect100Continue = oldval;
                System.Threading.Monitor.Exit(this.RsmainForm.syncObject);

                RsSmaJoint_Time_EnableButton(true);
                this.fChanged_NTP = false;
            }
        }
        /// <summary>
        /// Reads the three NTP points from the device's storage with a paged query. It fills
        /// comboBox_Config, textBox_NTPServer and comboBox_Timezone from the returned values in
        /// arrival order.
        /// </summary>
        public void RsSmaJoint_NTP_GetData()
        {
            int    i,j;
            bool   oldval;
            bool   fCompleted = false;
            int    Err_Counter = 0;
            // Declared outside the try so the finally block can abort the client if it was
            // created.
            IEEE1888.FIAPServiceSoapClient Proxy = null;

            string[] PointAttr;

            RsSmaJoint_Time_EnableButton(false);
            // Shows RsMain's timer label for the length of this read and hides it again in the
            // finally block. Of the four exchanges, only this read does so.
            RsmainForm.TimerLabelShow(true);

            oldval = true;

            this.textBox_Message_NTP.Text = "取得";
            try
            {
                System.Threading.Monitor.Enter(this.RsmainForm.syncObject);
                oldval = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                IEEE1888.query query = new IEEE1888.query();
                {
                    // Each query is identified by a fresh GUID.
                    query.id = Guid.NewGuid().ToString();

                    query.type = IEEE1888.queryType.storage;

                    // The keys ask for CONFIG, SERVER and TIMEZONE, in that order. The switch
                    // below depends on the values coming back in the same order.
                    query.key = new IEEE1888.key[3];
                    query.key[0] = new IEEE1888.key();
                    query.key[0].attrName = IEEE1888.attrNameType.time;
                    query.key[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/NTP/CONFIG";
                    query.key[1] = new IEEE1888.key();
                    query.key[1].attrName = IEEE1888.attrNameType.time;
                    query.key[1].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/NTP/SERVER";
                    query.key[2] = new IEEE1888.key();
                    query.key[2].attrName = IEEE1888.attrNameType.time;
                    query.key[2].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/NTP/TIMEZONE";
                }

                //network通信
                Proxy = new IEEE1888.FIAPServiceSoapClient();
                // Only the address assignment is retried here, up to three attempts. One client
                // then serves every page of the query.
                while (true)
                {
                    try
                    {
                        Proxy.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        break;
                    }
                    catch (UriFormatException ex)
                    {
                        Err_Counter++;
                        if (Err_Counter < 3)
                        {
                            continue;
                        }
                        this.textBox_Message_NTP.Text = ex.Message;
                        this.textBox_Message_NTP.Text = "SmaJointにアクセスできません";
                        return;
                    }
                }
                // The cached credentials go on the client as in the set methods while
                // RsmainForm.DigestTime lies ahead.
                if (RsmainForm.DigestTime > DateTime.Now)
                {
                    Proxy.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                    Proxy.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                    Proxy.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                    RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                }
                // j counts values across all points and all pages. The first value received is
                // therefore always treated as CONFIG, the second as SERVER and the third as
                // TIMEZONE.
                j = 0;
                fCompleted = false;
                // Loops until an OK header returns a query whose cursor is null. When the returned
                // query still has a cursor, it is sent again, cursor included, to fetch the next
                // page.
                while (!fCompleted)
                {
                    // A new transport is built each pass because query() replaces it by ref.
                    IEEE1888.transport transport = new IEEE1888.transport();
                    {
                        transport.header = new IEEE1888.header();
                        transport.header.query = query;
                    }
                    try
                    {
                        // A read has no MessageSecurityException handler and no password dialog.
                        // Such an error reaches the outer catch and shows its text.
                        Proxy.query(ref transport);
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        this.textBox_Message_NTP.Text = ex.Message;
                        this.textBox_Message_NTP.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (ProtocolException ex)
                    {
                        this.textBox_Message_NTP.Text = ex.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        this.textBox_Message_NTP.Text = "タイムアウトエラー";
                        return;
                    }
                    //通信を行い、通信結果の処理を行う。
                    if (transport != null)
                    {
                        IEEE1888.header rcvhead = transport.header;
                        IEEE1888.body rcvbody = transport.body;
                        if (rcvhead != null)
                        {
                            string tmpstr;
                            if (rcvhead.OK != null)
                            {
                                // The returned query replaces the local one, so the next request
                                // carries its cursor.
                                query = rcvhead.query;
                                tmpstr = query.cursor;
                                if (tmpstr == null)
                                {

                                    fCompleted = true;
                                }
                            }
                            // An error header ends the read with a fixed message. Values applied
                            // from earlier pages stay in the controls.
                            if (rcvhead.error != null)
                            {
                                tmpstr = rcvhead.error.Value;
                                this.textBox_Message_NTP.Text = tmpstr;
                                this.textBox_Message_NTP.Text = "データがありません";
                                return;
                            }
                        }
                        if (rcvbody != null)
                        {
                            IEEE1888.pointSet[] PointSets = rcvbody.pointSet;
                            IEEE1888.point[] Points = rcvbody.point;
                            for (i = 0; (PointSets != null) && (i < PointSets.Length); i++)
                            {
                            }
                            // Values are taken in order: each point in turn, then each value
                            // inside it.
                            for (i = 0; (Points != null) && (i < Points.Length); i++)
                            {
                                IEEE1888.value[] Values = Points[i].value;
                                for (int k = 0; (Values != null) && (k < Values.Length); k++)
                                {
                                    DateTime tmpTime = Values[k].time;
                                    PointAttr = new string[2];
                                    PointAttr[0] = tmpTime.ToString("HH:mm:ss");
                                    PointAttr[1] = Values[k].Value;
                                    // For example, a reply of CONFIG "ON", SERVER with a host name
                                    // and TIMEZONE "78" gives j values 0, 1 and 2. It selects
                                    // index 0, sets the text and selects index 78. A fourth value
                                    // falls to default and is ignored.
                                    switch (j)
                                    {
                                        case 0:
                                            // A null value throws here and ends the read in the
                                            // outer catch. Text other than ON or OFF leaves the
                                            // selection as it was.
                                            if (PointAttr[1].CompareTo("ON") == 0)
                                            {
                                                this.comboBox_Config.SelectedIndex = 0;
                                            }
                                            else if (PointAttr[1].CompareTo("OFF") == 0)
                                            {
                                                this.comboBox_Config.SelectedIndex = 1;
                                            }
                                            break;
                                        case 1:
                                            // Assigning these controls fires
                                            // RsSmaJoint_NTP_Changed and sets fChanged_NTP. The
                                            // finally block clears it again, so loaded values do
                                            // not count as edits.
                                            this.textBox_NTPServer.Text = PointAttr[1];
                                            break;
                                        case 2:
                                            // The stored value is an index into comboBox_Timezone,
                                            // which holds 93 entries, 0 to 92. A value outside
                                            // that range, or one that is not a number, throws
                                            // here. The read then ends in the outer catch, with
                                            // any later values unapplied and the error shown in
                                            // the message box.
                                            this.comboBox_Timezone.SelectedIndex = Int16.Parse(PointAttr[1]);
                                            break;
                                        default:
                                            break;
                                    }
                                    j++;
                                }
                            }
                        }
                    }
                }
                this.textBox_Message_NTP.Text = "取得完了";
            }

            catch (Exception ex)
            {
                this.textBox_Message_NTP.Text = ex.Message;
            }
            finally
            {
                // Every exit, the returns included, runs this cleanup. The timer label is hidden
                // and the client aborted last.
                System.Net.ServicePointManager.Expect100Continue = oldval;
                System.Threading.Monitor.Exit(this.RsmainForm.syncObject);
                RsSmaJoint_Time_EnableButton(true);
                this.fChanged_NTP = false;
                RsmainForm.TimerLabelShow(false);
                if (Proxy != null)
                {
                    Proxy.Abort();
                }
            }
        }

        /// <summary>
        /// Sends the date from dateTimePicker_date combined with the time from dateTimePicker_time
        /// as one TIME point. It uses the same lock, retry and credential handling as
        /// RsSmaJoint_NTP_SetData.
        /// </summary>
        public void RsSmaJoint_Time_SetData()
        {
            //OSの現在時刻
            DateTime dateTime_osNow =
                System.DateTime.Now;
            //秒を排除した日時
            DateTime excludeSec = new DateTime(
                dateTime_osNow.Year,
                dateTime_osNow.Month,
                dateTime_osNow.Day,
                dateTime_osNow.Hour,
                dateTime_osNow.Minute,
                0, DateTimeKind.Local);


            bool oldval;
            int Err_Counter = 0;
            bool Err_Digest = false;

            RsSmaJoint_Time_EnableButton(false);

            oldval = true;
            textBox_Message_Time.Text = "設定";

            try
            {
                System.Threading.Monitor.Enter(RsmainForm.syncObject);
                oldval = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                IEEE1888.transport transport;
                while (true)
                {
                    // Two slots; only slot 0 is filled.
                    IEEE1888.point[] Points = new IEEE1888.point[2];
                    {
                        Points[0] = new IEEE1888.point();
                        Points[0].value = new IEEE1888.value[2];
                        {
                            Points[0].value[0] = new IEEE1888.value();
                            Points[0].value[0].time = excludeSec;
                            Points[0].value[0].timeSpecified = true;
                            // Builds year-month-day, a 'T', then hour:minute:second. {0:d2} pads
                            // each part to at least two digits, so a month of 5 becomes "05" and
                            // an hour of 9 becomes "09". The year keeps all its digits.
                            string value = string.Format("{0:d2}", this.dateTimePicker_date.Value.Year) + "-" +
                                           string.Format("{0:d2}", this.dateTimePicker_date.Value.Month) + "-" +
                                           string.Format("{0:d2}", this.dateTimePicker_date.Value.Day) + "T" +
                                           string.Format("{0:d2}", dateTimePicker_time.Value.Hour) + ":" +
                                           string.Format("{0:d2}", dateTimePicker_time.Value.Minute) + ":" +
                                           string.Format("{0:d2}", dateTimePicker_time.Value.Second);
                            Points[0].value[0].Value = value;
                            Points[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/TIME";
                        }
                    }

                    transport = new IEEE1888.transport();
                    transport.body = new IEEE1888.body();
                    transport.body.pointSet = new IEEE1888.pointSet[1];
                    transport.body.pointSet[0] = new IEEE1888.pointSet();
                    transport.body.pointSet[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint";
                    transport.body.pointSet[0].point = Points;

                    // The retry paths match RsSmaJoint_NTP_SetData. A UriFormatException gets up
                    // to three attempts, a MessageSecurityException up to three password dialogs,
                    // and both share Err_Counter; other service errors return at once.
                    IEEE1888.FIAPServiceSoapClient Proxy = new IEEE1888.FIAPServiceSoapClient();
                    try
                    {
                        Proxy.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        if ((RsmainForm.DigestTime > DateTime.Now) || Err_Digest)
                        {
                            Proxy.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                            Proxy.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                            Proxy.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                            RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                            Err_Digest = false;
                        }
                        Proxy.data(ref transport);
                        break;
                    }
                    catch (UriFormatException ex)
                    {
                        Err_Counter++;
                        if (Err_Counter < 3)
                        {
                            continue;
                        }
                        this.textBox_Message_Time.Text = ex.Message;
                        this.textBox_Message_Time.Text = "SmaJointにアクセスできません";
                        return;
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        this.textBox_Message_Time.Text = ex.Message;
                        this.textBox_Message_Time.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (ProtocolException ex)
                    {
                        this.textBox_Message_Time.Text = ex.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        this.textBox_Message_Time.Text = "タイムアウトエラー";
                        return;
                    }
                    catch (System.ServiceModel.Security.MessageSecurityException ex)
                    {
                        Err_Counter++;
                        if (Err_Counter < 4)
                        {
                            //パスワードの入力などが行われていない場合
                            RsPasswordCheck InputForm = new RsPasswordCheck(this.RsmainForm);
                            InputForm.textBox_Time.Text = "0";
                            InputForm.ShowDialog();
                            if (RsmainForm.fRsSmaJointSetting)
                            {
                                // The span is in minutes, as in the NTP write. The credentials are
                                // stored on RsmainForm, so entering them here also serves the NTP
                                // exchanges until DigestTime passes.
                                RsmainForm.DigestSpan = new TimeSpan(0, 0, int.Parse(InputForm.textBox_Time.Text), 0);
                                RsmainForm.DigestUser = InputForm.textBox_User.Text;
                                RsmainForm.DigestPass = InputForm.textBox_Password1.Text;
                                RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                                Err_Digest = true;
                                continue;
                            }
                        }
                        this.textBox_Message_Time.Text = ex.Message;
                        this.textBox_Message_Time.Text = "パスワードを正しく入力してください";
                        return;
                    }
                    finally
                    {
                        Proxy.Abort();
                    }
                }
                //通信を行い、通信結果の処理を行う。
                if (transport != null)
                {
                    // Same success rule as the NTP write: only a header carrying an error counts
                    // as failure.
                    IEEE1888.header rcvhead = transport.header;
                    if (rcvhead != null)
                    {
                        string tmpstr1;
                        if (rcvhead.error != null)
                        {
                            tmpstr1 = rcvhead.error.Value;
                            textBox_Message_Time.Text = tmpstr1;
                            textBox_Message_Time.Text = "データがありません";
                            return;
                        }
                    }
                }
                textBox_Message_Time.Text = "設定完了";
            }
            catch (Exception ex)
            {
                textBox_Message_Time.Text = ex.Message;
            }
            finally
            {
                // Cleanup runs on every path, so fChanged_Time is cleared after failures too.
                System.Net.ServicePointManager.Expect100Continue = oldval;
                System.Threading.Monitor.Exit(RsmainForm.syncObject);

                RsSmaJoint_Time_EnableButton(true);
                fChanged_Time = false;
            }
        }

        /// <summary>
        /// Reads the device's TIME point with a paged storage query and puts the first value
        /// received into both pickers. Unlike the NTP read, it does not show RsMain's timer label.
        /// </summary>
        public void RsSmaJoint_Time_GetData()
        {
            int i, j;
            bool oldval;
            bool fCompleted = false;
            int Err_Counter = 0;
            IEEE1888.FIAPServiceSoapClient Proxy = null;

            string[] PointAttr;

            RsSmaJoint_Time_EnableButton(false);

            oldval = true;

            textBox_Message_Time.Text = "取得";
            try
            {
                System.Threading.Monitor.Enter(RsmainForm.syncObject);
                oldval = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                IEEE1888.query query = new IEEE1888.query();
                {
                    query.id = Guid.NewGuid().ToString();

                    query.type = IEEE1888.queryType.storage;

                    // A single key, so the reply is expected to hold one value.
                    query.key = new IEEE1888.key[1];
                    query.key[0] = new IEEE1888.key();
                    query.key[0].attrName = IEEE1888.attrNameType.time;
                    query.key[0].id = @"http://telterix.com/SmartMultiTap/SmaJoint/system/TIME";
                }

                //network通信
                Proxy = new IEEE1888.FIAPServiceSoapClient();
                while (true)
                {
                    try
                    {
                        Proxy.Endpoint.Address = new System.ServiceModel.EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        break;
                    }
                    catch (UriFormatException ex)
                    {
                        Err_Counter++;
                        if (Err_Counter < 3)
                        {
                            continue;
                        }
                        this.textBox_Message_Time.Text = ex.Message;
                        this.textBox_Message_Time.Text = "SmaJointにアクセスできません";
                        return;
                    }
                }
                // The cached credentials go on the client as in the set methods while
                // RsmainForm.DigestTime lies ahead.
                if (RsmainForm.DigestTime > DateTime.Now)
                {
                    Proxy.ClientCredentials.HttpDigest.ClientCredential.UserName = RsmainForm.DigestUser;
                    Proxy.ClientCredentials.HttpDigest.ClientCredential.Password = RsmainForm.DigestPass;
                    Proxy.ClientCredentials.HttpDigest.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                    RsmainForm.DigestTime = DateTime.Now + RsmainForm.DigestSpan;
                }
                // Because of j, only the first value received is applied; every later value falls
                // to default.
                j = 0;
                fCompleted = false;
                while (!fCompleted)
                {
                    IEEE1888.transport transport = new IEEE1888.transport();
                    {
                        transport.header = new IEEE1888.header();
                        transport.header.query = query;
                    }
                    try
                    {
                        Proxy.query(ref transport);
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        this.textBox_Message_Time.Text = ex.Message;
                        this.textBox_Message_Time.Text = "IPアドレスが異なります";
                        return;
                    }
                    catch (ProtocolException ex)
                    {
                        this.textBox_Message_Time.Text = ex.Message;
                        return;
                    }
                    catch (TimeoutException)
                    {
                        this.textBox_Message_Time.Text = "タイムアウトエラー";
                        return;
                    }
                    //通信を行い、通信結果の処理を行う。
                    if (transport != null)
                    {
                        IEEE1888.header rcvhead = transport.header;
                        IEEE1888.body rcvbody = transport.body;
                        if (rcvhead != null)
                        {
                            string tmpstr;
                            if (rcvhead.OK != null)
                            {
                                query = rcvhead.query;
                                tmpstr = query.cursor;
                                if (tmpstr == null)
                                {

                                    fCompleted = true;
                                }
                            }
                            if (rcvhead.error != null)
                            {
                                tmpstr = rcvhead.error.Value;
                                textBox_Message_Time.Text = tmpstr;
                                textBox_Message_Time.Text = "データがありません";
                                return;
                            }
                        }
                        if (rcvbody != null)
                        {
                            IEEE1888.pointSet[] PointSets = rcvbody.pointSet;
                            IEEE1888.point[] Points = rcvbody.point;
                            for (i = 0; (PointSets != null) && (i < PointSets.Length); i++)
                            {
                            }
                            for (i = 0; (Points != null) && (i < Points.Length); i++)
                            {
                                IEEE1888.value[] Values = Points[i].value;
                                for (int k = 0; (Values != null) && (k < Values.Length); k++)
                                {
                                    DateTime tmpTime = Values[k].time;
                                    PointAttr = new string[2];
                                    PointAttr[0] = tmpTime.ToString("HH:mm:ss");
                                    PointAttr[1] = Values[k].Value;
                                    switch (j)
                                    {
                                        case 0:
                                            // Every 'T' in the text becomes a space before
                                            // DateTime.Parse, which uses the current culture. A
                                            // null value, or text that does not parse, throws and
                                            // ends in the outer catch with the pickers unchanged.
                                            string line = PointAttr[1].Replace('T', ' ');
                                            DateTime date = DateTime.Parse(line);
                                            // The pickers are set directly: Mono's DateTimePicker
                                            // parses Text only in its display format. This
                                            // fires RsSmaJoint_Time_Changed, and the finally block
                                            // clears the flag afterwards.
                                            dateTimePicker_date.Value = date;
                                            dateTimePicker_time.Value = date;
                                            break;
                                        default:
                                            break;
                                    }
                                    j++;
                                }
                            }
                        }
                    }
                }
                textBox_Message_Time.Text = "取得完了";
            }

            catch (Exception ex)
            {
                textBox_Message_Time.Text = ex.Message;
            }
            finally
            {
                System.Net.ServicePointManager.Expect100Continue = oldval;
                System.Threading.Monitor.Exit(RsmainForm.syncObject);
                RsSmaJoint_Time_EnableButton(true);
                // Cleared after the pickers have fired RsSmaJoint_Time_Changed, so a read leaves
                // no pending change.
                fChanged_Time = false;
                if (Proxy != null)
                {
                    Proxy.Abort();
                }
            }
        }

        /// <summary>
        /// Fills both lists, reads the device's NTP settings and clock, then attaches the tooltips.
        /// Both reads run on the UI thread during Load and block the form until each finishes or
        /// fails.
        /// </summary>
        private void RsSmaJoint_Time_Load(object sender, EventArgs e)
        {
            // The item order fixes the values sent: Config index 0 is ON and index 1 is OFF, and
            // the Timezone index goes to the device as a number. Adding items leaves SelectedIndex
            // unchanged, so no change flag is set here.
            comboBox_Config.Items.Add("ON");
            comboBox_Config.Items.Add("OFF");
            comboBox_Timezone.Items.Add("(UTC-12:00) 国際日付変更線 西側");
            comboBox_Timezone.Items.Add("(UTC-11:00) サモア");
            comboBox_Timezone.Items.Add("(UTC-10:00) ハワイ");
            comboBox_Timezone.Items.Add("(UTC-09:00) アラスカ");
            comboBox_Timezone.Items.Add("(UTC-08:00) バハカリフォルニア");
            comboBox_Timezone.Items.Add("(UTC-08:00) 太平洋標準時 (米国およびカナダ)");
            comboBox_Timezone.Items.Add("(UTC-07:00) チワワ、ラパス、マサトラン");
            comboBox_Timezone.Items.Add("(UTC-07:00) アリゾナ");
            comboBox_Timezone.Items.Add("(UTC-07:00) 山地標準時 (米国およびカナダ)");
            comboBox_Timezone.Items.Add("(UTC-06:00) グアダラハラ、メキシコシティ、モンテレー");
            comboBox_Timezone.Items.Add("(UTC-06:00) サスカチュワン");
            comboBox_Timezone.Items.Add("(UTC-06:00) 中央アメリカ");
            comboBox_Timezone.Items.Add("(UTC-06:00) 中部標準時 (米国およびカナダ)");
            comboBox_Timezone.Items.Add("(UTC-05:00) インディアナ東部");
            comboBox_Timezone.Items.Add("(UTC-05:00) ボゴタ、リマ、キト");
            comboBox_Timezone.Items.Add("(UTC-05:00) 東部標準時 (米国およびカナダ)");
            comboBox_Timezone.Items.Add("(UTC-04:30) カラカス");
            comboBox_Timezone.Items.Add("(UTC-04:00) アスンシオン");
            comboBox_Timezone.Items.Add("(UTC-04:00) クイアバ");
            comboBox_Timezone.Items.Add("(UTC-04:00) サンティアゴ");
            comboBox_Timezone.Items.Add("(UTC-04:00) ジョージタウン、ラパス、マナウス、サンフアン");
            comboBox_Timezone.Items.Add("(UTC-04:00) 大西洋標準時 (カナダ)");
            comboBox_Timezone.Items.Add("(UTC-03:30) ニューファンドランド");
            comboBox_Timezone.Items.Add("(UTC-03:00) カイエンヌ、フォルタレザ");
            comboBox_Timezone.Items.Add("(UTC-03:00) グリーンランド");
            comboBox_Timezone.Items.Add("(UTC-03:00) ブエノスアイレス");
            comboBox_Timezone.Items.Add("(UTC-03:00) ブラジリア");
            comboBox_Timezone.Items.Add("(UTC-03:00) モンテビデオ");
            comboBox_Timezone.Items.Add("(UTC-02:00) 中央大西洋");
            comboBox_Timezone.Items.Add("(UTC-02:00) アゾレス諸島");
            comboBox_Timezone.Items.Add("(UTC-01:00) カーボベルデ諸島");
            comboBox_Timezone.Items.Add("(UTC) カサブランカ");
            comboBox_Timezone.Items.Add("(UTC) ダブリン、エジンバラ、リスボン、ロンドン");
            comboBox_Timezone.Items.Add("(UTC) モンロビア、レイキャビク");
            comboBox_Timezone.Items.Add("(UTC) 協定世界時");            
            comboBox_Timezone.Items.Add("(UTC+01:00) アムステルダム、ベルリン、ベルン、ローマ、ストックホルム");
            comboBox_Timezone.Items.Add("(UTC+01:00) ウィントフック");
            comboBox_Timezone.Items.Add("(UTC+01:00) サラエボ、スコピエ、ワルシャワ、ザグレブ");
            comboBox_Timezone.Items.Add("(UTC+01:00) ブリュッセル、コペンハーゲン、マドリード、パリ");
            comboBox_Timezone.Items.Add("(UTC+01:00) ベオグラード、ブラチスラバ、ブダペスト、リュブリャナ、プラハ");
            comboBox_Timezone.Items.Add("(UTC+01:00) 西中央アフリカ");
            comboBox_Timezone.Items.Add("(UTC+02:00) アテネ、ブカレスト");
            comboBox_Timezone.Items.Add("(UTC+02:00) アンマン");
            comboBox_Timezone.Items.Add("(UTC+02:00) イスタンブール");
            comboBox_Timezone.Items.Add("(UTC+02:00) エルサレム");
            comboBox_Timezone.Items.Add("(UTC+02:00) カイロ");
            comboBox_Timezone.Items.Add("(UTC+02:00) ハラーレ、プレトリア");
            comboBox_Timezone.Items.Add("(UTC+02:00) ヘルシンキ、キエフ、リガ、ソフィア、タリン、ビリニュス");
            comboBox_Timezone.Items.Add("(UTC+02:00) エルサレム");
            comboBox_Timezone.Items.Add("(UTC+02:00) ミンスク");
            comboBox_Timezone.Items.Add("(UTC+02:00) ウィントフック");
            comboBox_Timezone.Items.Add("(UTC+03:00) バグダッド");
            comboBox_Timezone.Items.Add("(UTC+03:00) クウェート、リヤド");
            comboBox_Timezone.Items.Add("(UTC+03:00) モスクワ、サンクト ペテルスブルグ、ボルゴグラード");
            comboBox_Timezone.Items.Add("(UTC+03:00) ナイロビ");
            comboBox_Timezone.Items.Add("(UTC+03:00) トビリシ");
            comboBox_Timezone.Items.Add("(UTC+03:30) テヘラン");
            comboBox_Timezone.Items.Add("(UTC+04:00) アブダビ、マスカット");
            comboBox_Timezone.Items.Add("(UTC+04:00) バク");
            comboBox_Timezone.Items.Add("(UTC+04:00) ポートルイス");
            comboBox_Timezone.Items.Add("(UTC+04:00) エレバン");
            comboBox_Timezone.Items.Add("(UTC+04:30) カブール");
            comboBox_Timezone.Items.Add("(UTC+05:00) エカテリンバーグ");
            comboBox_Timezone.Items.Add("(UTC+05:00) イスラマバード、カラチ");
            comboBox_Timezone.Items.Add("(UTC+05:00) タシケント");
            comboBox_Timezone.Items.Add("(UTC+05:30) チェンナイ、コルカタ、ムンバイ、ニューデリー");
            comboBox_Timezone.Items.Add("(UTC+05:30) スリジャヤワルダナプラコッテ");
            comboBox_Timezone.Items.Add("(UTC+05:45) カトマンズ");
            comboBox_Timezone.Items.Add("(UTC+06:00) アルマティ、ノボシビルスク");
            comboBox_Timezone.Items.Add("(UTC+06:00) アスタナ、ダッカ");
            comboBox_Timezone.Items.Add("(UTC+06:30) ヤンゴン (ラングーン)");
            comboBox_Timezone.Items.Add("(UTC+07:00) バンコク、ハノイ、ジャカルタ");
            comboBox_Timezone.Items.Add("(UTC+07:00) クラスノヤルスク");
            comboBox_Timezone.Items.Add("(UTC+08:00) 北京、重慶、香港、ウルムチ");
            comboBox_Timezone.Items.Add("(UTC+08:00) イルクーツク、ウランバートル");
            comboBox_Timezone.Items.Add("(UTC+08:00) クアラルンプール、シンガポール");
            comboBox_Timezone.Items.Add("(UTC+08:00) パース");
            comboBox_Timezone.Items.Add("(UTC+08:00) 台北");
            comboBox_Timezone.Items.Add("(UTC+09:00) 大阪、札幌、東京");
            comboBox_Timezone.Items.Add("(UTC+09:00) ソウル");
            comboBox_Timezone.Items.Add("(UTC+09:00) ヤクーツク");
            comboBox_Timezone.Items.Add("(UTC+09:30) アデレード");
            comboBox_Timezone.Items.Add("(UTC+09:30) ダーウィン");
            comboBox_Timezone.Items.Add("(UTC+10:00) ブリスベン");
            comboBox_Timezone.Items.Add("(UTC+10:00) キャンベラ、メルボルン、シドニー");
            comboBox_Timezone.Items.Add("(UTC+10:00) グアム、ポートモレスビー");
            comboBox_Timezone.Items.Add("(UTC+10:00) ホバート");
            comboBox_Timezone.Items.Add("(UTC+10:00) ウラジオストク");
            comboBox_Timezone.Items.Add("(UTC+11:00) マガダン、ソロモン諸島、ニューカレドニア");
            comboBox_Timezone.Items.Add("(UTC+12:00) オークランド、ウェリントン");
            comboBox_Timezone.Items.Add("(UTC+12:00) フィジー、マーシャル諸島");
            comboBox_Timezone.Items.Add("(UTC+12:00) ペトロパブロフスク-カムチャツキー");
            comboBox_Timezone.Items.Add("(UTC+13:00) ヌクアロファ");
            // NTP is read before the time, and each read takes and releases the lock itself. A
            // failure is shown in that section's message box and does not stop Load.
            RsSmaJoint_NTP_GetData();
            RsSmaJoint_Time_GetData();

            // The tooltips are attached after both reads, so a failed read does not prevent them.
            RsSmaJoint_Time_SetToolTip(dateTimePicker_date, "SmaJoint内部日付");
            RsSmaJoint_Time_SetToolTip(dateTimePicker_time, "SmaJoint内部時刻");
            RsSmaJoint_Time_SetToolTip(button_Get_OSTime, "OSから現在時刻を取得します");
            RsSmaJoint_Time_SetToolTip(button_Get_Time, "SmaJoint時間状態を取得します");
            RsSmaJoint_Time_SetToolTip(button_Set_Time, "SmaJoint時間状態を設定します");
            RsSmaJoint_Time_SetToolTip(comboBox_Config, "NTP 使用状態");
            RsSmaJoint_Time_SetToolTip(textBox_NTPServer, "サーバーアドレス");
            RsSmaJoint_Time_SetToolTip(comboBox_Timezone, "タイムゾーン");
            RsSmaJoint_Time_SetToolTip(button_Get_NTP, "NTP状態を取得します");
            RsSmaJoint_Time_SetToolTip(button_Set_NTP, "NTP状態を変更します");
        }

        /// <summary>
        /// Asks only when a change flag is set. Answering No cancels the close; answering Yes lets
        /// the form close without sending anything.
        /// </summary>
        private void RsSmaJoint_Time_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.fChanged_NTP || this.fChanged_Time)
            {
                DialogResult result = MessageBox.Show("変更項目があります。\n設定せずに終了しますか？", "SmaJoint 時刻設定", MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Each button handler runs its exchange directly on the UI thread.
        /// </summary>
        private void button_Set_NTP_Click(object sender, EventArgs e)
        {
            RsSmaJoint_NTP_SetData();
        }

        private void button_Get_NTP_Click(object sender, EventArgs e)
        {
            RsSmaJoint_NTP_GetData();
        }

        private void button_Set_Time_Click(object sender, EventArgs e)
        {
            RsSmaJoint_Time_SetData();
        }

        private void button_Get_Time_Click(object sender, EventArgs e)
        {
            RsSmaJoint_Time_GetData();
        }

        /// <summary>
        /// Copies the PC's local time into both pickers. fChanged_Time is also set directly,
        /// because assigning a value equal to the current one does not fire ValueChanged.
        /// </summary>
        private void button_Get_OSTime_Click(object sender, EventArgs e)
        {
            DateTime today = DateTime.Now;
            fChanged_Time = true;
            // Set directly, as in GetData (Mono's DateTimePicker parses Text only in its display format).
            dateTimePicker_date.Value = today;
            dateTimePicker_time.Value = today;
        }

        /// <summary>
        /// Wired to SelectedIndexChanged on comboBox_Config and comboBox_Timezone and to
        /// TextChanged on textBox_NTPServer. It also fires when a read fills those controls.
        /// </summary>
        private void RsSmaJoint_NTP_Changed(object sender, EventArgs e)
        {
            fChanged_NTP = true;
        }

        /// <summary>
        /// Wired to ValueChanged on both pickers, so it fires for user edits, reads and the OS-time
        /// button alike.
        /// </summary>
        private void RsSmaJoint_Time_Changed(object sender, EventArgs e)
        {
            fChanged_Time = true;
        }
    }
}
