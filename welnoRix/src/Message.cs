/*
 * Builds and parses the byte messages exchanged with the unit through the shared USBDevice, and
 * writes or reads a whole DeviceConfiguration with them. Each block has a Build* that frames
 * opcode, rcode and key and appends the payload, a Msg* that sends it without waiting, and, where
 * it is read back, a Parse* that walks the answer from DataOffset(key length) in the same order.
 * Request sends and waits for an answer that starts with the same opcode; Read, ReadData, ReadByte
 * and ReadFloat rest on it. WriteConfiguration and ReadConfiguration walk the blocks preset by
 * preset and output by output, so a layout change in a Build* needs the same change in its Parse*.
 */
namespace welnoRix
{
    using System;
    using System.Collections.Generic;
    using Defines;
    using DeviceConfigurationCtrl;
    using USBCommCtrl;

    /// <summary>
    /// The messages the program exchanges with the unit. Each is [opcode][rcode][payload]: the
    /// opcode from OPCODES, the rcode WRITE_REQUEST to set a block or READ_REQUEST to ask for it.
    /// A read carries only the block's key (preset, channel ...) and the unit answers with the
    /// message the write would have sent, so one layout serves both directions. Floats and 32-bit
    /// words travel as WORD32 bytes, signed 16-bit values as WORD16 bytes, b0 first.
    /// Nothing is sent while no unit is attached: then every Msg* returns false and a read
    /// gives null.
    /// </summary>
    public static partial class Message
    {
        /// <summary>
        /// How long a read waits for the unit's answer, in milliseconds.
        /// </summary>
        public const int READ_TIMEOUT = 1000;

        /// <summary>
        /// Shared by every Send and Request and checked again on each call, so assigning or
        /// clearing it changes where the next message goes.
        /// </summary>
        public static USBDevice usbdev;

        #region Framing

        /// <summary>
        /// Starts a message as [opcode, rcode, key...] and returns the list for the caller to
        /// append the payload; Frame(MSG_XO, WRITE_REQUEST, 1, 3) starts [opcode, rcode, 1, 3].
        /// </summary>
        private static List<byte> Frame(OPCODES opcode, RCODES rcode, params byte[] key)
        {
            List<byte> message = new List<byte>();
            message.Add((byte)opcode);
            message.Add((byte)rcode);
            message.AddRange(key);
            return message;
        }

        /// <summary>
        /// The int is cast to ushort, so -1 goes as 0xFFFF and bits above 16 are dropped; GetWord's
        /// short cast turns 0xFFFF back into -1. b0 goes before b1, the order GetWord reads.
        /// </summary>
        private static void AddWord(List<byte> message, int value)
        {
            WORD16 w = new WORD16();
            w.uval = (ushort)value;
            message.Add(w.b0);
            message.Add(w.b1);
        }

        /// <summary>
        /// The four bytes of WORD32 go in the order b0 to b3, the order GetUInt reads them back.
        /// </summary>
        private static void AddUInt(List<byte> message, uint value)
        {
            WORD32 w = new WORD32();
            w.uval = value;
            message.Add(w.b0);
            message.Add(w.b1);
            message.Add(w.b2);
            message.Add(w.b3);
        }

        /// <summary>
        /// Stores the float in WORD32.fval and sends the uval read from it, so a float takes the
        /// same four-byte path as a 32-bit word.
        /// </summary>
        private static void AddFloat(List<byte> message, float value)
        {
            WORD32 w = new WORD32();
            w.fval = value;
            AddUInt(message, w.uval);
        }

        /// <summary>
        /// Reads two bytes at pos and moves pos on by 2; the result is signed, so 0xFFFF comes back
        /// as -1. An answer that ends early makes the indexer throw.
        /// </summary>
        private static short GetWord(byte[] message, ref int pos)
        {
            WORD16 w = new WORD16();
            w.b0 = message[pos++];
            w.b1 = message[pos++];
            return (short)w.uval;
        }

        /// <summary>
        /// Reads b0 to b3 at pos and moves pos on by 4.
        /// </summary>
        private static uint GetUInt(byte[] message, ref int pos)
        {
            WORD32 w = new WORD32();
            w.b0 = message[pos++];
            w.b1 = message[pos++];
            w.b2 = message[pos++];
            w.b3 = message[pos++];
            return w.uval;
        }

        /// <summary>
        /// The reverse of AddFloat: the four bytes go into uval and fval is returned.
        /// </summary>
        private static float GetFloat(byte[] message, ref int pos)
        {
            WORD32 w = new WORD32();
            w.uval = GetUInt(message, ref pos);
            return w.fval;
        }

