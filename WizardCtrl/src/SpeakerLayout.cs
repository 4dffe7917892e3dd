using System;
using Defines;
using DeviceConfigurationCtrl;

namespace WizardCtrl
{
    /// <summary>
    /// The rules of the wizard's output steps, free of WPF: the speaker layout made from the
    /// user's choices, its check, and the outputs of the configuration built from it.
    /// </summary>
    public static class SpeakerLayout
    {
        // Warning ids of Check; 0 means the layout can work
        public const int WRN_NO_SPEAKER = 1;
        public const int WRN_TWICE = 2;
        public const int WRN_NO_PARTNER = 3;
        public const int WRN_NO_OUTPUT = 4;
        public const int WRN_SAME_OUTPUT = 5;

        private const int N = SpeakerOutConfig.NCHSOUT;

        /// <summary>
        /// The layout of the speakers chosen per slot (CHTYP_NONE: none): list rows in slot order
        /// (a bridged speaker takes two), the loudspeaker type from its band and the number of
        /// speakers of its front, and a first connection: bridged speakers on the pairs 1-2, 3-4,
        /// 5-6, 7-8, the others on the outputs left. A speaker no output is left for keeps -1.
        /// </summary>
        public static SpeakerOutConfig Build(CHANNEL_TYPE[] types, bool[] bridged)
        {
            SpeakerOutConfig sc = new SpeakerOutConfig();
            bool[] used = new bool[N];
            int row = 0;
            int pair = 0;
            for (int k = 0; k < N; k++)
            {
                if (types[k] == CHANNEL_TYPE.CHTYP_NONE)
                    continue;
                sc.ChannelType[k] = types[k];
                sc.IsBridged[k] = bridged[k];
                sc.ChannelIndex[k] = row;
                row += bridged[k] ? 2 : 1;
                sc.LoudspeakerType[k] = GetLoudspeakerType(types, k);
                if (bridged[k] && (pair < N - 1))
                {
                    sc.PhysicalIndex[k] = pair;
                    used[pair] = true;
                    used[pair + 1] = true;
                    pair += 2;
                }
            }
            for (int k = 0; k < N; k++)
            {
                int free = Array.IndexOf(used, false);
                if ((types[k] != CHANNEL_TYPE.CHTYP_NONE) && !bridged[k] && (free >= 0))
                {
                    sc.PhysicalIndex[k] = free;
                    used[free] = true;
                }
            }
            return sc;
        }

        private static LOUDSPEAKER_TYPE GetLoudspeakerType(CHANNEL_TYPE[] types, int k)
        {
            int front = (int)types[k] & (int)SONORFRONT_TYPE.SF_MASK;
            if ((front == (int)SONORFRONT_TYPE.SF_SB) || (front == (int)SONORFRONT_TYPE.SF_SL) || (front == (int)SONORFRONT_TYPE.SF_SR))
                return LOUDSPEAKER_TYPE.LS_SB;

            LOUDSPEAKER_TYPE ls;
            switch ((LOUDSPEAKER_BANDWIDTH)((int)types[k] & ~(int)SONORFRONT_TYPE.SF_MASK))
            {
                case LOUDSPEAKER_BANDWIDTH.LB_TW:
                    ls = LOUDSPEAKER_TYPE.LS_TW;
                    break;
                case LOUDSPEAKER_BANDWIDTH.LB_MH:
                    ls = LOUDSPEAKER_TYPE.LS_MD | LOUDSPEAKER_TYPE.LS_TW;
                    break;
                case LOUDSPEAKER_BANDWIDTH.LB_MD:
                    ls = LOUDSPEAKER_TYPE.LS_MD;
                    break;
                case LOUDSPEAKER_BANDWIDTH.LB_WF:
                    ls = LOUDSPEAKER_TYPE.LS_WF;
                    break;
                default: // full range
                    ls = LOUDSPEAKER_TYPE.LS_PS | LOUDSPEAKER_TYPE.LS_TW | LOUDSPEAKER_TYPE.LS_WF;
                    break;
            }

            // No front is 0, so empty slots never count.
            int ways = 0;
            foreach (CHANNEL_TYPE t in types)
            {
                if (((int)t & (int)SONORFRONT_TYPE.SF_MASK) == front)
                    ways++;
            }
            if (ways == 2)
                ls |= LOUDSPEAKER_TYPE.LS_2W;
            else if (ways == 3)
                ls |= LOUDSPEAKER_TYPE.LS_3W;
            return ls;
        }

