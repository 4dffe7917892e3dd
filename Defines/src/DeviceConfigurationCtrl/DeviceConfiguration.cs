/*
 * Holds the whole editable state of one device: general settings, an IOSettings description of the
 * outputs, and signal-processing blocks kept in [preset, channel] arrays of 4 × 9. The default
 * constructor builds every block with defaults. GetObjectData and the SerializationInfo
 * constructor decide which fields are persisted. CreateCopyFrom and Equals both run
 * BinaryFormatter through that pair, so they see only the fields GetObjectData writes. The preset
 * helpers copy, reset or compare channel data one preset at a time. The channel helpers decode
 * DeviceIO.OutChannels[i].ChannelType with the masks from Defines to find a channel's left/right
 * partner or the other channels of its front.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using Defines;

namespace DeviceConfigurationCtrl
{
    /// <summary>
    /// Main structure to save the overall device configuration
    /// </summary>
    [Serializable()]
    public class DeviceConfiguration : ISerializable
    {
        #region Constants

        private const int N_INPUTS = 6;
        /// <summary>
        /// Every channel loop runs from 0 to N_MAX_CHANNELS - 1 and indexes DeviceIO.OutChannels,
        /// so OutChannels must hold at least 9 entries.
        /// </summary>
        private const int N_MAX_CHANNELS = 9;
        /// <summary>
        /// N_FRONTS sets the size of FrontDeeq. N_PRESETS sets the first dimension of the
        /// per-preset arrays and is the bound that CopyMemory and CopyMemoryFromFile check.
        /// </summary>
        private const int N_FRONTS = 8;
        private const int N_PRESETS = 4;

        #endregion

        #region Attributes

        // General device settings

        public int[] SoftwareVersion;
        public byte[] FirmwareVersion;
        public byte[] SerialNumber;
        public byte Source;
        /// <summary>
        /// Preset is the first index that ResetCurrentPreset writes into. Source and Preset store
        /// SOURCES and PRESETS codes as bytes.
        /// </summary>
        public byte Preset;
        /// <summary>
        /// GetObjectData does not write MasterVolume, SubwooferVolume or Channel, so a copied or
        /// loaded object does not get them from its source.
        /// </summary>
        public float MasterVolume;
        public float SubwooferVolume;
        public byte Channel;
        public byte WorkingMode;
        public byte SpkOnEnable;
        public byte TurnOnDelay;
        public byte TurnOffDelay;
        /// <summary>
        /// Holds four slots of PRESETS codes; the constructor sets each slot to PRESET_NO (255).
        /// </summary>
        public byte[] PreferentialPresets;
        public byte MasterSelectEnable;
        public byte MasterSelectLevel;
        public byte MasterSelectReturnDelay;
        public byte BassBoostStatus;
        public byte FlattenerStatus;
        /// <summary>
        /// Holds one DELAYREFERENCEPOSITION code per preset, indexed 0-3.
        /// </summary>
        public byte[] DelayReferencePosition;
        public IOSettings DeviceIO;

        // Signal processing settings

        public float[,] Level;
        /// <summary>
        /// Mute, Solo and EqBypass are kept per channel and shared by all presets. They are never
        /// serialized, so a copy or a loaded configuration has them all at 0.
        /// </summary>
        public byte[] Mute;
        public byte[] Solo;
        public byte[] EqBypass;
        /// <summary>
        /// ChannelEq, ChannelXo and ChannelDl are indexed [preset, channel], with preset 0-3 and
        /// channel 0-8.
        /// </summary>
        public EQSettings[,] ChannelEq;
        public XOSettings[,] ChannelXo;
        public DLSettings[,] ChannelDl;
        /// <summary>
        /// Indexed by front 0-7, independent of presets.
        /// </summary>
        public DESettings[] FrontDeeq;
        /// <summary>
        /// Indexed only by preset, so one bass-boost block serves every channel of that preset.
        /// </summary>
        public BBSettings[] ChannelBb;

        #endregion

        #region Public methods

        /// <summary>
        /// Makes a deep copy by serializing into a memory stream and reading it back through the
        /// SerializationInfo constructor. Fields that GetObjectData does not write come out as that
        /// constructor sets them. SoftwareVersion keeps the source's value instead of being read
        /// from the entry assembly.
        /// </summary>
        public static DeviceConfiguration CreateCopyFrom(DeviceConfiguration source)
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (DeviceConfiguration)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Serializes both objects with BinaryFormatter and treats them as equal when the byte
        /// streams have the same length and identical bytes. Only what GetObjectData writes takes
        /// part, so two configurations that differ only in Mute, Solo, EqBypass, Channel,
        /// MasterVolume or SubwooferVolume compare equal.
        /// </summary>
        public static bool Equals(DeviceConfiguration dc1, DeviceConfiguration dc2)
        {
            int i;

            System.IO.MemoryStream stream1 = new System.IO.MemoryStream();
            BinaryFormatter formatter1 = new BinaryFormatter();
            formatter1.Serialize(stream1, dc1);
            stream1.Position = 0;

            System.IO.MemoryStream stream2 = new System.IO.MemoryStream();
            BinaryFormatter formatter2 = new BinaryFormatter();
            formatter2.Serialize(stream2, dc2);
            stream2.Position = 0;

            // A length difference ends the comparison before any byte is compared.
            if (stream1.Length != stream2.Length)
            {
                return false;
            }

            for (i = 0; i < stream1.ToArray().Length; i++)
            {
                if (stream1.ToArray()[i] != stream2.ToArray()[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies preset src onto preset dst within this object for all 9 channels. The copy covers
        /// level, EQ link and arrays, crossover fields and coefficient arrays, and delay fields,
        /// followed by the preset's bass-boost arrays. Array fields receive new arrays through
        /// Clone, so later assignments into dst's uint coefficient arrays do not reach src.
        /// DelayReferencePosition, FrontDeeq and the per-channel Mute, Solo and EqBypass are left
        /// unchanged.
        /// </summary>
        public void CopyMemory(int src, int dst)
        {
            // Only the upper bound is checked. A src or dst of 4 or more makes the call do
            // nothing, while a negative index throws IndexOutOfRangeException at the first array
            // access. src == dst rewrites the preset with its own values.
            if ((src < N_PRESETS) && (dst < N_PRESETS))
            {
                for (int i = 0; i < N_MAX_CHANNELS; i++)
                {
                    this.Level[dst, i] = this.Level[src, i];

                    this.ChannelEq[dst, i].EQLinkLR = this.ChannelEq[src, i].EQLinkLR;
                    this.ChannelEq[dst, i].Filters = (BiquadParams[])this.ChannelEq[src, i].Filters.Clone();
                    this.ChannelEq[dst, i].Pinpoints = (Pinpoint[])this.ChannelEq[src, i].Pinpoints.Clone();

                    this.ChannelXo[dst, i].FilterType = this.ChannelXo[src, i].FilterType;
                    this.ChannelXo[dst, i].FilterModel = this.ChannelXo[src, i].FilterModel;
                    this.ChannelXo[dst, i].LpFr = this.ChannelXo[src, i].LpFr;
                    this.ChannelXo[dst, i].LpSl = this.ChannelXo[src, i].LpSl;
                    this.ChannelXo[dst, i].HpFr = this.ChannelXo[src, i].HpFr;
                    this.ChannelXo[dst, i].HpSl = this.ChannelXo[src, i].HpSl;
                    this.ChannelXo[dst, i].InvertPhase = this.ChannelXo[src, i].InvertPhase;
                    this.ChannelXo[dst, i].XOLinkLR = this.ChannelXo[src, i].XOLinkLR;
                    this.ChannelXo[dst, i].LpParams = (uint[])this.ChannelXo[src, i].LpParams.Clone();
                    this.ChannelXo[dst, i].HpParams = (uint[])this.ChannelXo[src, i].HpParams.Clone();
                    this.ChannelDl[dst, i].AbsoluteDelay = this.ChannelDl[src, i].AbsoluteDelay;
                    this.ChannelDl[dst, i].RelativeDelay = this.ChannelDl[src, i].RelativeDelay;
                    this.ChannelDl[dst, i].FineDelaySettings = this.ChannelDl[src, i].FineDelaySettings;
                    this.ChannelDl[dst, i].Delay = this.ChannelDl[src, i].Delay;
                }
                
                // Bass boost is kept per preset, so it is copied once after the channel loop.
                this.ChannelBb[dst].Filters = (BiquadParams[])this.ChannelBb[src].Filters.Clone();
                this.ChannelBb[dst].Pinpoints = (Pinpoint[])this.ChannelBb[src].Pinpoints.Clone();

            }
        }

        /// <summary>
        /// Performs the same field-by-field copy as CopyMemory, but reads the source preset from
        /// another configuration, such as one produced by the SerializationInfo constructor; the
        /// destination preset stays in this object. The other object must have arrays of the same
        /// sizes. Its output layout is not compared here; VerifyDeviceConfigurationCompatibility
        /// makes that comparison.
        /// </summary>
        public void CopyMemoryFromFile(int src, int dst, DeviceConfiguration loaded_device_config)
        {
            if ((src < N_PRESETS) && (dst < N_PRESETS))
            {
                for (int i = 0; i < N_MAX_CHANNELS; i++)
                {
                    this.Level[dst, i] = loaded_device_config.Level[src, i];

                    this.ChannelEq[dst, i].EQLinkLR = loaded_device_config.ChannelEq[src, i].EQLinkLR;
                    this.ChannelEq[dst, i].Filters = (BiquadParams[])loaded_device_config.ChannelEq[src, i].Filters.Clone();
                    this.ChannelEq[dst, i].Pinpoints = (Pinpoint[])loaded_device_config.ChannelEq[src, i].Pinpoints.Clone();


                    this.ChannelXo[dst, i].FilterType = loaded_device_config.ChannelXo[src, i].FilterType;
                    this.ChannelXo[dst, i].FilterModel = loaded_device_config.ChannelXo[src, i].FilterModel;
                    this.ChannelXo[dst, i].LpFr = loaded_device_config.ChannelXo[src, i].LpFr;
                    this.ChannelXo[dst, i].LpSl = loaded_device_config.ChannelXo[src, i].LpSl;
                    this.ChannelXo[dst, i].HpFr = loaded_device_config.ChannelXo[src, i].HpFr;
                    this.ChannelXo[dst, i].HpSl = loaded_device_config.ChannelXo[src, i].HpSl;
                    this.ChannelXo[dst, i].InvertPhase = loaded_device_config.ChannelXo[src, i].InvertPhase;
                    this.ChannelXo[dst, i].XOLinkLR = loaded_device_config.ChannelXo[src, i].XOLinkLR;

                    this.ChannelXo[dst, i].LpParams = (uint[])loaded_device_config.ChannelXo[src, i].LpParams.Clone();
                    this.ChannelXo[dst, i].HpParams = (uint[])loaded_device_config.ChannelXo[src, i].HpParams.Clone();

                    this.ChannelDl[dst, i].AbsoluteDelay = loaded_device_config.ChannelDl[src, i].AbsoluteDelay;
                    this.ChannelDl[dst, i].RelativeDelay = loaded_device_config.ChannelDl[src, i].RelativeDelay;
                    this.ChannelDl[dst, i].FineDelaySettings = loaded_device_config.ChannelDl[src, i].FineDelaySettings;
                    this.ChannelDl[dst, i].Delay = loaded_device_config.ChannelDl[src, i].Delay;
                }

                this.ChannelBb[dst].Filters = (BiquadParams[])loaded_device_config.ChannelBb[src].Filters.Clone();
                this.ChannelBb[dst].Pinpoints = (Pinpoint[])loaded_device_config.ChannelBb[src].Pinpoints.Clone();
            }
        }

        /// <summary>
        /// Returns false when any output enabled in the loaded configuration differs from this
        /// object's output in LoudspeakerType or ChannelType. Outputs disabled in the loaded
        /// configuration are skipped, even if they are enabled here. Example: loaded output 2 is
        /// enabled with type 0x2B while this output 2 has 0x2C, so the result is false. The loop
        /// continues after a mismatch, but bret can only stay false.
        /// </summary>
        public bool VerifyDeviceConfigurationCompatibility(DeviceConfiguration loaded_device_config)
        {
            int i;
            bool bret = true;

            for (i = 0; i < N_MAX_CHANNELS; i++)
            {
                if (loaded_device_config.DeviceIO.OutChannels[i].Enabled)
                {
                    // Check if loudspeakers and channels are the same type
                    if ((this.DeviceIO.OutChannels[i].LoudspeakerType != loaded_device_config.DeviceIO.OutChannels[i].LoudspeakerType) ||
                        (this.DeviceIO.OutChannels[i].ChannelType != loaded_device_config.DeviceIO.OutChannels[i].ChannelType))
                    {
                        bret = false;
                    }
                }
            }

            return bret;
        }
        
        /// <summary>
        /// Restores the preset selected by Preset for every channel: flat EQ, crossover from the
        /// supplied tables, zero delay, default bass boost and level 1.0. Other presets are left
        /// untouched. reference_filter_settings needs 9 rows of 6 columns in the order FilterType,
        /// FilterModel, LpFr, LpSl, HpFr, HpSl. lp_params and hp_params need 9 rows of 6 floats
        /// each, which are converted into the crossover's uint coefficient slots.
        /// </summary>
        public void ResetCurrentPreset(int[,] reference_filter_settings, float[,] lp_params, float[,] hp_params)
        {
            for (int ch = 0; ch < N_MAX_CHANNELS; ch++)
            {
                //Check if channel is mono or not to configure LRmode for each bank of EQ acording to that
                if ((DeviceIO.OutChannels[ch].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) == (byte)CHANNEL_MASK_LR.VALUE_MONO)
                {
                    ChannelEq[Preset, ch].EQLinkLR = -1;
                }
                else if (WorkingMode == (byte)WORKINGMODES.MODE_STANDARD)
                {
                    ChannelEq[Preset, ch].EQLinkLR = 1;
                }
                else
                {
                    ChannelEq[Preset, ch].EQLinkLR = 0;
                }

                ChannelEq[Preset, ch].EQSetFlat();

                ChannelXo[Preset, ch].FilterType = reference_filter_settings[ch, 0];
                ChannelXo[Preset, ch].FilterModel = reference_filter_settings[ch, 1];
                ChannelXo[Preset, ch].LpFr = reference_filter_settings[ch, 2];
                ChannelXo[Preset, ch].LpSl = reference_filter_settings[ch, 3];
                ChannelXo[Preset, ch].HpFr = reference_filter_settings[ch, 4];
                ChannelXo[Preset, ch].HpSl = reference_filter_settings[ch, 5];
                ChannelXo[Preset, ch].InvertPhase = false;

                //Check if channel is mono or not to configure LRmode for each XO filter acording to that
                if ((DeviceIO.OutChannels[ch].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) == (byte)CHANNEL_MASK_LR.VALUE_MONO)
                {
                    ChannelXo[Preset, ch].XOLinkLR = -1;
                }
                else
                {
                    ChannelXo[Preset, ch].XOLinkLR = 1;
                }

                // Coefficients 2 and 5 are converted with the arguments (0, 32) and the other four
                // with (1, 31); the HpParams lines below follow the same pattern.
                ChannelXo[Preset, ch].LpParams[0] = Utils.Float2UInt_32(1, 31, lp_params[ch, 0]);
                ChannelXo[Preset, ch].LpParams[1] = Utils.Float2UInt_32(1, 31, lp_params[ch, 1]);
                ChannelXo[Preset, ch].LpParams[2] = Utils.Float2UInt_32(0, 32, lp_params[ch, 2]);
                ChannelXo[Preset, ch].LpParams[3] = Utils.Float2UInt_32(1, 31, lp_params[ch, 3]);
                ChannelXo[Preset, ch].LpParams[4] = Utils.Float2UInt_32(1, 31, lp_params[ch, 4]);
                ChannelXo[Preset, ch].LpParams[5] = Utils.Float2UInt_32(0, 32, lp_params[ch, 5]);

                ChannelXo[Preset, ch].HpParams[0] = Utils.Float2UInt_32(1, 31, hp_params[ch, 0]);
                ChannelXo[Preset, ch].HpParams[1] = Utils.Float2UInt_32(1, 31, hp_params[ch, 1]);
                ChannelXo[Preset, ch].HpParams[2] = Utils.Float2UInt_32(0, 32, hp_params[ch, 2]);
                ChannelXo[Preset, ch].HpParams[3] = Utils.Float2UInt_32(1, 31, hp_params[ch, 3]);
                ChannelXo[Preset, ch].HpParams[4] = Utils.Float2UInt_32(1, 31, hp_params[ch, 4]);
                ChannelXo[Preset, ch].HpParams[5] = Utils.Float2UInt_32(0, 32, hp_params[ch, 5]);

                //Delay
                ChannelDl[Preset, ch].AbsoluteDelay = 0;
                ChannelDl[Preset, ch].RelativeDelay = 0;
                ChannelDl[Preset, ch].FineDelaySettings = 0;
                ChannelDl[Preset, ch].Delay = 0x00;

                //Bass boost
                ChannelBb[Preset].BBSetDefault();
                //Level
                Level[Preset, ch] = 1.0f;
            }
        }

        /// <summary>
        /// Zeroes all four delay fields of every channel in preset pr. pr has no range check, so a
        /// value outside 0-3 throws IndexOutOfRangeException.
        /// </summary>
        public void ResetDelays(int pr)
        {
                for (int i = 0; i < N_MAX_CHANNELS; i++)
                {
                    this.ChannelDl[pr, i].AbsoluteDelay = 0;
                    this.ChannelDl[pr, i].RelativeDelay = 0;
                    this.ChannelDl[pr, i].FineDelaySettings = 0;
                    this.ChannelDl[pr, i].Delay = 0x00;
                }
        }

        #endregion

        #region Constructors and initializers

        /// <summary>
        /// Constructor del Device<br />
        /// Establece los valores iniciales de los algoritmos
        /// </summary>
        public DeviceConfiguration()
        {
            SoftwareVersion = new int[4];
            FirmwareVersion = new byte[4];
            SerialNumber = new byte[14];

            // The version comes from the entry assembly of the running process, not from this
            // library. GetEntryAssembly returns null when there is no managed entry assembly, and
            // this line then throws NullReferenceException.
            System.Version version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;

            SoftwareVersion[0] = version.Major;
            SoftwareVersion[1] = version.Minor;
            SoftwareVersion[2] = version.Build;
            SoftwareVersion[3] = version.Revision;

            Source = (byte)SOURCES.SOURCE_MASTER;
            Preset = (byte)PRESETS.PRESET_A;
            Channel = 0;

            MasterVolume = 1;
            SubwooferVolume = 1;

            WorkingMode = (byte)WORKINGMODES.MODE_STANDARD;

            BassBoostStatus = (byte)GENERICSTATUS.STATUS_DISABLED;

            // Puts 255 in every slot, so all four preferential presets start as PRESET_NO.
            PreferentialPresets = new byte[] { (byte)PRESETS.PRESET_NO, (byte)PRESETS.PRESET_NO, (byte)PRESETS.PRESET_NO, (byte)PRESETS.PRESET_NO };

            SpkOnEnable = (byte)GENERICSTATUS.STATUS_ENABLED;
            TurnOnDelay = (byte)GENERICSTATUS.STATUS_DISABLED;
            // 1 + 1 stores 2, a value that GENERICSTATUS itself does not name.
            TurnOffDelay = (byte)GENERICSTATUS.STATUS_ENABLED + (byte)GENERICSTATUS.STATUS_ENABLED;

            MasterSelectEnable = (byte)GENERICSTATUS.STATUS_DISABLED;
            MasterSelectLevel = (byte)GENERICSTATUS.STATUS_DISABLED;
            MasterSelectReturnDelay = (byte)GENERICSTATUS.STATUS_DISABLED;

            DeviceIO = new IOSettings();

            Level = new float[N_PRESETS, N_MAX_CHANNELS];
            Mute = new byte[N_MAX_CHANNELS];
            Solo = new byte[N_MAX_CHANNELS];
            EqBypass = new byte[N_MAX_CHANNELS];
            ChannelEq = new EQSettings[N_PRESETS, N_MAX_CHANNELS];
            ChannelXo = new XOSettings[N_PRESETS, N_MAX_CHANNELS];
            ChannelDl = new DLSettings[N_PRESETS, N_MAX_CHANNELS];

            // Channels form the outer loop and presets the inner one. Each of the 36 [preset,
            // channel] cells gets its own EQ, crossover and delay object and a level of 1.
            for (int j = 0; j < N_MAX_CHANNELS; j++)
            {
                for (int k = 0; k < N_PRESETS; k++)
                {
                    ChannelEq[k, j] = new EQSettings();
                    ChannelXo[k, j] = new XOSettings();
                    ChannelDl[k, j] = new DLSettings();
                    Level[k, j] = 1;
                }

                Mute[j] = 0;
                Solo[j] = 0;
                EqBypass[j] = 0;
            }

            // The bass-boost, delay-reference and de-EQ arrays are sized by preset or by front,
            // not by channel.
            ChannelBb = new BBSettings[N_PRESETS];

            ChannelBb[0] = new BBSettings();
            ChannelBb[1] = new BBSettings();
            ChannelBb[2] = new BBSettings();
            ChannelBb[3] = new BBSettings();

            DelayReferencePosition = new byte[N_PRESETS];
            DelayReferencePosition[0] = (byte)DELAYREFERENCEPOSITION.POSITION_FL;
            DelayReferencePosition[1] = (byte)DELAYREFERENCEPOSITION.POSITION_FL;
            DelayReferencePosition[2] = (byte)DELAYREFERENCEPOSITION.POSITION_FL;
            DelayReferencePosition[3] = (byte)DELAYREFERENCEPOSITION.POSITION_FL;

            FrontDeeq = new DESettings[N_FRONTS];
            for (int j = 0; j < N_FRONTS; j++)
            {
                FrontDeeq[j] = new DESettings();
            }

            // FlattenerStatus starts at 0xFF instead of a GENERICSTATUS value.
            this.FlattenerStatus = 0xFF;
        }

        #endregion

        #region Data

        /// <summary>
        /// Only forwards the call to SetIOConfig on the current DeviceIO object.
        /// </summary>
        public void SetDeviceOutput()
        {
            this.DeviceIO.SetIOConfig();
        }

        /// <summary>
        /// Returns the index of the output that forms a left/right pair with output index, or -1
        /// when index is mono or no partner exists. The partner type keeps the bandwidth and front
        /// bits and swaps the side bit. For example, 0x2B (CH_FL_TW) gives 0x2B &amp; ~0x18 = 0x23,
        /// then | 0x10 = 0x33 (CH_FR_TW). The first output with that exact type wins; a bridged
        /// channel also requires the same CanBridge value.
        /// </summary>
        public int Get_LR_ChannelIndex(int index)
        {
            int lr_index = -1;
            CHANNEL_TYPE lr_type = CHANNEL_TYPE.CH_NC;
            int lr_canBridge = 0;

            if ((DeviceIO.OutChannels[index].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) != (byte)CHANNEL_MASK_LR.VALUE_MONO)
            {

                // Find opposite type
                if ((DeviceIO.OutChannels[index].ChannelType & (byte)CHANNEL_MASK_LR.MASK_LR) == (byte)CHANNEL_MASK_LR.VALUE_LEFT)
                {
                    lr_type = (CHANNEL_TYPE)((DeviceIO.OutChannels[index].ChannelType & ~(byte)CHANNEL_MASK_LR.MASK_LR) | (byte)CHANNEL_MASK_LR.VALUE_RIGHT);
                }
                else
                {
                    lr_type = (CHANNEL_TYPE)((DeviceIO.OutChannels[index].ChannelType & ~(byte)CHANNEL_MASK_LR.MASK_LR) | (byte)CHANNEL_MASK_LR.VALUE_LEFT);
                }

                // Find the opposite channel, on the same bridge when bridged
                if (DeviceIO.OutChannels[index].Bridged)
                {
                    // A value of 0 in lr_canBridge makes the loop accept the first type match.
                    // That also happens for a bridged channel whose CanBridge is 0.
                    lr_canBridge = DeviceIO.OutChannels[index].CanBridge;
                }
                else
                {
                    lr_canBridge = 0;
                }

                for (int i = 0; i < N_MAX_CHANNELS; i++)
                {
                    if (DeviceIO.OutChannels[i].ChannelType == (byte)lr_type)
                    {
                        if (lr_canBridge == 0)
                        {
                            lr_index = i;
                            break;
                        }
                        else if (DeviceIO.OutChannels[i].CanBridge == lr_canBridge)
                        {
                            lr_index = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                lr_index = -1;
            }

            return lr_index;
        }

        /// <summary>
        /// Detects -1, the empty-slot marker used by Get_Front_ChannelsIndexes.
        /// </summary>
        private static Boolean IsEmpty(int value)
        {
            return (value == -1);
        }

        // Returns the indexes of the channels that belong to the same front as the indicated channel, one per loudspeaker bandwidth
        public int[] Get_Front_ChannelsIndexes(int index)
        {
            List<int> aIndexes = new List<int>();

            // SF_MASK (0xF8) keeps the side bits, so front left and front right count as different
            // fronts; for 0x2B the front value is 0x28. An unconnected output (type 0) has front
            // 0, so it matches every other unbridged type-0 output as full range.
            int ChannelFront = DeviceIO.OutChannels[index].ChannelType & (int)SONORFRONT_TYPE.SF_MASK;

            // The five slots follow a fixed output order that differs from the
            // LOUDSPEAKER_BANDWIDTH value order, where the woofer is 4.
            aIndexes.Add(-1); //for full range channels
            aIndexes.Add(-1); //for woofer channels
            aIndexes.Add(-1); //for midrange channels
            aIndexes.Add(-1); //for mid-high channels
            aIndexes.Add(-1); //for tweeter channels

            int count = 0;
            for (int i = 0; i < N_MAX_CHANNELS; i++)
            {

                // The channel is not bridged or can be bridged as the first one, and belongs to the same front
                if ((!DeviceIO.OutChannels[i].Bridged) || (DeviceIO.OutChannels[i].CanBridge == 1))
                {
                    // Of a bridged pair, only the channel with CanBridge == 1 is considered, so
                    // the pair contributes at most one index.
                    if ((DeviceIO.OutChannels[i].ChannelType & (int)SONORFRONT_TYPE.SF_MASK) == ChannelFront)
                    {
                        // The remaining low bits are the bandwidth code. A later channel with the
                        // same bandwidth overwrites an earlier one, so the last match wins.
                        // Example: outputs 2 = 0x2C and 3 = 0x2B with index 3 put 2 in slot 1 and
                        // 3 in slot 4, giving {2, 3}.
                        switch (DeviceIO.OutChannels[i].ChannelType & ~(int)SONORFRONT_TYPE.SF_MASK)
                        {
                            case (int)LOUDSPEAKER_BANDWIDTH.LB_FR:
                                aIndexes[0] = i;
                                count++;
                                break;
                            case (int)LOUDSPEAKER_BANDWIDTH.LB_WF:
                                aIndexes[1] = i;
                                count++;
                                break;
                            case (int)LOUDSPEAKER_BANDWIDTH.LB_MD:
                                aIndexes[2] = i;
                                count++;
                                break;
                            case (int)LOUDSPEAKER_BANDWIDTH.LB_MH:
                                aIndexes[3] = i;
                                count++;
                                break;
                            case (int)LOUDSPEAKER_BANDWIDTH.LB_TW:
                                aIndexes[4] = i;
                                count++;
                                break;
                        }
                    }
                }
            }

            // Remove all -1 values to get an array with only the valid values
            aIndexes.RemoveAll(IsEmpty);
            // Holds 0 to 5 entries. index itself is missing when it is the second channel of a
            // bridge or its bandwidth bits match no case, such as CH_UNK with 7.
            return aIndexes.ToArray();
        }

        #endregion

        #region File I/O

        /// <summary>
        /// Función para guardar un objeto Device en un archivo binario
        /// </summary>
        /// <param name="info">Objeto del tipo SerializationInfo para guardar cualquier objeto Dispositivo</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Every key written here is read back by the same name in the SerializationInfo
            // constructor, so a field added to one side must be added to the other. A stream that
            // lacks a key makes GetValue throw SerializationException on load. MasterVolume,
            // SubwooferVolume, Channel, Mute, Solo and EqBypass are not written.
            info.AddValue("SoftwareVersion", SoftwareVersion, typeof(int[]));
            info.AddValue("FirmwareVersion", FirmwareVersion, typeof(byte[]));
            info.AddValue("SerialNumber", SerialNumber, typeof(byte[]));  
            info.AddValue("Source", Source, typeof(byte));
            info.AddValue("Preset", Preset, typeof(byte));
            info.AddValue("WorkingMode", WorkingMode, typeof(byte));
            info.AddValue("SpkOnEnable", SpkOnEnable, typeof(byte));
            info.AddValue("TurnOnDelay", TurnOnDelay, typeof(byte));
            info.AddValue("TurnOffDelay", TurnOffDelay, typeof(byte));
            info.AddValue("MasterSelectEnable", MasterSelectEnable, typeof(byte));
            info.AddValue("MasterSelectLevel", MasterSelectLevel, typeof(byte));
            info.AddValue("MasterSelectReturnDelay", MasterSelectReturnDelay, typeof(byte));
            info.AddValue("PreferentialPresets", PreferentialPresets, typeof(byte[]));
            info.AddValue("BassBoostStatus", BassBoostStatus, typeof(byte));
            info.AddValue("FlattenerStatus", FlattenerStatus, typeof(byte));
            info.AddValue("DeviceIO", DeviceIO, typeof(IOSettings));
            info.AddValue("Level", Level, typeof(float[,]));
            info.AddValue("DelayReferencePosition", DelayReferencePosition, typeof(byte[]));
            info.AddValue("ChannelEq", ChannelEq, typeof(EQSettings[,]));
            info.AddValue("ChannelXo", ChannelXo, typeof(XOSettings[,]));
            info.AddValue("ChannelDl", ChannelDl, typeof(DLSettings[,]));    
            info.AddValue("ChannelBb", ChannelBb, typeof(BBSettings[]));
            info.AddValue("FrontDeeq", FrontDeeq, typeof(DESettings[]));
        }

        /// <summary>
        /// Función para extraer de un archivo binario un objeto Device
        /// </summary>
        /// <param name="info">Objeto del con información del Device extraído de un archivo binario</param>
        public DeviceConfiguration(SerializationInfo info, StreamingContext context)
        {
            // SoftwareVersion is restored from the data, so a loaded or copied object reports the
            // version stored in its source, not the version of the running program.
            SoftwareVersion = (int[])info.GetValue("SoftwareVersion", typeof(int[]));
            FirmwareVersion = (byte[])info.GetValue("FirmwareVersion", typeof(byte[]));
            SerialNumber = (byte[])info.GetValue("SerialNumber", typeof(byte[]));  
            Source = (byte)info.GetValue("Source", typeof(byte));
            Preset = (byte)info.GetValue("Preset", typeof(byte));
            WorkingMode = (byte)info.GetValue("WorkingMode", typeof(byte));
            SpkOnEnable = (byte)info.GetValue("SpkOnEnable", typeof(byte));
            TurnOnDelay = (byte)info.GetValue("TurnOnDelay", typeof(byte));
            TurnOffDelay = (byte)info.GetValue("TurnOffDelay", typeof(byte));
            MasterSelectEnable = (byte)info.GetValue("MasterSelectEnable", typeof(byte));
            MasterSelectLevel = (byte)info.GetValue("MasterSelectLevel", typeof(byte));
            MasterSelectReturnDelay = (byte)info.GetValue("MasterSelectReturnDelay", typeof(byte));
            PreferentialPresets = (byte[])info.GetValue("PreferentialPresets", typeof(byte[]));
            BassBoostStatus = (byte)info.GetValue("BassBoostStatus", typeof(byte));
            FlattenerStatus = (byte)info.GetValue("FlattenerStatus", typeof(byte));
            DeviceIO = (IOSettings)info.GetValue("DeviceIO", typeof(IOSettings));
            Level = (float[,])info.GetValue("Level", typeof(float[,]));
            DelayReferencePosition = (byte[])info.GetValue("DelayReferencePosition", typeof(byte[]));
            ChannelEq = (EQSettings[,])info.GetValue("ChannelEq", typeof(EQSettings[,]));
            ChannelXo = (XOSettings[,])info.GetValue("ChannelXo", typeof(XOSettings[,]));
            ChannelDl = (DLSettings[,])info.GetValue("ChannelDl", typeof(DLSettings[,]));
            ChannelBb = (BBSettings[])info.GetValue("ChannelBb", typeof(BBSettings[]));
            FrontDeeq = (DESettings[])info.GetValue("FrontDeeq", typeof(DESettings[]));

            // Rebuilds fields that are absent from the serialized data: Channel becomes 0 and
            // every Mute, Solo and EqBypass entry becomes 0. MasterVolume and SubwooferVolume are
            // not assigned here and stay at 0.0f.
            Channel = 0;
            Mute = new byte[N_MAX_CHANNELS];
            Solo = new byte[N_MAX_CHANNELS];
            EqBypass = new byte[N_MAX_CHANNELS];
            for (int j = 0; j < N_MAX_CHANNELS; j++)
            {
                Mute[j] = 0;
                Solo[j] = 0;
                EqBypass[j] = 0;
            }
        }

        #endregion
    }
}
