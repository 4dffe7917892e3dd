using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using USBCommCtrl;
using DeviceConfigurationCtrl;
using LanguageCtrl;

namespace welnoRix
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shows text in the status bar and the wait cursor over the window while busy; the
        /// pending render runs at once, because the work that follows holds the UI thread.
        /// </summary>
        public void SetBusyStatus(bool busy, LabelItem text)
        {
            LanguageManager.SetElementStyle(MainStatusBar_BusyItem, text);
            Cursor = busy ? Cursors.Wait : null;
            Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
        }

        /// <summary>
        /// Closes the windows the main window owns, except message boxes made persistent and the
        /// firmware update's progress window (the unit re-enumerates while it runs). The USB
        /// status event calls it from its own thread: the closing then runs on the UI thread.
        /// </summary>
        public void CloseAllWindows()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(CloseAllWindows));
                return;
            }
            foreach (Window window in OwnedWindows)
            {
                WndMessageBox box = window as WndMessageBox;
                if (!(window is WndDeviceUpdate) && (box == null || !box.Persistent))
                {
                    window.Close();
                }
            }
        }

        /// <summary>
        /// The Device menu only with a unit; with a unit that is not in application mode only the
        /// firmware update and Help are usable.
        /// </summary>
        public void MenuEnableChecker(int status)
        {
            bool ready = (status == (int)DSW_TYPE.DSW_READY);
            bool usable = ready || (status == (int)DSW_TYPE.DSW_DISCONNECTED);

            MainMenu_DeviceItem.Visibility = (status == (int)DSW_TYPE.DSW_DISCONNECTED) ? Visibility.Collapsed : Visibility.Visible;
            MainMenu_FileItem.IsEnabled = usable;
            MainMenu_MemoriesItem.IsEnabled = usable;
            MainMenu_SettingsItem.IsEnabled = usable;
            DeviceMenu_SynchronizeItem.IsEnabled = ready;
            DeviceMenu_FinalizeItem.IsEnabled = ready;
            DeviceMenu_ResetFactoryDefaultItem.IsEnabled = ready;
        }

        /// <summary>
        /// Called before the window closes with a unit in application mode. When the setup differs
        /// from the one last read from the unit or finalized, the user is asked; non-zero means
        /// the user chose to stay.
        /// </summary>
        private int OnExit()
        {
            if (read_device_config != null && DeviceConfiguration.Equals(device_config, read_device_config))
            {
                return 0;
            }
            WndMessageBox box = new WndMessageBox(this, langpack.GetItem("08", "02"), langpack.GetItem("08", "0207"), langpack.GetItem("99", "9902"), langpack.GetItem("99", "9903"), WND_MESSAGE_TYPE.WND_MESSAGE_WARNING);
            box.ShowDialog();
            return (box.MessageBoxResult == 1) ? 0 : 1;
        }

        /// <summary>
        /// Loads config.xml (created with the defaults on first start) into xml_config and hands
        /// its web address to WebClient.
        /// </summary>
        private void ReadConfigFile(string directory, string fileName)
        {
            xml_config = XmlConfig.Read(directory, fileName);
            WebClient.Address = xml_config.web_address;
        }

        private void WriteLanguageValue(string configFile, string langCode)
        {
            xml_config.language = langCode;
            xml_config.Write(configFile);
        }

        private void WriteCheckForUpdatesOnStartupValue(string configFile, string yesNo)
        {
            xml_config.check_for_updates_on_startup = yesNo;
            xml_config.Write(configFile);
        }

        private void HelpMenu_HelpItem_Click(object sender, RoutedEventArgs e)
        {
            SetHelpMode(true);
        }

        /// <summary>
        /// Tutorials, Manual and Register product: the item's Tag is its caption key, and the help
        /// topic is group 01 and that key, zero-padded to 16 digits.
        /// </summary>
        private void HelpMenu_PageItem_Click(object sender, RoutedEventArgs e)
        {
            string topic = ("01" + ((FrameworkElement)sender).Tag).PadLeft(16, '0');
            if (WebClient.OpenHelp("YOUR_PRODUCT_ID", langpack.Code, topic) != 0)
            {
                new WndMessageBox(this, langpack.GetItem("08", "07"), langpack.GetItem("08", "0701"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR).ShowDialog();
            }
        }
    }
}