        /// <summary>
        /// Gives USBDevice.SendMessage's result without waiting for an answer; false at once with
        /// no attached unit.
        /// </summary>
        private static bool Send(List<byte> message)
        {
            if ((usbdev == null) || !usbdev.IsDeviceAttached)
            {
                return false;
            }
            return usbdev.SendMessage(message.ToArray());
        }

        /// <summary>
        /// Sends the message and gives the unit's answer to its opcode, or null when no unit is
        /// attached or no answer comes.
        /// </summary>
        private static byte[] Request(List<byte> message)
        {
            if ((usbdev == null) || !usbdev.IsDeviceAttached)
            {
                return null;
            }
            byte[] answer = usbdev.SendRequest(message.ToArray(), READ_TIMEOUT);
            // The answer must hold opcode and rcode and start with the opcode that was sent, so an
            // answer to another message is not parsed as this one; the rcode byte is not checked.
            if ((answer == null) || (answer.Length < 2) || (answer[0] != message[0]))
            {
                return null;
            }
            return answer;
        }

        /// <summary>
        /// Asks for a block: the answer from the unit, or null.
        /// </summary>
        internal static byte[] Read(OPCODES opcode, params byte[] key)
        {
            // A read carries only the key after the READ_REQUEST rcode; its answer has the write
            // layout, with the key echoed at the same place.
            return Request(Frame(opcode, RCODES.READ_REQUEST, key));
        }

        /// <summary>
        /// Position of the data in an answer: after opcode, rcode and a key of keyLength bytes.
        /// </summary>
        private static int DataOffset(int keyLength)
        {
            // For a key of preset and channel the data start at 2 + 2 = 4.
            return 2 + keyLength;
        }

        #endregion

        #region Levels, mute, solo, source and preset

        /// <summary>
        /// The key goes before the value: a channel level becomes [opcode, rcode, preset, channel,
        /// four float bytes], which ReadFloat reads back at DataOffset(2).
        /// </summary>
        internal static List<byte> BuildFloat(OPCODES opcode, float value, params byte[] key)
        {
            List<byte> message = Frame(opcode, RCODES.WRITE_REQUEST, key);
            AddFloat(message, value);
            return message;
        }

        public static bool MsgMasterVolume(float volume)
        {
            return Send(BuildFloat(OPCODES.MSG_MASTER_VOLUME, volume));
        }

        public static bool MsgSubwooferVolume(float volume)
        {
            return Send(BuildFloat(OPCODES.MSG_SUBWOOFER_VOLUME, volume));
        }

        public static bool MsgChannelLevel(byte preset, byte channel, float level)
        {
            return Send(BuildFloat(OPCODES.MSG_CHANNEL_LEVEL, level, preset, channel));
        }

        /// <summary>
        /// Channel and value both sit where a key would; ReadConfiguration's read sends the channel
        /// alone and takes the value at DataOffset(1) = 3. Solo below has the same layout.
        /// </summary>
        public static bool MsgChannelMute(byte channel, byte value)
        {
            return Send(Frame(OPCODES.MSG_CHANNEL_MUTE, RCODES.WRITE_REQUEST, channel, value));
        }

        public static bool MsgChannelSolo(byte channel, byte value)
        {
            return Send(Frame(OPCODES.MSG_CHANNEL_SOLO, RCODES.WRITE_REQUEST, channel, value));
        }

        public static bool MsgSource(byte source)
        {
            return Send(Frame(OPCODES.MSG_SOURCE_SWITCH, RCODES.WRITE_REQUEST, source));
        }

        public static bool MsgPreset(byte preset)
        {
            return Send(Frame(OPCODES.MSG_PRESET_SWITCH, RCODES.WRITE_REQUEST, preset));
        }

        #endregion

        #region Input and output layout

        /// <summary>
        /// The input types form the rest of the frame, one byte each, followed by opt1, opt2, aux
        /// and subwooferComposition; ParseInConfig reads io.InChannels.Length types back, so the
        /// array must have that length.
        /// </summary>
        public static bool MsgInConfig(byte[] channels, byte opt1, byte opt2, byte aux, byte subwooferComposition)
        {
            List<byte> message = Frame(OPCODES.MSG_CONFIG_IN, RCODES.WRITE_REQUEST, channels);
            message.Add(opt1);
            message.Add(opt2);
            message.Add(aux);
            message.Add(subwooferComposition);
            return Send(message);
        }

        /// <summary>
        /// A read of the inputs has no key, so the data start at 2; the four bytes after the types
        /// go to the fields in the order MsgInConfig adds them.
        /// </summary>
        internal static bool ParseInConfig(byte[] answer, IOSettings io)
        {
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(0);
            for (int i = 0; i < io.InChannels.Length; i++)
            {
                io.InChannels[i].ChannelType = answer[pos++];
            }
            io.Opt1InEnable = answer[pos++];
            io.Opt2InEnable = answer[pos++];
            io.AuxInEnable = answer[pos++];
            io.SubwooferComposition = answer[pos];
            return true;
        }

