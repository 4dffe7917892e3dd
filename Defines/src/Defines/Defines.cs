/*
 * Defines the shared numeric vocabulary of the program: enums for presets, sources, filter
 * settings, protocol opcodes and connection states, plus overlay structs that expose the bytes of
 * a number. A channel-type code packs three fields into one byte: bits 0-2 hold a
 * LOUDSPEAKER_BANDWIDTH code, bits 3-4 hold the side from CHANNEL_MASK_LR, and bits 5-7 hold the
 * front number from SONORFRONT_TYPE. Each CHANNEL_TYPE value is built by OR-ing one member of each
 * of those three enums. DeviceConfiguration splits a code back apart with MASK_LR (0x18) or
 * SF_MASK (0xF8). Many later CHANNEL_TYPE members are aliases that carry the same value as a CH_
 * code.
 */
using System;
using System.Runtime.InteropServices;

namespace Defines
{
    /// <summary>
    /// Values are cast to byte when stored in DeviceConfiguration fields. Its constructor adds two
    /// STATUS_ENABLED values to store 2 in TurnOffDelay, so those byte fields can hold values other
    /// than 0 and 1.
    /// </summary>
    public enum GENERICSTATUS
    {
        STATUS_DISABLED = 0,
        STATUS_ENABLED = 1,
    }

    /// <summary>
    /// Overlays a double with its eight bytes, so a value can be split into raw bytes or rebuilt
    /// from them without BitConverter. b0 is the byte at the lowest address, which on a
    /// little-endian host is the least significant byte of the IEEE 754 pattern. For example, dval
    /// = 1.0 has the pattern 0x3FF0000000000000, giving b7 = 0x3F, b6 = 0xF0 and all other bytes 0
    /// on such a host.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct WORD64
    {
        [FieldOffset(0)]
        public double dval;

        [FieldOffset(0)]
        public byte b0;

        [FieldOffset(1)]
        public byte b1;

        [FieldOffset(2)]
        public byte b2;

        [FieldOffset(3)]
        public byte b3;


        [FieldOffset(4)]
        public byte b4;

        [FieldOffset(5)]
        public byte b5;

        [FieldOffset(6)]
        public byte b6;

        [FieldOffset(7)]
        public byte b7;
    }

    /// <summary>
    /// float, uint and four bytes all start at offset 0, so writing fval and reading uval gives the
    /// IEEE 754 bit pattern. For example, fval = 1.0f reads back as uval = 0x3F800000, and on a
    /// little-endian host b3 = 0x3F and b0 = 0. The declared Size of 8 leaves bytes 4-7 with no
    /// field.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct WORD32
    {
        [FieldOffset(0)]
        public float fval;

        [FieldOffset(0)]
        public uint uval;

        [FieldOffset(0)]
        public byte b0;

        [FieldOffset(1)]
        public byte b1;

        [FieldOffset(2)]
        public byte b2;

        [FieldOffset(3)]
        public byte b3;
    }

    /// <summary>
    /// A ushort overlaid with its two bytes. On a little-endian host, uval = 0x1234 gives b0 = 0x34
    /// and b1 = 0x12. The declared Size is 8 bytes, and only the first two have fields.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct WORD16
    {
        [FieldOffset(0)]
        public ushort uval;

        [FieldOffset(0)]
        public byte b0;

        [FieldOffset(1)]
        public byte b1;
    }

    public enum FILTERTYPES
    {
        FULL_RANGE = 0,
        LOW_PASS = 1,
        HIGH_PASS = 2,
        BAND_PASS = 3,
    }

    public enum FILTERMODELS
    {
        LINKWITZ = 0,
        BUTTERWORTH = 1,
    }

    /// <summary>
    /// The codes run 0-3 in steps of 6 dB/octave, so the slope is 6 × (code + 1) dB/oct; for
    /// example, SLOPE_18_DB_OCT = 2 gives 6 × 3 = 18.
    /// </summary>
    public enum FILTERSLOPES
    {
        SLOPE_06_DB_OCT = 0,
        SLOPE_12_DB_OCT = 1,
        SLOPE_18_DB_OCT = 2,
        SLOPE_24_DB_OCT = 3,
    }

