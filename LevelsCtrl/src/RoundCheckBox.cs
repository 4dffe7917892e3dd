using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RoundCheckBoxCtrl
{
    /// <summary>
    /// A round lamp that a click turns on and off: bright in its Color when checked, dim when not.
    /// Checked is raised whenever IsChecked changes, by a click or by code. An option box (one of
    /// a group where one is always on) raises nothing when it is turned off, and a click on it
    /// while it is on leaves it on.
    /// </summary>
    public class RoundCheckBox : UserControl
    {
        private const double CHECKED_OPACITY_VALUE = 1.0;
        private const double UNCHECKED_OPACITY_VALUE = 0.3;

        public delegate void CheckedHandler(object sender, EventArgs e);

        public event CheckedHandler Checked;

        private readonly Ellipse lamp;
        private Color color = Colors.White;
        private bool is_checked;

        public RoundCheckBox()
        {
            lamp = new Ellipse();
            lamp.Width = 14;
            lamp.Height = 14;
            lamp.Margin = new Thickness(2);
            lamp.Stroke = Brushes.Gray;
            Content = lamp;
            Paint();
        }

        public int Index { get; set; }

        public bool OptionBox { get; set; }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                Paint();
            }
        }

        public bool IsChecked
        {
            get { return is_checked; }
            set
            {
                if (value != is_checked)
                {
                    is_checked = value;
                    Paint();
                    if ((Checked != null) && (value || !OptionBox))
                    {
                        Checked(this, new EventArgs());
                    }
                }
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!(OptionBox && is_checked))
            {
                IsChecked = !is_checked;
            }
        }

        private void Paint()
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            brush.Opacity = is_checked ? CHECKED_OPACITY_VALUE : UNCHECKED_OPACITY_VALUE;
            lamp.Fill = brush;
        }
    }
}
