using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DeviceConfigurationCtrl;

namespace DraggingEqualizerCtrl
{
    /// <summary>
    /// Frequency (log) / gain plot of the equalizer and the bass boost editor: fixed Curves (the
    /// first blue, the others grey), the curve of the Points' sections (orange) and a circle per
    /// point. Dragging a circle moves its frequency and gain within the Drag limits, the wheel over
    /// it changes its bandwidth; the moved point is replaced by a new object. Changed(0) is raised
    /// while dragging, Changed(1) when a drag or a wheel step ends.
    /// </summary>
    public class EqGraph : Canvas
    {
        private const double RADIUS = 5.0;
        private const int STEPS = 200;

        /// <summary>
        /// Plotted range (Hz, dB) and the range the points may be dragged in.
        /// </summary>
        public double FMin = 20.0, FMax = 20000.0, GMin = -15.0, GMax = 15.0;
        public double DragFMin = 20.0, DragFMax = 20000.0, DragGMin = -15.0, DragGMax = 15.0;
        public Pinpoint[] Points = new Pinpoint[0];
        /// <summary>
        /// Fixed curves: the level in dB at a frequency in Hz.
        /// </summary>
        public List<Func<double, double>> Curves = new List<Func<double, double>>();
        public event Action<int> Changed;

        private int dragged = -1;

        public EqGraph()
        {
            Background = Brushes.White;
            ClipToBounds = true;
            SizeChanged += EqGraph_SizeChanged;
        }

        private void EqGraph_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Redraw();
        }

        private double X(double f)
        {
            return ActualWidth * Math.Log(f / FMin) / Math.Log(FMax / FMin);
        }

        private double Y(double g)
        {
            return ActualHeight * (GMax - g) / (GMax - GMin);
        }

        public void Redraw()
        {
            Children.Clear();
            // Grid: 1-2-5 steps of frequency, 5 dB steps of gain
            for (double d = 1.0; d < FMax; d *= 10.0)
            {
                foreach (double m in new double[] { 1.0, 2.0, 5.0 })
                {
                    double f = d * m;
                    if ((f >= FMin) && (f <= FMax))
                    {
                        AddLine(Brushes.LightGray, new Point(X(f), 0.0), new Point(X(f), ActualHeight));
                        AddLabel(X(f), ActualHeight - 14.0, (f >= 1000.0) ? (f / 1000.0) + "k" : f.ToString());
                    }
                }
            }
            for (double g = Math.Ceiling(GMin / 5.0) * 5.0; g <= GMax; g += 5.0)
            {
                AddLine((g == 0.0) ? Brushes.Gray : Brushes.LightGray, new Point(0.0, Y(g)), new Point(ActualWidth, Y(g)));
                AddLabel(2.0, Y(g), g.ToString());
            }
            for (int i = 0; i < Curves.Count; i++)
            {
                AddCurve(Curves[i], (i == 0) ? Brushes.SteelBlue : Brushes.DarkGray);
            }
            AddCurve(f => EqMath.EqDb(Points, f), Brushes.DarkOrange);
            foreach (Pinpoint p in Points)
            {
                Ellipse circle = new Ellipse { Width = 2.0 * RADIUS, Height = 2.0 * RADIUS, Fill = Brushes.DarkOrange, Stroke = Brushes.Black };
                SetLeft(circle, X(p.Position.X) - RADIUS);
                SetTop(circle, Y(p.Position.Y) - RADIUS);
                Children.Add(circle);
            }
        }

        private void AddLine(Brush brush, params Point[] points)
        {
            Children.Add(new Polyline { Stroke = brush, StrokeThickness = 1.5, Points = new PointCollection(points) });
        }

        private void AddLabel(double x, double y, string text)
        {
            TextBlock label = new TextBlock { Text = text, FontSize = 9.0, Foreground = Brushes.Gray };
            SetLeft(label, x + 2.0);
            SetTop(label, y);
            Children.Add(label);
        }

        private void AddCurve(Func<double, double> db, Brush brush)
        {
            Point[] points = new Point[STEPS + 1];
            for (int i = 0; i <= STEPS; i++)
            {
                double f = FMin * Math.Pow(FMax / FMin, (double)i / STEPS);
                // Kept just outside the plot, so that deep stop bands stay drawable
                points[i] = new Point(X(f), Y(Math.Max(GMin - 1.0, Math.Min(GMax + 1.0, db(f)))));
            }
            AddLine(brush, points);
        }

        /// <summary>
        /// Index of the point under the mouse, or -1.
        /// </summary>
        private int Find(Point at)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                if ((Math.Abs(X(Points[i].Position.X) - at.X) <= 2.0 * RADIUS) && (Math.Abs(Y(Points[i].Position.Y) - at.Y) <= 2.0 * RADIUS))
                {
                    return i;
                }
            }
            return -1;
        }

        private void Move(int i, double f, double g, double bandwidth)
        {
            Points[i] = new Pinpoint((float)f, (float)g, (float)bandwidth, Points[i].PinpointType);
            Redraw();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            dragged = Find(e.GetPosition(this));
            if (dragged >= 0)
            {
                CaptureMouse();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragged >= 0)
            {
                Point at = e.GetPosition(this);
                double f = FMin * Math.Pow(FMax / FMin, at.X / ActualWidth);
                double g = GMax - at.Y / ActualHeight * (GMax - GMin);
                Move(dragged, Math.Max(DragFMin, Math.Min(DragFMax, f)), Math.Max(DragGMin, Math.Min(DragGMax, g)), Points[dragged].Bandwidth);
                if (Changed != null)
                {
                    Changed(0);
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            ReleaseMouseCapture();
        }

        /// <summary>
        /// The end of a drag: the button released or the capture taken away.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            if (dragged >= 0)
            {
                dragged = -1;
                if (Changed != null)
                {
                    Changed(1);
                }
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            int i = Find(e.GetPosition(this));
            if (i >= 0)
            {
                // One notch: a tenth wider or narrower, 0.1 to 4 octaves
                double bandwidth = Points[i].Bandwidth * ((e.Delta > 0) ? 1.1 : 1.0 / 1.1);
                Move(i, Points[i].Position.X, Points[i].Position.Y, Math.Max(0.1, Math.Min(4.0, bandwidth)));
                if (Changed != null)
                {
                    Changed(1);
                }
            }
        }
    }
}