    /// <summary>
    /// PRESET_A to PRESET_D are 0-3 and double as the first index of the per-preset arrays in
    /// DeviceConfiguration. PRESET_NO is 255, so it still fits the byte fields, and the constructor
    /// there fills every PreferentialPresets slot with it.
    /// </summary>
    public enum PRESETS
    {
        PRESET_A = 0,
        PRESET_B = 1,
        PRESET_C = 2,
        PRESET_D = 3,
        PRESET_NO = 255,
    }

    public enum SOURCES
    {
        SOURCE_MASTER = 0,
        SOURCE_OPT_1 = 1,
        SOURCE_OPT_2 = 2,
        SOURCE_AUX = 3,
        SOURCE_ANALYSE = 99,
    }

    /// <summary>
    /// ResetCurrentPreset reads this mode for stereo channels: MODE_STANDARD links the EQ of left
    /// and right (EQLinkLR = 1), while any other mode leaves it unlinked (0).
    /// </summary>
    public enum WORKINGMODES
    {
        MODE_STANDARD = 0,
        MODE_EXPERT = 1,
    }

    /// <summary>
    /// DeviceConfiguration keeps one of these codes per preset in DelayReferencePosition, and every
    /// preset starts at POSITION_FL.
    /// </summary>
    public enum DELAYREFERENCEPOSITION
    {
        POSITION_FL = 0,
        POSITION_FC = 1,
        POSITION_FR = 2,
        POSITION_BC = 3,
    }

    /// <summary>
    /// These values occupy bits 0-2 of a channel-type code. They are consecutive codes rather than
    /// single bits (LB_TW = 3 equals LB_MD | LB_MH), so Get_Front_ChannelsIndexes compares them
    /// with equality after masking rather than with bit tests.
    /// </summary>
    [Flags]
    public enum LOUDSPEAKER_BANDWIDTH
    {
        LB_FR = 0,
        LB_MD = 1,
        LB_MH = 2,
        LB_TW = 3,
        LB_WF = 4,
    }

    /// <summary>
    /// Unlike the bandwidth codes, these are single-bit values that can be combined with OR.
    /// LSTYP_NONE is another name for LS_NO (0).
    /// </summary>
    [Flags]
    public enum LOUDSPEAKER_TYPE
    {
        LS_NO = 0,
        LS_WF = 1,
        LS_MD = 2,
        LS_TW = 4,
        LS_SB = 8,
        LS_PS = 16,
        LS_2W = 32,
        LS_3W = 64,

        LSTYP_NONE = LS_NO,
    }

    /// <summary>
    /// BUILT_BY_FRONT is 0, so HasFlag would report it as set for every value. NOT_ALLOWED (0xFF)
    /// also contains the bits of both other modes. These values are therefore compared with == and
    /// not tested as flags.
    /// </summary>
    [Flags]
    public enum SUBWOOFER_COMPOSITION_MODES
    {
        NOT_ALLOWED = 0xFF,
        BUILT_BY_FRONT = 0,
        BUILT_BY_REAR = 1,
        BUILT_BY_FRONT_AND_REAR = 2,

        // The same codes as the wizard names them
        PREOUT = BUILT_BY_FRONT,
        PARALLEL = BUILT_BY_REAR,
        STEREO = BUILT_BY_FRONT_AND_REAR,
    }

    /// <summary>
    /// These are bits 3-4 of a channel-type code. AND the code with MASK_LR (0x18) and compare the
    /// result with VALUE_MONO, VALUE_LEFT or VALUE_RIGHT. VALUE_MONO is 0, meaning neither side bit
    /// is set; for example, CH_CN = 0x60 gives 0x60 &amp; 0x18 = 0.
    /// </summary>
    public enum CHANNEL_MASK_LR
    {
        MASK_LR = 0x18,
        VALUE_MONO = 0x00,
        VALUE_LEFT = 0x08,
        VALUE_RIGHT = 0x10,
    }

    /// <summary>
    /// Each code ORs a bandwidth, a side and a front. The side bits are already part of the
    /// SONORFRONT_TYPE value, so OR-ing the CHANNEL_MASK_LR value again changes nothing. Worked
    /// example: CH_FL_TW = 3 | 0x08 | 0x28 = 0x2B, and CH_FR_TW = 3 | 0x10 | 0x30 = 0x33; they
    /// differ only in the side bits.
    /// </summary>
    [Flags]
    public enum CHANNEL_TYPE
    {
        CH_NC = 0,

