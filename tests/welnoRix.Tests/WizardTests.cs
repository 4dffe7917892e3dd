/*
 * Tests SpeakerLayout, which builds a layout from per-slot speaker types and bridge flags, checks
 * it for warnings and applies it to a DeviceConfiguration's outputs with their left/right and band
 * links. One test rebuilds an offline layout through FromDevice and Apply, one pins the outputs
 * and links of bridged speakers, and one walks the warnings Check returns.
 */
using System;
using DeviceConfigurationCtrl;
using WizardCtrl;
using Xunit;
using T = Defines.CHANNEL_TYPE;

namespace welnoRix.Tests
{
    public class WizardTests
    {
        /// <summary>
        /// Fills nine slots from the start with the given types, the rest left at the default,
        /// marks the first bridges slots bridged and lets SpeakerLayout.Build make the layout.
        /// </summary>
        private static SpeakerOutConfig Layout(int bridges, params T[] speakers)
        {
            T[] types = new T[9];
            bool[] bridged = new bool[9];
            speakers.CopyTo(types, 0);
            for (int k = 0; k < bridges; k++)
                bridged[k] = true;
            return SpeakerLayout.Build(types, bridged);
        }

        /// <summary>
        /// Projects one field of every output into an int array, so whole rows compare at once.
        /// </summary>
        private static int[] Of(DeviceConfiguration dc, Func<OutChannelConfig, int> field)
        {
            return Array.ConvertAll(dc.DeviceIO.OutChannels, c => field(c));
        }

        [Fact]
        public void FinishRebuildsTheOfflineOutputsAndTheirLinks()
        {
            DeviceConfiguration offline = DeviceConfigurationTests.OfflineLayout();
            DeviceConfiguration dc = new DeviceConfiguration();
            SpeakerLayout.Apply(dc, SpeakerLayout.FromDevice(offline));

            // Apply numbers the outputs 0 to 8, enables all unbridged and keeps the offline types;
            // outputs 0 to 7 pair with their neighbour as left/right partner.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, Of(dc, c => c.ChannelIndex));
            Assert.Equal(Of(offline, c => c.ChannelType), Of(dc, c => c.ChannelType));
            Assert.Equal(Of(offline, c => c.LoudspeakerType), Of(dc, c => c.LoudspeakerType));
            Assert.Equal(Of(offline, c => c.CanBridge), Of(dc, c => c.CanBridge));
            Assert.All(dc.DeviceIO.OutChannels, c => Assert.True(c.Enabled && !c.Bridged));
            Assert.Equal(new[] { 1, 0, 3, 2, 5, 4, 7, 6, -1 }, Of(dc, c => c.LeftRightChannelIndex));
            Assert.Equal(new[] { 2, 3, 4, 5, -1, -1, -1, -1, -1 }, Of(dc, c => c.LowerBandChannelIndex));
            Assert.Equal(new[] { -1, -1, 0, 1, 2, 3, -1, -1, -1 }, Of(dc, c => c.HigherBandChannelIndex));
        }

        [Fact]
        public void FinishGivesABridgedSpeakerTwoOutputsAndLinksItsFirst()
        {
            DeviceConfiguration dc = new DeviceConfiguration();
            // Two bridged speakers and three single ones need 2 + 2 + 1 + 1 + 1 = 7 outputs: 0–1
            // for CH_FL_WF, 2–3 for CH_FR_WF, 4 and 5 for the _TW speakers, 6 for CH_SB; 7 and 8
            // stay disabled.
            SpeakerOutConfig sc = Layout(2, T.CH_FL_WF, T.CH_FR_WF, T.CH_FL_TW, T.CH_FR_TW, T.CH_SB);
            Assert.Equal(0, SpeakerLayout.Check(sc));
            SpeakerLayout.Apply(dc, sc);

            Assert.Equal(new[] { 44, 44, 52, 52, 43, 51, 128, 0, 0 }, Of(dc, c => c.ChannelType));
            Assert.Equal(new[] { 33, 33, 33, 33, 36, 36, 8, 0, 0 }, Of(dc, c => c.LoudspeakerType));
            Assert.Equal(new[] { 1, 1, 1, 1, 0, 0, 0, 0, 0 }, Of(dc, c => c.Bridged ? 1 : 0));
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 0, 0 }, Of(dc, c => c.Enabled ? 1 : 0));
            // Only the first output of a bridged pair carries band links: 0 points up to 4 and 4
            // down to 0, while 1 and 3 link only to each other.
            Assert.Equal(new[] { 2, 3, 0, 1, 5, 4, -1, -1, -1 }, Of(dc, c => c.LeftRightChannelIndex));
            Assert.Equal(new[] { -1, -1, -1, -1, 0, 2, -1, -1, -1 }, Of(dc, c => c.LowerBandChannelIndex));
            Assert.Equal(new[] { 4, -1, 5, -1, -1, -1, -1, -1, -1 }, Of(dc, c => c.HigherBandChannelIndex));
        }

        [Fact]
        public void CheckWarnsWhileTheLayoutCannotWork()
        {
            SpeakerOutConfig clash = Layout(0, T.CH_FL, T.CH_FR);
            // Two speakers on the same physical output.
            clash.PhysicalIndex[1] = clash.PhysicalIndex[0];

            Assert.Equal(SpeakerLayout.WRN_NO_SPEAKER, SpeakerLayout.Check(new SpeakerOutConfig()));
            Assert.Equal(SpeakerLayout.WRN_TWICE, SpeakerLayout.Check(Layout(0, T.CH_FL, T.CH_FR, T.CH_FL)));
            Assert.Equal(SpeakerLayout.WRN_NO_PARTNER, SpeakerLayout.Check(Layout(0, T.CH_FL, T.CH_SB)));
            Assert.Equal(SpeakerLayout.WRN_NO_PARTNER, SpeakerLayout.Check(Layout(1, T.CH_FL, T.CH_FR)));
            // Four bridged speakers and two tweeters need 4 × 2 + 2 = 10 outputs, one more than
            // nine.
            Assert.Equal(SpeakerLayout.WRN_NO_OUTPUT, SpeakerLayout.Check(Layout(4, T.CH_FL, T.CH_FR, T.CH_RL, T.CH_RR, T.CH_FL_TW, T.CH_FR_TW)));
            Assert.Equal(SpeakerLayout.WRN_SAME_OUTPUT, SpeakerLayout.Check(clash));
            // Two bridged speakers and CH_CN need 2 × 2 + 1 = 5 outputs, and CH_CN needs no
            // partner, so Check gives 0.
            Assert.Equal(0, SpeakerLayout.Check(Layout(2, T.CH_FL, T.CH_FR, T.CH_CN)));
        }
    }
}
