// Stand-in for System.Windows.Forms.DataVisualization.Charting, compiled off Windows only:
// Mono's own assembly throws NotImplementedException in Chart.BeginInit. It holds the members
// that MainForm calls; DataBind reads each series' points from DataSource and painting draws
// every enabled series as a line.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;

    public enum ChartValueType { DateTime }

    public enum SeriesChartType { Line }

    public enum ChartColorPalette { Excel }

    public class ChartArea
    {
        public string Name { get; set; }
    }

    public class Legend
    {
        public string Name { get; set; }
    }

    public class Series
    {
        internal List<double[]> points = new List<double[]>();

        public Series(string name) { Name = name; }

        public string Name { get; private set; }
        public string XValueMember { get; set; }
        public string YValueMembers { get; set; }
        public ChartValueType XValueType { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        internal Chart chart;
        private bool enabled = true;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; if (chart != null) { chart.Invalidate(); } }
        }
    }

    public class SeriesCollection : IEnumerable<Series>
    {
        private readonly List<Series> items = new List<Series>();
        private readonly Chart owner;

        internal SeriesCollection(Chart owner) { this.owner = owner; }

        public Series this[string name]
        {
            get
            {
                var found = items.FirstOrDefault(s => s.Name == name);
                if (found == null) { throw new ArgumentException("No series named " + name); }
                return found;
            }
        }

        public Series Add(string name)
        {
            if (items.Any(s => s.Name == name)) { throw new ArgumentException("A series named " + name + " exists already"); }
            var series = new Series(name) { chart = owner };
            items.Add(series);
            owner.Invalidate();
            return series;
        }

        public void Clear()
        {
            items.Clear();
            owner.Invalidate();
        }

        public IEnumerator<Series> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            Series = new SeriesCollection(this);
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();
        /// <summary>
        /// Legends are kept, but this stub draws no legend. Painting writes each series' name near
        /// its last point instead, where the real Chart draws a legend box.
        /// </summary>
        public List<Legend> Legends { get; } = new List<Legend>();
        public SeriesCollection Series { get; private set; }
        /// <summary>
        /// Palette is stored but never read in this stub. The real Chart uses it to color series
        /// that have no Color of their own.
        /// </summary>
        public ChartColorPalette Palette { get; set; }
        public object DataSource { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        public void DataBind()
        {
            foreach (Series series in Series)
            {
                series.points.Clear();
                if (DataSource is IEnumerable rows)
                {
                    foreach (object row in rows)
                    {
                        var fields = TypeDescriptor.GetProperties(row);
                        series.points.Add(new[] { ToNumber(fields[series.XValueMember].GetValue(row)), ToNumber(fields[series.YValueMembers].GetValue(row)) });
                    }
                }
            }
            Invalidate();
        }

        /// <summary>
        /// In this stub this only repaints, because each paint recomputes the ranges from the
        /// points. The real Chart resets its automatically calculated axis values here.
        /// </summary>
        public void ResetAutoValues() { Invalidate(); }

        private static double ToNumber(object value)
        {
            return value is DateTime ? ((DateTime)value).ToOADate() : Convert.ToDouble(value);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var shown = Series.Where(s => s.Enabled && s.points.Count > 0).ToList();
            if (shown.Count == 0) { return; }
            var all = shown.SelectMany(s => s.points).ToList();
            double minX = all.Min(p => p[0]), maxX = all.Max(p => p[0]), minY = Math.Min(0, all.Min(p => p[1])), maxY = all.Max(p => p[1]);
            var area = new RectangleF(10, 10, Width - 20, Height - 20);
            Func<double[], PointF> place = p => new PointF(
                (float)(maxX > minX ? area.Left + (p[0] - minX) / (maxX - minX) * area.Width : area.Left + area.Width / 2),
                (float)(maxY > minY ? area.Bottom - (p[1] - minY) / (maxY - minY) * area.Height : area.Bottom));
            e.Graphics.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width, area.Height);
            foreach (var series in shown)
            {
                var placed = series.points.OrderBy(p => p[0]).Select(place).ToArray();
                using (var pen = new Pen(series.Color, 2))
                {
                    if (placed.Length > 1) { e.Graphics.DrawLines(pen, placed); }
                    else { e.Graphics.DrawEllipse(pen, placed[0].X - 3, placed[0].Y - 3, 6, 6); }
                }
                using (var brush = new SolidBrush(series.Color))
                {
                    e.Graphics.DrawString(series.Name, Font, brush, Math.Min(placed.Last().X, area.Right - 100), placed.Last().Y - Font.Height);
                }
            }
        }
    }
}