        CH_FL = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_FL,
        CH_FL_MH = (int)LOUDSPEAKER_BANDWIDTH.LB_MH | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_FL,
        CH_FL_TW = (int)LOUDSPEAKER_BANDWIDTH.LB_TW | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_FL,
        CH_FL_MD = (int)LOUDSPEAKER_BANDWIDTH.LB_MD | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_FL,
        CH_FL_WF = (int)LOUDSPEAKER_BANDWIDTH.LB_WF | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_FL,

        CH_FR = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_FR,
        CH_FR_TW = (int)LOUDSPEAKER_BANDWIDTH.LB_TW | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_FR,
        CH_FR_MD = (int)LOUDSPEAKER_BANDWIDTH.LB_MD | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_FR,
        CH_FR_MH = (int)LOUDSPEAKER_BANDWIDTH.LB_MH | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_FR,
        CH_FR_WF = (int)LOUDSPEAKER_BANDWIDTH.LB_WF | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_FR,

        CH_RL = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_RL,
        CH_RR = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_RR,

        CH_RL_TW = (int)LOUDSPEAKER_BANDWIDTH.LB_TW | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_RL,
        CH_RR_TW = (int)LOUDSPEAKER_BANDWIDTH.LB_TW | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_RR,

        CH_RL_WF = (int)LOUDSPEAKER_BANDWIDTH.LB_WF | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_RL,
        CH_RR_WF = (int)LOUDSPEAKER_BANDWIDTH.LB_WF | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_RR,

        /// <summary>
        /// Centre codes carry no side bits, so Get_LR_ChannelIndex returns -1 for them, and
        /// ResetCurrentPreset gives them EQ and crossover link -1.
        /// </summary>
        CH_CN = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_MONO | (int)SONORFRONT_TYPE.SF_CN,
        CH_CN_TW = (int)LOUDSPEAKER_BANDWIDTH.LB_TW | (int)CHANNEL_MASK_LR.VALUE_MONO | (int)SONORFRONT_TYPE.SF_CN,
        CH_CN_WF = (int)LOUDSPEAKER_BANDWIDTH.LB_WF | (int)CHANNEL_MASK_LR.VALUE_MONO | (int)SONORFRONT_TYPE.SF_CN,

        CH_SB = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_MONO | (int)SONORFRONT_TYPE.SF_SB, // Subwoofer
        CH_SL = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_LEFT | (int)SONORFRONT_TYPE.SF_SL, // Subwoofer left
        CH_SR = (int)LOUDSPEAKER_BANDWIDTH.LB_FR | (int)CHANNEL_MASK_LR.VALUE_RIGHT | (int)SONORFRONT_TYPE.SF_SR, // Subwoofer right

        /// <summary>
        /// 0xFF sets every bit. Masked with SF_MASK it gives 0xF8, and its bandwidth bits read 7,
        /// which matches no LOUDSPEAKER_BANDWIDTH case in Get_Front_ChannelsIndexes.
        /// </summary>
        CH_UNK = 0xFF,

        // The names below are the codes above under the names other parts use; the language key
        // that labels each one (03/11XX front 0xXX, 03/10YY bandwidth YY) tells which code it is.

        // Side bits of a channel type, as the wizard's input page names them
        CHANNEL_TYPE_MASK = (int)CHANNEL_MASK_LR.MASK_LR,
        CHANNEL_UNUSED = (int)CHANNEL_MASK_LR.VALUE_MONO,
        CHANNEL_LEFT = (int)CHANNEL_MASK_LR.VALUE_LEFT,
        CHANNEL_RIGHT = (int)CHANNEL_MASK_LR.VALUE_RIGHT,
        CHTYP_NONE = CH_NC,

        // Input roles offered by the wizard; an unassigned input is 0
        NO_ASSIGN = CH_NC,
        UNUSED = CH_NC,
        /// <summary>
        /// These names share values with the CH_ codes. Enum.ToString and the debugger may
        /// therefore show any of the names for one value, and a switch cannot list two names of the
        /// same value as separate cases.
        /// </summary>
        SL = CH_FL,
        SL_PRE = CH_FL_MD,
        SL_SUBWOOFER_PARALLEL = CH_FL_TW,
        SL_SURROUND_PARALLEL = CH_FL_WF,
        SR = CH_FR,
        SR_PRE = CH_FR_MD,
        SR_SUBWOOFER_PARALLEL = CH_FR_TW,
        SR_SURROUND_PARALLEL = CH_FR_WF,
        SC = CH_RL,
        SC_SUBWOOFER_PARALLEL = CH_RL_TW,
        SC_SURROUND_PARALLEL = CH_RL_WF,
        SBL = CH_RR,
        SBL_SUBWOOFER_PARALLEL = CH_RR_TW,
        SBL_SURROUND_PARALLEL = CH_RR_WF,
        SBR = CH_CN,
        SBR_SUBWOOFER_PARALLEL = CH_CN_TW,
        SBR_SURROUND_PARALLEL = CH_CN_WF,
        SLH = CH_SB,
        SRH = CH_SL,
        SP = CH_SR,

