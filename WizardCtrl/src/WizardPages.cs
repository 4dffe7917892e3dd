/*
 * Holds the wizard pages for input channel assignment, input level setup, output configuration and
 * speaker connection. Each page pairs a UserControl with a WizardPage subclass whose Init sets the
 * four wizard buttons and fills the controls, and whose BtnCommand methods move through the
 * wizard. The pages share state through theWizard.devconf and theWizard.spkconf: the input page
 * writes devconf.DeviceIO and sends the channel types to the parent, the output page replaces
 * spkconf, and the speaker page hands that spkconf to its control. On each page, button 0 is
 * enabled or disabled by a validation check or a warning event, so Next is held back while the
 * setup is invalid.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using LanguageCtrl;

namespace WizardCtrl
{
    /// <summary>
    /// Lets the user map six input channels to channel types and choose a subwoofer composition
    /// mode. Each combo change is written straight into theWizard.devconf.DeviceIO, and button 0
    /// then follows CheckInputConfiguration.
    /// </summary>
    public class WizardPageInputConfiguration : WizardPage
    {
        /// <summary>
        /// Supplies every label on this page, looked up by a section key and an item key.
        /// </summary>
        private LanguagePack lp;

        /// <summary>
        /// Each pair gives the first and last array positions (both inclusive) of ChannelsMapList
        /// that go into a combo. The range 1 to 8 covers the SL and SR entries and leaves out
        /// NO_ASSIGN at position 0.
        /// </summary>
        private int CH1_LIST_INDEX_A = 1;
        private int CH1_LIST_INDEX_B = 8;

        private int CH2_LIST_INDEX_A = 1;
        private int CH2_LIST_INDEX_B = 8;

        /// <summary>
        /// The range 0 to 20 spans all 21 entries, so channels 3 and 4 can also be set to
        /// NO_ASSIGN.
        /// </summary>
        private int CH3_LIST_INDEX_A = 0;
        private int CH3_LIST_INDEX_B = 20;

        private int CH4_LIST_INDEX_A = 0;
        private int CH4_LIST_INDEX_B = 20;

        private int CH5_LIST_INDEX_A = 0;
        private int CH5_LIST_INDEX_B = 20;

        private int CH6_LIST_INDEX_A = 0;
        private int CH6_LIST_INDEX_B = 20;

        /// <summary>
        /// Has exactly 21 slots, which the constructor fills at positions 0 to 20. Init reads these
        /// by position, so reordering the entries changes what each channel combo offers.
        /// </summary>
        private MyComboboxItem[] ChannelsMapList = new MyComboboxItem[21];

        /// <summary>
        /// Builds the shared list of channel choices once per page object. A variant's text is the
        /// base speaker label, a space, then a suffix label; for example, position 2 joins the
        /// "1128" label with the "1003" label.
        /// </summary>
        public WizardPageInputConfiguration(Wizard wizard, int index, UserControl page, LanguagePack langpack) : base(wizard, index, page)
        {
            lp = langpack;

            // The first argument (Index) does not always match the array position; position 2 has
            // Index 4 and position 4 has Index 2. Init selects items by Value, so only the array
            // position and the Value matter to the ranges and filters below.
            ChannelsMapList[0] = new MyComboboxItem(0, Defines.CHANNEL_TYPE.NO_ASSIGN, lp.GetItem("03", "11FF").Label);
            ChannelsMapList[1] = new MyComboboxItem(1, Defines.CHANNEL_TYPE.SL, lp.GetItem("03", "1128").Label);
            ChannelsMapList[2] = new MyComboboxItem(4, Defines.CHANNEL_TYPE.SL_SUBWOOFER_PARALLEL, lp.GetItem("03", "1128").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[3] = new MyComboboxItem(3, Defines.CHANNEL_TYPE.SL_PRE, lp.GetItem("03", "1128").Label + " " + lp.GetItem("03", "1001").Label);
            ChannelsMapList[4] = new MyComboboxItem(2, Defines.CHANNEL_TYPE.SL_SURROUND_PARALLEL, lp.GetItem("03", "1128").Label + " " + lp.GetItem("03", "1004").Label);
            ChannelsMapList[5] = new MyComboboxItem(5, Defines.CHANNEL_TYPE.SR, lp.GetItem("03", "1130").Label);
            ChannelsMapList[6] = new MyComboboxItem(8, Defines.CHANNEL_TYPE.SR_SUBWOOFER_PARALLEL, lp.GetItem("03", "1130").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[7] = new MyComboboxItem(7, Defines.CHANNEL_TYPE.SR_PRE, lp.GetItem("03", "1130").Label + " " + lp.GetItem("03", "1001").Label);
            ChannelsMapList[8] = new MyComboboxItem(6, Defines.CHANNEL_TYPE.SR_SURROUND_PARALLEL, lp.GetItem("03", "1130").Label + " " + lp.GetItem("03", "1004").Label);
            ChannelsMapList[9] = new MyComboboxItem(9, Defines.CHANNEL_TYPE.SC, lp.GetItem("03", "1148").Label);
            ChannelsMapList[10] = new MyComboboxItem(11, Defines.CHANNEL_TYPE.SC_SUBWOOFER_PARALLEL, lp.GetItem("03", "1148").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[11] = new MyComboboxItem(10, Defines.CHANNEL_TYPE.SC_SURROUND_PARALLEL, lp.GetItem("03", "1148").Label + " " + lp.GetItem("03", "1004").Label);
            ChannelsMapList[12] = new MyComboboxItem(12, Defines.CHANNEL_TYPE.SBL, lp.GetItem("03", "1150").Label);
            ChannelsMapList[13] = new MyComboboxItem(14, Defines.CHANNEL_TYPE.SBL_SUBWOOFER_PARALLEL, lp.GetItem("03", "1150").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[14] = new MyComboboxItem(13, Defines.CHANNEL_TYPE.SBL_SURROUND_PARALLEL, lp.GetItem("03", "1150").Label + " " + lp.GetItem("03", "1004").Label);
            ChannelsMapList[15] = new MyComboboxItem(15, Defines.CHANNEL_TYPE.SBR, lp.GetItem("03", "1160").Label);
            ChannelsMapList[16] = new MyComboboxItem(17, Defines.CHANNEL_TYPE.SBR_SUBWOOFER_PARALLEL, lp.GetItem("03", "1160").Label + " " + lp.GetItem("03", "1003").Label);
            ChannelsMapList[17] = new MyComboboxItem(16, Defines.CHANNEL_TYPE.SBR_SURROUND_PARALLEL, lp.GetItem("03", "1160").Label + " " + lp.GetItem("03", "1004").Label);
            ChannelsMapList[18] = new MyComboboxItem(18, Defines.CHANNEL_TYPE.SLH, lp.GetItem("03", "1180").Label);
            ChannelsMapList[19] = new MyComboboxItem(19, Defines.CHANNEL_TYPE.SRH, lp.GetItem("03", "1188").Label);
            ChannelsMapList[20] = new MyComboboxItem(20, Defines.CHANNEL_TYPE.SP, lp.GetItem("03", "1190").Label);
        }

        /// <summary>
        /// Init rebuilds every combo from scratch, resets devconf's input channels to a fixed
        /// default layout, and only then attaches the change handlers. Clearing the items first
        /// keeps repeated calls from duplicating entries.
        /// </summary>
        public override void Init()
        {
            // Buttons 0, 1 and 3 are enabled with labels from section "06". Button 2 is disabled
            // and given null content, which matches the empty BtnCommand3.
            theWizard.SetButtonEnable(0, true);
            theWizard.SetButtonContent(0, lp.GetItem("06", "0103"));

            theWizard.SetButtonEnable(1, true);
            theWizard.SetButtonContent(1, lp.GetItem("06", "0104"));

            theWizard.SetButtonEnable(2, false);
            theWizard.SetButtonContent(2, null);

            theWizard.SetButtonEnable(3, true);
            theWizard.SetButtonContent(3, lp.GetItem("06", "0102"));

            // The body text styling comes from the language pack entry rather than from the XAML.
            LanguageManager.SetElementStyle((Page as PageInputConfiguration).TxtBody, lp.GetItem("06", "020201"));

            (Page as PageInputConfiguration).Ch1.Items.Clear();
            (Page as PageInputConfiguration).Ch1.SelectedValuePath = "Value";
            (Page as PageInputConfiguration).Ch1.DisplayMemberPath = "Text";
            // With the range 1 to 8, channel 1 offers only the SL and SR variants, eight entries
            // in all.
            for (int i = CH1_LIST_INDEX_A; i <= CH1_LIST_INDEX_B; i++)
                (Page as PageInputConfiguration).Ch1.Items.Add(ChannelsMapList[i]);

            (Page as PageInputConfiguration).Ch2.Items.Clear();
            (Page as PageInputConfiguration).Ch2.SelectedValuePath = "Value";
            (Page as PageInputConfiguration).Ch2.DisplayMemberPath = "Text";
            for (int i = CH2_LIST_INDEX_A; i <= CH2_LIST_INDEX_B; i++)
                (Page as PageInputConfiguration).Ch2.Items.Add(ChannelsMapList[i]);

            (Page as PageInputConfiguration).Ch3.Items.Clear();
            (Page as PageInputConfiguration).Ch3.SelectedValuePath = "Value";
            (Page as PageInputConfiguration).Ch3.DisplayMemberPath = "Text";
            // Channels 3 and 4 get the whole list, all 21 entries.
            for (int i = CH3_LIST_INDEX_A; i <= CH3_LIST_INDEX_B; i++)
                (Page as PageInputConfiguration).Ch3.Items.Add(ChannelsMapList[i]);

            (Page as PageInputConfiguration).Ch4.Items.Clear();
            (Page as PageInputConfiguration).Ch4.SelectedValuePath = "Value";
            (Page as PageInputConfiguration).Ch4.DisplayMemberPath = "Text";
            for (int i = CH4_LIST_INDEX_A; i <= CH4_LIST_INDEX_B; i++)
                (Page as PageInputConfiguration).Ch4.Items.Add(ChannelsMapList[i]);

            (Page as PageInputConfiguration).Ch5.Items.Clear();
            (Page as PageInputConfiguration).Ch5.SelectedValuePath = "Value";
            (Page as PageInputConfiguration).Ch5.DisplayMemberPath = "Text";
            // Channel 5 walks all 21 positions but skips the five SUBWOOFER_PARALLEL types, so 21
            // − 5 = 16 entries remain. NO_ASSIGN, the plain types, PRE and the SURROUND_PARALLEL
            // variants stay.
            for (int i = CH5_LIST_INDEX_A; i <= CH5_LIST_INDEX_B; i++)
            {
                // Equals compares the boxed Value against each enum value. Any entry not equal to
                // one of these five passes the check.
                if (!ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SL_SUBWOOFER_PARALLEL) && !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SR_SUBWOOFER_PARALLEL) && 
                    !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SC_SUBWOOFER_PARALLEL) && !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SBL_SUBWOOFER_PARALLEL) && 
                    !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SBR_SUBWOOFER_PARALLEL) )
                    (Page as PageInputConfiguration).Ch5.Items.Add(ChannelsMapList[i]);
            }

            (Page as PageInputConfiguration).Ch6.Items.Clear();
            (Page as PageInputConfiguration).Ch6.SelectedValuePath = "Value";
            (Page as PageInputConfiguration).Ch6.DisplayMemberPath = "Text";
            // The filter is the same as for channel 5, so channels 5 and 6 offer identical
            // 16-entry lists.
            for (int i = CH6_LIST_INDEX_A; i <= CH6_LIST_INDEX_B; i++)
            {
                if (!ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SL_SUBWOOFER_PARALLEL) && !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SR_SUBWOOFER_PARALLEL) &&
                    !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SC_SUBWOOFER_PARALLEL) && !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SBL_SUBWOOFER_PARALLEL) &&
                    !ChannelsMapList[i].Value.Equals(Defines.CHANNEL_TYPE.SBR_SUBWOOFER_PARALLEL))
                    (Page as PageInputConfiguration).Ch6.Items.Add(ChannelsMapList[i]);
            }

            (Page as PageInputConfiguration).SubComp.Items.Clear();
            (Page as PageInputConfiguration).SubComp.SelectedValuePath = "Value";
            (Page as PageInputConfiguration).SubComp.DisplayMemberPath = "Text";

            (Page as PageInputConfiguration).SubComp.Items.Add(
                new MyComboboxItem(
                    0,
                    Defines.SUBWOOFER_COMPOSITION_MODES.PREOUT,
                    lp.GetItem("06", "02020201").Label
                    )
                );
            (Page as PageInputConfiguration).SubComp.Items.Add(
                new MyComboboxItem(
                    1,
                    Defines.SUBWOOFER_COMPOSITION_MODES.PARALLEL,
                    lp.GetItem("06", "02020202").Label
                    )
                );
            (Page as PageInputConfiguration).SubComp.Items.Add(
                new MyComboboxItem(
                    2,
                    Defines.SUBWOOFER_COMPOSITION_MODES.STEREO,
                    lp.GetItem("06", "02020203").Label
                    )
                );
            // The label for the subwoofer composition combo and the label for the ART checkbox
            // both use section "07" entries, unlike the "06" body text.
            LanguageManager.SetElementStyle(
                (Page as PageInputConfiguration).LabelSubComp,
                lp.GetItem("07", "020202")
                );

            LanguageManager.SetElementStyle(
                (Page as PageInputConfiguration).lblArtEnable,
                lp.GetItem("07", "070101")
                );

            // These six defaults must agree with the SelectedValue assignments that follow. Those
            // assignments happen before any handler is attached, so they never write to devconf
            // themselves.
            theWizard.devconf.DeviceIO.InChannels[0].ChannelType = (int)Defines.CHANNEL_TYPE.SL;
            theWizard.devconf.DeviceIO.InChannels[1].ChannelType = (int)Defines.CHANNEL_TYPE.SR;
            theWizard.devconf.DeviceIO.InChannels[2].ChannelType = (int)Defines.CHANNEL_TYPE.SC;
            theWizard.devconf.DeviceIO.InChannels[3].ChannelType = (int)Defines.CHANNEL_TYPE.SBL;
            theWizard.devconf.DeviceIO.InChannels[4].ChannelType = (int)Defines.CHANNEL_TYPE.NO_ASSIGN;
            theWizard.devconf.DeviceIO.InChannels[5].ChannelType = (int)Defines.CHANNEL_TYPE.NO_ASSIGN;

            // PREOUT is the default and matches the SubComp selection set next. Because the
            // handlers are attached only after these selections, setting the initial values
            // triggers no validation, and button 0 stays enabled as set above.
            theWizard.devconf.DeviceIO.SubwooferComposition = (byte)Defines.SUBWOOFER_COMPOSITION_MODES.PREOUT;

            (Page as PageInputConfiguration).Ch1.SelectedValue = Defines.CHANNEL_TYPE.SL;
            (Page as PageInputConfiguration).Ch2.SelectedValue = Defines.CHANNEL_TYPE.SR;
            (Page as PageInputConfiguration).Ch3.SelectedValue = Defines.CHANNEL_TYPE.SC;
            (Page as PageInputConfiguration).Ch4.SelectedValue = Defines.CHANNEL_TYPE.SBL;
            (Page as PageInputConfiguration).Ch5.SelectedValue = Defines.CHANNEL_TYPE.NO_ASSIGN;
            (Page as PageInputConfiguration).Ch6.SelectedValue = Defines.CHANNEL_TYPE.NO_ASSIGN;
            (Page as PageInputConfiguration).SubComp.SelectedValue = Defines.SUBWOOFER_COMPOSITION_MODES.PREOUT;
            (Page as PageInputConfiguration).CheckARTEnable.IsChecked = Convert.ToBoolean(theWizard.devconf.SpkOnEnable);



            (Page as PageInputConfiguration).Ch1.SelectionChanged += Ch1_SelectionChanged;
            (Page as PageInputConfiguration).Ch2.SelectionChanged += Ch2_SelectionChanged;
            (Page as PageInputConfiguration).Ch3.SelectionChanged += Ch3_SelectionChanged;
            (Page as PageInputConfiguration).Ch4.SelectionChanged += Ch4_SelectionChanged;
            (Page as PageInputConfiguration).Ch5.SelectionChanged += Ch5_SelectionChanged;
            (Page as PageInputConfiguration).Ch6.SelectionChanged += Ch6_SelectionChanged;
            (Page as PageInputConfiguration).SubComp.SelectionChanged += SubComp_SelectionChanged;
        }

        /// <summary>
        /// Commits the page. It snapshots the six channel types, settles the subwoofer mode and the
        /// ART flag in devconf, detaches the handlers, sends the channel bytes to the parent, then
        /// advances.
        /// </summary>
        public override void BtnCommand1()
        {
            // Each ChannelType int is cast to byte, so a value above 255 would keep only its low 8
            // bits. The array is built from devconf, which the handlers keep in step with the
            // combos.
            byte[] param = new byte[6] {
                (byte)theWizard.devconf.DeviceIO.InChannels[0].ChannelType,
                (byte)theWizard.devconf.DeviceIO.InChannels[1].ChannelType,
                (byte)theWizard.devconf.DeviceIO.InChannels[2].ChannelType,
                (byte)theWizard.devconf.DeviceIO.InChannels[3].ChannelType,
                (byte)theWizard.devconf.DeviceIO.InChannels[4].ChannelType,
                (byte)theWizard.devconf.DeviceIO.InChannels[5].ChannelType
            };

            // The combo's choice is kept only when NeedSubComp says it applies; otherwise the mode
            // is forced back to PREOUT, the same rule SubComp_SelectionChanged uses.
            if ((Page as PageInputConfiguration).NeedSubComp())
                theWizard.devconf.DeviceIO.SubwooferComposition = Convert.ToByte((Page as PageInputConfiguration).SubComp.SelectedValue);
            else
                theWizard.devconf.DeviceIO.SubwooferComposition = (byte)Defines.SUBWOOFER_COMPOSITION_MODES.PREOUT;

            // IsChecked is a nullable bool, so an indeterminate checkbox maps to 0 here. A checked
            // box converts to 1 and an unchecked box to 0.
            if ((Page as PageInputConfiguration).CheckARTEnable.IsChecked != null)
                theWizard.devconf.SpkOnEnable = Convert.ToByte((Page as PageInputConfiguration).CheckARTEnable.IsChecked);
            else
                theWizard.devconf.SpkOnEnable = 0;

            (Page as PageInputConfiguration).Ch1.SelectionChanged -= Ch1_SelectionChanged;
            (Page as PageInputConfiguration).Ch2.SelectionChanged -= Ch2_SelectionChanged;
            (Page as PageInputConfiguration).Ch3.SelectionChanged -= Ch3_SelectionChanged;
            (Page as PageInputConfiguration).Ch4.SelectionChanged -= Ch4_SelectionChanged;
            (Page as PageInputConfiguration).Ch5.SelectionChanged -= Ch5_SelectionChanged;
            (Page as PageInputConfiguration).Ch6.SelectionChanged -= Ch6_SelectionChanged;
            (Page as PageInputConfiguration).SubComp.SelectionChanged -= SubComp_SelectionChanged;

            // Message id 1 with a zero argument carries only the six channel bytes. The subwoofer
            // mode and the ART flag stay in devconf and are not part of this payload.
            theWizard.SendMessageToParent(1, 0, param);
            // The handlers are removed before this call, so the later Init of another page, or a
            // fresh Init of this one, starts without a leftover subscription.
            theWizard.GoToNextPage();
        }

        /// <summary>
        /// Going back also removes the handlers, because Init adds them again each time it runs.
        /// Without this, every combo change would run its handler twice after a return to this
        /// page.
        /// </summary>
        public override void BtnCommand2()
        {
            (Page as PageInputConfiguration).Ch1.SelectionChanged -= Ch1_SelectionChanged;
            (Page as PageInputConfiguration).Ch2.SelectionChanged -= Ch2_SelectionChanged;
            (Page as PageInputConfiguration).Ch3.SelectionChanged -= Ch3_SelectionChanged;
            (Page as PageInputConfiguration).Ch4.SelectionChanged -= Ch4_SelectionChanged;
            (Page as PageInputConfiguration).Ch5.SelectionChanged -= Ch5_SelectionChanged;
            (Page as PageInputConfiguration).Ch6.SelectionChanged -= Ch6_SelectionChanged;
            (Page as PageInputConfiguration).SubComp.SelectionChanged -= SubComp_SelectionChanged;

            // Changes already made on this page stay in devconf, because the handlers wrote them
            // as they happened.
            theWizard.GoToPrevPage();
        }

        /// <summary>
        /// Button 2 is disabled in Init, so nothing is expected to reach this.
        /// </summary>
        public override void BtnCommand3()
        {
            /* Nothing to do */
        }

        /// <summary>
        /// Unlike the Next and Back paths, cancelling leaves the SelectionChanged handlers
        /// attached.
        /// </summary>
        public override void BtnCommand4()
        {
            theWizard.Cancel();
        }

        /// <summary>
        /// This page reacts to no messages from the parent.
        /// </summary>
        public override void NewIncomingMessage(IncomingMessage msg)
        {
            /* Nothing to do */
        }

        /// <summary>
        /// Each channel handler writes its combo's value into the matching InChannels slot, then
        /// re-runs the page-wide check so button 0 tracks validity. Ch1 writes slot 0 and Ch6
        /// writes slot 5.
        /// </summary>
        private void Ch1_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectedValue is the boxed CHANNEL_TYPE taken from the item's Value, because of
            // SelectedValuePath "Value". It is unboxed to int here, which requires a selection to
            // exist.
            theWizard.devconf.DeviceIO.InChannels[0].ChannelType = (int)(Page as PageInputConfiguration).Ch1.SelectedValue;
            // The check covers all channels, not only this one, so one change can enable or
            // disable button 0 because of a conflict with another channel.
            if ((Page as PageInputConfiguration).CheckInputConfiguration())
                theWizard.SetButtonEnable(0, true);
            else
                theWizard.SetButtonEnable(0, false);
        }

        private void Ch2_SelectionChanged(object sender, RoutedEventArgs e)
        {
            theWizard.devconf.DeviceIO.InChannels[1].ChannelType = (int)(Page as PageInputConfiguration).Ch2.SelectedValue;
            if ((Page as PageInputConfiguration).CheckInputConfiguration())
                theWizard.SetButtonEnable(0, true);
            else
                theWizard.SetButtonEnable(0, false);
        }

        private void Ch3_SelectionChanged(object sender, RoutedEventArgs e)
        {
            theWizard.devconf.DeviceIO.InChannels[2].ChannelType = (int)(Page as PageInputConfiguration).Ch3.SelectedValue;
            if ((Page as PageInputConfiguration).CheckInputConfiguration())
                theWizard.SetButtonEnable(0, true);
            else
                theWizard.SetButtonEnable(0, false);
        }

        private void Ch4_SelectionChanged(object sender, RoutedEventArgs e)
        {
            theWizard.devconf.DeviceIO.InChannels[3].ChannelType = (int)(Page as PageInputConfiguration).Ch4.SelectedValue;
            if ((Page as PageInputConfiguration).CheckInputConfiguration())
                theWizard.SetButtonEnable(0, true);
            else
                theWizard.SetButtonEnable(0, false);
        }

        private void Ch5_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Channel 5 writes slot 4. Its combo never offers SUBWOOFER_PARALLEL types, so this
            // slot can't receive one from the list.
            theWizard.devconf.DeviceIO.InChannels[4].ChannelType = (int)(Page as PageInputConfiguration).Ch5.SelectedValue;
            if ((Page as PageInputConfiguration).CheckInputConfiguration())
                theWizard.SetButtonEnable(0, true);
            else
                theWizard.SetButtonEnable(0, false);
        }

        private void Ch6_SelectionChanged(object sender, RoutedEventArgs e)
        {
            theWizard.devconf.DeviceIO.InChannels[5].ChannelType = (int)(Page as PageInputConfiguration).Ch6.SelectedValue;
            if ((Page as PageInputConfiguration).CheckInputConfiguration())
                theWizard.SetButtonEnable(0, true);
            else
                theWizard.SetButtonEnable(0, false);
        }

        /// <summary>
        /// Stores the subwoofer mode under the same NeedSubComp rule as BtnCommand1, then
        /// revalidates. The choice is therefore overridden with PREOUT whenever the current channel
        /// layout does not need it.
        /// </summary>
        private void SubComp_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Convert.ToByte turns the boxed SUBWOOFER_COMPOSITION_MODES value into its numeric
            // value for the byte field.
            if ((Page as PageInputConfiguration).NeedSubComp())
                theWizard.devconf.DeviceIO.SubwooferComposition = Convert.ToByte((Page as PageInputConfiguration).SubComp.SelectedValue);
            else
                theWizard.devconf.DeviceIO.SubwooferComposition = (byte)Defines.SUBWOOFER_COMPOSITION_MODES.PREOUT;
            if ((Page as PageInputConfiguration).CheckInputConfiguration())
                theWizard.SetButtonEnable(0, true);
            else
                theWizard.SetButtonEnable(0, false);
        }
    }

    /// <summary>
    /// An item for the combo boxes. The combos show Text through DisplayMemberPath and report Value
    /// through SelectedValuePath, so Value is what handlers read back.
    /// </summary>
    public class MyComboboxItem
    {
        public string  Text  { get; set; }
        /// <summary>
        /// Holds an enum value boxed as an object. Callers compare it with Equals or unbox it, so
        /// its runtime type must match the cast used.
        /// </summary>
        public object  Value { get; set; }
        /// <summary>
        /// This is a separate number from the item's position in any list, and nothing shown reads
        /// it.
        /// </summary>
        public int     Index { get; set; }

        /// <summary>
        /// The parameterless form yields an empty item: Index is −1, Value is null and Text is
        /// empty.
        /// </summary>
        public MyComboboxItem()
        {
            Index = -1;
            Value = null;
            Text = String.Empty;
        }

        public MyComboboxItem(int ind, object val, string txt)
        {
            Index = ind;
            Value = val;
            Text  = txt;
        }

        /// <summary>
        /// Returning Text lets the item display its label even where no DisplayMemberPath is set.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

}

