    /*
     * Handles a change of the delay reference position from the car configuration view. The new
     * position is stored for the current preset and sent to the device at once. The user may then
     * reset that preset's delays, after which the delay view is reloaded and each active output
     * channel's delay is resent.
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
        private void CarConfigItem_ReferencePositionChanged(Object sender, ObjEventArgs e)
        {
            device_config.DelayReferencePosition[device_config.Preset] = Convert.ToByte(e.value);
            Message.MsgDelayReferencePosition(device_config.Preset, device_config.DelayReferencePosition[device_config.Preset]);

            // The position is sent before this prompt, so it stays in effect whatever the answer;
            // only result 1 resets the delays.
            WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0203"), langpack.GetItem("99", "9902"), langpack.GetItem("99", "9903"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING, false);
            dlg.ShowDialog();
            if(dlg.MessageBoxResult == 1)
            {
                device_config.ResetDelays(device_config.Preset);
                FilterSettingsItem.LoadDLSettings(device_config);
                for (var c = 0; c < 9; c++)
                {
                    // A channel counts as active only when it is enabled and its type is neither
                    // unknown nor disabled; the delay handlers repeat this test.
                    if (device_config.DeviceIO.OutChannels[c].Enabled && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_UNKNOWN) && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_DISABLED))
                    {
                        Message.MsgDl(device_config.Preset, (byte)c, device_config.ChannelDl[device_config.Preset, c]);
                    }
                }
            }
        }
    }
}
