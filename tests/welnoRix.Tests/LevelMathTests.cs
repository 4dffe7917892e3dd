using LevelsCtrl;
using Xunit;

namespace welnoRix.Tests
{
    public class LevelMathTests
    {
        /// <summary>
        /// The panel loads a stored gain as 20 log10(gain) and the main window turns linked dB
        /// levels back with 10^(dB/20): a moved slider must report that same gain, and a gain
        /// of 0 (-infinity dB) or one above 0 dB must stop at the slider's ends.
        /// </summary>
        [Fact]
        public void SliderLevelsMatchTheStoredGains()
        {
            Assert.Equal(-6.0206, LevelMath.ToDb(0.5), 4);
            Assert.Equal(0.5, LevelMath.ToLinear(-6.0206), 4);
            Assert.Equal(-40.0, LevelMath.Limit(LevelMath.ToDb(0.0), -40.0, 0.0));
            Assert.Equal(0.0, LevelMath.Limit(LevelMath.ToDb(2.0), -40.0, 0.0));
        }
    }
}
