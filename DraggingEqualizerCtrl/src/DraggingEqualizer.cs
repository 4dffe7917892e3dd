using System;
using System.Windows;
using System.Windows.Controls;
using DeviceConfigurationCtrl;
using LanguageCtrl;

namespace DraggingEqualizerCtrl
{
    /// <summary>
    /// An edit of the equalizer. msgtype: 0 while dragging, 1 when a change ends (the pinpoints
    /// are to be stored), 2 the left/right link toggled, 3 the bypass toggled. Filters and
    /// Pinpoints are new objects in every event, since the receiver keeps them. EQBypass is 1 when
    /// bypassed; EQLinkLR is -1 (no partner), 0 or 1 (linked).
    /// </summary>
    public class EqSettingsEventArgs : EventArgs
    {
        public int msgtype;
        public BiquadParams[] Filters;
        public Pinpoint[] Pinpoints;
        public byte EQBypass;
        public int EQLinkLR;

        public EqSettingsEventArgs(int msgtype, Pinpoint[] points)
        {
            this.msgtype = msgtype;
            Pinpoints = Array.ConvertAll(points, p => new Pinpoint((float)p.Position.X, (float)p.Position.Y, p.Bandwidth, p.PinpointType));
            Filters = Array.ConvertAll(Pinpoints, EqMath.ToBiquad);
        }
    }

    /// <summary>
    /// Equalizer panel: the selected channel's bands as draggable points over its crossover curve,
    /// up to three other channels overlaid, a bypass and a left/right link toggle.
    /// </summary>
    public class DraggingEqualizer : UserControl
    {
        public delegate void EqualizerEventHandler(object sender, EqSettingsEventArgs e);

        public event EqualizerEventHandler EqualizerEvent;

        private EqGraph graph = new EqGraph();
        private CheckBox bypass = new CheckBox { Margin = new Thickness(4.0) };
        private CheckBox link = new CheckBox { Margin = new Thickness(4.0) };

        public DraggingEqualizer()
        {
            StackPanel bar = new StackPanel { Orientation = Orientation.Horizontal };
            bar.Children.Add(bypass);
            bar.Children.Add(link);
            DockPanel.SetDock(bar, Dock.Top);
            DockPanel panel = new DockPanel();
            panel.Children.Add(bar);
            panel.Children.Add(graph);
            Content = panel;
            graph.Changed += Raise;
            bypass.Click += bypass_Click;
            link.Click += link_Click;
        }

        private void bypass_Click(object sender, RoutedEventArgs e)
        {
            Raise(3);
        }

        private void link_Click(object sender, RoutedEventArgs e)
        {
            Raise(2);
        }

        private void Raise(int msgtype)
        {
            EqSettingsEventArgs e = new EqSettingsEventArgs(msgtype, graph.Points);
            e.EQBypass = (byte)((bypass.IsChecked == true) ? 1 : 0);
            e.EQLinkLR = (link.Visibility != Visibility.Visible) ? -1 : ((link.IsChecked == true) ? 1 : 0);
            if (EqualizerEvent != null)
            {
                EqualizerEvent(this, e);
            }
        }

        public void SetLanguage(LanguagePack langpack)
        {
            LanguageManager.SetElementStyle(bypass, langpack.GetItem("09", "0901"));
            LanguageManager.SetElementStyle(link, langpack.GetItem("09", "0902"));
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
        /// In help mode the panel is dimmed and takes no edits.
        /// </summary>
        public void HelpMode(bool status)
        {
            Opacity = status ? 0.5 : 1.0;
            IsHitTestVisible = !status;
        }

        /// <summary>
        /// Shows the equalizer of the selected channel in the current preset.
        /// </summary>
        public void LoadSettings(DeviceConfiguration dc)
        {
            EQSettings eq = dc.ChannelEq[dc.Preset, dc.Channel];
            graph.Points = (Pinpoint[])eq.Pinpoints.Clone();
            bypass.IsChecked = dc.EqBypass[dc.Channel] != 0;
            link.IsChecked = eq.EQLinkLR == 1;
            link.Visibility = (eq.EQLinkLR == -1) ? Visibility.Collapsed : Visibility.Visible;
            graph.Redraw();
        }

        /// <summary>
        /// The selected channel's crossover and up to three other channels (crossover and
        /// equalizer together); null leaves a curve out.
        /// </summary>
        public void SetFilterGraphics(FilterParams main, FilterParams o1, FilterParams o2, FilterParams o3, Pinpoint[] e1, Pinpoint[] e2, Pinpoint[] e3)
        {
            FilterParams[] others = { o1, o2, o3 };
            Pinpoint[][] eqs = { e1, e2, e3 };
            graph.Curves.Clear();
            graph.Curves.Add(f => EqMath.CrossoverDb(main, f));
            for (int i = 0; i < others.Length; i++)
            {
                FilterParams xo = others[i];
                Pinpoint[] eq = eqs[i];
                if ((xo != null) || (eq != null))
                {
                    graph.Curves.Add(f => EqMath.CrossoverDb(xo, f) + EqMath.EqDb(eq, f));
                }
            }
            graph.Redraw();
        }
    }
}
