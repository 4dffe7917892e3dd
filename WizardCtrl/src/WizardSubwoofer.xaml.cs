/*
 * Code-behind for a subwoofer graphic with two dependency properties. Paint recolors the
 * PART_color stroke as a radial gradient, and IsSelected switches the PART_select outline between
 * thick light green and black. All visual changes happen in the static change callbacks, which act
 * only when the sender is a Subwoofer.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace WizardCtrl
{
	public partial class Subwoofer
	{
		//Dependency Properties
		public static readonly DependencyProperty PaintProperty = DependencyProperty.Register("Paint", typeof(Color), typeof(Subwoofer),
			new FrameworkPropertyMetadata(Colors.Black, new PropertyChangedCallback(PaintChanged)));
        
		/// <summary>
		/// Defaults to false, so the callback runs only after a caller sets the property to true or
		/// sets it back to false.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(Subwoofer),
			new FrameworkPropertyMetadata(false, new PropertyChangedCallback(IsSelectedChanged)));

		//Constructor
		public Subwoofer()
		{
			this.InitializeComponent();
		}
		
        //** PUBLIC FUNCTIONS **						
		public override void OnApplyTemplate()
		{
		  	 base.OnApplyTemplate();
		}
		
        
		//** PROPERTIES **
		public Color Paint
		{
			get
			{
				return (Color)GetValue(PaintProperty);
			}
			set
			{
				SetValue(PaintProperty, value);
			}
		}		
		/// <summary>
		/// WPF does not call this for the default value Black, so PART_color keeps its XAML stroke
		/// until Paint is set to a different color.
		/// </summary>
		private static void PaintChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Subwoofer cabinet = d as Subwoofer;
			if(cabinet != null)
			{
				RadialGradientBrush spectrum = new RadialGradientBrush();
				// The chosen color fills the gradient out to 70% of its radius, and the gradient
				// then fades to transparent at the edge.
				spectrum.GradientStops.Add(new GradientStop(cabinet.Paint, 0.7));
				spectrum.GradientStops.Add(new GradientStop(Colors.Transparent, 1));
				cabinet.PART_color.Stroke = spectrum;
			}
		}

		public bool IsSelected
		{
			get
			{
				return (bool)GetValue(IsSelectedProperty);
			}
			set
			{
				SetValue(IsSelectedProperty, value);
			}
		}
		private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			Subwoofer cabinet = d as Subwoofer;
			if(cabinet != null)
			{
				if (cabinet.IsSelected == true)
				{
					cabinet.PART_select.Stroke = new SolidColorBrush(Colors.LightGreen);
					// The dash array is cleared before the pattern is added, so repeated toggles
					// do not keep appending entries. A pattern of dash 1 and gap 0 draws a
					// continuous line.
					cabinet.PART_select.StrokeDashArray.Clear();
					cabinet.PART_select.StrokeThickness = 4;
					cabinet.PART_select.StrokeDashArray.Add(1);
					cabinet.PART_select.StrokeDashArray.Add(0);
				}
				else
				{
					cabinet.PART_select.Stroke = new SolidColorBrush(Colors.Black);
					cabinet.PART_select.StrokeDashArray.Clear();
					cabinet.PART_select.StrokeDashArray.Add(1);
					cabinet.PART_select.StrokeDashArray.Add(0);
				}
			}
		}
	}
}
