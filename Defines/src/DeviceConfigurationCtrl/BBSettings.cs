using System;

namespace DeviceConfigurationCtrl
{
    /// <summary>
    /// De-equalizer of one front: the sections that flatten the curve of the head unit feeding it.
    /// </summary>
    [Serializable()]
    public class DESettings
    {
        public BiquadParams[] Filters;

        public DESettings()
        {
            ResetFilters();
        }

        /// <summary>
        /// Back to a flat curve, the same bands as a flat equalizer.
        /// </summary>
        public void ResetFilters()
        {
            Filters = new EQSettings().Filters;
        }
    }

    /// <summary>
    /// Bass boost of one preset: entry 0 is the subwoofer group, entry 1 the woofer group.
    /// </summary>
    [Serializable()]
    public class BBSettings
    {
        public BiquadParams[] Filters;
        public Pinpoint[] Pinpoints;

        public BBSettings()
        {
            BBSetDefault();
        }

        /// <summary>
        /// No boost: 0 dB at 40 Hz for the subwoofers and at 60 Hz for the woofers.
        /// </summary>
        public void BBSetDefault()
        {
            Filters = new BiquadParams[] { new BiquadParams(BiquadParams.PEAKING, 40.0f, 0.0f, BiquadParams.OCTAVE_Q), new BiquadParams(BiquadParams.PEAKING, 60.0f, 0.0f, BiquadParams.OCTAVE_Q) };
            Pinpoints = new Pinpoint[] { new Pinpoint(40.0f, 0.0f, 1.0f, BiquadParams.PEAKING), new Pinpoint(60.0f, 0.0f, 1.0f, BiquadParams.PEAKING) };
        }
    }
}
