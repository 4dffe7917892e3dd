    /*
     * Reacts to preset and source selections made in the levels view. A preset change reselects
     * the current channel, redraws the selection and reloads the channel list and car
     * configuration views, and only then tells the device the new preset. A source change is sent
     * to the device at once. Unless CUSTOMIZATION is 1, it may also switch the local preset to the
     * one preferred for that source.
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
        private void LevelsItem_PresetEvent(Object sender, CheckEventArgs param)
        {
            SetBusyStatus(true, langpack.GetItem("08", "1002"));

            device_config.Preset = (byte)param.Index;

            OnChannelSelection(device_config.Channel, 0);

            RefreshSelectionGraphics();

            ChannelsListItem.LoadSettings(device_config);
            CarConfigItem.LoadSettings(device_config);
            Message.MsgPreset(device_config.Preset);
            SetBusyStatus(false, langpack.GetItem("08", "1001"));
        }

        private void LevelsItem_SourceEvent(Object sender, CheckEventArgs param)
        {
            SetBusyStatus(true, langpack.GetItem("08", "1002"));

            device_config.Source = (byte)param.Index;
            Message.MsgSource(device_config.Source);

            if(usbdev.CUSTOMIZATION != 1)
            {
                // A preferential preset equal to PRESET_NO leaves the current preset unchanged.
                if (device_config.PreferentialPresets[device_config.Source] != (byte)Defines.PRESETS.PRESET_NO)
                {
                    device_config.Preset = device_config.PreferentialPresets[device_config.Source];
                    // The preset check in the levels view is set here, since this preset change
                    // did not come from that view.
                    LevelsItem.SetPresetCheck(device_config);
                    OnChannelSelection(device_config.Channel, 0);
                    RefreshSelectionGraphics();
                    ChannelsListItem.LoadSettings(device_config);
                    CarConfigItem.LoadSettings(device_config);
                }
            }

            SetBusyStatus(false, langpack.GetItem("08", "1001"));
        }
    }
}
