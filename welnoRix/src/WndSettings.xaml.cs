using System.Windows;
using System.Windows.Controls;
using DeviceConfigurationCtrl;
using LanguageCtrl;
using USBCommCtrl;

namespace welnoRix
{
    /// <summary>
    /// Settings > Options: the unit options that MsgMiscSettings sends (speaker-on, turn-on and
    /// turn-off delay, master select, preferential preset per source). They are stored in the
    /// configuration only on OK.
    /// </summary>
    public partial class WndSettings : Window
    {
        /// <summary>
        /// Combo index of "no preferential preset" (after presets A to D).
        /// </summary>
        private const int NO_PRESET_INDEX = 4;

        private DeviceConfiguration devcon;
        private ComboBox[] presets;

        public WndSettings(USBDevice usbdev, DeviceConfiguration dc, LanguagePack lp)
        {
            InitializeComponent();

            devcon = dc;
            presets = new ComboBox[] { CmbPreset0, CmbPreset1, CmbPreset2, CmbPreset3 };
            TextBlock[] sources = { lblSource0, lblSource1, lblSource2, lblSource3 };

            LanguageManager.SetElementStyle(this, lp.GetItem("01", "0306"));
            LanguageManager.SetElementStyle(CheckSpkOn, lp.GetItem("07", "070101"));
            LanguageManager.SetElementStyle(lblTurnOn, lp.GetItem("07", "070102"));
            LanguageManager.SetElementStyle(lblTurnOff, lp.GetItem("07", "070103"));
            LanguageManager.SetElementStyle(CheckMasterSelect, lp.GetItem("07", "070104"));
            LanguageManager.SetElementStyle(lblMasterLevel, lp.GetItem("07", "070105"));
            LanguageManager.SetElementStyle(lblMasterDelay, lp.GetItem("07", "070106"));
            LanguageManager.SetElementStyle(lblPresets, lp.GetItem("07", "070107"));
            LanguageManager.SetElementStyle(btnOk, lp.GetItem("99", "9904"));
            LanguageManager.SetElementStyle(btnCancel, lp.GetItem("99", "9905"));

            CheckSpkOn.IsChecked = (dc.SpkOnEnable != 0);
            TxtTurnOn.Text = dc.TurnOnDelay.ToString();
            TxtTurnOff.Text = dc.TurnOffDelay.ToString();
            CheckMasterSelect.IsChecked = (dc.MasterSelectEnable != 0);
            TxtMasterLevel.Text = dc.MasterSelectLevel.ToString();
            TxtMasterDelay.Text = dc.MasterSelectReturnDelay.ToString();

            // One row per source (captions of the levels panel): presets A to D, then none (255).
            for (int s = 0; s < presets.Length; s++)
            {
                LanguageManager.SetElementStyle(sources[s], lp.GetItem("02", "020" + (s + 1)));
                for (int p = 0; p < NO_PRESET_INDEX; p++)
                {
                    presets[s].Items.Add(lp.GetItem("02", "030" + (p + 1)).Label);
                }
                presets[s].Items.Add("-");
                presets[s].SelectedIndex = (dc.PreferentialPresets[s] < NO_PRESET_INDEX) ? dc.PreferentialPresets[s] : NO_PRESET_INDEX;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            devcon.SpkOnEnable = (byte)((CheckSpkOn.IsChecked == true) ? 1 : 0);
            devcon.TurnOnDelay = ReadByte(TxtTurnOn, devcon.TurnOnDelay);
            devcon.TurnOffDelay = ReadByte(TxtTurnOff, devcon.TurnOffDelay);
            devcon.MasterSelectEnable = (byte)((CheckMasterSelect.IsChecked == true) ? 1 : 0);
            devcon.MasterSelectLevel = ReadByte(TxtMasterLevel, devcon.MasterSelectLevel);
            devcon.MasterSelectReturnDelay = ReadByte(TxtMasterDelay, devcon.MasterSelectReturnDelay);
            for (int s = 0; s < presets.Length; s++)
            {
                devcon.PreferentialPresets[s] = (byte)((presets[s].SelectedIndex < NO_PRESET_INDEX) ? presets[s].SelectedIndex : (int)Defines.PRESETS.PRESET_NO);
            }
            DialogResult = true;
        }

        /// <summary>
        /// The box's value 0..255, or the value it had when the box does not hold one.
        /// </summary>
        private static byte ReadByte(TextBox box, byte old)
        {
            byte value;
            return byte.TryParse(box.Text, out value) ? value : old;
        }
    }
}