/* -------------------------------------------------------------------------- */

namespace WizardCtrl
{
    /// <summary>
    /// PageInputLevelSetup.xaml 的互動邏輯
    /// </summary>
    public partial class PageInputLevelSetup : UserControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML-defined controls, such as TxtBody, that
        /// WizardPageInputLevelSetup styles.
        /// </summary>
        public PageInputLevelSetup()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// A page with only body text and navigation. Its TimerTick forwards a timer's state to the
    /// parent on the UI thread.
    /// </summary>
    public class WizardPageInputLevelSetup : WizardPage
    {
        private LanguagePack lp;

        public WizardPageInputLevelSetup(Wizard wizard, int index, UserControl page, LanguagePack langpack) : base(wizard, index, page)
        {
            lp = langpack;
        }

        /// <summary>
        /// Sets buttons 0, 1 and 3 and the body text. Button 2 is not touched here, so it keeps
        /// whatever state the previous page's Init left.
        /// </summary>
        public override void Init()
        {
            theWizard.SetButtonEnable(0, true);
            theWizard.SetButtonContent(0, lp.GetItem("06", "0103"));

            theWizard.SetButtonEnable(1, true);
            theWizard.SetButtonContent(1, lp.GetItem("06", "0104"));

            theWizard.SetButtonEnable(3, true);
            theWizard.SetButtonContent(3, lp.GetItem("06", "0102"));

            LanguageManager.SetElementStyle((Page as PageInputLevelSetup).TxtBody, lp.GetItem("06", "020301"));
        }

