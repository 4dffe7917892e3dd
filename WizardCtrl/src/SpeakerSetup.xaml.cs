using System.Windows;
using System.Windows.Controls;

using Defines;
using LanguageCtrl;

namespace WizardCtrl
{
    /// <summary>
    /// Speaker connection: one row per speaker of the layout, a subwoofer drawn with its cabinet,
    /// and the amplifier output it is connected to (a pair for a bridged one), written to the
    /// layout's PhysicalIndex. OnConfigurationWarning tells after each change whether the layout
    /// can work (WrnId 0).
    /// </summary>
    public partial class SpeakerSetup : UserControl
    {
        public event ChannelSetup.OnConfigurationWarningHandler OnConfigurationWarning;

        /// <summary>
        /// The captions; its page sets it.
        /// </summary>
        public LanguagePack lp;

        private SpeakerOutConfig sc;

        public SpeakerSetup()
        {
            InitializeComponent();
        }

        public void Init(SpeakerOutConfig spkconf)
        {
            sc = spkconf;
            Rows.Children.Clear();
            for (int k = 0; k < SpeakerOutConfig.NCHSOUT; k++)
            {
                if (sc.ChannelType[k] == CHANNEL_TYPE.CHTYP_NONE)
                    continue;
                StackPanel row = new StackPanel();
                row.Orientation = Orientation.Horizontal;
                if (sc.LoudspeakerType[k] == LOUDSPEAKER_TYPE.LS_SB)
                    row.Children.Add(new Subwoofer());
                TextBlock name = new TextBlock();
                name.Text = ChannelSetup.GetName(lp, sc.ChannelType[k]);
                name.Width = 200;
                name.Margin = new Thickness(4);
                name.VerticalAlignment = VerticalAlignment.Center;
                ComboBox output = new ComboBox();
                output.Width = 80;
                output.Margin = new Thickness(4);
                output.VerticalAlignment = VerticalAlignment.Center;
                output.SelectedValuePath = "Value";
                output.DisplayMemberPath = "Text";
                output.Tag = k;
                // Outputs are numbered from 1; a bridged speaker takes the pairs 1+2 to 7+8.
                int step = sc.IsBridged[k] ? 2 : 1;
                for (int p = 0; p <= SpeakerOutConfig.NCHSOUT - step; p += step)
                    output.Items.Add(new MyComboboxItem(p, p, sc.IsBridged[k] ? (p + 1) + "+" + (p + 2) : (p + 1).ToString()));
                output.SelectedValue = sc.PhysicalIndex[k];
                output.SelectionChanged += Output_SelectionChanged;
                row.Children.Add(name);
                row.Children.Add(output);
                Rows.Children.Add(row);
            }
            Validate();
        }

        private void Validate()
        {
            int wrnid = SpeakerLayout.Check(sc);
            ChannelSetup.ShowWarning(TxtWarning, lp, wrnid);
            if (OnConfigurationWarning != null)
                OnConfigurationWarning.Invoke(this, new ConfigurationWarningEventArgs(wrnid));
        }

        private void Output_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ComboBox output = sender as ComboBox;
            sc.PhysicalIndex[(int)output.Tag] = (int)output.SelectedValue;
            Validate();
        }
    }
}
