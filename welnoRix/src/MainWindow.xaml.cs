using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Interop;
using LanguageCtrl;

using USBCommCtrl;
using DeviceConfigurationCtrl;
using CarConfigCtrl;
using ChannelsListCtrl;
using LevelsCtrl;
using FilterSettingsCtrl;
using DraggingEqualizerCtrl;
using BassBoostCtrl;

namespace welnoRix
{
	/// <summary>
	/// Main window class for the welnoRix control program.
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Public Members
		/// <summary>
		/// USB device handler. This is used to communicate with the microcontroller.
		/// </summary>
		public USBDevice usbdev = null;

		/// <summary>
		/// Device configuration.
		/// </summary>
		public DeviceConfiguration device_config = null;

		/// <summary>
		/// Device configuration (used only in synchronization) when the device is attached.
		/// </summary>
		public DeviceConfiguration read_device_config = null;

		/// <summary>
		/// Serial number of the device when the device is attached.
		/// </summary>
		public byte[] serial_number = null;

		/// <summary>
		/// Firmware version of the device when the device is attached.
		/// </summary>
		public byte[] firmware_version = null;

		/// <summary>
		/// Custom version (MST for welnoRix C20) of the device when the device is attached
		/// </summary>
		public byte[] mst_version = null;

		/// <summary>
		/// USB VID and PID of the device.
		/// </summary>
		public const String VID_AND_PID = "Vid_04d8&Pid_f0bd";
		/// <summary>
		/// Password for the manufacturer mode.
		/// </summary>
		public const String PASSWORD = "su";

		/// <summary>
		/// Used to synchronize bootloader operations.
		/// </summary>
		public AutoResetEvent[] BootloaderEvents = null;
		/// <summary>
		/// Used to synchronize program verify operations.
		/// </summary>
		public AutoResetEvent[] ProgramVerifyEvents = null;
		/// <summary>
		/// Used to synchronize write flash operations.
		/// </summary>
		public AutoResetEvent[] WriteFlashEvents = null;
		/// <summary>
		/// Used to synchronize device reset operations.
		/// </summary>
		public AutoResetEvent[] DeviceResetEvents = null;
		/// <summary>
		/// Used to synchronize synchronization operations.
		/// </summary>
		public AutoResetEvent[] SynchronizationEvents = null;

		/// <summary>
		/// Notification timeout, in ms.
		/// </summary>
		public const int NOTIFICATION_TIMEOUT_MS = 30000;

		#endregion Public Members

		#region Private Members

		#region Configuration Files
		private const String CONFIG_DIRECTORY = "\\Qualenia\\welnoRix";
		private const String CONFIG_FILENAME = "\\config.xml";
		private readonly String APPLICATION_DATA = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		private XmlConfig xml_config = null;
		private LanguagePack langpack = null;
		#endregion Configuration Files

		#region Timers
		/// <summary>
		/// Ping time
		/// </summary>
		public const int REFRESH_TIME = 200;

		private Timer timer;
		private TimerCallback tcb;
		private int ping_timer_counter;
		#endregion Timers

		private Defines.DEVICE_CONNECTION_STATUS device_connection_status = Defines.DEVICE_CONNECTION_STATUS.DEVICE_CONNECTION_STATUS_UNKNOWN;
		private volatile Boolean DeviceStatusChanged = false;

		#region Help Mode
		private const double ENTER_HELP_OPACITY = 0.3;
		private const double LEAVE_HELP_OPACITY = 0.1;
		private bool help_mode = false;
		#endregion Help Mode
		#endregion Private Members

		/// <summary>
		/// Reference version.
		/// </summary>
		public readonly int[] REFERENCE_VERSION = new int[4];

