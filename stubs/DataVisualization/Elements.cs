// Stand-in for the framework's chart control (Mono's System.Windows.Forms.DataVisualization throws
// NotImplementedException), written from the program's callers (src/RsGraph*.cs, src/RsMain*.cs).
// This file: the chart's elements, their collections and enums; Chart.cs paints them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, Line, Bar, Column, StackedColumn, Doughnut }
    public enum AxisType { Primary, Secondary }
    public enum ChartDashStyle { NotSet, Dash, Solid }
    public enum GradientStyle { None, TopBottom }
    public enum BorderSkinStyle { None, Emboss }
    public enum DateTimeIntervalType { Auto, Months, Days, Hours, Minutes }
    public enum TextOrientation { Auto, Horizontal }
    [Flags] public enum ScrollBarButtonStyles { None = 0, SmallScroll = 1 }
    public enum ChartHatchStyle { None, Percent25 }
    public enum MarkerStyle { None, Circle, Triangle }
    public enum Docking { Right }

    /// <summary>An element that has a name and belongs to a chart (so changes repaint it).</summary>
    public abstract class ChartNamedElement
    {
        internal Chart Owner;
        public string Name { get; set; }
        internal void Changed() { if (Owner != null) Owner.Changed(); }
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        internal readonly Chart Owner;
        internal ChartNamedElementCollection(Chart owner) { Owner = owner; }
        /// <summary>
        /// The library throws ArgumentException when an element's name is already used in its
        /// collection. This stub does not check names, so two series or areas with the same name
        /// can both be added.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException("item");
            item.Owner = Owner;
            base.InsertItem(index, item);
            Owner.Changed();
        }
        protected override void SetItem(int index, T item) { item.Owner = Owner; base.SetItem(index, item); Owner.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Owner.Changed(); }
        protected override void ClearItems() { base.ClearItems(); Owner.Changed(); }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea> { internal ChartAreaCollection(Chart c) : base(c) { } }
    public class TitleCollection : ChartNamedElementCollection<Title> { internal TitleCollection(Chart c) : base(c) { } }
    public class LegendCollection : ChartNamedElementCollection<Legend> { internal LegendCollection(Chart c) : base(c) { } }
    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart c) : base(c) { }
        public Series Add(string name) { Series s = new Series(name); Add(s); return s; }
    }

    public class BorderSkin { public BorderSkinStyle SkinStyle { get; set; } }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            // The library's ChartArea also has an AxisY2, but this stub has only these three axes.
            AxisX = new Axis(this); AxisX2 = new Axis(this); AxisY = new Axis(this);
            BackColor = Color.Empty; BackSecondaryColor = Color.Empty;
        }
        public Axis AxisX { get; private set; }
        public Axis AxisX2 { get; private set; }
        public Axis AxisY { get; private set; }
        public Color BackColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
    }

    public class Grid
    {
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class LabelStyle { public string Format { get; set; } = ""; }

    public class AxisScaleView
    {
        internal ChartArea Area;
        double position = double.NaN, size = double.NaN;
        public double Position { get { return position; } set { position = value; Area.Changed(); } }
        public double Size { get { return size; } set { size = value; Area.Changed(); } }
        public DateTimeIntervalType SizeType { get; set; }
        public double SmallScrollSize { get; set; } = double.NaN;
        public DateTimeIntervalType SmallScrollSizeType { get; set; }
        public double SmallScrollMinSize { get; set; } = 1;
        public DateTimeIntervalType SmallScrollMinSizeType { get; set; }
    }

    public class AxisScrollBar
    {
        public double Size { get; set; } = 14;
        public ScrollBarButtonStyles ButtonStyle { get; set; } = ScrollBarButtonStyles.SmallScroll;
        public bool IsPositionedInside { get; set; } = true;
        public Color BackColor { get; set; }
        public Color ButtonColor { get; set; }
        public Color LineColor { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class Axis
    {
        internal Axis(ChartArea area) { ScaleView.Area = area; }
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public TextOrientation TextOrientation { get; set; }
        public bool IsStartedFromZero { get; set; } = true;
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public double IntervalOffset { get; set; }
        public Grid MajorGrid { get; } = new Grid();
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public AxisScaleView ScaleView { get; } = new AxisScaleView();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
    }

    public class Title : ChartNamedElement
    {
        string text = "";
        public string Text { get { return text; } set { text = value ?? ""; Changed(); } }
        public ContentAlignment Alignment { get; set; } = ContentAlignment.MiddleCenter;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public Color ForeColor { get; set; } = Color.Black;
        public Color ShadowColor { get; set; } = Color.FromArgb(128, 0, 0, 0);
        public int ShadowOffset { get; set; }
    }

    public class Legend : ChartNamedElement
    {
        public StringAlignment Alignment { get; set; }
        public Docking Docking { get; set; } = Docking.Right;
        public Color BackColor { get; set; } = Color.Empty;
    }

    public class Series : ChartNamedElement
    {
        readonly Dictionary<string, string> custom = new Dictionary<string, string>();
        public Series(string name) { Name = name; Points = new DataPointCollection(this); }
        public DataPointCollection Points { get; private set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public AxisType XAxisType { get; set; }
        public Color Color { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;
        public ChartHatchStyle BackHatchStyle { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public string ToolTip { get; set; } = "";
        /// <summary>Custom properties (PointWidth, DrawingStyle...): kept, only PointWidth is drawn.</summary>
        public string this[string name]
        {
            get { string v; return custom.TryGetValue(name, out v) ? v : null; }
            set { custom[name] = value; }
        }
    }

    public class DataPoint
    {
        /// <summary>X as a number (OLE date for DateTime); 0 when X was given as a label string.</summary>
        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[1];
        public string AxisLabel { get; set; } = "";
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        readonly Series series;
        internal DataPointCollection(Series s) { series = s; }

        public int AddXY(object xValue, params object[] yValue)
        {
            Add(Make(xValue, yValue));
            return Count - 1;
        }

        public void InsertXY(int index, object xValue, params object[] yValue) { Insert(index, Make(xValue, yValue)); }

        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); series.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); series.Changed(); }
        protected override void ClearItems() { base.ClearItems(); series.Changed(); }

        static DataPoint Make(object x, object[] y)
        {
            DataPoint p = new DataPoint();
            if (x is DateTime) p.XValue = ((DateTime)x).ToOADate();
            else if (x is string) p.AxisLabel = (string)x;
            else if (x != null) p.XValue = Convert.ToDouble(x, CultureInfo.InvariantCulture);
            if (y != null && y.Length > 0)
            {
                p.YValues = new double[y.Length];
                for (int i = 0; i < y.Length; i++) p.YValues[i] = ToDouble(y[i]);
            }
            return p;
        }

        static double ToDouble(object v)
        {
            if (v is DateTime) return ((DateTime)v).ToOADate();
            string s = v as string;
            if (s == null) return v == null ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture);
            double d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) return d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            throw new ArgumentException("Y value \"" + s + "\" is not a number.");
        }
    }
}
