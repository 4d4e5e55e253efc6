/*
 * Covers two main-window features that finish after the triggering call returns: the TRAP pane's
 * change notice and the print preview. WaitFor pumps the message loop while polling, so handlers
 * and timers on the UI thread keep running during the wait. Each test opens a Dialogs scope, whose
 * callback answers the forms opened inside it and whose Messages holds the texts the code showed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SmartMultiTap.Tests
{
    [Collection("program")]
    public class TrapPrintTests
    {
        static TreeNode Child(TreeNode node, string text)
        {
            return node.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
        }

        /// <summary>
        /// Polls up to 200 times with 50 ms between polls, about ten seconds, and returns early
        /// once done holds. It does not throw on timeout, so the assertion after it reports the
        /// failure.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        // J21: a subscribed outlet switch that changes on the unit comes back as a notice.
        [Fact]
        public void Trap_notices_a_change_of_the_chosen_point()
        {
            Ui.Run(() =>
            {
                Ui.ClearSettings();
                Units.Register(Units.Unit1);
                RsMain main = new RsMain();
                main.Show();
                main.RsMain_Get_Tree();
                main.treeView.SelectedNode = Child(Child(Child(main.treeView.Nodes[0], "SmaJointアクセス"), "本体設定"), "TRAP");
                RsSmaJoint_Trap pane = main.fRsSmaJointTrap;
                Ui.Field<ComboBox>(pane, "comboBox_TRAP").SelectedIndex = 6;      // コンセント 電源状態
                Ui.Field<ComboBox>(pane, "comboBox_TapID").SelectedIndex = 0;
                // Tap index 0 and outlet index 2 select the point that the write below changes,
                // Tap/0/Outlet/3/SWITCH.
                Ui.Field<ComboBox>(pane, "comboBox_ConcentNo").SelectedIndex = 2;
                TextBox message = Ui.Field<TextBox>(pane, "textBox_Message_TRAP");
                using (Dialogs dialogs = new Dialogs())
                {
                    Ui.Field<Button>(pane, "button_Trap_Start").PerformClick();
                    // The pane subscribes on a pool thread after it shows TRAP待ち.
                    DateTime subscribed = DateTime.Now.AddSeconds(3);
                    WaitFor(() => DateTime.Now > subscribed);
                    // Changing the chosen switch on the unit should produce exactly one notice.
                    Units.Write(Units.Unit1Address, "Tap/0/Outlet/3/SWITCH", "OFF", DateTime.Now);
                    // The pane shows this text when the wait ends. The switch is restored only
                    // after that, so the restore does not count as the change under test.
                    WaitFor(() => message.Text == "TRAP待ち終了");
                    Units.Write(Units.Unit1Address, "Tap/0/Outlet/3/SWITCH", "ON", DateTime.Now);
                    Assert.Equal(new[] { "設定変更を受信しました" }, dialogs.Messages);
                }
                // Once the wait has ended, the start button is enabled again so another wait can
                // begin.
                Assert.True(Ui.Field<Button>(pane, "button_Trap_Start").Enabled);
                main.Close();
            });
        }

        // J04: 印刷プレビュー previews the A4 landscape page: its header, the window and the title.
        [Fact]
        public void Print_preview_shows_the_captured_page()
        {
            Bitmap page = null;
            Ui.Run(() =>
            {
                RsMain main = new RsMain();
                main.Show();
                // The callback sees two forms in turn: the title prompt, answered with 月次報告, and
                // then the preview.
                using (new Dialogs(f =>
                {
                    if (f is RsPrintName)
                    {
                        ((RsPrintName)f).textBox_Title.Text = "月次報告";
                        Ui.Field<Button>(f, "button_OK").PerformClick();
                    }
                    else
                    {
                        // Copies the captured page while the preview is open, so the checks below
                        // work on pixels that no longer depend on the window.
                        page = new Bitmap(Ui.Field<Bitmap>(main, "memoryImage"));
                        // Without a printer Mono's preview says so in a box of its own first,
                        // and a close asked for meanwhile is lost: ask until it is shut.
                        System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
                        closer.Interval = 200;
                        // Ticks run on the UI thread. The timer keeps closing the preview while it
                        // is visible and disposes itself once it is hidden.
                        closer.Tick += (s, e) => { if (f.Visible) f.Close(); else closer.Dispose(); };
                        closer.Start();
                    }
                }))
                {
                    Ui.Field<ToolStripMenuItem>(main, "ToolStripMenuItem_PreView").PerformClick();
                }
                main.Close();
            });
            // A4 landscape is 297 by 210 mm. At 96 dpi that is 297 / 25.4 × 96 ≈ 1123 by 210 /
            // 25.4 × 96 ≈ 794 pixels.
            Assert.Equal(new Size(1123, 794), page.Size);
            // Reports whether any pixel in rows top to bottom - 1 is visible (alpha above 0) and
            // dark (brightness below 0.5), meaning something was drawn in that band.
            Func<int, int, bool> inked = (top, bottom) =>
            {
                for (int y = top; y < bottom; y++)
                    for (int x = 0; x < page.Width; x++)
                    {
                        Color c = page.GetPixel(x, y);
                        if (c.A > 0 && c.GetBrightness() < 0.5f) return true;
                    }
                return false;
            };
            Assert.True(inked(0, 100), "date and user header");
            Assert.True(inked(100, 670), "window");
            Assert.True(inked(670, 770), "title");
        }
    }
}