		/// <summary>
		/// Constructor.
		/// </summary>
		public MainWindow()
		{
			// Do NOT remove this. This calls the constructor that has been
			// defined by the Microsoft Visual Studio GUI editor.
			InitializeComponent();

			// Load user configuration file.
			String full_filename = APPLICATION_DATA + CONFIG_DIRECTORY;
			// xml_config must be loaded here, before the language lookup and SetLanguage, because
			// both read its fields.
			ReadConfigFile(full_filename, CONFIG_FILENAME);

			// Load the language packs from disk.
			LanguageManager.LoadLanguagePacks(APPLICATION_DATA + CONFIG_DIRECTORY + "\\lang\\");

			// Set the application language.
			langpack = LanguageManager.GetLanguagePack(xml_config.language);
			// device_config is still null at this point, so SetLanguage shows the standard-mode
			// text for the status bar mode.
			SetLanguage(langpack);

			// Set the language for the children controls.
			this.LevelsItem.SetLanguage(langpack);
			this.CarConfigItem.SetLanguage(langpack);
			this.ChannelsListItem.SetLanguage(langpack);
			this.FilterSettingsItem.SetLanguage(langpack);
			this.DraggingEqualizerItem.SetLanguage(langpack);

			// Every panel starts disabled; Update_GUI enables the equalizer, filter and levels
			// panels once configuration data has been loaded from the unit.
			this.ChannelsListItem.DisableControl();
			this.CarConfigItem.DisableControl();
			this.DraggingEqualizerItem.DisableControl();
			this.FilterSettingsItem.DisableControl();
			this.LevelsItem.DisableControl();
		}

