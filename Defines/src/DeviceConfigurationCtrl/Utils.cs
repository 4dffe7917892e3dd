/*
 * Converts between floats and signed fixed-point bit patterns held in unsigned integers, with d
 * fractional bits. The 32-bit pair keeps the whole pattern, while the 16-bit pair keeps only its
 * upper half.
 */
using System;

namespace DeviceConfigurationCtrl
{
    public static class Utils
    {
        /// <summary>
        /// When i is non-zero, fval is scaled by 2^d and truncated, and the int's two's-complement
        /// bits are returned unchanged: d=8, fval=1.5 gives 384, and fval=-1 gives 0xFFFFFF00. When
        /// i is zero, fval is only truncated.
        /// </summary>
        public static uint Float2UInt_32(int i, int d, float fval)
        {
            uint result;
            
            if(i != 0)
            {
                result = (uint)Math.Pow(2, d);
                float scale = result;
                result = BitConverter.ToUInt32(BitConverter.GetBytes((int)(fval*scale)), 0);     
            }
            else
            {
                result = BitConverter.ToUInt32(BitConverter.GetBytes((int)fval), 0);  
            }
            
            return result;
        }

        public static float UInt2Float_32(int i, int d, uint uival)
        {
            double scale = Math.Pow(2, d);
            // Casting to int first restores the sign, so 0xFFFFFF00 with d=8 returns -1.
            return (float)((int)uival / scale);
            
        }
        
        public static ushort Float2UInt_16(int i, int d, float fval)
        {
            float scale = (uint)Math.Pow(2, d);
            // With d=16, fval=1.0 scales to 0x00010000, and the shift below keeps 0x0001.
            uint scaled = BitConverter.ToUInt32(BitConverter.GetBytes((int)(fval*scale)), 0);
            return (ushort)(scaled >> 16);
        }

        public static float UInt2Float_16(int i, int d, ushort uival)
        {
            // Moves the 16 bits back into the top half of a signed int, which restores the sign
            // before the division by 2^d.
            int scaled = (int)uival << 16;
            double scale = Math.Pow(2, d);
            
            return (float)(scaled / scale);
        }
    }
}
