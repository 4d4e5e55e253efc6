/*
 * Fetches every value of the unit's LOG point over the FIAP query service and lists them in time
 * order. The parent form must set the address fields and fStorage first; fStorage selects the
 * fixed point id with the SmaJoint address, or the prefix-built id with the Storage address.
 * RsLogData_GetData holds the parent's syncObject for the whole fetch and turns off the
 * process-wide Expect100Continue, restoring both in finally. It follows reply cursors page by
 * page, gathers the values, then sorts them and fills the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;

using SmartMultiTap.IEEE1888;


namespace SmartMultiTap
{
    /// <summary>
    /// Pane ログデータ表示: lists the time and text of every value of the unit's point
    /// system/LOG, read from the unit itself or from the storage it uploads to.
    /// </summary>
    public partial class RsLogData : Form
    {
        /// <summary>
        /// Supplies the shared syncObject lock and TimerLabelShow, both used around each fetch.
        /// </summary>
        RsMain RsmainForm;              // 親フォーム
        //
        public string SmaJointName;             // SmaJointの名称
        /// <summary>
        /// Both addresses are read only at fetch time; an empty one ends the fetch with a status
        /// text and no request.
        /// </summary>
        public string MySmaJointAdrs;           // SmaJointのアドレス
        public string MyStorageAdrs;            // Storageアドレス
        /// <summary>
        /// Only "LOG" is appended, so a prefix such as "abc/" yields the point id "abc/LOG"; any
        /// separator must already be in the prefix.
        /// </summary>
        public string MyPrefixAdrs;             // Prefix
        public bool fStorage;    // 選択されたのがStorageかどうか


        public RsLogData(RsMain Parent)
        {
            RsmainForm = Parent;
            MySmaJointAdrs = "";
            MyStorageAdrs = "";
            MyPrefixAdrs = "";
            // Reads from the SmaJoint until fStorage is set to true.
            fStorage = false;
            InitializeComponent();
        }


        /* 名称 : RsLogData_GetData()
         * 書式 : void RsLogData_GetData()
         * 引数 : なし
         * 機能 : ログデータを取得し、古い順に一覧に表示する
         * 備考 : なし
         */
        public void RsLogData_GetData()
        {
            // Keeps the process-wide ServicePointManager setting so finally can put it back.
            bool fU;                        // WEBサービスの規定値バックアップ
            bool end;
            // Counts UriFormatException attempts; the third one ends the fetch.
            int count = 0;
            string adrs;
            query q;
            // Collects values from every page, so sorting covers the whole log, not one page.
            List<value> logs = new List<value>();

            fU = true;

            RsmainForm.TimerLabelShow(true);      // タイマーのラベルを表示する
            button_Update.Enabled = false;
            // Refresh paints the status now, because the fetch below blocks the UI thread until it
            // returns.
            textBox_LogData.Text = "取得"; textBox_LogData.Refresh();
            if (RsList.Items.Count > 0)
            {
                RsList.Items.Clear();
            }

            try
            {
                // Other code locking the same object waits until finally releases it, including on
                // the early returns.
                Monitor.Enter(RsmainForm.syncObject);
                fU = ServicePointManager.Expect100Continue;
                // The setting is global, so every HttpWebRequest in the process sends without
                // waiting for 100-Continue until finally restores it.
                ServicePointManager.Expect100Continue = false;

                // One key with no time bounds asks for every stored value of the point.
                q = new query();
                // A new id per fetch; later pages reuse it because q is replaced by the query the
                // server returns.
                q.id = Guid.NewGuid().ToString();
                q.type = queryType.storage;
                q.key = new key[1];
                q.key[0] = new key();
                q.key[0].attrName = attrNameType.time;
                if (!fStorage)
                {
                    q.key[0].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/LOG";
                    adrs = MySmaJointAdrs;
                }
                else
                {
                    q.key[0].id = MyPrefixAdrs + "LOG";
                    adrs = MyStorageAdrs;
                }
                if (String.IsNullOrEmpty(adrs))
                {
                    textBox_LogData.Text = "SmaJointにアクセスできません";
                    return;
                }

                // Built from the default client configuration; only its endpoint address is
                // replaced below.
                FIAPServiceSoapClient client = new FIAPServiceSoapClient();
                while (true)
                {
                    try
                    {
                        client.Endpoint.Address = new EndpointAddress(adrs);
                        break;
                    }
                    catch (UriFormatException ex)
                    {
                        count++;
                        if (count < 3) continue;
                        textBox_LogData.Text = ex.Message;
                        textBox_LogData.Text = "SmaJointにアクセスできません";
                        return;
                    }
                }

                end = false;
                while (end == false)
                {
                    // A new transport is built for each page, carrying the query and its cursor.
                    transport response = new transport();
                    response.header = new header();
                    response.header.query = q;
                    try
                    {
                        // The call passes the transport by ref and replaces it with the server's
                        // reply.
                        client.query(ref response);
                    }
                    catch (EndpointNotFoundException ex)
                    {
                        textBox_LogData.Text = ex.Message;
                        if (fStorage == false)
                        {
                            textBox_LogData.Text = "IPアドレスが異なります";
                        }
                        else
                        {
                            textBox_LogData.Text = "Storage IPアドレスが異なります";
                        }
                        return;
                    }
                    catch (ProtocolException ex)
                    {
                        textBox_LogData.Text = ex.Message;
                        return;
                    }
                    catch (CommunicationException ex)
                    {
                        // EndpointNotFoundException and ProtocolException derive from
                        // CommunicationException, so their catches must stay above this one.
                        textBox_LogData.Text = ex.Message;
                        return;
                    }
                    catch (TimeoutException ex)
                    {
                        textBox_LogData.Text = ex.Message;
                        textBox_LogData.Text = "タイムアウトエラー";
                        return;
                    }

                    // Paging ends unless the reply is OK with a cursor, so a reply with neither OK
                    // nor error cannot loop forever.
                    end = true;
                    if (response == null)
                    {
                        break;
                    }
                    header h = response.header;
                    body b = response.body;
                    if (h != null)
                    {
                        // An error header ends the fetch before the list is filled, so values
                        // gathered from earlier pages are not shown.
                        if (h.error != null)
                        {
                            textBox_LogData.Text = h.error.Value;
                            textBox_LogData.Text = "データがありません";
                            return;
                        }
                        // All three are needed: OK marks success, and only a returned query with a
                        // cursor asks for another page.
                        if (h.OK != null && h.query != null && h.query.cursor != null)
                        {
                            // The returned query carries the cursor of the next page.
                            q = h.query;
                            end = false;
                        }
                    }
                    // Only points directly in the body are read; points nested in pointSet
                    // elements are not.
                    if (b != null && b.point != null)
                    {
                        foreach (point p in b.point)
                        {
                            if (p != null && p.value != null)
                            {
                                // Null values are dropped here so the sort and row code below can
                                // dereference each one.
                                logs.AddRange(p.value.Where(v => v != null));
                            }
                        }
                    }
                }

                // OrderBy keeps the server's order for equal times, oldest first.
                RsList.BeginUpdate();
                // A value with no time attribute keeps default(DateTime), so it sorts first and
                // shows as year 0001.
                foreach (value v in logs.OrderBy(v => v.time))
                {
                    string[] row = new string[2];
                    // 24-hour, zero-padded fields; the "/" in the format is replaced by the
                    // current culture's date separator.
                    row[0] = v.time.ToString("yyyy/MM/dd HH:mm:ss");
                    row[1] = v.Value;
                    RsList.Items.Add(new ListViewItem(row));
                }
                // BeginUpdate and EndUpdate wrap the adds so the list repaints once instead of
                // once per row.
                RsList.EndUpdate();

                if (RsList.Items.Count > 0)
                {
                    // The newest line is the last one; scroll to it.
                    RsList.EnsureVisible(RsList.Items.Count - 1);
                    textBox_LogData.Text = "取得完了";
                }
                else
                {
                    textBox_LogData.Text = "データがありません";
                }
            }
            catch (Exception ex)
            {
                // Any other failure only shows its message; finally still restores the setting and
                // the lock.
                textBox_LogData.Text = ex.Message;
            }
            finally
            {
                ServicePointManager.Expect100Continue = fU; // restore
                Monitor.Exit(RsmainForm.syncObject);
                // Re-enabled only here, so a second fetch cannot start while one is running.
                button_Update.Enabled = true;
                RsmainForm.TimerLabelShow(false);           // タイマーのラベルを隠蔽する
            }
        }


        /* 更新ｸﾘｯｸ時 */
        private void button_Update_Click(object sender, EventArgs e)
        {
            // Runs synchronously on the UI thread; the form does not respond until the fetch ends.
            RsLogData_GetData();
        }
    }
}