        // The same roles as the wizard's coherence checks name them, in the order of their list
        // index within each front (full mix, surround parallel, pre, subwoofer parallel)
        FRONT_LEFT_L1_FULL_MIX_WEIGHTED = SL,
        FRONT_LEFT_L2_FULL_MIX_WEIGHTED = SL_SURROUND_PARALLEL,
        FRONT_LEFT_L1_MIX_BASS_MIX_WEIGHTED = SL_PRE,
        FRONT_LEFT_L2_MIX_BASS_MIX_WEIGHTED = SL_SUBWOOFER_PARALLEL,
        FRONT_RIGHT_L1_FULL_MIX_WEIGHTED = SR,
        FRONT_RIGHT_L2_FULL_MIX_WEIGHTED = SR_SURROUND_PARALLEL,
        FRONT_RIGHT_L1_MIX_BASS_MIX_WEIGHTED = SR_PRE,
        FRONT_RIGHT_L2_MIX_BASS_MIX_WEIGHTED = SR_SUBWOOFER_PARALLEL,
        REAR_LEFT_L1_HYBRID_MIX_WEIGHTED = SC,
        REAR_LEFT_L2_HYBRID_MIX_WEIGHTED = SC_SURROUND_PARALLEL,
        REAR_LEFT_L1_SURROUND_MIX_WEIGHTED = SC_SUBWOOFER_PARALLEL,
        REAR_RIGHT_L1_HYBRID_MIX_WEIGHTED = SBL,
        REAR_RIGHT_L2_HYBRID_MIX_WEIGHTED = SBL_SURROUND_PARALLEL,
        REAR_RIGHT_L1_SURROUND_MIX_WEIGHTED = SBL_SUBWOOFER_PARALLEL,
        CENTRAL_L1_FULL_MIX_UNWEIGHTED_NO_XO = SBR,
        CENTRAL_L2_FULL_MIX_UNWEIGHTED_NO_XO = SBR_SURROUND_PARALLEL,
        CENTRAL_L3_BASS_MIX_UNWEIGHTED_NO_XO = SBR_SUBWOOFER_PARALLEL,

        // Input sources of the input configuration dialog
        TYPE_INPUT_ANALOG_MASK = CH_FL,
        TYPE_INPUT_ANALOG_STEREO_LEFT = CH_FL_TW,
        TYPE_INPUT_ANALOG_STEREO = CH_FL_MD,
        TYPE_INPUT_ANALOG_STEREO_RIGHT = CH_FL_WF,
        TYPE_INPUT_OPT_MASK = CH_FR,
        TYPE_INPUT_OPT_STEREO_LEFT = CH_FR_TW,
        TYPE_INPUT_OPT_STEREO = CH_FR_MD,
        TYPE_INPUT_OPT_STEREO_RIGHT = CH_FR_WF,
        TYPE_INPUT_USBADAPTIVE_MASK = CH_RL,
        TYPE_INPUT_USBADAPTIVE_STEREO_LEFT = CH_RL_TW,
        TYPE_INPUT_USBADAPTIVE_STEREO_RIGHT = CH_RL_WF,
        TYPE_INPUT_A2DP_MASK = CH_RR,
        TYPE_INPUT_A2DP_STEREO_LEFT = CH_RR_TW,
        TYPE_INPUT_A2DP_STEREO_RIGHT = CH_RR_WF,
        TYPE_INPUT_FM_MASK = CH_CN,
        TYPE_INPUT_FM_STEREO_LEFT = CH_CN_TW,
        TYPE_INPUT_FM_STEREO_RIGHT = CH_CN_WF,
        TYPE_INPUT_USB_MASK = CH_SB,
        TYPE_INPUT_BLUETOOTH_MASK = CH_SL,
        TYPE_INPUT_SIGGEN_MASK = CH_SR,
        /// <summary>
        /// The ..._MASK names in this input group are plain codes equal to a CH_ value, not bit
        /// masks: TYPE_INPUT_ANALOG_MASK is 0x28 like CH_FL, and TYPE_INPUT_MASK is 0xFF like
        /// CH_UNK.
        /// </summary>
        TYPE_INPUT_MASK = CH_UNK,

