// Stand-in for the Windows Forms Chart control (System.Windows.Forms.DataVisualization.Charting),
// which Mono does not implement: only the members this project calls, drawing each series plainly
// as lines and markers.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Shape drawn at each data point.</summary>
    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross, Star4, Star5, Star6, Star10 }

    /// <summary>How a series is drawn.</summary>
    public enum SeriesChartType { Point, FastLine, Line }

    /// <summary>An axis of a chart area; only its title is kept.</summary>
    public class Axis
    {
        public string Title { get; set; } = "";
    }

    /// <summary>A plotting area with an X and a Y axis.</summary>
    public class ChartArea
    {
        public ChartArea() : this("") { }
        public ChartArea(string name) { Name = name; }

        public string Name { get; set; }
        public Axis AxisX { get; set; } = new Axis();
        public Axis AxisY { get; set; } = new Axis();
    }

    /// <summary>A legend listing the series names.</summary>
    public class Legend
    {
        public Legend() : this("") { }
        public Legend(string name) { Name = name; }

        public string Name { get; set; }
    }

    /// <summary>One X value with its Y values.</summary>
    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[1];
    }

    /// <summary>The points of a series.</summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        internal Action Changed;

        internal DataPointCollection() { }

        /// <summary>
        /// AddXY here returns the new point itself, whereas the library's AddXY returns the index
        /// at which the point was added.
        /// </summary>
        public DataPoint AddXY(double x, double y)
        {
            var point = new DataPoint { XValue = x, YValues = new[] { y } };
            Add(point);
            return point;
        }

        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
        protected override void SetItem(int index, DataPoint item) { base.SetItem(index, item); Changed?.Invoke(); }
    }

    /// <summary>A named list of points drawn in one style.</summary>
    public class Series
    {
        public Series() : this("") { }
        public Series(string name) { Name = name; }

        public string Name { get; set; }
        /// <summary>
        /// A new series is drawn as a line here, while the library's default chart type for a
        /// series is Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
        public Color Color { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
        public int BorderWidth { get; set; } = 1;
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    /// <summary>The chart areas of a chart.</summary>
    public class ChartAreaCollection : Collection<ChartArea>
    {
        private readonly Action changed;
        internal ChartAreaCollection(Action changed) { this.changed = changed; }

        protected override void InsertItem(int index, ChartArea item) { base.InsertItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
        protected override void SetItem(int index, ChartArea item) { base.SetItem(index, item); changed(); }
    }

    /// <summary>The series of a chart; adding a series makes its point changes repaint the chart too.</summary>
    public class SeriesCollection : Collection<Series>
    {
        private readonly Action changed;
        internal SeriesCollection(Action changed) { this.changed = changed; }

        private static void Attach(Series s, Action a) { if (s != null) s.Points.Changed = a; }

        protected override void InsertItem(int index, Series item) { base.InsertItem(index, item); Attach(item, changed); changed(); }
        protected override void RemoveItem(int index) { Attach(this[index], null); base.RemoveItem(index); changed(); }
        protected override void ClearItems() { foreach (Series s in this) Attach(s, null); base.ClearItems(); changed(); }
        protected override void SetItem(int index, Series item) { Attach(this[index], null); base.SetItem(index, item); Attach(item, changed); changed(); }
    }

    /// <summary>The legends of a chart.</summary>
    public class LegendCollection : Collection<Legend>
    {
        private readonly Action changed;
        internal LegendCollection(Action changed) { this.changed = changed; }

        protected override void InsertItem(int index, Legend item) { base.InsertItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
        protected override void SetItem(int index, Legend item) { base.SetItem(index, item); changed(); }
    }

    /// <summary>A simple chart: the first chart area with axes, every series in it, and an optional legend.</summary>
    public class Chart : Control
    {
        private const int Ticks = 5;
        private static readonly Color[] Palette =
            { Color.RoyalBlue, Color.OrangeRed, Color.SeaGreen, Color.DarkOrchid, Color.Goldenrod, Color.Teal };

        public Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            ChartAreas = new ChartAreaCollection(Invalidate);
            Series = new SeriesCollection(Invalidate);
            Legends = new LegendCollection(Invalidate);
        }

        public ChartAreaCollection ChartAreas { get; }
        public SeriesCollection Series { get; }
        public LegendCollection Legends { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle client = ClientRectangle;

            int legendWidth = Legends.Count > 0 ? DrawLegend(g, client) + 10 : 0;
            // Only ChartAreas[0] is drawn, and every series is plotted in it, while the library
            // lays out every chart area it holds.
            if (ChartAreas.Count > 0)
                DrawArea(g, ChartAreas[0], new Rectangle(client.Left, client.Top, client.Width - legendWidth, client.Height));
            base.OnPaint(e);
        }

        private Color ColorOf(int index)
        {
            // A series without a colour of its own takes one from the fixed six-colour list by its
            // index, not from the library's chart palette.
            Color c = Series[index].Color;
            return c.IsEmpty ? Palette[index % Palette.Length] : c;
        }

        private static bool TryY(DataPoint p, out double y)
        {
            y = p.YValues != null && p.YValues.Length > 0 ? p.YValues[0] : double.NaN;
            return !double.IsNaN(y) && !double.IsInfinity(y) && !double.IsNaN(p.XValue) && !double.IsInfinity(p.XValue);
        }

        private static void Widen(ref double min, ref double max)
        {
            if (min > max) { min = 0; max = 1; }                 // no data
            else if (min == max) { min -= 1; max += 1; }         // flat data
        }

        private void DrawArea(Graphics g, ChartArea area, Rectangle bounds)
        {
            var plot = new Rectangle(bounds.Left + 70, bounds.Top + 15, bounds.Width - 90, bounds.Height - 60);
            if (plot.Width < 10 || plot.Height < 10)
                return;

            // Each axis spans exactly the smallest and largest finite value found, cut into five
            // equal steps. The library's automatic scaling instead rounds its range and intervals,
            // and by default starts the Y axis at zero.
            double xMin = double.MaxValue, xMax = double.MinValue, yMin = double.MaxValue, yMax = double.MinValue;
            foreach (Series s in Series)
                foreach (DataPoint p in s.Points)
                    if (p != null && TryY(p, out double y))
                    {
                        xMin = Math.Min(xMin, p.XValue); xMax = Math.Max(xMax, p.XValue);
                        yMin = Math.Min(yMin, y); yMax = Math.Max(yMax, y);
                    }
            Widen(ref xMin, ref xMax);
            Widen(ref yMin, ref yMax);

            Func<double, float> toX = x => (float)(plot.Left + (x - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> toY = y => (float)(plot.Bottom - (y - yMin) / (yMax - yMin) * plot.Height);

            // Grid, tick labels and axes.
            using (var grid = new Pen(Color.Gainsboro))
            using (var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            using (var center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near })
            {
                for (int i = 0; i <= Ticks; i++)
                {
                    double xv = xMin + (xMax - xMin) * i / Ticks, yv = yMin + (yMax - yMin) * i / Ticks;
                    float x = toX(xv), y = toY(yv);
                    g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                    g.DrawLine(grid, plot.Left, y, plot.Right, y);
                    g.DrawString(xv.ToString("G4"), Font, Brushes.Black, x, plot.Bottom + 4, center);
                    g.DrawString(yv.ToString("G4"), Font, Brushes.Black, plot.Left - 4, y, right);
                }
                g.DrawRectangle(Pens.Black, plot);

                string xTitle = area.AxisX?.Title, yTitle = area.AxisY?.Title;
                if (!string.IsNullOrEmpty(xTitle))
                    g.DrawString(xTitle, Font, Brushes.Black, plot.Left + plot.Width / 2f, plot.Bottom + 22, center);
                if (!string.IsNullOrEmpty(yTitle))
                {
                    GraphicsState state = g.Save();
                    g.TranslateTransform(bounds.Left + 4, plot.Top + plot.Height / 2f);
                    g.RotateTransform(-90);
                    g.DrawString(yTitle, Font, Brushes.Black, 0, 0, center);
                    g.Restore(state);
                }
            }

            // Series, clipped to the plot rectangle.
            GraphicsState clip = g.Save();
            g.SetClip(Rectangle.Inflate(plot, 4, 4));
            for (int i = 0; i < Series.Count; i++)
            {
                Series s = Series[i];
                if (s == null)
                    continue;

                var points = new List<PointF>(s.Points.Count);
                foreach (DataPoint p in s.Points)
                    if (p != null && TryY(p, out double y))
                        points.Add(new PointF(toX(p.XValue), toY(y)));

                Color color = ColorOf(i);
                if (s.ChartType != SeriesChartType.Point && points.Count > 1)
                    using (var pen = new Pen(color, Math.Max(1, s.BorderWidth)))
                        g.DrawLines(pen, points.ToArray());

                if (s.ChartType != SeriesChartType.FastLine && s.MarkerStyle != MarkerStyle.None)
                    using (var brush = new SolidBrush(color))
                        foreach (PointF pt in points)
                            DrawMarker(g, brush, s.MarkerStyle, pt, Math.Max(1, s.MarkerSize));
            }
            g.Restore(clip);
        }

        private static void DrawMarker(Graphics g, Brush brush, MarkerStyle style, PointF c, int size)
        {
            float r = size / 2f;
            switch (style)
            {
                case MarkerStyle.Square:
                    g.FillRectangle(brush, c.X - r, c.Y - r, size, size);
                    break;
                case MarkerStyle.Circle:
                    g.FillEllipse(brush, c.X - r, c.Y - r, size, size);
                    break;
                case MarkerStyle.Diamond:
                    g.FillPolygon(brush, new[] { new PointF(c.X, c.Y - r), new PointF(c.X + r, c.Y), new PointF(c.X, c.Y + r), new PointF(c.X - r, c.Y) });
                    break;
                case MarkerStyle.Triangle:
                    g.FillPolygon(brush, new[] { new PointF(c.X, c.Y - r), new PointF(c.X + r, c.Y + r), new PointF(c.X - r, c.Y + r) });
                    break;
                case MarkerStyle.Cross:
                    float t = Math.Max(0.5f, r / 3);
                    g.FillRectangle(brush, c.X - r, c.Y - t, size, 2 * t);
                    g.FillRectangle(brush, c.X - t, c.Y - r, 2 * t, size);
                    break;
                case MarkerStyle.Star4: g.FillPolygon(brush, Star(c, r, 4)); break;
                case MarkerStyle.Star5: g.FillPolygon(brush, Star(c, r, 5)); break;
                case MarkerStyle.Star6: g.FillPolygon(brush, Star(c, r, 6)); break;
                case MarkerStyle.Star10: g.FillPolygon(brush, Star(c, r, 10)); break;
            }
        }

        // Tips at radius r alternating with notches at 0.45 r, the first tip pointing up.
        private static PointF[] Star(PointF c, float r, int tips)
        {
            var pts = new PointF[2 * tips];
            for (int i = 0; i < pts.Length; i++)
            {
                double angle = -Math.PI / 2 + i * Math.PI / tips;
                float radius = i % 2 == 0 ? r : r * 0.45f;
                pts[i] = new PointF(c.X + radius * (float)Math.Cos(angle), c.Y + radius * (float)Math.Sin(angle));
            }
            return pts;
        }

        // Draws the legend at the top right and returns its width.
        private int DrawLegend(Graphics g, Rectangle client)
        {
            if (Series.Count == 0)
                return 0;
            int line = Font.Height + 4, width = 0;
            foreach (Series s in Series)
                width = Math.Max(width, (int)Math.Ceiling(g.MeasureString(s?.Name ?? "", Font).Width));
            width += 30;
            var box = new Rectangle(client.Right - width - 5, client.Top + 15, width, Series.Count * line + 6);

            g.DrawRectangle(Pens.Gray, box);
            for (int i = 0; i < Series.Count; i++)
            {
                Color color = ColorOf(i);
                int y = box.Top + 3 + i * line;
                using (var pen = new Pen(color, 2))
                using (var brush = new SolidBrush(color))
                {
                    g.DrawLine(pen, box.Left + 5, y + line / 2, box.Left + 22, y + line / 2);
                    g.DrawString(Series[i]?.Name ?? "", Font, brush, box.Left + 26, y + 2);
                }
            }
            return width + 5;
        }
    }
}
