using CarConfigCtrl;
using Defines;
using Xunit;

namespace welnoRix.Tests
{
    public class CarLayoutTests
    {
        static double[] At(CHANNEL_TYPE type)
        {
            double x, y;
            return CarLayout.GetPosition((int)type, out x, out y) ? new[] { x, y } : null;
        }

        [Fact]
        public void PlacesOutputsByFrontSideAndBandwidth()
        {
            double[] tw = At(CHANNEL_TYPE.CH_FL_TW), md = At(CHANNEL_TYPE.CH_FL_MD), wf = At(CHANNEL_TYPE.CH_FL_WF);
            // one door, tweeter ahead of midrange ahead of woofer
            Assert.True(tw[0] == wf[0] && tw[1] < md[1] && md[1] < wf[1]);
            // right mirrors left; rear behind front; subwoofers behind the rear
            Assert.Equal(new[] { 160 - tw[0], tw[1] }, At(CHANNEL_TYPE.CH_FR_TW));
            Assert.True(At(CHANNEL_TYPE.CH_RL)[1] > md[1] && At(CHANNEL_TYPE.CH_SB)[1] > At(CHANNEL_TYPE.CH_RR)[1]);
            Assert.True(At(CHANNEL_TYPE.CH_SL)[0] < At(CHANNEL_TYPE.CH_SB)[0] && At(CHANNEL_TYPE.CH_SB)[0] < At(CHANNEL_TYPE.CH_SR)[0]);
            // no place: no front code, a bandwidth code past the woofer
            Assert.Null(At(CHANNEL_TYPE.CH_NC));
            Assert.Null(At(CHANNEL_TYPE.CH_FL | (CHANNEL_TYPE)5));
        }
    }
}
