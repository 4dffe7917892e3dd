namespace welnoRix
{
    /// <summary>
    /// Output channel types as the delay and memory code names them: DISABLED and UNKNOWN are the
    /// inactive outputs (CH_NC and CH_UNK); REAR, CENTER, WOOFER and SUBWOOFER are the four woofer
    /// codes and AUX the tweeter code that the reference crossover rule tests.
    /// </summary>
    public enum DEVCH_INDEX
    {
        DEVCH_DISABLED = 0,
        DEVCH_AUX = 43,
        DEVCH_REAR = 44,
        DEVCH_CENTER = 52,
        DEVCH_WOOFER = 76,
        DEVCH_SUBWOOFER = 84,
        DEVCH_UNKNOWN = 0xFF,
    }
}
