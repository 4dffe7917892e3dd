using System;

namespace LevelsCtrl
{
    public delegate void SliderEventHandler(object sender, SliderEventArgs e);

    /// <summary>
    /// A mute, solo, preset or source box: Index is the physical output for mute and solo, 0..3
    /// for preset and source; Value is the box's new state.
    /// </summary>
    public class CheckEventArgs : EventArgs
    {
        public int Index;
        public bool Value;
    }

    /// <summary>
    /// A level change: Index is +(output + 1) for one output, -(output + 1) for a linked change.
    /// Levels and Flags have a place for each of the nine outputs and for the bridged partner of
    /// the last one.
    /// </summary>
    public class LevelEventArgs : EventArgs
    {
        public int Index;
        public float[] Levels = new float[10];
        public int[] Flags = new int[10];
    }

    /// <summary>
    /// A slider moved by the user: Index is its column (1-based), the values before and after in
    /// dB, and the new value as a linear gain.
    /// </summary>
    public class SliderEventArgs : EventArgs
    {
        public int Index;
        public double NewValue_dB;
        public double OldValue_dB;
        public double Value_lin;
    }

    /// <summary>
    /// Code is the help topic of the part clicked in help mode.
    /// </summary>
    public class HelpEventArgs : EventArgs
    {
        public string Code;

        public HelpEventArgs(string code)
        {
            Code = code;
        }
    }
}
