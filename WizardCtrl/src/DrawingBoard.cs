/*
 * Draws up to two 61-point dB curves on a WPF canvas. Callers fill analysis_curve or
 * synthesis_curve, set ShowAnalysis or ShowSynthesis, and call DrawControl. The next render turns
 * each shown array into a polyline that spans the canvas width and maps -20..20 dB onto its
 * height. The analysis curve is drawn in blue and the synthesis curve in red.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace WizardCtrl
{	
	public class DrawingBoard : Canvas
	{
		//define curve line widths for analysis and synthesis
		const double ANALYSIS_LINEWIDTH=2.0;
		const double SYNTHESIS_LINEWIDTH = 2.0;
		
		/// <summary>
		/// Each curve array must hold at least this many values, because CreateDrawing reads
		/// indexes 0 to 60 without a length check.
		/// </summary>
		public const int Npoints=61;
		
		double XMinView = 0.0;
        double XMaxView = Npoints - 1;
		/// <summary>
		/// The dB range mapped to the bottom and top edges. Values outside it are drawn beyond the
		/// canvas edges.
		/// </summary>
		double YMinView = -20.0; // dB
		double YMaxView = 20.0; // dB

		public double[] analysis_curve;
		public double[] synthesis_curve;
		public bool ShowAnalysis, ShowSynthesis;
		
		public DrawingBoard()
		{
			analysis_curve = new double[Npoints];
			synthesis_curve = new double[Npoints];
		}
		
		//OUTPUT 0 SUCCESS
        public int CreateDrawing(double[] dd, ref System.Windows.Media.Geometry drawing, bool closed_figure)
		{
			try
			{
				if (dd != null)
				{
					int initial = 0;
					int final = Npoints - 1;
					
					PathGeometry geometry = new System.Windows.Media.PathGeometry();
					PathFigure pFigure = new PathFigure();
					PolyLineSegment pSeg = new PolyLineSegment();
					
					double XVal, YVal = 0.0;

					XVal = 0;
					// WPF y grows downward, so the value is flipped: with height 200, 0 dB gives
					// y=100, 20 dB gives 0, and -20 dB gives 200.
					YVal = this.ActualHeight - (dd[initial] - YMinView) * this.ActualHeight / (YMaxView - YMinView);
					pSeg.Points.Add(new System.Windows.Point(XVal, YVal));
					pFigure.IsClosed = closed_figure;
					pFigure.StartPoint = new System.Windows.Point(XVal, YVal);
					// The loop covers only the interior indexes 1 to 59, because the first and
					// last points are added outside it.
					for (int i = initial + 1; i < final; i++)
					{
						// Interior points use i*width/60. The first point is pinned at x=0 and the
						// last at x=ActualWidth.
						XVal = (i - XMinView) * this.ActualWidth / (XMaxView - XMinView);
						YVal = this.ActualHeight - (dd[i] - YMinView) * this.ActualHeight / (YMaxView - YMinView);
						pSeg.Points.Add(new Point(XVal, YVal));
					}
					XVal = this.ActualWidth;
					YVal = this.ActualHeight - (dd[final] - YMinView) * this.ActualHeight / (YMaxView - YMinView);
					pSeg.Points.Add(new Point(XVal, YVal));

					pFigure.Segments.Add(pSeg);
					geometry.Figures.Add(pFigure);

					drawing = geometry;

					return 0;
				}
				else
					return 1;
			}
			catch
			{
				drawing = null;
				return -1;
			}
		}
		
		public void DrawControl()
		{	
			this.InvalidateVisual();		
		}

		protected override void OnRender( DrawingContext dc )
		{
			// Canvas children are cleared on every render; the curves are drawn straight into the
			// DrawingContext.
			this.Children.Clear();
			
			base.OnRender(dc);
			
			if(ShowAnalysis==true)
			{
				System.Windows.Media.Geometry drawing=null;
				if (CreateDrawing(analysis_curve, ref drawing, false) == 0)
				{
					// A transparent brush leaves the figure unfilled, so only the pen outline is
					// visible.
					System.Windows.Media.SolidColorBrush brush = new SolidColorBrush(Colors.Transparent);
					brush.Opacity = 0.5;
					Pen pen = new Pen(new SolidColorBrush(Colors.Blue), ANALYSIS_LINEWIDTH);
					dc.DrawGeometry(brush, pen, drawing);
				}
			}
			
			if(ShowSynthesis==true)
			{
				System.Windows.Media.Geometry drawing = null;
				if (CreateDrawing(synthesis_curve, ref drawing, false) == 0)
				{
					System.Windows.Media.SolidColorBrush brush = new SolidColorBrush(Colors.Transparent);
					brush.Opacity = 0.5;
					Pen pen = new Pen(new SolidColorBrush(Colors.Red), SYNTHESIS_LINEWIDTH);
					dc.DrawGeometry(brush, pen, drawing);
				}
			}			
		}
	}
}
