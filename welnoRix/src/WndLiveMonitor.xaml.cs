/*
 * Polls the device while the window is open and shows six input RMS values when the first tab is
 * selected. A thread-pool timer fires every REFRESH_TIME milliseconds, and TickTack hands the work
 * to the UI thread through the Dispatcher. The window follows the device status event from load
 * until close, and it closes itself on a disconnect.
 */
namespace welnoRix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using DeviceConfigurationCtrl;
    using LanguageCtrl;
    using WizardCtrl;
    using System.Windows.Threading;
    using USBCommCtrl;
    using System.Windows.Resources;
    using System.Threading;

    /// <summary>
    /// Interaction logic for WndLiveMonitor.xaml
    /// </summary>
    public partial class WndLiveMonitor : Window
    {
        private USBDevice usbdev;
        private DeviceConfiguration devcon;

        private Timer timer;
        private TimerCallback tcb;
        /// <summary>
        /// Milliseconds used both as the first delay and as the period, so values first appear half
        /// a second after load and then refresh twice a second.
        /// </summary>
        public const int REFRESH_TIME = 500;

        public WndLiveMonitor(USBDevice dev, DeviceConfiguration dc)
        {
            usbdev = dev;
            devcon = dc;

            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Window_Closed removes this handler. Removing a new delegate for the same method and
            // target matches the one added here.
            usbdev.OnDeviceStatusChanged += new DeviceStatusEventHandler(usbdev_OnDeviceStatusChanged);

            tcb = new TimerCallback(this.TickTack);
            timer = new System.Threading.Timer(tcb, this, REFRESH_TIME, REFRESH_TIME);
         }
 
        private void Window_Closed(object sender, EventArgs e)
        {
             usbdev.OnDeviceStatusChanged -= new DeviceStatusEventHandler(usbdev_OnDeviceStatusChanged);

             if (timer != null)
             {
                 timer.Dispose();
             }

             // If tab index 2 is selected at close, the source is reset to SOURCE_MASTER.
             if (TabLiveMonitor.SelectedIndex == 2)
             {
                 Message.MsgSource((byte)Defines.SOURCES.SOURCE_MASTER);
             }
        }
 
        /// <summary>
        /// Runs on a thread-pool thread, and stateInfo is this window, passed as the timer state.
        /// Invoke blocks the timer thread until the UI work ends. Only tab 0 does any work.
        /// </summary>
        public void TickTack(Object stateInfo)
        {
            WndLiveMonitor wnd = (WndLiveMonitor)stateInfo;

            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    switch (wnd.TabLiveMonitor.SelectedIndex)
                    {
                        case 0: // Input
                            InputRms();
                            break;
                    }

                }));
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        
        /// <summary>
        /// Called inside TickTack's Invoke, so it is already on the UI thread. F0 rounds each value
        /// to a whole number, so 12.6 shows as 13.
        /// </summary>
        public void InputRms()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    float[] rms;

                    Message.GetInputClip(out rms);

                    RMS1.Text = rms[0].ToString("F0");
                    RMS2.Text = rms[1].ToString("F0");
                    RMS3.Text = rms[2].ToString("F0");
                    RMS4.Text = rms[3].ToString("F0");
                    RMS5.Text = rms[4].ToString("F0");
                    RMS6.Text = rms[5].ToString("F0");

                }));
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void usbdev_OnDeviceStatusChanged(object sender, DeviceStatusEventArgs value)
        {
            switch (value.StatusCode)
            {
                case 0: // "Device disconnected" -> chiudo la finestra
                    // The timer is stopped first so that no further tick reads from a device that
                    // is gone. Setting DialogResult requires that the window was opened with
                    // ShowDialog.
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    timer.Dispose();
                    this.DialogResult = false;
                    this.Close();
                    break;
                case 1: // "Device connected"
                    break;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            timer.Dispose();
            this.DialogResult = true;
            this.Close();
        }
    }
}
