/*
 * Drives the main window's tap panes end to end. Each test registers chosen units and opens the
 * window, then selects tree nodes to bring up a pane. It then reads, edits and sets the pane's
 * named controls, and checks what the unit holds once the window is closed. Names are stored as
 * Base64 of Shift_JIS (code page 932) bytes, which is why Sjis64 and FromSjis64 exist. Each test
 * writes back the values it changed, the failure tests in finally blocks, so later tests in the
 * same collection start from the same unit state. The failure tests build the expected message by
 * raising the same exception type locally.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SmartMultiTap.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel. These tests
    /// need that because they share the registered units, the settings and the unit values.
    /// </summary>
    [Collection("program")]
    public class TapTests
    {
        /// <summary>
        /// Clears settings, registers the given unit names, shows the main window and pumps
        /// messages once. It builds the tree by hand only if it is still empty after that, so
        /// callers can select nodes straight away.
        /// </summary>
        static RsMain StartWith(params string[] registered)
        {
            Ui.ClearSettings();
            Units.Register(registered);
            RsMain main = new RsMain();
            main.Show();
            Application.DoEvents();
            // Showing the window may already fill the tree. Building it only when it is empty
            // avoids a second set of unit nodes.
            if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
            return main;
        }

        static TreeNode Child(TreeNode node, string text)
        {
            // Single throws when no child, or more than one child, has the text. A renamed or
            // duplicated node therefore fails the test at lookup, not at a later assertion.
            return node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        static TreeNode Tap(RsMain main, int unit, int tap)
        {
            // The unit and tap are zero-based node positions. Tap(main, 0, 1) is the second tap of
            // the first unit, the one the "Tap/1/..." keys below refer to.
            return Child(main.treeView.Nodes[unit], "SmaTap8アクセス").Nodes[tap];
        }

        static string Sjis64(string text)
        {
            // Converts text to the unit's stored name form: code page 932 bytes, then Base64.
            return Convert.ToBase64String(Encoding.GetEncoding(932).GetBytes(text));
        }

        static string FromSjis64(string text)
        {
            // Inverse of Sjis64, used to compare what the unit holds with the plain text typed
            // into a pane.
            return Encoding.GetEncoding(932).GetString(Convert.FromBase64String(text));
        }

        // The colour an outlet picture shows: On.gif and Off.gif are plain pictures of two colours.
        static Color Shown(PictureBox box)
        {
            // Reads the centre pixel so the result can be compared with Picture's sample of the
            // same point.
            return ((Bitmap)box.Image).GetPixel(box.Image.Width / 2, box.Image.Height / 2);
        }

        static Color Picture(string name)
        {
            // Loads the named picture as a resource scoped by RsSmaTap_Power's assembly and
            // namespace. It then samples the same centre point as Shown to get the reference
            // colour.
            Bitmap b = new Bitmap(typeof(RsSmaTap_Power), name);
            return b.GetPixel(b.Width / 2, b.Height / 2);
        }

        // J24: the tap pane shows the tap's points, 設定 writes name and notification, the node and
        // the name lists take the new name, and アラーム設定 opens the network pane.
        [Fact]
        public void Tap_pane_shows_and_sets_name_and_notification()
        {
            // Unit1's tap 1 starts as TapID2, with neither notification box checked. The final
            // writes restore exactly that state.
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1);
                TreeNode node = Tap(main, 0, 1);
                // Selecting the tap node is what loads the tap pane and fills its fields from the
                // unit.
                main.treeView.SelectedNode = node;
                RsSmaTap pane = main.fRsSmaTap;
                Assert.True(pane.Visible);
                Assert.Equal("Ver.1.00", Ui.Field<TextBox>(pane, "textBox_Version").Text);
                Assert.Equal("CONNECTED", Ui.Field<TextBox>(pane, "textBox_Status").Text);
                Assert.Equal("TapID2", Ui.Field<TextBox>(pane, "textBox_Name").Text);
                Assert.False(Ui.Field<CheckBox>(pane, "checkBox_Mail").Checked);
                Assert.False(Ui.Field<CheckBox>(pane, "checkBox_Trap").Checked);

                Ui.Field<TextBox>(pane, "textBox_Name").Text = "ラック背面";
                Ui.Field<CheckBox>(pane, "checkBox_Mail").Checked = true;
                // 設定 writes both the name and the notification choice. Mail checked with Trap
                // unchecked is stored as "MAIL" under EMERGENCY.
                Ui.Field<Button>(pane, "button_Set").PerformClick();
                Assert.Equal("設定完了", Ui.Field<TextBox>(pane, "textBox_Message").Text);
                Assert.Equal("ラック背面", node.Text);
                Assert.Equal("ラック背面", FromSjis64(Units.Read(Units.Unit1Address, "Tap/1/NAME")));
                Assert.Equal("MAIL", Units.Read(Units.Unit1Address, "Tap/1/EMERGENCY"));

                // Selecting the threshold node refreshes fRsThreshold. Its MyTapName[1] is tap 1's
                // name, so this checks that the rename reached that list and not only the tree
                // node.
                main.treeView.SelectedNode = Child(Child(main.treeView.Nodes[0], "SmaJointアクセス"), "閾値設定");
                Assert.Equal("ラック背面", main.fRsThreshold.MyTapName[1]);

                // Reselecting the tap reads it again from the unit, so a checked Mail box shows
                // the setting was stored.
                main.treeView.SelectedNode = node;
                Assert.True(Ui.Field<CheckBox>(pane, "checkBox_Mail").Checked);
                // button_Trap moves the tree selection to the ネットワーク node. The tap is reselected
                // before button_Mail because that click also works from the tap pane.
                Ui.Field<Button>(pane, "button_Trap").PerformClick();
                Assert.True(main.fRsSmaJointNetWork.Visible);
                Assert.Equal("ネットワーク", main.treeView.SelectedNode.Text);
                main.treeView.SelectedNode = node;
                Ui.Field<Button>(pane, "button_Mail").PerformClick();
                Assert.True(main.fRsSmaJointMail.Visible);
                Assert.Equal("メール", main.treeView.SelectedNode.Text);
                main.Close();
            });
            // Restored after the window is closed, with the values the assertions at the start
            // expect.
            Units.Write(Units.Unit1Address, "Tap/1/NAME", Sjis64("TapID2"), DateTime.Now);
            Units.Write(Units.Unit1Address, "Tap/1/EMERGENCY", "DISABLE", DateTime.Now);
        }

        // A tap name the pane cannot decode: 取得 says why instead of staying at 取得.
        [Fact]
        public void Tap_pane_shows_why_a_read_failed()
        {
            string expected = null;
            // The message of the FormatException that Convert.FromBase64String raises for this
            // text is the text the pane should show. This keeps the assertion independent of the
            // runtime's message language.
            try { Convert.FromBase64String("%%bad%%"); } catch (FormatException e) { expected = e.Message; }
            try
            {
                Ui.Run(() =>
                {
                    RsMain main = StartWith(Units.Unit1);
                    // Written after the window starts and before the tap is selected, so the read
                    // the selection triggers is the one that meets the bad value.
                    Units.Write(Units.Unit1Address, "Tap/3/NAME", "%%bad%%", DateTime.Now);
                    main.treeView.SelectedNode = Tap(main, 0, 3);
                    Assert.Equal(expected, Ui.Field<TextBox>(main.fRsSmaTap, "textBox_Message").Text);
                    main.Close();
                });
            }
            finally
            {
                // In finally, so tap 3's name is restored even when an assertion fails.
                Units.Write(Units.Unit1Address, "Tap/3/NAME", Sjis64("TapID4"), DateTime.Now);
            }
        }

        // J25: the outlets show the unit's switches, a click toggles one, 設定 switches it.
        [Fact]
        public void Power_pane_switches_an_outlet()
        {
            // Reference colours from the embedded pictures. The NotEqual check ensures the two can
            // be told apart; otherwise the later colour checks could not fail.
            Color on = Picture("On.gif"), off = Picture("Off.gif");
            Assert.NotEqual(on, off);
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1);
                main.treeView.SelectedNode = Child(Tap(main, 0, 0), "電源ON/OFF");
                RsSmaTap_Power pane = main.fRsSmaTapPower;
                // Outlet boxes are numbered from 1, so the third box is the one stored under
                // Tap/0/Outlet/3.
                PictureBox third = Ui.Field<PictureBox>(pane, "pictureBox_RsConcent3");
                Assert.Equal(on, Shown(third));
                // OnClick is protected on Control and PictureBox has no PerformClick, so it is
                // invoked by reflection. This raises Click as a user's click would.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(third, new object[] { EventArgs.Empty });
                Assert.Equal(off, Shown(third));
                // The click alone only toggles the picture and marks the pane changed. Nothing
                // reaches the unit until 設定.
                Assert.True(pane.fChanged_Power);
                Ui.Field<Button>(pane, "button_Set_Power").PerformClick();
                Assert.Equal("設定完了", Ui.Field<TextBox>(pane, "textBox_Message_Power").Text);
                // 取得 reads the switches back from the unit: outlet 3 now shows off, and outlet 4,
                // never clicked, stays on.
                Ui.Field<Button>(pane, "button_Get_Power").PerformClick();
                Assert.Equal(off, Shown(third));
                Assert.Equal(on, Shown(Ui.Field<PictureBox>(pane, "pictureBox_RsConcent4")));
                main.Close();
            });
            // Outlet 3 is OFF and outlet 4 still ON on the unit, so only the clicked outlet's
            // switch changed.
            Assert.Equal("OFF", Units.Read(Units.Unit1Address, "Tap/0/Outlet/3/SWITCH"));
            Assert.Equal("ON", Units.Read(Units.Unit1Address, "Tap/0/Outlet/4/SWITCH"));
            Units.Write(Units.Unit1Address, "Tap/0/Outlet/3/SWITCH", "ON", DateTime.Now);
        }

        // An outlet whose switch holds no text: the pane says why the read stopped, and its
        // outlets cannot be set from the partial read.
        [Fact]
        public void Power_pane_shows_why_a_read_failed()
        {
            string expected = null, none = null;
            // Calling CompareTo on a null string raises NullReferenceException. Its message is
            // what the pane is expected to show for the empty switch.
            try { none.CompareTo("ON"); } catch (NullReferenceException e) { expected = e.Message; }
            try
            {
                // Unlike the name tests, the empty value is written before the window starts and
                // stays until finally.
                Units.Write(Units.Unit1Address, "Tap/3/Outlet/3/SWITCH", "", DateTime.Now);
                Ui.Run(() =>
                {
                    RsMain main = StartWith(Units.Unit1);
                    main.treeView.SelectedNode = Child(Tap(main, 0, 3), "電源ON/OFF");
                    Assert.Equal(expected, Ui.Field<TextBox>(main.fRsSmaTapPower, "textBox_Message_Power").Text);
                    // After the failed read, 設定 stays disabled so the partial outlet states cannot
                    // be written back.
                    Assert.False(Ui.Field<Button>(main.fRsSmaTapPower, "button_Set_Power").Enabled);
                    main.Close();
                });
            }
            finally
            {
                Units.Write(Units.Unit1Address, "Tap/3/Outlet/3/SWITCH", "ON", DateTime.Now);
            }
        }

        // A tap that the unit lacks is grey and its outlets cannot be switched.
        [Fact]
        public void Power_pane_of_a_missing_tap_cannot_set()
        {
            Ui.Run(() =>
            {
                // Unit2 lacks its third and fourth taps, and index 2 is the third.
                RsMain main = StartWith(Units.Unit2);
                TreeNode tap = Tap(main, 0, 2);
                Assert.Equal(Color.Gray, tap.ForeColor);
                main.treeView.SelectedNode = Child(tap, "電源ON/OFF");
                RsSmaTap_Power pane = main.fRsSmaTapPower;
                Assert.False(Ui.Field<Button>(pane, "button_Set_Power").Enabled);
                // 取得 stays enabled, so the read can still be tried for the missing tap.
                Assert.True(Ui.Field<Button>(pane, "button_Get_Power").Enabled);
                main.Close();
            });
        }

        // J26: 保持 or OFF per outlet, read and written.
        [Fact]
        public void Return_pane_sets_the_return_behaviour()
        {
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1);
                main.treeView.SelectedNode = Child(Tap(main, 0, 1), "停電復帰時動作");
                RsSmaTap_Return pane = main.fRsSmaTapReturn;
                // The second combo box is outlet 2 of tap 1. The unit holds "ON" there, which the
                // pane shows as 保持.
                ComboBox second = Ui.Field<ComboBox>(pane, "comboBox_RsConcent2");
                Assert.Equal("保持", second.Text);
                // Index 1 is the OFF entry, as the read-back below shows. Choosing it marks the
                // pane changed.
                second.SelectedIndex = 1;
                Assert.True(pane.fChanged_Return);
                Ui.Field<Button>(pane, "button_Set_Return").PerformClick();
                Assert.Equal("設定完了", Ui.Field<TextBox>(pane, "textBox_Message_Return").Text);
                Ui.Field<Button>(pane, "button_Get_Return").PerformClick();
                Assert.Equal("OFF", second.Text);
                Assert.Equal("保持", Ui.Field<ComboBox>(pane, "comboBox_RsConcent1").Text);
                main.Close();
            });
            // Outlet 2 now holds OFF, while outlet 1 keeps ON. Only the edited outlet was written.
            Assert.Equal("OFF", Units.Read(Units.Unit1Address, "Tap/1/Outlet/2/RETURN"));
            Assert.Equal("ON", Units.Read(Units.Unit1Address, "Tap/1/Outlet/1/RETURN"));
            Units.Write(Units.Unit1Address, "Tap/1/Outlet/2/RETURN", "ON", DateTime.Now);
        }

        // An outlet whose return behaviour holds no text: the pane says why the read stopped.
        [Fact]
        public void Return_pane_shows_why_a_read_failed()
        {
            string expected = null, none = null;
            try { none.CompareTo("ON"); } catch (NullReferenceException e) { expected = e.Message; }
            try
            {
                // Outlet 2 of tap 3 is emptied before the window starts. The finally block puts
                // its usual ON back.
                Units.Write(Units.Unit1Address, "Tap/3/Outlet/2/RETURN", "", DateTime.Now);
                Ui.Run(() =>
                {
                    RsMain main = StartWith(Units.Unit1);
                    main.treeView.SelectedNode = Child(Tap(main, 0, 3), "停電復帰時動作");
                    Assert.Equal(expected, Ui.Field<TextBox>(main.fRsSmaTapReturn, "textBox_Message_Return").Text);
                    main.Close();
                });
            }
            finally
            {
                Units.Write(Units.Unit1Address, "Tap/3/Outlet/2/RETURN", "ON", DateTime.Now);
            }
        }

        // J27: eight outlet names read and written as Shift_JIS; they reach the name lists.
        [Fact]
        public void Name_pane_sets_the_outlet_names()
        {
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1);
                main.treeView.SelectedNode = Child(Tap(main, 0, 1), "コンセント名");
                RsSmaTap_Name pane = main.fRsSmaTapName;
                Assert.Equal("コンセント1", Ui.Field<TextBox>(pane, "textBox_RsConcent1").Text);
                Assert.Equal("コンセント8", Ui.Field<TextBox>(pane, "textBox_RsConcent8").Text);
                // The full-width ８ differs from the stored 8, so the write and the read-back can
                // be told apart from the starting name.
                Ui.Field<TextBox>(pane, "textBox_RsConcent8").Text = "コンセント８";
                Ui.Field<Button>(pane, "button_Set_Name").PerformClick();
                Assert.Equal("設定完了", Ui.Field<TextBox>(pane, "textBox_Message_Name").Text);
                // MainConcentName1[7] holds outlet 8's name in the main window's name list. Index
                // 7 is outlet 8.
                Assert.Equal("コンセント８", main.MainConcentName1[7]);
                Ui.Field<Button>(pane, "button_Get_Name").PerformClick();
                Assert.Equal("コンセント８", Ui.Field<TextBox>(pane, "textBox_RsConcent8").Text);
                main.Close();
            });
            Assert.Equal("コンセント８", FromSjis64(Units.Read(Units.Unit1Address, "Tap/1/Outlet/8/NAME")));
            // Outlet 7 keeps its starting name, so 設定 wrote outlet 8's new name without changing
            // its neighbour.
            Assert.Equal("コンセント7", FromSjis64(Units.Read(Units.Unit1Address, "Tap/1/Outlet/7/NAME")));
            Units.Write(Units.Unit1Address, "Tap/1/Outlet/8/NAME", Sjis64("コンセント8"), DateTime.Now);
        }

        // An outlet name the pane cannot decode: 取得 says why instead of staying at 取得.
        [Fact]
        public void Name_pane_shows_why_a_read_failed()
        {
            string expected = null;
            try { Convert.FromBase64String("%%bad%%"); } catch (FormatException e) { expected = e.Message; }
            try
            {
                Ui.Run(() =>
                {
                    RsMain main = StartWith(Units.Unit1);
                    // As in the tap name test, the bad value is written after start and before the
                    // node is selected.
                    Units.Write(Units.Unit1Address, "Tap/3/Outlet/4/NAME", "%%bad%%", DateTime.Now);
                    main.treeView.SelectedNode = Child(Tap(main, 0, 3), "コンセント名");
                    Assert.Equal(expected, Ui.Field<TextBox>(main.fRsSmaTapName, "textBox_Message_Name").Text);
                    main.Close();
                });
            }
            finally
            {
                Units.Write(Units.Unit1Address, "Tap/3/Outlet/4/NAME", Sjis64("コンセント4"), DateTime.Now);
            }
        }
    }
}
