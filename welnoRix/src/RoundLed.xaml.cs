/*
 * Draws a round LED whose fill uses the ForeColor color at full opacity when IsChecked is true and
 * at 0.3 opacity when it is false. It raises Checked when that state changes. The ForeColor and
 * IsChecked change callbacks both rebuild the PART_color fill from the current values of both
 * properties, so the order in which the two are set does not matter. OptionBox only decides which
 * state changes raise the event, and Index is only stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace welnoRix
{
    /// <summary>
    /// Interaction logic for RoundLed.xaml
    /// </summary>
    public partial class RoundLed : UserControl
    {
        /// <summary>
        /// Opacities used by both callbacks: 1.0 when on and 0.3 when off.
        /// </summary>
        private const double CHECKED_OPACITY_VALUE = 1;
        private const double UNCHECKED_OPACITY_VALUE = 0.3;

        /// <summary>
        /// Raised both when the LED turns on and when it turns off, but not on turning off while
        /// OptionBox is true; handlers must read IsChecked to tell which change happened.
        /// </summary>
        public event CheckedHandler Checked;

        public RoundLed()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #region OptionBox Attribute

        /// <summary>
        /// When true, turning the LED off raises no Checked event, so handlers hear only of it
        /// turning on.
        /// </summary>
        public static DependencyProperty OptionBoxProperty =
        DependencyProperty.Register(
            "OptionBox",
            typeof(Boolean),
            typeof(RoundLed),
            new FrameworkPropertyMetadata(false));


        public bool OptionBox
        {
            get { return (bool)GetValue(OptionBoxProperty); }
            set { SetValue(OptionBoxProperty, value); }
        }


        #endregion


        #region Index Attribute

        /// <summary>
        /// Default -1; no code in this class reads it.
        /// </summary>
        public static DependencyProperty IndexProperty =
        DependencyProperty.Register(
            "Index",
            typeof(int),
            typeof(RoundLed),
            new FrameworkPropertyMetadata(-1));


        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }


        #endregion


        #region ForeColor Attribute

        public static DependencyProperty ForeColorProperty =
        DependencyProperty.Register(
            "ForeColor",
            typeof(Color),
            typeof(RoundLed),
            new FrameworkPropertyMetadata(Colors.Transparent, new PropertyChangedCallback(ForeColorChanged)));

        /// <summary>
        /// WPF runs this only when the color actually changes. With the default Transparent, the
        /// LED shows nothing until a color is set, and the opacity for the current state is kept
        /// here.
        /// </summary>
        private static void ForeColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RoundLed roundLed = d as RoundLed;
            if (roundLed != null)
            {
                if (!roundLed.IsChecked)
                {
                    // Each change makes a new brush rather than recolouring the old one, and the
                    // opacity is set on that new brush.
                    roundLed.PART_color.Fill = new SolidColorBrush(roundLed.ForeColor);
                    roundLed.PART_color.Fill.Opacity = UNCHECKED_OPACITY_VALUE;
                    
                }
                else
                {
                    roundLed.PART_color.Fill = new SolidColorBrush(roundLed.ForeColor);
                    roundLed.PART_color.Fill.Opacity = CHECKED_OPACITY_VALUE;
                }
            }
        }

        public Color ForeColor
        {
            get { return (Color)GetValue(ForeColorProperty); }
            set { SetValue(ForeColorProperty, value); }
        }


        #endregion


        #region IsChecked Attribute

        public static DependencyProperty IsCheckedProperty =
        DependencyProperty.Register(
            "IsChecked",
            typeof(Boolean),
            typeof(RoundLed),
            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(IsCheckedChanged)));

        /// <summary>
        /// WPF calls this only when the value changes, so setting IsChecked to its current value
        /// repaints nothing and raises no event.
        /// </summary>
        private static void IsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RoundLed roundLed = d as RoundLed;
            try
            {
                if (roundLed != null)
                {
                    if (!roundLed.IsChecked)
                    {
                        roundLed.PART_color.Fill = new SolidColorBrush(roundLed.ForeColor);
                        roundLed.PART_color.Fill.Opacity = UNCHECKED_OPACITY_VALUE;
                        // Example: with OptionBox true, going from true to false dims the fill to
                        // 0.3 but raises nothing; with OptionBox false, the same change raises
                        // Checked.
                        if ((roundLed.Checked != null) && (!roundLed.OptionBox))
                        {
                            roundLed.Checked(roundLed, new EventArgs());
                        }
                    }
                    else
                    {
                        roundLed.PART_color.Fill = new SolidColorBrush(roundLed.ForeColor);
                        roundLed.PART_color.Fill.Opacity = CHECKED_OPACITY_VALUE;
                        if (roundLed.Checked != null)
                        {
                            roundLed.Checked(roundLed, new EventArgs());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by a Checked handler, is shown in a message
                // box and not rethrown, so the new IsChecked value stays set.
                MessageBox.Show(ex.Message);
            }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        #endregion

        /// <summary>
        /// Signature of the Checked event; sender is the RoundLed whose state changed.
        /// </summary>
        public delegate void CheckedHandler(object sender, EventArgs e);
    }
}
