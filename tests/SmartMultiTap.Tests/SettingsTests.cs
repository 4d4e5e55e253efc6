/*
 * Exercises Unit1's settings panes through the main window's tree, each test in one Ui.Run call.
 * Start clears the stored settings, registers the unit and makes sure the tree is built. Open
 * selects a node under SmaJointアクセス, and the selection shows the matching pane. The helpers click
 * buttons and read or set controls by field name. Tests change values, set them, blank a box and
 * fetch again to prove the value came back from the unit, then put back what other tests rely on.
 * Reads after Ui.Run confirm what the unit kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SmartMultiTap.Tests
{
    /// <summary>The unit settings panes under SmaJointアクセス (J16–J20, J22, J23) and the alarm notice (J08).</summary>
    [Collection("program")]
    public class SettingsTests
    {
        /// <summary>
        /// Text of the question asked when a pane with an unsaved edit is left; the tests compare
        /// Dialogs.Messages against it.
        /// </summary>
        const string Leave = "変更項目があります。\n設定せずによろしいですか？";

        /// <summary>
        /// Showing the window builds the tree; RsMain_Get_Tree is called only when showing and
        /// DoEvents left it empty, so Nodes[0] is the unit's node afterwards.
        /// </summary>
        static RsMain Start()
        {
            Ui.ClearSettings();
            Units.Register(Units.Unit1);
            RsMain main = new RsMain();
            main.Show();
            Application.DoEvents();
            if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
            return main;
        }

        // Selects the node at the path under the unit's SmaJointアクセス node, as a click does.
        static void Open(RsMain main, params string[] path)
        {
            // Single throws when a node text is missing or appears twice, so a wrong path fails at
            // the step that names it.
            TreeNode node = main.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "SmaJointアクセス");
            // Each text walks one level deeper, so the last text names the node that gets
            // selected.
            foreach (string text in path) node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
            main.treeView.SelectedNode = node;
        }

        static void Click(Form pane, string button)
        {
            Ui.Field<Button>(pane, button).PerformClick();
        }

        /// <summary>
        /// Ui.Field finds the control by its field name; reading Text through Control covers text
        /// boxes and combo boxes alike.
        /// </summary>
        static string Text(Form pane, string box)
        {
            return Ui.Field<Control>(pane, box).Text;
        }

        static void Set(Form pane, string box, string text)
        {
            Ui.Field<Control>(pane, box).Text = text;
        }

        // J16: the network pane shows the unit's values, sets the trap address and refuses a checked
        // 通知ファイル使用 with no file; an edit asks before leaving.
        [Fact]
        public void Network_pane_reads_and_sets_the_trap_address()
        {
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "ネットワーク設定", "ネットワーク");
                RsSmaJoint_NetWork pane = main.fRsSmaJointNetWork;
                // The expected values are those the registered unit holds at the start, before
                // this test changes anything.
                Assert.Equal(Units.Unit1Address, Text(pane, "textBox_IP"));
                Assert.Equal("255.0.0.0", Text(pane, "textBox_Mask"));
                Assert.Equal("00-C0-D0-A0-00-12", Text(pane, "textBox_MAC"));
                Assert.Equal("80", Text(pane, "textBox_HTTPPort"));
                Assert.Equal("127.0.0.1", Text(pane, "textBox_SNMPTrap"));
                // Values loaded from the unit do not count as an edit.
                Assert.False(pane.fChanged_NetWork);

                Set(pane, "textBox_SNMPTrap", "127.0.0.7");
                // Typing into a box raises the pane's changed flag, which is what makes leaving
                // ask first.
                Assert.True(pane.fChanged_NetWork);
                Click(pane, "button_Set_NetWork");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_NetWork"));
                Assert.Equal("127.0.0.7", Units.Read(Units.Unit1Address, "system/NET/SNMPTRAP"));
                // The box is blanked before 取得, so the value shown afterwards can only have come
                // back from the unit.
                Set(pane, "textBox_SNMPTrap", "");
                Click(pane, "button_Get_NetWork");
                Assert.Equal("127.0.0.7", Text(pane, "textBox_SNMPTrap"));

                using (Dialogs dialogs = new Dialogs())
                {
                    // 通知ファイル使用 checked with no file chosen: the test expects the choose-a-wav
                    // notice twice for the one click of 設定.
                    Ui.Field<CheckBox>(pane, "checkBox_Music").Checked = true;
                    Click(pane, "button_Set_NetWork");
                    Assert.Equal(new[] { "wavファイルを選択してください", "wavファイルを選択してください" }, dialogs.Messages);
                    dialogs.Messages.Clear();
                    // Selecting the root node with the check still unsaved asks the Leave
                    // question; Dialogs answers it, and the pane gives way to the unit's pane.
                    main.treeView.SelectedNode = main.treeView.Nodes[0];
                    Assert.Equal(new[] { Leave }, dialogs.Messages);
                }
                Assert.False(pane.Visible);
                Assert.True(main.fRsSmaJoint.Visible);
                Open(main, "ネットワーク設定", "ネットワーク");
                // Reopening reloads from the unit, so the check that was never set is gone.
                Assert.False(Ui.Field<CheckBox>(pane, "checkBox_Music").Checked);
                // Puts back the trap address that Test_alarm relies on, and that the assertion
                // after Ui.Run checks on the unit.
                Set(pane, "textBox_SNMPTrap", "127.0.0.1");
                Click(pane, "button_Set_NetWork");
                main.Close();
            });
            Assert.Equal("127.0.0.1", Units.Read(Units.Unit1Address, "system/NET/SNMPTRAP"));
        }

        // J08: TESTアラーム makes the unit send its trap to this PC; the listener beeps and shows the notice.
        [Fact]
        public void Test_alarm_reaches_the_notice()
        {
            List<string> shown = new List<string>();
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "ネットワーク設定", "ネットワーク");
                RsSmaJoint_NetWork pane = main.fRsSmaJointNetWork;
                // The unit's trap must point at this PC for the listener to receive it, which
                // holds as long as the network test put the address back.
                Assert.Equal("127.0.0.1", Text(pane, "textBox_SNMPTrap"));
                Click(pane, "button_Test");
                Assert.Equal("Test SNMP完了", Text(pane, "textBox_Message_NetWork"));
                // The notice is shown from the listener's thread, not this one, so it is polled
                // for up to 20 seconds instead of being read through Dialogs.
                shown = OtherThreadMessages(TimeSpan.FromSeconds(20));
                main.Close();
            });
            Assert.Equal(new[] { "ログデータ表示を確認して下さい" }, shown);
        }

        // Leaving a pane with an edit asks first; answered Yes, the unit's pane opens.
        static void LeaveAsks(RsMain main, Form pane)
        {
            using (Dialogs dialogs = new Dialogs())
            {
                // Selecting the root node stands for leaving the pane; Dialogs records the
                // question and answers it.
                main.treeView.SelectedNode = main.treeView.Nodes[0];
                Assert.Equal(new[] { Leave }, dialogs.Messages);
            }
            // The pane is hidden only when the question was answered so that leaving goes ahead.
            Assert.False(pane.Visible);
        }

        // J17: the mail pane sets the SMTP server and the addresses, and TESTメール runs the unit's test.
        [Fact]
        public void Mail_pane_sets_smtp_and_addresses_and_tests()
        {
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "ネットワーク設定", "メール");
                RsSmaJoint_Mail pane = main.fRsSmaJointMail;
                Assert.Equal("25", Text(pane, "textBox_Port"));
                Assert.Equal("NONE", Text(pane, "comboBox_Auth"));
                Set(pane, "textBox_Server", "127.0.0.25");
                Set(pane, "textBox_Port", "587");
                // Index 2 of the authentication list comes back as CRAM-MD5 in the 取得 check below
                // and on the unit.
                Ui.Field<ComboBox>(pane, "comboBox_Auth").SelectedIndex = 2;
                Set(pane, "textBox_User", "taro");
                Set(pane, "textBox_Pass", "himitsu");
                Assert.True(pane.fChanged_SMTP);
                Click(pane, "button_Set_SMTP");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_SMTP"));
                // Fills the five recipient boxes, textBox_Mail1 to textBox_Mail5.
                for (int i = 1; i <= 5; i++) Set(pane, "textBox_Mail" + i, "to" + i + "@example.jp");
                Set(pane, "textBox_Sender", "smt@example.jp");
                Click(pane, "button_Set_Mail");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_Mail"));
                // The server and the third recipient are blanked, so 取得 must refill both from the
                // unit.
                Set(pane, "textBox_Server", "");
                Set(pane, "textBox_Mail3", "");
                Click(pane, "button_Get_SMTP");
                Click(pane, "button_Get_Mail");
                Assert.Equal(new[] { "127.0.0.25", "587", "CRAM-MD5", "taro", "himitsu" },
                    new[] { "textBox_Server", "textBox_Port", "comboBox_Auth", "textBox_User", "textBox_Pass" }.Select(b => Text(pane, b)));
                Assert.Equal("to3@example.jp", Text(pane, "textBox_Mail3"));
                Assert.Equal("smt@example.jp", Text(pane, "textBox_Sender"));
                // TESTメール runs on the unit, and the unit's log read after Ui.Run shows its entry.
                Click(pane, "button_Test");
                Assert.Equal("Testメール完了", Text(pane, "textBox_Message_Mail"));
                // Blanking the fifth recipient is the unsaved edit; the edit is dropped on
                // leaving, and the unit keeps the fifth address, as the assertion after Ui.Run
                // shows.
                Set(pane, "textBox_Mail5", "");
                LeaveAsks(main, pane);
                main.Close();
            });
            Assert.Equal("CRAM-MD5", Units.Read(Units.Unit1Address, "system/SMTP/AUTH"));
            Assert.Equal("to5@example.jp", Units.Read(Units.Unit1Address, "system/SMTP/MAIL5"));
            Assert.Equal("[INFO ] : SMTP : test mail.", Units.Read(Units.Unit1Address, "system/LOG"));
        }

        // J18: the IEEE1888 pane sets the upload switch and the storage's host, path and prefix.
        [Fact]
        public void IEEE1888_pane_sets_the_storage()
        {
            string[] boxes = { "textBox_IEEE1888_Host", "textBox_IEEE1888_Path", "textBox_IEEE1888_Prefix" };
            string[] before = null, after = null;
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "本体設定", "IEEE1888");
                RsSmaJoint_IEEE1888 pane = main.fRsSmaJointIEEE1888;
                // The three starting values are kept so they can be set on the unit again before
                // the test ends.
                before = boxes.Select(b => Text(pane, b)).ToArray();
                Assert.Equal("OFF", Text(pane, "comboBox_IEEE1888_Config"));
                Set(pane, "textBox_IEEE1888_Host", "127.0.0.11:8081");
                Set(pane, "textBox_IEEE1888_Path", "/other/");
                Set(pane, "textBox_IEEE1888_Prefix", "http://example.jp/tap/");
                Assert.True(pane.fChanged_IEEE1888);
                Click(pane, "button_Set_IEEE1888");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_IEEE1888"));
                Set(pane, "textBox_IEEE1888_Path", "");
                Click(pane, "button_Get_IEEE1888");
                after = boxes.Select(b => Text(pane, b)).ToArray();
                // RsGetStorageAdrs builds the storage address from the host and path set on the
                // unit; the scheme is removed so that only host and path are compared.
                Assert.Equal("127.0.0.11:8081/other/", main.RsGetStorageAdrs(Units.Unit1).Replace("http://", ""));
                // Sets the original host, path and prefix again on the unit.
                for (int i = 0; i < 3; i++) Set(pane, boxes[i], before[i]);
                Click(pane, "button_Set_IEEE1888");
                // A switch value the pane cannot read is reported, not left at 取得.
                Units.Write(Units.Unit1Address, "system/IEEE1888/CONFIG", "", DateTime.Now);
                Click(pane, "button_Get_IEEE1888");
                Assert.DoesNotContain("取得", Text(pane, "textBox_Message_IEEE1888"));
                // Puts back the OFF switch that the pane showed at the start.
                Units.Write(Units.Unit1Address, "system/IEEE1888/CONFIG", "OFF", DateTime.Now);
                // An unsaved prefix edit makes leaving ask; the unit keeps the host that was put
                // back, as checked after Ui.Run.
                Set(pane, "textBox_IEEE1888_Prefix", "x");
                LeaveAsks(main, pane);
                main.Close();
            });
            Assert.Equal(new[] { "127.0.0.11:8081", "/other/", "http://example.jp/tap/" }, after);
            Assert.Equal(before[0], Units.Read(Units.Unit1Address, "system/IEEE1888/HOST"));
        }

        // J19: the system pane sets NTP and the time zone, and sets the unit's clock.
        [Fact]
        public void System_pane_sets_ntp_and_the_clock()
        {
            DateTime shown = DateTime.MinValue;
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "本体設定", "システム");
                RsSmaJoint_Time pane = main.fRsSmaJointTime;
                Assert.Equal("OFF", Text(pane, "comboBox_Config"));
                // Index 78 is the zone the unit starts with; the test sets 77, then puts 78 back,
                // and the unit is read for 78 at the end.
                Assert.Equal(78, Ui.Field<ComboBox>(pane, "comboBox_Timezone").SelectedIndex);
                // Index 0 of the NTP switch is read back as ON after 取得.
                Ui.Field<ComboBox>(pane, "comboBox_Config").SelectedIndex = 0;
                Set(pane, "textBox_NTPServer", "127.0.0.123");
                Ui.Field<ComboBox>(pane, "comboBox_Timezone").SelectedIndex = 77;
                Assert.True(pane.fChanged_NTP);
                Click(pane, "button_Set_NTP");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_NTP"));
                // A different zone is picked before 取得, so seeing 77 afterwards proves the unit
                // kept what was set.
                Ui.Field<ComboBox>(pane, "comboBox_Timezone").SelectedIndex = 3;
                Click(pane, "button_Get_NTP");
                Assert.Equal(77, Ui.Field<ComboBox>(pane, "comboBox_Timezone").SelectedIndex);
                Assert.Equal("ON", Text(pane, "comboBox_Config"));

                // The date picker carries the date and the time picker the time of day; both are
                // combined again when the result is read.
                DateTime twoHoursAgo = DateTime.Now.AddHours(-2);
                Ui.Field<DateTimePicker>(pane, "dateTimePicker_date").Value = twoHoursAgo.Date;
                Ui.Field<DateTimePicker>(pane, "dateTimePicker_time").Value = twoHoursAgo;
                Assert.True(pane.fChanged_Time);
                Click(pane, "button_Set_Time");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_Time"));
                // button_Get_OSTime first fills the pickers with the PC's time, so the ±1 minute
                // check passes only if 取得 replaces them with the unit's clock.
                Click(pane, "button_Get_OSTime");
                Click(pane, "button_Get_Time");
                shown = Ui.Field<DateTimePicker>(pane, "dateTimePicker_date").Value.Date + Ui.Field<DateTimePicker>(pane, "dateTimePicker_time").Value.TimeOfDay;
                Assert.InRange(shown, twoHoursAgo.AddMinutes(-1), twoHoursAgo.AddMinutes(1));

                // Sets the unit's clock back to the PC's time.
                Click(pane, "button_Get_OSTime");
                Click(pane, "button_Set_Time");
                // Puts back the OFF switch and zone 78 that the tests start from.
                Ui.Field<ComboBox>(pane, "comboBox_Config").SelectedIndex = 1;
                Ui.Field<ComboBox>(pane, "comboBox_Timezone").SelectedIndex = 78;
                Click(pane, "button_Set_NTP");
                // An unsaved server edit makes leaving ask, and the unit keeps the server set
                // earlier.
                Set(pane, "textBox_NTPServer", "x");
                LeaveAsks(main, pane);
                main.Close();
            });
            Assert.Equal("127.0.0.123", Units.Read(Units.Unit1Address, "system/NTP/SERVER"));
            Assert.Equal("78", Units.Read(Units.Unit1Address, "system/NTP/TIMEZONE"));
        }

        // J20: the measure pane starts and stops measuring and sets the interval that 閾値設定 uses.
        [Fact]
        public void Measure_pane_starts_measuring_and_sets_the_interval()
        {
            string status = null, log = null;
            uint interval = 0;
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "本体設定", "計測");
                RsSmaJoint_Measure pane = main.fRsSmaJointMeasure;
                // Unit1 starts stopped with an interval of 1.
                Assert.True(Ui.Field<RadioButton>(pane, "radioButton_Stop").Checked);
                Assert.Equal("1", Text(pane, "comboBox_Measure"));
                Ui.Field<RadioButton>(pane, "radioButton_Start").Checked = true;
                // Index 2 is read back as 10, both in the pane and from RsGetInterval.
                Ui.Field<ComboBox>(pane, "comboBox_Measure").SelectedIndex = 2;
                Assert.True(pane.fChanged_Measure);
                Click(pane, "button_Set_Measure");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_Measure"));
                // While measuring, the unit reports its status as MEASURE.
                status = Units.Read(Units.Unit1Address, "system/STATUS");
                // RsGetInterval reads the interval from the unit; this is the value the 閾値設定 pane
                // uses.
                interval = main.RsGetInterval(Units.Unit1);
                Ui.Field<ComboBox>(pane, "comboBox_Measure").SelectedIndex = 0;
                Click(pane, "button_Get_Measure");
                Assert.Equal("10", Text(pane, "comboBox_Measure"));
                Assert.True(Ui.Field<RadioButton>(pane, "radioButton_Start").Checked);
                // Interval index 0 is set again first, then measuring is stopped; the stop leaves
                // the log entry that the assertion after Ui.Run checks.
                Ui.Field<ComboBox>(pane, "comboBox_Measure").SelectedIndex = 0;
                Click(pane, "button_Set_Measure");
                Ui.Field<RadioButton>(pane, "radioButton_Stop").Checked = true;
                Click(pane, "button_Set_Measure");
                log = Units.Read(Units.Unit1Address, "system/LOG");
                // An interval the pane cannot read is reported, not left at 取得.
                Units.Write(Units.Unit1Address, "system/INTERVAL", "", DateTime.Now);
                Click(pane, "button_Get_Measure");
                Assert.DoesNotContain("取得", Text(pane, "textBox_Message_Measure"));
                // Puts the unit's interval back to 1 after the unreadable value.
                Units.Write(Units.Unit1Address, "system/INTERVAL", "1", DateTime.Now);
                // Index 1 is left as an unsaved edit; leaving drops it, and the unit still holds 1
                // at the end.
                Ui.Field<ComboBox>(pane, "comboBox_Measure").SelectedIndex = 1;
                LeaveAsks(main, pane);
                main.Close();
            });
            Assert.Equal("MEASURE", status);
            Assert.Equal(10u, interval);
            Assert.Equal("[INFO ] : SYSTEM : measure stop.", log);
            Assert.Equal("1", Units.Read(Units.Unit1Address, "system/INTERVAL"));
        }

        // J22: 閾値設定 lists a tap's rules, sets and deletes the selected one, and アラーム設定 and
        // メール設定 open those panes.
        [Fact]
        public void Threshold_pane_sets_and_deletes_a_rule()
        {
            string config = null, value = null, start = null, deleted = null;
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "閾値設定");
                RsThreshold pane = main.fRsThreshold;
                ListView list = Ui.Field<ListView>(pane, "listView");
                // The list shows ten rules, and switching to another tap keeps ten.
                Assert.Equal(10, list.Items.Count);
                Ui.Field<ComboBox>(pane, "RsSmaTapID").SelectedIndex = 1;
                // Index 12 addresses rule 13 of tap 1, the paths read after 設定.
                Ui.Field<ComboBox>(pane, "RsThresholdNo").SelectedIndex = 12;
                Assert.Equal(10, list.Items.Count);
                Ui.Field<CheckBox>(pane, "checkBox_Mail").Checked = true;
                Ui.Field<CheckBox>(pane, "checkBox_Trap").Checked = true;
                Ui.Field<RadioButton>(pane, "radioButton_Upper").Checked = true;
                // With outlets 2 and 8 checked, the unit stores SWITCH 130, which is 2 + 128, one
                // bit for each checked outlet.
                Ui.Field<CheckBox>(pane, "checkBox_Concent2").Checked = true;
                Ui.Field<CheckBox>(pane, "checkBox_Concent8").Checked = true;
                // Hour indexes 8 and 17 are stored on the unit as 08:00 and 17:00.
                Ui.Field<ComboBox>(pane, "comboBox_Start_Hour").SelectedIndex = 8;
                Ui.Field<ComboBox>(pane, "comboBox_End_Hour").SelectedIndex = 17;
                Set(pane, "textBox_Value", "1500");
                Assert.True(pane.fChanged_Threshold);
                Click(pane, "button_Set");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_Threshold"));
                config = Units.Read(Units.Unit1Address, "Tap/1/THRESHOLD/13/CONFIG");
                value = Units.Read(Units.Unit1Address, "Tap/1/THRESHOLD/13/VALUE");
                start = Units.Read(Units.Unit1Address, "Tap/1/THRESHOLD/13/START") + "-" + Units.Read(Units.Unit1Address, "Tap/1/THRESHOLD/13/END")
                    + " " + Units.Read(Units.Unit1Address, "Tap/1/THRESHOLD/13/MODE") + " " + Units.Read(Units.Unit1Address, "Tap/1/THRESHOLD/13/SWITCH");
                Set(pane, "textBox_Value", "");
                Click(pane, "button_Get");
                Assert.Equal("1500", Text(pane, "textBox_Value"));
                Assert.True(Ui.Field<CheckBox>(pane, "checkBox_Concent8").Checked);
                // The list is filled again after 取得, and its third row carries the new value.
                Assert.Contains("1500", string.Join(" ", list.Items[2].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(i => i.Text)));

                // 削除 stores DISABLE as the rule's CONFIG and clears the form, so the mail check
                // box is off again.
                Click(pane, "button_Delete");
                Assert.Equal("削除完了", Text(pane, "textBox_Message_Threshold"));
                deleted = Units.Read(Units.Unit1Address, "Tap/1/THRESHOLD/13/CONFIG");
                Assert.False(Ui.Field<CheckBox>(pane, "checkBox_Mail").Checked);

                // A rule that lists its outlets where the mask belongs: 取得 shows the read's error,
                // and 設定 and 削除 keep it, as their reload meets the same rule.
                Units.Write(Units.Unit1Address, "Tap/1/THRESHOLD/15/SWITCH", "1,3", DateTime.Now);
                Click(pane, "button_Get");
                string error = Text(pane, "textBox_Message_Threshold");
                // The message must be neither the in-progress text nor the done text, so a read
                // error is what is shown.
                Assert.NotEqual("取得中", error);
                Assert.NotEqual("取得完了", error);
                Click(pane, "button_Set");
                Assert.Equal(error, Text(pane, "textBox_Message_Threshold"));
                Click(pane, "button_Delete");
                Assert.Equal(error, Text(pane, "textBox_Message_Threshold"));
                // Puts a valid SWITCH back on rule 15, so later reads of tap 1 do not meet the bad
                // value.
                Units.Write(Units.Unit1Address, "Tap/1/THRESHOLD/15/SWITCH", "0", DateTime.Now);

                // アラーム設定 switches to the network pane and moves the tree selection to ネットワーク.
                Click(pane, "button_Trap");
                Assert.True(main.fRsSmaJointNetWork.Visible);
                Assert.Equal("ネットワーク", main.treeView.SelectedNode.Text);
                Open(main, "閾値設定");
                // An unsaved value makes メール設定 ask the Leave question before the mail pane opens.
                Set(pane, "textBox_Value", "7");
                using (Dialogs dialogs = new Dialogs())
                {
                    Click(pane, "button_Mail");
                    Assert.Equal(new[] { Leave }, dialogs.Messages);
                }
                Assert.True(main.fRsSmaJointMail.Visible);
                Assert.Equal("メール", main.treeView.SelectedNode.Text);
                main.Close();
            });
            Assert.Equal("MAIL,ALARM", config);
            Assert.Equal("1500", value);
            Assert.Equal("08:00-17:00 DIFFUPPER 130", start);
            Assert.Equal("DISABLE", deleted);
        }

        // J23: タイマー設定 sets an outlet's weekly and one-time timers and deletes one.
        [Fact]
        public void Timer_pane_sets_and_deletes_a_timer()
        {
            string weekly = null, once = null, deleted = null;
            // A one-time moment three days ahead at 06:45; its date and time go into separate
            // pickers.
            DateTime when = DateTime.Today.AddDays(3).AddHours(6).AddMinutes(45);
            Ui.Run(() =>
            {
                RsMain main = Start();
                Open(main, "タイマー設定");
                RsTimer pane = main.fRsTimer;
                ListView list = Ui.Field<ListView>(pane, "listView");
                Assert.Equal(10, list.Items.Count);
                Ui.Field<ComboBox>(pane, "RsSmaTapID").SelectedIndex = 1;
                // Outlet index 2 and timer index 3 address Outlet/3 and TIMER/4 on the unit.
                Ui.Field<ComboBox>(pane, "RsConcentNo").SelectedIndex = 2;
                Ui.Field<ComboBox>(pane, "RsTimerNo").SelectedIndex = 3;
                Ui.Field<RadioButton>(pane, "radioButton_Enable").Checked = true;
                Ui.Field<RadioButton>(pane, "radioButton_On").Checked = true;
                Ui.Field<RadioButton>(pane, "radioButton_Every").Checked = true;
                Ui.Field<DateTimePicker>(pane, "TimePicker").Value = DateTime.Today.AddHours(7).AddMinutes(30);
                // Monday and Friday are stored as the day mask 34 (2 + 32), one bit per checked
                // day.
                Ui.Field<CheckBox>(pane, "checkBox_Monday").Checked = true;
                Ui.Field<CheckBox>(pane, "checkBox_Friday").Checked = true;
                Assert.True(pane.fChanged_Timer);
                Click(pane, "button_Set");
                Assert.Equal("設定完了", Text(pane, "textBox_Message_Timer"));
                weekly = Units.Read(Units.Unit1Address, "Tap/1/Outlet/3/TIMER/4/CONFIG");

                // Timer index 4 addresses TIMER/5, which receives the one-time setting.
                Ui.Field<ComboBox>(pane, "RsTimerNo").SelectedIndex = 4;
                Ui.Field<RadioButton>(pane, "radioButton_Enable").Checked = true;
                Ui.Field<RadioButton>(pane, "radioButton_Off").Checked = true;
                Ui.Field<RadioButton>(pane, "radioButton_Day").Checked = true;
                Ui.Field<DateTimePicker>(pane, "DatePicker").Value = when;
                Ui.Field<DateTimePicker>(pane, "TimePicker").Value = when;
                Click(pane, "button_Set");
                once = Units.Read(Units.Unit1Address, "Tap/1/Outlet/3/TIMER/5/CONFIG");
                // Changing the selected timer reloads it from the unit into the controls, so the
                // checks that follow read timer 4 back.
                Ui.Field<ComboBox>(pane, "RsTimerNo").SelectedIndex = 3;
                Assert.True(Ui.Field<RadioButton>(pane, "radioButton_Every").Checked);
                Assert.True(Ui.Field<CheckBox>(pane, "checkBox_Friday").Checked);
                Assert.False(Ui.Field<CheckBox>(pane, "checkBox_Sunday").Checked);
                Assert.Equal(new TimeSpan(7, 30, 0), Ui.Field<DateTimePicker>(pane, "TimePicker").Value.TimeOfDay);
                Ui.Field<ComboBox>(pane, "RsTimerNo").SelectedIndex = 4;
                Assert.True(Ui.Field<RadioButton>(pane, "radioButton_Day").Checked);
                Assert.Equal(when.Date, Ui.Field<DateTimePicker>(pane, "DatePicker").Value.Date);
                // 削除 acts on the selected timer 5, and its CONFIG then starts with DELETE.
                Click(pane, "button_Delete");
                Assert.Equal("削除完了", Text(pane, "textBox_Message_Timer"));
                deleted = Units.Read(Units.Unit1Address, "Tap/1/Outlet/3/TIMER/5/CONFIG");

                // A slot that names its days where the day mask belongs: reading the list shows the
                // read's error, and 設定 and 削除 of timer 4 keep it, as their reload meets the same slot.
                Units.Write(Units.Unit1Address, "Tap/1/Outlet/3/TIMER/7/CONFIG", "ENABLE,ON,EVERY,07:30,MON", DateTime.Now);
                // Selecting timer 4 again reloads the outlet's list, which reaches the bad slot 7
                // and shows the read's error.
                Ui.Field<ComboBox>(pane, "RsTimerNo").SelectedIndex = 3;
                string error = Text(pane, "textBox_Message_Timer");
                Assert.NotEqual("取得中", error);
                Assert.NotEqual("取得完了", error);
                Click(pane, "button_Set");
                Assert.Equal(error, Text(pane, "textBox_Message_Timer"));
                Click(pane, "button_Delete");
                Assert.Equal(error, Text(pane, "textBox_Message_Timer"));
                // Puts a valid value back into slot 7.
                Units.Write(Units.Unit1Address, "Tap/1/Outlet/3/TIMER/7/CONFIG", "DELETE,OFF", DateTime.Now);
                // A Sunday check left unsaved makes leaving ask.
                Ui.Field<CheckBox>(pane, "checkBox_Sunday").Checked = true;
                LeaveAsks(main, pane);
                main.Close();
            });
            Assert.Equal("ENABLE,ON,EVERY,07:30,34", weekly);
            Assert.Equal("ENABLE,OFF,ONCE," + when.ToString("yyyy-MM-dd'T'HH:mm"), once);
            Assert.StartsWith("DELETE", deleted);
            // Clears weekly timer 4 on the unit as well, so that slot does not stay enabled once
            // the test is over.
            Units.Write(Units.Unit1Address, "Tap/1/Outlet/3/TIMER/4/CONFIG", "DELETE,OFF", DateTime.Now);
        }

        // Answers the message boxes of other threads (the trap listener's) until one shows or time is up.
        static List<string> OtherThreadMessages(TimeSpan wait)
        {
            List<string> texts = new List<string>();
            DateTime end = DateTime.Now + wait;
            // The loop ends on the first poll that finds any text, or at the deadline with an
            // empty list, which fails the notice assertion.
            while (texts.Count == 0 && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(100);
                // OpenForms is copied first, because answering a box closes a form and changes the
                // collection during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // The program's message forms are recognised by their private msgbox_text
                    // field; forms without it are skipped.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    // InvokeRequired marks a form owned by another thread, so forms of the current
                    // thread are skipped.
                    if (text == null || !f.Visible || !f.InvokeRequired) continue;
                    texts.Add((string)text.GetValue(f));
                    // The answer is posted to the form's own thread with BeginInvoke, since only
                    // that thread may change the form.
                    f.BeginInvoke((Action)(() => f.DialogResult = DialogResult.OK));
                }
            }
            return texts;
        }
    }
}
