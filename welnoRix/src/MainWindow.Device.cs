namespace welnoRix
{
    using System.Collections.Generic;
    using System.Windows;
    using DeviceConfigurationCtrl;
    using FilterSettingsCtrl;
    using USBCommCtrl;

    public static partial class Message
    {
        public static MainWindow wnd_main;
    }

    public partial class MainWindow : Window
    {
        /// <summary>
        /// True once the update check at start has run.
        /// </summary>
        private bool update_checked = false;

        private bool IsApplicationRunning()
        {
            return (usbdev != null) && usbdev.IsDeviceAttached && (usbdev.RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_APP);
        }

        /// <summary>
        /// Reads the whole configuration from the unit into device_config (a new one when the unit
        /// was attached at start and none exists yet) and keeps a copy of it as the one last read.
        /// </summary>
        private void DeviceRead()
        {
            if (IsApplicationRunning())
            {
                if (device_config == null)
                {
                    device_config = new DeviceConfiguration();
                }
                Message.ReadConfiguration(device_config);
                read_device_config = DeviceConfiguration.CreateCopyFrom(device_config);
            }
        }

        /// <summary>
        /// Sends the whole device_config to the unit, the source excepted.
        /// </summary>
        private void DeviceWrite()
        {
            if (IsApplicationRunning())
            {
                Message.WriteConfiguration(device_config);
            }
        }

        /// <summary>
        /// The update check at start, once per start and silent: WebClient.CheckUpdate itself
        /// offers a new version; "up to date" and a failed connection show nothing.
        /// </summary>
        private void AutoCheckUpdate()
        {
            if (update_checked)
            {
                return;
            }
            update_checked = true;

            string firmware = ((usbdev != null) && usbdev.IsDeviceAttached) ? usbdev.FirmwareVersion : string.Empty;
            WebClient.CheckUpdate("YOUR_PRODUCT_ID", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), firmware);
        }

        /// <summary>
        /// Stores an edited crossover in the current channel, in its left/right partner when the
        /// two are linked and in the second output of each bridged pair, computes its
        /// coefficients and sends it.
        /// </summary>
        private void FilterSettingsItem_XoEvent(object sender, XoEventArgs e)
        {
            int channel = device_config.Channel;
            int lr = device_config.DeviceIO.OutChannels[channel].LeftRightChannelIndex;
            List<int> channels = new List<int> { channel };
            if ((device_config.ChannelXo[device_config.Preset, channel].XOLinkLR == 1) && (lr >= 0))
            {
                channels.Add(lr);
            }
            foreach (int c in channels.ToArray())
            {
                if (device_config.DeviceIO.OutChannels[c].Bridged && (device_config.DeviceIO.OutChannels[c].CanBridge == 1))
                {
                    channels.Add(c + 1);
                }
            }

            float[] lp_par;
            float[] hp_par;
            ReferenceFilterSettings.CalculateParameters(e.FilterType, e.FilterModel, e.LpFr, e.LpSl, e.HpFr, e.HpSl, false, out lp_par, out hp_par);

            foreach (int c in channels)
            {
                XOSettings xo = device_config.ChannelXo[device_config.Preset, c];
                xo.FilterType = e.FilterType;
                xo.FilterModel = e.FilterModel;
                xo.LpFr = e.LpFr;
                xo.LpSl = e.LpSl;
                xo.HpFr = e.HpFr;
                xo.HpSl = e.HpSl;
                xo.InvertPhase = e.InvertPhase;
                // Entries 2 and 5 are integers, the others Q1.31, as everywhere the parameters are
                // packed.
                for (int k = 0; k < lp_par.Length; k++)
                {
                    xo.LpParams[k] = (k % 3 == 2) ? Utils.Float2UInt_32(0, 32, lp_par[k]) : Utils.Float2UInt_32(1, 31, lp_par[k]);
                    xo.HpParams[k] = (k % 3 == 2) ? Utils.Float2UInt_32(0, 32, hp_par[k]) : Utils.Float2UInt_32(1, 31, hp_par[k]);
                }
                Message.MsgXo(device_config.Preset, (byte)c, xo);
                ChannelsListItem.SetInvChannel(c, xo.InvertPhase);
            }

            RefreshSelectionGraphics();
        }
    }
}
