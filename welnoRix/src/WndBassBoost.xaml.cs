/*
 * Lets the user edit a bass boost curve for four presets, each holding two filter and pinpoint
 * slots: one for the subwoofer group and one for the woofer group. The constructor copies the
 * stored configuration into bb_settings. The preset radio buttons and the two group check boxes
 * pick which slot the BassBoostItem editor shows, and each edit from it is written into that slot
 * and sent to the device at once. OK copies bb_settings back into the configuration; Cancel,
 * closing the window and a lost device leave the configuration as it was, and Cancel and closing
 * also resend the stored presets to the device. While the dialog is open, bass boost is switched
 * on if the configuration has it off, and a timer polls the limiter region to colour an LED.
 */
namespace welnoRix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Threading;
    using USBCommCtrl;
    using LanguageCtrl;
    using BassBoostCtrl;
    using WizardCtrl;
    using DeviceConfigurationCtrl;
    using Pinpoint = DeviceConfigurationCtrl.Pinpoint;
    using BiquadParams = DeviceConfigurationCtrl.BiquadParams;
    using BBSettings = DeviceConfigurationCtrl.BBSettings;

    public partial class WndBassBoost : Window
    {
        /// <summary>
        /// Both values are in milliseconds, as the System.Threading.Timer in Window_Loaded takes
        /// them: the first limiter poll comes 3000 ms after the window loads, then one every 2000
        /// ms.
        /// </summary>
        public const int REFRESH_TIME = 2 * 1000; /* every two seconds */
        public const int INITIAL_TIME = 3 * 1000; /* 3 seconds delay after initialization */

        private USBDevice usbdev;
        /// <summary>
        /// Stored configuration. Only OK changes its ChannelBb presets; Cancel and Window_Closed
        /// resend them to the device to undo the live edits.
        /// </summary>
        private DeviceConfiguration devcon;
        private LanguagePack langpack;
        /// <summary>
        /// Created in Window_Loaded, so it is still null before the window has loaded.
        /// </summary>
        private System.Threading.Timer timer;
        private System.Threading.TimerCallback tcb;
        /// <summary>
        /// Working copy of the four presets, indexed by preset number 0 to 3 (radio buttons A to
        /// D); in each one, slot 0 of Filters and Pinpoints belongs to the subwoofer group and slot
        /// 1 to the woofer group.
        /// </summary>
        private DeviceConfigurationCtrl.BBSettings[] bb_settings;

        public WndBassBoost(USBDevice dev, DeviceConfiguration dc, LanguagePack lp)
        {
            this.usbdev = dev;
            this.devcon = dc;
            this.langpack = lp;
            // Every entry is built as a new object from the stored values, so edits made through
            // bb_settings don't reach devcon.ChannelBb until OK copies them over.
            this.bb_settings = new DeviceConfigurationCtrl.BBSettings[4];
            this.bb_settings[0] = new BBSettings();
            this.bb_settings[0].Filters = new BiquadParams[2];
            this.bb_settings[0].Pinpoints = new Pinpoint[2];
            this.bb_settings[0].Filters[0] = new BiquadParams(this.devcon.ChannelBb[0].Filters[0].Type, this.devcon.ChannelBb[0].Filters[0].P1, this.devcon.ChannelBb[0].Filters[0].P2, this.devcon.ChannelBb[0].Filters[0].P3);
            this.bb_settings[0].Pinpoints[0] = new Pinpoint((float)this.devcon.ChannelBb[0].Pinpoints[0].Position.X, (float)this.devcon.ChannelBb[0].Pinpoints[0].Position.Y, this.devcon.ChannelBb[0].Pinpoints[0].Bandwidth, this.devcon.ChannelBb[0].Pinpoints[0].PinpointType);
            this.bb_settings[0].Filters[1] = new BiquadParams(this.devcon.ChannelBb[0].Filters[1].Type, this.devcon.ChannelBb[0].Filters[1].P1, this.devcon.ChannelBb[0].Filters[1].P2, this.devcon.ChannelBb[0].Filters[1].P3);
            this.bb_settings[0].Pinpoints[1] = new Pinpoint((float)this.devcon.ChannelBb[0].Pinpoints[1].Position.X, (float)this.devcon.ChannelBb[0].Pinpoints[1].Position.Y, this.devcon.ChannelBb[0].Pinpoints[1].Bandwidth, this.devcon.ChannelBb[0].Pinpoints[1].PinpointType);
            this.bb_settings[1] = new BBSettings();
            this.bb_settings[1].Filters = new BiquadParams[2];
            this.bb_settings[1].Pinpoints = new Pinpoint[2];
            this.bb_settings[1].Filters[0] = new BiquadParams(this.devcon.ChannelBb[1].Filters[0].Type, this.devcon.ChannelBb[1].Filters[0].P1, this.devcon.ChannelBb[1].Filters[0].P2, this.devcon.ChannelBb[1].Filters[0].P3);
            this.bb_settings[1].Pinpoints[0] = new Pinpoint((float)this.devcon.ChannelBb[1].Pinpoints[0].Position.X, (float)this.devcon.ChannelBb[1].Pinpoints[0].Position.Y, this.devcon.ChannelBb[1].Pinpoints[0].Bandwidth, this.devcon.ChannelBb[1].Pinpoints[0].PinpointType);
            this.bb_settings[1].Filters[1] = new BiquadParams(this.devcon.ChannelBb[1].Filters[1].Type, this.devcon.ChannelBb[1].Filters[1].P1, this.devcon.ChannelBb[1].Filters[1].P2, this.devcon.ChannelBb[1].Filters[1].P3);
            this.bb_settings[1].Pinpoints[1] = new Pinpoint((float)this.devcon.ChannelBb[1].Pinpoints[1].Position.X, (float)this.devcon.ChannelBb[1].Pinpoints[1].Position.Y, this.devcon.ChannelBb[1].Pinpoints[1].Bandwidth, this.devcon.ChannelBb[1].Pinpoints[1].PinpointType);
            this.bb_settings[2] = new BBSettings();
            this.bb_settings[2].Filters = new BiquadParams[2];
            this.bb_settings[2].Pinpoints = new Pinpoint[2];
            this.bb_settings[2].Filters[0] = new BiquadParams(this.devcon.ChannelBb[2].Filters[0].Type, this.devcon.ChannelBb[2].Filters[0].P1, this.devcon.ChannelBb[2].Filters[0].P2, this.devcon.ChannelBb[2].Filters[0].P3);
            this.bb_settings[2].Pinpoints[0] = new Pinpoint((float)this.devcon.ChannelBb[2].Pinpoints[0].Position.X, (float)this.devcon.ChannelBb[2].Pinpoints[0].Position.Y, this.devcon.ChannelBb[2].Pinpoints[0].Bandwidth, this.devcon.ChannelBb[2].Pinpoints[0].PinpointType);
            this.bb_settings[2].Filters[1] = new BiquadParams(this.devcon.ChannelBb[2].Filters[1].Type, this.devcon.ChannelBb[2].Filters[1].P1, this.devcon.ChannelBb[2].Filters[1].P2, this.devcon.ChannelBb[2].Filters[1].P3);
            this.bb_settings[2].Pinpoints[1] = new Pinpoint((float)this.devcon.ChannelBb[2].Pinpoints[1].Position.X, (float)this.devcon.ChannelBb[2].Pinpoints[1].Position.Y, this.devcon.ChannelBb[2].Pinpoints[1].Bandwidth, this.devcon.ChannelBb[2].Pinpoints[1].PinpointType);
            this.bb_settings[3] = new BBSettings();
            this.bb_settings[3].Filters = new BiquadParams[2];
            this.bb_settings[3].Pinpoints = new Pinpoint[2];
            this.bb_settings[3].Filters[0] = new BiquadParams(this.devcon.ChannelBb[3].Filters[0].Type, this.devcon.ChannelBb[3].Filters[0].P1, this.devcon.ChannelBb[3].Filters[0].P2, this.devcon.ChannelBb[3].Filters[0].P3);
            this.bb_settings[3].Pinpoints[0] = new Pinpoint((float)this.devcon.ChannelBb[3].Pinpoints[0].Position.X, (float)this.devcon.ChannelBb[3].Pinpoints[0].Position.Y, this.devcon.ChannelBb[3].Pinpoints[0].Bandwidth, this.devcon.ChannelBb[3].Pinpoints[0].PinpointType);
            this.bb_settings[3].Filters[1] = new BiquadParams(this.devcon.ChannelBb[3].Filters[1].Type, this.devcon.ChannelBb[3].Filters[1].P1, this.devcon.ChannelBb[3].Filters[1].P2, this.devcon.ChannelBb[3].Filters[1].P3);
            this.bb_settings[3].Pinpoints[1] = new Pinpoint((float)this.devcon.ChannelBb[3].Pinpoints[1].Position.X, (float)this.devcon.ChannelBb[3].Pinpoints[1].Position.Y, this.devcon.ChannelBb[3].Pinpoints[1].Bandwidth, this.devcon.ChannelBb[3].Pinpoints[1].PinpointType);
            // The controls exist only after this call, so the translations and the preset
            // selection below have to come after it.
            InitializeComponent();

            // Translate
            LanguageManager.SetElementStyle(this.btnOk, this.langpack.GetItem("99", "9904"));
            LanguageManager.SetElementStyle(this.btnCancel, this.langpack.GetItem("99", "9905"));
            LanguageManager.SetElementStyle(this.TextBassBoostHeader, this.langpack.GetItem("07", "0801"));
            LanguageManager.SetElementStyle(this.CheckSubwooferSpeakers, this.langpack.GetItem("07", "080101"));
            LanguageManager.SetElementStyle(this.CheckWooferSpeakers, this.langpack.GetItem("07", "080102"));
            LanguageManager.SetElementStyle(this.TextLimiterStatus, this.langpack.GetItem("07", "0802"));
            // If the stored configuration has bass boost off, it is switched on for as long as the
            // dialog is open; OK, Cancel and Window_Closed switch it off again in that case.
            if (this.devcon.BassBoostStatus == (byte)Defines.GENERICSTATUS.STATUS_DISABLED)
            {
                Message.MsgBassBoost((byte)Defines.GENERICSTATUS.STATUS_ENABLED);
            }
            // Checking a radio button raises its Checked handler, which loads that preset's
            // pinpoint into the editor; a Preset value outside 0 to 3 falls back to A.
            switch (this.devcon.Preset)
            {
                case 0x00: this.PrA.IsChecked = true;    break;
                case 0x01: this.PrB.IsChecked = true;    break;
                case 0x02: this.PrC.IsChecked = true;    break;
                case 0x03: this.PrD.IsChecked = true;    break;
                default  : this.PrA.IsChecked = true;    break;
            }
        }

        /// <summary>
        /// Receives each edit from the BassBoostItem editor and stores it in the slot currently
        /// shown: the preset comes from the checked radio button and the slot from the group check
        /// boxes. Only P1 to P3 of the filter are copied, so the stored filter Type stays as
        /// loaded. The whole preset, both slots, is then sent to the device at once, and OK or
        /// Cancel later decide whether the configuration keeps it.
        /// </summary>
        private void BassBoostItem_EqualizerEvent(object sender, EqSettingsEventArgs e)
        {
            byte preset;

            // The radio buttons can still be null while InitializeComponent runs, because WPF can
            // raise control events before every named field is connected; nothing is stored in
            // that case.
            if ((this.PrA != null) && (this.PrB != null) && (this.PrC != null) && (this.PrD != null))
            {
                // The buttons are tested from D down to A, so if none is checked the edit goes to
                // preset 0.
                if (this.PrD.IsChecked == true)
                {
                    preset = 0x03;
                }
                else if (this.PrC.IsChecked == true)
                {
                    preset = 0x02;
                }
                else if (this.PrB.IsChecked == true)
                {
                    preset = 0x01;
                }
                else
                {
                    preset = 0x00;
                }
                // The subwoofer box wins if both are checked. The editor's single curve always
                // arrives at index 0 of e and is written to slot 0 or slot 1; for example, preset
                // C with only the woofer box checked writes into bb_settings[2].Filters[1] and
                // Pinpoints[1].
                if (this.CheckSubwooferSpeakers.IsChecked == true)
                {
                    this.bb_settings[preset].Filters[0].P1 = e.Filters[0].P1;
                    this.bb_settings[preset].Filters[0].P2 = e.Filters[0].P2;
                    this.bb_settings[preset].Filters[0].P3 = e.Filters[0].P3;
                    this.bb_settings[preset].Pinpoints[0].PinpointType = e.Pinpoints[0].PinpointType;
                    this.bb_settings[preset].Pinpoints[0].Position = e.Pinpoints[0].Position;
                    this.bb_settings[preset].Pinpoints[0].Bandwidth = e.Pinpoints[0].Bandwidth;
                }
                else if (this.CheckWooferSpeakers.IsChecked == true)
                {
                    this.bb_settings[preset].Filters[1].P1 = e.Filters[0].P1;
                    this.bb_settings[preset].Filters[1].P2 = e.Filters[0].P2;
                    this.bb_settings[preset].Filters[1].P3 = e.Filters[0].P3;
                    this.bb_settings[preset].Pinpoints[1].PinpointType = e.Pinpoints[0].PinpointType;
                    this.bb_settings[preset].Pinpoints[1].Position = e.Pinpoints[0].Position;
                    this.bb_settings[preset].Pinpoints[1].Bandwidth = e.Pinpoints[0].Bandwidth;
                }
                else
                {
                    // With neither group checked, the edit is dropped and nothing is sent.
                    return;
                }
                Message.MsgBb(preset, this.bb_settings[preset]);
            }
        }

        /// <summary>
        /// Keeps the edits. The device already has them from the live updates, so only the
        /// configuration is updated for all four presets; then bass boost is restored and the timer
        /// is stopped.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0x00; i < 0x04; i++)
            {
                this.devcon.ChannelBb[i].Filters[0] = this.bb_settings[i].Filters[0];
                this.devcon.ChannelBb[i].Pinpoints[0] = this.bb_settings[i].Pinpoints[0];
                this.devcon.ChannelBb[i].Filters[1] = this.bb_settings[i].Filters[1];
                this.devcon.ChannelBb[i].Pinpoints[1] = this.bb_settings[i].Pinpoints[1];
            }
            if (this.devcon.BassBoostStatus == (byte)Defines.GENERICSTATUS.STATUS_DISABLED)
            {
                Message.MsgBassBoost((byte)Defines.GENERICSTATUS.STATUS_DISABLED);
            }
            // Clearing timer keeps Window_Closed, which runs from the Close below, from resending
            // the stored presets over the edits just kept.
            timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            timer.Dispose();
            timer = null;
            // Setting DialogResult requires that the window was opened with ShowDialog; the caller
            // reads true as OK.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Reverts the device to the stored configuration for all four presets, as each edit was
        /// sent for the preset selected at the time.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0x00; i < 0x04; i++)
            {
                // Each stored preset is resent, which overwrites any live edits that reached the
                // device; bb_settings is simply dropped.
                Message.MsgBb((byte)i, this.devcon.ChannelBb[i]);
            }
            // A short pause before the bass boost message, presumably so the device can take the
            // presets before it arrives.
            System.Threading.Thread.Sleep(500);
            if (this.devcon.BassBoostStatus == (byte)Defines.GENERICSTATUS.STATUS_DISABLED)
            {
                Message.MsgBassBoost((byte)Defines.GENERICSTATUS.STATUS_DISABLED);
            }
            // As in OK, clearing timer stops Window_Closed from reverting the device a second
            // time.
            timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            timer.Dispose();
            timer = null;
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Loads preset A's pinpoint for the shown group into the editor, so the curve matches the
        /// slot that later edits will overwrite. The group is slot 0 only when the subwoofer box is
        /// checked; otherwise it is slot 1, even when neither box is checked. Tag passes the group
        /// index to the editor. PrB to PrD repeat this for presets 1 to 3.
        /// </summary>
        private void PrA_Checked(object sender, RoutedEventArgs e)
        {
            byte preset = 0x00;
            int group;
            BassBoostCtrl.Pinpoint pinpt;

            if (this.CheckSubwooferSpeakers.IsChecked == true)
            {
                group = 0;
            }
            else
            {
                group = 1;
            }
            this.BassBoostItem.Tag = group;
            // Only position and bandwidth go to the editor; the stored PinpointType is not passed,
            // and 0x00 goes in its place.
            pinpt = new BassBoostCtrl.Pinpoint((float)bb_settings[preset].Pinpoints[group].Position.X, (float)bb_settings[preset].Pinpoints[group].Position.Y, bb_settings[preset].Pinpoints[group].Bandwidth, 0x00);
            this.BassBoostItem.LoadSettings(pinpt);
        }

        private void PrB_Checked(object sender, RoutedEventArgs e)
        {
            byte preset = 0x01;
            int group;
            BassBoostCtrl.Pinpoint pinpt;

            if (this.CheckSubwooferSpeakers.IsChecked == true)
            {
                group = 0;
            }
            else
            {
                group = 1;
            }
            this.BassBoostItem.Tag = group;
            // For example, with the woofer box checked this loads bb_settings[1].Pinpoints[1] and
            // sets Tag to 1.
            pinpt = new BassBoostCtrl.Pinpoint((float)bb_settings[preset].Pinpoints[group].Position.X, (float)bb_settings[preset].Pinpoints[group].Position.Y, bb_settings[preset].Pinpoints[group].Bandwidth, 0x00);
            this.BassBoostItem.LoadSettings(pinpt);
        }

        private void PrC_Checked(object sender, RoutedEventArgs e)
        {
            byte preset = 0x02;
            int group;
            BassBoostCtrl.Pinpoint pinpt;

            if (this.CheckSubwooferSpeakers.IsChecked == true)
            {
                group = 0;
            }
            else
            {
                group = 1;
            }
            this.BassBoostItem.Tag = group;
            pinpt = new BassBoostCtrl.Pinpoint((float)bb_settings[preset].Pinpoints[group].Position.X, (float)bb_settings[preset].Pinpoints[group].Position.Y, bb_settings[preset].Pinpoints[group].Bandwidth, 0x00);
            this.BassBoostItem.LoadSettings(pinpt);
        }

        private void PrD_Checked(object sender, RoutedEventArgs e)
        {
            byte preset = 0x03;
            int group;
            BassBoostCtrl.Pinpoint pinpt;

            if (this.CheckSubwooferSpeakers.IsChecked == true)
            {
                group = 0;
            }
            else
            {
                group = 1;
            }
            this.BassBoostItem.Tag = group;
            pinpt = new BassBoostCtrl.Pinpoint((float)bb_settings[preset].Pinpoints[group].Position.X, (float)bb_settings[preset].Pinpoints[group].Position.Y, bb_settings[preset].Pinpoints[group].Bandwidth, 0x00);
            this.BassBoostItem.LoadSettings(pinpt);
        }

        /// <summary>
        /// Switches the editor to slot 0 of the selected preset, which is picked from D down to A
        /// as in BassBoostItem_EqualizerEvent. The null guard skips the load while the radio
        /// buttons are not yet connected.
        /// </summary>
        private void CheckSubwooferSpeakers_Checked(object sender, RoutedEventArgs e)
        {
            BassBoostCtrl.Pinpoint pinpt;
            byte preset = 0x00;

            if ((this.PrA != null) && (this.PrB != null) && (this.PrC != null) && (this.PrD != null))
            {
                if (this.PrD.IsChecked == true)
                {
                    preset = 0x03;
                }
                else if (this.PrC.IsChecked == true)
                {
                    preset = 0x02;
                }
                else if (this.PrB.IsChecked == true)
                {
                    preset = 0x01;
                }
                else
                {
                    preset = 0x00;
                }
                pinpt = new BassBoostCtrl.Pinpoint((float)bb_settings[preset].Pinpoints[0].Position.X, (float)bb_settings[preset].Pinpoints[0].Position.Y, bb_settings[preset].Pinpoints[0].Bandwidth, 0x00);
                this.BassBoostItem.LoadSettings(pinpt);
                this.BassBoostItem.Tag = 0;
            }
        }

        /// <summary>
        /// Same as the subwoofer handler, but for slot 1; for example, with preset B checked it
        /// loads bb_settings[1].Pinpoints[1] and sets Tag to 1.
        /// </summary>
        private void CheckWooferSpeakers_Checked(object sender, RoutedEventArgs e)
        {
            BassBoostCtrl.Pinpoint pinpt;
            byte preset = 0x00;

            if ((this.PrA != null) && (this.PrB != null) && (this.PrC != null) && (this.PrD != null))
            {
                if (this.PrD.IsChecked == true)
                {
                    preset = 0x03;
                }
                else if (this.PrC.IsChecked == true)
                {
                    preset = 0x02;
                }
                else if (this.PrB.IsChecked == true)
                {
                    preset = 0x01;
                }
                else
                {
                    preset = 0x00;
                }
                pinpt = new BassBoostCtrl.Pinpoint((float)bb_settings[preset].Pinpoints[1].Position.X, (float)bb_settings[preset].Pinpoints[1].Position.Y, bb_settings[preset].Pinpoints[1].Bandwidth, 0x00);
                this.BassBoostItem.LoadSettings(pinpt);
                this.BassBoostItem.Tag = 1;
            } 
        }

        /// <summary>
        /// The device status handler and the limiter timer start only once the window is shown. The
        /// timer passes this window as state to LimiterRegion on a thread-pool thread, first after
        /// INITIAL_TIME and then every REFRESH_TIME.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.usbdev.OnDeviceStatusChanged += new USBCommCtrl.DeviceStatusEventHandler(this.usbdev_OnDeviceStatusChanged);
            this.tcb = new System.Threading.TimerCallback(LimiterRegion);
            this.timer = new System.Threading.Timer(this.tcb, this, INITIAL_TIME, REFRESH_TIME);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // A new delegate for the same method and target compares equal to the one added, so
            // this removes the handler subscribed in Window_Loaded.
            this.usbdev.OnDeviceStatusChanged -= new USBCommCtrl.DeviceStatusEventHandler(this.usbdev_OnDeviceStatusChanged);
            // OK, Cancel and a lost unit have already stopped the timer. Closed any other way, as
            // from the title bar, the dialog is cancelled here as Cancel does it.
            if (timer != null)
            {
                timer.Dispose();
                for (int i = 0x00; i < 0x04; i++)
                {
                    Message.MsgBb((byte)i, this.devcon.ChannelBb[i]);
                }
                System.Threading.Thread.Sleep(500);
                if (this.devcon.BassBoostStatus == (byte)Defines.GENERICSTATUS.STATUS_DISABLED)
                {
                    Message.MsgBassBoost((byte)Defines.GENERICSTATUS.STATUS_DISABLED);
                }
            }
        }

        /// <summary>
        /// A status code of 0 closes the dialog as cancelled. Because timer is already null when
        /// Window_Closed runs, neither the stored presets nor the bass boost state are sent, and
        /// the configuration keeps its stored presets.
        /// </summary>
        private void usbdev_OnDeviceStatusChanged(object sender, DeviceStatusEventArgs value)
        {
            if (value.StatusCode == 0x00)
            {
                timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                timer.Dispose();
                timer = null;
                this.DialogResult = false;
                this.Close();
            }
        }

        /// <summary>
        /// Timer callback. The limiter region is read and the LED set on the UI thread through the
        /// window's Dispatcher, because the timer calls this method on a thread-pool thread and WPF
        /// controls may only be changed on their own thread.
        /// </summary>
        public void LimiterRegion(object stateInfo)
        {
            try
            {
                WndBassBoost form = (WndBassBoost)stateInfo;
                // 0xff stays when the region isn't read, which turns the LED off; only the master
                // and aux sources are queried.
                uint limiter_region = 0xff;

                form.Dispatcher.Invoke(new Action(delegate()
                {
                    if ((this.devcon.Source == (byte)Defines.SOURCES.SOURCE_MASTER) || (this.devcon.Source == (byte)Defines.SOURCES.SOURCE_AUX))
                    {
                        Message.GetLimiterRegion(out limiter_region);
                    }        
                    Console.WriteLine(limiter_region.ToString());
                    // Regions 0, 1 and 2 light the LED green, yellow and red; any other returned
                    // value matches no case and leaves the LED as it was.
                    switch (limiter_region)
                    {
                        case 0x00: 
                            LedLimiterStatus.IsChecked = true;
                            LedLimiterStatus.ForeColor = Colors.Green;
                            break;
                        case 0x01:
                            LedLimiterStatus.IsChecked = true;
                            LedLimiterStatus.ForeColor = Colors.Yellow;
                            break;
                        case 0x02:
                            LedLimiterStatus.IsChecked = true;
                            LedLimiterStatus.ForeColor = Colors.Red;
                            break;
                        case 0xff:
                            LedLimiterStatus.IsChecked = false;
                            LedLimiterStatus.ForeColor = Colors.Green;
                            break;
                    }
                }));
            }
            catch (Exception ex)
            {
                // An exception thrown inside the delegate comes back through Dispatcher.Invoke and
                // is caught here, so it is shown instead of escaping the timer callback.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