        // External subwoofer roles checked by the wizard's NeedSubComp: no input code above uses
        // these values, so the check never matches an input the lists offer.
        EXT_SUB_10_UNWEIGHTED = 0xC0,
        EXT_SUB_10_WEIGHTED = 0xC1,
        EXT_SUB_10_OFF_TARGET = 0xC2,
        EXT_SUB_11_UNWEIGHTED = 0xC3,
        EXT_SUB_11_WEIGHTED = 0xC4,
        EXT_SUB_11_OFF_TARGET = 0xC5,
        EXT_SUB_20_UNWEIGHTED = 0xC6,
        EXT_SUB_20_WEIGHTED = 0xC7,
        EXT_SUB_20_OFF_TARGET = 0xC8,
        EXT_SUB_21_UNWEIGHTED = 0xC9,
        EXT_SUB_21_WEIGHTED = 0xCA,
        EXT_SUB_21_OFF_TARGET = 0xCB,
        EXT_SUB_30_UNWEIGHTED = 0xCC,
        EXT_SUB_30_WEIGHTED = 0xCD,
        EXT_SUB_30_OFF_TARGET = 0xCE,
        EXT_SUB_31_UNWEIGHTED = 0xD0,
        EXT_SUB_31_WEIGHTED = 0xD1,
        EXT_SUB_31_OFF_TARGET = 0xD2,
        /// <summary>
        /// AND with 0xF8 clears the low three bits. So 0xC0-0xC7 all give 0xC0, 0xC8-0xCE give
        /// 0xC8, and 0xD0-0xD2 give 0xD0. 0xF8 is also the value of SONORFRONT_TYPE.SF_MASK.
        /// </summary>
        EXT_SUB_MASK = 0xF8,
        EXT_SUB_10 = 0xE0,
    }

    /// <summary>
    /// Some members are negative, and USB_ERROR (0x03) has the same bits as APPLICATION |
    /// BOOTLOADER. A status is therefore compared with == and not tested with HasFlag.
    /// DEVICE_CONNECTION_STATUS_UNKNOWN is FIRST_CONNECTION under another name.
    /// </summary>
    [Flags]
    public enum DEVICE_CONNECTION_STATUS
    {
        FIRST_CONNECTION = -1,      // Just after starting the app
        NOT_CONNECTED = 0x00,       // Disconnected from the USB device
        APPLICATION = 0x01,         // Connected to the USB device with the app
        BOOTLOADER = 0x02,          // Connected to the USB device with the bootloader
        DEVICE_CONNECTION_STATUS_UNKNOWN = FIRST_CONNECTION,
        NO_CONFIG_CHANGE = -2,      // Read without asking after the first connection
        USB_ERROR = 0x03            // The USB device did not answer
    };

    /// <summary>
    /// Every code fits in one byte, the largest being 0xD9. No two names share a value, so a switch
    /// over them can list each name as its own case.
    /// </summary>
    public enum OPCODES
    {
        /* RAM configuration */

        MSG_MASTER_VOLUME = 0x50,
        MSG_SUBWOOFER_VOLUME = 0x0D,
        MSG_CHANNEL_LEVEL = 0x7E,

        MSG_CHANNEL_MUTE = 0x79,
        MSG_CHANNEL_SOLO = 0x78,

        MSG_SOURCE_SWITCH = 0x7A,
        MSG_PRESET_SWITCH = 0x7D,

        MSG_CONFIG_IN = 0xA3,
        MSG_CONFIG_OUT = 0xA4,

        MSG_AUDIO_MUTE = 0x55,

        MSG_MIXER_IN = 0xA7,

        MSG_XO = 0x74,
        MSG_EQ = 0x73,

        MSG_DL = 0x75,

        MSG_EQ_INFO = 0x76,

        MSG_DL_POSITION = 0x96,

        MSG_WORKING_MODE = 0x5D,

        MSG_BASSBOOST = 0x81,
        MSG_BB = 0x8F,

        MSG_LIMITER_REGION = 0x8E,
        
        MSG_EXT_AMPLI = 0x82,
        MSG_ENCODER_POSITION = 0x83,

        MSG_GET_CURRENT_SOURCE = 0x84,
        MSG_GET_CURRENT_PRESET = 0x85,

