using System;

namespace LevelsCtrl
{
    /// <summary>
    /// The rules of the level sliders, with no WPF type: the sliders work in dB, the unit and the
    /// configuration in linear gains (20 log10).
    /// </summary>
    public static class LevelMath
    {
        public static double ToLinear(double value_dB)
        {
            return Math.Pow(10.0, value_dB / 20.0);
        }

        public static double ToDb(double value_lin)
        {
            return 20.0 * Math.Log10(value_lin);
        }

        /// <summary>
        /// The slider position for a level: the level kept within minimum..maximum (a gain of 0,
        /// -infinity dB, gives the minimum).
        /// </summary>
        public static double Limit(double value_dB, double minimum, double maximum)
        {
            return Math.Max(minimum, Math.Min(maximum, value_dB));
        }
    }
}
