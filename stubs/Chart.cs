// 替身：代替 System.Windows.Forms.DataVisualization 的 Chart（Mono 的实现一加 ChartArea 就抛 NotImplementedException）。
// 只有程序用到的成员：ChartArea 的坐标轴范围与间隔，Series 的线型、颜色、线宽与点；在坐标轴上画出给定的点。
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line, Spline }

    public enum ChartDashStyle { Solid, Dash }

    public class Axis
    {
        /// <summary>
        /// Axis limits start at 0 and 1 and are never fitted to the points in this stub, whereas
        /// the library picks unset limits automatically.
        /// </summary>
        public double Minimum { get; set; } = 0;
        public double Maximum { get; set; } = 1;
        public double Interval { get; set; } = 0;
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class DataPoint
    {
        public double X;
        public double Y;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Chart Owner;

        public void AddXY(double x, double y)
        {
            Add(new DataPoint { X = x, Y = y });
        }

        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); Owner?.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); Owner?.Invalidate(); }
    }

    public class Series
    {
        public Series() { Points = new DataPointCollection(); }
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public int BorderWidth { get; set; } = 1;
        /// <summary>
        /// The series colour is fixed here, whereas the library fills an unset colour from its
        /// palette.
        /// </summary>
        public Color Color { get; set; } = Color.SteelBlue;
        public ChartDashStyle BorderDashStyle { get; set; }
        public DataPointCollection Points { get; }
    }

    public class SeriesCollection : Collection<Series>
    {
        internal Chart Owner;
        protected override void InsertItem(int index, Series item) { item.Points.Owner = Owner; base.InsertItem(index, item); }
    }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            ChartAreas = new Collection<ChartArea>();
            Series = new SeriesCollection { Owner = this };
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public Collection<ChartArea> ChartAreas { get; }
        public SeriesCollection Series { get; }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0) return;
            Axis ax = ChartAreas[0].AxisX, ay = ChartAreas[0].AxisY;
            Rectangle r = new Rectangle(40, 10, Math.Max(1, Width - 55), Math.Max(1, Height - 35));
            Graphics g = e.Graphics;
            g.DrawRectangle(Pens.Gray, r);
            double xSpan = ax.Maximum - ax.Minimum, ySpan = ay.Maximum - ay.Minimum;
            if (xSpan <= 0 || ySpan <= 0) return;
            Func<double, float> px = x => (float)(r.Left + (x - ax.Minimum) / xSpan * r.Width);
            Func<double, float> py = y => (float)(r.Bottom - (y - ay.Minimum) / ySpan * r.Height);
            // 坐标刻度
            if (ax.Interval > 0)
                for (double x = ax.Minimum; x <= ax.Maximum + 1e-9; x += ax.Interval)
                {
                    g.DrawLine(Pens.Gainsboro, px(x), r.Top, px(x), r.Bottom);
                    g.DrawString(x.ToString("0.##"), Font, Brushes.Black, px(x) - 10, r.Bottom + 3);
                }
            if (ay.Interval > 0)
                for (double y = ay.Minimum; y <= ay.Maximum + 1e-9; y += ay.Interval)
                {
                    g.DrawLine(Pens.Gainsboro, r.Left, py(y), r.Right, py(y));
                    g.DrawString(y.ToString("0.##"), Font, Brushes.Black, 2, py(y) - 7);
                }
            g.SetClip(r);
            // Only the first chart area is drawn, and every series goes into it as straight
            // segments, ignoring ChartType and the series' ChartArea name; the library draws each
            // area and smooths Spline series.
            foreach (Series s in Series)
            {
                if (s.Points.Count < 2) continue;
                var pts = new List<PointF>();
                foreach (DataPoint p in s.Points) pts.Add(new PointF(px(p.X), py(p.Y)));
                using (Pen pen = new Pen(s.Color, s.BorderWidth))
                {
                    if (s.BorderDashStyle == ChartDashStyle.Dash) pen.DashStyle = DashStyle.Dash;
                    g.DrawLines(pen, pts.ToArray());
                }
            }
            g.ResetClip();
        }
    }
}
