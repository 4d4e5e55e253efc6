/*
 * Exports stored readings of the 32 outlets (4 taps of 8) for a chosen time range and measurement
 * to a CSV file, one column per outlet. RsSave_SaveData asks for a file, then for each outlet
 * builds a FIAP storage query, pages through the replies by cursor, and widens the CSV by copying
 * it aside, reading the copy back line by line and rewriting each line with the outlet's cell
 * appended. Addresses, outlet names, correction lists and a lock object all come from the parent
 * RsMain form, and the lock is held for the whole export so the parent's own traffic pauses. The
 * chosen measurement is kept per SmaJointName in the current user's registry as RsGraphItem codes
 * 1, 2, 4 and 8, written by the radio button handlers and read back by RsSave_GetData when the
 * form loads.
 */
using System;
using System.Data;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Net.Mime;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.IO;
using System.Text;

using SmartMultiTap.IEEE1888;


namespace SmartMultiTap
{
    public partial class RsSave : Form
    {
        /// <summary>
        /// Supplies the endpoint and prefix addresses, the interval, the outlet names, the stop and
        /// over correction lists and the lock object used during an export.
        /// </summary>
        RsMain RsmainForm;              // 親フォーム
        //
        private const int TapCountMax = 4;
        /// <summary>
        /// Taps run 0 to 3 and outlets 1 to 8 in the loops, so an outlet's flat slot is
        /// ConcentCountMax * k + i - 1, from 0 for tap 0 outlet 1 up to 31 for tap 3 outlet 8.
        /// </summary>
        private const int ConcentCountMax = 8;
        /// <summary>
        /// Must be set before the form loads, since RsSave_Load reads the registry subkey named
        /// after it and each export looks up its addresses with it.
        /// </summary>
        public string SmaJointName;             // SmaJointの名称
        /// <summary>
        /// These three are filled from the parent at the start of each export and decide where
        /// queries go and how point ids are prefixed.
        /// </summary>
        private string MySmaJointAdrs;          // SmaJointのアドレス
        private string MyStorageAdrs;           // Adrs間でコピーしそこねている
        private string MyPrefixAdrs;            // Adrs間でコピーしそこねている
        /// <summary>
        /// Minutes per expected CSV row; the export divides the range length by it to know how many
        /// rows each column should reach.
        /// </summary>
        public uint MyInterval;
        /// <summary>
        /// False sends queries to the SmaJoint endpoint with point ids under a fixed URI base; true
        /// sends them to the storage endpoint with ids under MyPrefixAdrs.
        /// </summary>
        public bool fStorage;    // 選択されたのがStorageかどうか
        /// <summary>
        /// Filled during each export from the parent's four name arrays and used in the column
        /// headers.
        /// </summary>
        string[] MyName = new string[TapCountMax * ConcentCountMax];    // 配列


        /// <summary>
        /// Keeps the parent so later calls can reach it; the addresses and interval set here are
        /// replaced at each export.
        /// </summary>
        public RsSave(RsMain Parent)
        {
            RsmainForm = Parent;
            MySmaJointAdrs = "";
            MyStorageAdrs = "";
            MyPrefixAdrs = "";
            MyInterval = 1;
            fStorage = false;                // 親として受け取ったSmaJointでスタートする
            InitializeComponent();
        }


        /* 名称 : RsSave_SetToolTip()
         * 書式 :  void RsSave_SetToolTip( ContorolID, ToolTipMessage )
         * 引数 :  Control ContorolID   (I) コントロールのID
         *         string ToolTipMessage(I) ツールチップに表示するメッセージ
         * 機能 : コントロールのツールチップを登録する
         * 備考 : なし
         */
        public void RsSave_SetToolTip(Control ControlID, string Message)
        {
            // A new ToolTip object is made for every call, each titled with the form's caption.
            ToolTip tooltip = new ToolTip();

            tooltip.IsBalloon = true;
            tooltip.ToolTipTitle = this.Text;
            tooltip.ToolTipIcon = ToolTipIcon.Info;
            tooltip.SetToolTip(ControlID, Message);

        }

