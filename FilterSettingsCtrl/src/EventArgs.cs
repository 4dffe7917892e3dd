using System;

namespace FilterSettingsCtrl
{
    public delegate void DelayEventHandler(Object sender, DelayEventArgs e);

    public delegate void XoEventHandler(Object sender, XoEventArgs e);

    /// <summary>
    /// A delay button: the sign of Delay is the step (up or down). Type 1 is the fine delay of the
    /// selected channels, any other Type the distance of the current channel.
    /// </summary>
    public class DelayEventArgs : EventArgs
    {
        public int Delay;
        public int Type;
    }

    /// <summary>
    /// The crossover as the user edited it: Defines.FILTERTYPES and FILTERMODELS, LpFr and HpFr
    /// indexes of FilterSettings.filter_frequencies (-1 unset), slopes 0..3.
    /// </summary>
    public class XoEventArgs : EventArgs
    {
        public int FilterType;
        public int FilterModel;
        public int LpFr;
        public int LpSl;
        public int HpFr;
        public int HpSl;
        public bool InvertPhase;
    }
}
