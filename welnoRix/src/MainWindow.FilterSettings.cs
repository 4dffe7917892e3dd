    /*
     * Applies one step of delay change from the filter settings view. The step goes either to the
     * fine delay of every selected channel or to the absolute delay of the current channel, and
     * then the delays of all active output channels are resent. Each channel's total delay is
     * RelativeDelay * 4 + FineDelaySettings and must stay within 0 to 720. Relative delays are
     * kept as the distance from the largest absolute delay among active channels. A step is
     * checked for all affected channels before any value is stored, and a bridging channel whose
     * CanBridge is 1 has its partner at index c + 1 mirrored.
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
        private void FilterSettingsItem_DelayEvent(Object sender, DelayEventArgs e)
        {
            // Only the sign of e.Delay matters: any positive value steps by +1, and zero or a
            // negative value steps by -1.
            var step = 0;
            if(e.Delay > 0)
            {
                step = 1;
            }
            else
            {
                step = -1;
            }
            // Type 1 adjusts the fine delay of all selected rows; any other type adjusts the
            // absolute delay of device_config.Channel.
            if(e.Type == 1)
            {
                var failed_channel = -1;
                int[] delays = new int[ChannelsListItem.ChannelSelection.Length];
                // The first pass only checks values. Rows are mapped to physical channel indexes
                // and the stepped total is tested; for example, RelativeDelay 5 and fine 3 with
                // step +1 give 5 * 4 + 4 = 24, which passes. The first out-of-range channel stops
                // the scan.
                for(var row = 0; row < ChannelsListItem.ChannelSelection.Length; row++)
                {
                    if(ChannelsListItem.ChannelSelection[row] > 0)
                    {
                        var c = device_config.DeviceIO.GetPhysicalIndex(row);
                        delays[c] = device_config.ChannelDl[device_config.Preset, c].RelativeDelay * 4 + (device_config.ChannelDl[device_config.Preset, c].FineDelaySettings + step);
                        if((0 > delays[c] ) || (delays[c] > 720))
                        {
                            failed_channel = c;
                            break;
                        }
                    }
                }

                if(-1 == failed_channel)
                {
                    for(var row = 0; row < ChannelsListItem.ChannelSelection.Length; row++)
                    {
                        if(ChannelsListItem.ChannelSelection[row] > 0)
                        {
                            var c = device_config.DeviceIO.GetPhysicalIndex(row);
                            // The second pass stores the step and runs only when every selected
                            // channel passed, so no channel changes unless all can.
                            device_config.ChannelDl[device_config.Preset, c].FineDelaySettings += step;

                            // The partner at c + 1 gets the same fine value, so the bridged pair
                            // stays matched.
                            if(device_config.DeviceIO.OutChannels[c].Bridged && (device_config.DeviceIO.OutChannels[c].CanBridge == 1))
                            {
                                device_config.ChannelDl[device_config.Preset, c + 1].FineDelaySettings = device_config.ChannelDl[device_config.Preset, c].FineDelaySettings;
                            }

                            // The channel list flags a channel whenever its fine delay is nonzero.
                            if(device_config.ChannelDl[device_config.Preset, c].FineDelaySettings != 0)
                            {
                                ChannelsListItem.SetFdsChannel(c, true);
                            }
                            else
                            {
                                ChannelsListItem.SetFdsChannel(c, false);
                            }
                        }
                    }
                }
                else
                {
                    // A rejected step shows a warning for the bound that was crossed and returns
                    // before anything is resent.
                    if(delays[failed_channel] < 0)
                    {
                        WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0201"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING, false);
                        dlg.ShowDialog();
                        return;
                    }
                    else if (delays[failed_channel] > 720)
                    {
                        WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0202"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING, false);
                        dlg.Owner = this;
                        dlg.ShowDialog();
                        return;
                    }
                }
            }
            else
            {
                // The current channel's own absolute delay must stay within 0 to 180; otherwise
                // the step is ignored without a message.
                if (((device_config.ChannelDl[device_config.Preset, device_config.Channel].AbsoluteDelay + step) < 0) ||
                    ((device_config.ChannelDl[device_config.Preset, device_config.Channel].AbsoluteDelay + step) > 180))
                {
                    return;
                }

                // Finds the largest absolute delay among active channels as it would be after the
                // step. The step is applied to the current channel and, when that channel is
                // bridging with CanBridge 1, to its partner.
                var max_delay = 0;
                for(var c = 0; c < 9; c++)
                {
                    if(device_config.DeviceIO.OutChannels[c].Enabled && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_UNKNOWN) && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_DISABLED))
                    {
                        int absolute;

                        if((c == device_config.Channel) || ((c == (device_config.Channel + 1)) && device_config.DeviceIO.OutChannels[device_config.Channel].Bridged && (device_config.DeviceIO.OutChannels[device_config.Channel].CanBridge == 1)))
                        {
                            absolute = device_config.ChannelDl[device_config.Preset, c].AbsoluteDelay + step;
                        }
                        else
                        {
                            absolute = device_config.ChannelDl[device_config.Preset, c].AbsoluteDelay;
                        }
                        if(max_delay < absolute)
                        {
                            max_delay = absolute;
                        }
                    }
                }

                var outOfRange  = false;
                for (var c = 0; c < 9; c++)
                {
                    if(device_config.DeviceIO.OutChannels[c].Enabled && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_UNKNOWN) && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_DISABLED))
                    {
                        int relative;
                        int delay_tmp;

                        // Each active channel's relative delay is its distance from that maximum.
                        // For example, absolutes 10 and 20 with +1 on the first give max 20 and
                        // relatives 9 and 0; +1 on the second gives max 21 and relatives 11 and 0.
                        if((c == device_config.Channel) || ((c == (device_config.Channel + 1)) && device_config.DeviceIO.OutChannels[device_config.Channel].Bridged && (device_config.DeviceIO.OutChannels[device_config.Channel].CanBridge == 1)))
                        {
                            relative = max_delay - (device_config.ChannelDl[device_config.Preset, c].AbsoluteDelay + step);
                        }
                        else
                        {
                            relative = max_delay - device_config.ChannelDl[device_config.Preset, c].AbsoluteDelay;
                        }

                        delay_tmp = relative * 4 + device_config.ChannelDl[device_config.Preset, c].FineDelaySettings;

                        // If any resulting total would leave 0 to 720, the whole step is dropped.
                        if ((0 > delay_tmp) || (delay_tmp > 720))
                        {
                            outOfRange = true;
                            break;
                        }
                    }
                }

                // Saving
                if (!outOfRange)
                {
                    // Only now is the absolute delay stored, and every active channel's
                    // RelativeDelay is recomputed against the new maximum.
                    device_config.ChannelDl[device_config.Preset, device_config.Channel].AbsoluteDelay += step;

                    if(device_config.DeviceIO.OutChannels[device_config.Channel].Bridged && (device_config.DeviceIO.OutChannels[device_config.Channel].CanBridge == 1))
                    {
                        device_config.ChannelDl[device_config.Preset, device_config.Channel + 1].AbsoluteDelay = device_config.ChannelDl[device_config.Preset, device_config.Channel].AbsoluteDelay;
                    }

                    for(var c = 0; c < 9; c++)
                    {
                        if(device_config.DeviceIO.OutChannels[c].Enabled && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_UNKNOWN) && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_DISABLED))
                        {
                            device_config.ChannelDl[device_config.Preset, c].RelativeDelay = max_delay - device_config.ChannelDl[device_config.Preset, c].AbsoluteDelay;
                        }
                    }
                }
                else
                {
                    return;
                }
            }

            // Both branches end here. The view is reloaded, and each active channel's total is
            // converted with Utils.Float2UInt_32 into the Delay word before it is sent to the
            // device.
            FilterSettingsItem.LoadDLSettings(device_config);

            Defines.WORD32 temp32 = new Defines.WORD32();
            for (var c = 0; c < 9; c++)
            {
                if (device_config.DeviceIO.OutChannels[c].Enabled && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_UNKNOWN) && (device_config.DeviceIO.OutChannels[c].ChannelType != (byte)DEVCH_INDEX.DEVCH_DISABLED))
                {
                    var delaySettings = device_config.ChannelDl[device_config.Preset, c].RelativeDelay * 4 + device_config.ChannelDl[device_config.Preset, c].FineDelaySettings;
                    temp32.uval = Utils.Float2UInt_32(15, 17, delaySettings);
                    device_config.ChannelDl[device_config.Preset, c].Delay = temp32.uval;
                    Message.MsgDl(device_config.Preset, (byte)c, device_config.ChannelDl[device_config.Preset, c]);
                    // The partner of a bridging channel receives copies of all four delay fields
                    // and its own message, so it matches what was just sent for c.
                    if (device_config.DeviceIO.OutChannels[c].Bridged && (device_config.DeviceIO.OutChannels[c].CanBridge == 1))
                    {
                        device_config.ChannelDl[device_config.Preset, c + 1].AbsoluteDelay = device_config.ChannelDl[device_config.Preset, c].AbsoluteDelay;
                        device_config.ChannelDl[device_config.Preset, c + 1].RelativeDelay = device_config.ChannelDl[device_config.Preset, c].RelativeDelay;
                        device_config.ChannelDl[device_config.Preset, c + 1].FineDelaySettings = device_config.ChannelDl[device_config.Preset, c].FineDelaySettings;
                        device_config.ChannelDl[device_config.Preset, c + 1].Delay = device_config.ChannelDl[device_config.Preset, c].Delay;
                        Message.MsgDl(device_config.Preset, (byte)(c + 1), device_config.ChannelDl[device_config.Preset, c + 1]);
                    }
                }
            }
        }
    }
}
