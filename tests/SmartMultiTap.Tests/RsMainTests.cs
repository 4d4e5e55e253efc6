/*
 * Drives the main window on the UI thread that Ui.Run provides. Closing through the exit menu item
 * stores the window's bounds, and a new window shows them again. A second window started through
 * Ui.RunElsewhere while the first stays shown reports a message and disposes itself. The version
 * menu opens a dialog that the Dialogs callback reads and closes. The over-check is called
 * directly against Unit2's service address, with a start time the test puts into StopTime first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SmartMultiTap.Tests
{
    /// <summary>
    /// xUnit runs classes of the same collection one after another, so these tests never run at the
    /// same time as the other classes that drive the same program, registry settings and units.
    /// </summary>
    [Collection("program")]
    public class RsMainTests
    {
        // J01: the window comes back where it was left, and a second start is refused.
        [Fact]
        public void Exit_saves_the_geometry_that_the_next_start_restores()
        {
            Ui.Run(() =>
            {
                Ui.ClearSettings();
                RsMain first = new RsMain();
                first.Show();
                // These bounds are what the assertion on the next window expects, and they reach
                // it only through the exit path below.
                first.SetBounds(40, 30, 720, 540);
                Ui.Field<ToolStripMenuItem>(first, "ToolStripMenuItem_File_Exit").PerformClick();
                // The exit item has closed and disposed the form at this point, so the bounds are
                // stored before the next instance reads them.
                Assert.True(first.IsDisposed);

                RsMain again = new RsMain();
                again.Show();
                Assert.Equal(new[] { 40, 30, 720, 540 }, new[] { again.Left, again.Top, again.Width, again.Height });
                again.Close();
            });
        }

        [Fact]
        public void A_second_start_while_one_runs_is_refused()
        {
            RsMain running = null;
            // The first window is made on the Ui.Run thread and left open, and the finally closes
            // it on that same thread, because a WinForms control belongs to the thread that
            // created it.
            Ui.Run(() => { running = new RsMain(); running.Show(); });
            try
            {
                List<string> messages = null;
                Ui.RunElsewhere(() =>
                {
                    using (Dialogs dialogs = new Dialogs())
                    {
                        RsMain second = new RsMain();
                        second.Show();
                        // DoEvents lets the refusal message and the disposal run before the
                        // recorded messages are read.
                        Application.DoEvents();
                        messages = dialogs.Messages;
                        Assert.True(second.IsDisposed);
                    }
                });
                Assert.Equal(new[] { "多重起動はできません。" }, messages);
            }
            finally
            {
                Ui.Run(() => running.Close());
            }
        }

        // J07: ヘルプ → バージョン情報 shows the product and the assembly's version.
        [Fact]
        public void Version_dialog_names_the_product_and_its_version()
        {
            List<string> shown = new List<string>();
            Ui.Run(() =>
            {
                RsMain main = new RsMain();
                main.Show();
                using (new Dialogs(f =>
                {
                    shown.Add(f.GetType().Name);
                    foreach (Control c in f.Controls) shown.Add(c.Text);
                    ((Button)f.AcceptButton ?? Ui.Field<Button>(f, "button_OK")).PerformClick();
                }))
                {
                    Ui.Field<ToolStripMenuItem>(main, "ToolStripMenuItem_Version").PerformClick();
                }
                main.Close();
            });
            Assert.Contains("RsVersion", shown);
            Assert.Contains("SmartMultiTap", shown);
            // The expected text is built from the assembly's own version number, so the test
            // follows the version without edits.
            Assert.Contains("Version " + typeof(RsMain).Assembly.GetName().Version, shown);
        }

        // The over-check (RsGetOverCheck, behind the data panes' 総電力量) finds where an outlet's
        // counter drops, although an earlier outlet of the same tap has no readings.
        [Fact]
        public void Over_check_finds_a_drop_after_an_outlet_without_readings()
        {
            DateTime start = DateTime.Now.AddMinutes(-30);
            // Drops the seconds and ticks, e.g. 10:17:42.5 becomes 10:17:00, so the readings and
            // the expected drop time sit on whole minutes and the ToString comparison matches
            // exactly.
            start = start.AddTicks(-(start.Ticks % TimeSpan.TicksPerMinute));
            // The counter goes from 6000 to 100 two minutes later: that fall is the drop the check
            // must report at start plus 3 minutes.
            Units.Write(Units.Unit2Address, "Tap/3/Outlet/2/POWER", "6000", start.AddMinutes(1));
            Units.Write(Units.Unit2Address, "Tap/3/Outlet/2/POWER", "100", start.AddMinutes(3));
            string[] drops = null;
            Ui.Run(() =>
            {
                RsMain main = new RsMain();
                main.StopTime.Add(start.ToString());
                main.RsGetOverCheck(false, null, "http://" + Units.Unit2Address + ":80/services/SmaJoint/");
                // OverTime is indexed per outlet across taps of eight outlets, counted from zero:
                // tap 3, outlet 2 gives 3 * 8 + 2 - 1 = 25.
                drops = main.OverTime[3 * 8 + 2 - 1].Cast<string>().ToArray();
                main.Dispose();
            });
            Assert.Equal(new[] { start.AddMinutes(3).ToString() }, drops);
        }
    }
}