        /// <summary>
        /// Every output: type, loudspeaker, list row, flags (1 enabled, 2 bridged, 4 preout, 8 sub
        /// only), CanBridge, External and the three link indexes (-1 none).
        /// </summary>
        internal static List<byte> BuildOutConfig(IOSettings io)
        {
            // Nine bytes per output. Link indexes are cast to byte, so -1 (no link) goes as 0xFF,
            // and an output that is enabled and bridged gets flags 1 | 2 = 3.
            List<byte> message = Frame(OPCODES.MSG_CONFIG_OUT, RCODES.WRITE_REQUEST);
            foreach (OutChannelConfig o in io.OutChannels)
            {
                message.Add(o.ChannelType);
                message.Add(o.LoudspeakerType);
                message.Add((byte)o.ChannelIndex);
                message.Add((byte)((o.Enabled ? 1 : 0) | (o.Bridged ? 2 : 0) | (o.Preout ? 4 : 0) | (o.SubOnly ? 8 : 0)));
                message.Add((byte)o.CanBridge);
                message.Add(o.External);
                message.Add((byte)o.LeftRightChannelIndex);
                message.Add((byte)o.LowerBandChannelIndex);
                message.Add((byte)o.HigherBandChannelIndex);
            }
            return message;
        }

        public static bool MsgOutConfig(IOSettings io)
        {
            return Send(BuildOutConfig(io));
        }

        /// <summary>
        /// Walks io.OutChannels, so the answer must hold nine bytes for each of its outputs; the
        /// sbyte casts turn 0xFF back into -1 for CanBridge and the three links.
        /// </summary>
        internal static bool ParseOutConfig(byte[] answer, IOSettings io)
        {
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(0);
            foreach (OutChannelConfig o in io.OutChannels)
            {
                o.ChannelType = answer[pos++];
                o.LoudspeakerType = answer[pos++];
                o.ChannelIndex = answer[pos++];
                byte flags = answer[pos++];
                o.Enabled = (flags & 1) != 0;
                o.Bridged = (flags & 2) != 0;
                o.Preout = (flags & 4) != 0;
                o.SubOnly = (flags & 8) != 0;
                o.CanBridge = (sbyte)answer[pos++];
                o.External = answer[pos++];
                o.LeftRightChannelIndex = (sbyte)answer[pos++];
                o.LowerBandChannelIndex = (sbyte)answer[pos++];
                o.HigherBandChannelIndex = (sbyte)answer[pos++];
            }
            return true;
        }

        #endregion

        #region Crossover, equalizer and delay

        /// <summary>
        /// After preset and channel: filter type and model, LpFr as a 16-bit word, LpSl, HpFr,
        /// HpSl, phase (1 inverted) and XOLinkLR, 10 bytes, then every LpParams and every HpParams
        /// word, four bytes each.
        /// </summary>
        internal static List<byte> BuildXo(byte preset, byte channel, XOSettings xo)
        {
            List<byte> message = Frame(OPCODES.MSG_XO, RCODES.WRITE_REQUEST, preset, channel);
            message.Add((byte)xo.FilterType);
            message.Add((byte)xo.FilterModel);
            AddWord(message, xo.LpFr);
            message.Add((byte)xo.LpSl);
            AddWord(message, xo.HpFr);
            message.Add((byte)xo.HpSl);
            message.Add((byte)(xo.InvertPhase ? 1 : 0));
            message.Add((byte)xo.XOLinkLR);
            for (int i = 0; i < xo.LpParams.Length; i++)
            {
                AddUInt(message, xo.LpParams[i]);
            }
            for (int i = 0; i < xo.HpParams.Length; i++)
            {
                AddUInt(message, xo.HpParams[i]);
            }
            return message;
        }

        public static bool MsgXo(byte preset, byte channel, XOSettings xo)
        {
            return Send(BuildXo(preset, channel, xo));
        }

        /// <summary>
        /// Reads the fields in BuildXo's order from DataOffset(2) = 4; how many parameter words are
        /// read comes from xo's own arrays, not from the answer.
        /// </summary>
        internal static bool ParseXo(byte[] answer, XOSettings xo)
        {
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(2);
            xo.FilterType = answer[pos++];
            xo.FilterModel = answer[pos++];
            xo.LpFr = GetWord(answer, ref pos);
            xo.LpSl = answer[pos++];
            xo.HpFr = GetWord(answer, ref pos);
            xo.HpSl = answer[pos++];
            xo.InvertPhase = answer[pos++] != 0;
            xo.XOLinkLR = (sbyte)answer[pos++];
            for (int i = 0; i < xo.LpParams.Length; i++)
            {
                xo.LpParams[i] = GetUInt(answer, ref pos);
            }
            for (int i = 0; i < xo.HpParams.Length; i++)
            {
                xo.HpParams[i] = GetUInt(answer, ref pos);
            }
            return true;
        }

