/*
 * Keeps the main window's device configuration in line with the USB link and keeps the channel
 * views in step with it. SetDeviceConfig checks the connection and then takes one of three paths:
 * it builds an offline default through OfflineDeviceConfig, it reads or writes a connected device
 * (asking the user first when needed), or it disables the GUI after a USB error. It then updates
 * the menus and may start an update check. OfflineDeviceConfig fills the shared device_config
 * field with a fixed nine-output layout and crossover defaults for each preset. OnChannelSelection
 * and RefreshSelectionGraphics read that same device_config, indexed by device_config.Preset, to
 * sync the channel selectors and redraw filter curves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Windows.Media.Animation;

using CarConfigCtrl;
using ChannelsListCtrl;
using LevelsCtrl;
using FilterSettingsCtrl;
using DraggingEqualizerCtrl;
using DeviceConfigurationCtrl;
using USBCommCtrl;
using BassBoostCtrl;



using Defines;

namespace welnoRix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region functions
        /// <summary>
        /// The whole connect sequence runs inside one try block. An exception from the status
        /// check, the serial or version reads, the firmware parse, DeviceRead, DeviceWrite or the
        /// GUI updates therefore ends in the generic error dialog. MenuEnableChecker and
        /// AutoCheckUpdate are skipped whenever the throw comes before them.
        /// </summary>
        private void SetDeviceConfig()
        {
            int device_status;
            // Only the paths that do not wait on a user choice set this: the disconnected case and
            // the two silent reads. The dialog paths, the too-old-firmware path and case 2 leave
            // it false, so no automatic update check follows them.
            bool check_updates = false;

            try
            {
                // first check device status
                device_status = USBStatusChecker();

                // Only statuses 0, 1 and 2 have a case. Any other value runs no case and leaves
                // device_connection_status as it was, and it still reaches MenuEnableChecker
                // below.
                switch (device_status)
                {
                    case 0:
                        // device is NOT connected
                        OfflineDeviceConfig();
                        // The offline defaults replace device_config before the windows close and
                        // before Update_GUI runs. The refresh below therefore happens after the
                        // previously read configuration has been discarded.
                        CloseAllWindows();

                        // The next connection depends on this stored value. Both connected
                        // branches compare device_connection_status against NOT_CONNECTED. After
                        // this case has run, the test passes, so a device plugged in later brings
                        // up the read/write question instead of a silent read.
                        device_connection_status = DEVICE_CONNECTION_STATUS.NOT_CONNECTED;

                        check_updates = true;

                        // show image
                        Update_GUI(langpack);
                        break;

                    case 1:
                        // device is connected
                        Message.MsgReadSerialNumber(out serial_number);

                        // only if it's a generic one. customized devices are exceptions
                        string[] p_version = usbdev.FirmwareVersion.Split('.');
                        // The firmware string is split before this test, so a null FirmwareVersion
                        // throws even for a customized device and lands in the catch. A device
                        // with CUSTOMIZATION equal to 1 skips the firmware major check entirely
                        // and also reads its IDL version into mst_version. For example, "3.1.7"
                        // splits into {"3","1","7"}, and only element 0 is compared in the generic
                        // branch.
                        if (usbdev.CUSTOMIZATION == 1)
                        {
                            // device is connected
                            Message.MsgReadIdlVersion(out mst_version);

                            // Example: if an earlier call took case 0, the status holds
                            // NOT_CONNECTED, this test passes and the user is asked what to do.
                            // When the test fails, the device is read without a prompt and the
                            // status becomes NO_CONFIG_CHANGE.
                            if (device_connection_status >= DEVICE_CONNECTION_STATUS.NOT_CONNECTED)
                            {
                                // ask for device read/write
                                WndMessageBox messagebox = new WndMessageBox(
                                        this,
                                        langpack.GetItem("08", "05"),
                                        langpack.GetItem("08", "0501"),
                                        langpack.GetItem("99", "9907"),
                                        langpack.GetItem("99", "9908"),
                                        WND_MESSAGE_TYPE.WND_MESSAGE_SYNCH,
                                        false);


                                // ShowDialog blocks until the box closes. Only after that are
                                // DialogResult and MessageBoxResult read to pick the action.
                                messagebox.ShowDialog();
                                // If the box closes without DialogResult being true, neither
                                // DeviceRead nor DeviceWrite runs and device_connection_status
                                // keeps its value. Update_GUI still runs below either way.
                                if (messagebox.DialogResult == true)
                                {
                                    // A MessageBoxResult of 1 reads the device. Any other value,
                                    // once DialogResult is true, writes the local configuration to
                                    // it.
                                    if (messagebox.MessageBoxResult == 1)
                                    {
                                        // read device
                                        DeviceRead();
                                    }
                                    else
                                    {
                                        // write device
                                        DeviceWrite();





                                        // After the write, the source stored in device_config is
                                        // also sent on its own through MsgSource. This happens
                                        // only on the write side, not after a read.
                                        Message.MsgSource(device_config.Source);

                                    }
                                }
                            }
                            else
                            {
                                // read device
                                DeviceRead();

                                // The silent read is one of the paths that allow the startup
                                // update check, together with the disconnected case.
                                check_updates = true;

                                device_connection_status = DEVICE_CONNECTION_STATUS.NO_CONFIG_CHANGE;
                            }

                            // refresh gui
                            Update_GUI(langpack);


                        }
                        else if (Convert.ToInt32(p_version[0]) >= REFERENCE_VERSION[0])
                        {
                            // This branch is reached for a generic device whose firmware major
                            // number is at least REFERENCE_VERSION[0]. If that reference were 3,
                            // firmware "4.2" would pass and "2.9" would not. Convert.ToInt32
                            // throws FormatException on a non-numeric major part such as "", and
                            // the catch turns that into the error dialog. The prompt and
                            // read/write steps that follow match the customized branch, except
                            // that no IDL version is read.
                            if (device_connection_status >= DEVICE_CONNECTION_STATUS.NOT_CONNECTED)
                            {
                                // ask for device read/write
                                WndMessageBox messagebox = new WndMessageBox(
                                        this,
                                        langpack.GetItem("08", "05"),
                                        langpack.GetItem("08", "0501"),
                                        langpack.GetItem("99", "9907"),
                                        langpack.GetItem("99", "9908"),
                                        WND_MESSAGE_TYPE.WND_MESSAGE_SYNCH,
                                        false);


                                // As in the customized branch, the modal result decides the
                                // action: 1 reads, any other value writes and then resends the
                                // source. A DialogResult other than true does neither.
                                messagebox.ShowDialog();
                                if (messagebox.DialogResult == true)
                                {
                                    if (messagebox.MessageBoxResult == 1)
                                    {
                                        // read device
                                        DeviceRead();
                                    }
                                    else
                                    {
                                        // write device
                                        DeviceWrite();





                                        Message.MsgSource(device_config.Source);

                                    }
                                }
                            }
                            else
                            {
                                // read device
                                DeviceRead();

                                check_updates = true;

                                // After an unprompted read the status is set to NO_CONFIG_CHANGE,
                                // exactly as in the customized branch. check_updates is raised
                                // alongside it.
                                device_connection_status = DEVICE_CONNECTION_STATUS.NO_CONFIG_CHANGE;
                            }

                            // refresh GUI
                            Update_GUI(langpack);

                        }
                        else
                        {
                            // close app
                            WndMessageBox messagebox = new WndMessageBox(
                                    this,
                                    langpack.GetItem("08", "02"),
                                    langpack.GetItem("08", "0214"),
                                    langpack.GetItem("99", "9901"),
                                    WND_MESSAGE_TYPE.WND_MESSAGE_WARNING,
                                    false);
                            // Firmware older than the reference gets a warning box. Close is
                            // requested only after the modal box returns, and the code after the
                            // switch still runs in this same call with check_updates false.
                            messagebox.ShowDialog();
                            Close();
                        }
                        break;

                    case 2:

                        // A USB error clears the serial number and the IDL version, so values from
                        // an earlier device are not kept. The GUI is then disabled rather than
                        // refreshed, and device_config is left untouched.
                        device_connection_status = DEVICE_CONNECTION_STATUS.USB_ERROR;

                        // there is some problem with USB device
                        serial_number = null;
                        mst_version = null;
                        Disable_GUI(langpack);

                        break;
                }

                // This receives the raw status on every path that does not throw, including status
                // values that no case handled.
                MenuEnableChecker(device_status);

                // The setting must be exactly the case-sensitive string "yes"; values such as
                // "Yes" or "true" do not start the check. Both conditions must hold, so a prompted
                // read or write never triggers it.
                if (check_updates && xml_config.check_for_updates_on_startup == "yes")
                {
                    AutoCheckUpdate();
                }

            }
            catch
            {
                // The catch has no filter, so it handles every exception type with one fixed
                // message and shows no details. device_connection_status keeps whatever value it
                // had reached before the throw.
                WndMessageBox messagebox = new WndMessageBox(
                        this,
                        langpack.GetItem("08", "03"),
                        langpack.GetItem("08", "0307"),
                        langpack.GetItem("99", "9901"),
                        WND_MESSAGE_TYPE.WND_MESSAGE_ERROR,
                        false);
                messagebox.ShowDialog();
            }
        }

        // ===========================================================
        // function that will be called when NO device is connected
        // ===========================================================
        private void OfflineDeviceConfig()
        {
            // read_device_config is cleared and device_config is replaced by a fresh
            // DeviceConfiguration, so nothing from a previously read device survives. The rest of
            // the method fills in a fixed layout of six inputs and nine outputs, then the preset,
            // source and mode, then the EQ links, crossovers and band links.
            read_device_config = null;
            device_config = new DeviceConfiguration();

            // Each input keeps its own position as ChannelIndex (0 to 5). The ChannelType codes
            // are stored as given, and inputs 4 and 5 get type 0.
            device_config.DeviceIO.InChannels[0].ChannelType = 40;
            device_config.DeviceIO.InChannels[0].ChannelIndex = 0; ;
            device_config.DeviceIO.InChannels[1].ChannelType = 48;
            device_config.DeviceIO.InChannels[1].ChannelIndex = 1;
            device_config.DeviceIO.InChannels[2].ChannelType = 72;
            device_config.DeviceIO.InChannels[2].ChannelIndex = 2;
            device_config.DeviceIO.InChannels[3].ChannelType = 80;
            device_config.DeviceIO.InChannels[3].ChannelIndex = 3;
            device_config.DeviceIO.InChannels[4].ChannelType = 0;
            device_config.DeviceIO.InChannels[4].ChannelIndex = 4;
            device_config.DeviceIO.InChannels[5].ChannelType = 0;
            device_config.DeviceIO.InChannels[5].ChannelIndex = 5;
            device_config.DeviceIO.SubwooferComposition = 0;
            device_config.DeviceIO.Opt1InEnable = 1;
            device_config.DeviceIO.Opt2InEnable = 1;
            device_config.DeviceIO.AuxInEnable = 1;
            // The outputs come in left/right pairs. Each member's LeftRightChannelIndex names the
            // other one: 0 with 1, 2 with 3, 4 with 5 and 6 with 7, while output 8 has -1.
            // CanBridge is 1 on the left member of each pair, -1 on the right member and 0 on
            // output 8. Output 0 is the only one with Preout false.
            device_config.DeviceIO.OutChannels[0].ChannelIndex = 0;
            device_config.DeviceIO.OutChannels[0].ChannelType = (byte)CHANNEL_TYPE.CH_FL_TW;
            device_config.DeviceIO.OutChannels[0].LoudspeakerType = 68;
            device_config.DeviceIO.OutChannels[0].Bridged = false;
            device_config.DeviceIO.OutChannels[0].CanBridge = 1;
            device_config.DeviceIO.OutChannels[0].Preout = false;
            device_config.DeviceIO.OutChannels[0].SubOnly = false;
            device_config.DeviceIO.OutChannels[0].External = 0;
            device_config.DeviceIO.OutChannels[0].Enabled = true;
            device_config.DeviceIO.OutChannels[0].LeftRightChannelIndex = 1;
            // The band links chain each side from top to bottom. On the left, output 0 has no
            // higher band and lower band 2; output 2 has higher 0 and lower 4; output 4 has higher
            // 2 and no lower. The right side chains 1, 3 and 5 the same way. The filter loop below
            // reads these hand-set values before the final loop recomputes them.
            device_config.DeviceIO.OutChannels[0].LowerBandChannelIndex = 2;
            device_config.DeviceIO.OutChannels[0].HigherBandChannelIndex = -1;

            device_config.DeviceIO.OutChannels[1].ChannelIndex = 1;
            device_config.DeviceIO.OutChannels[1].ChannelType = (byte)CHANNEL_TYPE.CH_FR_TW;
            device_config.DeviceIO.OutChannels[1].LoudspeakerType = 68;
            device_config.DeviceIO.OutChannels[1].Bridged = false;
            device_config.DeviceIO.OutChannels[1].CanBridge = -1;
            device_config.DeviceIO.OutChannels[1].Preout = true;
            device_config.DeviceIO.OutChannels[1].SubOnly = false;
            device_config.DeviceIO.OutChannels[1].External = 0;
            device_config.DeviceIO.OutChannels[1].Enabled = true;
            device_config.DeviceIO.OutChannels[1].LeftRightChannelIndex = 0;
            device_config.DeviceIO.OutChannels[1].LowerBandChannelIndex = 3;
            device_config.DeviceIO.OutChannels[1].HigherBandChannelIndex = -1;

            device_config.DeviceIO.OutChannels[2].ChannelIndex = 2;
            device_config.DeviceIO.OutChannels[2].ChannelType = (byte)CHANNEL_TYPE.CH_FL_MD;
            device_config.DeviceIO.OutChannels[2].LoudspeakerType = 66;
            device_config.DeviceIO.OutChannels[2].Bridged = false;
            device_config.DeviceIO.OutChannels[2].CanBridge = 1;
            device_config.DeviceIO.OutChannels[2].Preout = true;
            device_config.DeviceIO.OutChannels[2].SubOnly = false;
            device_config.DeviceIO.OutChannels[2].External = 0;
            device_config.DeviceIO.OutChannels[2].Enabled = true;
            device_config.DeviceIO.OutChannels[2].LeftRightChannelIndex = 3;
            device_config.DeviceIO.OutChannels[2].LowerBandChannelIndex = 4;
            device_config.DeviceIO.OutChannels[2].HigherBandChannelIndex = 0;

            device_config.DeviceIO.OutChannels[3].ChannelIndex = 3;
            device_config.DeviceIO.OutChannels[3].ChannelType = (byte)CHANNEL_TYPE.CH_FR_MD;
            device_config.DeviceIO.OutChannels[3].LoudspeakerType = 66;
            device_config.DeviceIO.OutChannels[3].Bridged = false;
            device_config.DeviceIO.OutChannels[3].CanBridge = -1;
            device_config.DeviceIO.OutChannels[3].Preout = true;
            device_config.DeviceIO.OutChannels[3].SubOnly = false;
            device_config.DeviceIO.OutChannels[3].External = 0;
            device_config.DeviceIO.OutChannels[3].Enabled = true;
            device_config.DeviceIO.OutChannels[3].LeftRightChannelIndex = 2;
            device_config.DeviceIO.OutChannels[3].LowerBandChannelIndex = 5;
            device_config.DeviceIO.OutChannels[3].HigherBandChannelIndex = 1;

            device_config.DeviceIO.OutChannels[4].ChannelIndex = 4;
            device_config.DeviceIO.OutChannels[4].ChannelType = (byte)CHANNEL_TYPE.CH_FL_WF;
            device_config.DeviceIO.OutChannels[4].LoudspeakerType = 65;
            device_config.DeviceIO.OutChannels[4].Bridged = false;
            device_config.DeviceIO.OutChannels[4].CanBridge = 1;
            device_config.DeviceIO.OutChannels[4].Preout = true;
            device_config.DeviceIO.OutChannels[4].SubOnly = false;
            device_config.DeviceIO.OutChannels[4].External = 0;
            device_config.DeviceIO.OutChannels[4].Enabled = true;
            device_config.DeviceIO.OutChannels[4].LeftRightChannelIndex = 5;
            device_config.DeviceIO.OutChannels[4].LowerBandChannelIndex = -1;
            device_config.DeviceIO.OutChannels[4].HigherBandChannelIndex = 2;

            device_config.DeviceIO.OutChannels[5].ChannelIndex = 5;
            device_config.DeviceIO.OutChannels[5].ChannelType = (byte)CHANNEL_TYPE.CH_FR_WF;
            device_config.DeviceIO.OutChannels[5].LoudspeakerType = 65;
            device_config.DeviceIO.OutChannels[5].Bridged = false;
            device_config.DeviceIO.OutChannels[5].CanBridge = -1;
            device_config.DeviceIO.OutChannels[5].Preout = true;
            device_config.DeviceIO.OutChannels[5].SubOnly = false;
            device_config.DeviceIO.OutChannels[5].External = 0;
            device_config.DeviceIO.OutChannels[5].Enabled = true;
            device_config.DeviceIO.OutChannels[5].LeftRightChannelIndex = 4;
            device_config.DeviceIO.OutChannels[5].LowerBandChannelIndex = -1;
            device_config.DeviceIO.OutChannels[5].HigherBandChannelIndex = 3;

            device_config.DeviceIO.OutChannels[6].ChannelIndex = 6;
            device_config.DeviceIO.OutChannels[6].ChannelType = (byte)CHANNEL_TYPE.CH_RL;
            device_config.DeviceIO.OutChannels[6].LoudspeakerType = 21;
            device_config.DeviceIO.OutChannels[6].Bridged = false;
            device_config.DeviceIO.OutChannels[6].CanBridge = 1;
            device_config.DeviceIO.OutChannels[6].Preout = true;
            device_config.DeviceIO.OutChannels[6].SubOnly = false;
            device_config.DeviceIO.OutChannels[6].External = 0;
            device_config.DeviceIO.OutChannels[6].Enabled = true;
            device_config.DeviceIO.OutChannels[6].LeftRightChannelIndex = 7;
            device_config.DeviceIO.OutChannels[6].LowerBandChannelIndex = -1;
            device_config.DeviceIO.OutChannels[6].HigherBandChannelIndex = -1;

            device_config.DeviceIO.OutChannels[7].ChannelIndex = 7;
            device_config.DeviceIO.OutChannels[7].ChannelType = (byte)CHANNEL_TYPE.CH_RR;
            device_config.DeviceIO.OutChannels[7].LoudspeakerType = 21;
            device_config.DeviceIO.OutChannels[7].Bridged = false;
            device_config.DeviceIO.OutChannels[7].CanBridge = -1;
            device_config.DeviceIO.OutChannels[7].Preout = true;
            device_config.DeviceIO.OutChannels[7].SubOnly = false;
            device_config.DeviceIO.OutChannels[7].External = 0;
            device_config.DeviceIO.OutChannels[7].Enabled = true;
            device_config.DeviceIO.OutChannels[7].LeftRightChannelIndex = 6;
            device_config.DeviceIO.OutChannels[7].LowerBandChannelIndex = -1;
            device_config.DeviceIO.OutChannels[7].HigherBandChannelIndex = -1;

            device_config.DeviceIO.OutChannels[8].ChannelIndex = 8;
            device_config.DeviceIO.OutChannels[8].ChannelType = (byte)CHANNEL_TYPE.CH_SB;
            device_config.DeviceIO.OutChannels[8].LoudspeakerType = 8;
            device_config.DeviceIO.OutChannels[8].Bridged = false;
            device_config.DeviceIO.OutChannels[8].CanBridge = 0;
            device_config.DeviceIO.OutChannels[8].Preout = true;
            device_config.DeviceIO.OutChannels[8].SubOnly = false;
            device_config.DeviceIO.OutChannels[8].External = 0;
            device_config.DeviceIO.OutChannels[8].Enabled = true;
            device_config.DeviceIO.OutChannels[8].LeftRightChannelIndex = -1;
            device_config.DeviceIO.OutChannels[8].LowerBandChannelIndex = -1;
            device_config.DeviceIO.OutChannels[8].HigherBandChannelIndex = -1;

            // Preset A, the master source and standard mode are the offline defaults. WorkingMode
            // has to be set before the EQ loop, because that loop tests it.
            device_config.Preset = (byte)PRESETS.PRESET_A;
            device_config.Source = (byte)SOURCES.SOURCE_MASTER;
            device_config.WorkingMode = (byte)WORKINGMODES.MODE_STANDARD;

            // This sets EQLinkLR in all four presets of each of the nine outputs. An output whose
            // channel type has no MASK_LR bit gets -1; otherwise it gets 1 in standard mode and 0
            // in any other mode. Since WorkingMode was just set to MODE_STANDARD, every output
            // whose type carries the bit gets 1 here.
            for (int l_n_channel_index = 0; l_n_channel_index < 9; ++l_n_channel_index)
            {
                if ((device_config.DeviceIO.OutChannels[l_n_channel_index].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) == 0)
                {
                    device_config.ChannelEq[0, l_n_channel_index].EQLinkLR = -1;
                    device_config.ChannelEq[1, l_n_channel_index].EQLinkLR = -1;
                    device_config.ChannelEq[2, l_n_channel_index].EQLinkLR = -1;
                    device_config.ChannelEq[3, l_n_channel_index].EQLinkLR = -1;
                }
                else if (device_config.WorkingMode == (byte)WORKINGMODES.MODE_STANDARD)
                {
                    device_config.ChannelEq[0, l_n_channel_index].EQLinkLR = 1;
                    device_config.ChannelEq[1, l_n_channel_index].EQLinkLR = 1;
                    device_config.ChannelEq[2, l_n_channel_index].EQLinkLR = 1;
                    device_config.ChannelEq[3, l_n_channel_index].EQLinkLR = 1;
                }
                else
                {
                    device_config.ChannelEq[0, l_n_channel_index].EQLinkLR = 0;
                    device_config.ChannelEq[1, l_n_channel_index].EQLinkLR = 0;
                    device_config.ChannelEq[2, l_n_channel_index].EQLinkLR = 0;
                    device_config.ChannelEq[3, l_n_channel_index].EQLinkLR = 0;
                }
            }


            // get default filter settings
            for (int i = 0; i < 9; ++i)
            {
                // One ReferenceFilterSettings per output supplies defaults that are copied
                // unchanged into all four presets of ChannelXo, so every preset starts identical
                // for that output.
                ReferenceFilterSettings m_settings;


                // sub_type stays 0 unless the output is one of the four types listed below and nothing
                // sits above it, or the output above it is one of the four types in the inner
                // test. In either case 1 is passed to ReferenceFilterSettings.
                int sub_type = 0;

                if (device_config.DeviceIO.OutChannels[i].ChannelType == (byte)CHANNEL_TYPE.CH_FL_WF ||
                    device_config.DeviceIO.OutChannels[i].ChannelType == (byte)CHANNEL_TYPE.CH_FR_WF ||
                    device_config.DeviceIO.OutChannels[i].ChannelType == (byte)CHANNEL_TYPE.CH_RL_WF ||
                    device_config.DeviceIO.OutChannels[i].ChannelType == (byte)CHANNEL_TYPE.CH_RR_WF)
                {
                    // Trace for the default table: output 4 (CH_FL_WF) has HigherBandChannelIndex
                    // 2, whose type is CH_FL_MD, which is not one of the four tweeter types, so
                    // its sub_type stays 0. Output 5 (CH_FR_WF) points at output 3 (CH_FR_MD) and
                    // also gets 0.
                    int higher_index = device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex;
                    // not connected, high pass filter can be suggested
                    if (higher_index == -1)
                    {
                        sub_type = 1;
                    }
                    else
                    {
                        if (device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)CHANNEL_TYPE.CH_FL_TW ||
                            device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)CHANNEL_TYPE.CH_FR_TW ||
                            device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)CHANNEL_TYPE.CH_RL_TW ||
                            device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)CHANNEL_TYPE.CH_RR_TW)
                        {
                            sub_type = 1;
                        }
                    }
                }

                // sub_type, the channel type, the loudspeaker code and true choose the reference
                // defaults. The returned LpFc and HpFc are stored as LpFr and HpFr, which
                // OnChannelSelection and RefreshSelectionGraphics later use as indexes into
                // FilterSettings.filter_frequencies.
                m_settings = new ReferenceFilterSettings(sub_type,
                                                        device_config.DeviceIO.OutChannels[i].ChannelType,
                                                        device_config.DeviceIO.OutChannels[i].LoudspeakerType,
                                                        true);
                device_config.ChannelXo[0, i].FilterType = m_settings.FilterType;
                device_config.ChannelXo[0, i].FilterModel = m_settings.FilterModel;
                device_config.ChannelXo[0, i].LpFr = m_settings.LpFc;
                device_config.ChannelXo[0, i].LpSl = m_settings.LpSl;
                device_config.ChannelXo[0, i].HpFr = m_settings.HpFc;
                device_config.ChannelXo[0, i].HpSl = m_settings.HpSl;
                device_config.ChannelXo[0, i].InvertPhase = false;

                // The crossover link uses the same MASK_LR test as the EQ link but has no
                // working-mode branch: any type with the bit gets 1, otherwise -1. The identical
                // test is repeated below for presets 1, 2 and 3.
                if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) != 0)
                {
                    device_config.ChannelXo[0, i].XOLinkLR = 1;
                }
                else
                {
                    device_config.ChannelXo[0, i].XOLinkLR = -1;
                }

                device_config.ChannelXo[1, i].FilterType = m_settings.FilterType;
                device_config.ChannelXo[1, i].FilterModel = m_settings.FilterModel;
                device_config.ChannelXo[1, i].LpFr = m_settings.LpFc;
                device_config.ChannelXo[1, i].LpSl = m_settings.LpSl;
                device_config.ChannelXo[1, i].HpFr = m_settings.HpFc;
                device_config.ChannelXo[1, i].HpSl = m_settings.HpSl;
                device_config.ChannelXo[1, i].InvertPhase = false;

                if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) != 0)
                {
                    device_config.ChannelXo[1, i].XOLinkLR = 1;
                }
                else
                {
                    device_config.ChannelXo[1, i].XOLinkLR = -1;
                }

                device_config.ChannelXo[2, i].FilterType = m_settings.FilterType;
                device_config.ChannelXo[2, i].FilterModel = m_settings.FilterModel;
                device_config.ChannelXo[2, i].LpFr = m_settings.LpFc;
                device_config.ChannelXo[2, i].LpSl = m_settings.LpSl;
                device_config.ChannelXo[2, i].HpFr = m_settings.HpFc;
                device_config.ChannelXo[2, i].HpSl = m_settings.HpSl;
                device_config.ChannelXo[2, i].InvertPhase = false;

                if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) != 0)
                {
                    device_config.ChannelXo[2, i].XOLinkLR = 1;
                }
                else
                {
                    device_config.ChannelXo[2, i].XOLinkLR = -1;
                }

                device_config.ChannelXo[3, i].FilterType = m_settings.FilterType;
                device_config.ChannelXo[3, i].FilterModel = m_settings.FilterModel;
                device_config.ChannelXo[3, i].LpFr = m_settings.LpFc;
                device_config.ChannelXo[3, i].LpSl = m_settings.LpSl;
                device_config.ChannelXo[3, i].HpFr = m_settings.HpFc;
                device_config.ChannelXo[3, i].HpSl = m_settings.HpSl;
                device_config.ChannelXo[3, i].InvertPhase = false;

                if ((device_config.DeviceIO.OutChannels[i].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) != 0)
                {
                    device_config.ChannelXo[3, i].XOLinkLR = 1;
                }
                else
                {
                    device_config.ChannelXo[3, i].XOLinkLR = -1;
                }

                float[] l_lp_parameters;
                float[] l_hp_parameters;

                // The coefficients are computed once per output from the reference settings, with
                // false as the seventh argument. They come back as two float arrays, and indexes 0
                // to 5 of each are stored below.
                ReferenceFilterSettings.CalculateParameters(m_settings.FilterType, m_settings.FilterModel,
                                                            m_settings.LpFc, m_settings.LpSl,
                                                            m_settings.HpFc, m_settings.HpSl,
                                                            false,
                                                            out l_lp_parameters, out l_hp_parameters);

                // Each coefficient is stored as a uint through Utils.Float2UInt_32. Indexes 0, 1,
                // 3 and 4 use the arguments (1, 31), and indexes 2 and 5 use (0, 32); the pattern
                // is the same for lowpass and highpass. Preset 0's arrays are filled first because
                // the other presets are copied from them.
                device_config.ChannelXo[0, i].LpParams[0] = Utils.Float2UInt_32(1, 31, l_lp_parameters[0]);
                device_config.ChannelXo[0, i].LpParams[1] = Utils.Float2UInt_32(1, 31, l_lp_parameters[1]);
                device_config.ChannelXo[0, i].LpParams[2] = Utils.Float2UInt_32(0, 32, l_lp_parameters[2]);
                device_config.ChannelXo[0, i].LpParams[3] = Utils.Float2UInt_32(1, 31, l_lp_parameters[3]);
                device_config.ChannelXo[0, i].LpParams[4] = Utils.Float2UInt_32(1, 31, l_lp_parameters[4]);
                device_config.ChannelXo[0, i].LpParams[5] = Utils.Float2UInt_32(0, 32, l_lp_parameters[5]);

                device_config.ChannelXo[0, i].HpParams[0] = Utils.Float2UInt_32(1, 31, l_hp_parameters[0]);
                device_config.ChannelXo[0, i].HpParams[1] = Utils.Float2UInt_32(1, 31, l_hp_parameters[1]);
                device_config.ChannelXo[0, i].HpParams[2] = Utils.Float2UInt_32(0, 32, l_hp_parameters[2]);
                device_config.ChannelXo[0, i].HpParams[3] = Utils.Float2UInt_32(1, 31, l_hp_parameters[3]);
                device_config.ChannelXo[0, i].HpParams[4] = Utils.Float2UInt_32(1, 31, l_hp_parameters[4]);
                device_config.ChannelXo[0, i].HpParams[5] = Utils.Float2UInt_32(0, 32, l_hp_parameters[5]);

                // Clone gives presets 1 to 3 their own uint arrays. Assigning the same reference
                // instead would make a later change to one preset's coefficients show up in all
                // four presets.
                device_config.ChannelXo[1, i].LpParams = (uint[])device_config.ChannelXo[0, i].LpParams.Clone();
                device_config.ChannelXo[1, i].HpParams = (uint[])device_config.ChannelXo[0, i].HpParams.Clone();

                device_config.ChannelXo[2, i].LpParams = (uint[])device_config.ChannelXo[0, i].LpParams.Clone();
                device_config.ChannelXo[2, i].HpParams = (uint[])device_config.ChannelXo[0, i].HpParams.Clone();

                device_config.ChannelXo[3, i].LpParams = (uint[])device_config.ChannelXo[0, i].LpParams.Clone();
                device_config.ChannelXo[3, i].HpParams = (uint[])device_config.ChannelXo[0, i].HpParams.Clone();
            }

            // This second pass replaces the hand-set pair and band links with values that
            // DeviceConfiguration derives from the channel layout. It has to run after the filter
            // loop, which still needed the hand-set HigherBandChannelIndex values.
            for (int i = 0; i < 9; ++i)
            {
                device_config.DeviceIO.OutChannels[i].LeftRightChannelIndex = device_config.Get_LR_ChannelIndex(i);
                int[] front_channels = device_config.Get_Front_ChannelsIndexes(i);

                // The returned group is treated as ordered from the lowest band to the highest.
                // With three entries {a, b, c}: a gets no lower band and higher b; b gets lower a
                // and higher c; c gets lower b and no higher band. For example, {4, 2, 0} would
                // give output 2 lower 4 and higher 0, the same as the hand-set table. If i is not
                // among the entries, no branch matches and its current links stay.
                if (front_channels.Length == 3)
                {
                    if (front_channels[0] == i)
                    {
                        device_config.DeviceIO.OutChannels[i].LowerBandChannelIndex = -1;
                        device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex = front_channels[1];
                    }
                    else if (front_channels[1] == i)
                    {
                        device_config.DeviceIO.OutChannels[i].LowerBandChannelIndex = front_channels[0];
                        device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex = front_channels[2];
                    }
                    else if (front_channels[2] == i)
                    {
                        device_config.DeviceIO.OutChannels[i].LowerBandChannelIndex = front_channels[1];
                        device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex = -1;
                    }
                }
                else if (front_channels.Length == 2)
                {
                    // Two entries form a low/high pair: the first gets only a higher link and the
                    // second only a lower link.
                    if (front_channels[0] == i)
                    {
                        device_config.DeviceIO.OutChannels[i].LowerBandChannelIndex = -1;
                        device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex = front_channels[1];
                    }
                    else if (front_channels[1] == i)
                    {
                        device_config.DeviceIO.OutChannels[i].LowerBandChannelIndex = front_channels[0];
                        device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex = -1;
                    }
                }
                else
                {
                    // Any other length, such as a single entry or an empty array, clears both band
                    // links.
                    device_config.DeviceIO.OutChannels[i].LowerBandChannelIndex = -1;
                    device_config.DeviceIO.OutChannels[i].HigherBandChannelIndex = -1;
                }
            }

        }


        /// <summary>
        /// This passes a channel choice to whichever selector controls did not raise it, reloads
        /// every panel from device_config, and then redraws the chosen channel's filter on its own.
        /// selection_source 0 updates both selectors, 1 (the channel list) updates only the car
        /// view, and 2 (the car view) updates only the list. Any other value updates neither
        /// selector but still reloads the panels.
        /// </summary>
        private void OnChannelSelection(int channel, int selection_source)
        {
            switch (selection_source)
            {
                // source is device
                case 0:
                    CarConfigItem.SelectChannel(channel, false, false);
                    ChannelsListItem.SelectChannel(channel, false, false);
                    break;

                // source is list of channels
                case 1:
                    CarConfigItem.SelectChannel(channel, false, false);
                    break;

                // source is car config
                case 2:
                    ChannelsListItem.SelectChannel(channel, false, false);
                    break;
            }

            // The byte cast keeps only the low eight bits of channel. The channel is stored before
            // the loaders run, so device_config already carries it when it is passed to each
            // panel.
            device_config.Channel = (byte)channel;
            FilterSettingsItem.LoadXOSettings(device_config);
            FilterSettingsItem.LoadDLSettings(device_config);
            DraggingEqualizerItem.LoadSettings(device_config);
            LevelsItem.LoadLevelsSettings(device_config);
            ChannelsListItem.LoadSettings(device_config);

            FilterParams m_params = new FilterParams();
            // The channel number is used directly as ChannelXo's output index, paired with the
            // current preset. No GetPhysicalIndex mapping is applied here, unlike in
            // RefreshSelectionGraphics.
            m_params.FilterType = device_config.ChannelXo[device_config.Preset, device_config.Channel].FilterType;
            m_params.FilterModel = device_config.ChannelXo[device_config.Preset, device_config.Channel].FilterModel;
            // A negative LpFr means there is no lowpass frequency index. LPFc then keeps
            // FilterParams' initial value instead of being looked up; for example, LpFr 12 would
            // read filter_frequencies[12], while -1 skips the lookup.
            if (device_config.ChannelXo[device_config.Preset, device_config.Channel].LpFr >= 0)
            {
                m_params.LPFc = FilterSettings.filter_frequencies[device_config.ChannelXo[device_config.Preset, device_config.Channel].LpFr];
            }
            // The slope is stored zero-based and the graph takes a value one higher, so LpSl 1
            // gives LPOrd 2. The same rule applies to HpSl and HPOrd below.
            m_params.LPOrd = device_config.ChannelXo[device_config.Preset, device_config.Channel].LpSl + 1;
            if (device_config.ChannelXo[device_config.Preset, device_config.Channel].HpFr >= 0)
            {
                m_params.HPFc = FilterSettings.filter_frequencies[device_config.ChannelXo[device_config.Preset, device_config.Channel].HpFr];
            }
            m_params.HPOrd = device_config.ChannelXo[device_config.Preset, device_config.Channel].HpSl + 1;
            m_params.InvertPhase = device_config.ChannelXo[device_config.Preset, device_config.Channel].InvertPhase;
            // The six nulls leave every comparison slot empty, so only this channel's curve and
            // none of the marked channels' curves or EQ pinpoints are passed for drawing.
            DraggingEqualizerItem.SetFilterGraphics(m_params,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null);
        }

        /// <summary>
        /// Handling when ChannelSelection is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CarConfigItem_SelectionChanged(object sender, ObjEventArgs e)
        {
            // e.value must be a boxed int; otherwise the cast throws InvalidCastException before
            // any selection changes.
            int channel = (int)e.value;
            // The list's selection is set here. OnChannelSelection with source 2 then also calls
            // ChannelsListItem.SelectChannel, while the car view that raised the event is not
            // reselected.
            ChannelsListItem.SetChannelSelection(channel, false);
            OnChannelSelection(channel, 2);
        }

        /// <summary>
        /// Redraws the selected channel's filter together with up to three other channels marked
        /// with selection value 2. The list rows are mapped to outputs through GetPhysicalIndex.
        /// </summary>
        public void RefreshSelectionGraphics()
        {
            // The list's selected row is mapped through GetPhysicalIndex further down, in the same
            // way as the marked rows.
            int selected_channel = ChannelsListItem.GetSelectedChannel();

            FilterParams[] selected_filters = new FilterParams[3];
            object[] selected_eqs = new object[3];
            int selected_index = 0;

            // Rows are scanned in order, so the first rows marked 2 fill slots 0, 1 and 2. Unused
            // slots stay null and reach SetFilterGraphics as null filters and null Pinpoint
            // arrays.
            for (int row = 0; row < ChannelsListItem.ChannelSelection.Length; ++row)
            {
                if (ChannelsListItem.ChannelSelection[row] == 2)
                {
                    // The list row number is converted to an output index before ChannelXo and
                    // ChannelEq are indexed with the current preset.
                    int i = device_config.DeviceIO.GetPhysicalIndex(row);
                    selected_filters[selected_index] = new FilterParams();
                    selected_filters[selected_index].FilterType = device_config.ChannelXo[device_config.Preset, i].FilterType;
                    selected_filters[selected_index].FilterModel = device_config.ChannelXo[device_config.Preset, i].FilterModel;
                    if (device_config.ChannelXo[device_config.Preset, i].LpFr >= 0)
                    {
                        // The guard works as in OnChannelSelection: a negative frequency index
                        // leaves LPFc or HPFc unset, and each slope is raised by one to give the
                        // order.
                        selected_filters[selected_index].LPFc = FilterSettings.filter_frequencies[device_config.ChannelXo[device_config.Preset, i].LpFr];
                    }
                    selected_filters[selected_index].LPOrd = device_config.ChannelXo[device_config.Preset, i].LpSl + 1;
                    if (device_config.ChannelXo[device_config.Preset, i].HpFr >= 0)
                    {
                        selected_filters[selected_index].HPFc = FilterSettings.filter_frequencies[device_config.ChannelXo[device_config.Preset, i].HpFr];
                    }
                    selected_filters[selected_index].HPOrd = device_config.ChannelXo[device_config.Preset, i].HpSl + 1;
                    selected_filters[selected_index].InvertPhase = device_config.ChannelXo[device_config.Preset, i].InvertPhase;
                    // The pinpoints are held as object and cast back to Pinpoint[] in the call
                    // below. A slot that was never filled casts to null.
                    selected_eqs[selected_index] = device_config.ChannelEq[device_config.Preset, i].Pinpoints;
                    selected_index++;
                }
            }

            // The selected channel is drawn as the main curve and is built separately from the
            // marked slots, so it is drawn even when it is not marked 2 itself.
            int physical_selected_channel = device_config.DeviceIO.GetPhysicalIndex(selected_channel);

            FilterParams m_params = new FilterParams();
            m_params.FilterType = device_config.ChannelXo[device_config.Preset, physical_selected_channel].FilterType;
            m_params.FilterModel = device_config.ChannelXo[device_config.Preset, physical_selected_channel].FilterModel;
            if (device_config.ChannelXo[device_config.Preset, physical_selected_channel].LpFr >= 0)
            {
                m_params.LPFc = FilterSettings.filter_frequencies[device_config.ChannelXo[device_config.Preset, physical_selected_channel].LpFr];
            }
            m_params.LPOrd = device_config.ChannelXo[device_config.Preset, physical_selected_channel].LpSl + 1;
            if (device_config.ChannelXo[device_config.Preset, physical_selected_channel].HpFr >= 0)
            {
                m_params.HPFc = FilterSettings.filter_frequencies[device_config.ChannelXo[device_config.Preset, physical_selected_channel].HpFr];
            }
            m_params.HPOrd = device_config.ChannelXo[device_config.Preset, physical_selected_channel].HpSl + 1;
            m_params.InvertPhase = device_config.ChannelXo[device_config.Preset, physical_selected_channel].InvertPhase;

            // The main filter goes first, followed by the three marked filters and then their
            // three EQ pinpoint arrays, in matching slot order.
            DraggingEqualizerItem.SetFilterGraphics(m_params,
                                                    selected_filters[0],
                                                    selected_filters[1],
                                                    selected_filters[2],
                                                    (DeviceConfigurationCtrl.Pinpoint[])selected_eqs[0],
                                                    (DeviceConfigurationCtrl.Pinpoint[])selected_eqs[1],
                                                    (DeviceConfigurationCtrl.Pinpoint[])selected_eqs[2]);

        }

        #endregion
    }
}