        /* 名称 : RsSave_EnableButton()
         * 書式 :  void RsSave_EnableButton( fEnable )
         * 引数 :  bool fEnable (I) trueなら、ボタンをEnableにし、falseならDisableにする
         * 機能 :  指定に従い、ボタンのEnable,Disableを指定する
         * 備考 :  なし
         */
        public void RsSave_EnableButton(bool fEnable)
        {
            // Turned off while an export runs so it can't be started twice, and turned back on
            // when the export ends.
            button_Save.Enabled = fEnable;

        }
        /* 名称 : RsSave_SaveData()
         * 書式 : void RsSave_SaveData()
         * 引数 : なし
         * 機能 : 指定のデータでデータを取得し、CSV保存する
         * 備考 : なし
         */
        public void RsSave_SaveData()
        {
            // Runs on the UI thread from the save button and blocks it until every outlet is
            // written, with textBox_Save showing progress and the final message.
            // BkExpect100Continue starts as true so the finally block has a value to write back
            // even if the try ends before the real setting has been saved.
            bool     BkExpect100Continue;   // WEBサービスの規定値バックアップ
            bool     fReadDataAvailable;
            //
            int   i;
            int   k, j;                     // カウンタ
            // Counts the rows written for the current outlet's column; it starts at 2 and the
            // padding loop adds blank rows until it reaches the expected count.
            int   w;    // 書き込み行数（コンセント数*4+タイムスタンプ）
            String   s;

            // data1 and data2 carry the previous reading from one value to the next for the power
            // option; data3 is a reading after corrections and data4 the rise between two
            // readings.
            uint   data1;                   // データを一時格納用
            double   data2;                   // データを一時格納用
            uint   data3;                   // データを一時格納用
            double   data4;                   // データを一時格納用
            DateTime OldTime;
            DateTime StartTime;             // 保存開始日時
            DateTime EndTime;               // 保存終了日時
            TimeSpan ts;                    // 保存期間

            DateTime now;
            // Counts failed endpoint address attempts; it is not reset between outlets, so the
            // limit of three applies to the whole export.
            int count = 0;


            BkExpect100Continue = true;

            // The label stays visible while the export runs and is hidden in the finally block.
            RsmainForm.TimerLabelShow(true);      // タイマーのラベルを表示する

            textBox_Save.Text = "";    // 前回の表示をクリアしておく

            // The default name is the current year, month, day, hour and minute padded to 4, 2, 2,
            // 2 and 2 digits, so 9:05 on the fifth of March gives a name ending in 03050905.csv.
            now = DateTime.Now;
            //// CSVのデフォルトパス
            string path = System.Environment.CurrentDirectory;
            string slash = "\\";
            string InitFileName = "{0:d4}{1:d2}{2:d2}{3:d2}{4:d2}.csv";
            string value;
            string fileName = path + slash + string.Format(InitFileName,
                            now.Year, now.Month, now.Day, now.Hour, now.Minute);

            //// 保存ダイアログ
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = fileName;    // 初期設定のファイル名
            sfd.InitialDirectory = Environment.CurrentDirectory;    // 初期設定のフォルダ指定
            sfd.Filter = "CSVファイル(*.csv)|*.csv";   // フィルタ
            sfd.FilterIndex = 1;         // 「CSVファイル」を選択した状態にする
            sfd.Title = "保存先のファイルを選択してください";     // タイトル
            sfd.RestoreDirectory = true; // ダイアログが閉じる前にカレントディレクトリを復元する
            sfd.OverwritePrompt = true;  // 存在するファイルを指定時の警告表示する
            sfd.CheckPathExists = true;  // 存在しないパス指定時に、警告を表示する

            // Cancelling returns before any file is touched or the lock is taken.
            if (sfd.ShowDialog() != DialogResult.OK)
            {     // ダイアログを開き、OKボタン押下以外は処理を取り消し
                return;
            }
            fileName = sfd.FileName;                    // 選択したパスをgetする

            //// CSV書き込みの準備
            string newFileName;     // 編集しているのを隠すようの新ファイル名
            // A relative name, so the working copy lands in the current directory, which
            // RestoreDirectory keeps unchanged after the dialog closes.
            newFileName = string.Format("dummy.csv");
            // Clears a copy left by an earlier run, since File.Copy below does not overwrite an
            // existing file; deleting a file that isn't there is not an error.
            File.Delete(newFileName);    // ゴミをなくす

            StreamReader sr = null;
            // Creates or truncates the chosen file, so the first outlet's copy has no lines and
            // every ReadLine on it returns null, which concatenates as empty text.
            FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("utf-8"));
            // Closed at once so File.Copy can read the file when the first outlet's data arrives.
            sw.Close();               // 確認後に必定で開きなおすため
            RsSave_EnableButton(false);   // 処理中であることを示すためボタンを複数回押せなくする
            try                           // 中断してから再スタートするためtryをここから
            {
                //// 接続先のデータ確認

                //   ＋ Storage.txtがないときはSmaJointからのDLを試みる
                MySmaJointAdrs = RsmainForm.RsEndPointAdrs(SmaJointName);
                // Both the SmaJoint and storage addresses are read whatever fStorage says; only
                // one of them is used below.
                MyStorageAdrs = RsmainForm.RsGetStorageAdrs(SmaJointName);   // OnOff関係なくMyStorageを見に行く

                MyPrefixAdrs = RsmainForm.RsGetPrefixAdrs(SmaJointName);
                // The lock taken next is held across all outlets until the finally block releases
                // it.
                MyInterval = RsmainForm.RsGetInterval(SmaJointName);

                //// 送受信しているものをとめる
                Monitor.Enter(RsmainForm.syncObject);


                //FIAPのクエリの作成を行います
                BkExpect100Continue = ServicePointManager.Expect100Continue;
                // Stops the client from waiting for a 100 Continue reply before sending each
                // request body; the saved value is put back in finally.
                ServicePointManager.Expect100Continue = false;

                //// 保存期間（秒は切り捨て）
                EndTime = DateTime.Parse(DatePicker.Value.Year + "-" + DatePicker.Value.Month + "-" + DatePicker.Value.Day
                                + " " + TimePicker.Value.Hour + ":" + TimePicker.Value.Minute + ":00");
                // The end and start take the date from one picker and the hour and minute from the
                // other, with seconds set to zero, so 10:00 to 11:00 on the same day gives ts of
                // 60 minutes.
                StartTime = DateTime.Parse(DatePickerAgo.Value.Year + "-" + DatePickerAgo.Value.Month + "-" + DatePickerAgo.Value.Day
                                + " " + TimePickerAgo.Value.Hour + ":" + TimePickerAgo.Value.Minute + ":00");
                ts = EndTime - StartTime;

                //クエリを作成

                query query = new query();
                //クエリの型を指定しています。
                query.type = queryType.storage;
                //// 取得するデータの絞込み
                //取得データにフィルターを指定します key要素の数分指定ができます
                query.key = new key[32];

                // Each of the 32 outlets gets its own query, its own service call and one CSV
                // column, tap by tap and outlet by outlet.
                for (k = 0; k < TapCountMax; k++)
                {
                    for (i = 1; i <= ConcentCountMax; i++)
                    {
                        //queryのIDを指定します
                        query.id = Guid.NewGuid().ToString();

                        // Chooses the parent's name array for this tap; i is 1-based, so the array
                        // is read at i - 1.
                        if (0 == k) MyName[ConcentCountMax * k + i - 1] = RsmainForm.MainConcentName0[i - 1];
                        else if (1 == k) MyName[ConcentCountMax * k + i - 1] = RsmainForm.MainConcentName1[i - 1];
                        else if (2 == k) MyName[ConcentCountMax * k + i - 1] = RsmainForm.MainConcentName2[i - 1];
                        else if (3 == k) MyName[ConcentCountMax * k + i - 1] = RsmainForm.MainConcentName3[i - 1];

                        ////ノード表示
                        textBox_Save.Text = MyName[ConcentCountMax * k + i - 1] + "保存中";
                        // Refresh repaints at once because the UI thread stays busy inside this
                        // loop.
                        textBox_Save.Refresh();

                        //// queryにkeyを指定し取得する条件を設定する
                        j = 0;
                        // Resets the previous-reading state so the power option starts each outlet
                        // with no baseline.
                        data1 = 0;
                        data2 = 0;
                        OldTime = DateTime.Now;

                        //keyの要素数だけkey[j]=new key;を繰り返し指定することで指定要素数だけ条件を指定できる
                        //データを手繰り寄せるときの条件を寄せます。
                        //attrName...要素名というかkey要素。必ず時刻条件は必要
                        //gteq...以上 年月日＋時間
                        //lteq...以下 年月日＋時間
                        //id...取得する要素の名前をPOST
                        if (radioButton_CURRENT.Checked)
                        {
                            // The four radio buttons sit on the form as one group, so normally a
                            // single block below runs and only key[0] is filled.
                            query.key[j] = new key();
                            query.key[j].attrName = attrNameType.time;
                            // The bounds end up in the form yyyy-MM-ddTHH:mm:ss followed by the
                            // offset text written as is, with the space turned into T; the first
                            // two assignments are replaced by the last two.
                            query.key[j].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            value = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = value.Replace(' ', 'T');
                            value = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].gteq = value.Replace(' ', 'T');
                            if ( fStorage == false)
                            {                                 // 両タップ, SmaJoint時
                                // The tap number is 0-based and the outlet 1-based in the id, so
                                // the fifth outlet of the third tap is Tap/2/Outlet/5.
                                query.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + k + "/Outlet/" + i + "/CURRENT";
                            }
                            else                              // Storage時
                            {
                                // MyPrefixAdrs is joined directly to Tap/ with no separator added
                                // between them.
                                query.key[j].id = MyPrefixAdrs + "Tap/" + k + "/Outlet/" + i + "/CURRENT";
                            }
                            j++;
                        }

                        if (radioButton_VOLTE.Checked)
                        {
                            query.key[j] = new key();
                            query.key[j].attrName = attrNameType.time;
                            query.key[j].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            value = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = value.Replace(' ', 'T');
                            value = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].gteq = value.Replace(' ', 'T');
                            if ( fStorage == false)
                            {                                 // 両タップ, SmaJoint時
                                query.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + k + "/Outlet/" + i + "/VOLTE";
                            }
                            else                              // Storage時
                            {
                                query.key[j].id = MyPrefixAdrs + "Tap/" + k + "/Outlet/" + i + "/VOLTE";
                            }
                            j++;
                        }

                        if (radioButton_POWER.Checked)
                        {
                            query.key[j] = new key();
                            query.key[j].attrName = attrNameType.time;
                            query.key[j].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            value = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = value.Replace(' ', 'T');
                            value = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].gteq = value.Replace(' ', 'T');
                            if ( fStorage == false)
                            {                                 // 両タップ, SmaJoint時
                                query.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + k + "/Outlet/" + i + "/POWER";
                            }
                            else                              // Storage時
                            {
                                query.key[j].id = MyPrefixAdrs + "Tap/" + k + "/Outlet/" + i + "/POWER";
                            }
                            j++;
                        }

