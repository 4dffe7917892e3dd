/*
 * Modal-style WPF message box with one, two or three buttons. Its header, message and button
 * captions are styled from LabelItem entries through LanguageManager. The constructor picks how
 * many buttons are shown and tints the header with a gradient that depends on the message type. A
 * click stores the button number in MessageBoxResult. The click then either raises the matching
 * Button event, leaving the window open, or closes the window when no handler is attached.
 */
using System;
using System.Windows;
using System.Windows.Media;

using LanguageCtrl;

namespace WizardCtrl
{
	public partial class WndWizardMessageBox : Window
	{
		/// <summary>
		/// Stays 0 until a button is clicked, then holds 1, 2 or 3. A window closed in any other
		/// way leaves it at 0.
		/// </summary>
		public int MessageBoxResult;

		public delegate void ButtonClickHandler(object sender, EventArgs e);
		/// <summary>
		/// Subscribing to one of these events replaces the automatic close, so the subscriber
		/// becomes responsible for closing the window.
		/// </summary>
		public event ButtonClickHandler Button1Event;
		public event ButtonClickHandler Button2Event;
		public event ButtonClickHandler Button3Event;

		/*1 BUTTON CONSTRUCTOR*/
		public WndWizardMessageBox(Window owner, LabelItem header, LabelItem message, LabelItem caption1, WND_MESSAGE_TYPE type)
		{
			// Must run before any named element such as txtHeader or Button1 is used, because
			// those fields are set by InitializeComponent.
			this.InitializeComponent();
			this.Owner = owner;

			LanguageManager.SetElementStyle(this.txtHeader, header);
			LanguageManager.SetElementStyle(this.txtMessage, message);
			LanguageManager.SetElementStyle(this.Button1, caption1);

			SetType(type);

			this.Button1.Visibility = Visibility.Visible;
			this.Button2.Visibility = Visibility.Collapsed;
			// Unused buttons are collapsed and their content is cleared, so they take no layout
			// space and show no leftover text.
			this.Button2.Content = string.Empty;
			this.Button3.Visibility = Visibility.Collapsed;
			this.Button3.Content = string.Empty;
			
			MessageBoxResult = 0;
		}

		/*2 BUTTON CONSTRUCTOR*/
		public WndWizardMessageBox(Window owner, LabelItem header, LabelItem message, LabelItem caption1, LabelItem caption2, WND_MESSAGE_TYPE type)
		{
			this.InitializeComponent();
			this.Owner = owner;

			LanguageManager.SetElementStyle(this.txtHeader, header);
			LanguageManager.SetElementStyle(this.txtMessage, message);
			LanguageManager.SetElementStyle(this.Button1, caption1);
			LanguageManager.SetElementStyle(this.Button2, caption2);

			SetType(type);

			this.Button1.Visibility = Visibility.Visible;
			this.Button2.Visibility = Visibility.Visible;
			this.Button3.Visibility = Visibility.Collapsed;
			this.Button3.Content = string.Empty;

			MessageBoxResult = 0;
		}

		/*3 BUTTON CONSTRUCTOR*/
		public WndWizardMessageBox(Window owner, LabelItem header, LabelItem message, LabelItem caption1, LabelItem caption2, LabelItem caption3, WND_MESSAGE_TYPE type)
		{
			this.InitializeComponent();
			this.Owner = owner;

			LanguageManager.SetElementStyle(this.txtHeader, header);
			LanguageManager.SetElementStyle(this.txtMessage, message);
			LanguageManager.SetElementStyle(this.Button1, caption1);
			LanguageManager.SetElementStyle(this.Button2, caption2);
			LanguageManager.SetElementStyle(this.Button3, caption3);

			SetType(type);

			this.Button1.Visibility = Visibility.Visible;
			this.Button2.Visibility = Visibility.Visible;
			this.Button3.Visibility = Visibility.Visible;

			MessageBoxResult = 0;
		}

        //** PRIVATE FUNCTIONS **

		private void Button1_Click(object sender, RoutedEventArgs e)
		{
			// The result is stored before the handler runs, so a subscriber can already read which
			// button was pressed.
			this.MessageBoxResult = 1;
			if (Button1Event != null)
				Button1Event.Invoke(sender,e);
			else
				this.Close();
		}
		
		private void Button2_Click(object sender, RoutedEventArgs e)
		{
			this.MessageBoxResult = 2;
			if (Button2Event != null)
				Button2Event.Invoke(sender, e);
			else
				this.Close();
		}

		private void Button3_Click(object sender, RoutedEventArgs e)
		{
			this.MessageBoxResult = 3;
			if (Button3Event != null)
				Button3Event.Invoke(sender, e);
			else
				this.Close();
		}

		/// <summary>
		/// Picks the bottom color of the header gradient. NONE, or any value that is not listed,
		/// leaves it white, so the header stays plain white.
		/// </summary>
		private void SetType(WND_MESSAGE_TYPE type)
		{
			Color from = Colors.White;
			switch (type)
			{
                case WND_MESSAGE_TYPE.WND_MESSAGE_SUCCESS://0x00 0xAC 0x00 
                    from = Color.FromRgb(0x00, 0xAC, 0x00);
                    break;
				case WND_MESSAGE_TYPE.WND_MESSAGE_WARNING://0xAC 0xAC 0X00 
					from = Color.FromRgb(0xAC, 0xAC, 0x00);
					break;
				case WND_MESSAGE_TYPE.WND_MESSAGE_ERROR://0xAC,0x00,0x00
                    from = Color.FromRgb(0xAC, 0x00, 0x00);
					break;
				case WND_MESSAGE_TYPE.WND_MESSAGE_SYNCH://0x18,0x7C,0xC2
					from = Color.FromRgb(0x18, 0x7C, 0xC2);
					break;
                case WND_MESSAGE_TYPE.WND_MESSAGE_NONE:
					break;
			}
            
			// StartPoint and EndPoint share x=0.5, which makes the gradient vertical. It runs from
			// white at the top (offset 0) to the type color at the bottom (offset 1).
			LinearGradientBrush brush = new LinearGradientBrush();
            brush.GradientStops.Add(new GradientStop(from, 1.0));
            brush.GradientStops.Add(new GradientStop(Colors.White, 0.0));
            brush.StartPoint = new System.Windows.Point(0.5, 0.0);
            brush.EndPoint = new System.Windows.Point(0.5, 1.0);
			
			this.rctHeader.Fill = brush;
		}
	}
}
