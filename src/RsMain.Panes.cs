/*
 * Switches the right-hand panel between settings and data panes when a node in the gateway tree is
 * selected, and refreshes the visible graph or live-data pane on F5. Before anything is built,
 * each open pane is hidden; panes with unsaved edits ask first, and a No cancels the switch. The
 * selected node's image index then picks a case. Each case reuses the pane cached in its field or
 * constructs one, writes the gateway name from an ancestor's Tag into both the pane and the shared
 * SmaJointName, refreshes names, loads data, stores the pane back and hands it to the panel. The
 * sequential structs mirror native SNMP and IP address table layouts for interop.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Runtime.InteropServices;
using System.ServiceModel.Channels;
using System.ServiceModel;
using Microsoft.Win32;
using System.Drawing;
using System.Timers;
using System.Drawing.Drawing2D;
using System.Resources;

namespace SmartMultiTap
{
    public partial class RsMain : Form
    {
        /// <summary>
        /// Handles a tree selection. Every open pane is hidden first, and each pane with unsaved
        /// changes asks for confirmation. Answering No returns at once, so the selected pane is not
        /// opened and panes already hidden stay hidden. The selected node's image index then picks
        /// which pane to build or reuse.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // cNode is the parent of the selection and is null for a root node. Every case that
            // reads cNode.Parent therefore needs the selection to sit at least two levels deep, and
            // the Parent.Parent cases need it three levels deep.
            TreeNode cNode = treeView.SelectedNode.Parent;

            // The checks run in a fixed order: SmaJoint, network, mail, IEEE1888, time, measure,
            // trap, strip, power, return, name, threshold and timer panes, then the data panes. A
            // No on the time pane, for example, leaves the SmaJoint, network, mail and IEEE1888
            // panes already hidden while the measure pane and those after it stay as they were.
            if (fRsSmaJoint != null)
            {
                // Confirming the discard clears the dirty flag. The same pane can then be hidden
                // later without prompting again, though the edited controls keep their values.
                if (fRsSmaJoint.fChanged == true)
                {
                    // Only DialogResult.No stops the switch, and Yes falls through to the hide.
                    // Every pane uses the same message text, and only the caption changes to name
                    // the pane.
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaJoint設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        // Returning here skips the switch, the closing TimerLabelShow(false) and
                        // the resize. Because this is AfterSelect, the tree already shows the new
                        // node as selected.
                        return;
                    }
                    else
                    {
                        fRsSmaJoint.fChanged = false;
                    }
                }
                // Hide keeps the form object and its control values. The switch below reuses the
                // same instance when its node is chosen again.
                fRsSmaJoint.Hide();
            }
            // The network pane keeps its own flag, fChanged_NetWork, rather than the plain
            // fChanged that the SmaJoint and strip panes use.
            if (fRsSmaJointNetWork != null)
            {
                if (fRsSmaJointNetWork.fChanged_NetWork == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaJoint NetWork設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaJointNetWork.fChanged_NetWork = false;
                    }
                }
                fRsSmaJointNetWork.Hide();
            }
            if (fRsSmaJointMail != null)
            {
                // The mail pane tracks SMTP edits and mail edits separately, so either one is
                // enough to prompt, and both flags are cleared together.
                if (fRsSmaJointMail.fChanged_SMTP == true || fRsSmaJointMail.fChanged_Mail == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaJoint メール設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaJointMail.fChanged_SMTP = false;
                        fRsSmaJointMail.fChanged_Mail = false;
                    }
                }
                fRsSmaJointMail.Hide();
            }
            // Same prompt-then-hide pattern for the IEEE1888 pane, keyed on its single flag.
            if (fRsSmaJointIEEE1888 != null)
            {
                if (fRsSmaJointIEEE1888.fChanged_IEEE1888 == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaJoint IEEE1888設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaJointIEEE1888.fChanged_IEEE1888 = false;
                    }
                }
                fRsSmaJointIEEE1888.Hide();
            }
            if (fRsSmaJointTime != null)
            {
                // NTP edits and time edits each set their own flag, and both are reset once the
                // discard is confirmed.
                if (fRsSmaJointTime.fChanged_NTP == true || fRsSmaJointTime.fChanged_Time == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaJoint 時刻設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaJointTime.fChanged_NTP = false;
                        fRsSmaJointTime.fChanged_Time = false;
                    }
                }
                fRsSmaJointTime.Hide();
            }
            // The measure pane is the last gateway settings pane that can block the switch. The
            // trap pane after it is never asked.
            if (fRsSmaJointMeasure != null)
            {
                if (fRsSmaJointMeasure.fChanged_Measure == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaJoint 計測設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaJointMeasure.fChanged_Measure = false;
                    }
                }
                fRsSmaJointMeasure.Hide();
            }
            // The trap pane has no dirty flag, so it is hidden without asking.
            if (fRsSmaJointTrap != null)
            {
                fRsSmaJointTrap.Hide();
            }
            // The strip pane shares the field name fChanged with the SmaJoint pane, but each flag
            // belongs to its own form.
            if (fRsSmaTap != null)
            {
                if (fRsSmaTap.fChanged == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaTap設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaTap.fChanged = false;
                    }
                }
                fRsSmaTap.Hide();
            }
            // The power, return and name panes each have one dirty flag, and each is cleared on
            // Yes before the hide.
            if (fRsSmaTapPower != null)
            {
                if (fRsSmaTapPower.fChanged_Power == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaTap 電源設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaTapPower.fChanged_Power = false;
                    }
                }
                fRsSmaTapPower.Hide();
            }
            if (fRsSmaTapReturn != null)
            {
                if (fRsSmaTapReturn.fChanged_Return == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaTap 復帰時設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaTapReturn.fChanged_Return = false;
                    }
                }
                fRsSmaTapReturn.Hide();
            }
            if (fRsSmaTapName != null)
            {
                if (fRsSmaTapName.fChanged_Name == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "SmaTap 名前設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsSmaTapName.fChanged_Name = false;
                    }
                }
                fRsSmaTapName.Hide();
            }
            // The threshold pane and the timer pane after it are the last two that can cancel the
            // switch.
            if (fRsThreshold != null)
            {
                if (fRsThreshold.fChanged_Threshold == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "閾値設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsThreshold.fChanged_Threshold = false;
                    }
                }
                fRsThreshold.Hide();
            }
            if (fRsTimer != null)
            {
                if (fRsTimer.fChanged_Timer == true)
                {
                    DialogResult dRet = MessageBox.Show("変更項目があります。\n設定せずによろしいですか？", "タイマー設定", MessageBoxButtons.YesNo);
                    if (dRet == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        fRsTimer.fChanged_Timer = false;
                    }
                }
                fRsTimer.Hide();
            }
            // The live-data, log, graph, save and search panes have no dirty flags and are hidden
            // without a prompt.
            if (fRsNewData != null)
            {
                fRsNewData.Hide();
            }
            if (fRsLogData != null)
            {
                fRsLogData.Hide();
            }
            if (fRsGraph != null)
            {
                fRsGraph.Hide();
            }
            if (fRsSave != null)
            {
                fRsSave.Hide();
            }
            if (fRsSearch != null)
            {
                fRsSearch.Hide();
            }
            // The 60-second timers of the graph pane and the live-data pane are stopped whenever
            // the selection changes. Only the graph and live-data cases go on to refresh those
            // panes when they are reselected.
            if (fRsGraph != null)
            {
                fRsGraph.timer_60.Enabled = false;
            }
            if (fRsNewData != null)
            {
                fRsNewData.timer_60.Enabled = false;
            }

            // TimerLabelShow(true) and TimerLabelShow(false) bracket the pane setup below, so the
            // label stays visible while data is fetched.
            TimerLabelShow(true);


            // openForm receives the pane to host. It stays null for nodes 1, 7, 8, 11 and 22 and
            // for any index with no case, so no pane is added to the panel and every pane hidden
            // above stays hidden.
            Form openForm = null;

            // Image indexes are the routing key. Cases 2 to 6 read from storage (fStorage true),
            // while cases 18 to 21 read directly from the gateway endpoint (fStorage false). Cases
            // 23 to 38 cover the four strips, with three settings nodes per strip.
            switch (treeView.SelectedNode.SelectedImageIndex)
            {
                //SmaJoint 表示
                case 0:
                    // Every pane case follows one pattern. The cached field is reused when set;
                    // otherwise a new pane is built with this main form passed in. The field is
                    // assigned only after setup, so the next selection finds the same instance.
                    RsSmaJoint fSmaJoint;
                    if (fRsSmaJoint == null)
                    {
                        fSmaJoint = new RsSmaJoint(this);
                    }
                    else
                    {
                        fSmaJoint = fRsSmaJoint;
                    }
                    // At the top level the gateway name is stored on the selected node itself. In
                    // the other cases it is taken from an ancestor's Tag.
                    fSmaJoint.SmaJointName = (string)treeView.SelectedNode.Tag;
                    // In every case the main form's SmaJointName is set before RsGetNameAll runs.
                    // The name refresh therefore always follows the gateway that was just
                    // selected.
                    SmaJointName = fSmaJoint.SmaJointName;
                    // Refreshes the gateway name and the per-strip name arrays (MainTapName,
                    // MainConcentName*) for the newly chosen gateway before the pane uses them.
                    RsGetNameAll(true, true, true, true, true, true);
                    // Activate and GetData run before the pane is added to the panel. A new pane
                    // is only shown after the switch, once openForm is hosted.
                    fSmaJoint.Activate();
                    fSmaJoint.RsSmaJoint_GetData();

                    fRsSmaJoint = fSmaJoint;

                    openForm = fRsSmaJoint;
                    // The SmaJoint node is a root, so cNode is null here. This case never
                    // dereferences it.
                    break;
                //Tap 表示
                case 1:
                    {
                        //タップ情報
                        openForm = null;
                    }
                    // Strip information nodes open nothing. With the other panes hidden above, no
                    // pane is shown for this selection.
                    break;
                //新規データ表示
                case 2:
                    // Live-data nodes sit two levels under the gateway node, so cNode.Parent
                    // carries the gateway name in its Tag.
                    RsNewData fNewData;
                    if (fRsNewData == null)
                    {
                        fNewData = new RsNewData(this);
                    }
                    else
                    {
                        fNewData = fRsNewData;
                    }

                    fNewData.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fNewData.SmaJointName;

                    // CreateSubKey makes the per-gateway key if it is missing. A missing
                    // RsGraphProfile value comes back as null, and Convert.ToUInt16 turns null
                    // into 0, which selects the first profile.
                    RegistryKey gRegProfile = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName);
                    // A stored value that is not a number in the range 0 to 65535 makes
                    // Convert.ToUInt16 throw. For example, an int of 70000 raises an overflow.
                    ushort wRegProfile = Convert.ToUInt16(gRegProfile.GetValue("RsGraphProfile"));
                    // The key is closed straight after the single read, so it is not held open
                    // while the pane fetches data.
                    gRegProfile.Close();
                    // The profile list is filled before SelectedIndex is set, otherwise the stored
                    // index would point past an empty list.
                    fNewData.RsNewData_SetProfile();
                    // Setting SelectedIndex beyond the filled item count throws. For example, a
                    // stored 5 with only three profiles listed fails here.
                    fNewData.comboBox_Profile.SelectedIndex = wRegProfile;

                    RsGetNameAll(true, true, true, true, true, true);
                    fNewData.Activate();

                    TimerLabelShow(true);
                    // Three addresses are derived from the gateway name: the gateway endpoint, the
                    // storage address and the storage prefix. All three are set before fStorage
                    // and the checks that take them as arguments.
                    fNewData.MySmaJointAdrs = RsEndPointAdrs(fNewData.SmaJointName);
                    fNewData.MyStorageAdrs = RsGetStorageAdrs(fNewData.SmaJointName);
                    fNewData.MyPrefixAdrs = RsGetPrefixAdrs(fNewData.SmaJointName);
                    // fStorage is assigned before the two checks because they receive it as their
                    // first argument.
                    fNewData.fStorage = true;
                    // The total and over checks run against the storage prefix and address while
                    // fStorage is true. In the direct-read cases the prefix is passed as null and
                    // the gateway endpoint is used.
                    RsGetTotalCheck(fNewData.fStorage, fNewData.MyPrefixAdrs, fNewData.MyStorageAdrs);
                    RsGetOverCheck(fNewData.fStorage, fNewData.MyPrefixAdrs, fNewData.MyStorageAdrs);

                    // GetData comes last, once the addresses, the storage flag and both checks are
                    // in place.
                    fNewData.RsNewData_GetData();

                    fRsNewData = fNewData;

                    openForm = fRsNewData;
                    break;
                //グラフ表示
                case 3:
                    // The storage-backed graph follows the live-data setup and adds the axis reset
                    // and the interval.
                    RsGraph fGraph;
                    if (fRsGraph == null)
                    {
                        fGraph = new RsGraph(this);
                    }
                    else
                    {
                        fGraph = fRsGraph;
                    }

                    fGraph.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fGraph.SmaJointName;

                    // Here the names are refreshed before the registry read, while case 2 reads
                    // the profile first. In both cases the gateway name is already set.
                    RsGetNameAll(true, true, true, true, true, true);

                    gRegProfile = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName);
                    wRegProfile = Convert.ToUInt16(gRegProfile.GetValue("RsGraphProfile"));
                    gRegProfile.Close();
                    // fLoad is held false while the profile combo is repopulated and reselected,
                    // then set back to true.
                    fGraph.fLoad = false;
                    fGraph.RsGraph_SetProfile();
                    fGraph.comboBox_Profile.SelectedIndex = wRegProfile;
                    // Clears the saved scroll positions and chart area, so a reused graph pane
                    // starts fresh for the new gateway instead of keeping the previous view.
                    fGraph.AxisPos = 0;
                    fGraph.AxisPos2 = 0;
                    fGraph.MyRsChartArea = null;
                    fGraph.fLoad = true;
                    // Only the storage-backed graph resets SmaTapID to 0. The direct-read graph in
                    // case 19 keeps the last strip that was chosen.
                    fGraph.SmaTapID = 0;
                    // SmaTapID was zeroed just above, before Activate and the data load.
                    fGraph.Activate();
                    TimerLabelShow(true);
                    fGraph.MySmaJointAdrs = RsEndPointAdrs(fGraph.SmaJointName);
                    fGraph.MyStorageAdrs = RsGetStorageAdrs(fGraph.SmaJointName);
                    fGraph.MyPrefixAdrs = RsGetPrefixAdrs(fGraph.SmaJointName);
                    // MyInterval is the per-gateway sampling interval. The F5 handler multiplies
                    // it by the point count to size the visible axis window.
                    fGraph.MyInterval = RsGetInterval(fGraph.SmaJointName);
                    fGraph.fStorage = true;
                    RsGetTotalCheck(fGraph.fStorage, fGraph.MyPrefixAdrs, fGraph.MyStorageAdrs);
                    RsGetOverCheck(fGraph.fStorage, fGraph.MyPrefixAdrs, fGraph.MyStorageAdrs);
                    // GetData runs with fStorage true and the storage addresses filled in, after
                    // both checks.
                    fGraph.RsGraph_GetData();
                    fRsGraph = fGraph;

                    openForm = fRsGraph;
                    break;
                //検索表示
                case 4:
                    // The search pane gets only the gateway name. The checks run on the main form
                    // with the prefix and storage address worked out from SmaJointName in the call
                    // itself.
                    RsSearch fSearch;
                    if (fRsSearch == null)
                    {
                        fSearch = new RsSearch(this);
                    }
                    else
                    {
                        fSearch = fRsSearch;
                    }
                    fSearch.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fSearch.SmaJointName;

                    RsGetNameAll(true, true, true, true, true, true);
                    // Each call works out the prefix and storage address again from SmaJointName,
                    // which was set just above.
                    RsGetTotalCheck(true, RsGetPrefixAdrs(SmaJointName), RsGetStorageAdrs(SmaJointName));
                    RsGetOverCheck(true, RsGetPrefixAdrs(SmaJointName), RsGetStorageAdrs(SmaJointName));
                    fSearch.Activate();
                    fSearch.RsSearch_GetData();

                    fRsSearch = fSearch;

                    openForm = fRsSearch;
                    break;
                //ログ表示
                case 5:

                    // The log cases run no total or over check before fetching, unlike the
                    // live-data, graph, search and save cases.
                    RsLogData fLog;
                    if (fRsLogData == null)
                    {
                        fLog = new RsLogData(this);
                    }
                    else
                    {
                        fLog = fRsLogData;
                    }
                    fLog.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fLog.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fLog.Activate();

                    TimerLabelShow(true);
                    fLog.MySmaJointAdrs = RsEndPointAdrs(fLog.SmaJointName);
                    fLog.MyStorageAdrs = RsGetStorageAdrs(fLog.SmaJointName);
                    fLog.MyPrefixAdrs = RsGetPrefixAdrs(fLog.SmaJointName);
                    fLog.fStorage = true;
                    // The log pane is given all three addresses before GetData, with fStorage set
                    // true here.
                    fLog.RsLogData_GetData();

                    fRsLogData = fLog;

                    openForm = fRsLogData;
                    break;
                //保存表示
                case 6:
                    // Save mirrors search: the checks run against storage addresses computed
                    // inline, and the pane itself only gets the name and the storage flag.
                    RsSave fSave;
                    if (fRsSave == null)
                    {
                        fSave = new RsSave(this);
                    }
                    else
                    {
                        fSave = fRsSave;
                    }
                    fSave.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fSave.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);
                    RsGetTotalCheck(true, RsGetPrefixAdrs(SmaJointName), RsGetStorageAdrs(SmaJointName));
                    RsGetOverCheck(true, RsGetPrefixAdrs(SmaJointName), RsGetStorageAdrs(SmaJointName));

                    fSave.Activate();
                    // fStorage is set after Activate but before GetData, which is the call that
                    // reads it in this case.
                    fSave.fStorage = true;
                    fSave.RsSave_GetData();

                    fRsSave = fSave;

                    openForm = fRsSave;
                    break;
                //結合設定表示
                case 7:
                    //結合詳細情報
                    openForm = null;
                    // The link details node opens nothing, like case 1.
                    break;
                //かんたん設定
                case 8:
                    //接続情報
                    SmaJointName = (string)cNode.Parent.Tag;
                    RsGetNameAll(true, true, true, true, true, true);
                    break;
                //SmaJoint
                case 9:
                    // Network settings node: the pane is built or reused, given the gateway name
                    // and loaded.
                    RsSmaJoint_NetWork fSmaJointNetWork;
                    if (fRsSmaJointNetWork == null)
                    {
                        fSmaJointNetWork = new RsSmaJoint_NetWork(this);
                    }
                    else
                    {
                        fSmaJointNetWork = fRsSmaJointNetWork;
                    }
                    // Settings nodes sit one level below a group node, so the gateway is the
                    // grandparent of the selection's parent.
                    fSmaJointNetWork.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fSmaJointNetWork.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fSmaJointNetWork.Activate();
                    // A single GetData loads the network settings after Activate.
                    fSmaJointNetWork.RsSmaJoint_NetWork_GetData();

                    fRsSmaJointNetWork = fSmaJointNetWork;

                    openForm = fRsSmaJointNetWork;
                    break;
                //メール
                case 10:
                    // The mail pane loads twice, SMTP settings first and then mail settings. This
                    // matches its two dirty flags checked at the top.
                    RsSmaJoint_Mail fSmaJointMail;
                    if (fRsSmaJointMail == null)
                    {
                        fSmaJointMail = new RsSmaJoint_Mail(this);
                    }
                    else
                    {
                        fSmaJointMail = fRsSmaJointMail;
                    }

                    fSmaJointMail.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fSmaJointMail.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fSmaJointMail.Activate();
                    fSmaJointMail.RsSmaJoint_SMTP_GetData();
                    fSmaJointMail.RsSmaJoint_Mail_GetData();

                    fRsSmaJointMail = fSmaJointMail;

                    openForm = fRsSmaJointMail;
                    break;
                //ネットワーク情報
                case 11:
                    //ネットワーク情報
                    SmaJointName = (string)cNode.Parent.Tag;
                    // The network information node, like case 8, opens no pane and only updates
                    // the gateway name and the name cache.
                    RsGetNameAll(true, true, true, true, true, true);
                    break;
                //IEEE1888
                case 12:
                    // IEEE1888 settings node: the gateway name is taken from the grandparent of
                    // cNode, as for the other settings nodes.
                    RsSmaJoint_IEEE1888 fSmaJointIEEE1888;
                    if (fRsSmaJointIEEE1888 == null)
                    {
                        fSmaJointIEEE1888 = new RsSmaJoint_IEEE1888(this);
                    }
                    else
                    {
                        fSmaJointIEEE1888 = fRsSmaJointIEEE1888;
                    }
                    fSmaJointIEEE1888.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fSmaJointIEEE1888.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fSmaJointIEEE1888.Activate();
                    fSmaJointIEEE1888.RsSmaJoint_IEEE1888_GetData();

                    fRsSmaJointIEEE1888 = fSmaJointIEEE1888;

                    openForm = fRsSmaJointIEEE1888;
                    break;
                //時刻
                case 13:
                    // The time pane loads NTP settings and then time settings. These match the
                    // fChanged_NTP and fChanged_Time flags.
                    RsSmaJoint_Time fSmaJointTime;
                    if (fRsSmaJointTime == null)
                    {
                        fSmaJointTime = new RsSmaJoint_Time(this);
                    }
                    else
                    {
                        fSmaJointTime = fRsSmaJointTime;
                    }

                    fSmaJointTime.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fSmaJointTime.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fSmaJointTime.Activate();
                    fSmaJointTime.RsSmaJoint_NTP_GetData();
                    fSmaJointTime.RsSmaJoint_Time_GetData();

                    fRsSmaJointTime = fSmaJointTime;

                    openForm = fRsSmaJointTime;
                    break;
                //計測情報
                case 14:
                    // The measure settings node follows the same build, name, refresh and load
                    // order as the network pane.
                    RsSmaJoint_Measure fSmaJointMeasure;
                    if (fRsSmaJointMeasure == null)
                    {
                        fSmaJointMeasure = new RsSmaJoint_Measure(this);
                    }
                    else
                    {
                        fSmaJointMeasure = fRsSmaJointMeasure;
                    }
                    fSmaJointMeasure.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fSmaJointMeasure.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fSmaJointMeasure.Activate();
                    fSmaJointMeasure.RsSmaJoint_Measure_GetData();

                    fRsSmaJointMeasure = fSmaJointMeasure;

                    openForm = fRsSmaJointMeasure;
                    break;
                //トラップ
                case 15:
                    // The trap pane also receives copies of the name cache after Activate and
                    // before its GetData.
                    RsSmaJoint_Trap fSmaJointTrap;
                    if (fRsSmaJointTrap == null)
                    {
                        fSmaJointTrap = new RsSmaJoint_Trap(this);
                    }
                    else
                    {
                        fSmaJointTrap = fRsSmaJointTrap;
                    }
                    fSmaJointTrap.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fSmaJointTrap.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fSmaJointTrap.Activate();

                    // Copies exactly 4 strip names and 8 outlet names. MainTapName must therefore
                    // hold at least 4 entries, and each MainConcentName* array at least 8.
                    for (int i = 0; i < TapCountMax; i++)
                    {
                        fSmaJointTrap.MyTapName[i] = MainTapName[i];
                    }
                    // The combo box is read on every pass, so one selected index governs all eight
                    // outlets. For example, index 2 copies MainConcentName2[0] through [7] into
                    // MyName[0] through [7].
                    for (int i = 0; i < ConcentCountMax; i++)
                    {
                        // The outlet names follow the strip currently selected in the trap pane's
                        // combo box. If no index from 0 to 3 is selected, MyName is left
                        // unchanged.
                        if (fSmaJointTrap.comboBox_TapID.SelectedIndex == 0)
                        {
                            fSmaJointTrap.MyName[i] = MainConcentName0[i];
                        }
                        else if (fSmaJointTrap.comboBox_TapID.SelectedIndex == 1)
                        {
                            fSmaJointTrap.MyName[i] = MainConcentName1[i];
                        }
                        else if (fSmaJointTrap.comboBox_TapID.SelectedIndex == 2)
                        {
                            fSmaJointTrap.MyName[i] = MainConcentName2[i];
                        }
                        else if (fSmaJointTrap.comboBox_TapID.SelectedIndex == 3)
                        {
                            fSmaJointTrap.MyName[i] = MainConcentName3[i];
                        }
                    }
                    // GetData runs after the strip and outlet names are copied, so the names are
                    // in place when the trap settings load.
                    fSmaJointTrap.RsSmaJoint_Trap_GetData();

                    fRsSmaJointTrap = fSmaJointTrap;

                    openForm = fRsSmaJointTrap;
                    break;
                //閾値設定
                case 16:
                    // Unlike the other settings nodes, the threshold node takes the gateway from
                    // cNode.Parent, two levels up rather than three.
                    RsThreshold fThreshold;
                    if (fRsThreshold == null)
                    {
                        fThreshold = new RsThreshold(this);
                    }
                    else
                    {
                        fThreshold = fRsThreshold;
                    }
                    fThreshold.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fThreshold.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);

                    fThreshold.Activate();

                    for (int i = 0; i < TapCountMax; i++)
                    {
                        fThreshold.MyTapName[i] = MainTapName[i];
                    }
                    for (int i = 0; i < ConcentCountMax; i++)
                    {
                        // The threshold and timer panes always start with the outlet names of
                        // strip 0, whichever strip is involved.
                        fThreshold.MyName[i] = MainConcentName0[i];
                    }
                    // The threshold pane also receives the gateway's interval before its data
                    // loads.
                    fThreshold.MyInterval = RsGetInterval(fThreshold.SmaJointName);

                    fThreshold.RsThreshold_GetData();

                    fRsThreshold = fThreshold;

                    openForm = fRsThreshold;
                    break;
                //タイマー設定
                case 17:

                    // The timer pane is set up like the threshold pane but without an interval.
                    RsTimer fTimer;
                    if (fRsTimer == null)
                    {
                        fTimer = new RsTimer(this);
                    }
                    else
                    {
                        fTimer = fRsTimer;
                    }

                    fTimer.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fTimer.SmaJointName;

                    RsGetNameAll(true, true, true, true, true, true);

                    fTimer.Activate();
                    // The four strip names are copied, followed by the strip 0 outlet names in the
                    // loop below.
                    for (int i = 0; i < TapCountMax; i++)
                    {
                        fTimer.MyTapName[i] = MainTapName[i];
                    }
                    for (int i = 0; i < ConcentCountMax; i++)
                    {
                        fTimer.MyName[i] = MainConcentName0[i];
                    }
                    fTimer.RsTimer_GetData();

                    fRsTimer = fTimer;

                    openForm = fRsTimer;
                    break;
                //新規データ表示
                case 18:
                    // fNewData, gRegProfile and wRegProfile were declared in case 2. All switch
                    // sections share one scope, and each variable is assigned here before it is
                    // read.
                    if (fRsNewData == null)
                    {
                        fNewData = new RsNewData(this);
                    }
                    else
                    {
                        fNewData = fRsNewData;
                    }

                    fNewData.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fNewData.SmaJointName;

                    RsGetNameAll(true, true, true, true, true, true);

                    gRegProfile = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName);
                    wRegProfile = Convert.ToUInt16(gRegProfile.GetValue("RsGraphProfile"));
                    gRegProfile.Close();
                    fNewData.RsNewData_SetProfile();
                    fNewData.comboBox_Profile.SelectedIndex = wRegProfile;

                    fNewData.Activate();

                    TimerLabelShow(true);
                    // Only the endpoint is refreshed in this case. On a reused pane, MyStorageAdrs
                    // and MyPrefixAdrs keep whatever values they already had.
                    fNewData.fStorage = false;
                    fNewData.MySmaJointAdrs = RsEndPointAdrs(fNewData.SmaJointName);
                    // Direct reads pass a null prefix and use the gateway endpoint in place of the
                    // storage address.
                    RsGetTotalCheck(fNewData.fStorage, null, fNewData.MySmaJointAdrs);
                    RsGetOverCheck(fNewData.fStorage, null, fNewData.MySmaJointAdrs);

                    fNewData.RsNewData_GetData();

                    fRsNewData = fNewData;

                    openForm = fRsNewData;
                    break;
                //グラフ表示
                case 19:
                    // fGraph was declared in case 3. The axis and profile reset below matches that
                    // case, but SmaTapID is not reset.
                    if (fRsGraph == null)
                    {
                        fGraph = new RsGraph(this);
                    }
                    else
                    {
                        fGraph = fRsGraph;
                    }

                    fGraph.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fGraph.SmaJointName;

                    RsGetNameAll(true, true, true, true, true, true);

                    gRegProfile = Registry.CurrentUser.CreateSubKey("Software\\SYRATIX Systems\\SmartMultiTap\\" + SmaJointName);
                    wRegProfile = Convert.ToUInt16(gRegProfile.GetValue("RsGraphProfile"));
                    gRegProfile.Close();
                    fGraph.fLoad = false;
                    fGraph.RsGraph_SetProfile();
                    fGraph.comboBox_Profile.SelectedIndex = wRegProfile;
                    fGraph.AxisPos = 0;
                    fGraph.AxisPos2 = 0;
                    fGraph.MyRsChartArea = null;
                    fGraph.fLoad = true;
                    fGraph.Activate();
                    TimerLabelShow(true);
                    fGraph.MySmaJointAdrs = RsEndPointAdrs(fGraph.SmaJointName);
                    // Only the endpoint and interval are refreshed for the direct-read graph. The
                    // storage fields are not assigned.
                    fGraph.MyInterval = RsGetInterval(fGraph.SmaJointName);
                    fGraph.fStorage = false;
                    RsGetTotalCheck(fGraph.fStorage, null, fGraph.MySmaJointAdrs);
                    RsGetOverCheck(fGraph.fStorage, null, fGraph.MySmaJointAdrs);
                    fGraph.RsGraph_GetData();
                    fRsGraph = fGraph;

                    openForm = fRsGraph;
                    break;
                //ログ表示
                case 20:

                    // fLog was declared in case 5 and is assigned on both branches here.
                    if (fRsLogData == null)
                    {
                        fLog = new RsLogData(this);
                    }
                    else
                    {
                        fLog = fRsLogData;
                    }
                    fLog.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fLog.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);
                    fLog.Activate();

                    TimerLabelShow(true);
                    fLog.MySmaJointAdrs = RsEndPointAdrs(fLog.SmaJointName);
                    fLog.MyStorageAdrs = RsGetStorageAdrs(fLog.SmaJointName);
                    fLog.MyPrefixAdrs = RsGetPrefixAdrs(fLog.SmaJointName);
                    // fStorage is false here, but the storage address and prefix are still filled
                    // in, unlike the other direct-read cases.
                    fLog.fStorage = false;
                    fLog.RsLogData_GetData();

                    fRsLogData = fLog;

                    openForm = fRsLogData;
                    break;
                //保存表示
                case 21:
                    // The direct-read save works out the endpoint from SmaJointName in each check
                    // call and passes false with a null prefix.
                    if (fRsSave == null)
                    {
                        fSave = new RsSave(this);
                    }
                    else
                    {
                        fSave = fRsSave;
                    }
                    fSave.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fSave.SmaJointName;
                    RsGetNameAll(true, true, true, true, true, true);
                    RsGetTotalCheck(false, null, RsEndPointAdrs(SmaJointName));
                    RsGetOverCheck(false, null, RsEndPointAdrs(SmaJointName));

                    fSave.Activate();
                    // fStorage false is set before GetData so this save pane reads from the
                    // gateway.
                    fSave.fStorage = false;
                    fSave.RsSave_GetData();

                    fRsSave = fSave;

                    openForm = fRsSave;
                    break;
                //フォワーダ情報
                case 22:
                    //その他詳細情報
                    openForm = null;
                    // The forwarder node opens nothing.
                    break;
                //SmaTap_01 ～ SmaTap_04
                case 23:
                case 24:
                case 25:
                case 26:
                    // Strip nodes sit two levels under the gateway, so cNode.Parent.Tag is the
                    // gateway and the selected node's own Tag is the strip name.
                    RsSmaTap fSmaTap;
                    if (fRsSmaTap == null)
                    {
                        fSmaTap = new RsSmaTap(this);
                    }
                    else
                    {
                        fSmaTap = fRsSmaTap;
                    }
                    fSmaTap.SmaJointName = (string)cNode.Parent.Tag;
                    SmaJointName = fSmaTap.SmaJointName;
                    fSmaTap.SmaTapName = (string)treeView.SelectedNode.Tag;
                    // Indexes 23 to 26 map straight to strip IDs 0 to 3.
                    fSmaTap.SmaTapID = (uint)(treeView.SelectedNode.SelectedImageIndex - 23);

                    RsGetNameAll(true, true, true, true, true, true);
                    fSmaTap.Activate();
                    // The strip ID and name are both set before GetData loads that strip.
                    fSmaTap.RsSmaTap_GetData();

                    fRsSmaTap = fSmaTap;

                    openForm = fRsSmaTap;
                    break;
                //SmaTap＿電源
                case 27:
                // The cast to uint applies to the difference before the division. That difference
                // is never negative because the lowest label is 27. For example, 30 gives (30 -
                // 27) / 3 = 1.
                case 30:
                case 33:
                case 36:
                    RsSmaTap_Power fTapPower;
                    if (fRsSmaTapPower == null)
                    {
                        fTapPower = new RsSmaTap_Power(this);
                    }
                    else
                    {
                        fTapPower = fRsSmaTapPower;
                    }
                    fTapPower.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fTapPower.SmaJointName;
                    // For a settings node the strip name is read from its parent's Tag.
                    fTapPower.SmaTapName = (string)treeView.SelectedNode.Parent.Tag;
                    // The power nodes use indexes 27, 30, 33 and 36, three apart per strip. For
                    // example (36 - 27) / 3 = 3. The return nodes use base 28 and the name nodes
                    // base 29 with the same step.
                    fTapPower.SmaTapID = (uint)(treeView.SelectedNode.SelectedImageIndex - 27) / 3;

                    RsGetNameAll(true, true, true, true, true, true);
                    fTapPower.Activate();
                    fTapPower.RsSmaTap_Power_GetData();

                    fRsSmaTapPower = fTapPower;

                    openForm = fRsSmaTapPower;
                    break;
                //SmaTap＿復帰
                case 28:
                case 31:
                case 34:
                case 37:
                    {
                        // The braces give fTapReturn its own block inside the switch section.
                        RsSmaTap_Return fTapReturn;
                        if (fRsSmaTapReturn == null)
                        {
                            fTapReturn = new RsSmaTap_Return(this);
                        }
                        else
                        {
                            fTapReturn = fRsSmaTapReturn;
                        }
                        fTapReturn.SmaJointName = (string)cNode.Parent.Parent.Tag;
                        SmaJointName = fTapReturn.SmaJointName;
                        fTapReturn.SmaTapName = (string)treeView.SelectedNode.Parent.Tag;
                        // Return nodes use base 28. For example, 34 gives (34 - 28) / 3 = 2.
                        fTapReturn.SmaTapID = (uint)(treeView.SelectedNode.SelectedImageIndex - 28) / 3;

                        RsGetNameAll(true, true, true, true, true, true);
                        fTapReturn.Activate();
                        fTapReturn.RsSmaTap_Return_GetData();

                        fRsSmaTapReturn = fTapReturn;

                        openForm = fRsSmaTapReturn;
                    }
                    break;
                //SmaTap＿名前
                case 29:
                case 32:
                case 35:
                case 38:
                    RsSmaTap_Name fTapName;
                    if (fRsSmaTapName == null)
                    {
                        fTapName = new RsSmaTap_Name(this);
                    }
                    else
                    {
                        fTapName = fRsSmaTapName;
                    }
                    fTapName.SmaJointName = (string)cNode.Parent.Parent.Tag;
                    SmaJointName = fTapName.SmaJointName;
                    fTapName.SmaTapName = (string)treeView.SelectedNode.Parent.Tag;
                    // Name nodes use base 29. For example, 32 gives (32 - 29) / 3 = 1, and 38
                    // gives 3.
                    fTapName.SmaTapID = (uint)(treeView.SelectedNode.SelectedImageIndex - 29) / 3;

                    RsGetNameAll(true, true, true, true, true, true);
                    fTapName.Activate();
                    fTapName.RsSmaTap_Name_GetData();

                    fRsSmaTapName = fTapName;

                    openForm = fRsSmaTapName;
                    break;
            }
            // Every path that reaches the switch ends here, including nodes that open no pane.
            TimerLabelShow(false); 

            if (openForm != null)
            {
                // A pane hosted as a child inside the panel has to be non-top-level before it is
                // added to Controls, or the add throws.
                openForm.TopLevel = false;
                // The pane is pinned to the panel's top-left corner. The resize call below then
                // fits it.
                openForm.Location = new System.Drawing.Point(0, 0);
                this.panel.Controls.Add(openForm);
                openForm.Show();
                // BringToFront puts the pane above the others in the panel's z-order, and those
                // others were hidden earlier in this handler.
                openForm.BringToFront();
            }

            // Re-runs the layout so the newly shown pane fits the panel. This also happens when
            // the selection opened no pane.
            RsMain_Resize(sender, e);
        }


        /// <summary>
        /// Only F5 leads to any action. The early returns leave e.Handled unchanged.
        /// </summary>
        private void RsMain_KeyDown(object sender, KeyEventArgs e)
        {
            // These key combinations and F1 are absorbed here with no action.
            if (e.KeyCode == Keys.P && e.Control)
            {
                return;
            }
            if (e.KeyCode == Keys.J && e.Control)
            {
                return;
            }
            if (e.KeyCode == Keys.A && e.Control)
            {
                return;
            }
            if (e.KeyCode == Keys.F1)
            {
                return;
            }
            // F5 refreshes whichever of the graph and live-data panes is visible.
            if (e.KeyCode == Keys.F5)
            {
                // The graph and live-data checks are independent, so a press refreshes each of
                // them that is currently visible.
                if (fRsGraph != null)
                {
                    if (fRsGraph.Visible == true)
                    {
                        // MyRsChartArea is set to null whenever the graph pane is opened, so this
                        // relies on RsGraph_GetData having assigned it again. The view width comes
                        // out as the point count times the interval; for example 60 points × 60
                        // gives 3600.
                        AxisScaleView MyAxisScaleView = fRsGraph.MyRsChartArea.AxisX.ScaleView;
                        MyAxisScaleView.Size = (double)(fRsGraph.wGraphCount * (long)fRsGraph.MyInterval * 1.0);
                        // Saves the current scroll positions so the refetch can restore the same
                        // view.
                        fRsGraph.AxisPos = MyAxisScaleView.Position;
                        // The secondary X axis gets the same window width, and its position is
                        // saved to AxisPos2 for the refetch.
                        MyAxisScaleView = fRsGraph.MyRsChartArea.AxisX2.ScaleView;
                        MyAxisScaleView.Size = (double)(fRsGraph.wGraphCount * (long)fRsGraph.MyInterval * 1.0);
                        fRsGraph.AxisPos2 = MyAxisScaleView.Position;
                        // RsGraph_GetData runs after both saved positions are in place.
                        fRsGraph.RsGraph_GetData();
                    }
                }
                if (fRsNewData != null)
                {
                    if (fRsNewData.Visible == true)
                    {
                        // The live-data pane has no axis state to keep, so it is simply fetched
                        // again.
                        fRsNewData.RsNewData_GetData();
                    }
                }
            }
        }
        
        // ASN.1 に対応したオブジェクト
        [StructLayout(LayoutKind.Sequential)]
        public struct AsnObjectIdentifier
        {
            /// <summary>
            /// idLength counts the uint sub-identifiers that ids points to. The pointer field needs
            /// the assembly built with unsafe code.
            /// </summary>
            public uint idLength;
            public unsafe uint* ids;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct AsnAny
        {
            /// <summary>
            /// asnType is the tag byte that says which member of the native value union applies.
            /// </summary>
            public byte asnType;
            /// <summary>
            /// Only one byte of the native value union is mirrored here, so this struct is shorter
            /// than the native one and cannot be used in arrays that are marshalled by size.
            /// </summary>
            public byte dummyUnion;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct AsnOctetString
        {
            /// <summary>
            /// stream points to length bytes of data. The bool field marshals as a four-byte Win32
            /// BOOL by default, and it marks whether the buffer was allocated dynamically.
            /// </summary>
            public unsafe byte* stream;
            public uint length;
            public bool dynamic;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct SnmpVarBind
        {
            /// <summary>
            /// Pairs an object identifier with its value, in the field order of the native variable
            /// binding.
            /// </summary>
            public AsnObjectIdentifier name;
            public AsnAny value;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct SnmpVarBindList
        {
            /// <summary>
            /// list points to len consecutive variable bindings.
            /// </summary>
            public unsafe SnmpVarBind* list;
            public uint len;
        }



        //-------------
        // IP アドレスの取得用
        //-------------
        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_IPADDRTABLE
        {
            /// <summary>
            /// dwNumEntries gives how many rows the native call reported.
            /// </summary>
            public int dwNumEntries;
            /// <summary>
            /// The marshaller reads a fixed 8 rows inline. Any rows beyond that in dwNumEntries are
            /// not visible.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public MIB_IPNETROW[] table;
        }

        /// <summary>
        /// Each row lays out five 32-bit ints followed by two 16-bit values with no gaps, for 24
        /// bytes in all. The table struct is therefore 4 + 8 × 24 = 196 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MIB_IPNETROW
        {
            public int dwAddr;
            public int dwIndex;
            public int dwMask;
            public int dwBCastAddr;
            public int dwReasmSize;
            /// <summary>
            /// The two 16-bit fields fill the last four bytes of each row so the layout lines up
            /// with the native row.
            /// </summary>
            public UInt16 unused1;
            public UInt16 unused2;
        }

    }
}
