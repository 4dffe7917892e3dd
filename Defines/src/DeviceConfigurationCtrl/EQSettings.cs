using System;

namespace DeviceConfigurationCtrl
{
    /// <summary>
    /// Equalizer of one channel in one preset. EQLinkLR is -1 for a mono channel, 0 when the left
    /// and right channels are edited apart and 1 when they are linked.
    /// </summary>
    [Serializable()]
    public class EQSettings
    {
        /// <summary>
        /// Number of bands, one per octave centre from 31.25 Hz to 16 kHz.
        /// </summary>
        private const int N_FILTERS = 10;

        public int EQLinkLR;
        public BiquadParams[] Filters;
        public Pinpoint[] Pinpoints;

        public EQSettings()
        {
            EQLinkLR = 0;
            EQSetFlat();
        }

        /// <summary>
        /// Every band back to 0 dB at its octave centre, one octave wide. EQLinkLR stays as it is.
        /// New objects are made, since other presets and channels may hold the old ones.
        /// </summary>
        public void EQSetFlat()
        {
            Filters = new BiquadParams[N_FILTERS];
            Pinpoints = new Pinpoint[N_FILTERS];
            for (int i = 0; i < N_FILTERS; i++)
            {
                float frequency = 31.25f * (1 << i);
                Filters[i] = new BiquadParams(BiquadParams.PEAKING, frequency, 0.0f, BiquadParams.OCTAVE_Q);
                Pinpoints[i] = new Pinpoint(frequency, 0.0f, 1.0f, BiquadParams.PEAKING);
            }
        }
    }

    /// <summary>
    /// One second-order section as the unit computes it: Type is the kind of section, P1 its
    /// frequency in Hz, P2 its gain in dB and P3 its Q.
    /// </summary>
    [Serializable()]
    public class BiquadParams
    {
        /// <summary>
        /// Kind of section: a peaking (bell) filter.
        /// </summary>
        public const byte PEAKING = 0;

        /// <summary>
        /// Q of a section one octave wide.
        /// </summary>
        public const float OCTAVE_Q = 1.4142136f;

        public byte Type;
        public float P1;
        public float P2;
        public float P3;

        public BiquadParams(byte type, float p1, float p2, float p3)
        {
            Type = type;
            P1 = p1;
            P2 = p2;
            P3 = p3;
        }
    }

    /// <summary>
    /// A point the user drags on a curve: X is the frequency in Hz, Y the gain in dB, Bandwidth
    /// the width in octaves and PinpointType the kind of section it stands for.
    /// </summary>
    [Serializable()]
    public class Pinpoint
    {
        public PinpointPosition Position;
        public float Bandwidth;
        public byte PinpointType;

        public Pinpoint(float x, float y, float bandwidth, byte type)
        {
            Position.X = x;
            Position.Y = y;
            Bandwidth = bandwidth;
            PinpointType = type;
        }
    }

    [Serializable()]
    public struct PinpointPosition
    {
        public double X;
        public double Y;
    }
}
