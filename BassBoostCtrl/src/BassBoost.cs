using System;
using System.Windows;
using System.Windows.Controls;
using DraggingEqualizerCtrl;

namespace BassBoostCtrl
{
    /// <summary>
    /// The point the bass boost editor shows: X the frequency in Hz, Y the gain in dB, the
    /// bandwidth in octaves.
    /// </summary>
    public class Pinpoint : DeviceConfigurationCtrl.Pinpoint
    {
        public Pinpoint(float x, float y, float bandwidth, byte type) : base(x, y, bandwidth, type)
        {
        }
    }

    /// <summary>
    /// An edit of the bass boost (msgtype 0 while dragging, 1 when a change ends): its one curve in
    /// Filters[0] and Pinpoints[0].
    /// </summary>
    public class EqSettingsEventArgs : DraggingEqualizerCtrl.EqSettingsEventArgs
    {
        public EqSettingsEventArgs(int msgtype, DeviceConfigurationCtrl.Pinpoint[] points) : base(msgtype, points)
        {
        }
    }

    /// <summary>
    /// Bass boost editor: one draggable point, boosting 0 to 12 dB. Tag is the speaker group,
    /// which sets the frequency range: 0 subwoofers 20 to 80 Hz, 1 woofers 40 to 160 Hz.
    /// </summary>
    public class BassBoost : UserControl
    {
        public delegate void EqualizerEventHandler(object sender, EqSettingsEventArgs e);

        public event EqualizerEventHandler EqualizerEvent;

        private EqGraph graph = new EqGraph { FMin = 20.0, FMax = 320.0, GMin = -5.0, GMax = 15.0, DragGMin = 0.0, DragGMax = 12.0 };

        public BassBoost()
        {
            Content = graph;
            graph.Changed += graph_Changed;
        }

        private void graph_Changed(int msgtype)
        {
            if (EqualizerEvent != null)
            {
                EqualizerEvent(this, new EqSettingsEventArgs(msgtype, graph.Points));
            }
        }

        public void LoadSettings(Pinpoint p)
        {
            graph.Points = new DeviceConfigurationCtrl.Pinpoint[] { p };
            graph.Redraw();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TagProperty)
            {
                bool woofers = Convert.ToInt32(Tag) == 1;
                graph.DragFMin = woofers ? 40.0 : 20.0;
                graph.DragFMax = woofers ? 160.0 : 80.0;
            }
        }
    }
}
