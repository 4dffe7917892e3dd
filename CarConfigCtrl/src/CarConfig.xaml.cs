using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ChannelsListCtrl;
using DeviceConfigurationCtrl;
using LanguageCtrl;
using Defines;

namespace CarConfigCtrl
{
    /// <summary>
    /// The car seen from above: a mark for each enabled output, placed by its channel type
    /// (CarLayout), and four marks at the seats for the listening position the delays refer to.
    /// </summary>
    public partial class CarConfig : UserControl
    {
        public const int NCHSMAX = 9;
        public delegate void ObjEventHandler(Object sender, ObjEventArgs e);

        public delegate void HelpModeEventHandler(Object sender, HelpEventArgs e);

        // Events: value is the output index (SelectionChanged) or the DELAYREFERENCEPOSITION
        // (ReferencePositionChanged), boxed as an int
        public event ObjEventHandler SelectionChanged;
        public event ObjEventHandler ReferencePositionChanged;
        public event HelpModeEventHandler HelpModeEvent;

        const double MARK_SIZE = 14;

        const double ENTER_HELP_OPACITY = 0.3;
        const double LEAVE_HELP_OPACITY = 0.1;

        // The channel list's colour of the current channel
        static readonly Brush SELECTED_CHANNEL_BRUSH = new SolidColorBrush(Color.FromRgb(255, 192, 0));

        /// <summary>
        /// The mark of each output, by physical index; null where none is drawn.
        /// </summary>
        Ellipse[] marks = new Ellipse[NCHSMAX];
        LanguagePack langpack;

        public CarConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the pack for the names SetDeviceConfig puts on the marks (the channel list's keys:
        /// 03/11XX front code XX, 03/10YY bandwidth code YY).
        /// </summary>
        public void SetLanguage(LanguagePack lp)
        {
            langpack = lp;
        }

        /// <summary>
        /// Clears the marks and hides the listening positions until SetDeviceConfig.
        /// </summary>
        public void DisableControl()
        {
            Speakers.Children.Clear();
            marks = new Ellipse[NCHSMAX];
            Positions.Visibility = Visibility.Hidden;
            Car.IsEnabled = false;
        }

        /// <summary>
        /// Draws a mark for every enabled output with a place on the car and enables the panel.
        /// </summary>
        public void SetDeviceConfig(DeviceConfiguration dc)
        {
            DisableControl();

            for (int i = 0; i < NCHSMAX; i++)
            {
                OutChannelConfig ocfg = dc.DeviceIO.OutChannels[i];
                double x, y;

                // The second output of a bridged pair drives the loudspeaker of the first one.
                if (!ocfg.Enabled || (ocfg.Bridged && ocfg.CanBridge == -1) || !CarLayout.GetPosition(ocfg.ChannelType, out x, out y))
                {
                    continue;
                }

                string name = langpack.GetItem("03", "11" + (ocfg.ChannelType & (int)SONORFRONT_TYPE.SF_MASK).ToString("X2")).Label;
                if ((ocfg.ChannelType & 0x07) != 0)
                {
                    name += " " + langpack.GetItem("03", "10" + (ocfg.ChannelType & 0x07).ToString("D2")).Label;
                }

                Ellipse mark = new Ellipse { Width = MARK_SIZE, Height = MARK_SIZE, Fill = Brushes.White, Stroke = Brushes.Black, Cursor = Cursors.Hand, Tag = i, ToolTip = name };
                Canvas.SetLeft(mark, x - MARK_SIZE / 2);
                Canvas.SetTop(mark, y - MARK_SIZE / 2);
                mark.MouseLeftButtonDown += Mark_MouseLeftButtonDown;
                Speakers.Children.Add(mark);
                marks[i] = mark;
            }

            Positions.Visibility = Visibility.Visible;
            Car.IsEnabled = true;
            LoadSettings(dc);
        }

        /// <summary>
        /// Shows the listening position of the current preset.
        /// </summary>
        public void LoadSettings(DeviceConfiguration dc)
        {
            ShowReferencePosition(dc.DelayReferencePosition[dc.Preset]);
        }

        void ShowReferencePosition(int position)
        {
            for (int i = 0; i < Positions.Children.Count; i++)
            {
                ((Ellipse)Positions.Children[i]).Fill = (i == position) ? Brushes.Yellow : Brushes.Transparent;
            }
        }

        /// <summary>
        /// channel is the physical output; it is highlighted alone (the main window passes no
        /// multiple selection). The event is raised only when eventraised.
        /// </summary>
        public void SelectChannel(int channel, bool multiple, bool eventraised)
        {
            for (int i = 0; i < NCHSMAX; i++)
            {
                if (marks[i] == null)
                {
                    continue;
                }

                marks[i].Fill = (i == channel) ? SELECTED_CHANNEL_BRUSH : Brushes.White;
            }

            if ((SelectionChanged != null) && eventraised)
            {
                ObjEventArgs arg = new ObjEventArgs();
                arg.value = channel;
                SelectionChanged(this, arg);
            }
        }

        private void Mark_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectChannel((int)((Ellipse)sender).Tag, false, true);
        }

        private void Position_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int position = Positions.Children.IndexOf((UIElement)sender);
            ShowReferencePosition(position);

            if (ReferencePositionChanged != null)
            {
                ObjEventArgs arg = new ObjEventArgs();
                arg.value = position;
                ReferencePositionChanged(this, arg);
            }
        }

        /// <summary>
        /// While visible, the overlay lies above the car and receives the clicks.
        /// </summary>
        public void HelpMode(bool status)
        {
            HelpHighlights.Opacity = LEAVE_HELP_OPACITY;
            HelpHighlights.Visibility = status ? Visibility.Visible : Visibility.Hidden;
        }

        private void HelpHighlights_MouseEnter(object sender, MouseEventArgs e)
        {
            HelpHighlights.Opacity = ENTER_HELP_OPACITY;
        }

        private void HelpHighlights_MouseLeave(object sender, MouseEventArgs e)
        {
            HelpHighlights.Opacity = LEAVE_HELP_OPACITY;
        }

        private void HelpHighlights_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The help topic of this panel (the channel list's is ...302)
            if (HelpModeEvent != null)
            {
                HelpModeEvent(this, new HelpEventArgs("0000000000000301"));
            }
        }
    }
}
