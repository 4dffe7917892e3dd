/*
 * Checks the byte messages exchanged with the unit. It covers fixed byte layouts for two float
 * messages and a crossover header, and a round trip of every Build method through its Parse
 * counterpart into a fresh DeviceConfiguration. It also checks that every call returns false when
 * there is no usable device. Message.usbdev is static, so the last test sets it before each pass.
 */
using System.Linq;
using DeviceConfigurationCtrl;
using USBCommCtrl;
using Xunit;

namespace welnoRix.Tests
{
    public class MessageTests
    {
        [Fact]
        public void MessagesAreOpcodeRcodeAndLittleEndianPayload()
        {
            // The layout is the opcode, a zero byte, then the float as four little-endian bytes;
            // 0.5f is 0x3F000000, so it appears as 00 00 00 3F. The channel-level message puts its
            // two index arguments, 2 and 7, after the zero byte and before 1.0f (0x3F800000).
            Assert.Equal(new byte[] { 0x50, 0x00, 0x00, 0x00, 0x00, 0x3F }, Message.BuildFloat(Defines.OPCODES.MSG_MASTER_VOLUME, 0.5f).ToArray());
            Assert.Equal(new byte[] { 0x7E, 0x00, 2, 7, 0x00, 0x00, 0x80, 0x3F }, Message.BuildFloat(Defines.OPCODES.MSG_CHANNEL_LEVEL, 1.0f, 2, 7).ToArray());

            XOSettings xo = new XOSettings();
            xo.FilterType = 3;
            xo.LpFr = 70;
            xo.HpFr = -1;
            xo.LpSl = 2;
            xo.InvertPhase = true;
            xo.LpParams[5] = 0xFFFFFFFF;
            // Only the first eleven bytes are checked: the opcode, the zero byte, preset 1,
            // channel 4, then the leading crossover fields set above.
            byte[] m = Message.BuildXo(1, 4, xo).ToArray();
            Assert.Equal(new byte[] { 0x74, 0x00, 1, 4, 3, 0, 70, 0, 2, 0xFF, 0xFF }, m.Take(11).ToArray());
        }

