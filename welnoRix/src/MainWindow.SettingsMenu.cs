    /*
     * Handles the settings menu: running the configuration wizard, switching the de-equalizer on,
     * off or back to its reset state, and sending miscellaneous device options. Each handler
     * updates device_config and sends the matching message, so the device follows the in-memory
     * state.
     */
    using System;

    using System.Windows;

    using USBCommCtrl;
    using DeviceConfigurationCtrl;
    using LanguageCtrl;
    using WizardCtrl;
    using CarConfigCtrl;
    using ChannelsListCtrl;
    using LevelsCtrl;
    using FilterSettingsCtrl;
    using DraggingEqualizerCtrl;

    using BassBoostCtrl;

    using Microsoft.Win32;

    using System.Windows.Forms;

    using System.Runtime.Serialization.Formatters.Binary;

    
    using System.Windows.Controls;
namespace welnoRix
{
    public partial class MainWindow : Window
    {
        private void SettingsMenu_ConfigurationWizardItem_Click(object sender, RoutedEventArgs e)
        {
            byte item = 0;
            WndWizard wzd;
            // The last wizard argument is 1 when usbdev.CUSTOMIZATION is 1 and 0 otherwise; item
            // is always 0.
            if (usbdev.CUSTOMIZATION == 1)
            {
                wzd = new WndWizard(device_config, usbdev.IsDeviceAttached, item, langpack, 1);
            }
            else
            {
                wzd = new WndWizard(device_config, usbdev.IsDeviceAttached, item, langpack, 0);
            }
            wzd.Owner = this;

            this.SetBusyStatus(true, langpack.GetItem("08", "1005"));
            if (wzd.ShowDialog() == true)
            {
                using (new WaitCursor())
                {

                    LevelsItem.LayoutReset();

                    // The wizard's configuration replaces device_config and is written first. The
                    // volumes, source and preset are then set and sent one by one.
                    device_config = wzd.dc;
                    this.DeviceWrite();

                    // With CUSTOMIZATION 1 the preset is also forced to PRESET_A. Otherwise the
                    // preset is left as it was, and the master volume is 10^-2.25, about 0.0056.
                    if (usbdev.CUSTOMIZATION == 1)
                    {
                        device_config.MasterVolume = 0.015848933f;
                        Message.MsgMasterVolume(device_config.MasterVolume);
                        device_config.SubwooferVolume = 1;
                        Message.MsgSubwooferVolume(device_config.SubwooferVolume);
                        device_config.Source = (byte)Defines.SOURCES.SOURCE_MASTER;
                        Message.MsgSource((byte)Defines.SOURCES.SOURCE_MASTER);
                        device_config.Preset = (byte)Defines.PRESETS.PRESET_A;
                        Message.MsgPreset((byte)Defines.PRESETS.PRESET_A);
                    }
                    else
                    {
                        device_config.Source = (byte)Defines.SOURCES.SOURCE_MASTER;
                        Message.MsgSource((byte)Defines.SOURCES.SOURCE_MASTER);
                        device_config.MasterVolume = (float)Math.Pow(10, -2.25);
                        Message.MsgMasterVolume(device_config.MasterVolume);
                        device_config.SubwooferVolume = 1;
                        Message.MsgSubwooferVolume(device_config.SubwooferVolume);
                    }
                    Update_GUI(langpack);
                }
            }
            else
            {
                // On cancel the configuration is kept and only its source is sent again.
                Message.MsgSource(device_config.Source);
            }
            // The busy state is cleared whether the wizard was confirmed or not.
            SetBusyStatus(false, langpack.GetItem("08", "1001"));
        }

        #region DeEqualizer Items
        private void SettingsDeEqualizerMenu_EnabledItem_Checked(object sender, RoutedEventArgs e)
        {
            device_config.FlattenerStatus = 1;
            MainStatusBar_DeeqStatus.IsChecked = true;
            Message.MsgFlStat(1);
        }

        private void SettingsDeEqualizerMenu_DisabledItem_Checked(object sender, RoutedEventArgs e)
        {
            device_config.FlattenerStatus = 0;
            MainStatusBar_DeeqStatus.IsChecked = false;
            Message.MsgFlStat(0);
        }

        private void SettingsDeEqualizerMenu_ResetItem_Click(object sender, RoutedEventArgs e)
        {
            const int DE_MIC_NUM = 8;

            for (var i = 0; i < DE_MIC_NUM; i++)
            {
                device_config.FrontDeeq[i].ResetFilters();
                Message.MsgFl((byte)i, device_config.FrontDeeq[i]);
            }
            // The value 255 is written after all 8 FrontDeeq entries are reset and sent; it
            // differs from the 0 and 1 used by the disable and enable items.
            device_config.FlattenerStatus = 255;
            Message.MsgFlStat(255);
            // The Checked handler is detached while the Disabled item is checked. Otherwise it
            // would run, overwrite FlattenerStatus 255 with 0 and send a second status message.
            SettingsDeEqualizerMenu_DisabledItem.Checked -= SettingsDeEqualizerMenu_DisabledItem_Checked;
            SettingsDeEqualizerMenu_DisabledItem.IsChecked = true;
            SettingsDeEqualizerMenu_DisabledItem.Checked += SettingsDeEqualizerMenu_DisabledItem_Checked;
            MainStatusBar_DeeqStatus.IsChecked = false;
            // Both enabling and resetting are made unavailable after a reset.
            SettingsDeEqualizerMenu_EnabledItem.IsEnabled = false;
            SettingsDeEqualizerMenu_ResetItem.IsEnabled = false;
        }
        #endregion

        private void SettingsMenu_OptionsItem_Click(object sender, RoutedEventArgs e)
        {
            var options = new WndSettings(usbdev, device_config, langpack);
            options.Owner = this;
            if (options.ShowDialog() == true)
            {
                // Sent only when the dialog returns true. The ten bytes follow this fixed order,
                // and the last four are the preferential presets for sources 0 to 3.
                Message.MsgMiscSettings(new byte[] { device_config.SpkOnEnable, device_config.TurnOnDelay, device_config.TurnOffDelay, device_config.MasterSelectEnable, device_config.MasterSelectLevel, device_config.MasterSelectReturnDelay, device_config.PreferentialPresets[0], device_config.PreferentialPresets[1], device_config.PreferentialPresets[2], device_config.PreferentialPresets[3] });
            }
        }
    }
}