        /// <summary>
        /// Expects stateInfo to be an object array of at least two elements whose first element is
        /// a boxed int. The int becomes the second argument of SendMessageToParent and the second
        /// element the third.
        /// </summary>
        public void TimerTick(Object stateInfo)
        {
            try
            {
                // Invoke blocks until the delegate has run on the dispatcher's thread. An empty
                // argument array is passed because the anonymous delegate takes no parameters.
                theWizard.Dispatcher.Invoke(                                                             // 必需將回呼事件轉成同步事件，不然主Thread會被當掉
                        new Action(
                            delegate
                            {
                                // The timer is stopped before the message is sent, so each tick
                                // that reaches this point sends one id-2 message and stops further
                                // ticks.
                                theWizard.StopTimer();
                                // The casts run inside the delegate, so a wrongly shaped stateInfo
                                // fails there.
                                theWizard.SendMessageToParent(
                                    2,
                                    (int)((Object[])stateInfo)[0],
                                    ((Object[])stateInfo)[1]);
                            }
                        ), new Object[0]
                    );
            }
            catch (System.Exception ex)
            {
                // Any exception caught here, including one thrown by the delegate and passed back
                // through Invoke, is shown in a message box instead of leaving the callback.
                MessageBox.Show(ex.Message);
            }
       }

