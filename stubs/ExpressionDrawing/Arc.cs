// Stands in for the Blend drawing library (Microsoft.Expression.Drawing), which no package
// registry serves: only the Arc shape that WizardSubwoofer.xaml uses, under the same XML namespace.
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "ExpressionDrawing")]

namespace ExpressionDrawing
{
    /// <summary>
    /// How ArcThickness is read: in pixels, or as a share (0..1) of the radius.
    /// </summary>
    public enum UnitType
    {
        Pixel,
        Percent,
    }

    /// <summary>
    /// An arc of the ellipse that fills the shape's bounds, from StartAngle to EndAngle (degrees,
    /// 0 at the top, clockwise). ArcThickness 0 draws the stroked arc alone; a larger thickness
    /// makes it a band toward the centre. A sweep of 360 degrees or more is the whole ellipse.
    /// </summary>
    public class Arc : Shape
    {
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register("EndAngle", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(90.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ArcThicknessProperty = DependencyProperty.Register("ArcThickness", typeof(double), typeof(Arc),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ArcThicknessUnitProperty = DependencyProperty.Register("ArcThicknessUnit", typeof(UnitType), typeof(Arc),
            new FrameworkPropertyMetadata(UnitType.Pixel, FrameworkPropertyMetadataOptions.AffectsRender));

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }

        public double ArcThickness
        {
            get { return (double)GetValue(ArcThicknessProperty); }
            set { SetValue(ArcThicknessProperty, value); }
        }

        public UnitType ArcThicknessUnit
        {
            get { return (UnitType)GetValue(ArcThicknessUnitProperty); }
            set { SetValue(ArcThicknessUnitProperty, value); }
        }

        /// <summary>
        /// The arc takes the size its parent gives it.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(Fill, new Pen(Stroke, StrokeThickness), DefiningGeometry);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                // The stroke stays inside the bounds.
                double inset = StrokeThickness / 2;
                double rx = Math.Max(RenderSize.Width / 2 - inset, 0);
                double ry = Math.Max(RenderSize.Height / 2 - inset, 0);
                Point centre = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
                double thickness = (ArcThicknessUnit == UnitType.Percent) ? ArcThickness * Math.Min(rx, ry) : ArcThickness;
                thickness = Math.Min(Math.Max(thickness, 0), Math.Min(rx, ry));
                double sweep = EndAngle - StartAngle;

                if (Math.Abs(sweep) >= 360)
                {
                    GeometryGroup ring = new GeometryGroup();
                    ring.Children.Add(new EllipseGeometry(centre, rx, ry));
                    if (thickness > 0)
                        ring.Children.Add(new EllipseGeometry(centre, rx - thickness, ry - thickness));
                    return ring;
                }

                SweepDirection direction = (sweep >= 0) ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
                bool large = Math.Abs(sweep) > 180;
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(PointAt(centre, rx, ry, StartAngle), thickness > 0, thickness > 0);
                    context.ArcTo(PointAt(centre, rx, ry, EndAngle), new Size(rx, ry), 0, large, direction, true, false);
                    if (thickness > 0)
                    {
                        double irx = rx - thickness;
                        double iry = ry - thickness;
                        context.LineTo(PointAt(centre, irx, iry, EndAngle), true, false);
                        context.ArcTo(PointAt(centre, irx, iry, StartAngle), new Size(irx, iry), 0, large,
                            (direction == SweepDirection.Clockwise) ? SweepDirection.Counterclockwise : SweepDirection.Clockwise, true, false);
                    }
                }
                geometry.Freeze();
                return geometry;
            }
        }

        // The point at angle degrees on the ellipse: 0 at the top, clockwise.
        private static Point PointAt(Point centre, double rx, double ry, double angle)
        {
            double rad = angle * Math.PI / 180;
            return new Point(centre.X + rx * Math.Sin(rad), centre.Y - ry * Math.Cos(rad));
        }
    }
}