        /// <summary>
        /// 0 when the layout can work, else the warning of the first slot that cannot: a speaker
        /// chosen twice, a left or right speaker without its partner (bridged alike), a speaker
        /// with no output (a bridged one needs a pair), two speakers on one output; or no speaker.
        /// </summary>
        public static int Check(SpeakerOutConfig sc)
        {
            bool[] used = new bool[N];
            int speakers = 0;
            for (int k = 0; k < N; k++)
            {
                CHANNEL_TYPE t = sc.ChannelType[k];
                if (t == CHANNEL_TYPE.CHTYP_NONE)
                    continue;
                speakers++;
                if (Array.IndexOf(sc.ChannelType, t) != k)
                    return WRN_TWICE;

                int side = (int)t & (int)CHANNEL_MASK_LR.MASK_LR;
                CHANNEL_TYPE partner = (CHANNEL_TYPE)(((int)t & ~(int)CHANNEL_MASK_LR.MASK_LR) |
                    ((side == (int)CHANNEL_MASK_LR.VALUE_LEFT) ? (int)CHANNEL_MASK_LR.VALUE_RIGHT : (int)CHANNEL_MASK_LR.VALUE_LEFT));
                int mate = Array.IndexOf(sc.ChannelType, partner);
                if ((side != (int)CHANNEL_MASK_LR.VALUE_MONO) && ((mate < 0) || (sc.IsBridged[mate] != sc.IsBridged[k])))
                    return WRN_NO_PARTNER;

                int p = sc.PhysicalIndex[k];
                if ((p < 0) || (sc.IsBridged[k] && ((p % 2 != 0) || (p == N - 1))))
                    return WRN_NO_OUTPUT;
                for (int j = p; j <= p + (sc.IsBridged[k] ? 1 : 0); j++)
                {
                    if (used[j])
                        return WRN_SAME_OUTPUT;
                    used[j] = true;
                }
            }
            return (speakers == 0) ? WRN_NO_SPEAKER : 0;
        }

        /// <summary>
        /// The speakers the enabled outputs of dc drive, one slot each in output order (a bridged
        /// pair once), laid out as Build does.
        /// </summary>
        public static SpeakerOutConfig FromDevice(DeviceConfiguration dc)
        {
            CHANNEL_TYPE[] types = new CHANNEL_TYPE[N];
            bool[] bridged = new bool[N];
            int k = 0;
            foreach (OutChannelConfig o in dc.DeviceIO.OutChannels)
            {
                if (o.Enabled && (o.ChannelType != (byte)CHANNEL_TYPE.CH_NC) && (o.ChannelType != (byte)CHANNEL_TYPE.CH_UNK) && !(o.Bridged && (o.CanBridge == -1)))
                {
                    types[k] = (CHANNEL_TYPE)o.ChannelType;
                    bridged[k++] = o.Bridged;
                }
            }
            return Build(types, bridged);
        }

        /// <summary>
        /// The wizard's finish: the outputs of dc as sc lays them out. Every output is first
        /// disabled on its own row, with CanBridge by its place; each speaker then takes its output
        /// (a bridged one also the next, on the next row); the left/right and band links are made
        /// as OfflineDeviceConfig makes them.
        /// </summary>
        public static void Apply(DeviceConfiguration dc, SpeakerOutConfig sc)
        {
            OutChannelConfig[] outs = dc.DeviceIO.OutChannels;
            for (int i = 0; i < N; i++)
            {
                // The pairs 1-2, 3-4, 5-6 and 7-8 can be bridged, output 9 cannot.
                outs[i].CanBridge = (i == N - 1) ? 0 : ((i % 2 == 0) ? 1 : -1);
                outs[i].ChannelIndex = i;
                outs[i].ChannelType = (byte)CHANNEL_TYPE.CH_NC;
                outs[i].LoudspeakerType = (byte)LOUDSPEAKER_TYPE.LS_NO;
                outs[i].Bridged = false;
                outs[i].Enabled = false;
            }
            for (int k = 0; k < N; k++)
            {
                if (sc.ChannelType[k] == CHANNEL_TYPE.CHTYP_NONE)
                    continue;
                for (int j = 0; j <= (sc.IsBridged[k] ? 1 : 0); j++)
                {
                    OutChannelConfig o = outs[sc.PhysicalIndex[k] + j];
                    o.ChannelIndex = sc.ChannelIndex[k] + j;
                    o.ChannelType = (byte)sc.ChannelType[k];
                    o.LoudspeakerType = (byte)sc.LoudspeakerType[k];
                    o.Bridged = sc.IsBridged[k];
                    o.Enabled = true;
                }
            }
            // A front of two or three speakers is chained from its lowest band to its highest.
            for (int i = 0; i < N; i++)
            {
                outs[i].LeftRightChannelIndex = dc.Get_LR_ChannelIndex(i);
                int[] front = dc.Get_Front_ChannelsIndexes(i);
                int pos = Array.IndexOf(front, i);
                bool chain = (front.Length == 2) || (front.Length == 3);
                outs[i].LowerBandChannelIndex = (chain && (pos > 0)) ? front[pos - 1] : -1;
                outs[i].HigherBandChannelIndex = (chain && (pos >= 0) && (pos < front.Length - 1)) ? front[pos + 1] : -1;
            }
        }
    }
}
