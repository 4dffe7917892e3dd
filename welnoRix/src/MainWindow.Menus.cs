/*
 * Menu, status-bar and help-mode event handlers of the main window turn user choices into changes
 * of the shared device_config, messages to the device through Message, and modal dialogs. Most
 * handlers follow one order: update device_config, send the matching Message call so the device
 * gets the same value, then refresh the view with Update_GUI or a control's LoadSettings. Longer
 * device operations (input reconfiguration, firmware update, finalize, factory reset) sit between
 * SetBusyStatus(true, ...) and SetBusyStatus(false, ...). The firmware update also stops pinging
 * and waits on event sets with NOTIFICATION_TIMEOUT_MS. Help mode swaps the normal menu items for
 * help-mode items and shows HelpHighlights, and each help click handler here opens an online help
 * page and then leaves help mode.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.IO.Pipes;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Shell;
using DeviceConfigurationCtrl;

namespace welnoRix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Switching back to standard mode only acts when WorkingMode is currently expert, and only
        /// after the user confirms. Confirming overwrites the crossover data of all nine output
        /// channels in all four crossover sets with reference values and sends it to the device.
        /// Any other answer re-checks the expert item so the menu matches the unchanged mode.
        /// </summary>
        private void SettingsModeMenu_StandardItem_Checked(object sender, RoutedEventArgs e)
        {
            // When the mode is already standard, the event does nothing, so setting IsChecked from
            // code in standard mode has no side effects.
            if (device_config.WorkingMode == (byte)Defines.WORKINGMODES.MODE_EXPERT)
            {
                WndMessageBox wnd_msgbox = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0204"), langpack.GetItem("99", "9904"), langpack.GetItem("99", "9905"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING);
                wnd_msgbox.ShowDialog();
                // A MessageBoxResult of 1 is the confirming answer; every other value takes the
                // else branch and keeps expert mode.
                if (wnd_msgbox.MessageBoxResult == 1)
                {
                    // The new mode is stored and sent before any of the per-channel MsgXo messages
                    // in the loop below.
                    device_config.WorkingMode = (byte)Defines.WORKINGMODES.MODE_STANDARD;
                    Message.MsgWorkingMode(device_config.WorkingMode);
                    // Fixed loop over output channel indexes 0 to 8, so OutChannels must hold at
                    // least nine entries.
                    for (int i = 0; i < 9; i++)
                    {
                        int sub_type = 0;
                        int higher_index;
                        // sub_type is 1 only for channel types 44, 52, 76 or 84 that either have
                        // no higher-band partner (index -1) or whose partner is a tweeter (43, 51,
                        // 75 or 83). Every other channel gets the reference settings for sub_type 0.
                        if (device_config.DeviceIO.OutChannels[i].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_FL_WF || device_config.DeviceIO.OutChannels[i].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_FR_WF || device_config.DeviceIO.OutChannels[i].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_RL_WF || device_config.DeviceIO.OutChannels[i].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_RR_WF)
                        {
                            // HigherBandChannelIndex is used directly as an index into
                            // OutChannels, so any value other than -1 must be a valid channel
                            // index.
                            higher_index = device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex;
                            if (higher_index == -1)
                            {
                                sub_type = 1;
                            }
                            else if (device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_FL_TW || device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_FR_TW || device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_RL_TW || device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_RR_TW)
                            {
                                sub_type = 1;
                            }
                        }
                        // One reference is computed per channel from sub_type, channel type and
                        // loudspeaker type, and it is copied into every crossover set below.
                        FilterSettingsCtrl.ReferenceFilterSettings reference = new FilterSettingsCtrl.ReferenceFilterSettings(sub_type, device_config.DeviceIO.OutChannels[i].ChannelType, device_config.DeviceIO.OutChannels[i].LoudspeakerType, true);
                        // ChannelXo is indexed [set, channel] with sets 0 to 3. Each set gets the
                        // same filter type, model, corner frequencies and slopes, with phase
                        // inversion cleared. The reference's LpFc and HpFc go into the LpFr and
                        // HpFr fields.
                        device_config.ChannelXo[0, i].FilterType = reference.FilterType; device_config.ChannelXo[0, i].FilterModel = reference.FilterModel; device_config.ChannelXo[0, i].LpFr = reference.LpFc; device_config.ChannelXo[0, i].LpSl = reference.LpSl; device_config.ChannelXo[0, i].HpFr = reference.HpFc; device_config.ChannelXo[0, i].HpSl = reference.HpSl; device_config.ChannelXo[0, i].InvertPhase = false;
                        // XOLinkLR becomes 1 when the channel type has any bit of MASK_LR set and
                        // -1 otherwise. The same test is repeated for each of the four sets.
                        if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)Defines.CHANNEL_MASK_LR.MASK_LR) != 0)
                        {
                            device_config.ChannelXo[0, i].XOLinkLR = 1;
                        }
                        else
                        {
                            device_config.ChannelXo[0, i].XOLinkLR = -1;
                        }
                        // Set 1 receives exactly the same values as set 0.
                        device_config.ChannelXo[1, i].FilterType = reference.FilterType; device_config.ChannelXo[1, i].FilterModel = reference.FilterModel; device_config.ChannelXo[1, i].LpFr = reference.LpFc; device_config.ChannelXo[1, i].LpSl = reference.LpSl; device_config.ChannelXo[1, i].HpFr = reference.HpFc; device_config.ChannelXo[1, i].HpSl = reference.HpSl; device_config.ChannelXo[1, i].InvertPhase = false;
                        if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)Defines.CHANNEL_MASK_LR.MASK_LR) != 0)
                        {
                            device_config.ChannelXo[1, i].XOLinkLR = 1;
                        }
                        else
                        {
                            device_config.ChannelXo[1, i].XOLinkLR = -1;
                        }
                        // Set 2 receives exactly the same values as set 0.
                        device_config.ChannelXo[2, i].FilterType = reference.FilterType; device_config.ChannelXo[2, i].FilterModel = reference.FilterModel; device_config.ChannelXo[2, i].LpFr = reference.LpFc; device_config.ChannelXo[2, i].LpSl = reference.LpSl; device_config.ChannelXo[2, i].HpFr = reference.HpFc; device_config.ChannelXo[2, i].HpSl = reference.HpSl; device_config.ChannelXo[2, i].InvertPhase = false;
                        if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)Defines.CHANNEL_MASK_LR.MASK_LR) != 0)
                        {
                            device_config.ChannelXo[2, i].XOLinkLR = 1;
                        }
                        else
                        {
                            device_config.ChannelXo[2, i].XOLinkLR = -1;
                        }
                        // Set 3 receives exactly the same values as set 0.
                        device_config.ChannelXo[3, i].FilterType = reference.FilterType; device_config.ChannelXo[3, i].FilterModel = reference.FilterModel; device_config.ChannelXo[3, i].LpFr = reference.LpFc; device_config.ChannelXo[3, i].LpSl = reference.LpSl; device_config.ChannelXo[3, i].HpFr = reference.HpFc; device_config.ChannelXo[3, i].HpSl = reference.HpSl; device_config.ChannelXo[3, i].InvertPhase = false;
                        if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)Defines.CHANNEL_MASK_LR.MASK_LR) != 0)
                        {
                            device_config.ChannelXo[3, i].XOLinkLR = 1;
                        }
                        else
                        {
                            device_config.ChannelXo[3, i].XOLinkLR = -1;
                        }
                        // Both out arrays are read at indexes 0 to 5 below, so CalculateParameters
                        // must return at least six values in each.
                        float[] lp_par;
                        float[] hp_par;
                        // The filter coefficients are computed once from the same reference values
                        // stored above and are then shared by all four sets.
                        FilterSettingsCtrl.ReferenceFilterSettings.CalculateParameters(reference.FilterType, reference.FilterModel, reference.LpFc, reference.LpSl, reference.HpFc, reference.HpSl, false, out lp_par, out hp_par);

                        // Each coefficient is converted to a 32-bit word with Float2UInt_32.
                        // Indexes 0, 1, 3 and 4 use the (1, 31) arguments and indexes 2 and 5 use
                        // (0, 32). The high-pass array uses the same pattern.
                        device_config.ChannelXo[0, i].LpParams[0] = Utils.Float2UInt_32(1, 31, lp_par[0]); device_config.ChannelXo[0, i].LpParams[1] = Utils.Float2UInt_32(1, 31, lp_par[1]); device_config.ChannelXo[0, i].LpParams[2] = Utils.Float2UInt_32(0, 32, lp_par[2]);
                        device_config.ChannelXo[0, i].LpParams[3] = Utils.Float2UInt_32(1, 31, lp_par[3]); device_config.ChannelXo[0, i].LpParams[4] = Utils.Float2UInt_32(1, 31, lp_par[4]); device_config.ChannelXo[0, i].LpParams[5] = Utils.Float2UInt_32(0, 32, lp_par[5]);
                        device_config.ChannelXo[0, i].HpParams[0] = Utils.Float2UInt_32(1, 31, hp_par[0]); device_config.ChannelXo[0, i].HpParams[1] = Utils.Float2UInt_32(1, 31, hp_par[1]); device_config.ChannelXo[0, i].HpParams[2] = Utils.Float2UInt_32(0, 32, hp_par[2]);
                        device_config.ChannelXo[0, i].HpParams[3] = Utils.Float2UInt_32(1, 31, hp_par[3]); device_config.ChannelXo[0, i].HpParams[4] = Utils.Float2UInt_32(1, 31, hp_par[4]); device_config.ChannelXo[0, i].HpParams[5] = Utils.Float2UInt_32(0, 32, hp_par[5]);
                        // Sets 1 to 3 get cloned arrays rather than references to set 0's arrays,
                        // so a later edit to one set's coefficients leaves the other sets
                        // unchanged.
                        device_config.ChannelXo[1, i].LpParams = (uint[])device_config.ChannelXo[0, i].LpParams.Clone(); device_config.ChannelXo[1, i].HpParams = (uint[])device_config.ChannelXo[0, i].HpParams.Clone();
                        device_config.ChannelXo[2, i].LpParams = (uint[])device_config.ChannelXo[0, i].LpParams.Clone(); device_config.ChannelXo[2, i].HpParams = (uint[])device_config.ChannelXo[0, i].HpParams.Clone();
                        device_config.ChannelXo[3, i].LpParams = (uint[])device_config.ChannelXo[0, i].LpParams.Clone(); device_config.ChannelXo[3, i].HpParams = (uint[])device_config.ChannelXo[0, i].HpParams.Clone();

                        // Four messages go out per channel, one per set, each after that set's
                        // fields and coefficients are complete. With nine channels that makes 36
                        // MsgXo calls per switch.
                        Message.MsgXo(0, (byte)i, device_config.ChannelXo[0, i]); Message.MsgXo(1, (byte)i, device_config.ChannelXo[1, i]); Message.MsgXo(2, (byte)i, device_config.ChannelXo[2, i]); Message.MsgXo(3, (byte)i, device_config.ChannelXo[3, i]);
                    }
                    // The GUI is refreshed once, after every channel has been reset and sent.
                    Update_GUI(langpack);
                }
                else
                {
                    // The Checked handler is detached while the expert item is re-checked, so
                    // SettingsModeMenu_ExpertItem_Checked does not run. WorkingMode was never
                    // changed on this path.
                    SettingsModeMenu_ExpertItem.Checked -= SettingsModeMenu_ExpertItem_Checked;
                    SettingsModeMenu_ExpertItem.IsChecked = true;
                    SettingsModeMenu_ExpertItem.Checked += SettingsModeMenu_ExpertItem_Checked;
                    Update_GUI(langpack);
                }
            }
        }

        /// <summary>
        /// Switching to expert mode needs no confirmation and leaves the crossover data as it is.
        /// It only acts when the current mode is standard.
        /// </summary>
        private void SettingsModeMenu_ExpertItem_Checked(object sender, RoutedEventArgs e)
        {
            if (device_config.WorkingMode == (byte)Defines.WORKINGMODES.MODE_STANDARD)
            {
                device_config.WorkingMode = (byte)Defines.WORKINGMODES.MODE_EXPERT;
                Message.MsgWorkingMode(device_config.WorkingMode);
                Update_GUI(langpack);
            }
        }

        /// <summary>
        /// Enabling bass boost sets the same state in three places: device_config, the status-bar
        /// toggle and the device.
        /// </summary>
        private void SettingsBassBoostMenu_EnabledItem_Checked(object sender, RoutedEventArgs e)
        {
            device_config.BassBoostStatus = (byte)Defines.GENERICSTATUS.STATUS_ENABLED;
            MainStatusBar_BassBoostStatus.IsChecked = true;
            Message.MsgBassBoost((byte)Defines.GENERICSTATUS.STATUS_ENABLED);
        }

        /// <summary>
        /// The disable path mirrors the enable handler with STATUS_DISABLED and an unchecked
        /// status-bar toggle.
        /// </summary>
        private void SettingsBassBoostMenu_DisabledItem_Checked(object sender, RoutedEventArgs e)
        {
            device_config.BassBoostStatus = (byte)Defines.GENERICSTATUS.STATUS_DISABLED;
            MainStatusBar_BassBoostStatus.IsChecked = false;
            Message.MsgBassBoost((byte)Defines.GENERICSTATUS.STATUS_DISABLED);
        }        

        /// <summary>
        /// The bass boost dialog receives usbdev and device_config and works on them itself. Its
        /// dialog result is not acted on here.
        /// </summary>
        private void SettingsBassBoostMenu_SettingsItem_Click(object sender, RoutedEventArgs e)
        {
            WndBassBoost wnd_bassboost = new WndBassBoost(usbdev, device_config, langpack);
            wnd_bassboost.Owner = this;
            if (wnd_bassboost.ShowDialog() == true)
            {
            }
        }

        /// <summary>
        /// The input configuration dialog edits device_config. The device is only updated when the
        /// dialog returns true and also reports NeedForRefresh.
        /// </summary>
        private void SettingsMenu_InputConfigurationItem_Click(object sender, RoutedEventArgs e)
        {
            WndInputConfiguration wnd_inputconfiguration = new WndInputConfiguration(device_config, langpack);
            wnd_inputconfiguration.Owner = this;
            if (wnd_inputconfiguration.ShowDialog() == true)
            {
                if(wnd_inputconfiguration.NeedForRefresh)
                {
                    // The six input channel types are packed in channel order 0 to 5 into a
                    // six-byte array. The optical 1, optical 2 and aux enable flags and the
                    // subwoofer composition follow it.
                    Message.MsgInConfig(new byte[6] { (byte)device_config.DeviceIO.InChannels[0].ChannelType, (byte)device_config.DeviceIO.InChannels[1].ChannelType, (byte)device_config.DeviceIO.InChannels[2].ChannelType,
                        (byte)device_config.DeviceIO.InChannels[3].ChannelType, (byte)device_config.DeviceIO.InChannels[4].ChannelType, (byte)device_config.DeviceIO.InChannels[5].ChannelType },
                        device_config.DeviceIO.Opt1InEnable, device_config.DeviceIO.Opt2InEnable, device_config.DeviceIO.AuxInEnable, device_config.DeviceIO.SubwooferComposition);
                    // When the current source is an input whose enable flag is now 0, the source
                    // falls back to SOURCE_MASTER. For example, source SOURCE_AUX with AuxInEnable
                    // 0 triggers the fallback, while SOURCE_AUX with AuxInEnable 1 leaves the
                    // source alone.
                    if ((device_config.Source == (byte)Defines.SOURCES.SOURCE_OPT_1 && device_config.DeviceIO.Opt1InEnable == 0) || (device_config.Source == (byte)Defines.SOURCES.SOURCE_OPT_2 && device_config.DeviceIO.Opt2InEnable == 0) || (device_config.Source == (byte)Defines.SOURCES.SOURCE_AUX && device_config.DeviceIO.AuxInEnable == 0))
                    {
                        SetBusyStatus(true, langpack.GetItem("08", "1002"));
                        device_config.Source = (byte)Defines.SOURCES.SOURCE_MASTER;
                        Message.MsgSource((byte)Defines.SOURCES.SOURCE_MASTER);
                        // After the fallback, the first preferential preset becomes current only
                        // when CUSTOMIZATION is not 1 and that preset is not PRESET_NO. The preset
                        // check, channel selection, selection graphics, channel list and car
                        // configuration are then reloaded from device_config.
                        if(usbdev.CUSTOMIZATION != 1 && device_config.PreferentialPresets[0] != (byte)Defines.PRESETS.PRESET_NO)
                        {
                            device_config.Preset = device_config.PreferentialPresets[0];
                            LevelsItem.SetPresetCheck(device_config);
                            OnChannelSelection(device_config.Channel, 0);
                            RefreshSelectionGraphics();
                            ChannelsListItem.LoadSettings(device_config);
                            CarConfigItem.LoadSettings(device_config);
                        }
                        SetBusyStatus(false, langpack.GetItem("08", "1001"));
                    }
                    // The levels control is rebound to device_config on every refresh, whether or
                    // not the source changed.
                    LevelsItem.SetDeviceConfig(device_config, usbdev);
                }
            }
        }

        /// <summary>
        /// MsgOemSettings is sent only when the manufacturer dialog returns true. It takes no
        /// argument, so it relies on state the dialog has already set.
        /// </summary>
        private void SettingsMenu_ManufacturerItem_Click(object sender, RoutedEventArgs e)
        {
            WndManufacturer wnd_manufacturer = new WndManufacturer(usbdev, device_config, langpack);
            wnd_manufacturer.Owner = this;
            if (wnd_manufacturer.ShowDialog() == true)
            {
                Message.MsgOemSettings();
            }
        }

        /// <summary>
        /// The live monitor dialog gets usbdev and device_config, and its result is not acted on.
        /// </summary>
        private void SettingsMenu_LiveMonitorItem_Click(object sender, RoutedEventArgs e)
        {
            WndLiveMonitor wnd_livemonitor = new WndLiveMonitor(usbdev, device_config);
            wnd_livemonitor.Owner = this;
            if (wnd_livemonitor.ShowDialog() == true)
            {
            }
        }

        private void SynchronizeMenu_WriteItem_Click(object sender, RoutedEventArgs e)
        {
            // DeviceWrite is called without a busy status or a GUI refresh around it.
            DeviceWrite();
        }

        /// <summary>
        /// After reading from the device, the whole GUI is redrawn from the new configuration and
        /// the status-bar load text is cleared.
        /// </summary>
        private void SynchronizeMenu_ReadItem_Click(object sender, RoutedEventArgs e)
        {
            DeviceRead();
            Update_GUI(langpack);
            MainStatusBar_LoadItem.Text = string.Empty;
        }

        /// <summary>
        /// Firmware update steps: pick a .bin file, enter busy state, stop pinging, ask for the
        /// bootloader if the application is running, wait for BootloaderEvents, open the file, run
        /// the progress dialog, then report the result. Cancelling the file dialog returns before
        /// any device traffic. Every later path ends by restarting the ping and clearing busy
        /// state.
        /// </summary>
        private void DeviceMenu_UpdateItem_Click(object sender, RoutedEventArgs e)
        {
            // bootloader is true only when the device was in DRM_APP and MsgRunBootloader was
            // sent. The worker reads it to decide on the final reset, and it also picks the
            // success message.
            bool bootloader = false; ;
            OpenFileDialog OpenBINFileDialog = new OpenFileDialog();
            OpenBINFileDialog.Filter = "welnoRix fw bin files (*.bin)|*.bin";
            OpenBINFileDialog.FilterIndex = 0;
            OpenBINFileDialog.RestoreDirectory = true;
            if (OpenBINFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            SetBusyStatus(true, langpack.GetItem("08", "1006"));
            // Pinging stays stopped for the whole update and is restarted at the end on every path
            // that gets past the file dialog.
            StopPing();            
            if (usbdev.RunningMode == (byte)USBCommCtrl.DEVICE_RUNNING_MODE.DRM_APP)
            {
                bootloader = true;
                Message.MsgRunBootloader();
            }
            // WaitAll needs every handle in BootloaderEvents to be signalled within
            // NOTIFICATION_TIMEOUT_MS. The wait also runs when no bootloader request was sent. On
            // timeout the file is never opened.
            if (!WaitHandle.WaitAll(BootloaderEvents, NOTIFICATION_TIMEOUT_MS))
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "03"), langpack.GetItem("08", "0301"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            else if (!usbdev.OpenBINFile(OpenBINFileDialog.FileName))
            {
                // The trailing true argument is passed only for this error box and the success
                // boxes.
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "03"), langpack.GetItem("08", "0302"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR, true);
                wnd_message1.ShowDialog();
            }
            else
            {
                // The progress window runs wnd_progress_device_update_DoWork. It passes in the
                // bootloader flag and language pack as an object array, and the worker reports its
                // result through ReturnCode.
                WndDeviceUpdate wnd_progress = new WndDeviceUpdate();
                wnd_progress.Owner = this;
                wnd_progress.DoWork += wnd_progress_device_update_DoWork;
                wnd_progress.Argument = new object[] { bootloader, langpack };                                             
                wnd_progress.ShowDialog();
                // ReturnCode 0 means every step finished. Both success branches close the main
                // window after the message and differ only in the message text.
                if (wnd_progress.ReturnCode == 0)
                {
                    if (!bootloader)
                    {
                        WndMessageBox wnd_message2 = new WndMessageBox(this, langpack.GetItem("08", "01"), langpack.GetItem("08", "0101"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_SUCCESS, true);
                        wnd_message2.ShowDialog();
                        this.Close();
                    }
                    else
                    {
                        WndMessageBox wnd_message2 = new WndMessageBox(this, langpack.GetItem("08", "01"), langpack.GetItem("08", "0102"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_SUCCESS, true);
                        wnd_message2.ShowDialog();
                        this.Close();
                    }
                }
                else
                {
                    // Any nonzero ReturnCode, -1 or -2, shows the same error text as a bootloader
                    // timeout.
                    WndMessageBox wnd_message2 = new WndMessageBox(this, langpack.GetItem("08", "03"), langpack.GetItem("08", "0301"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                    wnd_message2.ShowDialog();
                }
            }
            // Reached on every path after a file was chosen, including all the error paths.
            StartPing();
            MainStatusBar_LoadItem.Text = string.Empty;
            SetBusyStatus(false, langpack.GetItem("08", "1001"));
        }

        /// <summary>
        /// Update worker. sender.Argument must be an object array with the bool at index 0 and a
        /// LanguagePack at index 1, matching what DeviceMenu_UpdateItem_Click sets. Progress goes
        /// 0, 25, 50, 75, 100. ReturnCode stays 0 on success, becomes -1 if WriteFlashEvents are
        /// not all signalled in time, and becomes -2 if ProgramVerifyEvents are not. An early
        /// return skips all later steps.
        /// </summary>
        private void wnd_progress_device_update_DoWork(WndDeviceUpdate sender, DoWorkEventArgs e)
        {
            bool bootloader = (bool)((object[])sender.Argument)[0];
            LanguageCtrl.LanguagePack langpack = (LanguageCtrl.LanguagePack)((object[])sender.Argument)[1];
            // step 1
            sender.ReturnCode = 0;
            sender.SetProgress(0, langpack.GetItem("07", "0201"));
            // The worker blocks with fixed one-second pauses, before flashing, after programming
            // and at the end, which adds about three seconds to a successful run.
            Thread.Sleep(1000);
            usbdev.FlashProgram();
            sender.SetProgress(25, langpack.GetItem("07", "0201"));
            // The flash step only counts as done when every handle in WriteFlashEvents is
            // signalled within the timeout.
            if (!WaitHandle.WaitAll(WriteFlashEvents, NOTIFICATION_TIMEOUT_MS))
            {
                sender.ReturnCode = -1;
                return;
            }
            // step 2
            sender.SetProgress(50, langpack.GetItem("07", "0202"));
            usbdev.DeviceProgram();
            Thread.Sleep(1000);
            sender.SetProgress(75, langpack.GetItem("07", "0202"));
            // Programming is verified by waiting for all of ProgramVerifyEvents. Any timeout ends
            // the worker with -2 before the reset step.
            if (!WaitHandle.WaitAll(ProgramVerifyEvents, NOTIFICATION_TIMEOUT_MS))
            {
                sender.ReturnCode = -2;
                return;
            }
            // step 3
            sender.SetProgress(100, langpack.GetItem("07", "0202"));
            // The device is reset only when this update itself switched it from the application
            // into the bootloader.
            if (bootloader)
            {
                sender.SetProgress(100, langpack.GetItem("07", "0203"));
                usbdev.DeviceReset();
            }
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Finalize runs only after the warning box returns 1. If MsgFinalize returns false, an
        /// error is shown and read_device_config is left unchanged.
        /// </summary>
        private void DeviceMenu_FinalizeItem_Click(object sender, RoutedEventArgs e)
        {
            WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0205"), langpack.GetItem("99", "9902"), langpack.GetItem("99", "9903"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING);
            wnd_message1.ShowDialog();
            if(wnd_message1.MessageBoxResult == 1)
            {
                SetBusyStatus(true, langpack.GetItem("08", "1010"));
                if(!Message.MsgFinalize())
                {
                    WndMessageBox wnd_message2 = new WndMessageBox(this, langpack.GetItem("08", "03"), langpack.GetItem("08", "0303"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                    wnd_message2.ShowDialog();
                }
                else
                {
                    // On success read_device_config is replaced by a copy of the current
                    // device_config, so it matches the values just finalized.
                    read_device_config = DeviceConfigurationCtrl.DeviceConfiguration.CreateCopyFrom(device_config);
                }
                SetBusyStatus(false, langpack.GetItem("08", "1001"));
            }
        }

        /// <summary>
        /// Factory reset runs only after confirmation. On success it waits 2000 ms, reads the whole
        /// configuration back, redraws the GUI and selects SOURCE_MASTER on the device, all under a
        /// wait cursor.
        /// </summary>
        private void DeviceMenu_ResetFactoryDefaultItem_Click(object sender, RoutedEventArgs e)
        {
            WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0206"), langpack.GetItem("99", "9904"), langpack.GetItem("99", "9905"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING);
            wnd_message1.ShowDialog();
            if (wnd_message1.MessageBoxResult == 1)
            {
                SetBusyStatus(true, langpack.GetItem("08", "1007"));
                if(!Message.MsgResetFactoryDefault())
                {
                    WndMessageBox wnd_message2 = new WndMessageBox(this, langpack.GetItem("08", "03"), langpack.GetItem("08", "0304"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                    wnd_message2.Owner = this;
                    wnd_message2.ShowDialog();
                }
                else
                {
                    using (new WaitCursor())
                    {
                        // This fixed pause on the UI thread comes before DeviceRead and also
                        // blocks the window for two seconds.
                        Thread.Sleep(2000);
                        DeviceRead();
                        Update_GUI(langpack);
                        // The source message is sent after the read. device_config.Source is not
                        // set here, so it holds whatever the read returned.
                        Message.MsgSource((byte)Defines.SOURCES.SOURCE_MASTER);
                    }
                }
                SetBusyStatus(false, langpack.GetItem("08", "1001"));
            }
        }

        private void HelpMenu_AboutItem_Click(object sender, RoutedEventArgs e)
        {
            WndAbout wnd_about = new WndAbout(langpack);
            wnd_about.Owner = this;
            wnd_about.ShowDialog();
        }

        /// <summary>
        /// The full diagnostic window is shown only when xml_config.manufacturer equals PASSWORD.
        /// Otherwise GetDiagnostics runs without showing the window and only a success box appears.
        /// </summary>
        private void HelpMenu_DiagnosticItem_Click(object sender, RoutedEventArgs e)
        {
            WndDiagnostic wnd_diagnostic = new WndDiagnostic(device_config, langpack);
            wnd_diagnostic.Owner = this;
            if (xml_config.manufacturer == PASSWORD)
            {
                wnd_diagnostic.ShowDialog();
            }
            else
            {
                wnd_diagnostic.GetDiagnostics();
                WndMessageBox wnd_message2 = new WndMessageBox(this, langpack.GetItem("08", "06"), langpack.GetItem("08", "0601"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_SUCCESS);
                wnd_message2.ShowDialog();
            }
        }

        /// <summary>
        /// The update check sends the application version and the firmware version to
        /// WebClient.CheckUpdate. The firmware version is an empty string when usbdev is null or no
        /// device is attached.
        /// </summary>
        private void HelpMenu_CheckForUpdatesItem_Click(object sender, RoutedEventArgs e)
        {
            int res;
            string product_id = "YOUR_PRODUCT_ID";
            string app_version;
            string firmware;
            System.Reflection.AssemblyName assembly_name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            app_version = (assembly_name.Version.Major).ToString() + "." + (assembly_name.Version.Minor).ToString() + "." + (assembly_name.Version.Build).ToString() + "." + (assembly_name.Version.Revision).ToString();
            if (usbdev == null)
            {
                firmware = string.Empty;
            }
            else if(usbdev.IsDeviceAttached)
            {
                firmware = usbdev.FirmwareVersion;
            }
            else
            {
                firmware = string.Empty;
            }
            res = WebClient.CheckUpdate(product_id, app_version, firmware);
            // A result of 0 shows one error and a result of 1 shows nothing. Any other value shows
            // the same error text that is used when a help page cannot be opened.
            if (res == 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "08"), langpack.GetItem("08", "0801"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();                
            }
            else if (res != 1)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
        }

        /// <summary>
        /// The menu item's IsChecked state at click time is saved as "yes" or "no" in the
        /// configuration file under APPLICATION_DATA. sender must be a MenuItem.
        /// </summary>
        private void HelpMenu_CheckForUpdatesOnStartupItem_Click(object sender, RoutedEventArgs e)
        {
            string config_filename = APPLICATION_DATA + CONFIG_DIRECTORY + CONFIG_FILENAME;
            string config_nodevalue;
            if((sender as System.Windows.Controls.MenuItem).IsChecked)
            {
                config_nodevalue = "yes";
            }
            else
            {
                config_nodevalue = "no";
            }
            WriteCheckForUpdatesOnStartupValue(config_filename, config_nodevalue);
        }

        /// <summary>
        /// help_mode is set first, then this window and five child controls each switch their own
        /// help display to the same state.
        /// </summary>
        public void SetHelpMode(bool status)
        {
            help_mode = status;
            HelpMode(status);
            LevelsItem.HelpMode(status);
            DraggingEqualizerItem.HelpMode(status);
            CarConfigItem.HelpMode(status);
            ChannelsListItem.HelpMode(status);
            FilterSettingsItem.HelpMode(status);
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape can only leave help mode and never enters it; other keys and Escape outside
            // help mode pass through unhandled.
            if (e.Key == System.Windows.Input.Key.Escape && help_mode)
            {
                SetHelpMode(false);
            }
        }

        /// <summary>
        /// Swaps the visibility of each normal main-menu item with its help-mode counterpart. The
        /// device items are only touched when RunningMode is not 0, so with RunningMode 0 both keep
        /// their current visibility. Both branches reset HelpHighlights to LEAVE_HELP_OPACITY.
        /// </summary>
        private void HelpMode(bool status)
        {
            if (status)
            {
                HelpHighlights.Opacity = LEAVE_HELP_OPACITY;
                HelpHighlights.Visibility = Visibility.Visible;
                MainMenu_FileItem.Visibility = Visibility.Collapsed;
                MainMenu_MemoriesItem.Visibility = Visibility.Collapsed;
                MainMenu_SettingsItem.Visibility = Visibility.Collapsed;
                if(usbdev.RunningMode != 0)
                {
                    MainMenu_DeviceItem.Visibility = Visibility.Collapsed;
                }
                MainMenu_HelpItem.Visibility = Visibility.Collapsed;
                MainMenu_HelpModeFileItem.Visibility = Visibility.Visible;
                MainMenu_HelpModeMemoriesItem.Visibility = Visibility.Visible;
                MainMenu_HelpModeSettingsItem.Visibility = Visibility.Visible;
                if (usbdev.RunningMode != 0)
                {
                    MainMenu_HelpModeDeviceItem.Visibility = Visibility.Visible;
                }
                MainMenu_HelpModeHelpItem.Visibility = Visibility.Visible;
            }
            else
            {
                HelpHighlights.Opacity = LEAVE_HELP_OPACITY;
                HelpHighlights.Visibility = Visibility.Hidden;
                MainMenu_FileItem.Visibility = Visibility.Visible;
                MainMenu_MemoriesItem.Visibility = Visibility.Visible;
                MainMenu_SettingsItem.Visibility = Visibility.Visible;
                if (usbdev.RunningMode != 0)
                {
                    MainMenu_DeviceItem.Visibility = Visibility.Visible;
                }
                MainMenu_HelpItem.Visibility = Visibility.Visible;
                MainMenu_HelpModeFileItem.Visibility = Visibility.Collapsed;
                MainMenu_HelpModeMemoriesItem.Visibility = Visibility.Collapsed;
                MainMenu_HelpModeSettingsItem.Visibility = Visibility.Collapsed;
                if (usbdev.RunningMode != 0)
                {
                    MainMenu_HelpModeDeviceItem.Visibility = Visibility.Collapsed;
                }
                MainMenu_HelpModeHelpItem.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A new red brush with ENTER_HELP_OPACITY marks the hovered help-mode menu item. sender
        /// must be a MenuItem.
        /// </summary>
        private void MainMenuHelpModeItem_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            brush.Opacity = ENTER_HELP_OPACITY;
            (sender as System.Windows.Controls.MenuItem).Background = brush;
        }

        /// <summary>
        /// Leaving swaps in a red brush with LEAVE_HELP_OPACITY, so the item stays tinted red, just
        /// fainter.
        /// </summary>
        private void MainMenuHelpModeItem_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            brush.Opacity = LEAVE_HELP_OPACITY;
            (sender as System.Windows.Controls.MenuItem).Background = brush;
        }

        /// <summary>
        /// Each fixed help-mode menu item passes its own page code and the language pack's code to
        /// WebClient.OpenHelp. A nonzero result shows the error box, and help mode is left either
        /// way.
        /// </summary>
        private void MainMenu_HelpModeHelpItem_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, "0000000000000105");
            if(res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        private void MainMenu_HelpModeDeviceItem_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, "0000000000000104");
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        private void MainMenu_HelpModeSettingsItem_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, "0000000000000103");
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        private void MainMenu_HelpModeMemoriesItem_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, "0000000000000102");
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        private void MainMenu_HelpModeFileItem_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, "0000000000000101");
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        /// <summary>
        /// HelpHighlights hover changes the rectangle's own opacity instead of a brush. sender must
        /// be a Rectangle.
        /// </summary>
        private void HelpHighlights_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as System.Windows.Shapes.Rectangle).Opacity = ENTER_HELP_OPACITY;
        }

        private void HelpHighlights_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as System.Windows.Shapes.Rectangle).Opacity = LEAVE_HELP_OPACITY;
        }

        /// <summary>
        /// A click on a highlight rectangle opens one fixed help page, whichever rectangle was
        /// clicked.
        /// </summary>
        private void HelpHighlights_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, "0000000000000107");
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        /// <summary>
        /// Help events from child controls carry their page code in e.Code. The handling is
        /// otherwise the same as for the fixed menu items: an error box on a nonzero result, then
        /// help mode ends.
        /// </summary>
        private void CarConfigItem_HelpModeEvent(object sender, CarConfigCtrl.HelpEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, e.Code);
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        /// <summary>
        /// Same handling for help requests from the channel list control.
        /// </summary>
        private void ChannelsListItem_HelpModeEvent(object sender, ChannelsListCtrl.HelpEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, e.Code);
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

        /// <summary>
        /// Same handling for help requests from the levels control.
        /// </summary>
        private void LevelsItem_HelpModeEvent(object sender, LevelsCtrl.HelpEventArgs e)
        {
            int res = WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, e.Code);
            if (res != 0)
            {
                WndMessageBox wnd_message1 = new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR);
                wnd_message1.ShowDialog();
            }
            SetHelpMode(false);
        }

    }
}
