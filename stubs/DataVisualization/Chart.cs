// Stand-in for the framework's chart control (Mono's System.Windows.Forms.DataVisualization throws
// NotImplementedException), written from the program's callers (src/RsGraph*.cs, src/RsMain*.cs).
// This file: the Chart control, which keeps what it is given and paints it plainly: titles, each
// chart area's axes and titles, series as columns (Column/StackedColumn), lines or points, a legend, and
// a scale view sized in minutes as a window with a scroll bar.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Paints the whole chart itself on each repaint, from whatever its collections hold at that
    /// moment. Titles are stacked from the top and the first legend goes on the right. The chart
    /// areas then share the remaining height evenly. Each area gets a Y scale rounded to 1, 2 or 5
    /// times a power of ten, and one X scale per X axis that has points. Each paint also records
    /// the scroll-bar parts it drew, and a mouse-down runs the action of the part under the cursor,
    /// which moves that axis's scale view position.
    /// </summary>
    public class Chart : Control
    {
        // Plain colours, taken in turn by a series whose Color is Empty.
        static readonly Color[] Palette = {
            Color.RoyalBlue, Color.Orange, Color.ForestGreen, Color.Crimson, Color.MediumPurple, Color.Sienna,
            Color.DeepPink, Color.Gray, Color.Olive, Color.Teal };

        volatile bool repaintPosted;

        public Chart()
        {
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            Titles = new TitleCollection(this);
            Legends = new LegendCollection(this);
            BorderSkin = new BorderSkin();
            BackColor = Color.White;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public SeriesCollection Series { get; private set; }
        public TitleCollection Titles { get; private set; }
        public LegendCollection Legends { get; private set; }
        public BorderSkin BorderSkin { get; private set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }

        // Elements call this when they change; the program fills the chart from other threads too.
        internal void Changed()
        {
            if (!IsHandleCreated || IsDisposed) return;
            if (!InvokeRequired) { Invalidate(); return; }
            if (repaintPosted) return;
            repaintPosted = true;
            try { BeginInvoke((MethodInvoker)delegate { repaintPosted = false; Invalidate(); }); }
            catch (InvalidOperationException) { repaintPosted = false; }
        }

        Color ColorOf(Series s)
        {
            // A series with no colour gets one of these fixed colours by its index, not a colour
            // from the real control's default palette.
            return s.Color.IsEmpty ? Palette[Series.IndexOf(s) % Palette.Length] : s.Color;
        }

        static void FillBack(Graphics g, RectangleF r, Color c1, Color c2, GradientStyle style)
        {
            if (c1.IsEmpty || r.Width < 1 || r.Height < 1) return;
            if (style == GradientStyle.TopBottom && !c2.IsEmpty)
                using (Brush b = new LinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical)) g.FillRectangle(b, r);
            else
                using (Brush b = new SolidBrush(c1)) g.FillRectangle(b, r);
        }

        // The scroll bars' parts as the last paint drew them, and what a click on each does.
        readonly List<KeyValuePair<RectangleF, Action>> scrolls = new List<KeyValuePair<RectangleF, Action>>();
        PointF clicked;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            clicked = e.Location;
            foreach (var part in scrolls.ToArray())
                if (part.Key.Contains(clicked)) { part.Value(); break; }
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            scrolls.Clear();
            // BorderSkin is created but never painted here. A skin frame that the real control
            // draws around the chart when a skin style is set does not appear.
            FillBack(g, ClientRectangle, BackColor, BackSecondaryColor, BackGradientStyle);
            RectangleF rest = new RectangleF(4, 4, ClientSize.Width - 8, ClientSize.Height - 8);

            foreach (Title t in Titles.ToArray())
            {
                if (t.Text.Length == 0) continue;
                SizeF sz = g.MeasureString(t.Text, t.Font, (int)Math.Max(1, rest.Width));
                using (StringFormat sf = new StringFormat())
                {
                    string a = t.Alignment.ToString();
                    sf.Alignment = a.EndsWith("Left") ? StringAlignment.Near : a.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
                    RectangleF tr = new RectangleF(rest.X, rest.Y, rest.Width, sz.Height);
                    if (t.ShadowOffset != 0)
                        using (Brush b = new SolidBrush(t.ShadowColor))
                            g.DrawString(t.Text, t.Font, b, new RectangleF(tr.X + t.ShadowOffset, tr.Y + t.ShadowOffset, tr.Width, tr.Height), sf);
                    using (Brush b = new SolidBrush(t.ForeColor)) g.DrawString(t.Text, t.Font, b, tr, sf);
                }
                rest.Y += sz.Height + 2; rest.Height -= sz.Height + 2;
            }

            Series[] series = Series.ToArray();
            if (Legends.Count > 0 && series.Length > 0)
                rest.Width -= DrawLegend(g, Legends[0], series, rest) + 6;

            ChartArea[] areas = ChartAreas.ToArray();
            for (int i = 0; i < areas.Length; i++)
            {
                float h = rest.Height / areas.Length;
                // The program names no chart area for its series, so they all go to the first one.
                DrawArea(g, areas[i], new RectangleF(rest.X, rest.Y + i * h, rest.Width, h),
                    i == 0 ? series : new Series[0]);
                g.ResetClip();
            }
        }

        float DrawLegend(Graphics g, Legend legend, Series[] series, RectangleF rest)
        {
            Font f = Font;
            float w = series.Max(s => g.MeasureString(s.Name ?? "", f).Width) + 28;
            float lh = f.GetHeight(g) + 4;
            RectangleF box = new RectangleF(rest.Right - w, rest.Y, w, lh * series.Length + 6);
            if (legend.Alignment == StringAlignment.Center) box.Y += (rest.Height - box.Height) / 2;
            else if (legend.Alignment == StringAlignment.Far) box.Y = rest.Bottom - box.Height;
            FillBack(g, box, legend.BackColor, Color.Empty, GradientStyle.None);
            for (int i = 0; i < series.Length; i++)
            {
                float y = box.Y + 3 + i * lh;
                using (Brush b = new SolidBrush(ColorOf(series[i]))) g.FillRectangle(b, box.X + 4, y + 2, 16, lh - 6);
                using (Brush b = new SolidBrush(ForeColor)) g.DrawString(series[i].Name ?? "", f, b, box.X + 24, y + 1);
            }
            return w;
        }

        // A series' points as (x position, y values, label): a series whose X values are all 0 (given as
        // strings, or not at all) is drawn by index 1, 2, 3... with the strings as labels.
        static List<KeyValuePair<double, DataPoint>> Positions(Series s)
        {
            bool indexed = s.Points.All(p => p.XValue == 0);
            return s.Points.Select((p, i) => new KeyValuePair<double, DataPoint>(indexed ? i + 1 : p.XValue, p)).ToList();
        }

        /// <summary>
        /// Bar and Doughnut series are drawn as vertical columns here, whereas the real control
        /// draws Bar as horizontal bars and Doughnut as a ring.
        /// </summary>
        static bool IsColumn(Series s) { return s.ChartType == SeriesChartType.Column || s.ChartType == SeriesChartType.Bar || s.ChartType == SeriesChartType.Doughnut; }

        void DrawArea(Graphics g, ChartArea area, RectangleF r, Series[] series)
        {
            Font f = Font;
            float fh = f.GetHeight(g);
            bool hasX2 = series.Any(s => s.XAxisType == AxisType.Secondary);
            float yTitleH = area.AxisY.Title.Length > 0 ? area.AxisY.TitleFont.GetHeight(g) + 4 : 0;
            float xTitleH = area.AxisX.TitleFont.GetHeight(g) + 4, x2TitleH = area.AxisX2.TitleFont.GetHeight(g) + 4;
            RectangleF plot = RectangleF.FromLTRB(r.X + 60, r.Y + Math.Max(yTitleH + 4, hasX2 ? fh + 4 + x2TitleH : 8),
                r.Right - 10, r.Bottom - fh - 4 - xTitleH);
            if (plot.Width < 10 || plot.Height < 10) return;
            FillBack(g, plot, area.BackColor, area.BackSecondaryColor, area.BackGradientStyle);

            // Y range over the plain values and the stacked columns' sums.
            var all = series.ToDictionary(s => s, Positions);
            List<double> ys = new List<double>();
            foreach (var s in series)
                if (s.ChartType != SeriesChartType.StackedColumn) ys.AddRange(all[s].Select(p => p.Value.YValues[0]));
            foreach (var grp in series.Where(s => s.ChartType == SeriesChartType.StackedColumn).SelectMany(s => all[s].Select(p => new { s.XAxisType, p.Key, Y = p.Value.YValues[0] }))
                .GroupBy(p => new { p.XAxisType, p.Key }))
            {
                ys.Add(grp.Where(p => p.Y > 0).Sum(p => p.Y)); ys.Add(grp.Where(p => p.Y < 0).Sum(p => p.Y));
            }
            double ymin = ys.Count > 0 ? ys.Min() : 0, ymax = ys.Count > 0 ? ys.Max() : 1;
            if (area.AxisY.IsStartedFromZero) { ymin = Math.Min(ymin, 0); ymax = Math.Max(ymax, 0); }
            if (ymax <= ymin) ymax = ymin + 1;
            double step = NiceStep((ymax - ymin) / 5);
            ymin = Math.Floor(ymin / step) * step; ymax = Math.Ceiling(ymax / step) * step;
            Func<double, float> Y = v => (float)(plot.Bottom - (v - ymin) / (ymax - ymin) * plot.Height);

            using (Brush text = new SolidBrush(ForeColor))
            using (StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
            {
                using (Pen grid = GridPen(area.AxisY.MajorGrid))
                    for (int i = 0; ymin + i * step <= ymax + step / 1000; i++)
                    {
                        double v = ymin + i * step;
                        g.DrawLine(grid, plot.Left, Y(v), plot.Right, Y(v));
                        // The Y axis LabelStyle.Format is not read, so Y labels are always general
                        // numbers with up to six significant digits, unlike the real control,
                        // which applies that format.
                        g.DrawString(v.ToString("G6"), f, text, new RectangleF(r.X, Y(v) - fh, 56, 2 * fh), right);
                    }
                if (yTitleH > 0) g.DrawString(area.AxisY.Title, area.AxisY.TitleFont, text, r.X + 2, plot.Top - yTitleH - 2);
                g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                if (hasX2) g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Right, plot.Top);

                foreach (AxisType at in new[] { AxisType.Primary, AxisType.Secondary })
                {
                    Axis axis = at == AxisType.Primary ? area.AxisX : area.AxisX2;
                    bool top = at == AxisType.Secondary;
                    g.ResetClip();
                    if (axis.Title.Length > 0 && (!top || hasX2))
                        g.DrawString(axis.Title, axis.TitleFont, text,
                            new RectangleF(plot.X, top ? plot.Top - fh - 2 - x2TitleH : plot.Bottom + fh + 4, plot.Width, x2TitleH), center);
                    Series[] on = series.Where(s => s.XAxisType == at && s.Points.Count > 0).ToArray();
                    if (on.Length == 0) continue;
                    double[] xs = on.SelectMany(s => all[s].Select(p => p.Key)).Distinct().OrderBy(x => x).ToArray();
                    // The slot width is the smallest spacing between the points of one series (series may sit
                    // a fraction of a second apart from each other).
                    double gap = 0;
                    foreach (Series s in on)
                    {
                        double[] sx = all[s].Select(p => p.Key).Distinct().OrderBy(x => x).ToArray();
                        for (int i = 1; i < sx.Length; i++) if (gap == 0 || sx[i] - sx[i - 1] < gap) gap = sx[i] - sx[i - 1];
                    }
                    if (gap == 0) gap = 1;
                    double xmin = xs[0] - gap / 2, xmax = xs[xs.Length - 1] + gap / 2;
                    // A scale view sized in minutes shows only its window, with a scroll bar inside the plot.
                    AxisScaleView view = axis.ScaleView;
                    // Only a scale view sized in minutes narrows the axis; with any other size
                    // type the whole range is shown. The thumb cannot be dragged as in the real
                    // control; clicks on the arrows or the track only step or jump the position.
                    if (view.SizeType == DateTimeIntervalType.Minutes && view.Size > 0 && !double.IsNaN(view.Position))
                    {
                        double first = xmin, last = xmax, size = Math.Min(view.Size / 1440, last - first);
                        xmin = Math.Max(first, Math.Min(view.Position, last - size)); xmax = xmin + size;
                        RectangleF track = new RectangleF(plot.Left, top ? plot.Top : plot.Bottom - 12, plot.Width, 12);
                        double scroll = (double.IsNaN(view.SmallScrollSize) ? view.Size : view.SmallScrollSize) / 1440;
                        float thumb = (float)((xmin - first) / (last - first) * (track.Width - 24)), thumbW = (float)(size / (last - first) * (track.Width - 24));
                        g.FillRectangle(Brushes.Gainsboro, track);
                        g.FillRectangle(Brushes.DarkGray, track.X + 12 + thumb, track.Y + 2, Math.Max(4, thumbW), 8);
                        g.DrawString("<", f, text, track.X + 1, track.Y - 1); g.DrawString(">", f, text, track.Right - 11, track.Y - 1);
                        g.DrawRectangle(Pens.Gray, track.X, track.Y, track.Width, track.Height);
                        double from = first, to = last - size;
                        scrolls.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(track.X, track.Y, 12, 12), () => view.Position = Math.Max(from, xmin - scroll)));
                        scrolls.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(track.Right - 12, track.Y, 12, 12), () => view.Position = Math.Min(to, xmin + scroll)));
                        scrolls.Add(new KeyValuePair<RectangleF, Action>(new RectangleF(track.X + 12, track.Y, track.Width - 24, 12), () =>
                            view.Position = Math.Max(from, Math.Min(to, first + (clicked.X - track.X - 12) / (track.Width - 24) * (last - first) - size / 2))));
                    }

                    Func<double, float> X = v => (float)(plot.Left + (v - xmin) / (xmax - xmin) * plot.Width);

                    // X labels from the first series that has points (those in view), thinned so they do not overlap.
                    var labelled = all[on[0]].Where(p => p.Key >= xmin && p.Key <= xmax).ToList();
                    float lw = labelled.Count == 0 ? 1 : g.MeasureString(Label(labelled[0], axis), f).Width + 8;
                    int every = Math.Max(1, (int)Math.Ceiling(labelled.Count * lw / plot.Width));
                    using (Pen grid = GridPen(axis.MajorGrid))
                        for (int i = 0; i < labelled.Count; i += every)
                        {
                            float x = X(labelled[i].Key);
                            g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                            g.DrawString(Label(labelled[i], axis), f, text,
                                new RectangleF(x - lw, top ? plot.Top - fh - 2 : plot.Bottom + 2, 2 * lw, fh), center);
                        }

                    g.SetClip(plot);
                    // Columns: each Column series its own slot, all StackedColumn series one shared slot.
                    List<Series> slots = on.Where(IsColumn).ToList();
                    bool stacked = on.Any(s => s.ChartType == SeriesChartType.StackedColumn);
                    int nslots = slots.Count + (stacked ? 1 : 0);
                    var stackPos = new Dictionary<double, double>(); var stackNeg = new Dictionary<double, double>();
                    foreach (Series s in on)
                    {
                        Color c = ColorOf(s);
                        var pts = all[s];
                        if (IsColumn(s) || s.ChartType == SeriesChartType.StackedColumn)
                        {
                            double pw; if (!double.TryParse(s["PointWidth"], out pw)) pw = 0.8;
                            int slot = IsColumn(s) ? slots.IndexOf(s) : slots.Count;
                            float w = (float)(gap * pw / nslots / (xmax - xmin) * plot.Width);
                            // Only the Percent25 hatch style is recognised; a series with any
                            // other hatch style is filled solid, unlike the real control.
                            using (Brush b = s.BackHatchStyle == ChartHatchStyle.Percent25
                                ? (Brush)new HatchBrush(HatchStyle.Percent25, s.BorderColor.IsEmpty ? Color.Black : s.BorderColor, c) : new SolidBrush(c))
                            using (Pen border = s.BorderColor.IsEmpty ? null : new Pen(s.BorderColor, s.BorderWidth))
                                foreach (var p in pts)
                                {
                                    double y = p.Value.YValues[0], y0 = 0;
                                    if (s.ChartType == SeriesChartType.StackedColumn)
                                    {
                                        var d = y >= 0 ? stackPos : stackNeg;
                                        d.TryGetValue(p.Key, out y0); d[p.Key] = y0 + y; y += y0;
                                    }
                                    float x = X(p.Key) - nslots * w / 2 + slot * w;
                                    RectangleF bar = RectangleF.FromLTRB(x, Math.Min(Y(y), Y(y0)), x + w, Math.Max(Y(y), Y(y0)));
                                    g.FillRectangle(b, bar);
                                    if (border != null && bar.Width > 2) g.DrawRectangle(border, bar.X, bar.Y, bar.Width, bar.Height);
                                }
                        }
                        else
                        {
                            PointF[] line = pts.Select(p => new PointF(X(p.Key), Y(p.Value.YValues[0]))).ToArray();
                            using (Pen pen = new Pen(c, Math.Max(1, s.BorderWidth)))
                            using (Brush b = new SolidBrush(c))
                            {
                                // Only Dash is recognised; Dot, DashDot and DashDotDot lines are
                                // drawn solid here, unlike the real control.
                                if (s.BorderDashStyle == ChartDashStyle.Dash) pen.DashStyle = DashStyle.Dash;
                                if (s.ChartType == SeriesChartType.Line && line.Length > 1) g.DrawLines(pen, line);
                                // Every marker style other than Triangle is drawn as a 6-pixel
                                // circle, and marker size and marker colour are not read. The real
                                // control draws squares, diamonds, crosses and stars as such, at
                                // the size set.
                                if (s.ChartType == SeriesChartType.Point || s.MarkerStyle != MarkerStyle.None)
                                    foreach (PointF q in line)
                                        if (s.MarkerStyle == MarkerStyle.Triangle)
                                            g.FillPolygon(b, new[] { new PointF(q.X, q.Y - 4), new PointF(q.X - 4, q.Y + 3), new PointF(q.X + 4, q.Y + 3) });
                                        else g.FillEllipse(b, q.X - 3, q.Y - 3, 6, 6);
                            }
                        }
                    }
                }
            }
        }

        static Pen GridPen(Grid grid)
        {
            Pen p = new Pen(grid.LineColor);
            // Grid line width and whether the grid is enabled are not read, so every grid is drawn
            // one pixel wide even when the real control would hide it.
            if (grid.LineDashStyle == ChartDashStyle.Dash) p.DashStyle = DashStyle.Dash;
            return p;
        }

        static string Label(KeyValuePair<double, DataPoint> p, Axis axis)
        {
            if (!string.IsNullOrEmpty(p.Value.AxisLabel)) return p.Value.AxisLabel;
            if (axis.LabelStyle.Format.Length > 0 && p.Key > 1)
                return DateTime.FromOADate(p.Key).ToString(axis.LabelStyle.Format);
            return p.Key.ToString("G6");
        }

        static double NiceStep(double raw)
        {
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / mag;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag;
        }
    }
}
