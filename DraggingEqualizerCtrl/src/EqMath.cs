using System;
using Defines;
using DeviceConfigurationCtrl;

namespace DraggingEqualizerCtrl
{
    /// <summary>
    /// Crossover of a channel as the graph draws it: FilterType and FilterModel as in XOSettings,
    /// LPFc and HPFc in Hz, LPOrd and HPOrd the orders (6 dB/oct each). The default corner
    /// frequencies (no low pass, no high pass) draw a flat curve.
    /// </summary>
    public class FilterParams
    {
        public int FilterType;
        public int FilterModel;
        public double LPFc = double.PositiveInfinity;
        public double HPFc = 0.0;
        public int LPOrd;
        public int HPOrd;
        public bool InvertPhase;
    }

    /// <summary>
    /// Curve math of the graphs, free of WPF: the section a pinpoint stands for and the level in
    /// dB of the sections and of a crossover at a frequency.
    /// </summary>
    internal static class EqMath
    {
        /// <summary>
        /// Sample rate the sections are drawn at, in Hz.
        /// </summary>
        private const double FS = 48000.0;

        /// <summary>
        /// The peaking section of a pinpoint, its Q from the bandwidth in octaves:
        /// 1/Q = 2 sinh(ln2 / 2 * bandwidth).
        /// </summary>
        public static BiquadParams ToBiquad(Pinpoint p)
        {
            double q = 1.0 / (2.0 * Math.Sinh(Math.Log(2.0) / 2.0 * p.Bandwidth));
            return new BiquadParams(p.PinpointType, (float)p.Position.X, (float)p.Position.Y, (float)q);
        }

        /// <summary>
        /// Level in dB at f of a peaking section (cookbook biquad at FS).
        /// </summary>
        public static double PeakDb(BiquadParams b, double f)
        {
            double a = Math.Pow(10.0, b.P2 / 40.0);
            double w0 = 2.0 * Math.PI * b.P1 / FS;
            double alpha = Math.Sin(w0) / (2.0 * b.P3);
            double c = -2.0 * Math.Cos(w0);
            double w = 2.0 * Math.PI * f / FS;
            return 10.0 * Math.Log10(Power(1.0 + alpha * a, c, 1.0 - alpha * a, w) / Power(1.0 + alpha / a, c, 1.0 - alpha / a, w));
        }

        /// <summary>
        /// |k0 + k1 e^-jw + k2 e^-2jw|^2
        /// </summary>
        private static double Power(double k0, double k1, double k2, double w)
        {
            double re = k0 + k1 * Math.Cos(w) + k2 * Math.Cos(2.0 * w);
            double im = k1 * Math.Sin(w) + k2 * Math.Sin(2.0 * w);
            return re * re + im * im;
        }

        /// <summary>
        /// Level in dB at f of the pinpoints' sections in series; no pinpoints give 0 dB.
        /// </summary>
        public static double EqDb(Pinpoint[] points, double f)
        {
            double db = 0.0;
            if (points != null)
            {
                foreach (Pinpoint p in points)
                {
                    db += PeakDb(ToBiquad(p), f);
                }
            }
            return db;
        }

        /// <summary>
        /// Level in dB at f of a crossover; none gives 0 dB. Bit 0 of FilterType (LOW_PASS) turns
        /// the low pass on, bit 1 (HIGH_PASS) the high pass; BAND_PASS has both.
        /// </summary>
        public static double CrossoverDb(FilterParams x, double f)
        {
            double db = 0.0;
            if (x != null)
            {
                if ((x.FilterType & (int)FILTERTYPES.LOW_PASS) != 0)
                {
                    db += PassDb(f / x.LPFc, x.LPOrd, x.FilterModel);
                }
                if ((x.FilterType & (int)FILTERTYPES.HIGH_PASS) != 0)
                {
                    db += PassDb(x.HPFc / f, x.HPOrd, x.FilterModel);
                }
            }
            return db;
        }

        /// <summary>
        /// Level in dB of a low pass at r = f / fc (a high pass at r = fc / f) of the given order:
        /// Butterworth |H|^2 = 1 / (1 + r^2n), Linkwitz-Riley |H| = 1 / (1 + r^n). Linkwitz-Riley
        /// of an odd order is drawn as the Butterworth the unit runs for it.
        /// </summary>
        private static double PassDb(double r, int order, int model)
        {
            if ((model == (int)FILTERMODELS.BUTTERWORTH) || (order % 2 == 1))
            {
                return -10.0 * Math.Log10(1.0 + Math.Pow(r, 2 * order));
            }
            return -20.0 * Math.Log10(1.0 + Math.Pow(r, order));
        }
    }
}