        /// <summary>
        /// A count byte, then 13 bytes per section: its type and three floats. The count is cast to
        /// byte, so only counts up to 255 fit.
        /// </summary>
        private static void AddFilters(List<byte> message, BiquadParams[] filters)
        {
            message.Add((byte)filters.Length);
            foreach (BiquadParams f in filters)
            {
                message.Add(f.Type);
                AddFloat(message, f.P1);
                AddFloat(message, f.P2);
                AddFloat(message, f.P3);
            }
        }

        /// <summary>
        /// The array is sized from the count byte; C# evaluates arguments left to right, so the
        /// three GetFloat calls read P1, P2 and P3 in the order AddFilters wrote them.
        /// </summary>
        private static BiquadParams[] GetFilters(byte[] message, ref int pos)
        {
            BiquadParams[] filters = new BiquadParams[message[pos++]];
            for (int i = 0; i < filters.Length; i++)
            {
                byte type = message[pos++];
                filters[i] = new BiquadParams(type, GetFloat(message, ref pos), GetFloat(message, ref pos), GetFloat(message, ref pos));
            }
            return filters;
        }

        /// <summary>
        /// 13 bytes per point after the count byte: X and Y of the position cast to float, the
        /// bandwidth, then the type byte.
        /// </summary>
        private static void AddPinpoints(List<byte> message, Pinpoint[] pinpoints)
        {
            message.Add((byte)pinpoints.Length);
            foreach (Pinpoint p in pinpoints)
            {
                AddFloat(message, (float)p.Position.X);
                AddFloat(message, (float)p.Position.Y);
                AddFloat(message, p.Bandwidth);
                message.Add(p.PinpointType);
            }
        }

        /// <summary>
        /// Relies on the same left-to-right order as GetFilters, with the type byte read last.
        /// </summary>
        private static Pinpoint[] GetPinpoints(byte[] message, ref int pos)
        {
            Pinpoint[] pinpoints = new Pinpoint[message[pos++]];
            for (int i = 0; i < pinpoints.Length; i++)
            {
                pinpoints[i] = new Pinpoint(GetFloat(message, ref pos), GetFloat(message, ref pos), GetFloat(message, ref pos), message[pos++]);
            }
            return pinpoints;
        }

        /// <summary>
        /// The channel's EQ sections and its bypass (0 on, 1 bypassed).
        /// </summary>
        internal static List<byte> BuildEq(byte preset, byte channel, BiquadParams[] filters, byte bypass)
        {
            List<byte> message = Frame(OPCODES.MSG_EQ, RCODES.WRITE_REQUEST, preset, channel, bypass);
            AddFilters(message, filters);
            return message;
        }

        public static bool MsgEq(byte preset, byte channel, BiquadParams[] filters, byte bypass)
        {
            return Send(BuildEq(preset, channel, filters, bypass));
        }

        /// <summary>
        /// bypass is set before the null check because an out parameter must be assigned on every
        /// path; it stays 0 when no answer comes.
        /// </summary>
        internal static bool ParseEq(byte[] answer, EQSettings eq, out byte bypass)
        {
            bypass = 0;
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(2);
            bypass = answer[pos++];
            eq.Filters = GetFilters(answer, ref pos);
            return true;
        }

        /// <summary>
        /// Where the EQ's points stand on the graph, and its left/right link, kept by the unit so
        /// that a read shows the same points.
        /// </summary>
        internal static List<byte> BuildEqInfo(byte preset, byte channel, Pinpoint[] pinpoints, int link)
        {
            List<byte> message = Frame(OPCODES.MSG_EQ_INFO, RCODES.WRITE_REQUEST, preset, channel, (byte)link);
            AddPinpoints(message, pinpoints);
            return message;
        }

        public static bool MsgEqInfo(byte preset, byte channel, Pinpoint[] pinpoints, int link)
        {
            return Send(BuildEqInfo(preset, channel, pinpoints, link));
        }

        internal static bool ParseEqInfo(byte[] answer, EQSettings eq)
        {
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(2);
            eq.EQLinkLR = (sbyte)answer[pos++];
            eq.Pinpoints = GetPinpoints(answer, ref pos);
            return true;
        }

