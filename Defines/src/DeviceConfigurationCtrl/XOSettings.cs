using System;
using Defines;

namespace DeviceConfigurationCtrl
{
    /// <summary>
    /// Crossover of one channel in one preset. LpFr and HpFr index FilterSettings.filter_frequencies
    /// (negative: not set), LpSl and HpSl are Defines.FILTERSLOPES. LpParams and HpParams hold the
    /// packed coefficients the unit runs: entries 0, 1, 3 and 4 in Q1.31, 2 and 5 as integers.
    /// XOLinkLR is -1 for a mono channel and 1 when left and right are linked.
    /// </summary>
    [Serializable()]
    public class XOSettings
    {
        private const int N_PARAMS = 6;

        public int FilterType;
        public int FilterModel;
        public int LpFr;
        public int LpSl;
        public int HpFr;
        public int HpSl;
        public bool InvertPhase;
        public int XOLinkLR;
        public uint[] LpParams;
        public uint[] HpParams;

        public XOSettings()
        {
            FilterType = (int)FILTERTYPES.FULL_RANGE;
            FilterModel = (int)FILTERMODELS.LINKWITZ;
            LpFr = -1;
            LpSl = (int)FILTERSLOPES.SLOPE_24_DB_OCT;
            HpFr = -1;
            HpSl = (int)FILTERSLOPES.SLOPE_24_DB_OCT;
            InvertPhase = false;
            XOLinkLR = -1;
            LpParams = new uint[N_PARAMS];
            HpParams = new uint[N_PARAMS];
        }
    }

    /// <summary>
    /// Delay of one channel in one preset: AbsoluteDelay is the distance in coarse steps,
    /// RelativeDelay the time alignment (the farthest distance less this one), FineDelaySettings
    /// the fine steps added to it (four to a coarse step) and Delay the total sent to the unit.
    /// </summary>
    [Serializable()]
    public class DLSettings
    {
        public int AbsoluteDelay;
        public int RelativeDelay;
        public int FineDelaySettings;
        public uint Delay;
    }
}
