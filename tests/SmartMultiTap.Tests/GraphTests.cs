using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;
using Xunit;

namespace SmartMultiTap.Tests
{
    /// <summary>The graph pane (J12), from the unit and from the storage it uploads to. On Unit2,
    /// which no test sets measuring: a reading the measure test leaves in the hour of a bar would
    /// change the bar.</summary>
    [Collection("program")]
    public class GraphTests
    {
        const string StoragePrefix = "http://telterix.com/SmartMultiTap/" + Units.Unit2 + "/";

        // The series of the chart as "name: time=value" of its non-zero points. Hourly points sit
        // inside their hour (at half past, or at the current minute plus 30 when they take the
        // positions of an empty first series), so they are named by the hour 30 minutes earlier.
        static string[] Bars(RsGraph pane, string format, int shift)
        {
            return pane.RsChart.Series.Cast<Series>().Where(s => s.Name.Trim().Length > 0)
                .Select(s => s.Name + ":" + string.Concat(s.Points.Where(p => p.YValues[0] != 0)
                    .Select(p => " " + DateTime.FromOADate(p.XValue).AddMinutes(shift).ToString(format) + "=" + p.YValues[0]))).ToArray();
        }

        // J12: kinds 0 (per interval for a day) and 1 (hourly) of the outlets chosen in 設定; the
        // first chosen outlet has no readings, so its series stays empty and the others keep theirs.
        [Fact]
        public void Graph_pane_draws_the_readings_of_the_chosen_outlets()
        {
            DateTime time = DateTime.Today.AddMinutes(7);
            for (int o = 6; o <= 7; o++)
            {
                Units.Write(Units.Unit2Address, "Tap/0/Outlet/" + o + "/POWER", (o * 1000).ToString(), time);
                Units.WriteStorage(StoragePrefix + "Tap/0/Outlet/" + o + "/POWER", (o * 1000 + 1).ToString(), time);
            }
            string[][] bars = new string[4][];
            Ui.Run(() =>
            {
                Ui.ClearSettings();
                Units.Register(Units.Unit2);
                Units.Write(Units.Unit2Address, "system/IEEE1888/HOST", Units.Storage, DateTime.Now);
                RsMain main = new RsMain();
                main.Show();
                Application.DoEvents();
                if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
                foreach (bool storage in new[] { false, true })
                {
                    TreeNode access = main.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == (storage ? "Storageアクセス" : "SmaJointアクセス"));
                    main.treeView.SelectedNode = access.Nodes.Cast<TreeNode>().Single(n => n.Text == "グラフ表示");
                    RsGraph pane = main.fRsGraph;
                    for (int kind = 0; kind <= 1; kind++)
                    {
                        using (new Dialogs(f =>
                        {
                            for (int n = 0; n < 3; n++)
                            {
                                Ui.Field<ComboBox[]>(f, "comboBox_Tap")[n].SelectedIndex = 0;
                                Ui.Field<ComboBox[]>(f, "comboBox_Concent")[n].SelectedIndex = n + 5;
                            }
                            ((RsSelect)f).comboBox_Kind.SelectedIndex = kind;
                            Ui.Field<Button>(f, "button_Save").PerformClick();
                        }))
                        {
                            Ui.Field<Button>(pane, "RsSettingBtn").PerformClick();
                        }
                        bars[(storage ? 2 : 0) + kind] = Bars(pane, kind == 0 ? "HH:mm" : "HH", kind == 0 ? 0 : -30);
                    }
                    main.treeView.SelectedNode = main.treeView.Nodes[0];
                }
                main.Close();
                Units.Write(Units.Unit2Address, "system/IEEE1888/HOST", "127.0.0.1:8080", DateTime.Now);
            });
            Assert.Equal(new[] { "01 : コンセント5:", "02 : コンセント6: 00:07=6", "03 : コンセント7: 00:07=7" }, bars[0]);
            Assert.Equal(new[] { "01 : コンセント5:", "02 : コンセント6: 00=6", "03 : コンセント7: 00=7" }, bars[1]);
            Assert.Equal(new[] { "01 : コンセント5:", "02 : コンセント6: 00:07=6.001", "03 : コンセント7: 00:07=7.001" }, bars[2]);
            Assert.Equal(new[] { "01 : コンセント5:", "02 : コンセント6: 00=6.001", "03 : コンセント7: 00=7.001" }, bars[3]);
        }

