// Crossover data and coefficients; no WPF type here (the tests compile this file by link).
//
// Coefficients: every filter runs at SAMPLE_RATE (48 kHz, fixed) and is built from the analog
// prototype by the bilinear transform, prewarped at the cut-off frequency (k = tan(pi fc / fs)).
// One direction (low pass or high pass) is six values, two sections of three:
//   [0] a1 / 2  [1] a2  [2] order   (first section)
//   [3] a1 / 2  [4] a2  [5] order   (second section)
// a1 and a2 are the section's denominator 1 + a1 z^-1 + a2 z^-2, a1 halved so that both lie in
// [-1, 1) for the Q1.31 packing; order is 0 (pass-through, coefficients 0), 1 (first order,
// a2 = 0) or 2 (second order). The numerator follows from the denominator and the direction
// (unity gain in the pass band): low pass (1 + a1 + a2) / 2^order * (1 + z^-1)^order, high pass
// (1 - a1 + a2) / 2^order * (1 - z^-1)^order.
// Slopes: 6 dB/oct one first-order section, 12 one second-order, 18 first order + second order,
// 24 two second-order. Butterworth Q: 12 dB 0.7071; 18 dB 1.0; 24 dB 0.5412 and 1.3066.
// Linkwitz-Riley: 12 dB Q 0.5; 24 dB two sections of Q 0.7071; it exists only for even orders,
// so Linkwitz-Riley at 6 and 18 dB/oct is the Butterworth filter of that order.
// A direction the filter type does not use, or whose frequency index is negative (unset), is
// six zeros: a pass-through.
using System;
using Defines;

namespace FilterSettingsCtrl
{
    public partial class FilterSettings
    {
        /// <summary>
        /// Sample rate, in Hz, the crossover coefficients are computed for.
        /// </summary>
        public const double SAMPLE_RATE = 48000.0;

        /// <summary>
        /// Crossover frequencies in Hz, indexed by XOSettings.LpFr and HpFr: 20 Hz to 20 kHz, 40 to
        /// a decade (the R40 preferred numbers). The indexes are stored in setup files and in the
        /// unit: never reorder or insert; entries may only be appended.
        /// </summary>
        public static readonly double[] filter_frequencies =
        {
            20, 21.2, 22.4, 23.6, 25, 26.5, 28, 30, 31.5, 33.5,
            35.5, 37.5, 40, 42.5, 45, 47.5, 50, 53, 56, 60,
            63, 67, 71, 75, 80, 85, 90, 95, 100, 106,
            112, 118, 125, 132, 140, 150, 160, 170, 180, 190,
            200, 212, 224, 236, 250, 265, 280, 300, 315, 335,
            355, 375, 400, 425, 450, 475, 500, 530, 560, 600,
            630, 670, 710, 750, 800, 850, 900, 950, 1000, 1060,
            1120, 1180, 1250, 1320, 1400, 1500, 1600, 1700, 1800, 1900,
            2000, 2120, 2240, 2360, 2500, 2650, 2800, 3000, 3150, 3350,
            3550, 3750, 4000, 4250, 4500, 4750, 5000, 5300, 5600, 6000,
            6300, 6700, 7100, 7500, 8000, 8500, 9000, 9500, 10000, 10600,
            11200, 11800, 12500, 13200, 14000, 15000, 16000, 17000, 18000, 19000,
            20000,
        };
    }

    /// <summary>
    /// The reference crossover of one output, from its channel type: a tweeter is high-passed at
    /// 3150 Hz, a midrange band-passed 400-3150 Hz, a mid-high high-passed at 400 Hz, a woofer
    /// low-passed at 3150 Hz (subType 1: nothing or a tweeter above it) or band-passed 63-400 Hz
    /// (subType 0: under a midrange), a subwoofer low-passed at 80 Hz and a full-range output left
    /// full range; all 24 dB/oct. LpFc and HpFc are indexes of FilterSettings.filter_frequencies,
    /// -1 for a direction not in use.
    /// </summary>
    public class ReferenceFilterSettings
    {
        // Indexes of 63, 80, 400 and 3150 Hz in filter_frequencies
        private const int FC_63 = 20;
        private const int FC_80 = 24;
        private const int FC_400 = 52;
        private const int FC_3150 = 88;

        public int FilterType;
        public int FilterModel;
        public int LpFc;
        public int LpSl;
        public int HpFc;
        public int HpSl;

