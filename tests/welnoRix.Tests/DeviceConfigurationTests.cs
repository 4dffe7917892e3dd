/*
 * Checks the preset model of DeviceConfiguration on the nine-output layout built by OfflineLayout,
 * which MessageTests reuses. Each test builds a fresh layout, marks a few cells of the
 * preset-by-channel arrays, calls one operation and reads chosen cells back. The operations
 * covered are copying a preset within a configuration or from a loaded file, resetting a preset or
 * its delays, left-right and band lookups, and finding an output by its list row. Save and Load
 * make setup files with BinaryFormatter, so the round trips go through the same binder the program
 * uses.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DeviceConfigurationCtrl;
using Xunit;

namespace welnoRix.Tests
{
    public class DeviceConfigurationTests
    {
        /// <summary>
        /// The nine outputs the program sets up with no unit attached (OfflineDeviceConfig):
        /// front tweeters, midranges and woofers, rear full range and a subwoofer.
        /// </summary>
        internal static DeviceConfiguration OfflineLayout()
        {
            // Three parallel tables with one entry per output, 0..8. CanBridge alternates 1 and -1
            // over outputs 0..7 and is 0 for output 8.
            byte[] types = { 43, 51, 41, 49, 44, 52, 72, 80, 128 };
            byte[] speakers = { 68, 68, 66, 66, 65, 65, 21, 21, 8 };
            int[] bridges = { 1, -1, 1, -1, 1, -1, 1, -1, 0 };
            DeviceConfiguration dc = new DeviceConfiguration();
            for (int i = 0; i < 9; i++)
            {
                dc.DeviceIO.OutChannels[i].ChannelType = types[i];
                dc.DeviceIO.OutChannels[i].LoudspeakerType = speakers[i];
                dc.DeviceIO.OutChannels[i].CanBridge = bridges[i];
                // Every output starts enabled; some tests below disable one to show what changes.
                dc.DeviceIO.OutChannels[i].Enabled = true;
            }
            return dc;
        }

        /// <summary>
        /// Serializes any object, not only a DeviceConfiguration, so a test can also write a file
        /// that holds a foreign type.
        /// </summary>
        private static byte[] Save(object dc)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, dc);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads a setup or memory file as the program's File and Memories menus do.
        /// </summary>
        private static DeviceConfiguration Load(byte[] file)
        {
            using (MemoryStream stream = new MemoryStream(file))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // The binder is set before Deserialize. A file holding another object type fails
                // with SerializationException, which the round-trip test expects.
                binaryFormatter.Binder = new DeviceConfigurationBinder();
                return (DeviceConfiguration)binaryFormatter.Deserialize(stream);
            }
        }

        [Fact]
        public void CopyMemoryCopiesAPresetWithoutSharingItsArrays()
        {
            DeviceConfiguration dc = OfflineLayout();
            // Marks one cell in each per-preset array of preset 0, channel 2, plus a bass pinpoint
            // of preset 0, so every array CopyMemory handles has a value to trace into preset 3.
            dc.Level[0, 2] = 0.5f;
            dc.ChannelXo[0, 2].LpFr = 17;
            dc.ChannelXo[0, 2].LpParams[1] = 1234;
            dc.ChannelDl[0, 2].AbsoluteDelay = 12;
            dc.ChannelEq[0, 2].Filters[3] = new BiquadParams(0, 500, 6, 2);
            dc.ChannelBb[0].Pinpoints[1] = new Pinpoint(50, 3, 1, 0);

            // The arguments are the source preset, then the target preset: preset 0 is copied into
            // preset 3.
            dc.CopyMemory(0, 3);

            Assert.Equal(0.5f, dc.Level[3, 2]);
            Assert.Equal(17, dc.ChannelXo[3, 2].LpFr);
            Assert.Equal(1234u, dc.ChannelXo[3, 2].LpParams[1]);
            Assert.Equal(12, dc.ChannelDl[3, 2].AbsoluteDelay);
            Assert.Equal(6, dc.ChannelEq[3, 2].Filters[3].P2);
            Assert.Equal(3, dc.ChannelBb[3].Pinpoints[1].Position.Y);
            // These are reference checks: the target's nested arrays must be new arrays, and
            // changing the source afterwards must leave preset 3 at 1234.
            Assert.NotSame(dc.ChannelXo[0, 2].LpParams, dc.ChannelXo[3, 2].LpParams);
            Assert.NotSame(dc.ChannelEq[0, 2].Filters, dc.ChannelEq[3, 2].Filters);
            Assert.NotSame(dc.ChannelBb[0].Pinpoints, dc.ChannelBb[3].Pinpoints);

            dc.ChannelXo[0, 2].LpParams[1] = 1;
            Assert.Equal(1234u, dc.ChannelXo[3, 2].LpParams[1]);
        }

        [Fact]
        public void CopyMemoryIgnoresAPresetPastTheFourPresets()
        {
            DeviceConfiguration dc = OfflineLayout();
            dc.Level[0, 0] = 0.25f;

            // Preset 4 lies past the four presets 0..3. Copying into it, or from it in another
            // configuration, must throw nothing and must leave preset 0 as it was.
            dc.CopyMemory(0, 4);
            dc.CopyMemoryFromFile(4, 0, OfflineLayout());

            Assert.Equal(0.25f, dc.Level[0, 0]);
        }

        [Fact]
        public void ResetCurrentPresetResetsOnlyTheCurrentPreset()
        {
            DeviceConfiguration dc = OfflineLayout();
            // Preset 1 is current, so only row 1 of each per-preset array may change. Every preset
            // first gets the same non-default level, delay and EQ filter, so a reset of the wrong
            // row would show.
            dc.Preset = 1;
            dc.WorkingMode = 1;
            for (int p = 0; p < 4; p++)
            {
                dc.Level[p, 0] = 0.5f;
                dc.ChannelDl[p, 0].AbsoluteDelay = 20;
                dc.ChannelEq[p, 0].Filters[0] = new BiquadParams(0, 31.25f, 9, 1.4f);
            }
            // The reference tables are nine outputs by six values. Output 0 gets 2 in column 0 and
            // 40 in column 4, which the asserts read back as FilterType and HpFr. The hp table
            // gets 0.5 and 2 in columns 0 and 2.
            int[,] reference = new int[9, 6];
            float[,] lp = new float[9, 6];
            float[,] hp = new float[9, 6];
            reference[0, 0] = 2;
            reference[0, 4] = 40;
            hp[0, 0] = 0.5f;
            hp[0, 2] = 2;

            dc.ResetCurrentPreset(reference, lp, hp);

            // After the reset, preset 1 channel 0 has unity level, no delay, zero EQ gain and the
            // link values shown here. The subwoofer output 8 gets EQLinkLR -1.
            Assert.Equal(1.0f, dc.Level[1, 0]);
            Assert.Equal(0, dc.ChannelDl[1, 0].AbsoluteDelay);
            Assert.Equal(0, dc.ChannelEq[1, 0].Filters[0].P2);
            Assert.Equal(0, dc.ChannelEq[1, 0].EQLinkLR);
            Assert.Equal(-1, dc.ChannelEq[1, 8].EQLinkLR);
            Assert.Equal(1, dc.ChannelXo[1, 0].XOLinkLR);
            Assert.Equal(2, dc.ChannelXo[1, 0].FilterType);
            Assert.Equal(40, dc.ChannelXo[1, 0].HpFr);
            // 0x40000000 equals 0.5 × 2^31, so the 0.5 from the hp table lands in HpParams as a
            // Q1.31 word. The 2 from column 2 lands unchanged.
            Assert.Equal(0x40000000u, dc.ChannelXo[1, 0].HpParams[0]);
            Assert.Equal(2u, dc.ChannelXo[1, 0].HpParams[2]);
            // Presets 0, 2 and 3 keep the values set above.
            Assert.Equal(0.5f, dc.Level[0, 0]);
            Assert.Equal(20, dc.ChannelDl[2, 0].AbsoluteDelay);
            Assert.Equal(9, dc.ChannelEq[3, 0].Filters[0].P2);
        }

        [Fact]
        public void MemoryFromACompatibleFileIsCopiedAndAnIncompatibleOneRefused()
        {
            DeviceConfiguration dc = OfflineLayout();
            // A configuration that has gone through Save and Load stands for a file. Its preset 2,
            // channel 5 is then marked.
            DeviceConfiguration loaded = Load(Save(OfflineLayout()));
            loaded.Level[2, 5] = 0.125f;
            loaded.ChannelXo[2, 5].HpFr = 30;

            Assert.True(dc.VerifyDeviceConfigurationCompatibility(loaded));
            // Copies preset 2 of the loaded file into preset 0 here, using a new HpParams array
            // rather than the loaded one.
            dc.CopyMemoryFromFile(2, 0, loaded);
            Assert.Equal(0.125f, dc.Level[0, 5]);
            Assert.Equal(30, dc.ChannelXo[0, 5].HpFr);
            Assert.NotSame(loaded.ChannelXo[2, 5].HpParams, dc.ChannelXo[0, 5].HpParams);

            // Compatibility compares outputs. A different loudspeaker type on output 6, or a
            // different channel type on output 7, refuses the file, but once output 7 is disabled
            // its type no longer matters.
            loaded.DeviceIO.OutChannels[6].LoudspeakerType = 8;
            Assert.False(dc.VerifyDeviceConfigurationCompatibility(loaded));
            loaded.DeviceIO.OutChannels[6].LoudspeakerType = 21;
            loaded.DeviceIO.OutChannels[7].ChannelType = 0x60;
            Assert.False(dc.VerifyDeviceConfigurationCompatibility(loaded));
            loaded.DeviceIO.OutChannels[7].Enabled = false;
            Assert.True(dc.VerifyDeviceConfigurationCompatibility(loaded));
        }

        [Fact]
        public void SetupFileRoundTripKeepsTheSettingsAndCompareEqual()
        {
            DeviceConfiguration dc = OfflineLayout();
            dc.Preset = 2;
            dc.MasterVolume = 0.5f;
            dc.Mute[3] = 1;
            dc.ChannelXo[2, 4].LpFr = 21;
            dc.ChannelEq[1, 1].Pinpoints[2] = new Pinpoint(100, -3, 0.5f, 0);

            // A whole setup file makes the round trip here.
            DeviceConfiguration loaded = Load(Save(dc));

            Assert.Equal(2, loaded.Preset);
            Assert.Equal(21, loaded.ChannelXo[2, 4].LpFr);
            Assert.Equal(-3, loaded.ChannelEq[1, 1].Pinpoints[2].Position.Y);
            Assert.Equal(68, loaded.DeviceIO.OutChannels[0].LoudspeakerType);
            // Mute, MasterVolume and SubwooferVolume come back as zero even though they were set.
            // Equals still reports the two configurations equal, so those values play no part in
            // it.
            Assert.Equal(0, loaded.Mute[3]);
            Assert.Equal(0, loaded.MasterVolume);
            Assert.Equal(0, loaded.SubwooferVolume);
            Assert.True(DeviceConfiguration.Equals(dc, loaded));

            // CreateCopyFrom gives a copy that Equals matches but whose delay settings are its
            // own. A change on the copy makes the two differ and leaves dc at 0.
            DeviceConfiguration copy = DeviceConfiguration.CreateCopyFrom(dc);
            Assert.True(DeviceConfiguration.Equals(dc, copy));
            copy.ChannelDl[0, 0].FineDelaySettings = 3;
            Assert.False(DeviceConfiguration.Equals(dc, copy));
            Assert.Equal(0, dc.ChannelDl[0, 0].FineDelaySettings);

            // A file holding any other object builds nothing.
            Assert.Throws<SerializationException>(() => Load(Save(new Version(1, 2))));
        }

        [Fact]
        public void OfflineLayoutLinksLeftRightAndBands()
        {
            DeviceConfiguration dc = OfflineLayout();

            // Get_LR_ChannelIndex pairs 0 with 1 and 4 with 5 in both directions, finds 6 for 7,
            // and gives -1 for the subwoofer output 8.
            Assert.Equal(1, dc.Get_LR_ChannelIndex(0));
            Assert.Equal(0, dc.Get_LR_ChannelIndex(1));
            Assert.Equal(5, dc.Get_LR_ChannelIndex(4));
            Assert.Equal(6, dc.Get_LR_ChannelIndex(7));
            Assert.Equal(-1, dc.Get_LR_ChannelIndex(8));
            // front left: woofer, midrange, tweeter in bandwidth order
            Assert.Equal(new[] { 4, 2, 0 }, dc.Get_Front_ChannelsIndexes(0));
            // Asked from midrange 3, the right side comes back in the same woofer-to-tweeter
            // order. Rear output 6 and subwoofer output 8 each stand alone in their group.
            Assert.Equal(new[] { 5, 3, 1 }, dc.Get_Front_ChannelsIndexes(3));
            Assert.Equal(new[] { 6 }, dc.Get_Front_ChannelsIndexes(6));
            Assert.Equal(new[] { 8 }, dc.Get_Front_ChannelsIndexes(8));
        }

        [Fact]
        public void BridgedChannelFindsThePartnerOnItsOwnBridge()
        {
            DeviceConfiguration dc = OfflineLayout();
            // a second front-right tweeter, as the first output of another bridge
            dc.DeviceIO.OutChannels[2].ChannelType = 51;
            dc.DeviceIO.OutChannels[0].Bridged = true;
            dc.DeviceIO.OutChannels[0].CanBridge = -1;

            // With output 0 bridged, the partner found is the candidate whose CanBridge equals
            // output 0's own: output 1 for -1, output 2 for 1.
            Assert.Equal(1, dc.Get_LR_ChannelIndex(0));
            dc.DeviceIO.OutChannels[0].CanBridge = 1;
            Assert.Equal(2, dc.Get_LR_ChannelIndex(0));
        }

        [Fact]
        public void ResetDelaysClearsOnePresetAndRefusesAPresetPastFour()
        {
            DeviceConfiguration dc = OfflineLayout();
            for (int p = 0; p < 2; p++)
            {
                dc.ChannelDl[p, 3].AbsoluteDelay = 9;
                dc.ChannelDl[p, 3].RelativeDelay = 4;
                dc.ChannelDl[p, 3].FineDelaySettings = -2;
                dc.ChannelDl[p, 3].Delay = 77;
            }

            // Only preset 1 is reset, and all four of its delay fields go to zero while preset 0
            // keeps its 9. Unlike CopyMemory, which ignores preset 4, this call throws
            // IndexOutOfRangeException for it.
            dc.ResetDelays(1);

            Assert.Equal(0, dc.ChannelDl[1, 3].AbsoluteDelay);
            Assert.Equal(0, dc.ChannelDl[1, 3].RelativeDelay);
            Assert.Equal(0, dc.ChannelDl[1, 3].FineDelaySettings);
            Assert.Equal(0u, dc.ChannelDl[1, 3].Delay);
            Assert.Equal(9, dc.ChannelDl[0, 3].AbsoluteDelay);
            Assert.Throws<IndexOutOfRangeException>(() => dc.ResetDelays(4));
        }

        [Fact]
        public void GetPhysicalIndexFindsTheOutputOnAListRow()
        {
            DeviceConfiguration dc = OfflineLayout();
            // Outputs 2 and 7 swap list rows, output 4 is disabled, and output 5 moves to row 4.
            dc.DeviceIO.OutChannels[2].ChannelIndex = 7;
            dc.DeviceIO.OutChannels[7].ChannelIndex = 2;
            dc.DeviceIO.OutChannels[4].Enabled = false;
            dc.DeviceIO.OutChannels[5].ChannelIndex = 4;

            Assert.Equal(7, dc.DeviceIO.GetPhysicalIndex(2));
            Assert.Equal(2, dc.DeviceIO.GetPhysicalIndex(7));
            // Row 4 finds output 5 because the disabled output 4 is passed over. Rows 5, 9 and -1
            // find no enabled output and give -1.
            Assert.Equal(5, dc.DeviceIO.GetPhysicalIndex(4));
            Assert.Equal(-1, dc.DeviceIO.GetPhysicalIndex(5));
            Assert.Equal(-1, dc.DeviceIO.GetPhysicalIndex(9));
            Assert.Equal(-1, dc.DeviceIO.GetPhysicalIndex(-1));
        }
    }
}
