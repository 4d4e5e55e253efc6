/*
 * Reads stored measurements from an IEEE1888 storage service through FIAPServiceSoapClient queries
 * and fills the form's shared lists with the results. RsGetTotalCheck runs three query stages in
 * order under syncObject. The first finds the earliest recorded time. The second adds the times of
 * measure-stop log entries after it to StopTime. The third collects maximum POWER readings of
 * every tap and outlet for each stop time into StopData. RsGetOverCheck_Hour asks for the minimum
 * and maximum POWER reading of one outlet per hour window, and when the first value is above a
 * later one it hands that hour to RsGetOverCheck_Minute, which records each falling reading in
 * OverTime and OverData.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using SmartMultiTap.IEEE1888;
using System.ServiceModel;
using System.Drawing.Imaging;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SmartMultiTap
{
    public partial class RsMain : System.Windows.Forms.Form
    {
        /*IEEE1888アクセス*/
        /*--------------------------------------------------------------------------*/
        /*計測停止時刻を取得する*/
        public UInt32 RsGetTotalCheck(bool fStorage, String PrefixAdrs, String AccessAdrs)
        {
            // Returns 1 when all three stages finish. It returns 0 (err_stat, which is never
            // changed) when the address fails three times, when a SOAP call throws one of the
            // caught communication exceptions, or when the log query reports an error. Exceptions
            // of other types leave the method uncaught. On success StopTime holds the earliest
            // time first, followed by the stop times found in the log, and StopData holds the
            // readings gathered for each stop time.
            int ii = 0, uu, pp, err_count = 0;
            uint err_stat = 0;
            bool end_flag;
            int stopcnt, stopcnt2, stopcntz;
            DateTime StopTime1, RetTime;
            System.String TimeStop;
            String id;
            int i;

            // oldValue keeps the process-wide Expect100Continue setting so the finally block can
            // put it back. It starts as true in case the try block fails before the setting is
            // read.
            bool oldValue = true;
            FIAPServiceSoapClient proxy1 = null, proxy3 = null, proxy4 = null;

            ii = 0;
            uu = 1;
            // StopTime1 starts at the call time and only ever moves earlier. If no stage-one
            // reading comes back, it stays at the call time, and stage two then searches a range
            // of almost zero width.
            StopTime1 = DateTime.Now;

            try
            {
                // The lock spans the whole method and is released in finally, so two calls of this
                // method never interleave their writes to StopTime and StopData.
                System.Threading.Monitor.Enter(this.syncObject);
                // Both lists are cleared first, under the lock, so that a failed call never leaves
                // stale entries from an earlier call behind and a call that is still filling them
                // keeps its entries.
                StopTime.Clear();
                StopData.Clear();

                oldValue = ServicePointManager.Expect100Continue;
                // ServicePointManager.Expect100Continue is process-wide. Turning it off makes each
                // SOAP POST send its body at once instead of first waiting for a 100-Continue
                // reply. It also affects any other HTTP request made while this method runs.
                System.Net.ServicePointManager.Expect100Continue = false;

                //webサービス部に渡すためのqueryタイプを作成
                /*--------------------------------------------------------------------------*/
                //計測停止時刻を得るための検索
                query q1 = new query();
                q1.id = Guid.NewGuid().ToString();//Globally Unique Identifier （ GUID ） UUID とも呼ばれる
                q1.type = queryType.storage;//検索するデータの状態を示す

                // pp stays 0 inside the tap loop, so only slot 0 of this array is ever filled, and
                // each tap's pass rewrites it.
                q1.key = new key[4];
                pp = 0;
                ii = 0;
                // Stage one: for each tap, counted from 0 by ii, the outlet number uu stays 1.
                // Only outlet 1's CURRENT point is asked for its earliest stored time.
                for (ii = 0; ii < TapCountMax; ii++)//架数
                {
                    q1.key[pp] = new key();//初期化？
                    q1.key[pp].attrName = attrNameType.time;//検索対象のデータ　本例の場合、計測時刻
                    q1.key[pp].select = selectType.minimum;//下の if の処理は、計測時刻の最小値（＝計測開始時刻）の検索
                    q1.key[pp].selectSpecified = true;//　nm 指定？

                    // PrefixAdrs is concatenated directly with no separator added, so for tap 0 in
                    // storage mode the id is PrefixAdrs + "Tap/0/Outlet/1/CURRENT".
                    if (!fStorage)//論理NOT 指定されていない場合
                    {
                        //　文字列の結合
                        q1.key[pp].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + ii.ToString() + "/Outlet/" + uu.ToString() + "/CURRENT";
                    }
                    else
                    {
                        //　文字列の結合
                        q1.key[pp].id = PrefixAdrs + "Tap/" + ii.ToString() + "/Outlet/" + uu.ToString() + "/CURRENT";
                    }
                    /*--------------------------------------------------------------------------*/
                    //通信　呪文
                    proxy1 = new FIAPServiceSoapClient();
                    // Both branches set the same AccessAdrs, so fStorage does not change the
                    // endpoint. A string that is not a valid URI makes EndpointAddress throw
                    // UriFormatException. err_count is shared by all taps of this stage, so the
                    // third failure in total returns 0.
                    while (true)
                    {
                        try
                        {
                            if (!fStorage)//論理NOT 
                            {
                                proxy1.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                            }
                            else
                            {
                                proxy1.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                            }
                            break;
                        }
                        catch (UriFormatException)
                        {
                            err_count++;
                            if (err_count < 3)
                            {
                                continue;
                            }
                            else
                            {
                                return err_stat;
                            }
                        }
                    }
                    /*------------------------------------------------------------------------*/
                    //送信　呪文
                    end_flag = false;
                    // Paging loop: the query is sent again until a successful header carries no
                    // cursor or an error header arrives. A null header, or one with neither OK nor
                    // error, leaves end_flag false, and the same query goes out again.
                    while (end_flag == false)
                    {
                        // A fresh transport is built for each request because query takes it by
                        // ref and the reply comes back in the same variable.
                        transport retval1 = new transport();//通信種類：IEEE1888 ヘッダとボディのやつ
                        retval1.header = new header();
                        retval1.header.query = q1;
                        // Any of the caught communication failures ends the whole method with 0.
                        // The finally block still aborts the clients, restores Expect100Continue
                        // and releases the lock.
                        try
                        {
                            proxy1.query(ref retval1);
                        }
                        catch (EndpointNotFoundException)
                        {
                            return err_stat;
                        }
                        catch (ProtocolException)
                        {
                            return err_stat;
                        }
                        catch (TimeoutException)
                        {
                            return err_stat;
                        }
                        catch (CommunicationException)
                        {
                            return err_stat;
                        }

                        if (retval1 != null)
                        {
                            header h1 = retval1.header;
                            body b1 = retval1.body;

                            if (h1 != null)
                            {
                                if (h1.OK != null)
                                {
                                    // On success the header's query, which carries the server's
                                    // cursor, becomes the next request, so the next pass continues
                                    // from where this page stopped.
                                    q1 = h1.query;
                                    String cur1 = q1.cursor;
                                    if (cur1 == null)
                                    {
                                        end_flag = true;//End of while loop and check next concentnator outlet.
                                    }
                                }
                                // An error header only ends paging for this tap. Its text is read
                                // but not kept, and the outer loop moves on to the next tap.
                                if (h1.error != null)
                                {
                                    System.String err;
                                    System.String errstr;
                                    err = h1.error.type;
                                    errstr = h1.error.Value;
                                    end_flag = true;
                                }
                            }
                            if (b1 != null)
                            {
                                pointSet[] psRetArray = b1.pointSet;
                                point[] ntRetArray = b1.point;

                                for (i = 0; psRetArray != null && i < psRetArray.Length; i++)
                                {
                                }

                                // Only each value's time is used here: it is compared with the
                                // running earliest time. For example, if StopTime1 is the call
                                // time and values stamped 08:00 and 07:30 come back, StopTime1
                                // ends at 07:30.
                                for (i = 0; ntRetArray != null && i < ntRetArray.Length; i++)
                                {
                                    id = ntRetArray[i].id;//pointのidフィールド（出力アドレス）
                                    value[] ReadValueArray = ntRetArray[i].value;

                                    for (stopcnt = 0; ReadValueArray != null && stopcnt < ReadValueArray.Length; stopcnt++)
                                    {
                                        RetTime = ReadValueArray[stopcnt].time;
                                        String Val1 = ReadValueArray[stopcnt].Value;
                                        if (StopTime1 > RetTime)
                                        {
                                            StopTime1 = RetTime; 
                                        }
                                    }
                                }//for ntRetArray・・・pointの配列
                            }//b1 != null
                        }
                    }
                    // Each tap gets its own client, aborted here once its paging ends. The finally
                    // block also aborts whichever client proxy1 last referred to.
                    proxy1.Abort();
                }

                // Resetting err_count gives stage two its own three attempts at the address.
                err_count = 0;
                // StopTime[0] stores the earliest time as DateTime.ToString text in the current
                // culture. Stage three reads it back with DateTime.Parse, which relies on that
                // same culture.
                StopTime.Add(StopTime1.ToString());
                // datetimenow fixes the upper bound of the log search once, so stage two has one
                // stable end time.
                DateTime datetimenow = DateTime.Now;

                /*--------------------------------------------------------------------------*/
                //計測停止情報を取得
                //計測停止時刻を得るための検索
                query q3 = new query();
                // Stage two: one key on the LOG point, with no select, asks for every log entry
                // from the earliest time up to now.
                q3.id = Guid.NewGuid().ToString();
                q3.type = queryType.storage;
                q3.key = new key[1];
                pp = 0;
                q3.key[pp] = new key();
                q3.key[pp].attrName = attrNameType.time;

                q3.key[pp].gteq = StopTime1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q3.key[pp].lt = datetimenow.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                // The bounds the key keeps are the forms built here, and they replace the ones set
                // just above. The format gives "yyyy-MM-dd HH:mm:ss+09:00", and replacing the
                // space with T turns it into ISO 8601 "yyyy-MM-ddTHH:mm:ss+09:00". The +09:00 is
                // literal text, added whatever the DateTime's own Kind or offset is.
                TimeStop = datetimenow.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                TimeStop = TimeStop.Replace(' ', 'T');
                q3.key[pp].lt = TimeStop;
                TimeStop = StopTime1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                TimeStop = TimeStop.Replace(' ', 'T');
                q3.key[pp].gteq = TimeStop;

                // Storage mode names the point PrefixAdrs + "LOG"; otherwise the fixed system/LOG
                // address is used.
                if (!fStorage)
                {
                    q3.key[pp].id = "http://telterix.com/SmartMultiTap/SmaJoint/system/LOG";
                }
                else
                {
                    q3.key[pp].id = PrefixAdrs + "LOG";
                }
                pp++;//url
                /*--------------------------------------------------------------------------*/
                //通信　呪文
                proxy3 = new FIAPServiceSoapClient();
                // Same address setup as stage one. Because of the reset above, its retry count
                // starts again from zero.
                while (true)
                {
                    try
                    {
                        if (!fStorage)
                        {
                            proxy3.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        else
                        {
                            proxy3.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        break;
                    }
                    catch (UriFormatException)
                    {
                        err_count++;//アドレスエラーが頻発するようなので、再度取得を試みる?
                        if (err_count < 3)
                        {
                            continue;
                        }
                        else
                        {
                            return err_stat;
                        }
                    }
                }
                /*--------------------------------------------------------------------------*/
                //送信　呪文
                end_flag = false;
                // Stage two pages with the cursor the same way as stage one. Here, however, an
                // error header ends the whole method with 0 instead of just stopping the loop.
                while (end_flag == false)
                {
                    transport retval3 = new transport();
                    retval3.header = new header();
                    retval3.header.query = q3;
                    try
                    {
                        proxy3.query(ref retval3);
                    }
                    catch (EndpointNotFoundException)
                    {
                        return err_stat;
                    }
                    catch (ProtocolException)
                    {
                        return err_stat;
                    }
                    catch (TimeoutException)
                    {
                        return err_stat;
                    }
                    catch (CommunicationException)
                    {
                        return err_stat;
                    }
                    /*--------------------------------------------------------------------------*/
                    //結果
                    if (retval3 != null)
                    {
                        header h3 = retval3.header;
                        body b3 = retval3.body;

                        if (h3 != null)
                        {
                            if (h3.OK != null)
                            {
                                q3 = h3.query;
                                String cur3 = q3.cursor;
                                if (cur3 == null)
                                {
                                    end_flag = true;
                                }
                            }
                            if (h3.error != null)
                            {
                                System.String err;
                                System.String errstr;

                                err = h3.error.type;
                                errstr = h3.error.Value;
                                return err_stat;
                            }
                        }
                        if (b3 != null)
                        {
                            pointSet[] psRetArray = b3.pointSet;
                            point[] ntRetArray = b3.point;

                            for (i = 0; psRetArray != null && i < psRetArray.Length; i++)
                            {
                            }

                            for (i = 0; ntRetArray != null && i < ntRetArray.Length; i++)
                            {
                                id = ntRetArray[i].id;
                                value[] ReadValueArray = ntRetArray[i].value;

                                for (stopcnt = 0; ReadValueArray != null && stopcnt < ReadValueArray.Length; stopcnt++)
                                {
                                    RetTime = ReadValueArray[stopcnt].time;
                                    String[] Val1 = new String[2];
                                    Val1[1] = ReadValueArray[stopcnt].Value;

                                    // A log entry counts only if its whole text compares equal to
                                    // the measure-stop message. Substring(0, Length) is the full
                                    // string, and String.Compare uses the current culture's rules.
                                    // A null value is skipped before Substring can throw.
                                    if (Val1[1] != null && String.Compare(Val1[1].Substring(0, Val1[1].Length), "[INFO ] : SYSTEM : measure stop.") == 0)
                                    {
                                        // Stop times are appended after StopTime[0] in the order
                                        // the server returns them, again as current-culture text.
                                        StopTime.Add(RetTime.ToString());
                                    }
                                }
                            }
                        }//if(b3 != null)               
                    }
                }
                proxy3.Abort();
                // Resetting err_count gives stage three its own retry budget for the address.
                err_count = 0;
                //計測停止時刻の一覧を返す
                /*--------------------------------------------------------------------------*/
                //計測停止件数を取得
                //計測停止時刻を得るための検索
                query q4 = new query();
                // Stage three: for each stop time after StopTime[0], one query is built and sent.
                // It has one maximum-select key per tap and outlet, each on that outlet's POWER
                // point.
                q4.id = Guid.NewGuid().ToString();
                q4.type = queryType.storage;
                // One key per outlet: 4 taps × 8 outlets = 32 keys are filled below.
                q4.key = new key[TapCountMax * ConcentCountMax];
                // The loop starts at 1. With no measure-stop entries in the log, StopTime has one
                // element, no query is sent, StopData stays empty, and the method still returns 1.
                for (stopcntz = 1; stopcntz < StopTime.Count; stopcntz++)
                {   
                    //tap1
                    //tap2
                    //tap3
                    //tap4
                    pp = 0;
                    // pp restarts at 0 for each stop time and counts taps from 0 and outlets from
                    // 1, so each key sits at ii * ConcentCountMax + (uu - 1). For example, tap 1,
                    // outlet 1 lands at index ConcentCountMax, and the last pair fills the array's
                    // last slot. The same q4 and key array are rewritten for every stop time.
                    for (ii = 0; ii < TapCountMax; ii++)
                    {
                        for (uu = 1; uu <= ConcentCountMax; uu++)
                        {
                            q4.key[pp] = new key();
                            q4.key[pp].attrName = attrNameType.time;
                            q4.key[pp].select = selectType.maximum;
                            q4.key[pp].selectSpecified = true;

                            TimeStop = (String)StopTime[stopcntz - 1];//一つ前の計測停止時刻
                            StopTime1 = DateTime.Parse(TimeStop);
                            q4.key[pp].gteq = StopTime1.ToString("yyyy-MM-dd HH:mm:ss+09:00");

                            TimeStop = (String)StopTime[stopcntz];//次の計測停止時刻
                            StopTime1 = DateTime.Parse(TimeStop);
                            q4.key[pp].lt = StopTime1.ToString("yyyy-MM-dd HH:mm:ss+09:00");

                            // The final lt is StopTime[stopcntz], converted to the T-separated
                            // form, and it replaces the value set just above.
                            TimeStop = (String)StopTime[stopcntz];
                            StopTime1 = DateTime.Parse(TimeStop);
                            TimeStop = StopTime1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            TimeStop = TimeStop.Replace(' ', 'T');
                            q4.key[pp].lt = TimeStop;
                            // The final gteq is StopTime[0], and it replaces the value taken from
                            // the previous stop time. So every stage-three query starts at the
                            // earliest time and only its end moves: with stop times S1 and S2, the
                            // first covers StopTime[0] to S1 and the second StopTime[0] to S2.
                            TimeStop = (String)StopTime[0];
                            StopTime1 = DateTime.Parse(TimeStop);
                            TimeStop = StopTime1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                            TimeStop = TimeStop.Replace(' ', 'T');
                        
                            q4.key[pp].gteq = TimeStop;
                            if (!fStorage)
                            {
                                q4.key[pp].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + ii.ToString() + "/Outlet/" + uu.ToString() + "/POWER";

                            }
                            else
                            {
                                q4.key[pp].id = PrefixAdrs + "Tap/" + ii.ToString() + "/Outlet/" + uu.ToString() + "/POWER";

                            }
                            pp++;
                        }
                    }
                    //通信　呪文
                    /*--------------------------------------------------------------------------*/
                    proxy4 = new FIAPServiceSoapClient();

                    // A new client is made for each stop time and aborted in the finally right
                    // after its single request.
                    while (true)
                    {
                        try
                        {
                            if (!fStorage)
                            {
                                proxy4.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                            }
                            else
                            {
                                proxy4.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                            }
                            break;
                        }
                        catch (UriFormatException)
                        {
                            err_count++;
                            if (err_count < 3)
                            {
                                continue;
                            }
                            else
                            {
                                return err_stat;
                            }
                        }
                    }
                    /*--------------------------------------------------------------------------*/
                    //送信　呪文
                    transport retval4 = new transport();
                    retval4.header = new header();
                    retval4.header.query = q4;
                    // Stage three sends each query once and does not follow a cursor. The finally
                    // aborts proxy4 after the call whether it succeeded or threw.
                    try
                    {
                        proxy4.query(ref retval4);
                    }
                    catch (EndpointNotFoundException)
                    {
                        return err_stat;
                    }
                    catch (ProtocolException)
                    {
                        return err_stat;
                    }
                    catch (TimeoutException)
                    {
                        return err_stat;
                    }
                    catch (CommunicationException)
                    {
                        return err_stat;
                    }
                    finally
                    {
                        proxy4.Abort();
                    }
                    if (retval4 != null)
                    {
                        header h4 = retval4.header;
                        body b4 = retval4.body;
                        /*--------------------------------------------------------------------------*/
                        //結果
                        if (h4 != null)
                        {
                            // The error header is read but does not stop stage three. Whatever
                            // body came back is still processed.
                            if (h4.error != null)
                            {
                                System.String err;
                                System.String errstr;

                                err = h4.error.type;
                                errstr = h4.error.Value;
                            }
                        }
                        if (b4 != null)
                        {
                            pointSet[] psRetArray = b4.pointSet;
                            point[] ntRetArray = b4.point;

                            for (i = 0; psRetArray != null && i < psRetArray.Length; i++)
                            {
                            }

                            for (i = 0; ntRetArray != null && i < ntRetArray.Length; i++)
                            {
                                id = ntRetArray[i].id;
                                value[] ReadValueArray = ntRetArray[i].value;
                                // Each returned value's text is appended to StopData. A point with
                                // no values adds "0", so every returned point leaves at least one
                                // entry. Entries from all stop times go into the same list in
                                // server order, one stop time after another, with no marker
                                // between them.
                                if (ReadValueArray != null)
                                {
                                    for (stopcnt2 = 0; ReadValueArray != null && stopcnt2 < ReadValueArray.Length; stopcnt2++)
                                    {
                                        RetTime = ReadValueArray[stopcnt2].time;
                                        String Val1 = ReadValueArray[stopcnt2].Value;
                                        StopData.Add(Val1);
                                    }
                                }
                                else
                                {
                                    StopData.Add("0");
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The clients are released on the early returns too.
                if (proxy1 != null) proxy1.Abort();
                if (proxy3 != null) proxy3.Abort();
                if (proxy4 != null) proxy4.Abort();
                // Restored on every exit path, including the early returns, so the process-wide
                // setting does not stay false.
                System.Net.ServicePointManager.Expect100Continue = oldValue;
                // This Exit pairs with the Enter at the top of the try.
                System.Threading.Monitor.Exit(this.syncObject);
            }

            // Reached only when all three stages complete without an early return.
            return 1;//取得成功
        }
        /*---------------------------------------------------------------------------*/
        /*過電流のチェック  1分単位の遮断器データが基準を超えているか*/
        //引数に架、コンセント、検索する時刻のあれこれ
        public UInt32 RsGetOverCheck_Minute(int SmaTapID, int ConcentCount, DateTime StartTime, DateTime EndTime, bool fStorage, String PrefixAdrs, String AccessAdrs)
        {
            // Scans [StartTime, EndTime) one minute at a time for one outlet's POWER readings and
            // records each reading that is smaller than the reading before it. Every path returns
            // 0, address and communication failures included, so the result does not tell success
            // from failure.
            DateTime TimeStart1,TimeEnd1;
            int pp;
            uint err_stat = 0;
            int err_count = 0;
            int ii, jj;
            // Cur holds the previous reading and carries over from one minute window to the next.
            // It starts at 0, and no UInt32 is below 0, so the first reading can never count as a
            // drop.
            UInt32 Cur = 0, Cur2 = 0;
            String id;
            /*------------------------------------------------------------------*/
            //取得する時間のあれこれ？
            TimeEnd1 = StartTime;
            // Example: StartTime 10:00:00 and EndTime 10:02:30 give the windows 10:00–10:01,
            // 10:01–10:02 and 10:02–10:02:30. The last one is clamped to EndTime, and the check at
            // the loop's end then returns. If StartTime is not before EndTime, no query is sent.
            for (TimeStart1 = StartTime; TimeStart1 < EndTime; TimeStart1 = TimeStart1.AddMinutes(1))
            {//ここで実行するたびに1分ずつ取得
                //queryの設定
                query q1 = new query();
                q1.id = Guid.NewGuid().ToString();
                q1.type = queryType.storage;
                q1.key = new key[2];//url関係
                pp = 0;

                TimeEnd1 = TimeStart1.AddMinutes(1);
                if (TimeEnd1 > EndTime)
                {
                    TimeEnd1 = EndTime;
                }
                //url
                q1.key[pp] = new key();
                q1.key[pp].attrName = attrNameType.time;
                q1.key[pp].gteq = TimeStart1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q1.key[pp].lt = TimeEnd1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                // The bounds the key keeps are the T-separated forms built from here on, which
                // replace the ones just set. Each keeps the literal +09:00 suffix.
                String TimeStop = TimeEnd1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                String TimeStop2 = TimeStop.Replace(' ', 'T');
                q1.key[pp].lt = TimeStop2;
                TimeStop = TimeStart1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                TimeStop2 = TimeStop.Replace(' ', 'T');
                q1.key[pp].gteq = TimeStop2;

                // The key has no select, so it asks for every stored POWER record of this tap and
                // outlet in the window. Storage mode puts the path under PrefixAdrs.
                if (!fStorage)
                {
                    q1.key[pp].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/Outlet/" + ConcentCount.ToString() + "/POWER";
                }
                else
                {
                    q1.key[pp].id = PrefixAdrs + "Tap/" + SmaTapID.ToString() + "/Outlet/" + ConcentCount.ToString() + "/POWER";
                }
                pp++;
                /*--------------------------------------------------------------------------*/
                //送受信
                FIAPServiceSoapClient proxy1 = new FIAPServiceSoapClient();

                // err_count lives outside the window loop, so three address failures in total end
                // the whole scan.
                while (true)
                {
                    try
                    {
                        if (!fStorage)
                        {
                            proxy1.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        else
                        {
                            proxy1.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        break;
                    }
                    catch (UriFormatException)
                    {
                        err_count++;
                        if (err_count < 3)
                        {
                            continue;
                        }
                        else
                        {
                            return err_stat;
                        }
                    }
                }
                transport retval1 = new transport();
                retval1.header = new header();
                retval1.header.query = q1;
                // Each window makes one request. The client is aborted in finally right after the
                // call, whether it succeeded or threw.
                try
                {
                    proxy1.query(ref retval1);
                }
                catch (EndpointNotFoundException)
                {
                    return err_stat;
                }
                catch (ProtocolException)
                {
                    return err_stat;
                }
                catch (TimeoutException)
                {
                    return err_stat;
                }
                catch (CommunicationException)
                {
                    return err_stat;
                }
                finally
                {
                    proxy1.Abort();
                }
                if (retval1 != null)
                {
                    header h1 = retval1.header;
                    body b1 = retval1.body;
                    //結果
                    if (h1 != null)
                    {
                        // The returned query and its cursor are read here but never used to fetch
                        // further pages.
                        if (h1.OK != null)
                        {
                            q1 = h1.query;
                            String cur1 = q1.cursor;
                        }
                        // An error header is read but otherwise ignored, and the body is still
                        // processed.
                        if (h1.error != null)
                        {
                            System.String err;
                            System.String errstr;
                            err = h1.error.type;
                            errstr = h1.error.Value;
                        }
                    }
                    if (b1 != null)
                    {
                        pointSet[] psRetArray = b1.pointSet;
                        point[] ntRetArray = b1.point;

                        for (ii = 0; psRetArray != null && ii < psRetArray.Length; ii++)
                        {
                        }

                        for (ii = 0; ntRetArray != null && ii < ntRetArray.Length; ii++)
                        {
                            id = ntRetArray[ii].id;
                            value[] ReadValueArray = ntRetArray[ii].value;
                            if (ReadValueArray != null)
                            {
                                for (jj = 0; ReadValueArray != null && jj < ReadValueArray.Length; jj++)
                                {
                                    DateTime RetTime = ReadValueArray[jj].time;
                                    String Val1 = ReadValueArray[jj].Value;
                                    // UInt32.Parse throws on a null, negative or non-numeric
                                    // value, and nothing in this method catches it, so such a
                                    // reading ends the scan with an exception.
                                    Cur2 = UInt32.Parse(Val1);
                                    // Example: readings 120, 150, 90 in that order. 150 after 120
                                    // is not a drop; 90 after 150 is, so the time of the 90
                                    // reading is recorded.
                                    if (Cur > Cur2)
                                    {
                                        // The list index is SmaTapID * ConcentCountMax +
                                        // (ConcentCount - 1), with taps counted from 0 and outlets
                                        // from 1, so tap 1, outlet 1 maps to ConcentCountMax.
                                        // OverTime and OverData each gain one entry per drop, so
                                        // their entries stay paired by position.
                                        OverTime[(SmaTapID) * ConcentCountMax + (ConcentCount - 1)].Add(RetTime.ToString());
                                        UInt32 ValWork1;
                                        // OverData gets this fixed number for every drop, not the
                                        // reading itself.
                                        ValWork1 = 2000000000;
                                        OverData[(SmaTapID) * ConcentCountMax + (ConcentCount - 1)].Add(ValWork1.ToString());
                                    }
                                    Cur = Cur2;
                                }
                            }
                        }
                    }
                }
                // Returns after the window that ends exactly at EndTime, whether that window was
                // clamped or fell on a minute boundary.
                if (TimeEnd1 == EndTime)
                {
                    TimeStart1 = EndTime;
                    return 0;
                }
            }
            return 0;
        }
        
        /*---------------------------------------------------------------------------*/
        /*過電流のチェック　1時間単位の遮断器データが基準を超えているかチェック*/
        public UInt32 RsGetOverCheck_Hour(int SmaTapID,int ConcentCount, DateTime StartTime,DateTime EndTime,bool fStorage, String PrefixAdrs,String AccessAdrs)
        {         
            // Splits [StartTime, EndTime) into hour windows. For each, one query asks for the
            // minimum-select and maximum-select POWER records of one outlet. When a value of the
            // first returned point is greater than a value of a later point, RsGetOverCheck_Minute
            // runs over that hour. Every path returns 0, and the minute scan's own result is
            // dropped.
            DateTime TimeStart1, TimeEnd1;
            int pp;
            int err_count = 0;
            TimeEnd1 = StartTime;
            int ii,jj;
            uint Cur, Cur2;
            String id;
            /*------------------------------------------------------------------*/
            //queryの設定
            for (TimeStart1 = StartTime; TimeStart1 < EndTime; TimeStart1 = TimeStart1.AddHours(1))
            {
                // err_stat is declared per window but stays 0, so the early returns give the same
                // 0 as a finished scan.
                uint err_stat = 0;
                query q1 = new query();
                q1.id = Guid.NewGuid().ToString();
                q1.type = queryType.storage;
                q1.key = new key[2];
                pp = 0;
                // Example: 09:00 to 11:30 gives the windows 09:00–10:00, 10:00–11:00 and
                // 11:00–11:30, the last clamped to EndTime.
                TimeEnd1 = TimeStart1.AddHours(1);
                if (TimeEnd1 > EndTime)
                {
                    TimeEnd1 = EndTime;
                }
                /*--------------------------------------------------------------------------*/
                //url
                q1.key[pp] = new key();
                q1.key[pp].attrName = attrNameType.time;
                // Key 0 asks for the earliest stored record of the POWER point within the window.
                q1.key[pp].select = selectType.minimum;
                q1.key[pp].selectSpecified = true;
                q1.key[pp].gteq = TimeStart1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q1.key[pp].lt = TimeEnd1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                String TimeStop = TimeEnd1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                String TimeStop2 = TimeStop.Replace(' ', 'T');
                // As in the minute scan, the T-separated bounds set here replace the ones set just
                // above. The same is done for key 1.
                q1.key[pp].lt = TimeStop2;
                TimeStop = TimeStart1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                TimeStop2 = TimeStop.Replace(' ', 'T');
                q1.key[pp].gteq = TimeStop2;

                if (!fStorage)
                {
                    q1.key[pp].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/Outlet/" + ConcentCount.ToString() + "/POWER";
                }
                else
                {
                    q1.key[pp].id = PrefixAdrs + "Tap/" + SmaTapID.ToString() + "/Outlet/" + ConcentCount.ToString() + "/POWER";
                }
                pp++;
                q1.key[pp] = new key();
                q1.key[pp].attrName = attrNameType.time;
                // Key 1 names the same POWER point with a maximum select, asking for the latest
                // record in the same window.
                q1.key[pp].select = selectType.maximum;
                q1.key[pp].selectSpecified = true;
                q1.key[pp].gteq = TimeStart1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                q1.key[pp].lt = TimeEnd1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                TimeStop = TimeEnd1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                TimeStop2 = TimeStop.Replace(' ', 'T');
                q1.key[pp].lt = TimeStop2;
                TimeStop = TimeStart1.ToString("yyyy-MM-dd HH:mm:ss+09:00");
                TimeStop2 = TimeStop.Replace(' ', 'T');
                q1.key[pp].gteq = TimeStop2;

                if (!fStorage)
                {
                    q1.key[pp].id = "http://telterix.com/SmartMultiTap/SmaJoint/Tap/" + SmaTapID.ToString() + "/Outlet/" + ConcentCount.ToString() + "/POWER";
                }
                else
                {
                    q1.key[pp].id = PrefixAdrs + "Tap/" + SmaTapID.ToString() + "/Outlet/" + ConcentCount.ToString() + "/POWER";
                }
                pp++;
                /*--------------------------------------------------------------------------*/
                //通信　呪文
                FIAPServiceSoapClient proxy1 = new FIAPServiceSoapClient();

                // err_count is declared once for the whole method, so three address failures
                // across all windows end the scan with 0.
                while (true)
                {
                    try
                    {
                        if (!fStorage)
                        {
                            proxy1.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        else
                        {
                            proxy1.Endpoint.Address = new System.ServiceModel.EndpointAddress(AccessAdrs);
                        }
                        break;
                    }
                    catch (UriFormatException)
                    {
                        err_count++;
                        if (err_count < 3)
                        {
                            continue;
                        }
                        else
                        {
                            return err_stat;
                        }
                    }
                }
                /*--------------------------------------------------------------------------*/
                //送信　呪文
                transport retval1 = new transport();
                retval1.header = new header();
                retval1.header.query = q1;
                // Each window makes one request with no cursor paging. The client is aborted in
                // finally right after the call.
                try
                {
                    proxy1.query(ref retval1);
                }
                catch (EndpointNotFoundException)
                {
                    return err_stat;
                }
                catch (ProtocolException)
                {
                    return err_stat;
                }
                catch (TimeoutException)
                {
                    return err_stat;
                }
                catch (CommunicationException)
                {
                    return err_stat;
                }
                finally
                {
                    proxy1.Abort();
                }
                /*--------------------------------------------------------------------------*/
                //結果
                if (retval1 != null)
                {
                    header h1 = retval1.header;
                    body b1 = retval1.body;

                    if (h1 != null)
                    {
                        if (h1.OK != null)
                        {
                            q1 = h1.query;
                            String cur1 = q1.cursor;
                        }
                        // An error header is read but ignored, and the body is still processed.
                        if (h1.error != null)
                        {
                            System.String err;
                            System.String errstr;
                            err = h1.error.type;
                            errstr = h1.error.Value;
                        }
                    }

                    if (b1 != null)
                    {
                        pointSet[] psRetArray = b1.pointSet;
                        point[] ntRetArray = b1.point;

                        for (ii = 0; psRetArray != null && ii < psRetArray.Length; ii++)
                        {
                        }
                        // Cur and Cur2 are reset for each window, so one hour's comparison never
                        // uses readings from another hour.
                        Cur=0;
                        Cur2=0;
                        for (ii = 0; ntRetArray != null && ii < ntRetArray.Length; ii++)
                        {
                            id = ntRetArray[ii].id;
                            value[] ReadValueArray = ntRetArray[ii].value;
                            if (ReadValueArray != null)
                            {
                                for (jj = 0; ReadValueArray != null && jj < ReadValueArray.Length; jj++)
                                {
                                    DateTime RetTime = ReadValueArray[jj].time;
                                    String Val1 = ReadValueArray[jj].Value;
                                    // The first returned point's values set Cur, and values of any
                                    // later point are compared with it. Which point comes first
                                    // follows the server's reply order. Example: first 500, later
                                    // 480 starts the minute scan; first 480, later 500 does not.
                                    // UInt32.Parse throws, uncaught, on text that is not an
                                    // unsigned integer.
                                    if (ii == 0)
                                    {
                                        Cur = UInt32.Parse(Val1);

                                    }
                                    else
                                    {
                                        Cur2 = UInt32.Parse(Val1);
                                        if (Cur > Cur2)
                                        {
                                            // The minute scan covers only this hour window and
                                            // appends to OverTime and OverData. If several later
                                            // values are smaller than Cur, it runs once for each
                                            // of them, adding its entries again every time.
                                            RsGetOverCheck_Minute(SmaTapID, ConcentCount, TimeStart1, TimeEnd1, fStorage, PrefixAdrs, AccessAdrs);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Returns after the window that reaches EndTime.
                if (TimeEnd1 == EndTime)
                {
                    TimeStart1 = EndTime;
                    return 0;
                }
            }
            return 0;
        }

    }
}