        // The pane of グラフ表示 (storage or unit) of Unit2, opened in a new main window.
        static RsMain OpenGraph(bool storage)
        {
            RsMain main = new RsMain();
            main.Show();
            Application.DoEvents();
            if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
            TreeNode access = main.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == (storage ? "Storageアクセス" : "SmaJointアクセス"));
            main.treeView.SelectedNode = access.Nodes.Cast<TreeNode>().Single(n => n.Text == "グラフ表示");
            return main;
        }

        // J12 with saved settings out of the pane's range: a bar count above the track bar's
        // maximum (from the unit) still opens the graph, and a slot naming no outlet (outlet 9)
        // shows its error in the pane when 更新 fetches again.
        [Fact]
        public void Graph_pane_opens_with_saved_settings_out_of_range()
        {
            Units.Write(Units.Unit2Address, "Tap/1/Outlet/4/POWER", "4000", DateTime.Today.AddMinutes(7));
            string[] bars = null;
            int count = 0;
            string error = null;
            Ui.Run(() =>
            {
                Ui.ClearSettings();
                Units.Register(Units.Unit2);
                Action<string, int> save = (name, value) =>
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Ui.RegistryRoot + "\\" + Units.Unit2))
                        key.SetValue(name, value.ToString());
                };
                save("1", (1 << 8) | 4);
                save("RsGraphCount", 100);
                RsMain main = OpenGraph(false);
                count = Ui.Field<TrackBar>(main.fRsGraph, "RsTrackBar").Value;
                bars = Bars(main.fRsGraph, "HH:mm", 0);
                save("1", (1 << 8) | 9);
                Ui.Field<Button>(main.fRsGraph, "RsUpdateBtn").PerformClick();
                error = Ui.Field<Label>(main.fRsGraph, "label").Text;
                main.Close();
            });
            Assert.Equal(60, count);
            Assert.Equal(new[] { "01 : コンセント4: 00:07=4" }, bars);
            Assert.Equal(new IndexOutOfRangeException().Message, error);
        }

        // J12 kind 3 (daily by month) compared with a past month shorter than 31 days: the days
        // after its end are the next month's and leave the month's first day as it is.
        [Fact]
        public void Month_graph_compares_a_short_month_by_its_own_days()
        {
            DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-2);
            while (DateTime.DaysInMonth(month.Year, month.Month) == 31) month = month.AddMonths(-1);
            Units.Write(Units.Unit2Address, "Tap/1/Outlet/5/POWER", "1000", month.AddMinutes(7));
            Units.Write(Units.Unit2Address, "Tap/1/Outlet/5/POWER", "9000", month.AddMonths(1).AddMinutes(7));
            string[] past = null;
            Ui.Run(() =>
            {
                Ui.ClearSettings();
                Units.Register(Units.Unit2);
                RsMain main = OpenGraph(false);
                using (new Dialogs(f =>
                {
                    Ui.Field<ComboBox[]>(f, "comboBox_Tap")[0].SelectedIndex = 1;
                    Ui.Field<ComboBox[]>(f, "comboBox_Concent")[0].SelectedIndex = 5;
                    ((RsSelect)f).comboBox_Kind.SelectedIndex = 3;
                    ((RsSelect)f).checkBox_Comp.Checked = true;
                    Ui.Field<Button>(f, "button_Save").PerformClick();
                }))
                {
                    Ui.Field<Button>(main.fRsGraph, "RsSettingBtn").PerformClick();
                }
                Ui.Field<DateTimePicker>(main.fRsGraph, "RsDatePicker").Value = month;
                past = main.fRsGraph.RsChart.Series.Cast<Series>().Where(s => s.Name.EndsWith("(過去)"))
                    .Select(s => s.Name + ": " + s.Points[0].YValues[0]).ToArray();
                main.Close();
            });
            Assert.Equal(new[] { "01 : コンセント5(過去): 1" }, past);
        }

        // J09: F5 in the main window fetches the open graph again, also when the pane was opened
        // on an hourly graph (kind 1); a reading written after the pane opened shows then.
        [Fact]
        public void F5_fetches_the_open_graph_again()
        {
            string[] before = null, after = null;
            Ui.Run(() =>
            {
                Ui.ClearSettings();
                Units.Register(Units.Unit2);
                RsMain main = new RsMain();
                main.Show();
                Application.DoEvents();
                if (main.treeView.Nodes.Count == 0) main.RsMain_Get_Tree();
                TreeNode access = main.treeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "SmaJointアクセス");
                TreeNode graph = access.Nodes.Cast<TreeNode>().Single(n => n.Text == "グラフ表示");
                main.treeView.SelectedNode = graph;
                using (new Dialogs(f =>
                {
                    Ui.Field<ComboBox[]>(f, "comboBox_Tap")[0].SelectedIndex = 0;
                    Ui.Field<ComboBox[]>(f, "comboBox_Concent")[0].SelectedIndex = 8;
                    ((RsSelect)f).comboBox_Kind.SelectedIndex = 1;
                    Ui.Field<Button>(f, "button_Save").PerformClick();
                }))
                {
                    Ui.Field<Button>(main.fRsGraph, "RsSettingBtn").PerformClick();
                }
                main.treeView.SelectedNode = main.treeView.Nodes[0];
                main.treeView.SelectedNode = graph;
                before = Bars(main.fRsGraph, "HH", -30);
                Units.Write(Units.Unit2Address, "Tap/0/Outlet/8/POWER", "8000", DateTime.Today.AddMinutes(67));
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { new KeyEventArgs(Keys.F5) });
                after = Bars(main.fRsGraph, "HH", -30);
                main.Close();
            });
            Assert.Equal(new[] { "01 : コンセント8:" }, before);
            Assert.Equal(new[] { "01 : コンセント8: 01=8" }, after);
        }
    }
}
