    /*
     * Implements the memory menu: copying one preset slot to another, resetting the current preset
     * to reference filter settings, and loading a chosen slot of a .bns file into a slot of the
     * current configuration. Each operation changes device_config, writes the whole configuration
     * with DeviceWrite, waits one second, and then reselects the preset and refreshes the GUI.
     * Menu items name the source and target slots with a two-digit Tag whose digits are 1-based.
     * Those digits are turned here into 0-based indexes.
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

    using System.Windows.Forms;
    using System.IO;

    using System.Runtime.Serialization.Formatters.Binary;

    using System.Reflection;

    using System.Windows.Controls;
namespace welnoRix
{
    public partial class MainWindow : Window
    {
        private void MemoriesMenu_CopyMemoryItem_Click(object sender, RoutedEventArgs e)
        {
            // Both stay 255 if the tag matches no case below.
            byte from = 255;
            byte to = 255;

            // The WaitCursor object stays alive through the copy, the pause and the GUI refresh,
            // and is disposed when the block ends.
            using (new WaitCursor())
            {
                // The tag is read from e.Source and names the source slot, then the target slot.
                // For example, "23" gives from 1 and to 2. Same-slot tags such as "11" have no
                // case here.
                switch (((System.Windows.Controls.MenuItem)e.Source).Tag.ToString())
                {
                    case "12":
                        from = 0;
                        to = 1;
                        break;
                    case "13":
                        from = 0;
                        to = 2;
                        break;
                    case "14":
                        from = 0;
                        to = 3;
                        break;
                    case "21":
                        from = 1;
                        to = 0;
                        break;
                    case "23":
                        from = 1;
                        to = 2;
                        break;
                    case "24":
                        from = 1;
                        to = 3;
                        break;
                    case "31":
                        from = 2;
                        to = 0;
                        break;
                    case "32":
                        from = 2;
                        to = 1;
                        break;
                    case "34":
                        from = 2;
                        to = 3;
                        break;
                    case "41":
                        from = 3;
                        to = 0;
                        break;
                    case "42":
                        from = 3;
                        to = 1;
                        break;
                    case "43":
                        from = 3;
                        to = 2;
                        break;
                }

                // The copy is made in memory first; DeviceWrite then sends the entire
                // configuration, not only the target slot.
                device_config.CopyMemory(from, to);
                this.DeviceWrite();

                // The one-second pause blocks the UI thread before the preset is reselected on the
                // device.
                System.Threading.Thread.Sleep(1000);
                Message.MsgPreset(device_config.Preset);
                Update_GUI(langpack);
            }
            
        }

        private void MemoriesMenu_ResetCurrentMemoryItem_Click(object sender, RoutedEventArgs e)
        {
            // For each of the 9 output channels, six reference filter values and six low-pass and
            // six high-pass coefficients are built here and handed to ResetCurrentPreset together.
            var reference_settings = new int[9, 6];
            var lp = new float[9, 6];
            var hp = new float[9, 6];
            // Only result 1 from the warning dialog performs the reset; any other answer leaves
            // the preset as it is.
            WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "02"), (langpack.GetItem("08", "0209")), langpack.GetItem("99", "9904"), langpack.GetItem("99", "9905"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING, false);
            dlg.ShowDialog();
            if (dlg.MessageBoxResult == 1)
            {
                using (new WaitCursor())
                {

                    for (var channel_pos = 0; channel_pos < 9; channel_pos++)
                    {
                        // The second channel of a bridged pair (CanBridge -1) takes the values
                        // already built for the channel before it. This relies on the loop running
                        // in ascending order.
                        if (device_config.DeviceIO.OutChannels[channel_pos].Bridged && (device_config.DeviceIO.OutChannels[channel_pos].CanBridge == -1))
                        {
                            reference_settings[channel_pos, 0] = reference_settings[channel_pos - 1, 0];
                            reference_settings[channel_pos, 1] = reference_settings[channel_pos - 1, 1];
                            reference_settings[channel_pos, 2] = reference_settings[channel_pos - 1, 2];
                            reference_settings[channel_pos, 3] = reference_settings[channel_pos - 1, 3];
                            reference_settings[channel_pos, 4] = reference_settings[channel_pos - 1, 4];
                            reference_settings[channel_pos, 5] = reference_settings[channel_pos - 1, 5];

                            lp[channel_pos, 0] = lp[channel_pos - 1, 0];
                            lp[channel_pos, 1] = lp[channel_pos - 1, 1];
                            lp[channel_pos, 2] = lp[channel_pos - 1, 2];
                            lp[channel_pos, 3] = lp[channel_pos - 1, 3];
                            lp[channel_pos, 4] = lp[channel_pos - 1, 4];
                            lp[channel_pos, 5] = lp[channel_pos - 1, 5];

                            hp[channel_pos, 0] = hp[channel_pos - 1, 0];
                            hp[channel_pos, 1] = hp[channel_pos - 1, 1];
                            hp[channel_pos, 2] = hp[channel_pos - 1, 2];
                            hp[channel_pos, 3] = hp[channel_pos - 1, 3];
                            hp[channel_pos, 4] = hp[channel_pos - 1, 4];
                            hp[channel_pos, 5] = hp[channel_pos - 1, 5];
                        }
                        else
                        {
                            // sub_type 1 is chosen for rear, center, woofer and subwoofer outputs
                            // when they have no higher-band channel (index -1), or when that
                            // channel is an AUX or tweeter type; every other case uses 0.
                            int sub_type = 0;
                            if ((device_config.DeviceIO.OutChannels[channel_pos].ChannelType == (byte)DEVCH_INDEX.DEVCH_REAR) ||
                                (device_config.DeviceIO.OutChannels[channel_pos].ChannelType == (byte)DEVCH_INDEX.DEVCH_CENTER) ||
                                (device_config.DeviceIO.OutChannels[channel_pos].ChannelType == (byte)DEVCH_INDEX.DEVCH_WOOFER) ||
                                (device_config.DeviceIO.OutChannels[channel_pos].ChannelType == (byte)DEVCH_INDEX.DEVCH_SUBWOOFER))
                            {
                                var higher_index = device_config.DeviceIO.OutChannels[channel_pos].HigherBandChannelIndex;

                                if (higher_index == -1)
                                {
                                    sub_type = 1;
                                }
                                else if ((device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)DEVCH_INDEX.DEVCH_AUX) ||
                                         (device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_FR_TW) ||
                                         (device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_RL_TW) ||
                                         (device_config.DeviceIO.OutChannels[higher_index].ChannelType == (byte)Defines.CHANNEL_TYPE.CH_RR_TW))
                                {
                                    sub_type = 1;
                                }
                            }

                            // The reference values depend on sub_type, the output's channel type
                            // and its loudspeaker type.
                            ReferenceFilterSettings reference = new ReferenceFilterSettings(sub_type, device_config.DeviceIO.OutChannels[channel_pos].ChannelType, device_config.DeviceIO.OutChannels[channel_pos].LoudspeakerType, true);

                            // Columns 0 to 5 hold FilterType, FilterModel, LpFc, LpSl, HpFc and
                            // HpSl in that order.
                            reference_settings[channel_pos, 0] = reference.FilterType;
                            reference_settings[channel_pos, 1] = reference.FilterModel;
                            reference_settings[channel_pos, 2] = reference.LpFc;
                            reference_settings[channel_pos, 3] = reference.LpSl;
                            reference_settings[channel_pos, 4] = reference.HpFc;
                            reference_settings[channel_pos, 5] = reference.HpSl;

                            float[] lp_coeff;
                            float[] hp_coeff;

                            // The coefficients are computed from the same six reference values
                            // just stored, so each channel's settings and coefficients come from
                            // one source.
                            ReferenceFilterSettings.CalculateParameters(reference.FilterType, reference.FilterModel, reference.LpFc, reference.LpSl, reference.HpFc, reference.HpSl, false, out lp_coeff, out hp_coeff);

                            // lp_coeff and hp_coeff are read at indexes 0 to 5, so
                            // CalculateParameters has to return at least six values in each.
                            lp[channel_pos, 0] = lp_coeff[0];
                            lp[channel_pos, 1] = lp_coeff[1];
                            lp[channel_pos, 2] = lp_coeff[2];
                            lp[channel_pos, 3] = lp_coeff[3];
                            lp[channel_pos, 4] = lp_coeff[4];
                            lp[channel_pos, 5] = lp_coeff[5];

                            hp[channel_pos, 0] = hp_coeff[0];
                            hp[channel_pos, 1] = hp_coeff[1];
                            hp[channel_pos, 2] = hp_coeff[2];
                            hp[channel_pos, 3] = hp_coeff[3];
                            hp[channel_pos, 4] = hp_coeff[4];
                            hp[channel_pos, 5] = hp_coeff[5];
                        }
                    }

                    // ResetCurrentPreset receives the arrays for all 9 channels, and DeviceWrite
                    // then sends the full configuration.
                    device_config.ResetCurrentPreset(reference_settings, lp, hp);
                    this.DeviceWrite();

                    System.Threading.Thread.Sleep(1000);
                    Message.MsgPreset(device_config.Preset);
                    Update_GUI(langpack);
                }
            }
        }

        private void MemoriesMenu_LoadFileMemoryItem_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "welnoRix setup files (*.bns)|*.bns";
            openFileDialog.FilterIndex = 0;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetBusyStatus(true, langpack.GetItem("08", "1003"));

                Stream openfileStream = System.IO.File.Open(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Reading uses the same binder as the File menu load, and any read failure again
                // ends as a null configuration.
                binaryFormatter.Binder = new DeviceConfigurationBinder();

                DeviceConfiguration dc;
                bool exception = false;
                bool incompatible = false;
                byte from = 255;
                byte to = 255;
                try
                {
                    dc = (DeviceConfiguration)binaryFormatter.Deserialize(openfileStream);
                }
                catch
                {
                    dc = null;
                }
                // The stream is closed before the result is inspected, whether or not
                // deserialization succeeded.
                openfileStream.Close();

                if (dc != null)
                {
                    // The file is used only if VerifyDeviceConfigurationCompatibility accepts it
                    // against the current configuration; otherwise a separate warning is shown.
                    if (device_config.VerifyDeviceConfigurationCompatibility(dc) == true)
                    {
                        // Here the tag comes from sender and includes same-slot pairs. For
                        // example, "11" gives from 0 and to 0, and "42" gives from 3 and to 1.
                        switch (((System.Windows.Controls.MenuItem)sender).Tag.ToString())
                        {
                            case "11":
                                from = 0;
                                to = 0;
                                break;
                            case "12":
                                from = 0;
                                to = 1;
                                break;
                            case "13":
                                from = 0;
                                to = 2;
                                break;
                            case "14":
                                from = 0;
                                to = 3;
                                break;
                            case "21":
                                from = 1;
                                to = 0;
                                break;
                            case "22":
                                from = 1;
                                to = 1;
                                break;
                            case "23":
                                from = 1;
                                to = 2;
                                break;
                            case "24":
                                from = 1;
                                to = 3;
                                break;
                            case "31":
                                from = 2;
                                to = 0;
                                break;
                            case "32":
                                from = 2;
                                to = 1;
                                break;
                            case "33":
                                from = 2;
                                to = 2;
                                break;
                            case "34":
                                from = 2;
                                to = 3;
                                break;
                            case "41":
                                from = 3;
                                to = 0;
                                break;
                            case "42":
                                from = 3;
                                to = 1;
                                break;
                            case "43":
                                from = 3;
                                to = 2;
                                break;
                            case "44":
                                from = 3;
                                to = 3;
                                break;
                        }

                        // The whole configuration is written even though only one slot changed.
                        device_config.CopyMemoryFromFile(from, to, dc);
                        this.DeviceWrite();

                        System.Threading.Thread.Sleep(1000);

                        // The device preset and the GUI are refreshed only when the target slot is
                        // the selected preset; another target is written but not shown.
                        if (device_config.Preset == to)
                        {
                            Message.MsgPreset(to);
                            Update_GUI(langpack);
                        }
                    }
                    else
                    {
                        incompatible = true;
                    }
                }
                else
                {
                    exception = true;
                }

                // A read failure and an incompatible file get different messages. At most one is
                // shown, since exception is set only when dc is null and compatibility is checked
                // only when it is not.
                if (exception == true)
                {
                    WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0208"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING, false);
                    dlg.ShowDialog();
                }
                else if (incompatible == true)
                {
                    WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0215"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING, false);
                    dlg.ShowDialog();
                }

                // The busy state is cleared on every path once a file was chosen.
                SetBusyStatus(false, langpack.GetItem("08", "1001"));
            }
        }
    }
}
