/*
 * Checks EqMath, the math behind the equalizer and crossover curves: a flat equalizer, a single
 * peak at its centre, and crossover levels at the corner frequencies.
 */
using Defines;
using DeviceConfigurationCtrl;
using DraggingEqualizerCtrl;
using Xunit;

namespace welnoRix.Tests
{
    public class EqMathTests
    {
        [Fact]
        public void FlatEqualizerIsZeroEverywhere()
        {
            EQSettings eq = new EQSettings();
            // A one-octave pinpoint stands for the model's one-octave section
            Assert.Equal(BiquadParams.OCTAVE_Q, EqMath.ToBiquad(eq.Pinpoints[0]).P3, 4);
            // Default pinpoints give 0 dB at the low end, the middle and the top of the audio
            // range.
            foreach (double f in new double[] { 20.0, 1000.0, 20000.0 })
            {
                Assert.Equal(0.0, EqMath.EqDb(eq.Pinpoints, f), 6);
            }
        }

        [Fact]
        public void PeakHasItsGainAtItsCentre()
        {
            Pinpoint[] points = { new Pinpoint(12000.0f, -9.0f, 0.5f, BiquadParams.PEAKING) };
            Assert.Equal(-9.0, EqMath.EqDb(points, 12000.0), 4);
        }

        [Fact]
        public void CrossoverCornerLevels()
        {
            FilterParams xo = new FilterParams { FilterType = (int)FILTERTYPES.BAND_PASS, FilterModel = (int)FILTERMODELS.BUTTERWORTH, LPFc = 2000.0, LPOrd = 2, HPFc = 100.0, HPOrd = 3 };
            // Butterworth corners sit at 20 log10(1/√2) = -3.01 dB, both at the 2 kHz low-pass
            // edge and at the 100 Hz high-pass edge. Linkwitz puts the corner at 20 log10(1/2) =
            // -6.02 dB.
            Assert.Equal(-3.01, EqMath.CrossoverDb(xo, 2000.0), 2);
            Assert.Equal(-3.01, EqMath.CrossoverDb(xo, 100.0), 2);
            xo.FilterModel = (int)FILTERMODELS.LINKWITZ;
            Assert.Equal(-6.02, EqMath.CrossoverDb(xo, 2000.0), 2);
            // A low pass alone, measured at 100 Hz far below its 2 kHz corner, is within a tenth
            // of a dB of 0. Full range is exactly 0.
            xo.FilterType = (int)FILTERTYPES.LOW_PASS;
            Assert.Equal(0.0, EqMath.CrossoverDb(xo, 100.0), 1);
            xo.FilterType = (int)FILTERTYPES.FULL_RANGE;
            Assert.Equal(0.0, EqMath.CrossoverDb(xo, 2000.0));
            // Unset corners draw flat
            Assert.Equal(0.0, EqMath.CrossoverDb(new FilterParams { FilterType = (int)FILTERTYPES.BAND_PASS, LPOrd = 4, HPOrd = 4 }, 20.0));
        }
    }
}
