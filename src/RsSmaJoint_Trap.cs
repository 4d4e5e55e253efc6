/*
 * Subscribes to change notifications (TRAP) on one data point of a SmaJoint unit through the FIAP
 * SOAP client, and waits for one callback. The start button disables the selectors, creates a new
 * HttpListener and queues Trapchecked on the thread pool with the chosen event, tap and outlet.
 * The worker sends a stream query with a callback address on port 55779 and pages through the
 * replies until no cursor comes back. It then listens, answers one incoming request, shows a box
 * for each reported value and re-sends the device's query with ttl "0". The end button, also run
 * on FormClosed, aborts the listener and re-sends each stored query id with ttl "0";
 * Expect100Continue is process-wide, so each exchange saves it and restores it in a finally.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using SmartMultiTap.IEEE1888;
using System.ServiceModel;
using System.IO;
using System.Net.Sockets;

namespace SmartMultiTap
{
    public partial class RsSmaJoint_Trap : Form
    {
        /// <summary>
        /// Sets the length of MyTapName, the number of tap entries GetData builds, and how many
        /// strTrapID slots the end button walks.
        /// </summary>
        private const int TapCountMax = 4;
        /// <summary>
        /// Sets the length of MyName and the number of outlet entries GetData builds.
        /// </summary>
        private const int ConcentCountMax = 8;

        /// <summary>
        /// Main form that supplies the endpoint address through RsEndPointAdrs, the per-tap outlet
        /// name arrays and the busy label.
        /// </summary>
        private RsMain RsmainForm;
        /// <summary>
        /// Key passed to RsEndPointAdrs on every request; it is public and is not assigned anywhere
        /// in this class.
        /// </summary>
        public string SmaJointName;
        /// <summary>
        /// Next slot of strTrapID to write; it cycles 0, 1, 2, 3, 0.
        /// </summary>
        private ushort wTrapIDCount;
        /// <summary>
        /// Replaced on every start click and read by both the UI thread and the worker thread.
        /// </summary>
        private HttpListener Server1888;
        /// <summary>
        /// Gate for comboBox_TapID_SelectedIndexChanged: while false, index changes made by Load or
        /// GetData return at once instead of reloading names.
        /// </summary>
        private bool fLoad;

        /// <summary>
        /// Fields are set before InitializeComponent so that they hold known values before any
        /// control exists.
        /// </summary>
        public RsSmaJoint_Trap(RsMain Parent)
        {
            wTrapIDCount = 0;
            Server1888 = null;
            RsmainForm = Parent;
            fLoad = false;
            InitializeComponent();
        }

        // Trap停止コード
        private string[] strTrapID = new string[4];

        // INIファイルの設定値
        public string[] MyName = new string[ConcentCountMax];
        /// <summary>
        /// Tap names shown by GetData; public and not written in this class. MyName above is filled
        /// from the main form when the tap selection changes.
        /// </summary>
        public string[] MyTapName = new string[TapCountMax];


        // TAPの接続状態取得
        public void RsSmaJoint_Trap_GetData()
        {

            // Clear and the SelectedIndex writes below raise SelectedIndexChanged on
            // comboBox_TapID; with fLoad false the handler returns, so it does not call back into
            // this method.
            fLoad = false;
            int i;
            int Before;

            // TAP ID
            Before = comboBox_TapID.SelectedIndex;
            // Clearing sets SelectedIndex to -1, which is why the old index is saved in Before and
            // written back after the list is rebuilt.
            comboBox_TapID.Items.Clear();
            for (i = 0; i < TapCountMax; i++)
            {
                // Entries are zero-padded from 0; for i = 2 and a name "A" the text is "02 : A". A
                // null name leaves just "02 : ".
                comboBox_TapID.Items.Add(String.Format("{0:d2} : ", i) + MyTapName[i]);
                
            }
            // Before is -1 or below the four rebuilt items, so the write is always in range.
            comboBox_TapID.SelectedIndex = Before;

            // TAP Con No
            Before = comboBox_ConcentNo.SelectedIndex;
            comboBox_ConcentNo.Items.Clear();
            for (i = 0; i < ConcentCountMax; i++)
            {
                // Outlets are numbered from 1, so i = 0 shows "01 : ", matching the +1 applied to
                // ConcentNo in the start click.
                comboBox_ConcentNo.Items.Add(string.Format("{0:d2} : ", (i + 1)) + MyName[i]);
            }
            comboBox_ConcentNo.SelectedIndex = Before;

            // Reopens the gate once both lists are rebuilt.
            fLoad = true;
        }
        public void RsSmaJoint_Trap_SetToolTip(Control ControlID, string Message)
        {
            // A new ToolTip is created on every call and is not added to components.
            ToolTip TT = new ToolTip();
            TT.IsBalloon = true;
            TT.ToolTipTitle = this.Text;
            TT.ToolTipIcon = ToolTipIcon.Info;
            TT.SetToolTip(ControlID, Message);
        }
        /// <summary>
        /// Shows a message from the worker thread through the UI thread. Nothing is shown once the
        /// form is closed.
        /// </summary>
        private void RsSmaJoint_Trap_ShowMessage(string Message)
        {
            // Invoke waits until the UI thread has set the text. When two messages are sent one
            // after another, the second replaces the first, so only the second stays visible.
            try
            {
                // IsDisposed alone cannot stop the form from closing before Invoke runs, so the
                // catch below also handles that case.
                if (this.IsDisposed == false)
                {
                    this.Invoke(new Action(() => { textBox_Message_TRAP.Text = Message; }));
                }
            }
            catch (InvalidOperationException)
            {
                // The form was closed meanwhile (ObjectDisposedException is one of these).
            }
        }
        /// <summary>
        /// The address of this PC that the unit can call back: the local address of the route to
        /// the unit. A UDP connect sends nothing; it only picks the route.
        /// </summary>
        private string RsSmaJoint_Trap_CallbackAdrs()
        {
            // IPv4 only. The local address comes from the route the operating system picks for the
            // UDP connect.
            Socket Route = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                // Only the host part of the endpoint URL is used. A malformed URL throws out of
                // this method, and the caller's catch handles it.
                Route.Connect(new Uri(RsmainForm.RsEndPointAdrs(SmaJointName)).Host, 55779);
                return ((IPEndPoint)Route.LocalEndPoint).Address.ToString();
            }
            finally
            {
                // Runs even when Connect throws, so the socket never outlives the call.
                Route.Close();
            }
        }
        /// <summary>
        /// Passed through QueueUserWorkItem as a boxed value and unboxed in Trapchecked.
        /// </summary>
        public struct ThreadData
        {
            /// <summary>
            /// Index of comboBox_TRAP, 0 to 11, in the order Load adds the items.
            /// </summary>
            public int EventNo;
            /// <summary>
            /// Index of comboBox_TapID, 0 to 3.
            /// </summary>
            public int TapID;
            /// <summary>
            /// Outlet number 1 to 8, already shifted by one from the combo index.
            /// </summary>
            public int ConcentNo;
        };
        /// <summary>
        /// Runs on a thread-pool thread, so every UI change goes through Invoke. The order is:
        /// subscribe and page, start the listener, handle one request, re-send the device's query,
        /// then reset the buttons.
        /// </summary>
        public void Trapchecked(Object state)
        {
            // Starts as true so that the finally has a value to write back even if reading the
            // setting fails.
            bool beforeConfig = true;
            bool finish = false;    //完了判定に使用する変数
            // The state must be a boxed ThreadData; this cast is outside the try.
            ThreadData State = (ThreadData) state;

            int EventNo = State.EventNo;
            int TapID = State.TapID;
            int ConcentNo = State.ConcentNo;

            // Counts endpoint-address attempts; it is reset before each retry loop.
            int index = 0;

            // 状態変化の定期通知開始要求



            try
            {
                // ノードの実体をXMLとするSOAP通信で使用
                // EXPECT:100-Continueは,仕様に含まれないため,無効(false)化しておけば,無駄な外信がなくなりパフォーマンスアップにつながる.
                beforeConfig = ServicePointManager.Expect100Continue;
                // The setting is static for the whole process, which is why the finally below
                // restores the saved value.
                ServicePointManager.Expect100Continue = false;

                // Pointへの要求クエリーとして、query要素を作る
                query Query = new query();

                // 以下、query要素の要素となる属性・要素を作る。
                // 属性の要素
                Query.id = Guid.NewGuid().ToString();
                // A stream query asks the service to keep notifying rather than answer once.
                Query.type = queryType.stream;

                // query要素の要素
                Query.key = new key[8];

                // ホストのサーバ側で使用するTrapID格納
                strTrapID[wTrapIDCount] = Query.id;
                // The new id is stored so the end button can re-send it. The fifth start
                // overwrites slot 0: the counter runs 0, 1, 2, 3 and then wraps.
                wTrapIDCount++;

                if (wTrapIDCount > 3)
                {
                    wTrapIDCount = 0;
                }

                // Only key[0] is filled; the other seven slots of the array stay null.
                Query.key[0] = new key();
                Query.key[0].trap = trapType.changed;
                Query.key[0].trapSpecified = true;
                // Notification fires on a change of the value attribute.
                Query.key[0].attrName = attrNameType.value;
                // Maps the event combo index to a point id. For EventNo 6, TapID 2 and ConcentNo 3
                // the id ends in Tap/2/Outlet/3/SWITCH. Any other number leaves the id null.
                switch (EventNo)
                {
                    // Cases 0 to 3 are unit-wide points and use neither TapID nor ConcentNo.
                    case 0:
                        {
                            // SmaJoint ステータス
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/STATUS";
                        }
                        break;
                    case 1:
                        {
                            // SmaJoint 計測状態
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/MEASURING";
                        }
                        break;
                    case 2:
                        {
                            // SmaJoint 計測時間
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/INTERVAL";
                        }
                        break;
                    case 3:
                        {
                            // SmaJoint ログ情報
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/LOG";
                        }
                        break;
                    // Cases 4 and 5 put in only the tap number.
                    case 4:
                        {
                            // TAP ステータス
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/STATUS";
                        }
                        break;
                    // Cases 6 to 11 put in both the tap number and the outlet number.
                    case 5:
                        {
                            // TAP 異常系統
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/THRESHOLD/STATUS";
                        }
                        break;
                    case 6:
                        {
                            // Outlet スイッチ
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/Outlet/" + ConcentNo + "/SWITCH";
                        }
                        break;
                    case 7:
                        {
                            // Outlet 復帰設定
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/Outlet/" + ConcentNo + "/RETURN";
                        }
                        break;
                    case 8:
                        {
                            // Outlet 電圧値
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/Outlet/" + ConcentNo + "/VOLTE";
                        }
                        break;
                    case 9:
                        {
                            // Outlet 電流値
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/Outlet/" + ConcentNo + "/CURRENT";
                        }
                        break;
                    case 10:
                        {
                            // Outlet 電力値
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/Outlet/" + ConcentNo + "/POWER";
                        }
                        break;
                    case 11:
                        {
                            // Outlet タイマー設定
                            Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + TapID + "/Outlet/" + ConcentNo + "/TIMER/STATUS";
                        }
                        break;
                }
                // The device calls back on this PC's address on the route to it, port 55779.
                Query.callbackData = "http://" + RsSmaJoint_Trap_CallbackAdrs() + ":" + "55779" + "/axis"; ;
                // Sent as a string; the end button and the re-sent queries use "0" instead.
                Query.ttl = "10000";

                // サービスの呼出し
                FIAPServiceSoapClient SmaShark = new FIAPServiceSoapClient();

                // point通信実現
                index = 0;
                // The EndpointAddress constructor throws UriFormatException on a malformed
                // address. The same address is tried three times, and on the third failure the
                // message is shown and the method returns.
                while (true)
                {
                    try
                    {
                        // The address is fetched from the main form on every attempt.
                        SmaShark.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                        break;
                    }
                    catch (UriFormatException exception)
                    {
                        index++;
                        if (index < 3)
                        {
                            //リトライ
                            continue;
                        }

                        // エラー内容を表示

                        RsSmaJoint_Trap_ShowMessage(exception.Message);
                        // This second message replaces the exception text on screen.
                        RsSmaJoint_Trap_ShowMessage("SmaJointにアクセスできません");
                        return;
                    }
                }

                // Paging loop: it repeats until a reply carries OK with no cursor, or until a
                // failure returns.
                finish = false;
                //query要素を含んだtransportのサーバへの送信及び完了判定
                while (finish == false)
                {
                    // A new transport is built each round around the current Query. After an OK
                    // reply, that Query is the one the service returned, so its cursor is sent
                    // back.
                    transport fiap = new transport();
                    fiap.header = new header();
                    fiap.header.query = Query;

                    // Only these three exception types are handled here; any other failure goes to
                    // the outer catch, which closes the listener.
                    try
                    {
                        //WebAPIの呼出し
                        SmaShark.query(ref fiap);
                    }
                    catch (EndpointNotFoundException exception)
                    {
                        // エラー内容を表示
                        RsSmaJoint_Trap_ShowMessage(exception.Message);
                        RsSmaJoint_Trap_ShowMessage("IPアドレスが異なります");
                        // Returning here or below skips starting the listener, so End sees
                        // IsListening false and sends no queries.
                        return;
                    }
                    catch (ProtocolException exception)
                    {
                        // エラー内容を表示
                        RsSmaJoint_Trap_ShowMessage(exception.Message);
                        return;
                    }
                    catch (TimeoutException exception)
                    {
                        // エラー内容を表示
                        RsSmaJoint_Trap_ShowMessage(exception.Message);
                        RsSmaJoint_Trap_ShowMessage("タイムアウトエラー");
                        return;
                    }

                    //transportの中身がnullのときは、Webサービスからの返答がないため、何もしない。
                    if (fiap != null)
                    {
                        // When the reply has no header, or neither OK nor error, finish stays
                        // false and the same Query is sent again.
                        header respHeader = fiap.header;
                        if (respHeader != null)
                        {
                            //Okがあるときは、返答が帰ってきたため、内容をチェック
                            if (respHeader.OK != null)
                            {
                                //responseで返ってきたqueryの内容を確認
                                Query = respHeader.query;
                                // A non-null cursor means more data; the loop sends again with it.
                                string cursor = Query.cursor;    //cursorが返ってくると、取得を継続するため、
                                if (cursor == null)
                                {
                                    //cursorがない、もしくはnullがかえってきたときは、すべてのデータを獲得したため、終了
                                    finish = true;
                                }
                            }

                            //OKがない時は、エラーが返ってきたので内容を確認する
                            if (respHeader.error != null)
                            {
                                // error is checked after OK, so a reply with both still returns
                                // here.
                                string errorString = respHeader.error.Value;
                                // エラー内容を表示
                                RsSmaJoint_Trap_ShowMessage(errorString);
                                RsSmaJoint_Trap_ShowMessage("データがありません");
                                return;
                            }
                        }

                    }
                }

                // HTTP
                Server1888.Prefixes.Add("http://*:55779/");
	            // Start can throw, for example without permission for the wildcard prefix; that
	            // lands in the outer catch.
	            Server1888.Start();

	            // Handles one notification: GetContext blocks until the device calls or until the
	            // end button aborts the listener.
	            try
	            {
                    // 変数定義
                    string strPointId = null;
                    string strQueryId = null;
                    // Httpリスナーで通知を受取る
		            
                    HttpListenerContext Context = Server1888.GetContext();

		            // The request is read in full before the reply is written.
		            HttpListenerRequest Request = Context.Request;
		            HttpListenerResponse Response = Context.Response;

		            Stream inputStream = Request.InputStream;
                    // The body is decoded with the encoding the request declares.
                    System.Text.Encoding encoding = Request.ContentEncoding;
                    StreamReader reader = new System.IO.StreamReader(inputStream, encoding);
                    XmlTextReader read = null;

                    // XmlTextReaderのインスタンスを作成
                    read = new XmlTextReader(reader);
                    // A DOCTYPE in the body makes Load throw; that goes to the outer catch.
                    read.DtdProcessing = DtdProcessing.Prohibit;
                    read.XmlResolver = null;

                    // With XmlResolver null, no external resource is fetched while loading.
                    XmlDocument xmldoc = new XmlDocument();      //XMLドキュメント
                    xmldoc.XmlResolver = null;

                    // XMLの読み込み
                    xmldoc.Load(read);

		            // Fixed acknowledgement; it is sent before the XML nodes are walked, so the
		            // device gets OK even if the walk below throws.
		            String strResponse = "<?xml version='1.0' encoding='UTF-8'?>"
			                + "<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/'>"
			                + "<soapenv:Body>"
			                + "<ns2:dataRS xmlns:ns2='http://soap.fiap.org/'>"
			                + "<transport xmlns='http://gutp.jp/fiap/2009/11/'>"
			                + "<header><OK /></header>"
			                + "</transport>"
			                + "</ns2:dataRS>"
			                + "</soapenv:Body>"
			                + "</soapenv:Envelope>";

		            var buffer = System.Text.Encoding.UTF8.GetBytes(strResponse);

		            // The header is given in the "name: value" form that WebHeaderCollection.Add
		            // accepts.
		            Response.Headers.Add("Content-Type: text/xml; charset=UTF-8");
		            Response.StatusCode = 200;
		            Response.ContentEncoding = System.Text.Encoding.UTF8;
		            Response.StatusDescription = "OK";
		            Response.OutputStream.Write(buffer, 0, buffer.Length);
		            // Closing the stream and then the response ends this one HTTP exchange; no
		            // further request is accepted.
		            Response.OutputStream.Close();
		            Response.Close();

                    // The XmlNode indexer matches the qualified name, prefix included. A sender
                    // using prefixes other than soapenv and ns2 matches nothing, and the null
                    // result throws. The outer catch then closes the listener and shows the error.
                    foreach (XmlNode countNode in xmldoc["soapenv:Envelope"]["soapenv:Body"]["ns2:dataRQ"]["transport"]["body"])
                    {
                        // <point>の時
                        if (countNode.Name == "point")
                        {
                            // A missing id attribute gives null here and throws. With several
                            // points, only the last id is kept for the header loop.
                            strPointId = countNode.Attributes.GetNamedItem("id").Value;
                            // Only the last child is tested, so a point whose final child is not
                            // value shows no box.
                            XmlNode valueNode = countNode.LastChild;
                            // <value>の時
                            if (valueNode.Name == "value")
                            {
                                // One blocking MessageBox is shown for each point. The header
                                // queries below are answered only after every box is closed.
                                // 変更有の場合
                                MessageBox.Show("設定変更を受信しました", "TRAPプロトコル", MessageBoxButtons.OK, MessageBoxIcon.None);
                            }
                        }
                    }

                    // Runs after the body loop, so strPointId holds the last point id seen, or
                    // null if there were none.
                    foreach (XmlNode countNode in xmldoc["soapenv:Envelope"]["soapenv:Body"]["ns2:dataRQ"]["transport"]["header"])
                    {
                        // Each query element in the header gets its own re-sent query and service
                        // client.
                        if (countNode.Name == "query")
                        {
                            // 新しいクエリを作る
                            strQueryId = countNode.Attributes.GetNamedItem("id").Value;

                            // QueryをStreamにて取得
                            query newQuery = new query();

                            // 属性の要素
                            newQuery.id = strQueryId;
                            // The re-sent query keeps the device's query id and uses the same key
                            // layout as the first request.
                            newQuery.type = queryType.stream;
                            newQuery.key = new key[8];
                            newQuery.key[0] = new key();
                            newQuery.key[0].trap = trapType.changed;
                            newQuery.key[0].trapSpecified = true;
                            newQuery.key[0].attrName = attrNameType.value;
                            // The point id comes from the body, not from the event chosen at
                            // start.
                            newQuery.key[0].id = strPointId;
                            newQuery.callbackData = "http://" + RsSmaJoint_Trap_CallbackAdrs() + ":" + "55779" + "/axis"; ;
                            // Here ttl is "0", unlike the "10000" of the first subscription.
                            newQuery.ttl = "0";

                            // サービスの呼出し
                            FIAPServiceSoapClient GWStream = new FIAPServiceSoapClient();

                            // point通信実現
                            index = 0;
                            // Same three-attempt address loop as before.
                            while (true)
                            {
                                try
                                {
                                    GWStream.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                                    break;
                                }
                                catch (UriFormatException exception)
                                {
                                    index++;
                                    if (index < 3)
                                    {
                                        //リトライ
                                        continue;
                                    }

                                    // エラー内容を表示

                                    RsSmaJoint_Trap_ShowMessage(exception.Message);
                                    RsSmaJoint_Trap_ShowMessage("SmaJointにアクセスできません");
                                    return;
                                }
                            }

                            // Same paging loop as the first request, now with newQuery.
                            finish = false;
                            //query要素を含んだtransportのサーバへの送信及び完了判定
                            while (finish == false)
                            {
                                // Each round wraps the current newQuery; after an OK reply it is
                                // the query the service returned.
                                transport fiap = new transport();
                                fiap.header = new header();
                                fiap.header.query = newQuery;

                                try
                                {
                                    //query要素を含んだtransportのサーバへの送信
                                    GWStream.query(ref fiap);
                                }
                                catch (EndpointNotFoundException exception)
                                {
                                    // エラー内容を表示
                                    RsSmaJoint_Trap_ShowMessage(exception.Message);
                                    RsSmaJoint_Trap_ShowMessage("IPアドレスが異なります");
                                    return;
                                }
                                catch (ProtocolException exception)
                                {
                                    // エラー内容を表示
                                    RsSmaJoint_Trap_ShowMessage(exception.Message);
                                    return;
                                }
                                catch (TimeoutException exception)
                                {
                                    // エラー内容を表示
                                    RsSmaJoint_Trap_ShowMessage(exception.Message);
                                    RsSmaJoint_Trap_ShowMessage("タイムアウトエラー");
                                    return;
                                }

                                //transportの中身がnullのときは、Webサービスからの返答がないため、何もしない。
                                if (fiap != null)
                                {
                                    header respHeader = fiap.header;
                                    if (respHeader != null)
                                    {
                                        //Okがあるときは、返答が帰ってきたため、内容をチェック
                                        if (respHeader.OK != null)
                                        {
                                            //responseで返ってきたqueryの内容を確認
                                            newQuery = respHeader.query;
                                            // A cursor keeps the loop going with the returned
                                            // query.
                                            string cursor = newQuery.cursor;    //cursorが返ってくると、取得を継続するため、
                                            if (cursor == null)
                                            {
                                                //cursorがない、もしくはnullがかえってきたときは、すべてのデータを獲得したため、終了
                                                finish = true;
                                            }
                                        }

                                        //OKがない時は、エラーが返ってきたので内容を確認する
                                        if (respHeader.error != null)
                                        {
                                            // Here only the service's error text is shown.
                                            string errorString = respHeader.error.Value;
                                            // エラー内容を表示
                                            RsSmaJoint_Trap_ShowMessage(errorString);
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                    }

	            }
	            catch (HttpListenerException hle)
	            {
		            // Listener failures, including a GetContext ended by the end button, come
		            // here. The method then goes on to Close and to the button reset.
		            RsSmaJoint_Trap_ShowMessage(hle.Message);
	            }
	            catch (TimeoutException te)
	            {
		            // エラー内容を表示
		            RsSmaJoint_Trap_ShowMessage(te.Message);
		            // This return skips both the Close below and the button reset.
		            RsSmaJoint_Trap_ShowMessage("タイムアウトエラー");
		            return;
	            }

	            // One notification is handled per start; after this a new start is needed.
	            Server1888.Close();
            }
            catch (Exception ex)
            {

                // Any other failure, such as missing XML nodes, ends here. The listener is closed
                // and the error is shown and kept, as the other error paths keep theirs.
                Server1888.Close();
                // Also catches failures from the callback-address lookup and from XML loading.
                RsSmaJoint_Trap_ShowMessage(ex.Message);
                return;
            }
            finally
            {
                // 設定を元に戻す
                System.Net.ServicePointManager.Expect100Continue = beforeConfig;
            }

            // The form may have been closed meanwhile (FormClosed ends the wait): then there is
            // nothing left to reset.
            if (this.IsDisposed)
            {
                // Invoke on a disposed form throws, so the button reset is skipped.
                return;
            }
            // Puts the controls back as Load and the end button leave them.
            try
            {
	            // ボタンの設定
                this.Invoke(new Action(() =>
                {
                    // This runs on the UI thread through Invoke. The early returns inside the try
                    // and the outer catch skip it, so the buttons then stay in the started state.
                    button_Trap_Start.Enabled = true;
                    // End is disabled because there is nothing left to stop.
                    button_Trap_End.Enabled = false;
                    comboBox_TRAP.Enabled = true;
                    comboBox_TapID.Enabled = true;
                    comboBox_ConcentNo.Enabled = true;
                    textBox_Message_TRAP.Text = "TRAP待ち終了";
                    // Shows that the wait has ended.
                    return;
                }
                ));
            }
            catch (InvalidOperationException)
            {
                // The form was closed between the test above and the call.
            }
        }

        /// <summary>
        /// Item order must match the EventNo switch in Trapchecked, since the selected index is
        /// passed as the event number.
        /// </summary>
        private void RsSmaJoint_Trap_Load(object sender, EventArgs e)
        {
            comboBox_TRAP.Items.Add("SmaJoint ステータス");
            comboBox_TRAP.Items.Add("SmaJoint 計測状態");
            comboBox_TRAP.Items.Add("SmaJoint 計測時間");
            comboBox_TRAP.Items.Add("SmaJoint ログ情報");
            comboBox_TRAP.Items.Add("SmaTap8 ステータス");
            comboBox_TRAP.Items.Add("SmaTap8 閾値設定");
            comboBox_TRAP.Items.Add("コンセント 電源状態");
            comboBox_TRAP.Items.Add("コンセント 復帰設定");
            comboBox_TRAP.Items.Add("コンセント 電圧値");
            comboBox_TRAP.Items.Add("コンセント 電流値");
            comboBox_TRAP.Items.Add("コンセント 電力値");
            comboBox_TRAP.Items.Add("コンセント タイマー設定");
            // comboBox_TRAP has no change handler, so this only picks the first event.
            comboBox_TRAP.SelectedIndex = 0;

            comboBox_TapID.Items.Add("TAP ID 0");
            comboBox_TapID.Items.Add("TAP ID 1");
            comboBox_TapID.Items.Add("TAP ID 2");
            comboBox_TapID.Items.Add("TAP ID 3");
            // This raises SelectedIndexChanged, but fLoad is still false, so no names are loaded.
            comboBox_TapID.SelectedIndex = 0;

            // Eight fixed entries; the start click adds 1 to the index to get the outlet number.
            comboBox_ConcentNo.Items.Add("コンセント1");
            comboBox_ConcentNo.Items.Add("コンセント2");
            comboBox_ConcentNo.Items.Add("コンセント3");
            comboBox_ConcentNo.Items.Add("コンセント4");
            comboBox_ConcentNo.Items.Add("コンセント5");
            comboBox_ConcentNo.Items.Add("コンセント6");
            comboBox_ConcentNo.Items.Add("コンセント7");
            comboBox_ConcentNo.Items.Add("コンセント8");
            comboBox_ConcentNo.SelectedIndex = 0;

            // ボタンの設定
            button_Trap_Start.Enabled = true;
            button_Trap_End.Enabled = false;
            comboBox_TRAP.Enabled = true;
            comboBox_TapID.Enabled = true;
            comboBox_ConcentNo.Enabled = true;

            // ツールチップ作成
            RsSmaJoint_Trap_SetToolTip(comboBox_TRAP, "TRAPプロトコルを発生させる\nイベントを設定します");
            RsSmaJoint_Trap_SetToolTip(comboBox_TapID, "SmaTapIDを設定します");
            RsSmaJoint_Trap_SetToolTip(comboBox_ConcentNo, "コンセント番号を設定します");
            RsSmaJoint_Trap_SetToolTip(button_Trap_Start, "TRAPプロトコル設定を開始します");
            RsSmaJoint_Trap_SetToolTip(button_Trap_End, "TRAPプロトコル設定を中止します");

            // From here on, a tap change reloads outlet names.
            fLoad = true;
        }

        /// <summary>
        /// Empty; closing is never cancelled.
        /// </summary>
        private void RsSmaJoint_Trap_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Reuses the end button logic so that a listening worker is aborted when the form goes
        /// away.
        /// </summary>
        private void RsSmaJoint_Trap_FormClosed(object sender, FormClosedEventArgs e)
        {
            // TRAP仮終了
            button_Trap_End_Click(sender ,e);
        }

        /// <summary>
        /// Runs on the UI thread. The selectors are locked so that the values passed to the worker
        /// match what is shown.
        /// </summary>
        private void button_Trap_Start_Click(object sender, EventArgs e)
        {
            // ボタンの設定
            button_Trap_Start.Enabled = false;
            button_Trap_End.Enabled = true;
            comboBox_TRAP.Enabled = false;
            comboBox_TapID.Enabled = false;
            comboBox_ConcentNo.Enabled = false;

            // A new listener for every start. Trapchecked adds the prefix and starts it only after
            // the subscription succeeds.
            Server1888 = new HttpListener();
            textBox_Message_TRAP.Text = "TRAP待ち";
           
            // 仮のTrap設定
            ThreadData ThreadData;
            ThreadData.EventNo = comboBox_TRAP.SelectedIndex;
            ThreadData.TapID = comboBox_TapID.SelectedIndex;
            // Shifts the 0-based combo index to outlet numbers 1 to 8.
            ThreadData.ConcentNo = comboBox_ConcentNo.SelectedIndex + 1;

            // The worker does the blocking network calls so the UI stays responsive.
            ThreadPool.QueueUserWorkItem(new WaitCallback(Trapchecked), ThreadData);
        }

        /// <summary>
        /// Runs on the UI thread, so the queries below block the form until they finish or fail.
        /// </summary>
        private void button_Trap_End_Click(object sender, EventArgs e)
        {
            UInt16 i;
            int index = 0;
            bool beforeConfig = true;
            bool finish = false;    //完了判定に使用する変数

            // ボタンの設定
            button_Trap_Start.Enabled = true;
            button_Trap_End.Enabled = false;
            comboBox_TRAP.Enabled = true;
            comboBox_TapID.Enabled = true;
            comboBox_ConcentNo.Enabled = true;
            // The UI is reset before any check, even when nothing is listening.
            textBox_Message_TRAP.Text = "TRAP待ち終了";

            // TRAP仮終了
            if (Server1888 == null)
            {
                // No start has happened yet.
                return;
            }
            if (Server1888.IsListening == false)
            {
                // The worker is still subscribing or has already finished; no queries are sent
                // then.
                return;
            }
            // Abort ends the worker's blocking GetContext.
            Server1888.Abort();

            try
            {
                // ノードの実体をXMLとするSOAP通信で使用
                // EXPECT:100-Continueは,仕様に含まれないため,無効(false)化しておけば,無駄な外信がなくなりパフォーマンスアップにつながる.
                beforeConfig = ServicePointManager.Expect100Continue;
                // Saved and restored exactly as in Trapchecked.
                ServicePointManager.Expect100Continue = false;
                // Trap数だけ繰り返し
                for (i = 0; i < TapCountMax; i++)
                {
                    // 取得しているTrapが無いとき
                    if (strTrapID[i] == null)
                    {
                        break;
                    }
                    // Pointへの要求クエリーとして、query要素を作る
                    query Query = new query();

                    // 以下、query要素の要素となる属性・要素を作る。
                    // 属性の要素
                    Query.id = strTrapID[i];
                    Query.type = queryType.stream;

                    // query要素の要素
                    Query.key = new key[8];
                    Query.key[0] = new key();
                    Query.key[0].trap = trapType.changed;
                    Query.key[0].trapSpecified = true;
                    Query.key[0].attrName = attrNameType.value;
                    // The point id depends on the slot number i: slot 0 gets the system STATUS
                    // point, slot 1 the MEASURING point, and so on.
                    switch (i)
                    {
                        case 0:
                            {
                                // SmaJoint ステータス
                                Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/STATUS";
                            }
                            break;
                        case 1:
                            {
                                // SmaJoint 計測状態
                                Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/MEASURING";
                            }
                            break;
                        case 2:
                            {
                                // SmaJoint 計測時間
                                Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/INTERVAL";
                            }
                            break;
                        case 3:
                            {
                                // SmaJoint ログ情報
                                Query.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/LOG";
                            }
                            break;
                    }
                    // ttl "0", as in the worker's re-sent queries.
                    Query.callbackData = "http://" + RsSmaJoint_Trap_CallbackAdrs() + ":" + "55779" + "/axis"; ;
                    Query.ttl = "0";

                    // サービスの呼出し
                    FIAPServiceSoapClient SmaShark = new FIAPServiceSoapClient();

                    // point通信実現
                    while (true)
                    {
                        try
                        {
                            SmaShark.Endpoint.Address = new EndpointAddress(RsmainForm.RsEndPointAdrs(SmaJointName));
                            break;
                        }
                        catch (UriFormatException exception)
                        {
                            index++;
                            if (index < 3)
                            {
                                //リトライ
                                continue;
                            }

                            // エラー内容を表示

                            textBox_Message_TRAP.Text = exception.Message;
                            // Replaces the exception text just written.
                            textBox_Message_TRAP.Text = "SmaJointにアクセスできません";
                            return;
                        }
                    }

                    // Paging loop for this slot, the same as in Trapchecked.
                    finish = false;
                    //query要素を含んだtransportのサーバへの送信及び完了判定
                    while (finish == false)
                    {
                        // A new transport is built each round around the current Query.
                        transport fiap = new transport();
                        fiap.header = new header();
                        fiap.header.query = Query;

                        try
                        {
                            //query要素を含んだtransportのサーバへの送信
                            SmaShark.query(ref fiap);
                        }
                        catch (EndpointNotFoundException exception)
                        {
                            // エラー内容を表示
                            textBox_Message_TRAP.Text = exception.Message;
                            textBox_Message_TRAP.Text = "IPアドレスが異なります";
                            return;
                        }
                        catch (ProtocolException exception)
                        {
                            // エラー内容を表示
                            textBox_Message_TRAP.Text = exception.Message;
                            return;
                        }
                        catch (TimeoutException exception)
                        {
                            // エラー内容を表示
                            textBox_Message_TRAP.Text = exception.Message;
                            textBox_Message_TRAP.Text = "タイムアウトエラー";
                            return;
                        }

                        //transportの中身がnullのときは、Webサービスからの返答がないため、何もしない。
                        if (fiap != null)
                        {
                            header respHeader = fiap.header;
                            if (respHeader != null)
                            {
                                //Okがあるときは、返答が帰ってきたため、内容をチェック
                                if (respHeader.OK != null)
                                {
                                    //responseで返ってきたqueryの内容を確認
                                    Query = respHeader.query;
                                    // A cursor means more data; the loop sends again.
                                    string cursor = Query.cursor;    //cursorが返ってくると、取得を継続するため、
                                    if (cursor == null)
                                    {
                                        //cursorがない、もしくはnullがかえってきたときは、すべてのデータを獲得したため、終了
                                        finish = true;
                                    }
                                }

                                //OKがない時は、エラーが返ってきたので内容を確認する
                                if (respHeader.error != null)
                                {
                                    string errorString = respHeader.error.Value;
                                    // エラー内容を表示
                                    textBox_Message_TRAP.Text = errorString;
                                    // Replaces the service's error text.
                                    textBox_Message_TRAP.Text = "データがありません";
                                    return;
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure, including a malformed URL in the callback-address lookup,
                // stops the remaining slots and shows its message.
                textBox_Message_TRAP.Text = ex.Message;
            }
            finally
            {
                // 設定を元に戻す
                System.Net.ServicePointManager.Expect100Continue = beforeConfig;
            }
        }
        
        /// <summary>
        /// Copies the selected tap's outlet names from the main form and rebuilds both lists.
        /// </summary>
        private void comboBox_TapID_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fLoad == false)
            {
                return;
            }

            // 処理中ですの表示
            RsmainForm.TimerLabelShow(true);


            int i;
            for (i = 0; i < ConcentCountMax; i++) 
            {
                // Picks one of the main form's four name arrays by tap index; an index of -1
                // leaves MyName as it was.
                if (comboBox_TapID.SelectedIndex == 0) 
                {
                    MyName[i] = RsmainForm.MainConcentName0[i];
                }
                else if (comboBox_TapID.SelectedIndex == 1)
                {
                    MyName[i] = RsmainForm.MainConcentName1[i];
                }
                else if (comboBox_TapID.SelectedIndex == 2)
                {
                    MyName[i] = RsmainForm.MainConcentName2[i];
                }
                else if (comboBox_TapID.SelectedIndex == 3)
                {
                    MyName[i] = RsmainForm.MainConcentName3[i];
                }
            }

            // Tapの接続情報を獲得する

            RsSmaJoint_Trap_GetData();

            // 処理終了の表示
            RsmainForm.TimerLabelShow(false);
        }
    }
}
