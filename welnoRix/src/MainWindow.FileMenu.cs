    /*
     * Implements the File menu: loading and saving the whole device configuration as a
     * binary-serialized .bt9 file, asking for more setup files for the attached unit's serial
     * number, changing the interface language, and closing the window. Loading replaces
     * device_config outright and, when a device is attached, writes it to the hardware before the
     * GUI is refreshed. Saving writes the in-memory configuration as it stands. Longer operations
     * are bracketed by SetBusyStatus calls, so the busy state is set first and restored
     * afterwards.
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
    using System.Net;

    using System.Runtime.Serialization.Formatters.Binary;

    using System.Reflection;

    using System.Windows.Controls;
namespace welnoRix
{
    public partial class MainWindow : Window
    {
        private void FileMenu_LoadItem_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "welnoRix setup files (*.bt9)|*.bt9";
            openFileDialog.FilterIndex = 0;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetBusyStatus(true, langpack.GetItem("08", "1003"));

                Stream openfileStream = System.IO.File.Open(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // The binder is used only for reading; it maps the type names stored in the file
                // to types while the DeviceConfiguration is rebuilt.
                binaryFormatter.Binder = new DeviceConfigurationBinder();

                DeviceConfiguration dc;
                bool exception = false;
                try
                {
                    dc = (DeviceConfiguration)binaryFormatter.Deserialize(openfileStream);
                }
                catch
                {
                    dc = null;
                }
                openfileStream.Close();
                Version applicationVersion = Assembly.GetEntryAssembly().GetName().Version;

                if (dc != null)
                {
                    device_config = dc;
                    // The loaded settings are kept, but the software version is restamped with
                    // this application's major and minor numbers.
                    device_config.SoftwareVersion[0] = applicationVersion.Major;
                    device_config.SoftwareVersion[1] = applicationVersion.Minor;
                    // Without a device the loaded configuration only updates the GUI; with one,
                    // DeviceWrite pushes it and the source is resent.
                    if (usbdev.IsDeviceAttached == true)
                    {
                        this.DeviceWrite();
                        Message.MsgSource(device_config.Source);
                    }
                    MainStatusBar_LoadItem.Text = openFileDialog.FileName;
                    Update_GUI(langpack);
                }
                else
                {
                    exception = true;
                }

                if (exception == true)
                {
                    WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "02"), (langpack.GetItem("08", "0208")), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING, false);
                    dlg.ShowDialog();
                }

                // Reached after both success and failure, so the busy state is cleared on every
                // path once a file was chosen.
                SetBusyStatus(false, langpack.GetItem("08", "1001"));
            }
        }

        private void FileMenu_SaveItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "welnoRix setup files (*.bt9)|*.bt9";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetBusyStatus(true, langpack.GetItem("08", "1004"));

                // FileMode.Create overwrites an existing file of the same name.
                Stream savefileStream = System.IO.File.Open(saveFileDialog.FileName, FileMode.Create);
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                binaryFormatter.Serialize(savefileStream, device_config);
                savefileStream.Close();

                
                SetBusyStatus(false, langpack.GetItem("08", "1001"));
            }


        }

        private void FileMenu_MoreSetupFilesItem_Click(object sender, RoutedEventArgs e)
        {
            var code = "YOUR_PRODUCT_CODE";
            string serial;
            byte[] serialNumber;
            // The serial number comes back from the device as raw bytes and is decoded as UTF-8; a
            // null result becomes an empty serial rather than stopping the request.
            Message.MsgReadSerialNumber(out serialNumber);
            if (null != serialNumber)
            {
                serial = System.Text.Encoding.UTF8.GetString(serialNumber);
            }
            else
            {
                serial = string.Empty;
            }
            // A nonzero return from GetSetupFiles is treated as failure and shown as an error
            // dialog.
            if (0 != WebClient.GetSetupFiles(code, serial))
            {
                WndMessageBox dlg = new WndMessageBox(this, langpack.GetItem("08", "07"), (langpack.GetItem("08", "0701")), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR, false);
                dlg.ShowDialog();
            }
        }

        private void FileMenu_OptionsItem_Click(object sender, RoutedEventArgs e)
        {
            string config_filename = APPLICATION_DATA + CONFIG_DIRECTORY + CONFIG_FILENAME;

            WndOptions options = new WndOptions(device_config, langpack);
            options.Owner = this;
            if (options.ShowDialog() == true)
            {
                // The chosen language code is written to the configuration file first. The pack is
                // then loaded and pushed to the window and to each child control, before
                // Update_GUI redraws everything with it.
                WriteLanguageValue(config_filename, options.LangCode);

                langpack = LanguageManager.GetLanguagePack(options.LangCode);

                SetLanguage(langpack);   
                LevelsItem.SetLanguage(langpack);
                FilterSettingsItem.SetLanguage(langpack);
                DraggingEqualizerItem.SetLanguage(langpack);
                CarConfigItem.SetLanguage(langpack);
                ChannelsListItem.SetLanguage(langpack);
                Update_GUI(langpack);
            }
        }

        private void FileMenu_ExitItem_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
