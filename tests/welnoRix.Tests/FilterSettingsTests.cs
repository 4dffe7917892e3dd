/*
 * Checks the reference crossover coefficients: one Butterworth section traced by hand, the range
 * and order count of every coefficient set, and the corners chosen for each speaker type.
 */
using Defines;
using FilterSettingsCtrl;
using Xunit;

namespace welnoRix.Tests
{
    public class FilterSettingsTests
    {
        [Fact]
        public void ButterworthLowPassSectionAndPassThrough()
        {
            // 12 dB/oct Butterworth at 1 kHz (index 68), 48 kHz: k = tan(pi/48) = 0.0655435,
            // n = 1 + k*sqrt(2) + k^2, a1 = 2(k^2 - 1)/n = -1.8153411, a2 = (1 - k*sqrt(2) + k^2)/n.
            Assert.Equal(1000, FilterSettings.filter_frequencies[68]);
            float[] lp, hp;
            // This is a low pass only, so the hp array must stay all zero.
            ReferenceFilterSettings.CalculateParameters((int)FILTERTYPES.LOW_PASS, (int)FILTERMODELS.BUTTERWORTH, 68, 1, 68, 1, false, out lp, out hp);
            // The first value is a1 halved (-1.8153411 / 2), the second is a2 ≈ 0.8310056 as it
            // stands, and the third is the order 2. The second group of three is unused and stays
            // zero.
            float[] expected = { -0.9076705f, 0.8310056f, 2, 0, 0, 0 };
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal(expected[i], lp[i], 1e-6f);
                Assert.Equal(0, hp[i]);
            }
        }

        [Fact]
        public void EveryCoefficientFitsQ131AndOrdersMatchSlope()
        {
            // Covers both filter models, every frequency index and slopes 0..3, with the same
            // settings on both sides of a band pass.
            for (int model = 0; model < 2; model++)
            {
                for (int f = 0; f < FilterSettings.filter_frequencies.Length; f++)
                {
                    for (int sl = 0; sl < 4; sl++)
                    {
                        float[] lp, hp;
                        ReferenceFilterSettings.CalculateParameters((int)FILTERTYPES.BAND_PASS, model, f, sl, f, sl, false, out lp, out hp);
                        foreach (float[] p in new[] { lp, hp })
                        {
                            // Positions 0, 1, 3 and 4 hold coefficients and must lie in [-1,
                            // 0.99999994], the largest float below 1, so they fit Q1.31. Positions
                            // 2 and 5 hold orders that add up to the slope index plus one.
                            foreach (int i in new[] { 0, 1, 3, 4 })
                            {
                                Assert.InRange(p[i], -1f, 0.99999994f);
                            }
                            Assert.Equal(sl + 1, p[2] + p[5]);
                        }
                    }
                }
            }
        }

        [Fact]
        public void ReferenceCrossoversPerSpeaker()
        {
            // Offline layout types: tweeter 43, midrange 41, woofer 44, subwoofer 128
            ReferenceFilterSettings tw = new ReferenceFilterSettings(0, 43, 68, true);
            // The third argument is each speaker's LoudspeakerType from the offline layout. wf2
            // differs from wf3 only in its first argument.
            ReferenceFilterSettings md = new ReferenceFilterSettings(0, 41, 66, true);
            ReferenceFilterSettings wf3 = new ReferenceFilterSettings(0, 44, 65, true);
            ReferenceFilterSettings wf2 = new ReferenceFilterSettings(1, 44, 65, true);
            ReferenceFilterSettings sb = new ReferenceFilterSettings(0, 128, 8, true);

            // Adjacent bands must meet: the tweeter's high-pass corner equals the midrange's
            // low-pass corner, and the midrange's high-pass equals the woofer's low-pass. With 1
            // as the first argument, the woofer becomes a plain low pass at the tweeter's corner.
            Assert.Equal((int)FILTERTYPES.HIGH_PASS, tw.FilterType);
            Assert.Equal(tw.HpFc, md.LpFc);
            Assert.Equal((int)FILTERTYPES.BAND_PASS, wf3.FilterType);
            Assert.Equal(md.HpFc, wf3.LpFc);
            Assert.Equal((int)FILTERTYPES.LOW_PASS, wf2.FilterType);
            Assert.Equal(tw.HpFc, wf2.LpFc);
            Assert.Equal((int)FILTERTYPES.LOW_PASS, sb.FilterType);
            Assert.Equal(80, FilterSettings.filter_frequencies[sb.LpFc]);
            Assert.Equal((int)FILTERMODELS.LINKWITZ, sb.FilterModel);
        }
    }
}