        /// <summary>
        /// Three 16-bit words, then Delay as a 32-bit word: 4 + 6 + 4 = 14 bytes.
        /// </summary>
        internal static List<byte> BuildDl(byte preset, byte channel, DLSettings dl)
        {
            List<byte> message = Frame(OPCODES.MSG_DL, RCODES.WRITE_REQUEST, preset, channel);
            AddWord(message, dl.AbsoluteDelay);
            AddWord(message, dl.RelativeDelay);
            AddWord(message, dl.FineDelaySettings);
            AddUInt(message, dl.Delay);
            return message;
        }

        public static bool MsgDl(byte preset, byte channel, DLSettings dl)
        {
            return Send(BuildDl(preset, channel, dl));
        }

        /// <summary>
        /// Reads the four values from DataOffset(2) in BuildDl's order; the three 16-bit values
        /// come back signed.
        /// </summary>
        internal static bool ParseDl(byte[] answer, DLSettings dl)
        {
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(2);
            dl.AbsoluteDelay = GetWord(answer, ref pos);
            dl.RelativeDelay = GetWord(answer, ref pos);
            dl.FineDelaySettings = GetWord(answer, ref pos);
            dl.Delay = GetUInt(answer, ref pos);
            return true;
        }

        /// <summary>
        /// Preset, then position; ReadConfiguration reads it back with the preset as the key.
        /// </summary>
        public static bool MsgDelayReferencePosition(byte preset, byte position)
        {
            return Send(Frame(OPCODES.MSG_DL_POSITION, RCODES.WRITE_REQUEST, preset, position));
        }

        #endregion

        #region Modes, bass boost and de-equalizer

        public static bool MsgWorkingMode(byte mode)
        {
            return Send(Frame(OPCODES.MSG_WORKING_MODE, RCODES.WRITE_REQUEST, mode));
        }

        public static bool MsgBassBoost(byte status)
        {
            return Send(Frame(OPCODES.MSG_BASSBOOST, RCODES.WRITE_REQUEST, status));
        }

        /// <summary>
        /// One block per preset: the filters with their count byte, then the pinpoints with theirs,
        /// read back by ParseBb from DataOffset(1) = 3.
        /// </summary>
        internal static List<byte> BuildBb(byte preset, BBSettings bb)
        {
            List<byte> message = Frame(OPCODES.MSG_BB, RCODES.WRITE_REQUEST, preset);
            AddFilters(message, bb.Filters);
            AddPinpoints(message, bb.Pinpoints);
            return message;
        }

        public static bool MsgBb(byte preset, BBSettings bb)
        {
            return Send(BuildBb(preset, bb));
        }

        internal static bool ParseBb(byte[] answer, BBSettings bb)
        {
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(1);
            bb.Filters = GetFilters(answer, ref pos);
            bb.Pinpoints = GetPinpoints(answer, ref pos);
            return true;
        }

        /// <summary>
        /// De-equalizer status: 0 off, 1 on, 255 no curves in the unit.
        /// </summary>
        public static bool MsgFlStat(byte status)
        {
            return Send(Frame(OPCODES.MSG_FL_STAT, RCODES.WRITE_REQUEST, status));
        }

        /// <summary>
        /// front picks one FrontDeeq entry; ReadConfiguration asks for indexes 0 to
        /// FrontDeeq.Length - 1 with the same byte as key.
        /// </summary>
        internal static List<byte> BuildFl(byte front, DESettings de)
        {
            List<byte> message = Frame(OPCODES.MSG_FL, RCODES.WRITE_REQUEST, front);
            AddFilters(message, de.Filters);
            return message;
        }

        public static bool MsgFl(byte front, DESettings de)
        {
            return Send(BuildFl(front, de));
        }

        internal static bool ParseFl(byte[] answer, DESettings de)
        {
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(1);
            de.Filters = GetFilters(answer, ref pos);
            return true;
        }

        /// <summary>
        /// Speaker-on, turn-on and turn-off delay, master select enable, level and return delay,
        /// and the preferential preset of each source.
        /// </summary>
        public static bool MsgMiscSettings(byte[] settings)
        {
            // The settings array goes where a key would, with no further payload; a read sends no
            // key, so ReadConfiguration finds the bytes from index 2 and takes them by position.
            return Send(Frame(OPCODES.MSG_MISC_SETTINGS, RCODES.WRITE_REQUEST, settings));
        }

        /// <summary>
        /// The configuration holds no OEM data: the opcode goes alone.
        /// </summary>
        public static bool MsgOemSettings()
        {
            return Send(Frame(OPCODES.MSG_OEM_SETTINGS, RCODES.WRITE_REQUEST));
        }

        #endregion

        #region Unit commands

        /// <summary>
        /// Stores the setup in the unit; true once the unit confirms it.
        /// </summary>
        public static bool MsgFinalize()
        {
            // Unlike Send, this waits up to READ_TIMEOUT; any answer with the same opcode counts
            // as the confirmation, whatever it holds.
            return Request(Frame(OPCODES.MSG_FINALIZE, RCODES.WRITE_REQUEST)) != null;
        }

