/*
 * A WPF control that shows a fixed grid of nine output channel rows, each with a name, a number,
 * mute, solo, fine-delay and phase-invert indicators, and a selection rectangle. SetLanguage loads
 * the localized labels, and SetDeviceConfig stores the device configuration, hides every row and
 * then shows each enabled channel at its logical row. LoadSettings and the SetXxxChannel methods
 * colour the indicators from the configuration. A click on the grid becomes a row, then a physical
 * channel index, which SelectionChanged reports; the rectangles change only when
 * SetChannelSelection is called. Every per-row array is indexed by logical row, while the public
 * methods take physical indices and map them through devconf.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using DeviceConfigurationCtrl;
using LanguageCtrl;
using Defines;

namespace ChannelsListCtrl
{
    /// <summary>
    /// Interaction logic for ChannelsList.xaml
    /// </summary>
    public partial class ChannelsList : UserControl
    {
        /// <summary>
        /// Number of rows in the grid; it sizes every per-row array and the row height used for hit
        /// testing.
        /// </summary>
        public const int NCHSMAX = 9;
        /// <summary>
        /// Raised with ObjEventArgs whose value is an object array holding the clicked physical
        /// index and a bool that is true for a Ctrl-click.
        /// </summary>
        public delegate void SelectionChangedHandler(Object sender, ObjEventArgs e);

        /// <summary>
        /// Carries the help identifier of the clicked help overlay.
        /// </summary>
        public delegate void HelpModeEventHandler(Object sender, HelpEventArgs e);

        // Events
        public event SelectionChangedHandler SelectionChanged;
        public event HelpModeEventHandler HelpModeEvent;

        /// <summary>
        /// Opacity of a mute, solo, fine-delay or invert indicator while its state is off; on
        /// states use full opacity.
        /// </summary>
        const double OPACITY_VALUE = 0.25;

        /// <summary>
        /// Opacity of the help overlay while the pointer is over it; LEAVE_HELP_OPACITY is used at
        /// all other times.
        /// </summary>
        const double ENTER_HELP_OPACITY = 0.3;
        const double LEAVE_HELP_OPACITY = 0.1;


        /// <summary>
        /// Indexed by logical row and holds the physical channel shown there, or -1 when the row is
        /// empty; SetChannelSelection skips rows holding -1.
        /// </summary>
        int[] device_channel_index = new int[NCHSMAX];
        /// <summary>
        /// Selection state per logical row: 0 not selected, 1 the single selection, 2 added by a
        /// Ctrl-click.
        /// </summary>
        int[] channel_selection = new int[NCHSMAX];
        /// <summary>
        /// Stored by SetDeviceConfig and read by the indicator setters, SetChannelSelection and the
        /// click handler to map between physical index and logical row, so those methods need
        /// SetDeviceConfig to have run first.
        /// </summary>
        DeviceConfiguration devconf;

        /// <summary>
        /// Localized label parts that GetChannelName joins; they stay null until SetLanguage runs.
        /// </summary>
        string STR_TWEETER;
        string STR_MID_HI;
        string STR_MIDRANGE;
        string STR_WOOFER;
        string STR_FRONT_LEFT;
        string STR_FRONT_RIGHT;
        string STR_REAR_LEFT;
        string STR_REAR_RIGHT;
        string STR_CENTER;
        string STR_SUBWOOFER;
        string STR_SUBWOOFER_LEFT;
        string STR_SUBWOOFER_RIGHT;

        /// <summary>
        /// Fill of the rectangle for the single selection; Ctrl-click rows keep the fill they
        /// already had.
        /// </summary>
        public readonly Color SELECTED_CHANNEL_COLOR = Color.FromRgb(255, 192, 0);
        public readonly Color MULTI_SELECTION_COLOR = Color.FromRgb(192, 192, 192);

        /// <summary>
        /// The layout is reset at once, so every row stays hidden until a configuration is applied.
        /// </summary>
        public ChannelsList()
        {
            InitializeComponent();

            LayoutReset();
        }

        /// <summary>
        /// Names already on screen are built from these strings when SetDeviceConfig runs, so call
        /// this first; a later language change appears only after the layout is rebuilt.
        /// </summary>
        public void SetLanguage(LanguagePack langpack)
        {
            // All nine name blocks get the same style item.
            LanguageManager.SetElementStyle(Ch1, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch2, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch3, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch4, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch5, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch6, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch7, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch8, langpack.GetItem("03", "0001"));
            LanguageManager.SetElementStyle(Ch9, langpack.GetItem("03", "0001"));

            STR_TWEETER = langpack.GetItem("03", "1003").Label;
            STR_MID_HI = langpack.GetItem("03", "1002").Label;
            STR_MIDRANGE = langpack.GetItem("03", "1001").Label;
            STR_WOOFER = langpack.GetItem("03", "1004").Label;
            STR_FRONT_LEFT = langpack.GetItem("03", "1128").Label;
            STR_FRONT_RIGHT = langpack.GetItem("03", "1130").Label;
            STR_REAR_LEFT = langpack.GetItem("03", "1148").Label;
            STR_REAR_RIGHT = langpack.GetItem("03", "1150").Label;
            STR_CENTER = langpack.GetItem("03", "1160").Label;
            STR_SUBWOOFER = langpack.GetItem("03", "1180").Label;
            STR_SUBWOOFER_LEFT = langpack.GetItem("03", "1188").Label;
            STR_SUBWOOFER_RIGHT = langpack.GetItem("03", "1190").Label;
        }

        /// <summary>
        /// Hides every row and clears the selection and the logical-to-physical map, the same as
        /// LayoutReset.
        /// </summary>
        public void DisableControl()
        {
            LayoutReset();
        }
        /// <summary>
        /// Brings the grid back to the empty state. The ext labels are hidden here along with
        /// everything else.
        /// </summary>
        public void LayoutReset()
        {
            int i;
            TextBlock[] chnames = { Ch1, Ch2, Ch3, Ch4, Ch5, Ch6, Ch7, Ch8, Ch9 };

            TextBlock[] lab_number = { N1, N2, N3, N4, N5, N6, N7, N8, N9 };
            TextBlock[] lab_mute = { m1, m2, m3, m4, m5, m6, m7, m8, m9 };
            TextBlock[] lab_solo = { s1, s2, s3, s4, s5, s6, s7, s8, s9 };

            TextBlock[] lab_fds = { fds1, fds2, fds3, fds4, fds5, fds6, fds7, fds8, fds9 };
            TextBlock[] lab_inv = { inv1, inv2, inv3, inv4, inv5, inv6, inv7, inv8, inv9 };
            TextBlock[] lab_ext = { ext1, ext2, ext3, ext4, ext5, ext6, ext7, ext8, ext9 };

            Rectangle[] ra_selection = { sel1, sel2, sel3, sel4, sel5, sel6, sel7, sel8, sel9 };


            for (i = 0; i < NCHSMAX; i++)
            {

                chnames[i].Visibility = Visibility.Hidden;

                lab_number[i].Visibility = Visibility.Hidden;
                lab_mute[i].Visibility = Visibility.Hidden;
                lab_solo[i].Visibility = Visibility.Hidden;

                lab_fds[i].Visibility = Visibility.Hidden;
                lab_inv[i].Visibility = Visibility.Hidden;
                lab_ext[i].Visibility = Visibility.Hidden;

                ra_selection[i].Visibility = Visibility.Hidden;
                
                // An empty mapping makes SetChannelSelection ignore the row until SetChannelLayout
                // fills it again.
                channel_selection[i] = 0;
                device_channel_index[i] = -1;
            }
        }

        /// <summary>
        /// The reset clears mappings left from an earlier configuration before each physical
        /// channel is laid out again.
        /// </summary>
        public void SetDeviceConfig(DeviceConfiguration dc)
        {

            devconf = dc;

            LayoutReset();

            // Set label

            for (int i = 0; i < NCHSMAX; i++)
            {

                // The loop passes physical indices; SetChannelLayout places each channel at its
                // own logical ChannelIndex row.
                SetChannelLayout(i, dc);
            }
        }

        /// <summary>
        /// The first position bit that matches in the order FL, FR, RL, RR, CN picks the prefix,
        /// and loudspeaker_type picks the suffix. For example, a type with the SF_FL bit set and
        /// loudspeaker_type 33 gives the front-left label, a space and the woofer label. A
        /// loudspeaker_type with no case leaves the prefix and its trailing space only.
        /// </summary>
        public string GetChannelName(int channel_type, int loudspeaker_type)
        { 
            string s = string.Empty;

            // A zero channel type is shown as a placeholder rather than an empty name.
            if (channel_type == 0)
            {
                s = "---";
            }
            else
            {
                // The tests are bitwise, so a type that has several position bits set is named
                // after the first one matched.
                if ((channel_type & (int)SONORFRONT_TYPE.SF_FL) == (int)SONORFRONT_TYPE.SF_FL)
                {
                    s = STR_FRONT_LEFT + ' ';
                    switch (loudspeaker_type)
                    {
                        case 1:
                        case 33:
                        case 65:
                            s += STR_WOOFER;
                            break;
                        case 2:
                        case 34:
                        case 66:
                            s += STR_MIDRANGE;
                            break;
                        case 4:
                        case 36:
                        case 68:
                            s += STR_TWEETER;
                            break;
                        case 19:
                        case 51:
                        case 83:
                            s += STR_WOOFER;
                            break;
                        case 21:
                        case 53:
                        case 85:
                            s += string.Empty;
                            break;
                        case 22:
                        case 54:
                        case 86:
                            s += STR_MID_HI;
                            break;
                        case 23:
                        case 55:
                        case 87:
                            s += string.Empty;
                            break;
                    }
                    return s;
                }
                else if ((channel_type & (int)SONORFRONT_TYPE.SF_FR) == (int)SONORFRONT_TYPE.SF_FR)
                {
                    s = STR_FRONT_RIGHT + ' ';
                    switch (loudspeaker_type)
                    {
                        case 1:
                        case 33:
                        case 65:
                            s += STR_WOOFER;
                            break;
                        case 2:
                        case 34:
                        case 66:
                            s += STR_MIDRANGE;
                            break;
                        case 4:
                        case 36:
                        case 68:
                            s += STR_TWEETER;
                            break;
                        case 19:
                        case 51:
                        case 83:
                            s += STR_WOOFER;
                            break;
                        case 21:
                        case 53:
                        case 85:
                            s += string.Empty;
                            break;
                        case 22:
                        case 54:
                        case 86:
                            s += STR_MID_HI;
                            break;
                        case 23:
                        case 55:
                        case 87:
                            s += string.Empty;
                            break;
                    }
                    return s;
                }
                else if ((channel_type & (int)SONORFRONT_TYPE.SF_RL) == (int)SONORFRONT_TYPE.SF_RL)
                {
                    s = STR_REAR_LEFT + ' ';
                    // The rear branches accept fewer loudspeaker codes than the front ones; any
                    // other code yields the rear label with a trailing space.
                    switch (loudspeaker_type)
                    {
                        case 1:
                        case 33:
                        case 65:
                            s += STR_WOOFER;
                            break;
                        case 4:
                        case 36:
                        case 68:
                            s += STR_TWEETER;
                            break;
                        case 21:
                        case 53:
                        case 85:
                            s += string.Empty;
                            break;
                    }
                    return s;
                }
                else if ((channel_type & (int)SONORFRONT_TYPE.SF_RR) == (int)SONORFRONT_TYPE.SF_RR)
                {
                    s = STR_REAR_RIGHT + ' ';
                    switch (loudspeaker_type)
                    {
                        case 1:
                        case 33:
                        case 65:
                            s += STR_WOOFER;
                            break;
                        case 4:
                        case 36:
                        case 68:
                            s += STR_TWEETER;
                            break;
                        case 21:
                        case 53:
                        case 85:
                            s += string.Empty;
                            break;
                    }
                    return s;
                }
                else if ((channel_type & (int)SONORFRONT_TYPE.SF_CN) == (int)SONORFRONT_TYPE.SF_CN)
                {
                    s = STR_CENTER + ' ';
                    // Only the codes 1, 4, 33, 36 and 21 are recognised for the centre channel.
                    switch (loudspeaker_type)
                    {
                        case 1:
                            s += STR_WOOFER;
                            break;
                        case 4:
                            s += STR_TWEETER;
                            break;
                        case 33:
                            s += STR_WOOFER;
                            break;
                        case 36:
                            s += STR_TWEETER;
                            break;
                        case 21:
                            s += string.Empty;
                            break;
                    }
                    return s;
                }
                else if ((byte)channel_type == (byte)CHANNEL_TYPE.CH_SL)
                {
                    s = STR_SUBWOOFER_LEFT;
                }
                else if ((byte)channel_type == (byte)CHANNEL_TYPE.CH_SR)
                {
                    s = STR_SUBWOOFER_RIGHT;
                }
                else if ((byte)channel_type == (byte)CHANNEL_TYPE.CH_SB)
                {
                    s = STR_SUBWOOFER;
                }
            }
            // Reached for the placeholder, a subwoofer name, or an empty string when no test
            // matched.
            return s;
        }

        /// <summary>
        /// Only enabled physical channels are updated, so a disabled channel keeps its previous
        /// indicators. Delay and inversion come from the current preset, while mute and solo are
        /// per channel. Values are read from dc, but the setters map indices through devconf, so
        /// the two should be the same configuration. The result is always 0.
        /// </summary>
        public int LoadSettings(DeviceConfiguration dc)
        {

            for (int i = 0; i < NCHSMAX; i++)
            {
                if (dc.DeviceIO.OutChannels[i].Enabled)
                {
                    // Any non-zero fine delay setting turns the indicator on.
                    if (dc.ChannelDl[dc.Preset, i].FineDelaySettings != 0)
                        SetFdsChannel(i, true);
                    else
                        SetFdsChannel(i, false);

                    if(dc.ChannelXo[dc.Preset, i].InvertPhase)
                        SetInvChannel(i, true);
                    else
                        SetInvChannel(i, false);

                    if (dc.Mute[i] != 0)
                        SetMuteChannel(i, true);
                    else
                        SetMuteChannel(i, false);

                    if (dc.Solo[i] != 0)
                        SetSoloChannel(i, true);
                    else
                        SetSoloChannel(i, false);
                }
            }

            return 0;
        }

        /// <summary>
        /// Takes a physical index and shows the channel at the logical row given by its
        /// ChannelIndex. Disabled channels are left hidden from the reset.
        /// </summary>
        public void SetChannelLayout(int index, DeviceConfiguration dc){
            // The index must be a valid index into OutChannels; nothing here checks it.
            OutChannelConfig ocfg = dc.DeviceIO.OutChannels[index];


            TextBlock[] chnames = { Ch1, Ch2, Ch3, Ch4, Ch5, Ch6, Ch7, Ch8, Ch9 };

            TextBlock[] lab_number = { N1, N2, N3, N4, N5, N6, N7, N8, N9 };
            TextBlock[] lab_mute = { m1, m2, m3, m4, m5, m6, m7, m8, m9 };
            TextBlock[] lab_solo = { s1, s2, s3, s4, s5, s6, s7, s8, s9 };

            TextBlock[] lab_fds = { fds1, fds2, fds3, fds4, fds5, fds6, fds7, fds8, fds9 };
            TextBlock[] lab_inv = { inv1, inv2, inv3, inv4, inv5, inv6, inv7, inv8, inv9 };

            if (ocfg.Enabled)
            {
                string name = GetChannelName(ocfg.ChannelType, ocfg.LoudspeakerType);

                // This mapping is the only thing that lets SetChannelSelection treat the row as
                // selectable, and it is written for bridged channels too.
                device_channel_index[ocfg.ChannelIndex] = index;

                // visualiza canale di uscita solo se n non è bridged
                if (ocfg.Bridged)
                {
                    // Both halves of a bridged pair show only the row number; the name and
                    // indicators stay hidden.
                    if (ocfg.CanBridge == 1)
                    { /* first of a bridge */
                        lab_number[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                    }
                    else
                    { /* last of a bridge */
                        lab_number[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // The name is assigned only for unbridged channels, so a bridged row keeps its
                    // text hidden.
                    chnames[ocfg.ChannelIndex].Text = name;

                    chnames[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                    lab_number[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                    lab_mute[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                    lab_solo[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                    lab_fds[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                    lab_inv[ocfg.ChannelIndex].Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Takes a physical index and changes the indicator in that channel's logical row: red at
        /// full opacity when muted, white and dimmed otherwise.
        /// </summary>
        public void SetMuteChannel(int index, bool status)
        {
            TextBlock[] lab_mute = { m1, m2, m3, m4, m5, m6, m7, m8, m9 };

            // Physical to logical mapping; a null devconf throws here.
            int logical_index = devconf.DeviceIO.OutChannels[index].ChannelIndex;

            if (status)
            {
                lab_mute[logical_index].Opacity = 1.0;

                lab_mute[logical_index].Foreground = Brushes.Red;
            }
            else
            {
                lab_mute[logical_index].Opacity = OPACITY_VALUE;

                lab_mute[logical_index].Foreground = Brushes.White;
            }
        }

        /// <summary>
        /// Works the same way as SetMuteChannel, with light green for the on state.
        /// </summary>
        public void SetSoloChannel(int index, bool status)
        {
            TextBlock[] lab_solo = { s1, s2, s3, s4, s5, s6, s7, s8, s9 };

            int logical_index = devconf.DeviceIO.OutChannels[index].ChannelIndex;

            if (status)
            {
                lab_solo[logical_index].Opacity = 1.0;

                lab_solo[logical_index].Foreground = Brushes.LightGreen;
            }
            else
            {
                lab_solo[logical_index].Opacity = OPACITY_VALUE;

                lab_solo[logical_index].Foreground = Brushes.White;
            }
        }

        /// <summary>
        /// Works the same way as SetMuteChannel, with yellow for the on state.
        /// </summary>
        public void SetFdsChannel(int index, bool status)
        {
            TextBlock[] lab_fds = { fds1, fds2, fds3, fds4, fds5, fds6, fds7, fds8, fds9 };

            int logical_index = devconf.DeviceIO.OutChannels[index].ChannelIndex;

            if (status)
            {
                lab_fds[logical_index].Opacity = 1.0;

                lab_fds[logical_index].Foreground = Brushes.Yellow;
            }
            else
            {
                lab_fds[logical_index].Opacity = OPACITY_VALUE;

                lab_fds[logical_index].Foreground = Brushes.White;
            }
        }

        /// <summary>
        /// Works the same way as SetMuteChannel, with yellow for the on state.
        /// </summary>
        public void SetInvChannel(int index, bool status)
        {
            TextBlock[] lab_inv = { inv1, inv2, inv3, inv4, inv5, inv6, inv7, inv8, inv9 };

            int logical_index = devconf.DeviceIO.OutChannels[index].ChannelIndex;

            if (status)
            {
                lab_inv[logical_index].Opacity = 1.0;

                lab_inv[logical_index].Foreground = Brushes.Yellow;
            }
            else
            {
                lab_inv[logical_index].Opacity = OPACITY_VALUE;

                lab_inv[logical_index].Foreground = Brushes.White;
            }
        }

        /// <summary>
        /// Applies a selection for a physical index. A plain selection makes the target row the
        /// only state-1 row and clears all others. A multiple selection toggles only the target row
        /// between 0 and 2. Rows with no mapping are never touched.
        /// </summary>
        public void SetChannelSelection(int index, bool multiple)
        {
            Rectangle[] ra_selection = { sel1, sel2, sel3, sel4, sel5, sel6, sel7, sel8, sel9 };

            for (int i = 0; i < NCHSMAX; i++)
            {
                // viene visualizzata la selection area?
                if (device_channel_index[i] != -1)
                {
                    // A single selection rewrites every mapped row, so earlier Ctrl-click rows are
                    // cleared too.
                    if (!multiple)
                    {
                        if (i == devconf.DeviceIO.OutChannels[index].ChannelIndex)
                        {
                            // The selection colour is set on every single-selection pass because a
                            // Ctrl-click does not change the fill.
                            ra_selection[i].Fill = new SolidColorBrush(SELECTED_CHANNEL_COLOR);

                            ra_selection[i].Visibility = Visibility.Visible;
                            channel_selection[i] = 1;
                        }
                        else
                        {
                            // Cleared rows get the grey fill ahead of time, so a later Ctrl-click
                            // shows them in grey.
                            ra_selection[i].Fill = new SolidColorBrush(MULTI_SELECTION_COLOR);

                            ra_selection[i].Visibility = Visibility.Hidden;
                            channel_selection[i] = 0;
                        }
                    }
                    else
                    {
                        // Only the target row changes in multiple mode; every other row keeps its
                        // state.
                        if (i == devconf.DeviceIO.OutChannels[index].ChannelIndex)
                        {
                            // A row in state 1 matches neither branch, so Ctrl-clicking the
                            // current single selection leaves it unchanged.
                            if (channel_selection[i] == 0)
                            {
                                ra_selection[i].Visibility = Visibility.Visible;
                                channel_selection[i] = 2;
                            }
                            else if (channel_selection[i] == 2)
                            {
                                ra_selection[i].Visibility = Visibility.Hidden;
                                channel_selection[i] = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the logical row of the state-1 selection, not a physical index, or -1 when there
        /// is none; rows in state 2 are ignored.
        /// </summary>
        public int GetSelectedChannel()
        {
            for (int i = 0; i < this.channel_selection.Length; i++)
            {
                if (channel_selection[i] == 1)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the live array rather than a copy, so a caller that writes to it changes the
        /// state SetChannelSelection depends on.
        /// </summary>
        public int[] ChannelSelection
        {
            get { return channel_selection; }
        }

        /// <summary>
        /// Only notifies listeners and does not change the rectangles; the visual state changes
        /// only through SetChannelSelection. Nothing is sent when eventraised is false or no
        /// handler is attached.
        /// </summary>
        public void SelectChannel(int index, bool multiple, bool eventraised)
        {
            if ((SelectionChanged != null) & eventraised)
            {
                ObjEventArgs arg = new ObjEventArgs();
                arg.value = new object[] { index, multiple };
                SelectionChanged(this, arg);
            }
        }

        /// <summary>
        /// Turns a click into a logical row, maps it to a physical channel and reports it unless
        /// the channel is out of range, disabled or has a zero type.
        /// </summary>
        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            double ht = ((Border)sender).ActualHeight;

            Point p = e.GetPosition((Border)sender);


            // Rows have equal height. For example, with a height of 270 each row is 30 high, and a
            // click at Y = 95 gives 95 / 30 = 3.16, which truncates to row 3.
            int row = (int)(p.Y / (ht / NCHSMAX));

            // traduce l'indice logico in indice fisico

            int index = devconf.DeviceIO.GetPhysicalIndex(row);

            // The range check comes after the mapping, so any out-of-range physical index returned
            // for the row is dropped here.
            if ((index >= 0) && (index < NCHSMAX))
            {
                if (devconf.DeviceIO.OutChannels[index].Enabled == true)
                {
                    if (devconf.DeviceIO.OutChannels[index].ChannelType != 0)
                    {

                        // A click on the second half of a bridged pair (CanBridge -1) is moved
                        // back one index, so the pair is always reported by its first physical
                        // channel.
                        if (devconf.DeviceIO.OutChannels[index].Bridged)
                        {
                            if (devconf.DeviceIO.OutChannels[index].CanBridge == -1)
                            {
                                // last of a bridge, selected first of the bridge
                                index--;
                            }
                        }

                        // Guards against the step back producing -1 when the channel was at
                        // physical index 0.
                        if (index >= 0)
                        {
                            // Holding either Ctrl key makes the click a multiple selection.
                            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                            {
                                this.SelectChannel(index, true, true);
                            }
                            else
                            {
                                this.SelectChannel(index, false, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows a cross cursor while either Ctrl key is held, as a hint that a click will add to
        /// the selection; the checks avoid assigning the cursor on every move.
        /// </summary>
        private void UserControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (this.Cursor != Cursors.Cross)
                    this.Cursor = Cursors.Cross;
            }
            else
            {
                if (this.Cursor != Cursors.Arrow)
                    this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// The overlay always starts dim; it is visible only while help mode is on.
        /// </summary>
        public void HelpMode(bool status)
        {

            if (status)
            {
                HelpHighlights.Opacity = LEAVE_HELP_OPACITY;
                HelpHighlights.Visibility = Visibility.Visible;
            }
            else
            {
                HelpHighlights.Opacity = LEAVE_HELP_OPACITY;
                HelpHighlights.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Brightens the help overlay under the pointer to show it can be clicked.
        /// </summary>
        private void HelpHighlights_MouseEnter(object sender, MouseEventArgs e)
        {

            ((Rectangle)sender).Opacity = ENTER_HELP_OPACITY;
        }

        /// <summary>
        /// Puts the overlay back to the dim level set when help mode began.
        /// </summary>
        private void HelpHighlights_MouseLeave(object sender, MouseEventArgs e)
        {

            ((Rectangle)sender).Opacity = LEAVE_HELP_OPACITY;
        }

        /// <summary>
        /// A click on the overlay raises HelpModeEvent with this control's fixed help identifier;
        /// nothing is sent when no handler is attached.
        /// </summary>
        private void HelpHighlights_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            HelpEventArgs arg = new HelpEventArgs("0000000000000302");

            if (HelpModeEvent != null)
            {
                HelpModeEvent(this, arg);
            }
        }
    }
}
