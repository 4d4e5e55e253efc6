/*
 * Drives the main form RsMain through its data panes. Each test first writes past readings into a
 * registered unit with Units.Write and, one higher, into the storage with Units.WriteStorage. It
 * then runs the form inside Ui.Run, opens a pane by selecting a tree node under the unit or
 * storage access node, works its controls, and collects the list rows, CSV lines or status text
 * that come out. Start and Done bracket most sessions: Start registers Unit1 and points its
 * IEEE1888 HOST at the test storage, and Done closes the form and writes HOST back. The "program"
 * collection keeps xunit from running these tests in parallel with the others in that collection,
 * which share the settings, the units and the current directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SmartMultiTap.Tests
{
    /// <summary>The data panes (J11–J15), from the unit and from the storage it uploads to.</summary>
    [Collection("program")]
    public class DataPaneTests
    {
        /// <summary>
        /// Storage point ids are this prefix plus the unit-relative id, as in the Seed calls
        /// (…/Unit1/Tap/0/Outlet/1/CURRENT) or …/Unit1/LOG for the log line.
        /// </summary>
        const string StoragePrefix = "http://telterix.com/SmartMultiTap/" + Units.Unit1 + "/";

        // Unit1 registered and pointed at the test storage (HOST is restored by Done).
        static RsMain Start()
        {
            // Settings are cleared first so every test starts from the same saved state, not from
            // outlets or checkboxes a previous test saved.
            Ui.ClearSettings();
            Units.Register(Units.Unit1);
            Units.Write(Units.Unit1Address, "system/IEEE1888/HOST", Units.Storage, DateTime.Now);
            RsMain main = new RsMain();
            main.Show();
            Application.DoEvents();
            // Open indexes treeView.Nodes[0], so the tree is built by hand when showing the form
            // and pumping messages left it empty.
            if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
            return main;
        }

        static void Done(RsMain main)
        {
            main.Close();
            Units.Write(Units.Unit1Address, "system/IEEE1888/HOST", "127.0.0.1:8080", DateTime.Now);
        }

        // Opens the pane of the node text under Storageアクセス (storage) or SmaJointアクセス (unit).
        static void Open(RsMain main, bool storage, string text)
        {
            // Single throws when the access node or the item node is missing or appears twice.
            // Setting SelectedNode is what brings up the pane for that node.
            TreeNode access = main.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == (storage ? "Storageアクセス" : "SmaJointアクセス"));
            main.treeView.SelectedNode = access.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        // Past readings of two outlets, written into the unit and into the storage.
        static void Seed(string item, DateTime time, params int[] values)
        {
            // Outlets are numbered from 1, so values[0] goes to Outlet/1. The storage copy gets
            // value + 1, e.g. CURRENT 1200 mA becomes 1201. That is how the assertions tell the
            // two sources apart (1.2 A against 1.201 A).
            for (int o = 1; o <= values.Length; o++)
            {
                string id = "Tap/0/Outlet/" + o + "/" + item;
                Units.Write(Units.Unit1Address, id, values[o - 1].ToString(), time);
                Units.WriteStorage(StoragePrefix + id, (values[o - 1] + 1).ToString(), time);
            }
        }

        // J14: the log lines with their times, from the unit and from the storage.
        [Fact]
        public void Log_pane_lists_the_log_lines_of_the_unit_and_of_the_storage()
        {
            // A fixed past time, so the expected first row can be written out as 2003/04/05
            // 06:07:08.
            DateTime time = new DateTime(2003, 4, 5, 6, 7, 8);
            Units.Write(Units.Unit1Address, "system/LOG", "[INFO ] : TEST : unit line.", time);
            Units.WriteStorage(StoragePrefix + "LOG", "[INFO ] : TEST : storage line.", time);
            Ui.Run(() =>
            {
                RsMain main = Start();
                // The same check runs against the unit (false) and then the storage (true). The
                // expected row is the item text (the time) joined to subitem 1 (the log line).
                foreach (bool storage in new[] { false, true })
                {
                    Open(main, storage, "ログデータ表示");
                    ListView list = Ui.Field<ListView>(main.fRsLogData, "RsList");
                    Assert.Equal("2003/04/05 06:07:08 [INFO ] : TEST : " + (storage ? "storage" : "unit") + " line.",
                        list.Items[0].Text + " " + list.Items[0].SubItems[1].Text);
                    // Selecting the root leaves the pane, so the next Open of the same text is a
                    // change of selection.
                    main.treeView.SelectedNode = main.treeView.Nodes[0];
                }
                Done(main);
            });
        }

        // J15: the CSV of all outlets over the chosen period, from the unit and from the storage;
        // 消費電力 is the rise of total energy per hour over the minutes between two readings.
        [Fact]
        public void Save_pane_writes_the_readings_of_the_period_to_CSV()
        {
            // CURRENT is read twenty days back at 7:08, and POWER two hours later. The window set
            // below runs from one minute before to one minute (CURRENT) or eight minutes (POWER)
            // after, so both POWER readings, at watt and at watt + 7 min, fall inside it.
            DateTime time = DateTime.Today.AddDays(-20).AddHours(7).AddMinutes(8), watt = time.AddHours(2);
            Seed("CURRENT", time, 1200, 3400);
            Seed("POWER", watt, 4000, 1000);
            Seed("POWER", watt.AddMinutes(7), 4700, 1350);
            // A fresh temp folder becomes the current directory because the save writes its CSV
            // there. The test then expects exactly one .csv in it, apart from a file ending in
            // dummy.csv.
            string folder = Path.Combine(Path.GetTempPath(), "smt-csv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string before = Environment.CurrentDirectory;
            // CSV slots: 0 is unit current, 1 storage current, 2 unit power and 3 storage power,
            // from (storage ? 1 : 0) + (power ? 2 : 0).
            string[][] csv = new string[4][];
            Ui.Run(() =>
            {
                RsMain main = Start();
                Environment.CurrentDirectory = folder;
                try
                {
                    foreach (bool storage in new[] { false, true })
                    {
                        Open(main, storage, "電力データ保存");
                        RsSave save = main.fRsSave;
                        foreach (bool power in new[] { false, true })
                        {
                            DateTime from = power ? watt : time;
                            Ui.Field<RadioButton>(save, power ? "radioButton_WATT" : "radioButton_CURRENT").Checked = true;
                            Ui.Field<DateTimePicker>(save, "DatePickerAgo").Value = from.Date;
                            Ui.Field<DateTimePicker>(save, "TimePickerAgo").Value = from.AddMinutes(-1);
                            Ui.Field<DateTimePicker>(save, "DatePicker").Value = from.Date;
                            Ui.Field<DateTimePicker>(save, "TimePicker").Value = from.AddMinutes(power ? 8 : 1);
                            // Inside this scope each dialog that opens has its accept button
                            // pressed and its message recorded. The save must raise exactly one
                            // message, the success text.
                            using (Dialogs dialogs = new Dialogs(f => f.AcceptButton.PerformClick()))
                            {
                                Ui.Field<Button>(save, "button_Save").PerformClick();
                                Assert.Equal(new[] { "CSV保存しました" }, dialogs.Messages);
                            }
                            string file = Directory.GetFiles(folder, "*.csv").Single(f => !f.EndsWith("dummy.csv"));
                            csv[(storage ? 1 : 0) + (power ? 2 : 0)] = File.ReadAllLines(file);
                            // The file is deleted so that the next Single finds only the CSV of
                            // the next save.
                            File.Delete(file);
                        }
                        main.treeView.SelectedNode = main.treeView.Nodes[0];
                    }
                }
                finally
                {
                    // The current directory is process-wide, so it is restored even when an
                    // assertion inside the loop fails.
                    Environment.CurrentDirectory = before;
                    Done(main);
                }
            });
            // The unit's 1200 and 3400 mA show as 1.2 and 3.4 A.
            Assert.Contains(", 1.2,3.4,", string.Join("\n", csv[0]));
            // The storage's 1201 and 3401 mA show as 1.201 and 3.401 A. Its POWER values are one
            // higher at both readings (4001 to 4701, 1001 to 1351), so the differences and the
            // watts are the same for both sources.
            Assert.Contains(", 1.201,3.401,", string.Join("\n", csv[1]));
            // 700 and 350 mWh in 7 minutes: 6 W and 3 W.
            foreach (int n in new[] { 2, 3 })
                Assert.Contains(", 6,3,", string.Join("\n", csv[n]));
        }

        // J13: the peak per outlet over the chosen period, with its time, from the storage; the peak
        // of 消費電力 is the largest rise of total energy per hour over the minutes between two
        // readings. A storage that does not answer is reported as such.
        [Fact]
        public void Search_pane_shows_the_peak_of_each_outlet()
        {
            // Two CURRENT readings a minute apart. Outlet 1 peaks at the first (1500, 1501 in the
            // storage) and outlet 2 at the second (2700, 2701), so each row's time shows which
            // reading won.
            DateTime first = DateTime.Today.AddDays(-10).AddHours(8).AddMinutes(1), second = first.AddMinutes(1);
            DateTime watt = first.AddHours(2), watt2 = watt.AddMinutes(7);
            Seed("CURRENT", first, 1500, 2500);
            Seed("CURRENT", second, 900, 2700);
            Seed("POWER", watt, 4000, 1000);
            Seed("POWER", watt2, 4700, 1350);
            string[] rows = null, watts = null;
            string status = null;
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, true, "最大値検索結果表示");
                RsSearch search = main.fRsSearch;
                // find picks the item, sets the window from one minute before from to one minute
                // after to, clicks search and joins each row's subitems with "|".
                Func<bool, DateTime, DateTime, string[]> find = (power, from, to) =>
                {
                    Ui.Field<RadioButton>(search, power ? "radioButton_WATT" : "radioButton_CURRENT").Checked = true;
                    Ui.Field<DateTimePicker>(search, "DatePickerAgo").Value = from.Date;
                    Ui.Field<DateTimePicker>(search, "TimePickerAgo").Value = from.AddMinutes(-1);
                    Ui.Field<DateTimePicker>(search, "DatePicker").Value = to.Date;
                    Ui.Field<DateTimePicker>(search, "TimePicker").Value = to.AddMinutes(1);
                    Ui.Field<Button>(search, "button_Search").PerformClick();
                    return Ui.Field<ListView>(search, "RsList").Items.Cast<ListViewItem>()
                        .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
                };
                rows = find(false, first, second);
                watts = find(true, watt, watt2);
                // Pointing HOST at port 1 leaves no storage to answer. The repeated search is then
                // checked only for the status text, not for rows.
                Units.Write(Units.Unit1Address, "system/IEEE1888/HOST", "127.0.0.1:1", DateTime.Now);
                find(true, watt, watt2);
                status = Ui.Field<TextBox>(search, "textBox_Search").Text;
                Done(main);
            });
            // Rows are tap|outlet|name|time|peak in A, and they hold the storage values 1501 and
            // 2701 mA.
            Assert.Equal(new[] { "0|1|コンセント1|" + first.ToString("g") + "|1.501", "0|2|コンセント2|" + second.ToString("g") + "|2.701" }, rows);
            // 700 and 350 mWh in 7 minutes: 6 W and 3 W.
            string span = "|" + watt.ToString("g") + "-" + watt2.ToString("g") + "|";
            // For 消費電力 the time column is the span between the two readings whose difference gave
            // the peak.
            Assert.Equal(new[] { "0|1|コンセント1" + span + "6", "0|2|コンセント2" + span + "3" }, watts);
            Assert.Equal("Storage IPアドレスが異なります", status);
        }

        // J11: the newest reading of the outlets chosen in 設定, for the item chosen from the right-click menu;
        // 消費電力 is the rise of total energy per hour over the minutes since the reading before (here
        // across the hour). 自動更新を許可する comes back checked when the pane is opened again.
        [Fact]
        public void Latest_data_pane_shows_the_newest_reading_of_the_chosen_outlets()
        {
            // The year 2090 makes these readings the newest of their points, whatever the earlier
            // tests wrote. The POWER pair six minutes before and one minute after 3:04 straddles
            // the hour.
            DateTime time = new DateTime(2090, 1, 2, 3, 4, 0), watt = time.AddMinutes(-6), watt2 = time.AddMinutes(1);
            Seed("CURRENT", time, 1100, 2200);
            Seed("POWER", watt, 4000, 1000);
            Seed("POWER", watt2, 4700, 1350);
            // Row slots: 0 is unit current, 1 storage current, 2 unit watts and 3 storage watts.
            string[][] rows = new string[4][];
            bool auto = false;
            Ui.Run(() =>
            {
                RsMain main = Start();
                // show picks the item from the pane's menu, runs Show, and joins each row's
                // subitems with "|".
                Func<RsNewData, string, string[]> show = (pane, item) =>
                {
                    Ui.Field<ToolStripMenuItem>(pane, item).PerformClick();
                    Ui.Field<ToolStripMenuItem>(pane, "ToolStripMenuItem_Show").PerformClick();
                    return Ui.Field<ListView>(pane, "RsList").Items.Cast<ListViewItem>()
                        .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
                };
                foreach (bool storage in new[] { false, true })
                {
                    Open(main, storage, "最新データ表示");
                    RsNewData pane = main.fRsNewData;
                    // The setting dialog gets tap 0 and outlet index n + 1 for its first two rows,
                    // which the list shows as outlets 1 and 2. Save then closes it.
                    using (new Dialogs(f =>
                    {
                        for (int n = 0; n < 2; n++)
                        {
                            Ui.Field<ComboBox[]>(f, "comboBox_Tap")[n].SelectedIndex = 0;
                            Ui.Field<ComboBox[]>(f, "comboBox_Concent")[n].SelectedIndex = n + 1;
                        }
                        Ui.Field<Button>(f, "button_Save").PerformClick();
                    }))
                    {
                        Ui.Field<Button>(pane, "button_setting").PerformClick();
                    }
                    // The menu items are reached through the pane's right-click menu, so the field
                    // must be the strip actually attached to the pane.
                    Assert.Same(Ui.Field<ContextMenuStrip>(pane, "contextMenuStrip"), pane.ContextMenuStrip);
                    rows[storage ? 1 : 0] = show(pane, "ToolStripMenuItem_Amp");
                    rows[storage ? 3 : 2] = show(pane, "ToolStripMenuItem_WATT");
                    // Checked here and expected back checked when a new form opens the pane again.
                    Ui.Field<CheckBox>(pane, "checkBox_Auto").Checked = true;
                    main.treeView.SelectedNode = main.treeView.Nodes[0];
                }
                Done(main);
                // A second RsMain is built without Start, so the settings saved by the first one
                // are not cleared before the checkbox is read.
                main = new RsMain();
                main.Show();
                Application.DoEvents();
                if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
                Open(main, false, "最新データ表示");
                auto = Ui.Field<CheckBox>(main.fRsNewData, "checkBox_Auto").Checked;
                main.treeView.SelectedNode = main.treeView.Nodes[0];
                main.Close();
            });
            string at = "|" + time.ToString("g") + "|";
            // The unit shows 1100 and 2200 mA as 1.1 and 2.2 A, at the time of the CURRENT
            // reading.
            Assert.Equal(new[] { "電流(A)|0|1|コンセント1" + at + "1.1", "電流(A)|0|2|コンセント2" + at + "2.2" }, rows[0]);
            // The storage shows its one-higher values, 1.101 and 2.201 A.
            Assert.Equal(new[] { "電流(A)|0|1|コンセント1" + at + "1.101", "電流(A)|0|2|コンセント2" + at + "2.201" }, rows[1]);
            // 700 and 350 mWh from 2:58 to 3:05: 6 W and 3 W.
            string span = "|" + watt.ToString("g") + "-" + watt2.ToString("g") + "|";
            foreach (int n in new[] { 2, 3 })
                Assert.Equal(new[] { "消費電力(W)|0|1|コンセント1" + span + "6", "消費電力(W)|0|2|コンセント2" + span + "3" }, rows[n]);
            Assert.True(auto);
        }

        // J11 総電力量 across a measuring stop: the unit counts again from zero after it, so a later
        // reading gets the count the outlet had at the stop (the stop the log names last, too).
        [Fact]
        public void Latest_energy_adds_the_count_at_the_last_measuring_stop()
        {
            // start is the top of the hour three hours ago; at 14:25, for example, it is 11:00.
            // Readings fall at start, start + 1 h and start + 2 h, with the stop logged at start +
            // 1 h 1 min, so all lie in the past.
            DateTime start = DateTime.Now.AddHours(-3).Date.AddHours(DateTime.Now.AddHours(-3).Hour);
            Units.Write(Units.Unit2Address, "Tap/0/Outlet/1/CURRENT", "500", start);
            Units.Write(Units.Unit2Address, "Tap/0/Outlet/1/POWER", "4000", start);
            Units.Write(Units.Unit2Address, "Tap/0/Outlet/1/POWER", "5000", start.AddHours(1));
            Units.Write(Units.Unit2Address, "system/LOG", "[INFO ] : SYSTEM : measure stop.", start.AddHours(1).AddMinutes(1));
            Units.Write(Units.Unit2Address, "Tap/0/Outlet/1/POWER", "300", start.AddHours(2));
            string[] rows = null;
            Ui.Run(() =>
            {
                Ui.ClearSettings();
                // Unit2 is registered without Start, so its HOST is left as it is and only the
                // unit is read.
                Units.Register(Units.Unit2);
                RsMain main = new RsMain();
                main.Show();
                Application.DoEvents();
                if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
                Open(main, false, "最新データ表示");
                RsNewData pane = main.fRsNewData;
                using (new Dialogs(f =>
                {
                    Ui.Field<ComboBox[]>(f, "comboBox_Tap")[0].SelectedIndex = 0;
                    Ui.Field<ComboBox[]>(f, "comboBox_Concent")[0].SelectedIndex = 1;
                    Ui.Field<Button>(f, "button_Save").PerformClick();
                }))
                {
                    Ui.Field<Button>(pane, "button_setting").PerformClick();
                }
                Ui.Field<ToolStripMenuItem>(pane, "ToolStripMenuItem_Power").PerformClick();
                Ui.Field<ToolStripMenuItem>(pane, "ToolStripMenuItem_Show").PerformClick();
                rows = Ui.Field<ListView>(pane, "RsList").Items.Cast<ListViewItem>()
                    .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
                main.Close();
            });
            // 5.3 Wh is the 300 mWh counted since the restart plus the 5000 mWh the outlet had at
            // the stop, 5300 mWh. The earlier 4000 plays no part, and the time shown is that of
            // the newest reading, start + 2 h.
            Assert.Equal(new[] { "総電力量(Wh)|0|1|コンセント1|" + start.AddHours(2).ToString("g") + "|5.3" }, rows);
        }
    }
}