		/// <summary>
		/// Set the application's language. This affects the Main menu,
		/// called from within the constructor, after selecting a
		/// language pack.
		/// </summary>
		/// <param name="lp"> language pack to set </param>
		public void SetLanguage(LanguagePack lp)
		{
			LanguageManager.SetElementStyle(MainMenu_FileItem, lp.GetItem("01", "01"));
			LanguageManager.SetElementStyle(FileMenu_LoadItem, lp.GetItem("01", "0101"));
			LanguageManager.SetElementStyle(FileMenu_SaveItem, lp.GetItem("01", "0102"));
			LanguageManager.SetElementStyle(FileMenu_MoreSetupFilesItem, lp.GetItem("01", "0103"));
			LanguageManager.SetElementStyle(FileMenu_OptionsItem, lp.GetItem("01", "0104"));
			LanguageManager.SetElementStyle(FileMenu_ExitItem, lp.GetItem("01", "0105"));

			LanguageManager.SetElementStyle(MainMenu_MemoriesItem, lp.GetItem("01", "02"));
			LanguageManager.SetElementStyle(MemoriesMenu_CopyMemoryItem, lp.GetItem("01", "0201"));
			LanguageManager.SetElementStyle(MemoriesMenu_ResetCurrentMemoryItem, lp.GetItem("01", "0202"));
			LanguageManager.SetElementStyle(MemoriesMenu_LoadFileMemoryItem, lp.GetItem("01", "0203"));

			LanguageManager.SetElementStyle(MainMenu_SettingsItem, lp.GetItem("01", "03"));
			LanguageManager.SetElementStyle(SettingsMenu_ConfigurationWizardItem, lp.GetItem("01", "0301"));
			LanguageManager.SetElementStyle(SettingsMenu_BassBoostItem, lp.GetItem("01", "0302"));
			LanguageManager.SetElementStyle(SettingsBassBoostMenu_DisabledItem, lp.GetItem("01", "030201"));
			LanguageManager.SetElementStyle(SettingsBassBoostMenu_EnabledItem, lp.GetItem("01", "030202"));
			LanguageManager.SetElementStyle(SettingsMenu_DeEqualizerItem, lp.GetItem("01", "0303"));
			LanguageManager.SetElementStyle(SettingsDeEqualizerMenu_DisabledItem, lp.GetItem("01", "030301"));
			LanguageManager.SetElementStyle(SettingsDeEqualizerMenu_EnabledItem, lp.GetItem("01", "030302"));
			LanguageManager.SetElementStyle(SettingsDeEqualizerMenu_ResetItem, lp.GetItem("01", "030303"));
			LanguageManager.SetElementStyle(SettingsMenu_ModeItem, lp.GetItem("01", "0304"));
			LanguageManager.SetElementStyle(SettingsModeMenu_StandardItem, lp.GetItem("01", "030401"));
			LanguageManager.SetElementStyle(SettingsModeMenu_ExpertItem, lp.GetItem("01", "030402"));
			LanguageManager.SetElementStyle(SettingsMenu_InputConfigurationItem, lp.GetItem("01", "0305"));
			LanguageManager.SetElementStyle(SettingsMenu_OptionsItem, lp.GetItem("01", "0306"));

			LanguageManager.SetElementStyle(MainMenu_DeviceItem, lp.GetItem("01", "04"));
			LanguageManager.SetElementStyle(DeviceMenu_SynchronizeItem, lp.GetItem("01", "0401"));
			LanguageManager.SetElementStyle(SynchronizeMenu_ReadItem, lp.GetItem("01", "040101"));
			LanguageManager.SetElementStyle(SynchronizeMenu_WriteItem, lp.GetItem("01", "040102"));
			LanguageManager.SetElementStyle(DeviceMenu_FinalizeItem, lp.GetItem("01", "0402"));
			LanguageManager.SetElementStyle(DeviceMenu_UpdateItem, lp.GetItem("01", "0403"));
			LanguageManager.SetElementStyle(DeviceMenu_ResetFactoryDefaultItem, lp.GetItem("01", "0404"));

			LanguageManager.SetElementStyle(MainMenu_HelpItem, lp.GetItem("01", "05"));
			LanguageManager.SetElementStyle(HelpMenu_HelpItem, lp.GetItem("01", "0501"));
			LanguageManager.SetElementStyle(HelpMenu_TutorialsItem, lp.GetItem("01", "0502"));
			LanguageManager.SetElementStyle(HelpMenu_ManualItem, lp.GetItem("01", "0503"));
			LanguageManager.SetElementStyle(HelpMenu_DiagnosticItem, lp.GetItem("01", "0504"));
			LanguageManager.SetElementStyle(HelpMenu_CheckForUpdatesItem, lp.GetItem("01", "0505"));
			LanguageManager.SetElementStyle(HelpMenu_CheckForUpdatesOnStartupItem, lp.GetItem("01", "0506"));
			if (xml_config.check_for_updates_on_startup == "yes")
				HelpMenu_CheckForUpdatesOnStartupItem.IsChecked = true;
			else
				HelpMenu_CheckForUpdatesOnStartupItem.IsChecked = false;
			LanguageManager.SetElementStyle(HelpMenu_RegisterProductItem, lp.GetItem("01", "0507"));
			LanguageManager.SetElementStyle(HelpMenu_AboutItem, lp.GetItem("01", "0508"));

			LanguageManager.SetElementStyle(MainStatusBar_BassBoostItem, lp.GetItem("01", "0701"));
			LanguageManager.SetElementStyle(MainStatusBar_DeeqItem, lp.GetItem("01", "0702"));
			LanguageManager.SetElementStyle(MainStatusBar_ModeItem, lp.GetItem("01", "0703"));
			// When no configuration is loaded yet, the mode status falls back to the standard-mode
			// text (070301).
			if (device_config != null)
			{
				if (device_config.WorkingMode == (byte)Defines.WORKINGMODES.MODE_STANDARD)
					LanguageManager.SetElementStyle(MainStatusBar_ModeStatus, lp.GetItem("01", "070301"));
				else
					LanguageManager.SetElementStyle(MainStatusBar_ModeStatus, lp.GetItem("01", "070302"));
			}
			else
				LanguageManager.SetElementStyle(MainStatusBar_ModeStatus, lp.GetItem("01", "070301"));

			// The help-mode menu reuses the top-level keys 01 to 05, so its captions always match
			// the main menu.
			LanguageManager.SetElementStyle(MainMenu_HelpModeFileItem, lp.GetItem("01", "01"));
			LanguageManager.SetElementStyle(MainMenu_HelpModeMemoriesItem, lp.GetItem("01", "02"));
			LanguageManager.SetElementStyle(MainMenu_HelpModeSettingsItem, lp.GetItem("01", "03"));
			LanguageManager.SetElementStyle(MainMenu_HelpModeDeviceItem, lp.GetItem("01", "04"));
			LanguageManager.SetElementStyle(MainMenu_HelpModeHelpItem, lp.GetItem("01", "05"));
		}

