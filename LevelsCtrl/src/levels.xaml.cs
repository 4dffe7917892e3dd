/*
 * A WPF user control that shows up to nine output-channel level sliders with mute and solo
 * buttons, master and subwoofer volume, source and preset selectors, a text status display and
 * clickable help highlights. SetDeviceConfig stores the device configuration and builds the three
 * per-channel control lists; LoadLevelsSettings, SetChannelData and the channel event handlers all
 * depend on that call. User actions leave the control only through the public events. Code that
 * sets a checkbox or slider itself first detaches the matching handler and reattaches it
 * afterwards, so the change is not raised back out as a user action. When channels are linked,
 * moving one slider shifts every other linked slider by the same dB delta.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using RoundCheckBoxCtrl;
using DisplayCtrl;
using USBCommCtrl;
using DeviceConfigurationCtrl;
using LanguageCtrl;
using Defines;

namespace LevelsCtrl
{
	public partial class Levels : UserControl
	{
		public static DependencyProperty ScreenProperty = DependencyProperty.Register("Screen", typeof(Display), typeof(Levels), new FrameworkPropertyMetadata());
		public static DependencyProperty ChannelsLinkProperty = DependencyProperty.Register("ChannelsLink", typeof(bool), typeof(Levels), new FrameworkPropertyMetadata());

		public delegate void MuteEventHandler(object sender, CheckEventArgs e);
		public delegate void SoloEventHandler(object sender, CheckEventArgs e);
		public delegate void LevelEventHandler(object sender, LevelEventArgs e);
		public delegate void PresetEventHandler(object sender, CheckEventArgs e);
		public delegate void SourceEventHandler(object sender, CheckEventArgs e);
		public delegate void VolumeEventHandler(object sender, SliderEventArgs e);
		public delegate void SubwooferEventHandler(object sender, SliderEventArgs e);
		public delegate void HelpModeEventHandler(object sender, HelpEventArgs e);

		public event MuteEventHandler MuteEvent;
		public event SoloEventHandler SoloEvent;
		public event LevelEventHandler LevelEvent;
		public event PresetEventHandler PresetEvent;
		public event SourceEventHandler SourceEvent;
		public event VolumeEventHandler VolumeEvent;
		public event SubwooferEventHandler SubwooferEvent;
		public event HelpModeEventHandler HelpModeEvent;
		
		#region Private members
		/// <summary>
		/// Whether channel levels are linked. It is true only between the LevelsLink Checked and
		/// Unchecked handlers, and SetDeviceConfig forces it back to false.
		/// </summary>
		private bool levels_link_status;

		/// <summary>
		/// Indexed by output slot (0 to NCHSMAX-1) from DeviceIO.OutChannels, not by on-screen
		/// position. Each entry is the slider at that slot's ChannelIndex, or null when the slot is
		/// disabled or has ChannelType 0. All three lists are null after LayoutReset until
		/// SetDeviceConfig rebuilds them.
		/// </summary>
		private List<LevelSlider> control_level_array;
		private List<RoundCheckBox> control_mute_array;
		private List<RoundCheckBox> control_solo_array;

		public const int NCHSMAX = 9;

		DeviceConfiguration devconf;
		
		private const double ENTER_HELP_OPACITY = 0.3;
		private const double LEAVE_HELP_OPACITY = 0.1;
		/// <summary>
		/// Tracks the visibility state so that DisableControl and EnableControl act only on a real
		/// change; repeated calls do nothing.
		/// </summary>
		private bool enabled;
		
		#endregion

		#region Constructor
		public Levels()
		{
			InitializeComponent();

			// Link starts off, matching the unchecked LevelsLink box that SetDeviceConfig also
			// enforces.
			levels_link_status = false;

			MstIn.Color = Colors.DarkOrange;
			Opt1In.Color = Colors.DarkOrange;
			Opt2In.Color = Colors.DarkOrange;
			AuxIn.Color = Colors.DarkOrange;

			PresetA.Color = Colors.LightGreen;
			PresetB.Color = Colors.LightGreen;
			PresetC.Color = Colors.LightGreen;
			PresetD.Color = Colors.LightGreen;

			// Starts true, so the first DisableControl call actually hides the grids.
			enabled = true;
		}
		#endregion

		#region Public methods
		public void SetLanguage(LanguagePack langpack)
		{
			LanguageManager.SetElementStyle(txtSolo, langpack.GetItem("02", "0101"));
			LanguageManager.SetElementStyle(txtMute, langpack.GetItem("02", "0102"));
			LanguageManager.SetElementStyle(txtLink, langpack.GetItem("02", "0103"));

			LanguageManager.SetElementStyle(txtVol, langpack.GetItem("02", "0104"));
			LanguageManager.SetElementStyle(txtSub, langpack.GetItem("02", "0105"));

			LanguageManager.SetElementStyle(LabelMstIn, langpack.GetItem("02", "0201"));
			LanguageManager.SetElementStyle(LabelOpt1In, langpack.GetItem("02", "0202"));
			LanguageManager.SetElementStyle(LabelOpt2In, langpack.GetItem("02", "0203"));
			LanguageManager.SetElementStyle(LabelAuxIn, langpack.GetItem("02", "0204"));

			LanguageManager.SetElementStyle(txtPresetA, langpack.GetItem("02", "0301"));
			LanguageManager.SetElementStyle(txtPresetB, langpack.GetItem("02", "0302"));
			LanguageManager.SetElementStyle(txtPresetC, langpack.GetItem("02", "0303"));
			LanguageManager.SetElementStyle(txtPresetD, langpack.GetItem("02", "0304"));
		}

		/// <summary>
		/// Hides the four layout grids but leaves all control state intact, so EnableControl
		/// restores the same view.
		/// </summary>
		public void DisableControl()
		{
			if (enabled)
			{
				enabled = false;
				LayoutGridOutputLevels.Visibility = Visibility.Hidden;
				LayoutGridVolumes.Visibility = Visibility.Hidden;
				LayoutGridPresets.Visibility = Visibility.Hidden;
				LayoutGridSources.Visibility = Visibility.Hidden;
			}
		}

		public void EnableControl()
		{
			if (!enabled)
			{
				enabled = true;
				LayoutGridOutputLevels.Visibility = Visibility.Visible;
				LayoutGridVolumes.Visibility = Visibility.Visible;
				LayoutGridPresets.Visibility = Visibility.Visible;
				LayoutGridSources.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Hides all nine channel strips and re-enables them, so SetChannelLayout can show only the
		/// channels the new configuration uses. It nulls the per-channel lists, so any list-based
		/// method called before SetDeviceConfig rebuilds them would fail.
		/// </summary>
		public void LayoutReset()
		{
			LevelSlider[] levelarr = new LevelSlider[] { L1, L2, L3, L4, L5, L6, L7, L8, L9 };
			RoundCheckBox[] mutearr = new RoundCheckBox[] { M1, M2, M3, M4, M5, M6, M7, M8, M9 };
			RoundCheckBox[] soloarr = new RoundCheckBox[] { S1, S2, S3, S4, S5, S6, S7, S8, S9 };
			TextBlock[] textarr = new TextBlock[] { Ch1, Ch2, Ch3, Ch4, Ch5, Ch6, Ch7, Ch8, Ch9 };

			for (int i = 0; i < NCHSMAX; i++)
			{
				levelarr[i].Visibility = Visibility.Hidden;
				mutearr[i].Visibility = Visibility.Hidden;
				soloarr[i].Visibility = Visibility.Hidden;
				textarr[i].Visibility = Visibility.Hidden;

				levelarr[i].IsEnabled = true;
				mutearr[i].IsEnabled = true;
				soloarr[i].IsEnabled = true;
				textarr[i].IsEnabled = true;
			}

			control_level_array = null;
			control_solo_array = null;
			control_mute_array = null;

		}

		/// <summary>
		/// Rebuilds the whole control from a device configuration. It resets the layout, clears
		/// link mode, fills the per-channel lists slot by slot, loads the current preset's levels,
		/// the volumes, the source and the preset, and attaches each handler only after its state
		/// has been set.
		/// </summary>
		public void SetDeviceConfig(DeviceConfiguration dc, USBDevice usbdev)
		{
			LevelSlider[] levelarr = new LevelSlider[] { L1, L2, L3, L4, L5, L6, L7, L8, L9 };
			RoundCheckBox[] mutearr = new RoundCheckBox[] { M1, M2, M3, M4, M5, M6, M7, M8, M9 };
			RoundCheckBox[] soloarr = new RoundCheckBox[] { S1, S2, S3, S4, S5, S6, S7, S8, S9 };

			LayoutReset();

			// The link handlers are detached before unchecking because LevelsLink_Unchecked walks
			// control_level_array, which LayoutReset has just set to null.
			LevelsLink.Checked -= new RoutedEventHandler(LevelsLink_Checked);
			LevelsLink.Unchecked -= new RoutedEventHandler(LevelsLink_Unchecked);
			LevelsLink.IsChecked = false;
			levels_link_status = false;
			// This does by hand what LevelsLink_Unchecked would do, using the fixed slider array
			// because the lists do not exist yet.
			for (int i = 0; i < NCHSMAX; i++)
			{
				if (levelarr[i] != null)
				{
					levelarr[i].ResetLinkedLevel();
					levelarr[i].LevelOwnSlider.IsSelectionRangeEnabled = false;
				}
			}
			LevelsLink.Checked += new RoutedEventHandler(LevelsLink_Checked);
			LevelsLink.Unchecked += new RoutedEventHandler(LevelsLink_Unchecked);

			control_level_array = new List<LevelSlider>();
			control_solo_array = new List<RoundCheckBox>();
			control_mute_array = new List<RoundCheckBox>();

			devconf = dc;
			for (int i = 0; i < NCHSMAX; i++)
			{
				// Each slot is laid out first, so a slot whose ChannelType is 0 has its controls
				// disabled even though its list entries stay null.
				SetChannelLayout(devconf.DeviceIO.OutChannels[i]);
				if (devconf.DeviceIO.OutChannels[i].Enabled)
				{
					if (devconf.DeviceIO.OutChannels[i].ChannelType != 0)
					{
						// Maps the slot to its on-screen strip. For example, slot 3 with
						// ChannelIndex 5 puts L6, S6 and M6 at list position 3.
						int channel_index = devconf.DeviceIO.OutChannels[i].ChannelIndex;
						control_level_array.Add(levelarr[channel_index]);
						control_solo_array.Add(soloarr[channel_index]);
						control_mute_array.Add(mutearr[channel_index]);
					}
					else
					{
						control_level_array.Add(null);
						control_solo_array.Add(null);
						control_mute_array.Add(null);
					}
				}
				else
				{
					control_level_array.Add(null);
					control_solo_array.Add(null);
					control_mute_array.Add(null);
				}
				// This runs after the three Adds for slot i, so control_level_array[i] already
				// exists. Levels come from the row of the active preset.
				SetChannelData(i, dc.Level[dc.Preset,i]);
			}

			Volume.SetLevelValue(dc.MasterVolume);
			Subwoofer.SetLevelValue(dc.SubwooferVolume);

			// With CUSTOMIZATION equal to 1, only the master and Opt1 inputs can be chosen. Opt2
			// and Aux are always greyed out, and any stored source other than Opt1 is shown as
			// master.
			if (usbdev.CUSTOMIZATION == 1)
			{
				// Source handlers are detached so that setting IsChecked here does not raise
				// SourceEvent back to the caller.
				MstIn.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt1In.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt2In.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				AuxIn.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				MstIn.IsChecked = false;
				Opt1In.IsChecked = false;
				Opt2In.IsChecked = false;
				AuxIn.IsChecked = false;
				if (dc.DeviceIO.Opt1InEnable != 0)
				{
					LabelOpt1In.Opacity = 1.0;
					Opt1In.Opacity = 1.0;
					Opt1In.IsEnabled = true;
				}
				else
				{
					// A disabled input is dimmed to the 0.3 help-hover opacity and cannot be
					// clicked.
					LabelOpt1In.Opacity = ENTER_HELP_OPACITY;
					Opt1In.Opacity = ENTER_HELP_OPACITY;
					Opt1In.IsEnabled = false;
				}
				LabelOpt2In.Opacity = ENTER_HELP_OPACITY;
				Opt2In.Opacity = ENTER_HELP_OPACITY;
				Opt2In.IsEnabled = false;
				LabelAuxIn.Opacity = ENTER_HELP_OPACITY;
				AuxIn.Opacity = ENTER_HELP_OPACITY;
				AuxIn.IsEnabled = false;
				if (dc.Source == (byte)SOURCES.SOURCE_OPT_1)
				{
					Opt1In.IsChecked = true;
				}
				else
				{
					MstIn.IsChecked = true;
				}
				MstIn.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt1In.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt2In.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				AuxIn.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
			}
			else
			{
				MstIn.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt1In.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt2In.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				AuxIn.Checked -= new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				MstIn.IsChecked = false;
				Opt1In.IsChecked = false;
				Opt2In.IsChecked = false;
				AuxIn.IsChecked = false;
				// In the standard layout each optional input is enabled or dimmed on its own
				// according to its enable byte in DeviceIO.
				if (dc.DeviceIO.Opt1InEnable != 0)
				{
					LabelOpt1In.Opacity = 1.0;
					Opt1In.Opacity = 1.0;
					Opt1In.IsEnabled = true;
				}
				else
				{
					LabelOpt1In.Opacity = ENTER_HELP_OPACITY;
					Opt1In.Opacity = ENTER_HELP_OPACITY;
					Opt1In.IsEnabled = false;
				}
				if (dc.DeviceIO.Opt2InEnable != 0)
				{
					LabelOpt2In.Opacity = 1.0;
					Opt2In.Opacity = 1.0;
					Opt2In.IsEnabled = true;
				}
				else
				{
					LabelOpt2In.Opacity = ENTER_HELP_OPACITY;
					Opt2In.Opacity = ENTER_HELP_OPACITY;
					Opt2In.IsEnabled = false;
				}
				if (dc.DeviceIO.AuxInEnable != 0)
				{
					LabelAuxIn.Opacity = 1.0;
					AuxIn.Opacity = 1.0;
					AuxIn.IsEnabled = true;
				}
				else
				{
					LabelAuxIn.Opacity = ENTER_HELP_OPACITY;
					AuxIn.Opacity = ENTER_HELP_OPACITY;
					AuxIn.IsEnabled = false;
				}
				// Any source value that is not Opt1, Opt2 or Aux selects the master input.
				if (dc.Source == (byte)SOURCES.SOURCE_OPT_1)
				{
					Opt1In.IsChecked = true;
				}
				else if (dc.Source == (byte)SOURCES.SOURCE_OPT_2)
				{
					Opt2In.IsChecked = true;
				}
				else if (dc.Source == (byte)SOURCES.SOURCE_AUX)
				{
					AuxIn.IsChecked = true;
				}
				else
				{
					MstIn.IsChecked = true;
				}
				MstIn.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt1In.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				Opt2In.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
				AuxIn.Checked += new RoundCheckBox.CheckedHandler(SourceCheckedHandler);
			}

			// Same preset sync as SetPresetCheck: handlers are detached, all boxes cleared, one
			// box set, and handlers reattached. Any preset value other than B, C or D checks A.
			PresetA.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetB.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetC.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetD.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetA.IsChecked = false;
			PresetB.IsChecked = false;
			PresetC.IsChecked = false;
			PresetD.IsChecked = false;
			if (dc.Preset == (byte)PRESETS.PRESET_D)
			{
				PresetD.IsChecked = true;
				PresetC.IsChecked = false;
				PresetB.IsChecked = false;
				PresetA.IsChecked = false;
			}
			else if (dc.Preset == (byte)PRESETS.PRESET_C)
			{
				PresetD.IsChecked = false;
				PresetC.IsChecked = true;
				PresetB.IsChecked = false;
				PresetA.IsChecked = false;
			}
			else if (dc.Preset == (byte)PRESETS.PRESET_B)
			{
				PresetD.IsChecked = false;
				PresetC.IsChecked = false;
				PresetB.IsChecked = true;
				PresetA.IsChecked = false;
			}
			else
			{
				PresetD.IsChecked = false;
				PresetC.IsChecked = false;
				PresetB.IsChecked = false;
				PresetA.IsChecked = true;
			}
			PresetD.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetC.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetB.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetA.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			

		}

		/// <summary>
		/// Updates only the preset buttons to match dc.Preset without raising PresetEvent, for when
		/// the preset changes from outside the control.
		/// </summary>
		public void SetPresetCheck(DeviceConfiguration dc)
		{
			PresetA.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetB.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetC.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetD.Checked -= new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetA.IsChecked = false;
			PresetB.IsChecked = false;
			PresetC.IsChecked = false;
			PresetD.IsChecked = false;
			if (dc.Preset == (byte)PRESETS.PRESET_D)
			{
				PresetD.IsChecked = true;
				PresetC.IsChecked = false;
				PresetB.IsChecked = false;
				PresetA.IsChecked = false;
			}
			else if (dc.Preset == (byte)PRESETS.PRESET_C)
			{
				PresetD.IsChecked = false;
				PresetC.IsChecked = true;
				PresetB.IsChecked = false;
				PresetA.IsChecked = false;
			}
			else if (dc.Preset == (byte)PRESETS.PRESET_B)
			{
				PresetD.IsChecked = false;
				PresetC.IsChecked = false;
				PresetB.IsChecked = true;
				PresetA.IsChecked = false;
			}
			else
			{
				PresetD.IsChecked = false;
				PresetC.IsChecked = false;
				PresetB.IsChecked = false;
				PresetA.IsChecked = true;
			}
			PresetA.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetB.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetC.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
			PresetD.Checked += new RoundCheckBox.CheckedHandler(PresetCheckedHandler);
		}

		/// <summary>
		/// Fills the status display according to attachment and running mode. Rows 4 and 5 are
		/// cleared first, then the firmware version is appended to L3, and the serial bytes, if
		/// any, are appended to Row5 one character per byte.
		/// </summary>
		public void SetDisplayConfig(DeviceConfiguration dc, USBDevice usbdev, LanguagePack langpack, byte[] sn, byte[] drc)
		{
			if (usbdev.IsDeviceAttached)
			{
				if (usbdev.RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_APP)
				{
					LanguageManager.SetElementStyle(Display.L1, langpack.GetItem("02", "0501"));
					LanguageManager.SetElementStyle(Display.L2, langpack.GetItem("02", "0601"));
					// In this customization the DRC label text and the firmware prefix are fixed
					// strings instead of language-pack entries.
					if (usbdev.CUSTOMIZATION == 1) txtDRC.Text = "cymeTra";
					LanguageManager.SetElementStyle(Display.L6, langpack.GetItem("02", "0401"));
					LanguageManager.SetElementStyle(Display.L3, langpack.GetItem("02", "0701"));
					if (usbdev.CUSTOMIZATION == 1) Display.L3.Text = "fw: NWT-";
					Display.Row4 = String.Empty;
					Display.Row5 = String.Empty;
				}
				else if (usbdev.RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_BOOT)
				{
					LanguageManager.SetElementStyle(Display.L1, langpack.GetItem("02", "0501"));
					LanguageManager.SetElementStyle(Display.L2, langpack.GetItem("02", "0601"));
					LanguageManager.SetElementStyle(Display.L6, langpack.GetItem("02", "0402"));
					LanguageManager.SetElementStyle(Display.L3, langpack.GetItem("02", "1001"));
					Display.Row4 = String.Empty;
					Display.Row5 = String.Empty;
				}
				else
				{
					Display.Row1 = String.Empty;
					Display.Row2 = String.Empty;
					Display.Row3 = String.Empty;
					Display.Row4 = String.Empty;
					Display.Row5 = String.Empty;
					LanguageManager.SetElementStyle(Display.L6, langpack.GetItem("02", "0404"));
				}
				LanguageManager.SetElementStyle(Display.L5, langpack.GetItem("02", "0901"));
				// This is an append: L3 already holds the styled or fixed prefix set just above.
				Display.L3.Text += usbdev.FirmwareVersion;
				if (sn != null)
				{
					// Each byte is cast straight to a char, so only single-byte character values
					// map as expected. Row5 was emptied earlier in both running-mode branches, so
					// the serial is not appended to stale text.
					for (int i = 0; i < sn.Length; i++) Display.Row5 += ((char)sn[i]).ToString();
				}
				else
				{
					Display.Row5 = String.Empty;
				}
			}
			else
			{
				Display.Row1 = String.Empty;
				Display.Row2 = String.Empty;
				Display.Row3 = String.Empty;
				Display.Row4 = String.Empty;
				Display.Row5 = String.Empty;
				LanguageManager.SetElementStyle(Display.L6, langpack.GetItem("02", "0403"));
			}
		}

		/// <summary>
		/// Shows the DRC version on row 4 only when at least one of the first two bytes is neither
		/// 0 nor 0xFF. Otherwise, including a null array, row 4 is cleared.
		/// </summary>
		public void SetDrcVersion(LanguagePack langpack, byte[] drcver)
		{
			if (drcver != null)
			{
				if (((drcver[0] != 0) && (drcver[0] != 0xFF)) || ((drcver[1] != 0) && (drcver[1] != 0xFF)))
				{
					LanguageManager.SetElementStyle(Display.L4, langpack.GetItem("02", "0801"));
					// The minor byte is zero-padded to two digits. For example, bytes 2 and 5 give
					// "2.05" and bytes 1 and 12 give "1.12". The text is appended after the L4
					// label style has been applied.
					Display.Row4 += drcver[0].ToString("0") + "." + drcver[1].ToString("00");
					return;
				}
			}
			Display.Row4 = String.Empty;
		}

		/// <summary>
		/// Builds row 4 from an info block. Bytes 4 and 5 form the version without padding (1 and 3
		/// give "V1.3"), and bytes 18 to 37 form the target name with zero bytes skipped. The array
		/// must be at least 38 bytes long.
		/// </summary>
		public void SetIdlVersion(LanguagePack langpack, byte[] idl_info)
		{
			if (idl_info != null)
			{
				LanguageManager.SetElementStyle(Display.L4, langpack.GetItem("02", "0801"));
				string version = idl_info[4].ToString("0") + "." + idl_info[5].ToString("0");
				string target_device = String.Empty;
				for (int i = 0; i < 20; i++)
				{
					if (idl_info[18 + i] != 0) target_device += ((char)(idl_info[18 + i])).ToString();
				}
				Display.Row4 = "MAR: " + target_device + " V" + version;
			}
			else
			{
				Display.Row4 = String.Empty;
			}
		}

		/// <summary>
		/// Applies one output slot to its strip at ChannelIndex. A disabled slot changes nothing.
		/// An enabled slot with ChannelType 0 keeps its strip hidden and disabled, and any other
		/// type makes the strip visible. LayoutReset is expected to have hidden everything first.
		/// </summary>
		public void SetChannelLayout(OutChannelConfig cc)
		{
			LevelSlider[] levelarr = new LevelSlider[] { L1, L2, L3, L4, L5, L6, L7, L8, L9 };
			RoundCheckBox[] mutearr = new RoundCheckBox[] { M1, M2, M3, M4, M5, M6, M7, M8, M9 };
			RoundCheckBox[] soloarr = new RoundCheckBox[] { S1, S2, S3, S4, S5, S6, S7, S8, S9 };
			TextBlock[] textarr = new TextBlock[] { Ch1, Ch2, Ch3, Ch4, Ch5, Ch6, Ch7, Ch8, Ch9 };

			if (cc.Enabled)
			{
				int index = cc.ChannelIndex;
				if (cc.ChannelType == 0)
				{
					levelarr[index].IsEnabled = false;
					mutearr[index].IsEnabled = false;
					soloarr[index].IsEnabled = false;
				}
				else
				{
					// Visible
					textarr[index].Visibility = Visibility.Visible;
					levelarr[index].Visibility = Visibility.Visible;
					mutearr[index].Visibility = Visibility.Visible;
					soloarr[index].Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Reloads levels, solo and mute for the active preset. Unchecking the link first runs
		/// LevelsLink_Unchecked, so linked offsets are reset before the new values arrive. Solo and
		/// mute handlers are detached around each assignment so that loading does not raise events.
		/// </summary>
		public void LoadLevelsSettings(DeviceConfiguration dc)
		{
			if (levels_link_status)
			{
				LevelsLink.IsChecked = false;
			}
			for (int i = 0; i < NCHSMAX; i++)
			{
				if (control_level_array[i] != null)
				{
					// Converts a linear gain to dB with 20*log10. For example, 1.0 gives 0 dB and
					// 0.5 gives about -6.02 dB; a linear value of 0 gives negative infinity.
					double level_dB = 20.0 * Math.Log10(dc.Level[dc.Preset,i]);
					control_level_array[i].SetLevelValue(level_dB, false);
				}
				if (control_solo_array[i] != null)
				{
					control_solo_array[i].Checked -= new RoundCheckBox.CheckedHandler(SoloCheckedHandler);
					// Any non-zero byte counts as checked.
					control_solo_array[i].IsChecked = Convert.ToBoolean(dc.Solo[i]);
					control_solo_array[i].Checked += new RoundCheckBox.CheckedHandler(SoloCheckedHandler);
				}
				if (control_mute_array[i] != null)
				{
					control_mute_array[i].Checked -= new RoundCheckBox.CheckedHandler(MuteCheckedHandler);
					control_mute_array[i].IsChecked = Convert.ToBoolean(dc.Mute[i]);
					control_mute_array[i].Checked += new RoundCheckBox.CheckedHandler(MuteCheckedHandler);
				}
			}
		}

		/// <summary>
		/// Sets one slot's slider from a linear value with the same dB conversion. Slots whose list
		/// entry is null are skipped.
		/// </summary>
		public void SetChannelData(int index, double value)
		{
			if (control_level_array[index] != null)
			{
				double level_dB = 20.0 * Math.Log10(value);
				control_level_array[index].SetLevelValue(level_dB, true);
			}
		}
		#endregion

		#region Private methods / Event Handlers
		/// <summary>
		/// The checkbox Index is 1-based, so 1 is subtracted before translating it through
		/// GetPhysicalIndex into the channel number sent out in the event.
		/// </summary>
		private void MuteCheckedHandler(object sender, EventArgs e)
		{
			// Mute checked
			if (MuteEvent != null)
			{
				RoundCheckBox sourceobj = (RoundCheckBox)sender;
				int nch = devconf.DeviceIO.GetPhysicalIndex(sourceobj.Index - 1);
				CheckEventArgs args = new CheckEventArgs();
				args.Index = nch;
				args.Value = sourceobj.IsChecked;
				MuteEvent.Invoke(sender, args);
			}
		}

		private void SoloCheckedHandler(object sender, EventArgs e)
		{
			// Solo checked
			if (SoloEvent != null)
			{
				RoundCheckBox sourceobj = (RoundCheckBox)sender;
				int nch = devconf.DeviceIO.GetPhysicalIndex(sourceobj.Index - 1);
				CheckEventArgs args = new CheckEventArgs();
				args.Index = nch;
				args.Value = sourceobj.IsChecked;
				SoloEvent.Invoke(sender, args);
			}
		}

		/// <summary>
		/// Builds the full level message for one slider move. In link mode every other enabled,
		/// typed slot is also shifted and included. Index is 1-based and signed: channel 2 gives 3
		/// when unlinked and -3 when linked, so channel 0 is never sent as 0.
		/// </summary>
		private void LevelSliderHandler(object sender, SliderEventArgs e)
		{
			if (LevelEvent != null)
			{
				LevelEventArgs args = new LevelEventArgs();

				// e.Index is 1-based like the checkbox indexes, hence the subtraction before the
				// physical mapping.
				int currnch = devconf.DeviceIO.GetPhysicalIndex(e.Index - 1);
				if (levels_link_status)
				{
					for (int i = 0; i < NCHSMAX; i++)
					{
						// Solo los canales habilitados y existentes, excepto mi mismo
						if (devconf.DeviceIO.OutChannels[i].Enabled && (devconf.DeviceIO.OutChannels[i].ChannelType != 0) && (i != currnch))
						{
							// Si el canal existe
							if (control_level_array[i] != null)
							{
								// Ajustar los niveles de los canales enlazados
								control_level_array[i].SetLevelDelta(e.NewValue_dB - e.OldValue_dB);
								// The value is read back after SetLevelDelta, so the event carries
								// the slider's position after the shift.
								args.Levels[i] = (float)control_level_array[i].LevelOwnSlider.Value;
								args.Flags[i] = 1;
							}
							// Si el canal no existe, pero es canal 2 del par estereo
							else if (i == currnch + 1)
							{
								// Ajustar la salida al nivel establecido en fichero
								args.Levels[i] = (float)e.Value_lin;
								args.Flags[i] = 2;
							}
							// Si el canal no existe
							else
							{
								// Ajustar la salida al nivel del canal anterior
								args.Levels[i] = args.Levels[i - 1];
								args.Flags[i] = 1;
							}
						}
					}
					args.Index = -(currnch + 1);
				}
				else
				{
					args.Index = (currnch + 1);
				}
				// The moved channel is written last, after the loop, which skips currnch.
				args.Levels[currnch] = (float)e.Value_lin;
				args.Flags[currnch] = 1;

				// A bridged channel mirrors its level onto the next slot with flag -1, but only
				// when unlinked; in link mode the loop has already filled that slot.
				if (devconf.DeviceIO.OutChannels[currnch].Bridged && !levels_link_status)
				{
					// Ajustar la salida al nivel establecido en fichero
					args.Levels[currnch + 1] = (float)e.Value_lin;
					args.Flags[currnch + 1] = -1;
				}
				LevelEvent.Invoke(sender, args);
			}
		}

		/// <summary>
		/// Sets a selection range on each linked slider to show how far the whole group can move.
		/// The starting values -40 and 0 are the ends of the dB range the sliders use here.
		/// </summary>
		private void LevelsLink_Checked(object sender, RoutedEventArgs e)
		{
			levels_link_status = true;
			// Adjust selection range according to max and min positions
			double maxpos = -40.0;
			double minpos = 0.0;
			for (int i = 0; i < NCHSMAX; i++)
			{
				if (devconf.DeviceIO.OutChannels[i].Enabled && devconf.DeviceIO.OutChannels[i].ChannelType != 0 && control_level_array[i] != null)
				{
					if (control_level_array[i].LevelOwnSlider.Value < minpos)
					{
						minpos = control_level_array[i].LevelOwnSlider.Value;
					}
					if (control_level_array[i].LevelOwnSlider.Value > maxpos)
					{
						maxpos = control_level_array[i].LevelOwnSlider.Value;
					}
				}
			}
			for (int i = 0; i < NCHSMAX; i++)
			{
				if (devconf.DeviceIO.OutChannels[i].Enabled && devconf.DeviceIO.OutChannels[i].ChannelType != 0 && control_level_array[i] != null)
				{
					// Example: sliders at -10 and -25 give maxpos -10 and minpos -25. The -10
					// slider gets a range of -25 to 0 and the -25 slider gets -40 to -15, so no
					// slider can be pushed past 0 or -40 while linked.
					control_level_array[i].LevelOwnSlider.SelectionEnd = control_level_array[i].LevelOwnSlider.Value + (0.0 - maxpos);
					control_level_array[i].LevelOwnSlider.SelectionStart = control_level_array[i].LevelOwnSlider.Value - (minpos - (-40.0));
					control_level_array[i].LevelOwnSlider.IsSelectionRangeEnabled = true;
				}
			}
		}

		/// <summary>
		/// Clears the link state and each slider's linked offset and selection range. It needs the
		/// lists to exist, which is why SetDeviceConfig detaches this handler while the lists are
		/// null.
		/// </summary>
		private void LevelsLink_Unchecked(object sender, RoutedEventArgs e)
		{
			levels_link_status = false;
			for (int i = 0; i < NCHSMAX; i++)
			{
				if (control_level_array[i] != null)
				{
					control_level_array[i].ResetLinkedLevel();
					control_level_array[i].LevelOwnSlider.IsSelectionRangeEnabled = false;
				}
			}
		}

		private void VolumeSliderHandler(object sender, SliderEventArgs e)
		{
			// Pasamos el evento al exterior
			if (VolumeEvent != null) VolumeEvent.Invoke(sender, e);
		}

		private void SubwooferSliderHandler(object sender, SliderEventArgs e)
		{
			// Pasamos el evento al exterior
			if (SubwooferEvent != null) SubwooferEvent.Invoke(sender, e);
		}

		/// <summary>
		/// Index 0 to 3 maps to presets A to D. The other three buttons are unchecked to keep one
		/// preset selected. Both the unchecking and the event happen only when a PresetEvent
		/// listener is attached.
		/// </summary>
		private void PresetCheckedHandler(object sender, EventArgs e)
		{
			RoundCheckBox sourceobj = (RoundCheckBox)sender;
			if (PresetEvent != null)
			{
				switch (sourceobj.Index)
				{
					case 0:
						{
							PresetB.IsChecked = false;
							PresetC.IsChecked = false;
							PresetD.IsChecked = false;
						}; break;

					case 1:
						{
							PresetA.IsChecked = false;
							PresetC.IsChecked = false;
							PresetD.IsChecked = false;
						}; break;

					case 2:
						{
							PresetA.IsChecked = false;
							PresetB.IsChecked = false;
							PresetD.IsChecked = false;
						}; break;

					case 3:
						{
							PresetA.IsChecked = false;
							PresetB.IsChecked = false;
							PresetC.IsChecked = false;
						}; break;
				}
				CheckEventArgs args = new CheckEventArgs();
				args.Index = sourceobj.Index;
				args.Value = sourceobj.IsChecked;
				PresetEvent.Invoke(sender, args);
			}
		}

		/// <summary>
		/// Index 0 to 3 maps to master, Opt1, Opt2 and Aux, with the same exclusive-selection rule
		/// and the same dependence on a listener as the preset handler.
		/// </summary>
		private void SourceCheckedHandler(object sender, EventArgs e)
		{
			RoundCheckBox sourceobj = (RoundCheckBox)sender;
			if (SourceEvent != null)
			{
				if (sourceobj.Index == 0)
				{
					Opt1In.IsChecked = false;
					Opt2In.IsChecked = false;
					AuxIn.IsChecked = false;
				}
				else if (sourceobj.Index == 1)
				{
					MstIn.IsChecked = false;
					Opt2In.IsChecked = false;
					AuxIn.IsChecked = false;
				}
				else if (sourceobj.Index == 2)
				{
					MstIn.IsChecked = false;
					Opt1In.IsChecked = false;
					AuxIn.IsChecked = false;
				}
				else if(sourceobj.Index == 3)
				{
					MstIn.IsChecked = false;
					Opt1In.IsChecked = false;
					Opt2In.IsChecked = false;
				}
				CheckEventArgs args = new CheckEventArgs();
				args.Index = sourceobj.Index;
				args.Value = sourceobj.IsChecked;
				SourceEvent.Invoke(sender, args);
			}
		}

		/// <summary>
		/// Returns the named Display element directly, so callers write rows on the same instance
		/// this control updates.
		/// </summary>
		public Display Screen
		{
			get { return Display; }
		}

		public bool ChannelsLink
		{
			get { return levels_link_status; }
		}

		#endregion

		#region Gestion de las Pantallas de Ayuda
		/// <summary>
		/// Shows or hides all five help rectangles at the resting 0.1 opacity. The mouse enter and
		/// leave handlers switch between 0.1 and 0.3.
		/// </summary>
		public void HelpMode(bool status)
		{
			if (status)
			{
				this.HelpHighlights_Levels.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Levels.Visibility = Visibility.Visible;
				this.HelpHighlights_Volume.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Volume.Visibility = Visibility.Visible;
				this.HelpHighlights_Source.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Source.Visibility = Visibility.Visible;
				this.HelpHighlights_Memory.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Memory.Visibility = Visibility.Visible;
				this.HelpHighlights_Display.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Display.Visibility = Visibility.Visible;
			}
			else
			{
				this.HelpHighlights_Levels.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Levels.Visibility = Visibility.Hidden;
				this.HelpHighlights_Volume.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Volume.Visibility = Visibility.Hidden;
				this.HelpHighlights_Source.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Source.Visibility = Visibility.Hidden;
				this.HelpHighlights_Memory.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Memory.Visibility = Visibility.Hidden;
				this.HelpHighlights_Display.Opacity = LEAVE_HELP_OPACITY;
				this.HelpHighlights_Display.Visibility = Visibility.Hidden;
			}
		}

		private void HelpHighlights_MouseEnter(object sender, MouseEventArgs e)
		{
			((Rectangle)sender).Opacity = ENTER_HELP_OPACITY;
		}

		private void HelpHighlights_MouseLeave(object sender, MouseEventArgs e)
		{
			((Rectangle)sender).Opacity = LEAVE_HELP_OPACITY;
		}

		private void HelpHighlights_Levels_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Each help area sends its own fixed identifier through HelpModeEvent, with this
			// control as the sender, not the rectangle.
			HelpEventArgs args = new HelpEventArgs("0000000000000201");
			if (HelpModeEvent != null) this.HelpModeEvent(this, args);
		}

		private void HelpHighlights_Volume_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			HelpEventArgs args = new HelpEventArgs("0000000000000204");
			if (HelpModeEvent != null) this.HelpModeEvent(this, args);
		}

		private void HelpHighlights_Source_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			HelpEventArgs args = new HelpEventArgs("0000000000000202");
			if (HelpModeEvent != null) this.HelpModeEvent(this, args);
		}

		private void HelpHighlights_Memory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			HelpEventArgs args = new HelpEventArgs("0000000000000203");
			if (HelpModeEvent != null) this.HelpModeEvent(this, args);
		}

		private void HelpHighlights_Display_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			HelpEventArgs args = new HelpEventArgs("0000000000000205");
			if (HelpModeEvent != null) this.HelpModeEvent(this, args);
		}
		#endregion
	}
}