        /// <summary>
        /// Puts the unit back to its factory setup; true once the unit confirms it.
        /// </summary>
        public static bool MsgResetFactoryDefault()
        {
            return Request(Frame(OPCODES.MSG_RESET_FACTORY_DEFAULT, RCODES.WRITE_REQUEST)) != null;
        }

        public static bool MsgRunBootloader()
        {
            // Sent without waiting for an answer.
            return Send(Frame(OPCODES.MSG_RUN_BOOTLOADER, RCODES.WRITE_REQUEST));
        }

        /// <summary>
        /// Tells the remote controller the program is leaving.
        /// </summary>
        public static bool MsgDrcPcBye()
        {
            return Send(Frame(OPCODES.MSG_DRC_PCBYE, RCODES.WRITE_REQUEST));
        }

        /// <summary>
        /// The answer's data, or null.
        /// </summary>
        private static byte[] ReadData(OPCODES opcode, params byte[] key)
        {
            // Strips opcode, rcode and the echoed key: for the flash dump's 8-byte key the data
            // start at 10, so the answer must be at least that long.
            byte[] answer = Read(opcode, key);
            if (answer == null)
            {
                return null;
            }
            byte[] data = new byte[answer.Length - DataOffset(key.Length)];
            Array.Copy(answer, DataOffset(key.Length), data, 0, data.Length);
            return data;
        }

        public static bool MsgReadSerialNumber(out byte[] serial)
        {
            serial = ReadData(OPCODES.MSG_SERIAL_NUMBER);
            return serial != null;
        }

        public static bool MsgWriteSerialNumber(byte[] serial)
        {
            return Send(Frame(OPCODES.MSG_SERIAL_NUMBER, RCODES.WRITE_REQUEST, serial));
        }

        public static bool MsgReadIdlVersion(out byte[] version)
        {
            version = ReadData(OPCODES.MSG_IDL_VERSION_QUERY);
            return version != null;
        }

        public static bool MsgReadDrcVersion(out byte[] version)
        {
            version = ReadData(OPCODES.MSG_DRC_FWVER_QUERY);
            return version != null;
        }

        /// <summary>
        /// The level of each of the six inputs; zeros when no answer comes.
        /// </summary>
        public static bool GetInputClip(out float[] rms)
        {
            // rms is made before the read, so a caller sees six zeros when no answer comes; an
            // answer carries 6 × 4 = 24 bytes of floats.
            rms = new float[6];
            byte[] data = ReadData(OPCODES.MSG_INPUT_CLIP);
            if (data == null)
            {
                return false;
            }
            int pos = 0;
            for (int i = 0; i < rms.Length; i++)
            {
                rms[i] = GetFloat(data, ref pos);
            }
            return true;
        }

        /// <summary>
        /// The limiter's region: 0, 1 or 2; 0xFF when no answer comes.
        /// </summary>
        public static bool GetLimiterRegion(out uint region)
        {
            // Set before the read so that a missing answer leaves 0xFF.
            region = 0xFF;
            byte[] data = ReadData(OPCODES.MSG_LIMITER_REGION);
            if (data == null)
            {
                return false;
            }
            int pos = 0;
            region = GetUInt(data, ref pos);
            return true;
        }

        /// <summary>
        /// The flash bytes from addrmin to addrmax, asked for in parts that fit one message; null
        /// when an answer is missing.
        /// </summary>
        public static bool MsgFlashDump(uint addrmin, uint addrmax, out byte[] data)
        {
            // Each request covers at most 512 bytes, its key the first and last address, both
            // inclusive: for addrmin 0 and addrmax 1199 the parts are 0–511, 512–1023 and
            // 1024–1199, and the loop stops at 1536. With addrmin above addrmax nothing is asked
            // and data is an empty array.
            const uint PART = 512;
            List<byte> dump = new List<byte>();
            data = null;

            for (uint addr = addrmin; addr <= addrmax; addr += PART)
            {
                List<byte> key = new List<byte>();
                AddUInt(key, addr);
                AddUInt(key, Math.Min(addr + PART - 1, addrmax));
                byte[] part = ReadData(OPCODES.MSG_FLASH_DUMP, key.ToArray());
                if (part == null)
                {
                    // The parts already read are dropped and data stays null.
                    return false;
                }
                dump.AddRange(part);
            }

            data = dump.ToArray();
            return true;
        }

