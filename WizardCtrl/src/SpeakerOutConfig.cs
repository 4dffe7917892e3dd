/*
 * Per-output speaker settings for a fixed set of nine output slots, kept as parallel arrays that
 * share one index. Each slot starts unassigned: both indexes are -1, both types are NONE, and the
 * slot is not bridged. Code that reads a slot should treat -1 or NONE as "not configured".
 */
namespace WizardCtrl
{
    public class SpeakerOutConfig
    {
        /// <summary>
        /// All five arrays have this length, so the same i addresses one output in each of them.
        /// </summary>
        public const int NCHSOUT = 9;
        
        public int[] ChannelIndex;
        public int[] PhysicalIndex;
        
        public Defines.CHANNEL_TYPE[] ChannelType;
        public Defines.LOUDSPEAKER_TYPE[] LoudspeakerType;
        
        public bool[] IsBridged;

        public SpeakerOutConfig()
        {
            ChannelIndex = new int[NCHSOUT];
            PhysicalIndex = new int[NCHSOUT];
            
            ChannelType = new Defines.CHANNEL_TYPE[NCHSOUT];
            LoudspeakerType = new Defines.LOUDSPEAKER_TYPE[NCHSOUT];
            
            IsBridged = new bool[NCHSOUT];
            
            for(int i = 0; i < NCHSOUT; ++i)
            {
                ChannelIndex[i] = -1;
                PhysicalIndex[i] = -1;

                ChannelType[i] = Defines.CHANNEL_TYPE.CHTYP_NONE;
                LoudspeakerType[i] = Defines.LOUDSPEAKER_TYPE.LSTYP_NONE;

                IsBridged[i] = false;
            }
        }
    }

}