		/// <summary>
		/// This callback is called when the Window is fully loaded. It
		/// initializes the USB communication with the device.
		/// </summary>
		/// <param name="sender"> Object Sender </param>
		/// <param name="e"> Event parameters. </param>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Start_USB();
		}

		/// <summary>
		/// Initialize USB.
		/// </summary>
		private void Start_USB()
		{
			// Prepare events for bootloader operations.
			BootloaderEvents = new AutoResetEvent[1];
			BootloaderEvents[0] = new AutoResetEvent(false);
			ProgramVerifyEvents = new AutoResetEvent[1];
			ProgramVerifyEvents[0] = new AutoResetEvent(false);
			WriteFlashEvents = new AutoResetEvent[1];
			WriteFlashEvents[0] = new AutoResetEvent(false);
			DeviceResetEvents = new AutoResetEvent[1];
			DeviceResetEvents[0] = new AutoResetEvent(false);
			SynchronizationEvents = new AutoResetEvent[1];
			SynchronizationEvents[0] = new AutoResetEvent(false);

			// Create device handler.
			usbdev = new USBDevice();

			// Register to the device to handle device status changed events.
			usbdev.OnDeviceStatusChanged
				+= new DeviceStatusEventHandler(usbdev_OnDeviceStatusChanged);

			// Register to the device to handle device notification events.
			usbdev.OnNewNotification
				+= new NewNotificationEventHandler(usbdev_OnNewNotification);

			// Register to the device to handle received messages events.
			usbdev.OnMessageReceived
				+= new MessageReceivedEventHandler(usbdev_OnMessageReceived);

			// Find the handle of this window.
			IntPtr wndHandle = new WindowInteropHelper(this).Handle;

			// Initiate communications with the device.
			if (!usbdev.Init(VID_AND_PID, wndHandle))
			{
				// SetDeviceConfig runs right away only when Init returns false; otherwise the
				// first configuration load happens through DeviceStatusChanged on a later timer
				// tick.
				SetDeviceConfig();
			}

			// Pass the device handler to the Message class.
			Message.usbdev = usbdev;

			// Pass the reference of the main window to the Message class.
			Message.wnd_main = this;

			// Start ping.
			StartPing();
		}

		/// <summary>
		/// Shut down USB.
		/// </summary>
		private void Stop_USB()
		{
			// Stop ping.
			StopPing();
			// Close device.
			if (usbdev != null)
			{
				// Unload USB resources.
				usbdev.Final();
				// Setting this to null makes a second Stop_USB call skip Final.
				usbdev = null;
			}
			BootloaderEvents = null;
			ProgramVerifyEvents = null;
			WriteFlashEvents = null;
			DeviceResetEvents = null;
		}

		/// <summary>
		/// This callback is called when we press on the close button ("X")
		/// of the Main window. If the control application is running and
		/// OnExit does not allow it, the window stays open.
		/// </summary>
		/// <param name="sender"> Object Sender </param>
		/// <param name="e"> delegate parameters. </param>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Closing is only vetoed while RunningMode is 1 and OnExit returns non-zero; in every
			// other mode the window closes without asking. This line reads usbdev directly, so it
			// relies on Start_USB having run in Window_Loaded.
			if ((usbdev.RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_APP) && (OnExit() != 0))
			{
				e.Cancel = true;
				return;
			}
		}

		/// <summary>
		///  This callback is called when we exit the application. This says goodbye to
		///  the attached device and shuts down USB.
		/// </summary>
		/// <param name="sender"> Object Sender </param>
		/// <param name="e"> Event parameters. </param>
		private void Window_Closed(object sender, EventArgs e)
		{
			// The goodbye message must go out before Stop_USB, because Stop_USB finalizes usbdev
			// and sets it to null.
			if (usbdev.IsDeviceAttached)
			{
				Message.MsgDrcPcBye();
			}
			Stop_USB();
		}

		/// <summary>
		/// This method set the application in the ready state,
		/// after successfully loading the data from the device.
		/// </summary>
		/// <param name="lp">The language pack to use</param>
		public void Update_GUI(LanguagePack lp)
		{
			try
			{
				this.DraggingEqualizerItem.EnableControl();
				this.FilterSettingsItem.EnableControl();
				this.LevelsItem.EnableControl();
				if (xml_config.manufacturer == MainWindow.PASSWORD)
				{
					SettingsMenu_Separator1.Visibility = Visibility.Visible;
					SettingsMenu_ManufacturerItem.Visibility = Visibility.Visible;
					SettingsMenu_LiveMonitorItem.Visibility = Visibility.Visible;
				}
				else
				{
					SettingsMenu_Separator1.Visibility = Visibility.Collapsed;
					SettingsMenu_ManufacturerItem.Visibility = Visibility.Collapsed;
					SettingsMenu_LiveMonitorItem.Visibility = Visibility.Collapsed;
				}
				if (device_config.WorkingMode == (byte)Defines.WORKINGMODES.MODE_STANDARD)
				{
					// The handler is detached while IsChecked is set and then reattached, so
					// showing the unit's state does not fire the Checked handler and send a change
					// back. The bass boost and de-equalizer items below follow the same rule.
					SettingsModeMenu_StandardItem.Checked -= SettingsModeMenu_StandardItem_Checked;
					SettingsModeMenu_StandardItem.IsChecked = true;
					SettingsModeMenu_StandardItem.Checked += SettingsModeMenu_StandardItem_Checked;

					LanguageManager.SetElementStyle(MainStatusBar_ModeStatus, lp.GetItem("01", "070301"));
				}
				else
				{
					SettingsModeMenu_ExpertItem.Checked -= SettingsModeMenu_ExpertItem_Checked;
					SettingsModeMenu_ExpertItem.IsChecked = true;
					SettingsModeMenu_ExpertItem.Checked += SettingsModeMenu_ExpertItem_Checked;

					LanguageManager.SetElementStyle(MainStatusBar_ModeStatus, lp.GetItem("01", "070302"));
				}
				this.CarConfigItem.SetDeviceConfig(this.device_config);
				this.ChannelsListItem.SetDeviceConfig(this.device_config);
				this.LevelsItem.SetDeviceConfig(this.device_config, this.usbdev);
				this.LevelsItem.SetDisplayConfig(this.device_config, this.usbdev, lp, serial_number, mst_version);
				if (device_config.BassBoostStatus == (byte)Defines.GENERICSTATUS.STATUS_ENABLED)
				{
					SettingsBassBoostMenu_EnabledItem.Checked -= SettingsBassBoostMenu_EnabledItem_Checked;
					SettingsBassBoostMenu_EnabledItem.IsChecked = true;
					SettingsBassBoostMenu_EnabledItem.Checked += SettingsBassBoostMenu_EnabledItem_Checked;
					this.MainStatusBar_BassBoostStatus.IsChecked = true;
				}
				else
				{
					SettingsBassBoostMenu_DisabledItem.Checked -= SettingsBassBoostMenu_DisabledItem_Checked;
					SettingsBassBoostMenu_DisabledItem.IsChecked = true;
					SettingsBassBoostMenu_DisabledItem.Checked += SettingsBassBoostMenu_DisabledItem_Checked;
					this.MainStatusBar_BassBoostStatus.IsChecked = false;
				}

				if (device_config.FlattenerStatus == 1)
				{
					SettingsDeEqualizerMenu_EnabledItem.Checked -= SettingsDeEqualizerMenu_EnabledItem_Checked;
					SettingsDeEqualizerMenu_EnabledItem.IsChecked = true;
					SettingsDeEqualizerMenu_EnabledItem.Checked += SettingsDeEqualizerMenu_EnabledItem_Checked;
					this.MainStatusBar_DeeqStatus.IsChecked = true;
					this.SettingsDeEqualizerMenu_EnabledItem.IsEnabled = true;
					this.SettingsDeEqualizerMenu_ResetItem.IsEnabled = true;
				}
				else
				{
					SettingsDeEqualizerMenu_DisabledItem.Checked -= SettingsDeEqualizerMenu_DisabledItem_Checked;
					SettingsDeEqualizerMenu_DisabledItem.IsChecked = true;
					SettingsDeEqualizerMenu_DisabledItem.Checked += SettingsDeEqualizerMenu_DisabledItem_Checked;
					this.MainStatusBar_DeeqStatus.IsChecked = false;
					// A FlattenerStatus of 255 disables the Enabled and Reset de-equalizer items;
					// every other value other than 1 leaves them enabled.
					if (device_config.FlattenerStatus == 255)
					{
						this.SettingsDeEqualizerMenu_EnabledItem.IsEnabled = false;
						this.SettingsDeEqualizerMenu_ResetItem.IsEnabled = false;
					}
					else
					{
						this.SettingsDeEqualizerMenu_EnabledItem.IsEnabled = true;
						this.SettingsDeEqualizerMenu_ResetItem.IsEnabled = true;
					}
				}

				// This runs after the de-equalizer items have been set up, so with CUSTOMIZATION 1
				// they are then hidden. Its else branch only clears the display brush and does not
				// make hidden items visible again.
				this.Update_GUI_customizations();

				// Set the selection to the fist enabled channel found
				for (int o = 0; o < 9; o++)
				{
					// Only indexes 0 to 8 are scanned; OutChannels must hold at least 9 entries or
					// an exception is thrown and handled by the catch below. The first output that
					// is enabled and has a non-zero ChannelType is selected; if none qualifies,
					// nothing is selected.
					if (device_config.DeviceIO.OutChannels[o].Enabled &&
						device_config.DeviceIO.OutChannels[o].ChannelType != 0)
					{

						ChannelsListItem.SetChannelSelection(o, false);
						this.OnChannelSelection(o, 0);
						break;
					}
				}
				// This clears the busy status only when every step above succeeds; if any step
				// throws, the error box is shown and the busy state is not cleared here.
				SetBusyStatus(false, langpack.GetItem("08", "1001"));
			}
			catch
			{
				WndMessageBox msgbox = new WndMessageBox(this, langpack.GetItem("08", "03"), langpack.GetItem("08", "0309"), langpack.GetItem("99", "9901"), WND_MESSAGE_TYPE.WND_MESSAGE_ERROR, false);
				msgbox.ShowDialog();
			}

		}

		private void Update_GUI_customizations()
		{
			if (usbdev.CUSTOMIZATION == 1 && usbdev.IsDeviceAttached)
			{
				this.MainStatusBar_DeeqItem.Visibility = Visibility.Collapsed;
				MainStatusBar_DeeqStatus.Visibility = Visibility.Collapsed;
				SettingsMenu_DeEqualizerItem.Visibility = Visibility.Collapsed;
				SettingsMenu_InputConfigurationItem.Visibility = Visibility.Collapsed;
				SettingsMenu_OptionsItem.Visibility = Visibility.Collapsed;
				this.LevelsItem.Screen.DisplayBrush = new SolidColorBrush(Color.FromArgb(255, 122, 193, 66)); // yellow-green
			}
			else
			{
				this.MainStatusBar_DeeqItem.Visibility = Visibility.Visible;
				MainStatusBar_DeeqStatus.Visibility = Visibility.Visible;
				SettingsMenu_DeEqualizerItem.Visibility = Visibility.Visible;
				SettingsMenu_InputConfigurationItem.Visibility = Visibility.Visible;
				SettingsMenu_OptionsItem.Visibility = Visibility.Visible;
				this.LevelsItem.Screen.DisplayBrush = null;
			}
		}

		/// <summary>
		/// This method disables the user controls.
		/// </summary>
		public void Disable_GUI(LanguagePack lp)
		{
			this.ChannelsListItem.DisableControl();
			this.CarConfigItem.DisableControl();
			this.DraggingEqualizerItem.DisableControl();
			this.FilterSettingsItem.DisableControl();
			this.LevelsItem.DisableControl();

			// The display configuration is refreshed even while the panels are disabled, so it is
			// passed the current device_config, serial_number and mst_version, any of which may be
			// null.
			this.LevelsItem.SetDisplayConfig(device_config, usbdev, lp, serial_number, mst_version);
		}

		/// <summary>
		/// Timer callback. This handles device status changes and periodically
		/// reads the version of the attached device.
		/// Asynch. state info is "this" (the MainWindow)
		/// </summary>
		/// <param name="stateInfo"></param>
		public void TimerTick(Object stateInfo)
		{
			try
			{
				// Dispatcher.Invoke is synchronous: this thread-pool callback blocks until the UI
				// thread runs the lambda, so all reads and writes of window controls,
				// device_config and usbdev happen on the UI thread. If a tick is still blocked
				// when the next one fires, the second callback waits in the dispatcher queue too.
				this.Dispatcher.Invoke(new Action(() =>
				{
					// The flag is set from the USB status event and consumed here, so a status
					// change is applied on the UI thread within one tick (about 200 ms). It is
					// cleared before SetDeviceConfig runs, so a change that arrives during that
					// call sets it again and is handled on the next tick.
					if (DeviceStatusChanged)
					{
						DeviceStatusChanged = false;
						SetDeviceConfig();
					}
					// The counter is read and then incremented, so with REFRESH_TIME at 200 ms the
					// version read runs on roughly every 21st tick, about every 4.2 seconds, not
					// every 20th. Resetting to 0 here restarts that count.
					if ((((MainWindow)stateInfo).ping_timer_counter++) >= 20)
					{
						ping_timer_counter = 0;

						// read MST version
						if (usbdev != null && usbdev.IsDeviceAttached && usbdev.RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_APP)
						{
							if (usbdev.CUSTOMIZATION == 1)
							{
								// The result is written into mst_version whether the CUSTOMIZATION
								// branch reads the Idl or the Drc version, so mst_version holds
								// whichever kind the attached unit reports, and the display
								// setters receive that same array.
								Message.MsgReadIdlVersion(out ((MainWindow)stateInfo).mst_version);
								LevelsItem.SetIdlVersion(((MainWindow)stateInfo).langpack, ((MainWindow)stateInfo).mst_version);
							}
							else
							{
								Message.MsgReadDrcVersion(out ((MainWindow)stateInfo).mst_version);
								LevelsItem.SetDrcVersion(((MainWindow)stateInfo).langpack, ((MainWindow)stateInfo).mst_version);
							}
						}
					}
				}));
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Start the ping timer.
		/// </summary>
		public void StartPing()
		{
			tcb = new TimerCallback(TimerTick);
			ping_timer_counter = 0;
			// The timer is stored in a field, which keeps it reachable; a System.Threading.Timer
			// held only by a local could be collected and stop firing. The first tick comes after
			// REFRESH_TIME, then every REFRESH_TIME ms.
			timer = new Timer(tcb, this, MainWindow.REFRESH_TIME, MainWindow.REFRESH_TIME);
		}

		/// <summary>
		/// Stop the ping timer.
		/// </summary>
		public void StopPing()
		{
			if (timer != null)
			{
				// The schedule is stopped and the timer disposed; a callback already queued on the
				// thread pool may still run once after this returns.
				timer.Change(Timeout.Infinite, Timeout.Infinite);
				timer.Dispose();
				timer = null;
			}
		}
	}
}
