/*
 * Searches the stored power readings of every tap outlet for time windows in which the first
 * returned reading is larger than a later one, and narrows each such window from years to months
 * to days. RsGetOverCheck empties the per-outlet OverTime and OverData lists, then turns each gap
 * between successive StopTime entries into a range for RsGetOverCheck_Year. Each level sends an
 * IEEE 1888 storage query for one outlet's POWER point over a half-open window and compares the
 * returned values. When the first value is larger, that level hands the window to the next finer
 * one, ending at RsGetOverCheck_Hour. RsGetOverCheck_Year holds syncObject and turns off HTTP
 * Expect100Continue for the whole descent, so the Month and Day calls run under both.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using System.Xml.Schema;
using SmartMultiTap.IEEE1888;

namespace SmartMultiTap
{
    public partial class RsMain : Form
    {
        //****************************************************************
        // Method	: RsGetOverCheck
        // Feature	: 警告チェックを行う
        //****************************************************************
        public uint RsGetOverCheck(bool fStorage, string PrefixAdrs, string AccessAdrs)
        {
            int iSmartTapID, iConcent;
            DateTime dtime1, dtime2;
            string StopTimeText;

            // Every outlet's OverTime and OverData list is emptied before any query, so no entries
            // from an earlier run remain. The flat index is tap * ConcentCountMax + outlet - 1
            // because outlets count from 1; for example, tap 1, outlet 1 with ConcentCountMax 4
            // gives index 4.
            for (iSmartTapID = 0; iSmartTapID < TapCountMax; iSmartTapID++)
            {
                for (iConcent = 1; iConcent <= ConcentCountMax; iConcent++)
                {
                    OverTime[iSmartTapID * ConcentCountMax + iConcent - 1].Clear();
                    OverData[iSmartTapID * ConcentCountMax + iConcent - 1].Clear();
                }
            }

            int i;
            // Each StopTime entry opens one window that runs up to the next entry, or to the
            // current local time for the last entry. Entries are cast to string and read with
            // DateTime.Parse, so a non-string entry or unparseable text throws out of this method.
            // An empty StopTime sends no query, though the lists above are still cleared.
            for (i = 0; i < StopTime.Count; i++)
            {
                StopTimeText = (string)StopTime[i];
                dtime1 = DateTime.Parse(StopTimeText);
                // The window starts one second after the stop time and ends, exclusively, at the
                // next stop time, so a reading stamped exactly at a stop time falls in no window.
                // If the next entry is not later than this start, RsGetOverCheck_Year's loop does
                // not run.
                dtime1 = dtime1.AddSeconds(1);
                if (i == StopTime.Count - 1)
                {
                    dtime2 = System.DateTime.Now;
                }
                else
                {
                    StopTimeText = (string)StopTime[i + 1];
                    dtime2 = DateTime.Parse(StopTimeText);
                }
                // The result is not checked. A connection failure inside RsGetOverCheck_Year ends
                // only that range, and the next StopTime range is still queried.
                RsGetOverCheck_Year(dtime1, dtime2, fStorage, PrefixAdrs, AccessAdrs);
            }
            // Always 0, whatever happened in the ranges above.
            return 0;
        }
        //****************************************************************
        // Method	: RsGetOverCheck_Year
        // Feature	: 警告チェックを行う
        //****************************************************************
        public uint RsGetOverCheck_Year(DateTime StartTime, DateTime EndTime, bool fStorage, string PrefixAdrs, string AccessAdrs)
        {
            DateTime dtime,dt1;
            dt1 = StartTime;
            int i, iSmaTap, iConcentCount;
            bool oldValue;

            // syncObject stays held for the whole year scan, including every nested Month, Day and
            // Hour call, so another caller locking the same object waits until the full descent
            // has finished.
            lock (syncObject)
            {
                // Expect100Continue is a process-wide ServicePointManager setting. It is switched
                // off so HTTP requests go out without first waiting for a 100 Continue reply. The
                // finally block restores the saved value on the early returns and on parse
                // exceptions too.
                oldValue = System.Net.ServicePointManager.Expect100Continue;
                System.Net.ServicePointManager.Expect100Continue = false;

                try
                {
                    // Year windows are half-open and clipped to EndTime. With an end 15 months
                    // after StartTime, the windows are [start, start + 12 months) and [start + 12
                    // months, end). A StartTime not before EndTime sends no query.
                    for (dtime = StartTime; dtime < EndTime; dtime = dtime.AddYears(1))
                    {
                        // One query object per year window is shared by all outlets. Only its two
                        // keys are rebuilt for each outlet, so the query id stays the same for
                        // every outlet of the window unless q is replaced from a response header.
                        IEEE1888.query q = new IEEE1888.query();         // データ取得
                        q.id = System.Guid.NewGuid().ToString();
                        q.type = queryType.storage;
                        q.key = new IEEE1888.key[2];                    // 取得条件
                        // Taps count from 0 and outlets from 1, matching the Tap/n/Outlet/m
                        // segments of the point ids.
                        for (iSmaTap = 0; iSmaTap < TapCountMax; iSmaTap++)
                        {
                            for (iConcentCount = 1; iConcentCount <= ConcentCountMax; iConcentCount++)
                            {
                                i = 0;
                                // dt1 depends only on dtime, so every outlet in this year window
                                // gets the same clipped end.
                                dt1 = dtime.AddYears(1);
                                if (dt1 > EndTime)
                                {
                                    dt1 = EndTime;
                                }
                                // Key 0 selects the reading with the earliest time in the window
                                // and key 1 the one with the latest; both name the same point id.
                                q.key[i] = new IEEE1888.key();              // 取得条件（最小値）
                                q.key[i].attrName = attrNameType.time;
                                q.key[i].select = selectType.minimum;
                                q.key[i].selectSpecified = true;
                                // Only the later assignments take effect. The text is first built
                                // with a space between date and time, and the space is then
                                // replaced with 'T', giving yyyy-MM-ddTHH:mm:ss+09:00. The offset
                                // is fixed text, written whatever the DateTime's Kind. gteq is
                                // inclusive and lt exclusive, so adjacent windows meet without
                                // overlapping.
                                q.key[i].gteq = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                q.key[i].lt = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                string t1 = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                string t3 = t1.Replace(' ', 'T');
                                q.key[i].lt = t3;
                                t1 = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                t3 = t1.Replace(' ', 'T');
                                q.key[i].gteq = t3;

                                // fStorage only chooses the point id form. False uses a fixed base
                                // address; true joins PrefixAdrs directly to "Tap/" with nothing
                                // in between, so any separator must already end PrefixAdrs.
                                if (fStorage == false)
                                {
                                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + iSmaTap + "/Outlet/" + iConcentCount + "/POWER";         // 1888_ID
                                }
                                else
                                {
                                    q.key[i].id = PrefixAdrs + "Tap/" + iSmaTap + "/Outlet/" + iConcentCount + "/POWER";         // 1888_ID
                                }

                                i++;
                                q.key[i] = new IEEE1888.key();              // 取得条件（最大値）
                                q.key[i].attrName = attrNameType.time;
                                q.key[i].select = selectType.maximum;
                                q.key[i].selectSpecified = true;
                                q.key[i].gteq = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                q.key[i].lt = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                string t3_1 = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                string t4 = t3_1.Replace(' ', 'T');
                                q.key[i].lt = t4;
                                t3_1 = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                                t4 = t3_1.Replace(' ', 'T');
                                q.key[i].gteq = t4;

                                if (fStorage == false)
                                {
                                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + iSmaTap + "/Outlet/" + iConcentCount + "/POWER";         // 1888_ID
                                }
                                else
                                {
                                    q.key[i].id = PrefixAdrs + "Tap/" + iSmaTap + "/Outlet/" + iConcentCount + "/POWER";         // 1888_ID
                                }

                                // i is now 2, matching the two-element key array.
                                i++;

                                // サービスと接続する
                                var client = new IEEE1888.FIAPServiceSoapClient();
                                // Both branches below set the same AccessAdrs, so fStorage does
                                // not change the endpoint. A UriFormatException repeats the same
                                // assignment; the third one returns 0 from the whole method, and
                                // no further outlet or year window of this call is queried.
                                int iRetryCount = 0;

                                // URLをセット
                                while (true)
                                {
                                    try
                                    {
                                        if (fStorage == false)
                                        {
                                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                                        }
                                        else
                                        {
                                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                                        }
                                        break;
                                    }
                                    catch (UriFormatException)
                                    {
                                        iRetryCount++;
                                        if (iRetryCount >= 3)
                                        {
                                            return 0;
                                        }
                                    }
                                }

                                transport transport = new transport();      // リクエスト
                                transport.header = new header();            // ヘッダ
                                transport.header.query = q;                 // 取得条件

                                // Each caught exception returns 0 at once and abandons all
                                // remaining outlets and year windows of this call.
                                // EndpointNotFoundException and ProtocolException derive from
                                // CommunicationException, so they must come before it;
                                // TimeoutException is separate. Any other exception type
                                // propagates to the caller.
                                try
                                {
                                    client.query(ref transport);            // データ取得
                                }
                                catch (System.ServiceModel.EndpointNotFoundException)
                                {
                                    return 0;     // 接続せず
                                }
                                catch (System.ServiceModel.ProtocolException)
                                {
                                    return 0;     // 接続せず
                                }
                                catch (System.TimeoutException)
                                {
                                    return 0;     // 接続せず
                                }
                                catch (System.ServiceModel.CommunicationException)
                                {
                                    return 0;     // 接続せず
                                }
                                finally
                                {
                                    // Abort runs after success as well. Each outlet gets a fresh
                                    // client that is torn down right after its single request.
                                    client.Abort();
                                }

                                // transport is passed by ref, so from here on it holds the
                                // response rather than the request built above.
                                if (transport != null)
                                {
                                    header header = transport.header;       // ヘッダ
                                    body body = transport.body;             // ボディ

                                    if (header != null)                     // ヘッダ有りの場合
                                    {
                                        if (header.OK != null)              // 状態
                                        {
                                            // After an OK header, q refers to the query object in
                                            // the response. The next outlet's keys are then
                                            // written into that object's key array instead of the
                                            // one created for this year window.
                                            q = header.query;               // 取得条件
                                            string cursor = q.cursor;
                                        }
                                        // An error header does not stop processing. Its type and
                                        // text are only read into locals, and the body is still
                                        // examined.
                                        if (header.error != null)           // 障害情報
                                        {
                                            string type = header.error.type;
                                            string vaue = header.error.Value;
                                        }
                                    }

                                    if (body != null)                   // ボディ有りの場合
                                    {
                                        pointSet[] pointSet = body.pointSet;    // ポイントセット
                                        point[] point = body.point;             // ポイント
                                        int m;
                                        for (m = 0; pointSet != null && m < pointSet.Length; m++)
                                        {
                                        }
                                        // Both values restart at 0 for every response, so a
                                        // comparison never uses a reading from another outlet or
                                        // window.
                                        uint w1;
                                        uint w2;
                                        w1 = 0;
                                        w2 = 0;
                                        for (m = 0; point != null && m < point.Length; m++)
                                        {
                                            string id = point[m].id;             // 1888_ID
                                            value[] value = point[m].value;      // 値
                                            int n;
                                            if (value != null)                   // 値の情報有りの場合
                                            {
                                                for (n = 0; value != null && n < value.Length; n++)
                                                {
                                                    DateTime time = value[n].time;         // 時刻
                                                    string v1 = value[n].Value;          // 値

                                                    // Only positive values are used at this level.
                                                    // int.Parse runs first, so non-numeric text throws
                                                    // FormatException out of the method. The last
                                                    // positive value of point 0 becomes w1, and each
                                                    // positive value of a later point is compared with
                                                    // it. For example, w1 = 500 and w2 = 300 passes the
                                                    // outlet's year window to RsGetOverCheck_Month,
                                                    // while w2 = 700 passes nothing. Several lower
                                                    // values can start several Month scans of the same
                                                    // window.
                                                    if (int.Parse(v1) > 0)
                                                    {
                                                        if (m == 0)
                                                        {
                                                            w1 = uint.Parse(v1);
                                                        }
                                                        else
                                                        {
                                                            w2 = uint.Parse(v1);

                                                            if (w1 > w2)
                                                            {
                                                                // The result is not checked. A connection failure
                                                                // inside RsGetOverCheck_Month ends only that month
                                                                // scan, and this loop continues with the next value,
                                                                // outlet and window while still holding the lock.
                                                                RsGetOverCheck_Month(iSmaTap, iConcentCount, dtime, dt1, fStorage, PrefixAdrs, AccessAdrs);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A point with no values leaves this outlet for
                                                // this window (its other key asks for the same
                                                // readings); the next outlet of the tap is still
                                                // checked.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Once the clipped end has reached EndTime, dtime is set to EndTime, so
                        // the next AddYears leaves the loop.
                        if (dt1 == EndTime)
                        {
                            dtime = EndTime;
                        }
                    }
                }
                finally
                {
                    System.Net.ServicePointManager.Expect100Continue = oldValue;
                }
            }
            // Returns 0 both after a full scan and after an early connection or address failure,
            // so callers cannot tell the two apart.
            return 0;
        }
        //****************************************************************
        // Method	: RsGetOverCheck_Month
        // Feature	: 警告チェックを行う
        //****************************************************************
        public uint RsGetOverCheck_Month(int SmaTapID, int ConcentCount, DateTime StartTime, DateTime EndTime, bool fStorage, string PrefixAdrs, string AccessAdrs)
        {
            // No lock is taken and Expect100Continue is not changed here. When this method is
            // reached from RsGetOverCheck_Year, both are already in place.
            DateTime dtime,dt1;
            dt1 = StartTime;
            int i;

            // Windows advance by calendar months from StartTime and are clipped to EndTime.
            // AddMonths clamps to the last day of a shorter month, so a start on day 31 moves to
            // day 30 in a 30-day month, and later windows keep day 30.
            for (dtime = StartTime; dtime < EndTime; dtime = dtime.AddMonths(1))
            {
                // Unlike the year level, a new query with its own id is built for every month
                // window.
                IEEE1888.query q = new IEEE1888.query();         // データ取得
                q.id = System.Guid.NewGuid().ToString();
                q.type = queryType.storage;
                q.key = new IEEE1888.key[2];                    // 取得条件

                i = 0;
                // For the last window, the clip makes the end EndTime, the year window's end, so
                // the months never reach past the window the year level flagged.
                dt1 = dtime.AddMonths(1);
                if (dt1 > EndTime)
                {
                    dt1 = EndTime;
                }
                q.key[i] = new IEEE1888.key();              // 取得条件（最小値）
                q.key[i].attrName = attrNameType.time;
                q.key[i].select = selectType.minimum;
                q.key[i].selectSpecified = true;
                q.key[i].gteq = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q.key[i].lt = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t1 = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t3 = t1.Replace(' ', 'T');
                q.key[i].lt = t3;
                t1 = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                t3 = t1.Replace(' ', 'T');
                q.key[i].gteq = t3;

                if (fStorage == false)
                {
                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                else
                {
                    q.key[i].id = PrefixAdrs + "Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                i++;
                q.key[i] = new IEEE1888.key();              // 取得条件（最大値）
                q.key[i].attrName = attrNameType.time;
                q.key[i].select = selectType.maximum;
                q.key[i].selectSpecified = true;
                q.key[i].gteq = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q.key[i].lt = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t3_1 = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t4 = t3_1.Replace(' ', 'T');
                q.key[i].lt = t4;
                t3_1 = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                t4 = t3_1.Replace(' ', 'T');
                q.key[i].gteq = t4;

                if (fStorage == false)
                {
                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                else
                {
                    q.key[i].id = PrefixAdrs + "Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                i++;

                // サービスと接続する
                int iRetryCount=0;

                // The same address rule as at the year level applies. Three UriFormatException
                // failures return 0, which ends only this month scan because the caller ignores
                // the result.
                var client = new IEEE1888.FIAPServiceSoapClient();

                // URLをセット
                while (true)
                {
                    try
                    {
                        if (fStorage == false)
                        {
                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        else
                        {
                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        break;
                    }
                    catch (UriFormatException)
                    {
                        iRetryCount++;
                        if (iRetryCount >= 3)
                        {
                            return 0;
                        }
                    }
                }

                transport transport = new transport();      // リクエスト
                transport.header = new header();            // ヘッダ
                transport.header.query = q;                 // 取得条件

                // Any caught connection exception returns 0 and leaves the remaining months of
                // this window unqueried. The year level then carries on with its next value or
                // outlet.
                try
                {
                    client.query(ref transport);            // データ取得
                }
                catch (System.ServiceModel.EndpointNotFoundException)
                {
                    return 0;     // 接続せず
                }
                catch (System.ServiceModel.ProtocolException)
                {
                    return 0;     // 接続せず
                }
                catch (System.TimeoutException)
                {
                    return 0;     // 接続せず
                }
                catch (System.ServiceModel.CommunicationException)
                {
                    return 0;     // 接続せず
                }
                finally
                {
                    client.Abort();
                }

                // The response is read the same way as at the year level. An OK header makes q the
                // echoed query, and an error header is only read into locals.
                if (transport != null)
                {
                    header header = transport.header;       // ヘッダ
                    body body = transport.body;             // ボディ

                    if (header != null)                     // ヘッダ有りの場合
                    {
                        if (header.OK != null)              // 状態
                        {
                            q = header.query;               // 取得条件
                            string cursor = q.cursor;
                        }
                        if (header.error != null)           // 障害情報
                        {
                            string type = header.error.type;
                            string vaue = header.error.Value;
                        }
                    }

                    if (body != null)                   // ボディ有りの場合
                    {
                        pointSet[] pointSet = body.pointSet;    // ポイントセット
                        point[] point = body.point;             // ポイント
                        int m;
                        for (m = 0; pointSet != null && m < pointSet.Length; m++)
                        {
                        }
                        uint w1;
                        uint w2;
                        w1 = 0;
                        w2 = 0;
                        for (m = 0; point != null && m < point.Length; m++)
                        {
                            string id = point[m].id;             // 1888_ID
                            value[] value = point[m].value;      // 値
                            int n;
                            // A point without values is skipped here, and the loop goes on to the
                            // next point rather than leaving it.
                            if (value != null)                   // 値の情報有りの場合
                            {
                                for (n = 0; value != null && n < value.Length; n++)
                                {
                                    DateTime time = value[n].time;         // 時刻
                                    string v1 = value[n].Value;          // 値

                                    // There is no sign filter at this level: every value goes to
                                    // uint.Parse, so a negative, fractional or non-numeric string
                                    // throws through the year level. Point 0 sets w1, and each
                                    // value of a later point is compared with it. For example, w1
                                    // = 420 and w2 = 410 sends this month window to
                                    // RsGetOverCheck_Day, while equal values do not.
                                    if (m == 0)
                                    {
                                        w1 = uint.Parse(v1);
                                    }
                                    else
                                    {
                                        w2 = uint.Parse(v1);

                                        if (w1 > w2)
                                        {
                                            // The result is not checked. A failed day scan ends
                                            // only itself, and the month loop continues.
                                            RsGetOverCheck_Day(SmaTapID, ConcentCount, dtime, dt1, fStorage, PrefixAdrs, AccessAdrs);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A window that reached EndTime moves dtime to EndTime, so the following AddMonths
                // leaves the loop.
                if (dt1 == EndTime)
                {
                    dtime = EndTime;
                }
            }
            // Always 0, so the year level cannot tell whether any month query failed.
            return 0;
        }
        //****************************************************************
        // Method	: RsGetOverCheck_Day
        // Feature	: 警告チェックを行う
        //****************************************************************
        public uint RsGetOverCheck_Day(int SmaTapID, int ConcentCount, DateTime StartTime, DateTime EndTime, bool fStorage, string PrefixAdrs, string AccessAdrs)
        {
            DateTime dtime,dt1;
            dt1 = StartTime;
            int i;

            // Day windows are fixed 24-hour steps from StartTime, clipped to EndTime. Every day
            // window keeps the clock time of the month window's start; a start at 00:00:01 yields
            // windows running from 00:00:01 to 00:00:01 the next day.
            for (dtime = StartTime; dtime < EndTime; dtime = dtime.AddDays(1))
            {
                // Like the month level, this level relies on the caller for the lock and the
                // Expect100Continue setting, and it builds a fresh query for each day.
                IEEE1888.query q = new IEEE1888.query();         // データ取得
                q.id = System.Guid.NewGuid().ToString();
                q.type = queryType.storage;
                q.key = new IEEE1888.key[2];                    // 取得条件

                i = 0;
                dt1 = dtime.AddDays(1);
                if (dt1 > EndTime)
                {
                    dt1 = EndTime;
                }
                q.key[i] = new IEEE1888.key();              // 取得条件（最小値）
                q.key[i].attrName = attrNameType.time;
                q.key[i].select = selectType.minimum;
                q.key[i].selectSpecified = true;
                q.key[i].gteq = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q.key[i].lt = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t1 = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t3 = t1.Replace(' ', 'T');
                q.key[i].lt = t3;
                t1 = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                t3 = t1.Replace(' ', 'T');
                q.key[i].gteq = t3;

                if (fStorage == false)
                {
                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                else
                {
                    q.key[i].id = PrefixAdrs + "Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                i++;
                q.key[i] = new IEEE1888.key();              // 取得条件（最大値）
                q.key[i].attrName = attrNameType.time;
                q.key[i].select = selectType.maximum;
                q.key[i].selectSpecified = true;
                q.key[i].gteq = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q.key[i].lt = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t3_1 = dt1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                string t4 = t3_1.Replace(' ', 'T');
                q.key[i].lt = t4;
                t3_1 = dtime.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                t4 = t3_1.Replace(' ', 'T');
                q.key[i].gteq = t4;

                if (fStorage == false)
                {
                    q.key[i].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                else
                {
                    q.key[i].id = PrefixAdrs + "Tap/" + SmaTapID + "/Outlet/" + ConcentCount + "/POWER";         // 1888_ID
                }
                i++;

                // サービスと接続する
                int iRetryCount = 0;

                // A new client is created for each day window. Three UriFormatException failures
                // on the same AccessAdrs return 0 and end only this day scan.
                var client = new IEEE1888.FIAPServiceSoapClient();

                // URLをセット
                while (true)
                {
                    try
                    {
                        if (fStorage == false)
                        {
                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        else
                        {
                            client.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        break;
                    }
                    catch (UriFormatException)
                    {
                        iRetryCount++;
                        if (iRetryCount >= 3)
                        {
                            return 0;
                        }
                    }
                }

                transport transport = new transport();      // リクエスト
                transport.header = new header();            // ヘッダ
                transport.header.query = q;                 // 取得条件

                // A caught connection failure returns 0 and skips the remaining days of this month
                // window. The month level then goes on to its next value or month.
                try
                {
                    client.query(ref transport);            // データ取得
                }
                catch (System.ServiceModel.EndpointNotFoundException)
                {
                    return 0;     // 接続せず
                }
                catch (System.ServiceModel.ProtocolException)
                {
                    return 0;     // 接続せず
                }
                catch (System.TimeoutException)
                {
                    return 0;     // 接続せず
                }
                catch (System.ServiceModel.CommunicationException)
                {
                    return 0;     // 接続せず
                }
                finally
                {
                    client.Abort();
                }

                if (transport != null)
                {
                    header header = transport.header;       // ヘッダ
                    body body = transport.body;             // ボディ

                    if (header != null)                     // ヘッダ有りの場合
                    {
                        if (header.OK != null)              // 状態
                        {
                            q = header.query;               // 取得条件
                            string cursor = q.cursor;
                        }
                        if (header.error != null)           // 障害情報
                        {
                            string type = header.error.type;
                            string vaue = header.error.Value;
                        }
                    }

                    if (body != null)                   // ボディ有りの場合
                    {
                        pointSet[] pointSet = body.pointSet;    // ポイントセット
                        point[] point = body.point;             // ポイント
                        int m;
                        for (m = 0; pointSet != null && m < pointSet.Length; m++)
                        {
                        }
                        uint w1;
                        uint w2;
                        w1 = 0;
                        w2 = 0;
                        for (m = 0; point != null && m < point.Length; m++)
                        {
                            string id = point[m].id;             // 1888_ID
                            value[] value = point[m].value;      // 値
                            int n;
                            // As at the month level, values are not filtered by sign, and a point
                            // with no values is simply passed over.
                            if (value != null)                   // 値の情報有りの場合
                            {
                                for (n = 0; value != null && n < value.Length; n++)
                                {
                                    DateTime time = value[n].time;         // 時刻
                                    string v1 = value[n].Value;          // 値

                                    if (m == 0)
                                    {
                                        w1 = uint.Parse(v1);
                                    }
                                    else
                                    {
                                        w2 = uint.Parse(v1);

                                        // A first-point value larger than a later one hands the
                                        // day window, with the same outlet, to
                                        // RsGetOverCheck_Hour; for example, 80 against 75 triggers
                                        // it. Several lower values can trigger several calls for
                                        // the same day.
                                        if (w1 > w2)
                                        {
                                            RsGetOverCheck_Hour(SmaTapID, ConcentCount, dtime, dt1, fStorage, PrefixAdrs, AccessAdrs);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A clipped window ends the loop by moving dtime to EndTime before AddDays runs.
                if (dt1 == EndTime)
                {
                    dtime = EndTime;
                }
            }
            // Always 0, even when a query for some day failed.
            return (0);
        }
    }
}
