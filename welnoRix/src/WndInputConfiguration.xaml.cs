/*
 * Shows the six input channel assignments and the subwoofer composition mode of a shared device
 * configuration, and lets the user switch the two optical inputs and the aux input on or off. The
 * constructor builds a table of channel type codes with localized names. On load, each input
 * channel's type is looked up in that table to fill Ch1 to Ch6. Only the three enable flags can
 * change: OK copies the checkbox states into the DeviceConfiguration and sets NeedForRefresh when
 * any flag differs, while Cancel leaves the configuration untouched. NeedForRefresh and
 * DialogResult stay readable after the window closes.
 */
namespace welnoRix
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using DeviceConfigurationCtrl;
    using LanguageCtrl;
    using WizardCtrl;
    using System.Windows.Threading;
    using USBCommCtrl;
    using System.Windows.Resources;

    /// <summary>
    /// Interaction logic for WndInputConfiguration.xaml
    /// </summary>
    public partial class WndInputConfiguration : Window
    {
        DeviceConfiguration devcon;
        LanguagePack langpack;

        /// <summary>
        /// Starts false and becomes true only when OK changes at least one enable flag. Nothing
        /// resets it, so it tells whether this window instance changed the configuration.
        /// </summary>
        public bool NeedForRefresh;

        /// <summary>
        /// Maps a channel type code to display text and is filled once in the constructor. Each
        /// slot's index equals the first argument of its item. All 21 slots must be filled, because
        /// Window_Loaded reads Value from every slot and a null slot would throw.
        /// </summary>
        MyComboboxItem[] ChannelsMapList = new MyComboboxItem[21];

        /// <summary>
        /// InitializeComponent runs first here so the named controls exist before their language
        /// styles are applied. Window_Loaded replaces a Ch box's text only when a table entry
        /// matches its channel, so a channel with an unknown type keeps the style set here.
        /// </summary>
        public WndInputConfiguration(DeviceConfiguration dc, LanguagePack lp)
        {
            InitializeComponent();
            devcon = dc;
            langpack = lp;

            NeedForRefresh = false;

            LanguageManager.SetElementStyle(btnOk, langpack.GetItem("99", "9904"));
            LanguageManager.SetElementStyle(btnCancel, langpack.GetItem("99", "9905"));
            LanguageManager.SetElementStyle(TxtBody, langpack.GetItem("06", "0202"));

            LanguageManager.SetElementStyle(Ch1, langpack.GetItem("03", "0004"));
            LanguageManager.SetElementStyle(Ch2, langpack.GetItem("03", "0004"));
            LanguageManager.SetElementStyle(Ch3, langpack.GetItem("03", "0004"));
            LanguageManager.SetElementStyle(Ch4, langpack.GetItem("03", "0004"));
            LanguageManager.SetElementStyle(Ch5, langpack.GetItem("03", "0004"));
            LanguageManager.SetElementStyle(Ch6, langpack.GetItem("03", "0004"));

            // Each source group pairs a mask code with left and right variants, and for analog and
            // optical also a stereo variant. A label joins the source item with a side item; for
            // example, entry 1 is item 1128 followed by item 1003.
            ChannelsMapList[0] = new MyComboboxItem(0, Defines.CHANNEL_TYPE.TYPE_INPUT_ANALOG_MASK, lp.GetItem("03", "1128").Label);
            ChannelsMapList[1] = new MyComboboxItem(1, Defines.CHANNEL_TYPE.TYPE_INPUT_ANALOG_STEREO_LEFT, lp.GetItem("03", "1128").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[2] = new MyComboboxItem(2, Defines.CHANNEL_TYPE.TYPE_INPUT_ANALOG_STEREO, lp.GetItem("03", "1128").Label + " " + lp.GetItem("03", "1001").Label);
            ChannelsMapList[3] = new MyComboboxItem(3, Defines.CHANNEL_TYPE.TYPE_INPUT_ANALOG_STEREO_RIGHT, lp.GetItem("03", "1128").Label + " " + lp.GetItem("03", "1004").Label);

            ChannelsMapList[4] = new MyComboboxItem(4, Defines.CHANNEL_TYPE.TYPE_INPUT_OPT_MASK, lp.GetItem("03", "1130").Label);
            ChannelsMapList[5] = new MyComboboxItem(5, Defines.CHANNEL_TYPE.TYPE_INPUT_OPT_STEREO_LEFT, lp.GetItem("03", "1130").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[6] = new MyComboboxItem(6, Defines.CHANNEL_TYPE.TYPE_INPUT_OPT_STEREO, lp.GetItem("03", "1130").Label + " " + lp.GetItem("03", "1001").Label);
            ChannelsMapList[7] = new MyComboboxItem(7, Defines.CHANNEL_TYPE.TYPE_INPUT_OPT_STEREO_RIGHT, lp.GetItem("03", "1130").Label + " " + lp.GetItem("03", "1004").Label);

            ChannelsMapList[8] = new MyComboboxItem(8, Defines.CHANNEL_TYPE.TYPE_INPUT_USBADAPTIVE_MASK, lp.GetItem("03", "1148").Label);
            ChannelsMapList[9] = new MyComboboxItem(9, Defines.CHANNEL_TYPE.TYPE_INPUT_USBADAPTIVE_STEREO_LEFT, lp.GetItem("03", "1148").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[10] = new MyComboboxItem(10, Defines.CHANNEL_TYPE.TYPE_INPUT_USBADAPTIVE_STEREO_RIGHT, lp.GetItem("03", "1148").Label + " " + lp.GetItem("03", "1004").Label);

            ChannelsMapList[11] = new MyComboboxItem(11, Defines.CHANNEL_TYPE.TYPE_INPUT_A2DP_MASK, lp.GetItem("03", "1150").Label);
            ChannelsMapList[12] = new MyComboboxItem(12, Defines.CHANNEL_TYPE.TYPE_INPUT_A2DP_STEREO_LEFT, lp.GetItem("03", "1150").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[13] = new MyComboboxItem(13, Defines.CHANNEL_TYPE.TYPE_INPUT_A2DP_STEREO_RIGHT, lp.GetItem("03", "1150").Label + " " + lp.GetItem("03", "1004").Label);

            ChannelsMapList[14] = new MyComboboxItem(14, Defines.CHANNEL_TYPE.TYPE_INPUT_FM_MASK, lp.GetItem("03", "1160").Label);
            ChannelsMapList[15] = new MyComboboxItem(15, Defines.CHANNEL_TYPE.TYPE_INPUT_FM_STEREO_LEFT, lp.GetItem("03", "1160").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[16] = new MyComboboxItem(16, Defines.CHANNEL_TYPE.TYPE_INPUT_FM_STEREO_RIGHT, lp.GetItem("03", "1160").Label + " " + lp.GetItem("03", "1004").Label);

            // USB, Bluetooth and the signal generator appear only as whole-source entries, and
            // entry 20 holds the general input mask with its own label.
            ChannelsMapList[17] = new MyComboboxItem(17, Defines.CHANNEL_TYPE.TYPE_INPUT_USB_MASK, lp.GetItem("03", "1180").Label);
            ChannelsMapList[18] = new MyComboboxItem(18, Defines.CHANNEL_TYPE.TYPE_INPUT_BLUETOOTH_MASK, lp.GetItem("03", "1188").Label);
            ChannelsMapList[19] = new MyComboboxItem(19, Defines.CHANNEL_TYPE.TYPE_INPUT_SIGGEN_MASK, lp.GetItem("03", "1190").Label);

            ChannelsMapList[20] = new MyComboboxItem(20, Defines.CHANNEL_TYPE.TYPE_INPUT_MASK, lp.GetItem("03", "11FF").Label);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Each table entry is compared with all six input channels, so one pass fills every Ch
            // box. If two entries shared a code, the later one would set the text.
            for (int i = 0; i < ChannelsMapList.Length; i++)
            {
                if (devcon.DeviceIO.InChannels[0].ChannelType == (int)ChannelsMapList[i].Value)
                {
                    Ch1.Text = ChannelsMapList[i].Text;
                }
                if (devcon.DeviceIO.InChannels[1].ChannelType == (int)ChannelsMapList[i].Value)
                {
                    Ch2.Text = ChannelsMapList[i].Text;
                }
                if (devcon.DeviceIO.InChannels[2].ChannelType == (int)ChannelsMapList[i].Value)
                {
                    Ch3.Text = ChannelsMapList[i].Text;
                }
                if (devcon.DeviceIO.InChannels[3].ChannelType == (int)ChannelsMapList[i].Value)
                {
                    Ch4.Text = ChannelsMapList[i].Text;
                }
                if (devcon.DeviceIO.InChannels[4].ChannelType == (int)ChannelsMapList[i].Value)
                {
                    Ch5.Text = ChannelsMapList[i].Text;
                }
                if (devcon.DeviceIO.InChannels[5].ChannelType == (int)ChannelsMapList[i].Value)
                {
                    Ch6.Text = ChannelsMapList[i].Text;
                }
                // The subwoofer panel is shown only when composition is allowed. A mode other than
                // the three handled below leaves SubComp with its earlier style. This block and
                // the checkbox lines give the same result on every pass of the loop.
                if (devcon.DeviceIO.SubwooferComposition != (byte)Defines.SUBWOOFER_COMPOSITION_MODES.NOT_ALLOWED)
                {
                    GridSubComp.Visibility = Visibility.Visible;
                    switch (devcon.DeviceIO.SubwooferComposition)
                    {
                        case (byte)Defines.SUBWOOFER_COMPOSITION_MODES.PREOUT:
                            LanguageManager.SetElementStyle(SubComp, langpack.GetItem("06", "02020201"));
                            break;

                        case (byte)Defines.SUBWOOFER_COMPOSITION_MODES.PARALLEL:
                            LanguageManager.SetElementStyle(SubComp, langpack.GetItem("06", "02020202"));
                            break;

                        case (byte)Defines.SUBWOOFER_COMPOSITION_MODES.STEREO:
                            LanguageManager.SetElementStyle(SubComp, langpack.GetItem("06", "02020203"));
                            break;
                    }
                }
                else
                {
                    GridSubComp.Visibility = Visibility.Collapsed;
                }

                // Any nonzero flag shows as checked. A stored 2, for example, appears checked, and
                // pressing OK then writes 1 and counts as a change.
                Opt1Enable.IsChecked = (devcon.DeviceIO.Opt1InEnable == 0 ? false : true);
                Opt2Enable.IsChecked = (devcon.DeviceIO.Opt2InEnable == 0 ? false : true);
                AuxEnable.IsChecked = (devcon.DeviceIO.AuxInEnable == 0 ? false : true);
            }
        }

        /// <summary>
        /// Closing with false leaves devcon and NeedForRefresh as they were.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            byte opt1, opt2, aux;

            // Comparing with true maps both the unchecked state and the indeterminate null state
            // to 0.
            opt1 = (byte)(Opt1Enable.IsChecked == true ? 1 : 0);
            opt2 = (byte)(Opt2Enable.IsChecked == true ? 1 : 0);
            aux = (byte)(AuxEnable.IsChecked == true ? 1 : 0);

            // All three flags are written together, and only when at least one differs, so
            // pressing OK without changes keeps NeedForRefresh false. With Opt1 stored as 1 and
            // its box unchecked, opt1 is 0, the test passes and a refresh is requested.
            if (devcon.DeviceIO.Opt1InEnable != opt1 || devcon.DeviceIO.Opt2InEnable != opt2 || devcon.DeviceIO.AuxInEnable != aux)
            {
                devcon.DeviceIO.Opt1InEnable = opt1;
                devcon.DeviceIO.Opt2InEnable = opt2;
                devcon.DeviceIO.AuxInEnable = aux;
                NeedForRefresh = true;
            }

            this.DialogResult = true;
            this.Close();
        }
    }
}
