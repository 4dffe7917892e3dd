using System;
using System.Windows;
using System.Windows.Controls;

using Defines;
using DeviceConfigurationCtrl;
using LanguageCtrl;

namespace WizardCtrl
{
    /// <summary>
    /// Output configuration: for each of nine slots, the speaker it drives (front and band) and
    /// whether it is bridged. After each change OnConfigurationWarning tells whether the layout can
    /// work (WrnId 0) or what keeps it from working (SpeakerLayout.WRN_*).
    /// </summary>
    public partial class ChannelSetup : UserControl
    {
        public delegate void OnConfigurationWarningHandler(object sender, ConfigurationWarningEventArgs e);
        public event OnConfigurationWarningHandler OnConfigurationWarning;

        /// <summary>
        /// The captions; the wizard sets it before Init.
        /// </summary>
        public LanguagePack lp;

        // The speakers offered: every output channel code but the mid-highs of the rear and centre
        private static readonly CHANNEL_TYPE[] SPEAKERS = {
            CHANNEL_TYPE.CH_FL, CHANNEL_TYPE.CH_FL_TW, CHANNEL_TYPE.CH_FL_MH, CHANNEL_TYPE.CH_FL_MD, CHANNEL_TYPE.CH_FL_WF,
            CHANNEL_TYPE.CH_FR, CHANNEL_TYPE.CH_FR_TW, CHANNEL_TYPE.CH_FR_MH, CHANNEL_TYPE.CH_FR_MD, CHANNEL_TYPE.CH_FR_WF,
            CHANNEL_TYPE.CH_RL, CHANNEL_TYPE.CH_RL_TW, CHANNEL_TYPE.CH_RL_WF, CHANNEL_TYPE.CH_RR, CHANNEL_TYPE.CH_RR_TW, CHANNEL_TYPE.CH_RR_WF,
            CHANNEL_TYPE.CH_CN, CHANNEL_TYPE.CH_CN_TW, CHANNEL_TYPE.CH_CN_WF, CHANNEL_TYPE.CH_SB, CHANNEL_TYPE.CH_SL, CHANNEL_TYPE.CH_SR };

        private ComboBox[] speaker = new ComboBox[SpeakerOutConfig.NCHSOUT];
        private CheckBox[] bridged = new CheckBox[SpeakerOutConfig.NCHSOUT];

        public ChannelSetup()
        {
            InitializeComponent();
            for (int k = 0; k < SpeakerOutConfig.NCHSOUT; k++)
            {
                StackPanel row = new StackPanel();
                row.Orientation = Orientation.Horizontal;
                TextBlock number = new TextBlock();
                number.Text = (k + 1).ToString();
                number.Width = 20;
                number.VerticalAlignment = VerticalAlignment.Center;
                speaker[k] = new ComboBox();
                speaker[k].Width = 220;
                speaker[k].Margin = new Thickness(4);
                speaker[k].SelectedValuePath = "Value";
                speaker[k].DisplayMemberPath = "Text";
                speaker[k].SelectionChanged += Setup_Changed;
                bridged[k] = new CheckBox();
                bridged[k].VerticalAlignment = VerticalAlignment.Center;
                bridged[k].Click += Setup_Changed;
                row.Children.Add(number);
                row.Children.Add(speaker[k]);
                row.Children.Add(bridged[k]);
                Rows.Children.Add(row);
            }
        }

        /// <summary>
        /// Shows spkconf, or the speakers of dc's outputs while spkconf has none.
        /// </summary>
        public void Init(DeviceConfiguration dc, SpeakerOutConfig spkconf)
        {
            SpeakerOutConfig sc = (SpeakerLayout.Check(spkconf) == SpeakerLayout.WRN_NO_SPEAKER) ? SpeakerLayout.FromDevice(dc) : spkconf;
            for (int k = 0; k < SpeakerOutConfig.NCHSOUT; k++)
            {
                speaker[k].Items.Clear();
                speaker[k].Items.Add(new MyComboboxItem(0, CHANNEL_TYPE.CHTYP_NONE, lp.GetItem("03", "11FF").Label));
                for (int i = 0; i < SPEAKERS.Length; i++)
                    speaker[k].Items.Add(new MyComboboxItem(i + 1, SPEAKERS[i], GetName(lp, SPEAKERS[i])));
                speaker[k].SelectedValue = sc.ChannelType[k];
                bridged[k].IsChecked = sc.IsBridged[k];
                LanguageManager.SetElementStyle(bridged[k], lp.GetItem("06", "020602"));
            }
            // The page subscribes when Init has returned: it hears this first check.
            Dispatcher.BeginInvoke(new Action(Validate));
        }

        /// <summary>
        /// The layout as chosen, with a first connection of the speakers to the outputs.
        /// </summary>
        public SpeakerOutConfig GetSpeakerConfig()
        {
            CHANNEL_TYPE[] types = new CHANNEL_TYPE[SpeakerOutConfig.NCHSOUT];
            bool[] bridges = new bool[SpeakerOutConfig.NCHSOUT];
            for (int k = 0; k < SpeakerOutConfig.NCHSOUT; k++)
            {
                if (speaker[k].SelectedValue != null)
                    types[k] = (CHANNEL_TYPE)speaker[k].SelectedValue;
                bridges[k] = (bridged[k].IsChecked == true);
            }
            return SpeakerLayout.Build(types, bridges);
        }

        /// <summary>
        /// A speaker's name: its front (03/11XX, XX its front code), then its band (03/10YY, YY its
        /// band code) unless it is full range.
        /// </summary>
        public static string GetName(LanguagePack lp, CHANNEL_TYPE type)
        {
            int front = (int)type & (int)SONORFRONT_TYPE.SF_MASK;
            int band = (int)type & ~(int)SONORFRONT_TYPE.SF_MASK;
            string name = lp.GetItem("03", "11" + front.ToString("X2")).Label;
            if (band != (int)LOUDSPEAKER_BANDWIDTH.LB_FR)
                name += " " + lp.GetItem("03", "10" + band.ToString("D2")).Label;
            return name;
        }

        /// <summary>
        /// Shows the text of warning wrnid (06/0206(10 + wrnid)); 0 clears it.
        /// </summary>
        public static void ShowWarning(TextBlock text, LanguagePack lp, int wrnid)
        {
            LanguageManager.SetElementStyle(text, (wrnid == 0) ? null : lp.GetItem("06", "0206" + (10 + wrnid)));
        }

        private void Validate()
        {
            int wrnid = SpeakerLayout.Check(GetSpeakerConfig());
            ShowWarning(TxtWarning, lp, wrnid);
            if (OnConfigurationWarning != null)
                OnConfigurationWarning.Invoke(this, new ConfigurationWarningEventArgs(wrnid));
        }

        private void Setup_Changed(object sender, RoutedEventArgs e)
        {
            Validate();
        }
    }
}
