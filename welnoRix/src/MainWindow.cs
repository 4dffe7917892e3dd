/*
 * Handles the main window's control events and pushes each change both into device_config and to
 * the device through the Message calls. A click in the channel list either selects one channel
 * alone or adds one whose type fits the current selection, then redraws the combined filter
 * curves. Mute, solo and level edits are keyed by channel index, and a channel that is Bridged
 * with CanBridge 1 also copies its value to the next index. EQ edits are written to the current
 * preset and mirrored to the bridged partner and, when EQLinkLR is 1, to the linked left/right
 * channel and that channel's own bridged partner.
 */
namespace welnoRix
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs when a channel in the list is clicked. A plain click always goes through. A Ctrl-click
        /// is only kept when the channel type fits the types already selected. After a kept
        /// selection, the combined filter curves are redrawn.
        /// </summary>
        private void ChannelsListItem_SelectionChanged(object sender, ChannelsListCtrl.ObjEventArgs e)
        {
            // The first element of e.value is the list index of the clicked channel. If that
            // channel is Bridged with CanBridge -1, it is the second half of a pair, so the index
            // moves back one to act on the first half, which is the one the other handlers treat
            // as the owner (they mirror from index to index + 1 when CanBridge is 1).
            int index = (int) ((object[]) e.value)[0];
            if ((this.device_config.DeviceIO.OutChannels[index].Bridged && (this.device_config.DeviceIO.OutChannels[index].CanBridge == -1)) == true)
            {
                index--;
            }
            // The second element of e.value is the multiple flag (true for a Ctrl-click). False means a
            // plain click, which selects only this channel and needs no type check.
            if (!((bool) ((object[]) e.value)[1]))
            {
                this.ChannelsListItem.SetChannelSelection(index, false);
                this.OnChannelSelection(index, 1);
            }
            else
            {
                // The curve the others are drawn around comes from the list's currently selected
                // channel. It is not taken from the clicked index.
                int channel = this.ChannelsListItem.GetSelectedChannel();
                int physicalIndex = this.device_config.DeviceIO.GetPhysicalIndex(channel);
                // typeMask starts with all low bits set. Each selected channel that does not carry
                // the full SF_SB bits narrows it by AND. An SL type counts as SF__L, an SR type as
                // SF__R, and any other type counts as its SF_MASK bits. If nothing is selected, or
                // every selected channel is SB, the mask stays 0xff and any channel can be added.
                int typeMask = 0xff;
                for (int i = 0; i < this.ChannelsListItem.ChannelSelection.Length; i++)
                {
                    if (this.ChannelsListItem.ChannelSelection[i] != 0)
                    {
                        int selectedPhysicalIndex = this.device_config.DeviceIO.GetPhysicalIndex(i);
                        if ((this.device_config.DeviceIO.OutChannels[selectedPhysicalIndex].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_SB) != (int)Defines.SONORFRONT_TYPE.SF_SB)
                        {
                            if ((this.device_config.DeviceIO.OutChannels[selectedPhysicalIndex].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_SL) == (int)Defines.SONORFRONT_TYPE.SF_SL)
                            {
                                typeMask &= (int)Defines.SONORFRONT_TYPE.SF__L;
                            }
                            else if ((this.device_config.DeviceIO.OutChannels[selectedPhysicalIndex].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_SR) == (int)Defines.SONORFRONT_TYPE.SF_SR)
                            {
                                typeMask &= (int)Defines.SONORFRONT_TYPE.SF__R;
                            }
                            else
                            {
                                typeMask &= this.device_config.DeviceIO.OutChannels[selectedPhysicalIndex].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_MASK;
                            }
                        }
                    }
                }
                // The narrowed mask decides whether the clicked channel may join. For example, if
                // every selected non-SB channel reduces to SF_FL, the clicked channel is added
                // only if it carries the SF_FL bits or its type is exactly CH_SB or CH_SL. A mix
                // of incompatible types leaves a value that matches no case.
                switch (typeMask)
                {
                    // When the selection reduces to the left or right grouping, only a channel
                    // with the matching front bits (SF_FR here, SF_FL below) is accepted.
                    case (int)Defines.SONORFRONT_TYPE.SF__R:
                        if ((this.device_config.DeviceIO.OutChannels[index].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_FR) == (int)Defines.SONORFRONT_TYPE.SF_FR)
                        {
                            this.ChannelsListItem.SetChannelSelection(index, true);
                        }
                        break;

                    case (int)Defines.SONORFRONT_TYPE.SF__L:
                        if ((this.device_config.DeviceIO.OutChannels[index].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_FL) == (int)Defines.SONORFRONT_TYPE.SF_FL)
                        {
                            this.ChannelsListItem.SetChannelSelection(index, true);
                        }
                        break;

                    case (int)Defines.SONORFRONT_TYPE.SF_FL:
                        if (((this.device_config.DeviceIO.OutChannels[index].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_FL) == (int)Defines.SONORFRONT_TYPE.SF_FL) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SB) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SL))
                        {
                            this.ChannelsListItem.SetChannelSelection(index, true);
                        }
                        break;

                    case (int)Defines.SONORFRONT_TYPE.SF_FR:
                        if (((this.device_config.DeviceIO.OutChannels[index].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_FR) == (int)Defines.SONORFRONT_TYPE.SF_FR) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SB) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SR))
                        {
                            this.ChannelsListItem.SetChannelSelection(index, true);
                        }
                        break;

                    case (int)Defines.SONORFRONT_TYPE.SF_RL:
                        if (((this.device_config.DeviceIO.OutChannels[index].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_RL) == (int)Defines.SONORFRONT_TYPE.SF_RL) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SB) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SL))
                        {
                            this.ChannelsListItem.SetChannelSelection(index, true);
                        }
                        break;

                    case (int)Defines.SONORFRONT_TYPE.SF_RR:
                        if (((this.device_config.DeviceIO.OutChannels[index].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_RR) == (int)Defines.SONORFRONT_TYPE.SF_RR) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SB) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SR))
                        {
                            this.ChannelsListItem.SetChannelSelection(index, true);
                        }
                        break;

                    // A centre selection accepts another centre channel or an exact CH_SB channel.
                    // No side type is accepted.
                    case (int)Defines.SONORFRONT_TYPE.SF_CN:
                        if (((this.device_config.DeviceIO.OutChannels[index].ChannelType & (int)Defines.SONORFRONT_TYPE.SF_CN) == (int)Defines.SONORFRONT_TYPE.SF_CN) || (this.device_config.DeviceIO.OutChannels[index].ChannelType == (int)Defines.CHANNEL_TYPE.CH_SB))
                        {
                            this.ChannelsListItem.SetChannelSelection(index, true);
                        }
                        break;

                    // No constraint was built up, so the channel is always added.
                    case 0xff:
                        this.ChannelsListItem.SetChannelSelection(index, true);
                        break;

                    // An unmatched mask leaves the selection unchanged and returns before the
                    // graph is redrawn.
                    default:
                        return;
                }
                // Channels marked 2 in ChannelSelection are the ones drawn next to the main curve.
                // The three-slot arrays mean the loop relies on at most three such entries. Unused
                // slots stay null and are passed on as null.
                DraggingEqualizerCtrl.FilterParams[] filters = new DraggingEqualizerCtrl.FilterParams[3];
                object[] pinpoints = new object[3];
                int filterIndex = 0;
                int j;
                for (j = 0; j < this.ChannelsListItem.ChannelSelection.Length; j = j + 1)
                {
                    if (this.ChannelsListItem.ChannelSelection[j] == 2)
                    {
                        int linkedPhysicalIndex = this.device_config.DeviceIO.GetPhysicalIndex(j);
                        filters[filterIndex] = new DraggingEqualizerCtrl.FilterParams();
                        filters[filterIndex].FilterType = this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].FilterType;
                        filters[filterIndex].FilterModel = this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].FilterModel;
                        // A negative frequency index means no low-pass value to look up, so LPFc
                        // keeps its default rather than indexing filter_frequencies with a
                        // negative value. The high-pass step below follows the same rule.
                        if (this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].LpFr >= 0)
                        {
                            filters[filterIndex].LPFc = FilterSettingsCtrl.FilterSettings.filter_frequencies[this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].LpFr];
                        }
                        // The stored slope is zero-based, so the order is one more. For example,
                        // LpSl 0 gives LPOrd 1 and LpSl 3 gives LPOrd 4.
                        filters[filterIndex].LPOrd = this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].LpSl + 1;
                        if (this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].HpFr >= 0)
                        {
                            filters[filterIndex].HPFc = FilterSettingsCtrl.FilterSettings.filter_frequencies[this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].HpFr];
                        }
                        filters[filterIndex].HPOrd = this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].HpSl + 1;
                        filters[filterIndex].InvertPhase = this.device_config.ChannelXo[this.device_config.Preset, linkedPhysicalIndex].InvertPhase;
                        pinpoints[filterIndex] = this.device_config.ChannelEq[this.device_config.Preset, linkedPhysicalIndex].Pinpoints;
                        filterIndex = filterIndex + 1;
                    }
                }
                // The main curve is built in the same way as the linked ones, but from the
                // physical index of the list's selected channel. It is then passed first, along
                // with the three linked filters and their pinpoints.
                DraggingEqualizerCtrl.FilterParams filter = new DraggingEqualizerCtrl.FilterParams();
                filter.FilterType = this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].FilterType;
                filter.FilterModel = this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].FilterModel;
                if (this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].LpFr >= 0)
                {
                    filter.LPFc = FilterSettingsCtrl.FilterSettings.filter_frequencies[this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].LpFr];
                }
                filter.LPOrd = this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].LpSl + 1;
                if (this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].HpFr >= 0)
                {
                    filter.HPFc = FilterSettingsCtrl.FilterSettings.filter_frequencies[this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].HpFr];
                }
                filter.HPOrd = this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].HpSl + 1;
                filter.InvertPhase = this.device_config.ChannelXo[this.device_config.Preset, physicalIndex].InvertPhase;
                this.DraggingEqualizerItem.SetFilterGraphics(filter, filters[0], filters[1], filters[2], (DeviceConfigurationCtrl.Pinpoint[]) pinpoints[0], (DeviceConfigurationCtrl.Pinpoint[]) pinpoints[1], (DeviceConfigurationCtrl.Pinpoint[]) pinpoints[2]);
            }
        }

        /// <summary>
        /// The bool is converted to a byte for both the stored Mute array and the device message. A
        /// Bridged channel with CanBridge 1 sends the same mute to index + 1, so both halves of the
        /// pair stay in step.
        /// </summary>
        private void LevelsItem_MuteEvent(object sender, LevelsCtrl.CheckEventArgs param)
        {
            byte index = (byte) param.Index;
            byte value = Convert.ToByte(param.Value);
            this.device_config.Mute[index] = value;
            Message.MsgChannelMute(index, value);
            if ((this.device_config.DeviceIO.OutChannels[index].Bridged && (this.device_config.DeviceIO.OutChannels[index].CanBridge == 1)) == true)
            {
                this.device_config.Mute[index + 1] = value;
                Message.MsgChannelMute((byte)(index + 1), value);
            }
            // The channel list's mute indicator is updated last. It is driven only by the clicked
            // index, not the partner.
            this.ChannelsListItem.SetMuteChannel(index, param.Value);
        }

        /// <summary>
        /// Solo follows the same pattern as mute: store the value, send it, mirror it to the
        /// bridged partner at index + 1, then update the list indicator.
        /// </summary>
        private void LevelsItem_SoloEvent(object sender, LevelsCtrl.CheckEventArgs param)
        {
            byte index = (byte) param.Index;
            byte value = Convert.ToByte(param.Value);
            this.device_config.Solo[index] = value;
            Message.MsgChannelSolo(index, value);
            if ((this.device_config.DeviceIO.OutChannels[index].Bridged && (this.device_config.DeviceIO.OutChannels[index].CanBridge == 1)) == true)
            {
                this.device_config.Solo[index + 1] = value;
                Message.MsgChannelSolo((byte)(index + 1), value);
            }
            this.ChannelsListItem.SetSoloChannel(index, param.Value);
        }

        /// <summary>
        /// The sign of param.Index selects the mode. A positive Index is a single channel numbered
        /// from 1. A negative Index names the source of a grouped edit, where Flags tells how each
        /// other channel follows.
        /// </summary>
        private void LevelsItem_LevelEvent(object sender, LevelsCtrl.LevelEventArgs param)
        {
            byte channelIndex;
            if (param.Index < 0)
            {
                int i;
                // The source channel is recovered from the negative Index. For example, Index -3
                // gives channelIndex 2, and the positive branch maps Index 3 to the same channel
                // 2.
                channelIndex = (byte) (-param.Index - 1);
                for (i = 0; i < 9; i++)
                {
                    // Only the first nine output channels are visited. The source channel,
                    // disabled channels and channels with type 0 are skipped.
                    if (this.device_config.DeviceIO.OutChannels[i].Enabled && ((this.device_config.DeviceIO.OutChannels[i].ChannelType != 0) && (channelIndex != i)))
                    {
                        // Flag 1 treats Levels[i] as decibels and converts it to a linear gain
                        // with 10^(dB/20). For example, -6 gives about 0.501 and 0 gives 1.0.
                        if (param.Flags[i] == 1)
                        {
                            float level = (float) Math.Pow(10.0, (param.Levels[i] / 20f));
                            this.device_config.Level[this.device_config.Preset, i] = level;
                            Message.MsgChannelLevel(this.device_config.Preset, (byte) i, level);
                        }
                        else if (param.Flags[i] == 2)
                        {
                            // Flag 2 gives this channel the source channel's level unchanged. Any
                            // other flag leaves the channel alone.
                            this.device_config.Level[this.device_config.Preset, i] = param.Levels[channelIndex];
                            Message.MsgChannelLevel(this.device_config.Preset, (byte) i, param.Levels[channelIndex]);
                        }
                    }
                }
            }
            else
            {
                channelIndex = (byte)(param.Index - 1);
            }
            // The source channel's own level is stored and sent in both modes, after any grouped
            // updates.
            this.device_config.Level[this.device_config.Preset, channelIndex] = param.Levels[channelIndex];

            Message.MsgChannelLevel(this.device_config.Preset, channelIndex, param.Levels[channelIndex]);
            // The bridged partner is mirrored only for a positive Index. In the grouped mode, the
            // partner is instead reached, if at all, through its own flag in the loop.
            if ((param.Index > 0) && ((this.device_config.DeviceIO.OutChannels[channelIndex].Bridged && (this.device_config.DeviceIO.OutChannels[channelIndex].CanBridge == 1)) == true))
            {
                this.device_config.Level[this.device_config.Preset, channelIndex + 1] = param.Levels[channelIndex];
                Message.MsgChannelLevel(this.device_config.Preset, (byte) (channelIndex + 1), param.Levels[channelIndex]);
            }
        }

        /// <summary>
        /// Both volume handlers store the linear slider value as a float and send that same value
        /// to the device.
        /// </summary>
        private void LevelsItem_VolumeEvent(object sender, LevelsCtrl.SliderEventArgs param)
        {
            this.device_config.MasterVolume = (float) param.Value_lin;
            Message.MsgMasterVolume((float) param.Value_lin);
        }

        private void LevelsItem_SubwooferEvent(object sender, LevelsCtrl.SliderEventArgs param)
        {
            this.device_config.SubwooferVolume = (float) param.Value_lin;
            Message.MsgSubwooferVolume((float) param.Value_lin);
        }

        /// <summary>
        /// The handler works on device_config.Channel and its left/right partner index, where -1
        /// means no partner. The bypass flag for the current channel is stored first for every
        /// msgtype, before the branch.
        /// </summary>
        private void DraggingEqualizerItem_EqualizerEvent(object sender, DraggingEqualizerCtrl.EqSettingsEventArgs e)
        {
            int channel = this.device_config.Channel;
            int leftRightChannelIndex = this.device_config.DeviceIO.OutChannels[channel].LeftRightChannelIndex;
            this.device_config.EqBypass[channel] = e.EQBypass;
            // msgtype 2 changes only the link setting and is handled in the else branch. Types 0,
            // 1 and 3 send filters. Any other msgtype stores the bypass flag and nothing else.
            if (e.msgtype != 2)
            {
                switch (e.msgtype)
                {
                    case 0:
                    case 1:
                    case 3:
                        // Types 0 and 1 copy the new filters and pinpoints from the event into the
                        // current preset. Type 3 skips the copy and resends the filters already
                        // stored.
                        if (e.msgtype != 3)
                        {
                            e.Filters.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, channel].Filters, 0);
                            e.Pinpoints.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, channel].Pinpoints, 0);
                        }
                        Message.MsgEq(this.device_config.Preset, (byte) channel, this.device_config.ChannelEq[this.device_config.Preset, channel].Filters, this.device_config.EqBypass[channel]);
                        // Only type 1 also sends the pinpoint info with the link flag. Types 0 and
                        // 3 send the filter coefficients alone.
                        if (e.msgtype == 1)
                        {
                            Message.MsgEqInfo(this.device_config.Preset, (byte) channel, this.device_config.ChannelEq[this.device_config.Preset, channel].Pinpoints, this.device_config.ChannelEq[this.device_config.Preset, channel].EQLinkLR);
                        }
                        // For a Bridged channel with CanBridge 1, the stored filters and pinpoints
                        // are copied on to index + 1 and sent there, so both halves of the pair
                        // play the same curve.
                        if ((this.device_config.DeviceIO.OutChannels[channel].Bridged && (this.device_config.DeviceIO.OutChannels[channel].CanBridge == 1)) == true)
                        {
                            this.device_config.ChannelEq[this.device_config.Preset, channel].Filters.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, channel + 1].Filters, 0);
                            this.device_config.ChannelEq[this.device_config.Preset, channel].Pinpoints.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, channel + 1].Pinpoints, 0);
                            this.device_config.EqBypass[channel + 1] = e.EQBypass;
                            Message.MsgEq(this.device_config.Preset, (byte) (channel + 1), this.device_config.ChannelEq[this.device_config.Preset, channel + 1].Filters, this.device_config.EqBypass[channel + 1]);
                            if (e.msgtype == 1)
                            {
                                Message.MsgEqInfo(this.device_config.Preset, (byte) (channel + 1), this.device_config.ChannelEq[this.device_config.Preset, channel + 1].Pinpoints, this.device_config.ChannelEq[this.device_config.Preset, channel + 1].EQLinkLR);
                            }
                        }
                        // When left/right linking is on and a partner exists, the partner receives
                        // the same event data. For types 0 and 1 it is the event's filters and
                        // pinpoints. For type 3 it resends its own stored filters with the new
                        // bypass flag.
                        if ((this.device_config.ChannelEq[this.device_config.Preset, channel].EQLinkLR == 1) && (leftRightChannelIndex != -1))
                        {
                            if (e.msgtype != 3)
                            {
                                e.Filters.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Filters, 0);
                                e.Pinpoints.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Pinpoints, 0);
                            }
                            if (leftRightChannelIndex != -1)
                            {
                                this.device_config.EqBypass[leftRightChannelIndex] = e.EQBypass;
                            }
                            Message.MsgEq(this.device_config.Preset, (byte) leftRightChannelIndex, this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Filters, this.device_config.EqBypass[leftRightChannelIndex]);
                            if (e.msgtype == 1)
                            {
                                Message.MsgEqInfo(this.device_config.Preset, (byte) leftRightChannelIndex, this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Pinpoints, this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].EQLinkLR);
                            }
                            // The linked partner's bridged half is handled like the current
                            // channel's. It copies from the partner at leftRightChannelIndex to
                            // leftRightChannelIndex + 1.
                            if ((this.device_config.DeviceIO.OutChannels[leftRightChannelIndex].Bridged && (this.device_config.DeviceIO.OutChannels[leftRightChannelIndex].CanBridge == 1)) == true)
                            {
                                this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Filters.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].Filters, 0);
                                this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Pinpoints.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].Pinpoints, 0);
                                if (leftRightChannelIndex != -1)
                                {
                                    this.device_config.EqBypass[leftRightChannelIndex + 1] = e.EQBypass;
                                }
                                Message.MsgEq(this.device_config.Preset, (byte) (leftRightChannelIndex + 1), this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].Filters, this.device_config.EqBypass[leftRightChannelIndex + 1]);
                                if (e.msgtype == 1)
                                {
                                    Message.MsgEqInfo(this.device_config.Preset, (byte) (leftRightChannelIndex + 1), this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].Pinpoints, this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].EQLinkLR);
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                // Toggling the link writes the new EQLinkLR to both channels, so either side
                // reports the same link state. The partner's bypass flag is also matched to the
                // event's.
                this.device_config.ChannelEq[this.device_config.Preset, channel].EQLinkLR = e.EQLinkLR;
                if (leftRightChannelIndex != -1)
                {
                    this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].EQLinkLR = e.EQLinkLR;
                }
                if (leftRightChannelIndex != -1)
                {
                    this.device_config.EqBypass[leftRightChannelIndex] = e.EQBypass;
                }
                // Turning the link on copies the current channel's stored curve onto the partner
                // and sends it. No pinpoint info message is sent in this branch. Turning the link
                // off leaves the partner's curve as it was.
                if ((this.device_config.ChannelEq[this.device_config.Preset, channel].EQLinkLR == 1) && (leftRightChannelIndex != -1))
                {
                    this.device_config.ChannelEq[this.device_config.Preset, channel].Filters.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Filters, 0);
                    this.device_config.ChannelEq[this.device_config.Preset, channel].Pinpoints.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Pinpoints, 0);
                    Message.MsgEq(this.device_config.Preset, (byte) leftRightChannelIndex, this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Filters, this.device_config.EqBypass[leftRightChannelIndex]);
                    // The partner's bridged half at leftRightChannelIndex + 1 receives the same
                    // filters, pinpoints and bypass, so the whole linked group matches.
                    if ((this.device_config.DeviceIO.OutChannels[leftRightChannelIndex].Bridged && (this.device_config.DeviceIO.OutChannels[leftRightChannelIndex].CanBridge == 1)) == true)
                    {
                        this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Filters.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].Filters, 0);
                        this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex].Pinpoints.CopyTo(this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].Pinpoints, 0);
                        if (leftRightChannelIndex != -1)
                        {
                            this.device_config.EqBypass[leftRightChannelIndex + 1] = e.EQBypass;
                        }
                        Message.MsgEq(this.device_config.Preset, (byte) (leftRightChannelIndex + 1), this.device_config.ChannelEq[this.device_config.Preset, leftRightChannelIndex + 1].Filters, this.device_config.EqBypass[leftRightChannelIndex + 1]);
                    }
                }
            }
        }
    }
}