        /// <summary>
        /// A DSP word; error is the unit's code (0 ok), -1 when no answer comes.
        /// </summary>
        public static bool MsgDspRead(uint addr, out int error, out uint value)
        {
            // The key is the address; the first data byte of the answer is the error code and the
            // next four the value.
            List<byte> key = new List<byte>();
            AddUInt(key, addr);
            byte[] data = ReadData(OPCODES.MSG_DSP_READ, key.ToArray());
            // Set after the read but before the null check, so both out values are assigned on
            // every path.
            error = -1;
            value = 0;
            if (data == null)
            {
                return false;
            }
            int pos = 0;
            error = data[pos++];
            value = GetUInt(data, ref pos);
            return true;
        }

        public static bool MsgDspWrite(uint addr, uint value, out int error)
        {
            // Address and value follow opcode and rcode with no key, so the unit's code is the
            // byte right after its opcode and rcode.
            List<byte> message = Frame(OPCODES.MSG_DSP_WRITE, RCODES.WRITE_REQUEST);
            AddUInt(message, addr);
            AddUInt(message, value);
            byte[] answer = Request(message);
            error = (answer == null) ? -1 : answer[DataOffset(0)];
            return answer != null;
        }

        #endregion

        #region The whole configuration

        /// <summary>
        /// The target is passed by ref and left as it was when no answer comes, which is how
        /// ReadConfiguration keeps the old value of a block that fails.
        /// </summary>
        private static bool ReadByte(ref byte value, OPCODES opcode, params byte[] key)
        {
            byte[] answer = Read(opcode, key);
            if (answer == null)
            {
                return false;
            }
            value = answer[DataOffset(key.Length)];
            return true;
        }

        /// <summary>
        /// As ReadByte, for a four-byte float at the start of the data.
        /// </summary>
        private static bool ReadFloat(ref float value, OPCODES opcode, params byte[] key)
        {
            byte[] answer = Read(opcode, key);
            if (answer == null)
            {
                return false;
            }
            int pos = DataOffset(key.Length);
            value = GetFloat(answer, ref pos);
            return true;
        }

        /// <summary>
        /// Ten bytes in the order ReadConfiguration reads them back: six settings, then
        /// PreferentialPresets[0] to [3] from index 6.
        /// </summary>
        private static byte[] MiscSettings(DeviceConfiguration dc)
        {
            return new byte[] { dc.SpkOnEnable, dc.TurnOnDelay, dc.TurnOffDelay, dc.MasterSelectEnable, dc.MasterSelectLevel, dc.MasterSelectReturnDelay, dc.PreferentialPresets[0], dc.PreferentialPresets[1], dc.PreferentialPresets[2], dc.PreferentialPresets[3] };
        }

        /// <summary>
        /// Sends every block of the configuration but the source, which the callers send after it.
        /// </summary>
        public static void WriteConfiguration(DeviceConfiguration dc)
        {
            // Input types go one byte each, as MsgInConfig expects.
            byte[] inputs = new byte[dc.DeviceIO.InChannels.Length];
            for (int i = 0; i < inputs.Length; i++)
            {
                inputs[i] = (byte)dc.DeviceIO.InChannels[i].ChannelType;
            }

            // Each Msg* result is dropped; without a unit every call returns false and nothing
            // goes out.
            MsgWorkingMode(dc.WorkingMode);
            MsgInConfig(inputs, dc.DeviceIO.Opt1InEnable, dc.DeviceIO.Opt2InEnable, dc.DeviceIO.AuxInEnable, dc.DeviceIO.SubwooferComposition);
            MsgOutConfig(dc.DeviceIO);
            // ChannelBb holds one entry per preset
            for (byte p = 0; p < dc.ChannelBb.Length; p++)
            {
                // For each output of the preset: level, crossover, EQ sections with the channel's
                // bypass, EQ points and delay. EqBypass is per channel, so every preset gets the
                // same bypass byte.
                for (byte ch = 0; ch < dc.DeviceIO.OutChannels.Length; ch++)
                {
                    MsgChannelLevel(p, ch, dc.Level[p, ch]);
                    MsgXo(p, ch, dc.ChannelXo[p, ch]);
                    MsgEq(p, ch, dc.ChannelEq[p, ch].Filters, dc.EqBypass[ch]);
                    MsgEqInfo(p, ch, dc.ChannelEq[p, ch].Pinpoints, dc.ChannelEq[p, ch].EQLinkLR);
                    MsgDl(p, ch, dc.ChannelDl[p, ch]);
                }
                // After the outputs, the preset's delay reference position and its bass boost
                // block.
                MsgDelayReferencePosition(p, dc.DelayReferencePosition[p]);
                MsgBb(p, dc.ChannelBb[p]);
            }
            MsgBassBoost(dc.BassBoostStatus);
            MsgFlStat(dc.FlattenerStatus);
            // One de-equalizer block per FrontDeeq entry, keyed by its index.
            for (byte f = 0; f < dc.FrontDeeq.Length; f++)
            {
                MsgFl(f, dc.FrontDeeq[f]);
            }
            MsgMiscSettings(MiscSettings(dc));
            MsgMasterVolume(dc.MasterVolume);
            MsgSubwooferVolume(dc.SubwooferVolume);
            MsgPreset(dc.Preset);
            // Mute and solo for as many channels as Mute holds; Solo must be at least as long.
            for (byte ch = 0; ch < dc.Mute.Length; ch++)
            {
                MsgChannelMute(ch, dc.Mute[ch]);
                MsgChannelSolo(ch, dc.Solo[ch]);
            }
        }

