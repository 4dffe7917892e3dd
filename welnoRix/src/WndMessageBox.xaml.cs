/*
 * Themed message window with one, two or three buttons, whose header, message and captions are
 * styled from LabelItem entries through LanguageManager. Each constructor sets the texts, colours
 * the header and shows an icon through SetType, and hides the buttons it was not given. It also
 * resets MessageBoxResult to 0. A click records 1, 2 or 3 in MessageBoxResult, then either calls
 * the matching ButtonNEvent, leaving the window open, or closes the window itself. Once the window
 * closes, MessageBoxResult tells which button was pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using LanguageCtrl;

namespace welnoRix
{
    /// <summary>
    /// Interaction logic for WndMessageBox.xaml
    /// </summary>
    public partial class WndMessageBox : Window
    {
        /// <summary>
        /// This stays 0 until a button is clicked, then holds the number of the last button
        /// clicked. It is set before any handler runs, so a handler can read it.
        /// </summary>
        public int MessageBoxResult;
        public bool Persistent;

        public delegate void ButtonClickHandler(object sender, EventArgs e);
        /// <summary>
        /// Once a subscriber is attached, the button no longer closes the window, and closing is up
        /// to the subscriber.
        /// </summary>
        public event ButtonClickHandler Button1Event;
        public event ButtonClickHandler Button2Event;
        public event ButtonClickHandler Button3Event;

        /// <summary>
        /// One-button form: Button2 and Button3 are collapsed and their content is emptied.
        /// </summary>
        public WndMessageBox(Window owner, LabelItem header, LabelItem message, LabelItem caption1, WND_MESSAGE_TYPE type, bool persistent = false)
        {
            InitializeComponent();

            Owner = owner;

            LanguageManager.SetElementStyle(txtHeader, header);
            LanguageManager.SetElementStyle(txtMessage, message);
            LanguageManager.SetElementStyle(Button1, caption1);

            SetType(type);
            Button1.Visibility = Visibility.Visible;
            Button2.Visibility = Visibility.Collapsed;
            Button2.Content = string.Empty;
            Button3.Visibility = Visibility.Collapsed;
            Button3.Content = string.Empty;
            
            MessageBoxResult = 0;
            Persistent = persistent;
        }

        /// <summary>
        /// Two-button form: only Button3 is hidden.
        /// </summary>
        public WndMessageBox(Window owner, LabelItem header, LabelItem message, LabelItem caption1, LabelItem caption2, WND_MESSAGE_TYPE type, bool persistent = false)
        {
            InitializeComponent();

            Owner = owner;

            LanguageManager.SetElementStyle(txtHeader, header);
            LanguageManager.SetElementStyle(txtMessage, message);
            LanguageManager.SetElementStyle(Button1, caption1);
            LanguageManager.SetElementStyle(Button2, caption2);
            
            SetType(type);
            Button1.Visibility = Visibility.Visible;
            Button2.Visibility = Visibility.Visible;
            Button3.Visibility = Visibility.Collapsed;
            Button3.Content = string.Empty;
            
            MessageBoxResult = 0;
            Persistent = persistent;
        }

        /// <summary>
        /// Three-button form: persistent has no default here, so all eight arguments must be given.
        /// </summary>
        public WndMessageBox(Window owner, LabelItem header, LabelItem message, LabelItem caption1, LabelItem caption2, LabelItem caption3, WND_MESSAGE_TYPE type, bool persistent)
        {
            InitializeComponent();

            Owner = owner;

            LanguageManager.SetElementStyle(txtHeader, header);
            LanguageManager.SetElementStyle(txtMessage, message);
            LanguageManager.SetElementStyle(Button1, caption1);
            LanguageManager.SetElementStyle(Button2, caption2);
            LanguageManager.SetElementStyle(Button3, caption3);

            SetType(type);
            Button1.Visibility = Visibility.Visible;
            Button2.Visibility = Visibility.Visible;
            Button3.Visibility = Visibility.Visible;
            
            MessageBoxResult = 0;
            Persistent = persistent;
        }

        private void Button1_Click(object sender, RoutedEventArgs e)
        {
            // With a handler attached the window stays open. Without one, a box shown with
            // ShowDialog also gets DialogResult true, which ends the modal loop; a box shown with
            // Show takes no DialogResult and is only closed.
            MessageBoxResult = 1;
            if (Button1Event != null)
            {
                Button1Event(sender, e);
            }
            else
            {
                if (ComponentDispatcher.IsThreadModal)
                {
                    DialogResult = true;
                }
                Close();
            }
        }

        private void Button2_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as Button1_Click, recording 2.
            MessageBoxResult = 2;
            if (Button2Event != null)
            {
                Button2Event(sender, e);
            }
            else
            {
                if (ComponentDispatcher.IsThreadModal)
                {
                    DialogResult = true;
                }
                Close();
            }
        }

        private void Button3_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as Button1_Click, recording 3.
            MessageBoxResult = 3;
            if (Button3Event != null)
            {
                Button3Event(sender, e);
            }
            else
            {
                if (ComponentDispatcher.IsThreadModal)
                {
                    DialogResult = true;
                }
                Close();
            }
        }

        private void SetType(WND_MESSAGE_TYPE type)
        {
            // The colour stays white for WND_MESSAGE_NONE and for any value not listed, which
            // gives a plain white header with no icon set visible.
            Color c = Colors.White;
            
            switch (type)
            {
                case WND_MESSAGE_TYPE.WND_MESSAGE_SUCCESS:
                    // Only the icon for the given type is made visible; the others keep their XAML
                    // state.
                    OkImage.Visibility = Visibility.Visible;
                    c = Color.FromRgb(0, 172, 0);
                    break;
                case WND_MESSAGE_TYPE.WND_MESSAGE_WARNING:
                    WrnImage.Visibility = Visibility.Visible;
                    c = Color.FromRgb(172, 172, 0);
                    break;
                case WND_MESSAGE_TYPE.WND_MESSAGE_ERROR:
                    ErrImage.Visibility = Visibility.Visible;
                    c = Color.FromRgb(172, 0, 0);
                    break;
                case WND_MESSAGE_TYPE.WND_MESSAGE_SYNCH:
                    SynchImage.Visibility = Visibility.Visible;
                    c = Color.FromRgb(24, 124, 194);
                    break;
                case WND_MESSAGE_TYPE.WND_MESSAGE_NONE:
                    break;
            }

            // Vertical gradient from (0.5,0) at the top to (0.5,1) at the bottom. The stop at
            // offset 0 is white and the stop at offset 1 is the type colour, so for an error, red
            // 172,0,0 deepens toward the bottom edge. Stops are placed by offset, so the order
            // they are added in does not matter.
            LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
            Color beginningcolor = Colors.White;
            double endingscaleoffset = 1.0;
            double beginningscaleoffset = 0.0;
            myLinearGradientBrush.GradientStops.Add(new GradientStop(c, endingscaleoffset));
            myLinearGradientBrush.GradientStops.Add(new GradientStop(beginningcolor, beginningscaleoffset));
            myLinearGradientBrush.StartPoint = new Point(0.5, 0);
            myLinearGradientBrush.EndPoint = new Point(0.5, 1);
            rctHeader.Fill = myLinearGradientBrush;
        }
    }
}