        /// <summary>
        /// Nothing is saved here; this page does not write devconf or spkconf.
        /// </summary>
        public override void BtnCommand1()
        {
            theWizard.GoToNextPage();
        }

        public override void BtnCommand2()
        {
            theWizard.GoToPrevPage();
        }

        public override void BtnCommand3()
        {
            /* Nothing to do */
        }

        public override void BtnCommand4()
        {
            theWizard.Cancel();
        }

        public override void NewIncomingMessage(IncomingMessage msg)
        {
            /* Nothing to do */
        }

    }
}

/* -------------------------------------------------------------------------- */

namespace WizardCtrl
{
	/// <summary>
	/// PageOutputConfiguration.xaml 的互動邏輯
	/// </summary>
	public partial class PageOutputConfiguration : UserControl
	{
		/// <summary>
		/// InitializeComponent creates the Channels control and TxtBody that
		/// WizardPageOutputConfiguration uses.
		/// </summary>
		public PageOutputConfiguration()
		{
			this.InitializeComponent();
		}
	}

    /// <summary>
    /// Hands devconf and spkconf to the Channels control and writes the control's speaker
    /// configuration back to theWizard.spkconf when the user moves forward.
    /// </summary>
    public class WizardPageOutputConfiguration : WizardPage
    {
        private LanguagePack lp;

