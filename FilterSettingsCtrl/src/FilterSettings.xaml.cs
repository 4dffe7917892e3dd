using System.Windows;
using System.Windows.Controls;
using Defines;
using DeviceConfigurationCtrl;
using LanguageCtrl;

namespace FilterSettingsCtrl
{
    /// <summary>
    /// The crossover and delay panel of the current channel. A crossover edit raises XoEvent, a
    /// delay button DelayEvent; the main window stores and sends both, then reloads the panel.
    /// </summary>
    public partial class FilterSettings : UserControl
    {
        public event DelayEventHandler DelayEvent;
        public event XoEventHandler XoEvent;

        // Set while LoadXOSettings fills the controls, so that filling raises no XoEvent
        bool loading;

        /// <summary>
        /// The combo box items are in the order of the codes they stand for: FILTERTYPES,
        /// FILTERMODELS, FILTERSLOPES and the indexes of filter_frequencies.
        /// </summary>
        public FilterSettings()
        {
            InitializeComponent();

            foreach (double f in filter_frequencies)
            {
                LpFrBox.Items.Add(f + " Hz");
                HpFrBox.Items.Add(f + " Hz");
            }
        }

        public void SetLanguage(LanguagePack langpack)
        {
            LanguageManager.SetElementStyle(XoTitle, langpack.GetItem("05", "0501"));
            LanguageManager.SetElementStyle(TypeFull, langpack.GetItem("05", "0502"));
            LanguageManager.SetElementStyle(TypeLp, langpack.GetItem("05", "0503"));
            LanguageManager.SetElementStyle(TypeHp, langpack.GetItem("05", "0504"));
            LanguageManager.SetElementStyle(TypeBp, langpack.GetItem("05", "0505"));
            LanguageManager.SetElementStyle(LpLabel, langpack.GetItem("05", "0503"));
            LanguageManager.SetElementStyle(HpLabel, langpack.GetItem("05", "0504"));
            LanguageManager.SetElementStyle(PhaseLabel, langpack.GetItem("05", "0506"));
            LanguageManager.SetElementStyle(DlTitle, langpack.GetItem("05", "0507"));
            LanguageManager.SetElementStyle(DistanceLabel, langpack.GetItem("05", "0508"));
            LanguageManager.SetElementStyle(RelativeLabel, langpack.GetItem("05", "0509"));
            LanguageManager.SetElementStyle(FineLabel, langpack.GetItem("05", "0510"));
        }

        public void EnableControl()
        {
            IsEnabled = true;
        }

        public void DisableControl()
        {
            IsEnabled = false;
        }

        /// <summary>
        /// The panel raises no help event; in help mode it only takes no edits.
        /// </summary>
        public void HelpMode(bool status)
        {
            Root.IsHitTestVisible = !status;
        }

        /// <summary>
        /// Shows ChannelXo[Preset, Channel]; a negative frequency index shows no frequency.
        /// </summary>
        public void LoadXOSettings(DeviceConfiguration dc)
        {
            XOSettings xo = dc.ChannelXo[dc.Preset, dc.Channel];

            loading = true;
            TypeBox.SelectedIndex = xo.FilterType;
            ModelBox.SelectedIndex = xo.FilterModel;
            LpFrBox.SelectedIndex = xo.LpFr;
            LpSlBox.SelectedIndex = xo.LpSl;
            HpFrBox.SelectedIndex = xo.HpFr;
            HpSlBox.SelectedIndex = xo.HpSl;
            PhaseBox.SelectedIndex = xo.InvertPhase ? 1 : 0;
            EnableBands();
            loading = false;
        }

        /// <summary>
        /// Shows ChannelDl[Preset, Channel]: distance and fine delay in steps, relative delay in
        /// distance steps.
        /// </summary>
        public void LoadDLSettings(DeviceConfiguration dc)
        {
            DLSettings dl = dc.ChannelDl[dc.Preset, dc.Channel];

            DistanceValue.Text = dl.AbsoluteDelay.ToString();
            RelativeValue.Text = dl.RelativeDelay.ToString();
            FineValue.Text = dl.FineDelaySettings.ToString();
        }

        // Only the directions the filter type uses can be edited
        private void EnableBands()
        {
            bool lp = (TypeBox.SelectedIndex == (int)FILTERTYPES.LOW_PASS) || (TypeBox.SelectedIndex == (int)FILTERTYPES.BAND_PASS);
            bool hp = (TypeBox.SelectedIndex == (int)FILTERTYPES.HIGH_PASS) || (TypeBox.SelectedIndex == (int)FILTERTYPES.BAND_PASS);
            LpFrBox.IsEnabled = lp;
            LpSlBox.IsEnabled = lp;
            HpFrBox.IsEnabled = hp;
            HpSlBox.IsEnabled = hp;
        }

        private void Xo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loading)
            {
                return;
            }
            EnableBands();

            XoEventArgs arg = new XoEventArgs();
            arg.FilterType = TypeBox.SelectedIndex;
            arg.FilterModel = ModelBox.SelectedIndex;
            arg.LpFr = LpFrBox.SelectedIndex;
            arg.LpSl = LpSlBox.SelectedIndex;
            arg.HpFr = HpFrBox.SelectedIndex;
            arg.HpSl = HpSlBox.SelectedIndex;
            arg.InvertPhase = PhaseBox.SelectedIndex == 1;

            if (XoEvent != null)
            {
                XoEvent(this, arg);
            }
        }

        private void Delay_Click(object sender, RoutedEventArgs e)
        {
            DelayEventArgs arg = new DelayEventArgs();
            arg.Delay = ((sender == DistanceUp) || (sender == FineUp)) ? 1 : -1;
            arg.Type = ((sender == FineUp) || (sender == FineDown)) ? 1 : 0;

            if (DelayEvent != null)
            {
                DelayEvent(this, arg);
            }
        }
    }
}