        /// <summary>
        /// loudspeakerType is not needed: the channel type's bandwidth and front name the speaker.
        /// linkwitz picks the model: Linkwitz-Riley when true, Butterworth otherwise.
        /// </summary>
        public ReferenceFilterSettings(int subType, int channelType, int loudspeakerType, bool linkwitz)
        {
            FilterModel = (int)(linkwitz ? FILTERMODELS.LINKWITZ : FILTERMODELS.BUTTERWORTH);
            LpFc = -1;
            HpFc = -1;
            LpSl = (int)FILTERSLOPES.SLOPE_24_DB_OCT;
            HpSl = (int)FILTERSLOPES.SLOPE_24_DB_OCT;

            // A subwoofer front (mono, left or right) has bandwidth code 0, so it is tested first.
            if ((channelType & 0xE0) == (int)SONORFRONT_TYPE.SF_SB)
            {
                LpFc = FC_80;
            }
            else
            {
                switch ((LOUDSPEAKER_BANDWIDTH)(channelType & 0x07))
                {
                    case LOUDSPEAKER_BANDWIDTH.LB_TW:
                        HpFc = FC_3150;
                        break;
                    case LOUDSPEAKER_BANDWIDTH.LB_MD:
                        HpFc = FC_400;
                        LpFc = FC_3150;
                        break;
                    case LOUDSPEAKER_BANDWIDTH.LB_MH:
                        HpFc = FC_400;
                        break;
                    case LOUDSPEAKER_BANDWIDTH.LB_WF:
                        if (subType == 1)
                        {
                            LpFc = FC_3150;
                        }
                        else
                        {
                            HpFc = FC_63;
                            LpFc = FC_400;
                        }
                        break;
                }
            }

            if (LpFc < 0)
            {
                FilterType = (int)((HpFc < 0) ? FILTERTYPES.FULL_RANGE : FILTERTYPES.HIGH_PASS);
            }
            else
            {
                FilterType = (int)((HpFc < 0) ? FILTERTYPES.LOW_PASS : FILTERTYPES.BAND_PASS);
            }
        }

        // Q of each section by slope (0 = first-order section); see the top of the file
        private static readonly double[][] butterworth_q =
        {
            new[] { 0.0 },
            new[] { Math.Sqrt(0.5) },
            new[] { 0.0, 1.0 },
            new[] { 0.5 / Math.Cos(Math.PI / 8), 0.5 / Math.Cos(3 * Math.PI / 8) },
        };

        private static readonly double[][] linkwitz_q =
        {
            butterworth_q[0],
            new[] { 0.5 },
            butterworth_q[2],
            new[] { Math.Sqrt(0.5), Math.Sqrt(0.5) },
        };

        /// <summary>
        /// The six values of the low pass (lp) and the high pass (hp), laid out as the top of this
        /// file says. flag is unused (every caller passes false; the phase travels in
        /// XOSettings.InvertPhase).
        /// </summary>
        public static void CalculateParameters(int type, int model, int lpIndex, int lpSlope, int hpIndex, int hpSlope, bool flag, out float[] lp, out float[] hp)
        {
            lp = Sections((type == (int)FILTERTYPES.LOW_PASS) || (type == (int)FILTERTYPES.BAND_PASS), model, lpIndex, lpSlope);
            hp = Sections((type == (int)FILTERTYPES.HIGH_PASS) || (type == (int)FILTERTYPES.BAND_PASS), model, hpIndex, hpSlope);
        }

        private static float[] Sections(bool used, int model, int index, int slope)
        {
            float[] p = new float[6];
            if (!used || (index < 0))
            {
                return p;
            }

            double k = Math.Tan(Math.PI * FilterSettings.filter_frequencies[index] / FilterSettings.SAMPLE_RATE);
            double[] qs = (model == (int)FILTERMODELS.LINKWITZ) ? linkwitz_q[slope] : butterworth_q[slope];
            for (int s = 0; s < qs.Length; s++)
            {
                double a1, a2;
                if (qs[s] == 0)
                {
                    a1 = (k - 1) / (k + 1);
                    a2 = 0;
                }
                else
                {
                    double n = 1 + k / qs[s] + k * k;
                    a1 = 2 * (k * k - 1) / n;
                    a2 = (1 - k / qs[s] + k * k) / n;
                }
                p[3 * s] = (float)(a1 / 2);
                p[3 * s + 1] = (float)a2;
                p[3 * s + 2] = (qs[s] == 0) ? 1 : 2;
            }
            return p;
        }
    }
}