        public WizardPageOutputConfiguration(Wizard wizard, int index, UserControl page, LanguagePack langpack) : base(wizard, index, page)
        {
            lp = langpack;
        }

        /// <summary>
        /// Init can run again when the user returns to this page. For that reason the warning
        /// handler is removed before it is added, and Channels is re-initialised from the wizard's
        /// current configs.
        /// </summary>
        public override void Init()
        {
            theWizard.SetButtonEnable(0, true);
            theWizard.SetButtonContent(0, lp.GetItem("06", "0103"));

            theWizard.SetButtonEnable(1, true);
            theWizard.SetButtonContent(1, lp.GetItem("06", "0104"));

            theWizard.SetButtonEnable(2, false);
            theWizard.SetButtonContent(2, null);

            theWizard.SetButtonEnable(3, true);
            theWizard.SetButtonContent(3, lp.GetItem("06", "0102"));

            // The Channels control is initialised from theWizard.devconf and theWizard.spkconf
            // after the body text is styled.
            LanguageManager.SetElementStyle((Page as PageOutputConfiguration).TxtBody, lp.GetItem("06", "020601"));

            (Page as PageOutputConfiguration).Channels.Init(theWizard.devconf, theWizard.spkconf);
            (Page as PageOutputConfiguration).Channels.OnConfigurationWarning -= new ChannelSetup.OnConfigurationWarningHandler(Channels_OnConfigurationWarning);
            (Page as PageOutputConfiguration).Channels.OnConfigurationWarning += new ChannelSetup.OnConfigurationWarningHandler(Channels_OnConfigurationWarning);
        }