        /// <summary>
        /// Reads back every block WriteConfiguration sends; false when an answer is missing (the
        /// blocks that came are kept).
        /// </summary>
        public static bool ReadConfiguration(DeviceConfiguration dc)
        {
            // &= on bool evaluates both sides, so every block is still asked for after a failure
            // and ok only records that one failed.
            bool ok = ReadByte(ref dc.WorkingMode, OPCODES.MSG_WORKING_MODE);
            ok &= ParseInConfig(Read(OPCODES.MSG_CONFIG_IN), dc.DeviceIO);
            ok &= ParseOutConfig(Read(OPCODES.MSG_CONFIG_OUT), dc.DeviceIO);
            for (byte p = 0; p < dc.ChannelBb.Length; p++)
            {
                for (byte ch = 0; ch < dc.DeviceIO.OutChannels.Length; ch++)
                {
                    ok &= ReadFloat(ref dc.Level[p, ch], OPCODES.MSG_CHANNEL_LEVEL, p, ch);
                    ok &= ParseXo(Read(OPCODES.MSG_XO, p, ch), dc.ChannelXo[p, ch]);
                    // EqBypass is kept per channel, so each preset's answer overwrites it and the
                    // last preset's bypass is the one that stays.
                    ok &= ParseEq(Read(OPCODES.MSG_EQ, p, ch), dc.ChannelEq[p, ch], out dc.EqBypass[ch]);
                    ok &= ParseEqInfo(Read(OPCODES.MSG_EQ_INFO, p, ch), dc.ChannelEq[p, ch]);
                    ok &= ParseDl(Read(OPCODES.MSG_DL, p, ch), dc.ChannelDl[p, ch]);
                }
                ok &= ReadByte(ref dc.DelayReferencePosition[p], OPCODES.MSG_DL_POSITION, p);
                ok &= ParseBb(Read(OPCODES.MSG_BB, p), dc.ChannelBb[p]);
            }
            ok &= ReadByte(ref dc.BassBoostStatus, OPCODES.MSG_BASSBOOST);
            ok &= ReadByte(ref dc.FlattenerStatus, OPCODES.MSG_FL_STAT);
            for (byte f = 0; f < dc.FrontDeeq.Length; f++)
            {
                ok &= ParseFl(Read(OPCODES.MSG_FL, f), dc.FrontDeeq[f]);
            }
            // The answer must hold at least 6 + PreferentialPresets.Length bytes; with no answer
            // the fields keep their values and ok becomes false.
            byte[] misc = ReadData(OPCODES.MSG_MISC_SETTINGS);
            if (misc != null)
            {
                dc.SpkOnEnable = misc[0];
                dc.TurnOnDelay = misc[1];
                dc.TurnOffDelay = misc[2];
                dc.MasterSelectEnable = misc[3];
                dc.MasterSelectLevel = misc[4];
                dc.MasterSelectReturnDelay = misc[5];
                Array.Copy(misc, 6, dc.PreferentialPresets, 0, dc.PreferentialPresets.Length);
            }
            ok &= misc != null;
            ok &= ReadFloat(ref dc.MasterVolume, OPCODES.MSG_MASTER_VOLUME);
            ok &= ReadFloat(ref dc.SubwooferVolume, OPCODES.MSG_SUBWOOFER_VOLUME);
            ok &= ReadByte(ref dc.Preset, OPCODES.MSG_PRESET_SWITCH);
            // The source is read back here, although WriteConfiguration does not send it.
            ok &= ReadByte(ref dc.Source, OPCODES.MSG_SOURCE_SWITCH);
            for (byte ch = 0; ch < dc.Mute.Length; ch++)
            {
                // The channel alone is the key; the byte after it is the value MsgChannelMute
                // sent.
                ok &= ReadByte(ref dc.Mute[ch], OPCODES.MSG_CHANNEL_MUTE, ch);
                ok &= ReadByte(ref dc.Solo[ch], OPCODES.MSG_CHANNEL_SOLO, ch);
            }
            return ok;
        }

        #endregion
    }
}
