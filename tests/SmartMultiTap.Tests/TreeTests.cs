/*
 * Covers the unit tree and the unit-level dialogs: building the tree from registered units, the
 * unit search, renaming a unit, registering a password and the credential prompt. Each test starts
 * from cleared settings with chosen units registered. Forms opened during a test are answered
 * inside a Dialogs scope, whose callback fills and confirms them and whose Messages holds the
 * texts shown. Values written to a unit are checked after the window closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SmartMultiTap.Tests
{
    [Collection("program")]
    public class TreeTests
    {
        /// <summary>
        /// Same start sequence as in the tap tests: clear settings, register, show, pump once, and
        /// build the tree only if it is still empty.
        /// </summary>
        static RsMain StartWith(params string[] registered)
        {
            Ui.ClearSettings();
            Units.Register(registered);
            RsMain main = new RsMain();
            main.Show();
            Application.DoEvents();
            if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
            return main;
        }

        static TreeNode Child(TreeNode node, string text)
        {
            return node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        // J02: each registered unit that answers gets its subtree; taps it lacks are grey.
        [Fact]
        public void Tree_shows_each_registered_unit_with_its_taps()
        {
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1, Units.Unit2);
                // Unit nodes appear in registration order and carry the unit names.
                Assert.Equal(new[] { Units.Unit1, Units.Unit2 }, main.treeView.Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode unit2 = main.treeView.Nodes[1];
                Assert.Equal(new[] { "Storageアクセス", "SmaJointアクセス", "SmaTap8アクセス" }, unit2.Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode taps = Child(unit2, "SmaTap8アクセス");
                Assert.Equal(4, taps.Nodes.Count);
                // Unit2 has its first two taps and lacks the last two, which are drawn grey. All
                // four are still listed.
                Assert.Equal(new[] { false, false, true, true }, taps.Nodes.Cast<TreeNode>().Select(n => n.ForeColor == Color.Gray));
                Assert.Equal(new[] { "電源ON/OFF", "停電復帰時動作", "コンセント名" }, taps.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                // Selecting the first child of ネットワーク設定 is what creates and shows the network
                // pane, so the pane is checked only after this.
                main.treeView.SelectedNode = Child(Child(unit2, "SmaJointアクセス"), "ネットワーク設定").Nodes[0];
                Assert.NotNull(main.fRsSmaJointNetWork);
                Assert.True(main.fRsSmaJointNetWork.Visible);
                main.Close();
            });
        }

        // J03: the search lists the units that answer and registers the checked ones.
        [Fact]
        public void Search_registers_the_checked_units_and_refuses_an_address_where_none_answers()
        {
            List<string> listed = new List<string>();
            Ui.Run(() =>
            {
                // With no units registered the tree starts empty, and the search is the only way
                // to add one.
                RsMain main = StartWith();
                Assert.Empty(main.treeView.Nodes);
                using (Dialogs dialogs = new Dialogs(f =>
                {
                    ListView list = Ui.Field<ListView>(f, "listView");
                    foreach (ListViewItem item in list.Items)
                    {
                        listed.Add(string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
                        // Only Unit2 is ticked, so after OK the tree must hold Unit2 alone.
                        item.Checked = item.Text == Units.Unit2;
                    }
                    // No unit answers at this address, so 追加 shows the message asserted below
                    // instead of adding a row.
                    Ui.Field<TextBox>(f, "textBox_IPADrs").Text = "127.0.0.9";
                    Ui.Field<Button>(f, "button_Add").PerformClick();
                    Ui.Field<Button>(f, "button_OK").PerformClick();
                }))
                {
                    Ui.Field<ToolStripMenuItem>(main, "ToolStripMenuItem_SmaJoint_Add").PerformClick();
                    Assert.Equal(new[] { "そのIPアドレスにSmaJointが接続されていません" }, dialogs.Messages);
                }
                Assert.Equal(new[] { Units.Unit2 }, main.treeView.Nodes.Cast<TreeNode>().Select(n => n.Text));
                main.Close();
            });
            // Each row is its subitem texts joined by spaces: unit name, MAC address, IP address.
            Assert.Contains(Units.Unit1 + " 00-C0-D0-A0-00-12 " + Units.Unit1Address, listed);
            Assert.Contains(Units.Unit2 + " 00-C0-D0-A0-00-13 " + Units.Unit2Address, listed);
        }

        // J03: the search ticks the units already registered, so 追加/削除 keeps them.
        [Fact]
        public void Search_ticks_the_registered_units()
        {
            List<bool> ticked = new List<bool>();
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1, Units.Unit2);
                using (new Dialogs(f =>
                {
                    // Records each row's tick before OK, showing which registered units the dialog
                    // started with.
                    foreach (ListViewItem item in Ui.Field<ListView>(f, "listView").Items) ticked.Add(item.Checked);
                    Ui.Field<Button>(f, "button_OK").PerformClick();
                }))
                {
                    Ui.Field<ToolStripMenuItem>(main, "ToolStripMenuItem_SmaJoint_Add").PerformClick();
                }
                Assert.Equal(new[] { Units.Unit1, Units.Unit2 }, main.treeView.Nodes.Cast<TreeNode>().Select(n => n.Text));
                main.Close();
            });
            Assert.Equal(new[] { true, true }, ticked);
        }

        // J10: the unit's pane shows its name, and 設定 renames the unit and its node.
        [Fact]
        public void Unit_pane_renames_the_unit()
        {
            string name = null;
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1);
                TreeNode node = main.treeView.Nodes[0];
                main.treeView.SelectedNode = node;
                TextBox box = Ui.Field<TextBox>(main.fRsSmaJoint, "textBox_Name");
                Assert.Equal(Units.Unit1, box.Text);
                box.Text = "第一ラック";
                // Editing the name box marks the pane changed. After 設定 the mark is cleared again.
                Assert.True(main.fRsSmaJoint.fChanged);
                Ui.Field<Button>(main.fRsSmaJoint, "button_Set").PerformClick();
                Assert.Equal("第一ラック", node.Text);
                Assert.False(main.fRsSmaJoint.fChanged);
                // Reads the name back from the unit, not from the tree node, so this shows the
                // rename was written.
                name = main.RsGetName(Units.Unit1, 255, 0);
                main.fRsSmaJoint.fChanged = false;
                main.Close();
            });
            Assert.Equal("第一ラック", name);
            // Restores Unit1's stored name in its Base64 Shift_JIS form.
            Units.Write(Units.Unit1Address, "system/NAME", Convert.ToBase64String(Encoding.GetEncoding(932).GetBytes(Units.Unit1)), DateTime.Now);
        }

        // J05: パスワード登録/変更 writes the new password to the selected unit.
        [Fact]
        public void Password_registration_writes_the_new_password()
        {
            Ui.Run(() =>
            {
                RsMain main = StartWith(Units.Unit1);
                main.treeView.SelectedNode = main.treeView.Nodes[0];
                using (Dialogs dialogs = new Dialogs(f =>
                {
                    RsPassword p = (RsPassword)f;
                    p.textBox_User.Text = "admin";
                    p.textBox_Password1.Text = "old";
                    p.textBox_Password2.Text = "new-secret";
                    // The accept button confirms the dialog as the Enter key would.
                    f.AcceptButton.PerformClick();
                }))
                {
                    Ui.Field<ToolStripMenuItem>(main, "ToolStripMenuItem_Password").PerformClick();
                    Assert.Equal(new[] { "登録に成功しました" }, dialogs.Messages);
                }
                // After a successful registration the window keeps the entered user as DigestUser.
                Assert.Equal("admin", main.DigestUser);
                main.Close();
            });
            Assert.Equal("new-secret", Units.Read(Units.Unit1Address, "system/PASSWORD"));
        }

        // J06: the credential prompt sets fRsSmaJointSetting on OK and clears it on cancel.
        // (Mono's WCF raises no MessageSecurityException, so the prompt is driven directly.)
        [Fact]
        public void Credential_prompt_confirms_on_OK_and_not_on_cancel()
        {
            Ui.Run(() =>
            {
                RsMain main = new RsMain();
                RsPasswordCheck prompt = new RsPasswordCheck(main);
                // The time box starts at 0 so that reading 30 afterwards shows the callback's
                // input reached this prompt.
                prompt.textBox_Time.Text = "0";
                using (new Dialogs(f =>
                {
                    ((RsPasswordCheck)f).textBox_User.Text = "admin";
                    ((RsPasswordCheck)f).textBox_Time.Text = "30";
                    f.AcceptButton.PerformClick();
                }))
                {
                    prompt.ShowDialog();
                }
                Assert.True(main.fRsSmaJointSetting);
                Assert.Equal(30, int.Parse(prompt.textBox_Time.Text));

                // A second prompt, cancelled, must clear the flag the first one set.
                using (new Dialogs(f => f.CancelButton.PerformClick()))
                {
                    new RsPasswordCheck(main).ShowDialog();
                }
                Assert.False(main.fRsSmaJointSetting);
                main.Dispose();
            });
        }
    }
}