                        if (radioButton_WATT.Checked)
                        {
                            query.key[j] = new key();
                            query.key[j].attrName = attrNameType.time;
                            query.key[j].gteq = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            value = EndTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].lteq = value.Replace(' ', 'T');
                            value = StartTime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            query.key[j].gteq = value.Replace(' ', 'T');
                            if (fStorage == false)
                            {                                 // 両タップ, SmaJoint時
                                // The power option asks for the same POWER point as total energy;
                                // the per-hour figure is worked out below from successive
                                // readings.
                                query.key[j].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + k + "/Outlet/" + i + "/POWER";
                            }
                            else                              // Storage時
                            {
                                query.key[j].id = MyPrefixAdrs + "Tap/" + k + "/Outlet/" + i + "/POWER";
                            }
                            j++;
                        }

                        //WCFのCLIENTクラスを使用して、WEBサービスにアクセスするためのオブジェクトをインスタンス化します。
                        FIAPServiceSoapClient fiap = new FIAPServiceSoapClient();

                        //WEBサービスのURIを指定します。
                        while (true)
                        {
                            try
                            {
                                if (fStorage == false)
                                {
                                    // EndpointAddress throws UriFormatException on a malformed
                                    // address; the same address is tried again up to three
                                    // attempts in all, after which a message is shown and the
                                    // method returns through the finally block.
                                    fiap.Endpoint.Address = new EndpointAddress(MySmaJointAdrs);//Storage対応
                                }
                                else
                                {
                                    fiap.Endpoint.Address = new EndpointAddress(MyStorageAdrs);
                                }
                                break;
                            }
                            catch (System.UriFormatException ex)
                            {
                                count++;
                                if(count<3) continue;
                                textBox_Save.Text = ex.Message;
                                textBox_Save.Text ="SmaJointにアクセスできません";
                                return;
                            }
                        }
                        // A null reader means this outlet's header cell has not been written yet.
                        sr = null;
                        w = 2;      // 後で ServiceException に飛ばしたとき、説明欄を区別するため。回したとき気付いたら上がってしまう
                        fReadDataAvailable = false;
                        // Pages through the reply: while the server's echoed query carries a
                        // cursor, that query is sent again and the next page is appended to the
                        // same column.
                        while (fReadDataAvailable == false)
                        {
                            // A fresh transport per request; the service call replaces it through
                            // the ref parameter.
                            transport response = new transport();                       // WSDLに依存 FIAPでそうなるだけ
                            response.header = new header();                             // WSDLに依存 FIAPでそうなるだけ
                            response.header.query = query;
                            try
                            {
                                fiap.query(ref response);//クエリを指定して、WEBサービスに接続し、データを取得します。
                            }
                            catch (System.ServiceModel.EndpointNotFoundException ex)      // 例外処理の直案
                            {
                                // An unreachable endpoint ends the whole export; the finally block
                                // closes the files, puts back the CSV from an open copy and
                                // releases the lock.
                                textBox_Save.Text = ex.Message;
                                if (fStorage == false)
                                {
                                    textBox_Save.Text = "IPアドレスが異なります";
                                }
                                else
                                {
                                    textBox_Save.Text = "Storage IPアドレスが異なります";
                                }
                                return;
                            }
                            catch (System.ServiceModel.ProtocolException ex)
                            {
                                // Protocol and timeout failures also end the export, showing the
                                // exception text.
                                textBox_Save.Text = ex.Message;
                                return;
                            }

                            catch (System.TimeoutException ex)
                            {
                                textBox_Save.Text = ex.Message;
                                return;
                            }
                            //// ここから受信したデータの処理
                            if (response != null)
                            {
                                header theader = response.header;

                                body body = response.body;
                                if (theader != null)
                                {
                                    if (theader.OK != null)
                                    {   //// 正常応答
                                        // Takes the server's echoed query, which holds the cursor
                                        // to send with the next request.
                                        query = theader.query;
                                        string cursor = query.cursor;
                                        if (cursor == null)  // 全データ受信
                                        {
                                            fReadDataAvailable = true;
                                        }
                                    }
                                    // An error reply stops paging for this outlet, and setting i
                                    // to ConcentCountMax makes the outlet loop end after it, so
                                    // the rest of this tap is skipped and the next tap starts. The
                                    // break comes before the header step, so an error on the first
                                    // page adds no column.
                                    if (theader.error != null)
                                    {   //// 異常応答
                                        fReadDataAvailable = true;   // エラーデータ受信時はこれ以上受信できない
                                        i = ConcentCountMax;                   // エラーデータならこのタップの残りのコンセントを飛ばす
                                        break;
                                    }
                                }
                                if (sr == null)
                                {   //// １行目に保存項目名を記入
                                    // Moves the CSV aside: the copy is read back line by line
                                    // while the CSV is recreated empty and rewritten with this
                                    // outlet's cells appended.
                                    File.Copy(fileName, newFileName);   // しつこく確認をとるため、コピーしたファイルを参照、編集してから保存する
                                    File.Delete(fileName);
                                    // The true argument lets the reader pick its encoding from a
                                    // byte order mark.
                                    sr = new StreamReader(newFileName, true);
                                    fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                                    sw = new StreamWriter(fs, Encoding.GetEncoding("utf-8"));
                                    if (i == 1)
                                    {
                                        // For outlet 1 the header also names the tap, so on a
                                        // fresh file the empty first line becomes MultiTapID:0,
                                        // followed by the outlet label and name; later outlets add
                                        // only their own label and name.
                                        s = sr.ReadLine() + string.Format("MultiTapID:{0:D},", k) + string.Format("コンセント:{0:D}:", i) + MyName[ConcentCountMax * k + i - 1] + ",";
                                    }
                                    else
                                    {
                                        s = sr.ReadLine() + string.Format("コンセント:{0:D}:", i) + MyName[ConcentCountMax * k + i - 1] + ",";
                                    }
                                    sw.WriteLine(s);
                                }
                                if (body != null)
                                {
                                    pointSet[] pointSet = body.pointSet;
                                    point[] point = body.point;

                                    for (j = 0; (pointSet != null) && (j < pointSet.Length); j++)
                                    {

                                    }
                                    //解説:pointはtapidとアウトレットの名称の組み合わせ。idはURIで指定した情報一つづつのまとまり
                                    for (j = 0; (point != null) && (j < point.Length); j++)
                                    {
                                        // Each value here becomes one row of this outlet's column
                                        // in the order received; rows line up with the earlier
                                        // columns by position, not by timestamp.
                                        value[] values;
                                        values = point[j].value;
                                        for (int g = 0; (values != null) && (g < values.Length); g++)
                                        {
                                            DateTime val_time = values[g].time;//時間
                                            String val_data = values[g].Value;//値

                                            // A value that is not an unsigned integer throws
                                            // FormatException. The catch below then shows its
                                            // message, closes the streams and returns.
                                            data3 = uint.Parse(val_data);
                                            // Total energy and power readings get correction
                                            // amounts from the parent added before they are used.
                                            if (radioButton_WATT.Checked || radioButton_POWER.Checked)
                                            {
                                                int stopcount;
                                                // With 96 entries there are 3 blocks, and this loop
                                                // visits stopcount 1 to 3. The offset is added only
                                                // for stops earlier than the reading's time.
                                                for (stopcount = 1; stopcount <= RsmainForm.StopData.Count / (TapCountMax * ConcentCountMax); stopcount++)
                                                {
                                                    // StopTime is read at indexes 1 up to the block
                                                    // count, so its entry 0 is not consulted here.
                                                    // StopData holds one block of 32 per stop, so stop
                                                    // 2, tap 1, outlet 3 reads index 32 + 8 + 2 = 42.
                                                    string StopTimeStr = (string)RsmainForm.StopTime[stopcount];    // オブジェクト
                                                    DateTime StopTime = DateTime.Parse(StopTimeStr);                // 変換
                                                    if (StopTime < val_time)
                                                    {      // 見る必要がなくなるまで
                                                        string StopDataStr = (string)RsmainForm.StopData[((stopcount - 1) * TapCountMax * ConcentCountMax) + (k * ConcentCountMax) + i - 1]; // オブジェクト
                                                        uint Stopdec = uint.Parse(StopDataStr);
                                                        data3 += Stopdec;
                                                    }
                                                }

                                                int LostCount;
                                                // OverTime and OverData are per-outlet lists read in
                                                // step; every entry at or before the reading's time
                                                // adds its amount, while a stop above must be
                                                // strictly earlier.
                                                for (LostCount = 0; LostCount < RsmainForm.OverTime[k * ConcentCountMax + i - 1].Count; LostCount++)
                                                {
                                                    string SetTimeStr = (string)RsmainForm.OverTime[k * ConcentCountMax + i - 1][LostCount];   // オブジェクト
                                                    DateTime SetTime = DateTime.Parse(SetTimeStr);               // 変換
                                                    if (SetTime <= val_time)
                                                    {      // 見る必要がなくなるまで
                                                        string SetDataStr = (string)RsmainForm.OverData[k * ConcentCountMax + i - 1][LostCount]; // オブジェクト
                                                        uint SetDec = uint.Parse(SetDataStr);
                                                        data3 += SetDec;
                                                    }
                                                }
                                                // The corrected sum goes back to text so the
                                                // branches below parse it like a raw reading.
                                                val_data = data3.ToString();
                                            }

                                            // Current and voltage are divided by 1000, so a
                                            // reading of 1234 is written as 1.234.
                                            if (radioButton_WATT.Checked ==false && radioButton_POWER.Checked ==false)
                                            {
                                                data2 = double.Parse(val_data) /1000 ;

                                                val_data = data2.ToString();
                                                // Only outlet 1's column carries the time cell, in
                                                // "g" format with spaces turned into hyphens so date
                                                // and time stay one token; other outlets add only
                                                // the value.
                                                value = val_time.ToString("g");
                                                value = value.Replace(' ', '-');
                                                if (i == 1)
                                                {
                                                    s = sr.ReadLine() + string.Format("{0}, {1},", value, val_data);
                                                }
                                                else
                                                {
                                                    s = sr.ReadLine() + string.Format("{0},", val_data);
                                                }
                                                sw.WriteLine(s);        // 読む行からストリームを取得
                                                w++;
                                            }

                                            else if (radioButton_POWER.Checked == true)
                                            {
                                                // Total energy uses the corrected sum and the same
                                                // scaling by 1000.
                                                data2 = double.Parse(val_data) / 1000;

                                                val_data = data2.ToString();
                                                value = val_time.ToString("g");
                                                value = value.Replace(' ', '-');
                                                if (i == 1)
                                                {
                                                    s = sr.ReadLine() + string.Format("{0}, {1},", value, val_data);
                                                }
                                                else
                                                {
                                                    s = sr.ReadLine() + string.Format("{0},", val_data);
                                                }
                                                sw.WriteLine(s);        // 読む行からストリームを取得
                                                w++;
                                            }
                                            else if (radioButton_WATT.Checked == true)
                                            {
                                                // The first reading of an outlet writes no row and
                                                // becomes the baseline, so n readings give n - 1
                                                // rows. data1 is bumped by one so it is non-zero
                                                // even when the reading is 0, and data2 is bumped to
                                                // match.
                                                if (data1 == 0)    // 初回データだったら
                                                {
                                                    data1 = uint.Parse(val_data);
                                                    data2 = double.Parse(val_data);
                                                    data1++;
                                                    data2++;
                                                    OldTime = val_time;     // 時刻データをバック

                                                }
                                                else
                                                {
                                                    // Undoes the bump, so data2 is again the previous
                                                    // reading.
                                                    data1--;        // 行きで読んでいる分を戻す
                                                    data2--;
                                                    data4 = double.Parse(val_data) - data2;
                                                    if (data4 < 0)
                                                    {
                                                        // A fall between two readings is written as zero.
                                                        data4 = 0;
                                                    }
                                                    data1 = 1;		// 最初は1、2以降はカウントしてから、それをもってリプレースするから
                                                    data2 = double.Parse(val_data);
                                                    data2++;        // 次の差分でも戻す分
                                                    // Scales the rise to a per-hour rate: 60 divided by
                                                    // the minutes between the two readings, taken from
                                                    // their whole time difference, so a gap across the
                                                    // hour or of an hour or more counts in full. For
                                                    // example, 5000 then 5700 seven minutes later gives
                                                    // 700 × 60 / 7 / 1000 = 6.
                                                    data4 = data4 * 60 / (val_time - OldTime).TotalMinutes;
                                                    data4 = data4 / 1000;

                                                    val_data = data4.ToString();
                                                    // The time cell names both readings, previous then
                                                    // current, joined with hyphens.
                                                    value = OldTime.ToString("g");
                                                    value = value + "-" + val_time.ToString("g");
                                                    value = value.Replace(' ', '-');
                                                    if (i == 1)
                                                    {
                                                        s = sr.ReadLine() + string.Format("{0}, {1},", value, val_data);
                                                    }
                                                    else
                                                    {
                                                        s = sr.ReadLine() + string.Format("{0},", val_data);
                                                    }
                                                    sw.WriteLine(s);        // 読む行からストリームを取得
                                                    w++;
                                                    // This reading becomes the baseline for the next
                                                    // one.
                                                    OldTime = val_time;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (sr != null)
                        {
                            // The next unread line of the copy; null once all earlier rows have
                            // been used.
                            s = sr.ReadLine();
                            // Pads this column with blank cells up to the expected row count, so
                            // the next column's cells stay on the right rows. For example, 60
                            // minutes at interval 1 gives 60. If 40 values were written, w is 42
                            // and 18 blank rows are added. Rows of the earlier columns beyond
                            // that count are carried over with a blank cell too.
                            for (; w < ((int)(ts.TotalMinutes / MyInterval)) || s != null; w++)
                            {
                                // Outlet 1 pads with both a time and a value cell, later outlets
                                // with a value cell only, matching the cells their filled rows
                                // carry.
                                if (i == 1)     // ヘッダある層？
                                {
                                    sw.WriteLine(s + "{0}, {1},", " ", " ");  // 単位を摘んでおいて空白トークン
                                }
                                else
                                {
                                    sw.WriteLine(s + "{0},", " ");     // ""にして詰めてもよいけど、対になるもののためにスペースで
                                }
                                s = sr.ReadLine();        // 次の行のストリームを取得
                            }
                            sr.Close();     // 一つ空白を増やしたファイルを閉じる
                        }
                        // Abort drops the channel without a graceful close.
                        fiap.Abort();       // 接続の解放
                        // Deleting the copy marks this column as finished, so the finally block
                        // doesn't copy it back over the CSV.
                        File.Delete(newFileName);   // 消さなくても構わないけど、気付かないと増殖するので

                        // Closing flushes the rewritten CSV so the next outlet's File.Copy sees
                        // this column.
                        sw.Close(); // 一旦書き込みをやめる
                    }       // ここまでコンセント単位
                }
                // Reached only after the loops have gone through every tap.
                textBox_Save.Text = "保存しました";
                MessageBox.Show(  "CSV保存しました" );
            }                      // ここまでshi単位
            catch (System.ServiceModel.CommunicationException ex)     // （なかなか判別できない）設定よりデータ量が大きかったとき
            {
                // Service failures not handled inside the loop land here; the text shown asks for
                // a shorter range.
                textBox_Save.Text = ex.Message;
                textBox_Save.Text = "一度に取得するデータが多すぎます。期間を減らしてください。";
            }
            catch (Exception ex)
            {
                // Any other exception, such as a reading that won't parse, shows its message; the
                // button and streams are handled here and again in finally.
                textBox_Save.Text = ex.Message;
                RsSave_EnableButton(true);
                if (sr != null)
                {
                    sr.Close();
                }
                sw.Close();
                return;
            }
            finally
            {
                // An export that ends early, such as at an error while an outlet's column is
                // being written, closes the copy and the CSV here as well. The copy is left only
                // by an outlet whose column was not finished; it holds the CSV as it was before
                // that outlet, so it is put back in place of the partly rewritten file.
                if (sr != null)
                {
                    sr.Close();
                }
                sw.Close();
                if (File.Exists(newFileName))
                {
                    File.Copy(newFileName, fileName, true);
                    File.Delete(newFileName);
                }
                ServicePointManager.Expect100Continue = BkExpect100Continue; // restore
                // Matches the Monitor.Enter taken before the queries, letting the parent's work go
                // on.
                Monitor.Exit(RsmainForm.syncObject);        //Exclusive で排他している関係。 Tick関係が止まっている
                RsSave_EnableButton(true);
                RsmainForm.TimerLabelShow(false);           // タイマーのラベルを隠蔽する
            }
        }


        /* 名称 : RsSave_GetData()
         * 書式 : void RsSave_GetData()
         * 引数 : なし
         * 機能 : 「保存するデータ項目」を取得
         * 備考 : なし
         */
        public void RsSave_GetData()
        {
            ushort GraphItem;

            // Each SmaJoint name has its own subkey under the current user; CreateSubKey opens it
            // or creates it.
            string KeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            RegistryKey skey = Registry.CurrentUser.CreateSubKey(KeyName);
            // A missing value gives null, which Convert.ToUInt16 turns into 0 so the default below
            // applies; the handlers store the code as text such as "8".
            GraphItem = Convert.ToUInt16(skey.GetValue("RsGraphItem"));
            if (GraphItem == 0) GraphItem = 0x04;                       // 未設定時は総電力量
            skey.Close();

            // Clearing a button that was checked fires its handler, which writes that button's
            // code; setting the chosen one afterwards writes the chosen code last.
            radioButton_CURRENT.Checked = false;
            radioButton_VOLTE.Checked = false;
            radioButton_POWER.Checked = false;
            radioButton_WATT.Checked = false;

            // A code other than 1, 2, 4 or 8 leaves all four buttons unchecked.
            if (GraphItem == 0x01)
            {
                radioButton_CURRENT.Checked = true;
            }
            else if (GraphItem == 0x02)
            {
                radioButton_VOLTE.Checked = true;
            }
            else if (GraphItem == 0x04)
            {
                radioButton_POWER.Checked = true;
            }
            else if (GraphItem == 0x08)
            {
                radioButton_WATT.Checked = true;
            }
        }


        /// <summary>
        /// Sets the picker formats, loads the saved measurement and attaches tooltips;
        /// RsSave_GetData runs here, so SmaJointName must already be set.
        /// </summary>
        private void RsSave_Load(object sender, EventArgs e)
        {
            //// 日時選択肢の経過年の部分
            DatePickerAgo.Format = DateTimePickerFormat.Long;
            //// 日時選択肢の経過時間の部分
            TimePickerAgo.Format = DateTimePickerFormat.Custom;
            TimePickerAgo.CustomFormat = "HH:mm";
            //// 日時選択肢の経過年の部分
            DatePicker.Format = DateTimePickerFormat.Long;
            //// 日時選択肢の経過時間の部分
            TimePicker.Format = DateTimePickerFormat.Custom;
            TimePicker.CustomFormat = "HH:mm";
            //// まず「保存するデータ項目」を取得
            RsSave_GetData();
            //// ツールチップを設定
            RsSave_SetToolTip(DatePickerAgo, "保存開始日時を指定します");
            RsSave_SetToolTip(TimePickerAgo, "保存開始時刻を指定します");
            RsSave_SetToolTip(DatePicker, "保存終了日時を指定します");
            RsSave_SetToolTip(TimePicker, "保存終了時刻を指定します");
            RsSave_SetToolTip(radioButton_CURRENT, "電流の値を保存します");
            RsSave_SetToolTip(radioButton_VOLTE, "電圧の値を保存します");
            RsSave_SetToolTip(radioButton_POWER, "総電力量の値を保存します");
            RsSave_SetToolTip(radioButton_WATT, "消費電力の値を保存します");
            RsSave_SetToolTip(button_Save, "指定の設定でCSV保存します");
        }

        private void RsSave_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Runs the whole export directly on the UI thread.
        /// </summary>
        private void button_Save_Click(object sender, EventArgs e)
        {
            RsSave_SaveData();
        }

        /// <summary>
        /// Runs whenever this button's Checked state changes, on or off, and stores its own code 1
        /// as text in the SmaJoint's subkey.
        /// </summary>
        private void radioButton_CURRENT_CheckedChanged(object sender, EventArgs e)
        {
            ushort RsItem = 0x01;

            string KeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            RegistryKey skey = Registry.CurrentUser.CreateSubKey(KeyName);
            skey.SetValue("RsGraphItem", RsItem.ToString());
            skey.Close();
        }


        /// <summary>
        /// Same as the current handler, storing code 2.
        /// </summary>
        private void radioButton_VOLTE_CheckedChanged(object sender, EventArgs e)
        {
            ushort RsItem = 0x02;

            string KeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            RegistryKey skey = Registry.CurrentUser.CreateSubKey(KeyName);
            skey.SetValue("RsGraphItem", RsItem.ToString());
            skey.Close();
        }
        /// <summary>
        /// Same as the current handler, storing code 4, which RsSave_GetData also uses as the
        /// default.
        /// </summary>
        private void radioButton_POWER_CheckedChanged(object sender, EventArgs e)
        {
            ushort RsItem = 0x04;

            string KeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            RegistryKey skey = Registry.CurrentUser.CreateSubKey(KeyName);
            skey.SetValue("RsGraphItem", RsItem.ToString());
            skey.Close();
        }
        /// <summary>
        /// Same as the current handler, storing code 8.
        /// </summary>
        private void radioButton_WATT_CheckedChanged(object sender, EventArgs e)
        {
            ushort RsItem = 0x08;

            string KeyName = "Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName;
            RegistryKey skey = Registry.CurrentUser.CreateSubKey(KeyName);
            skey.SetValue("RsGraphItem", RsItem.ToString());
            skey.Close();
        }
    }
}
