using System;

namespace DeviceConfigurationCtrl
{
    /// <summary>
    /// Input and output layout of the unit: six inputs, nine outputs and the enabled sources.
    /// </summary>
    [Serializable()]
    public class IOSettings
    {
        private const int N_INPUTS = 6;
        private const int N_MAX_CHANNELS = 9;

        public InChannelConfig[] InChannels;
        public OutChannelConfig[] OutChannels;
        public byte SubwooferComposition;
        public byte Opt1InEnable;
        public byte Opt2InEnable;
        public byte AuxInEnable;

        public IOSettings()
        {
            SetIOConfig();
        }

        /// <summary>
        /// Puts back the default layout: every input unassigned, every output disabled on its own
        /// list row, all sources enabled and no subwoofer composition (255).
        /// </summary>
        public void SetIOConfig()
        {
            InChannels = new InChannelConfig[N_INPUTS];
            for (int i = 0; i < N_INPUTS; i++)
            {
                InChannels[i] = new InChannelConfig();
                InChannels[i].ChannelIndex = i;
            }

            OutChannels = new OutChannelConfig[N_MAX_CHANNELS];
            for (int i = 0; i < N_MAX_CHANNELS; i++)
            {
                OutChannels[i] = new OutChannelConfig();
                OutChannels[i].ChannelIndex = i;
            }

            SubwooferComposition = (byte)Defines.SUBWOOFER_COMPOSITION_MODES.NOT_ALLOWED;
            Opt1InEnable = 1;
            Opt2InEnable = 1;
            AuxInEnable = 1;
        }

        /// <summary>
        /// Returns the output shown on list row logicalIndex, an enabled one first, or -1 when no
        /// output is on that row (also for a row outside 0..8).
        /// </summary>
        public int GetPhysicalIndex(int logicalIndex)
        {
            int index = -1;

            for (int i = 0; i < N_MAX_CHANNELS; i++)
            {
                if (OutChannels[i].ChannelIndex == logicalIndex)
                {
                    if (OutChannels[i].Enabled)
                    {
                        return i;
                    }
                    if (index == -1)
                    {
                        index = i;
                    }
                }
            }

            return index;
        }
    }

    [Serializable()]
    public class InChannelConfig
    {
        public int ChannelType;
        public int ChannelIndex;
    }

    /// <summary>
    /// One amplifier output. ChannelType is bandwidth | side | front (Defines.CHANNEL_TYPE),
    /// LoudspeakerType a Defines.LOUDSPEAKER_TYPE combination, ChannelIndex the list row it is shown
    /// on. CanBridge is 1 on the first and -1 on the second output of a bridgeable pair, 0 when it
    /// cannot bridge. The three link indexes are -1 when there is no such channel.
    /// </summary>
    [Serializable()]
    public class OutChannelConfig
    {
        public int ChannelIndex;
        public byte ChannelType;
        public byte LoudspeakerType;
        public bool Enabled;
        public bool Bridged;
        public int CanBridge;
        public bool Preout;
        public bool SubOnly;
        public byte External;
        public int LeftRightChannelIndex = -1;
        public int LowerBandChannelIndex = -1;
        public int HigherBandChannelIndex = -1;
    }
}