        /// <summary>
        /// Replaces theWizard.spkconf with whatever Channels builds. The speaker connection page
        /// later passes that object to its own control.
        /// </summary>
        public void SaveSetup()
        {
            theWizard.spkconf = (Page as PageOutputConfiguration).Channels.GetSpeakerConfig();
        }

        /// <summary>
        /// Button 0 is enabled only when WrnId converts to false, meaning zero. For example, WrnId
        /// 0 enables it and WrnId 3 disables it.
        /// </summary>
        private void Channels_OnConfigurationWarning(Object sender, ConfigurationWarningEventArgs e)
        {
            theWizard.SetButtonEnable(0, !Convert.ToBoolean(e.WrnId));
        }

        /// <summary>
        /// Saving happens only on the forward path, so the next page sees the configuration edited
        /// here.
        /// </summary>
        public override void BtnCommand1()
        {
            SaveSetup();

            theWizard.GoToNextPage();
        }

        /// <summary>
        /// Going back skips SaveSetup, so theWizard.spkconf keeps the value it had before this
        /// page.
        /// </summary>
        public override void BtnCommand2()
        {
            theWizard.GoToPrevPage();
        }

        public override void BtnCommand3()
        {
            /* Nothing to do */
        }

        public override void BtnCommand4()
        {
            theWizard.Cancel();
        }