        [Fact]
        public void WhatDeviceWriteSendsDeviceReadTakesBack()
        {
            DeviceConfiguration dc = DeviceConfigurationTests.OfflineLayout();
            // These values sit at edges that a wrong field width or byte order would break:
            // negative numbers, the top bit of a Q1.31 word, and a delay whose four bytes all
            // differ.
            dc.DeviceIO.OutChannels[3].Bridged = true;
            dc.DeviceIO.OutChannels[3].LeftRightChannelIndex = 2;
            dc.ChannelXo[0, 1].HpFr = -1;
            dc.ChannelXo[0, 1].LpFr = 40;
            dc.ChannelXo[0, 1].XOLinkLR = 1;
            dc.ChannelXo[0, 1].HpParams[1] = 0x80000000;
            dc.ChannelEq[0, 1].Filters[9] = new BiquadParams(0, 16000, -4.5f, 2);
            dc.ChannelEq[0, 1].Pinpoints[9] = new Pinpoint(16000, -4.5f, 0.5f, 0);
            dc.ChannelEq[0, 1].EQLinkLR = -1;
            dc.ChannelDl[0, 1].FineDelaySettings = -3;
            dc.ChannelDl[0, 1].Delay = 0x12345678;
            dc.ChannelBb[0].Pinpoints[1] = new Pinpoint(55, 6, 1, 0);

            DeviceConfiguration back = new DeviceConfiguration();
            byte bypass;
            // Each Parse must accept the bytes from its Build and fill the matching part of back.
            // BuildEq's bypass argument of 1 comes back through the out parameter.
            Assert.True(Message.ParseOutConfig(Message.BuildOutConfig(dc.DeviceIO).ToArray(), back.DeviceIO));
            Assert.True(Message.ParseXo(Message.BuildXo(0, 1, dc.ChannelXo[0, 1]).ToArray(), back.ChannelXo[0, 1]));
            Assert.True(Message.ParseEq(Message.BuildEq(0, 1, dc.ChannelEq[0, 1].Filters, 1).ToArray(), back.ChannelEq[0, 1], out bypass));
            Assert.True(Message.ParseEqInfo(Message.BuildEqInfo(0, 1, dc.ChannelEq[0, 1].Pinpoints, -1).ToArray(), back.ChannelEq[0, 1]));
            Assert.True(Message.ParseDl(Message.BuildDl(0, 1, dc.ChannelDl[0, 1]).ToArray(), back.ChannelDl[0, 1]));
            Assert.True(Message.ParseBb(Message.BuildBb(0, dc.ChannelBb[0]).ToArray(), back.ChannelBb[0]));
            Assert.True(Message.ParseFl(Message.BuildFl(5, dc.FrontDeeq[5]).ToArray(), back.FrontDeeq[5]));
            Assert.Equal(1, bypass);
            // Output 3 keeps its offline type, loudspeaker and bridge role, plus the bridged flag,
            // enabled flag and left-right index set above. LowerBandChannelIndex was never set and
            // comes back as -1.
            Assert.Equal(49, back.DeviceIO.OutChannels[3].ChannelType);
            Assert.Equal(66, back.DeviceIO.OutChannels[3].LoudspeakerType);
            Assert.Equal(-1, back.DeviceIO.OutChannels[3].CanBridge);
            Assert.True(back.DeviceIO.OutChannels[3].Bridged && back.DeviceIO.OutChannels[3].Enabled);
            Assert.Equal(2, back.DeviceIO.OutChannels[3].LeftRightChannelIndex);
            Assert.Equal(-1, back.DeviceIO.OutChannels[3].LowerBandChannelIndex);
            Assert.Equal(-1, back.ChannelXo[0, 1].HpFr);
            Assert.Equal(40, back.ChannelXo[0, 1].LpFr);
            Assert.Equal(1, back.ChannelXo[0, 1].XOLinkLR);
            Assert.Equal(0x80000000u, back.ChannelXo[0, 1].HpParams[1]);
            Assert.Equal(10, back.ChannelEq[0, 1].Filters.Length);
            Assert.Equal(-4.5f, back.ChannelEq[0, 1].Filters[9].P2);
            Assert.Equal(16000, back.ChannelEq[0, 1].Pinpoints[9].Position.X);
            Assert.Equal(0.5f, back.ChannelEq[0, 1].Pinpoints[9].Bandwidth);
            Assert.Equal(-1, back.ChannelEq[0, 1].EQLinkLR);
            Assert.Equal(-3, back.ChannelDl[0, 1].FineDelaySettings);
            Assert.Equal(0x12345678u, back.ChannelDl[0, 1].Delay);
            Assert.Equal(55, back.ChannelBb[0].Pinpoints[1].Position.X);
        }

        [Fact]
        public void NothingIsSentAndReadsGiveNothingWithoutAUnit()
        {
            // Runs once with no device and once with a new USBDevice. In both passes every call
            // must fail without throwing.
            foreach (USBDevice dev in new USBDevice[] { null, new USBDevice() })
            {
                Message.usbdev = dev;
                byte[] serial;
                uint region;
                float[] rms;
                Assert.False(Message.MsgSource(1));
                Assert.False(Message.MsgFinalize());
                Assert.False(Message.MsgReadSerialNumber(out serial));
                Assert.Null(serial);
                Assert.False(Message.GetLimiterRegion(out region));
                // Failed reads still fill their out values: a null serial, region 0xFF and a
                // six-entry level array.
                Assert.Equal(0xFFu, region);
                Assert.False(Message.GetInputClip(out rms));
                Assert.Equal(6, rms.Length);
                Assert.False(Message.ReadConfiguration(new DeviceConfiguration()));
            }
        }
    }
}