        /* Special configuration */

        MSG_MISC_SETTINGS = 0xC6,
        MSG_OEM_SETTINGS = 0xC7,

        MSG_SENSITIVITY = 0xC2,
        MSG_INPUT_CLIP = 0xC3,

        MSG_DEEQ_CURVE_METER = 0xC4,
        MSG_DEEQ_CURVE_ROUTER = 0xC5,

        MSG_AD_CONVERTERS = 0x61,

        /* Attenuation compensation */

        MSG_SYNCH_START = 0xA5,
        MSG_SYNCH_STOP = 0xA6,

        /* Failure management */

        MSG_FL = 0x86,
        MSG_FL_STAT = 0x92,

        /* Common commands */

        MSG_FINALIZE = 0xC9,    // Indica que se termina de enviar todos los datos

        MSG_RUN_BOOTLOADER = 0x0C,

        MSG_RESET_FACTORY_DEFAULT = 0xD6,
        MSG_SAVE_HW_PRESET = 0xD7,
        MSG_READ_HW_PRESET = 0xD8,
        MSG_LOAD_HW_PRESET = 0xD9, 

        MSG_SERIAL_NUMBER = 0x0B,

        MSG_DRC_FWVER_QUERY = 0x39,
        MSG_IDL_VERSION_QUERY = 0x3A,
        MSG_DRC_PCBYE = 0x35,
        MSG_DEVICE_RESET = 0x08,

        /* Test commands only */

        MSG_DSP_READ = 0x88,
        MSG_DSP_WRITE = 0x87,
        MSG_PING = 0x99,
        MSG_MEMORY_REPORT = 0x89,
        MSG_FLASH_DUMP = 0x91,
        MSG_EEPROM_DUMP = 0x93,
        MSG_CALIBRATION_DATA = 0x94,
    }

    public enum RCODES
    {
        READ_REQUEST = 0xFF,
        WRITE_REQUEST = 0x00,
    }

    /// <summary>
    /// Bits 5-7 hold a front number multiplied by 0x20, and bits 3-4 hold the side. The front
    /// number is 1 for SF_FL/SF_FR, 2 for SF_RL/SF_RR, 3 for SF_CN and 4 for SF_SB/SF_SL/SF_SR. So
    /// SF_FL is 0x20 | 0x08 = 0x28 and SF_RR is 0x40 | 0x10 = 0x50.
    /// </summary>
    [Flags]
    public enum SONORFRONT_TYPE
    {
        /// <summary>
        /// -x - 1 is the bitwise complement of x in two's complement, so these three are ~0x18,
        /// ~0x08 and ~0x10. AND with SF__M clears both side bits and keeps everything else; for
        /// example, 0x2B &amp; SF__M = 0x23.
        /// </summary>
        SF__M = -(int)CHANNEL_MASK_LR.MASK_LR - 1,
        SF__L = -(int)CHANNEL_MASK_LR.VALUE_LEFT - 1,
        SF__R = -(int)CHANNEL_MASK_LR.VALUE_RIGHT - 1,
        SF_FL = (0x20 * 1) | (int)CHANNEL_MASK_LR.VALUE_LEFT,
        SF_FR = (0x20 * 1) | (int)CHANNEL_MASK_LR.VALUE_RIGHT,
        SF_RL = (0x20 * 2) | (int)CHANNEL_MASK_LR.VALUE_LEFT,
        SF_RR = (0x20 * 2) | (int)CHANNEL_MASK_LR.VALUE_RIGHT,
        SF_CN = (0x20 * 3) | (int)CHANNEL_MASK_LR.VALUE_MONO,
        SF_SB = (0x20 * 4) | (int)CHANNEL_MASK_LR.VALUE_MONO, // Subwoofer
        SF_SL = (0x20 * 4) | (int)CHANNEL_MASK_LR.VALUE_LEFT, // Subwoofer left
        SF_SR = (0x20 * 4) | (int)CHANNEL_MASK_LR.VALUE_RIGHT, // Subwoofer right

        /// <summary>
        /// The OR of every front is 0xF8, so the mask keeps the side bits as well as the front
        /// number and drops only the bandwidth; for example, 0x2B &amp; 0xF8 = 0x28.
        /// </summary>
        SF_MASK = SF_FL | SF_FR | SF_RL | SF_RR | SF_CN | SF_SB | SF_SL | SF_SR,
    }
}