        public override void NewIncomingMessage(IncomingMessage msg)
        {
            /* Nothing to do */
        }
    }
}

/* -------------------------------------------------------------------------- */

namespace WizardCtrl
{
    /// <summary>
    /// PageSpeakerConnectionSetup.xaml 的互動邏輯
    /// </summary>
    public partial class PageSpeakerConnectionSetup : UserControl
    {
        /// <summary>
        /// InitializeComponent creates the Speakers control and TxtBody used by
        /// WizardPageSpeakerConnectionSetup.
        /// </summary>
        public PageSpeakerConnectionSetup()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Wizard page where each speaker of theWizard.spkconf gets its amplifier output. Next on it
    /// finishes the wizard.
    /// </summary>
    public class WizardPageSpeakerConnectionSetup : WizardPage
    {
        private LanguagePack lp;

        /// <summary>
        /// Unlike the output page, this page wires the Speakers warning event once in the
        /// constructor. Repeated Init calls therefore never add a second handler.
        /// </summary>
        public WizardPageSpeakerConnectionSetup(Wizard wizard, int index, UserControl page, LanguagePack langpack) : base(wizard, index, page)
        {
            // The Speakers control receives the same language pack instance as the page.
            lp = langpack;
            (Page as PageSpeakerConnectionSetup).Speakers.lp = lp;
            (Page as PageSpeakerConnectionSetup).Speakers.OnConfigurationWarning += Speakers_OnConfigurationWarning;
        }

