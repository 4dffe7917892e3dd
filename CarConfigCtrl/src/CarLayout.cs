using Defines;

namespace CarConfigCtrl
{
    /// <summary>
    /// Where the car view puts an output: the centre of its mark on the 160 x 320 top view of the
    /// car, front up and the car's left on the left.
    /// </summary>
    public static class CarLayout
    {
        // Offset along the car by bandwidth code (bits 0-2): full range, midrange, mid-high,
        // tweeter, woofer. Tweeters sit forward of the place, woofers behind it.
        static readonly double[] band_offset = { 0, 0, -18, -36, 18 };

        /// <summary>
        /// False for a type with no place on the car: none, unknown, or a bandwidth code past the
        /// woofer.
        /// </summary>
        public static bool GetPosition(int channel_type, out double x, out double y)
        {
            x = 0;
            y = 0;
            int band = channel_type & 0x07;
            if (band >= band_offset.Length)
            {
                return false;
            }

            // The front code (bits 5-7) with the side bits (3-4)
            switch (channel_type & (int)SONORFRONT_TYPE.SF_MASK)
            {
                case (int)SONORFRONT_TYPE.SF_FL: x = 22; y = 110; break;
                case (int)SONORFRONT_TYPE.SF_FR: x = 138; y = 110; break;
                case (int)SONORFRONT_TYPE.SF_RL: x = 22; y = 220; break;
                case (int)SONORFRONT_TYPE.SF_RR: x = 138; y = 220; break;
                case (int)SONORFRONT_TYPE.SF_CN: x = 80; y = 70; break;
                case (int)SONORFRONT_TYPE.SF_SB: x = 80; y = 292; break;
                case (int)SONORFRONT_TYPE.SF_SL: x = 56; y = 292; break;
                case (int)SONORFRONT_TYPE.SF_SR: x = 104; y = 292; break;
                default: return false;
            }
            y += band_offset[band];
            return true;
        }
    }
}