        /// <summary>
        /// Button 0 gets label "0101" here, while the other pages use "0103". The speaker list is
        /// rebuilt from theWizard.spkconf on each entry.
        /// </summary>
        public override void Init()
        {
            theWizard.SetButtonEnable(0, true);
            theWizard.SetButtonContent(0, lp.GetItem("06", "0101"));

            theWizard.SetButtonEnable(1, true);
            theWizard.SetButtonContent(1, lp.GetItem("06", "0104"));

            theWizard.SetButtonEnable(2, false);
            theWizard.SetButtonContent(2, null);

            theWizard.SetButtonEnable(3, true);
            theWizard.SetButtonContent(3, lp.GetItem("06", "0102"));

            // Speakers.Init is handed the spkconf currently held by the wizard, which is the
            // object WizardPageOutputConfiguration.SaveSetup stored if that page moved forward.
            LanguageManager.SetElementStyle((Page as PageSpeakerConnectionSetup).TxtBody, lp.GetItem("06", "020701"));

            (Page as PageSpeakerConnectionSetup).Speakers.Init(theWizard.spkconf);
        }

        private void Speakers_OnConfigurationWarning(Object sender, ConfigurationWarningEventArgs e)
        {
            // This follows the same rule as the output page: button 0 is enabled only while WrnId
            // is 0.
            theWizard.SetButtonEnable(0, e.WrnId == 0);
        }

        /// <summary>
        /// No state is written here; the speaker assignments stay in the configuration object held
        /// by the Speakers control.
        /// </summary>
        public override void BtnCommand1()
        {
            theWizard.GoToNextPage();
        }

        public override void BtnCommand2()
        {
            theWizard.GoToPrevPage();
        }

        public override void BtnCommand3()
        {
            /* Nothing to do */
        }

        /// <summary>
        /// Cancelling leaves the constructor's event subscription in place, because it is tied to
        /// the page object and not to Init.
        /// </summary>
        public override void BtnCommand4()
        {
            theWizard.Cancel();
        }

        /// <summary>
        /// This page ignores messages from the parent.
        /// </summary>
        public override void NewIncomingMessage(IncomingMessage msg)
        {
            /* Nothing to do */
        }
    }
}
