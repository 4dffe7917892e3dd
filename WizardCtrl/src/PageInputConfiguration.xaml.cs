/*
 * Validates the six channel selections on a wizard page (combo boxes Ch1–Ch6) and shows a
 * per-channel error marker for each bad one. CheckInputConfiguration is the entry point. It
 * collects channel indexes flagged by the five group coherence checks. Then, for each channel, it
 * also tests for a missing stereo partner (GetStereoChannelIndex) and a repeated selection
 * (IsDuplicate), toggling Err1–Err6, and finally toggles GridSubComp from NeedSubComp. No state is
 * kept: every method rereads SelectedValue, and the enum casts need each box to hold a boxed
 * Defines.CHANNEL_TYPE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace WizardCtrl
{
	public partial class PageInputConfiguration : UserControl
	{
		public PageInputConfiguration()
		{
			// Required to initialize variables
			InitializeComponent();
		}

		/// <summary>
		/// Returns true when at least one channel holds an EXT_SUB type matching its own position
		/// and no channel matches the masked EXT_SUB_10 pattern.
		/// </summary>
		public bool NeedSubComp()
		{
            // Convert.ToByte takes the boxed CHANNEL_TYPE of each selection.
            byte[] channels_map = { Convert.ToByte(Ch1.SelectedValue), Convert.ToByte(Ch2.SelectedValue), Convert.ToByte(Ch3.SelectedValue), Convert.ToByte(Ch4.SelectedValue), 
											Convert.ToByte(Ch5.SelectedValue), Convert.ToByte(Ch6.SelectedValue) };

			// Each flag tests one fixed position. Channel 0 is tested against the EXT_SUB_10
			// variants, channel 1 against EXT_SUB_11, and so on up to channel 5 against
			// EXT_SUB_31. An EXT_SUB type placed at a different position does not set any flag.
			bool extsub10 = (channels_map[0] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_10_UNWEIGHTED)
						|| (channels_map[0] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_10_WEIGHTED)
						|| (channels_map[0] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_10_OFF_TARGET);
			bool extsub11 = (channels_map[1] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_11_UNWEIGHTED)
						|| (channels_map[1] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_11_WEIGHTED)
						|| (channels_map[1] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_11_OFF_TARGET);
			bool extsub20 = (channels_map[2] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_20_UNWEIGHTED)
						|| (channels_map[2] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_20_WEIGHTED)
						|| (channels_map[2] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_20_OFF_TARGET);
			bool extsub21 = (channels_map[3] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_21_UNWEIGHTED)
						|| (channels_map[3] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_21_WEIGHTED)
						|| (channels_map[3] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_21_OFF_TARGET);
			bool extsub30 = (channels_map[4] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_30_UNWEIGHTED)
						|| (channels_map[4] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_30_WEIGHTED)
						|| (channels_map[4] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_30_OFF_TARGET);
			bool extsub31 = (channels_map[5] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_31_UNWEIGHTED)
						|| (channels_map[5] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_31_WEIGHTED)
						|| (channels_map[5] == (byte)Defines.CHANNEL_TYPE.EXT_SUB_31_OFF_TARGET);

			// Any channel whose bits under EXT_SUB_MASK equal EXT_SUB_10 sets this, and that
			// forces a false result even when a positional flag above is true.
			bool extsub = (((channels_map[0] & (int)Defines.CHANNEL_TYPE.EXT_SUB_MASK) == (int)Defines.CHANNEL_TYPE.EXT_SUB_10)
						|| ((channels_map[1] & (int)Defines.CHANNEL_TYPE.EXT_SUB_MASK) == (int)Defines.CHANNEL_TYPE.EXT_SUB_10)
						|| ((channels_map[2] & (int)Defines.CHANNEL_TYPE.EXT_SUB_MASK) == (int)Defines.CHANNEL_TYPE.EXT_SUB_10)
						|| ((channels_map[3] & (int)Defines.CHANNEL_TYPE.EXT_SUB_MASK) == (int)Defines.CHANNEL_TYPE.EXT_SUB_10)
						|| ((channels_map[4] & (int)Defines.CHANNEL_TYPE.EXT_SUB_MASK) == (int)Defines.CHANNEL_TYPE.EXT_SUB_10)
						|| ((channels_map[5] & (int)Defines.CHANNEL_TYPE.EXT_SUB_MASK) == (int)Defines.CHANNEL_TYPE.EXT_SUB_10));
			return (extsub10 || extsub11 || extsub20 || extsub21 || extsub30 || extsub31) && (extsub == false);
		}

		/// <summary>
		/// Reports whether the channel at index shares its type with another channel. If cm[index]
		/// is UNUSED, nothing can match, because UNUSED entries of other channels are skipped, so
		/// it returns false.
		/// </summary>
		public bool IsDuplicate(int index)
		{
			Defines.CHANNEL_TYPE[] cm = { (Defines.CHANNEL_TYPE)Ch1.SelectedValue, (Defines.CHANNEL_TYPE)Ch2.SelectedValue, (Defines.CHANNEL_TYPE)Ch3.SelectedValue, (Defines.CHANNEL_TYPE)Ch4.SelectedValue, 
													(Defines.CHANNEL_TYPE)Ch5.SelectedValue, (Defines.CHANNEL_TYPE)Ch6.SelectedValue };
			for (int i = 0; i < 6; i++)
			{
				if (index != i)
				{
					// Skipping UNUSED lets several channels stay unused without being reported as
					// duplicates of each other.
					if (cm[i] != Defines.CHANNEL_TYPE.UNUSED)
					{
						if (cm[index] == cm[i])
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the indexes of channels holding any of the four front-left types when their
		/// combination is not accepted. An empty array means the combination is coherent or no
		/// front-left type is used.
		/// </summary>
		public int[] IsFrontLeftCoherent()
		{
			Defines.CHANNEL_TYPE[] channels_map = { (Defines.CHANNEL_TYPE)Ch1.SelectedValue, (Defines.CHANNEL_TYPE)Ch2.SelectedValue, (Defines.CHANNEL_TYPE)Ch3.SelectedValue, 
											(Defines.CHANNEL_TYPE)Ch4.SelectedValue, (Defines.CHANNEL_TYPE)Ch5.SelectedValue, (Defines.CHANNEL_TYPE)Ch6.SelectedValue };
			bool l1_full = false;
			bool l2_full = false;
			bool l1_bass = false;
			bool l2_bass = false;
			List<int> ch_index = new List<int>();

			for (int i = 0; i < 6; i++)
			{
				// The ifs are independent, but a channel holds one value, so each channel adds at
				// most one index. A type chosen on two channels adds both indexes.
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_LEFT_L1_FULL_MIX_WEIGHTED)
				{
					l1_full = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_LEFT_L2_FULL_MIX_WEIGHTED)
				{
					l2_full = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_LEFT_L1_MIX_BASS_MIX_WEIGHTED)
				{
					l1_bass = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_LEFT_L2_MIX_BASS_MIX_WEIGHTED)
				{
					l2_bass = true;
					ch_index.Add(i);
				}
			}
			// Accepted combinations are L1 full alone, L2 full with both bass types, or L2 full
			// with L2 bass. Example: L1 full on channel 0 and L2 full on channel 3 fits none of
			// them, so {0, 3} is returned.
			if (((l1_full == true) && (l2_full == false) && (l1_bass == false) && (l2_bass == false)) ||
					 ((l1_full == false) && (l2_full == true) && (l1_bass == true) && (l2_bass == true)) ||
					 ((l1_full == false) && (l2_full == true) && (l1_bass == false) && (l2_bass == true)))
			{
				// Clearing the list marks every front-left channel as valid for the caller.
				ch_index.Clear();
			}

			return ch_index.ToArray();
		}

		/// <summary>
		/// Same rule as the front-left check, applied to the four FRONT_RIGHT types.
		/// </summary>
		public int[] IsFrontRightCoherent()
		{
			Defines.CHANNEL_TYPE[] channels_map = { (Defines.CHANNEL_TYPE)Ch1.SelectedValue, (Defines.CHANNEL_TYPE)Ch2.SelectedValue, (Defines.CHANNEL_TYPE)Ch3.SelectedValue, 
											(Defines.CHANNEL_TYPE)Ch4.SelectedValue, (Defines.CHANNEL_TYPE)Ch5.SelectedValue, (Defines.CHANNEL_TYPE)Ch6.SelectedValue };
			bool l1_full = false;
			bool l2_full = false;
			bool l1_bass = false;
			bool l2_bass = false;
			List<int> ch_index = new List<int>();

			for (int i = 0; i < 6; i++)
			{
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_RIGHT_L1_FULL_MIX_WEIGHTED)
				{
					l1_full = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_RIGHT_L2_FULL_MIX_WEIGHTED)
				{
					l2_full = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_RIGHT_L1_MIX_BASS_MIX_WEIGHTED)
				{
					l1_bass = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.FRONT_RIGHT_L2_MIX_BASS_MIX_WEIGHTED)
				{
					l2_bass = true;
					ch_index.Add(i);
				}
			}
			if (((l1_full == true) && (l2_full == false) && (l1_bass == false) && (l2_bass == false)) ||
					 ((l1_full == false) && (l2_full == true) && (l1_bass == true) && (l2_bass == true)) ||
					 ((l1_full == false) && (l2_full == true) && (l1_bass == false) && (l2_bass == true)))
			{
				ch_index.Clear();
			}

			return ch_index.ToArray();
		}

		/// <summary>
		/// Returns the indexes of channels holding rear-left types when their combination is not
		/// accepted. The accepted combinations are none, L1 hybrid alone, or L2 hybrid with L1
		/// surround. Example: L2 hybrid alone on channel 5 returns {5}.
		/// </summary>
		public int[] IsRearLeftCoherent()
		{
			Defines.CHANNEL_TYPE[] channels_map = { (Defines.CHANNEL_TYPE)Ch1.SelectedValue, (Defines.CHANNEL_TYPE)Ch2.SelectedValue, (Defines.CHANNEL_TYPE)Ch3.SelectedValue, 
											(Defines.CHANNEL_TYPE)Ch4.SelectedValue, (Defines.CHANNEL_TYPE)Ch5.SelectedValue, (Defines.CHANNEL_TYPE)Ch6.SelectedValue };
			bool l1_hybrid = false;
			bool l2_hybrid = false;
			bool l1_surround = false;
			List<int> ch_index = new List<int>();

			for (int i = 0; i < 6; i++)
			{
				if (channels_map[i] == Defines.CHANNEL_TYPE.REAR_LEFT_L1_HYBRID_MIX_WEIGHTED)
				{
					l1_hybrid = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.REAR_LEFT_L2_HYBRID_MIX_WEIGHTED)
				{
					l2_hybrid = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.REAR_LEFT_L1_SURROUND_MIX_WEIGHTED)
				{
					l1_surround = true;
					ch_index.Add(i);
				}
			}

			// When no rear-left type is present the list is already empty, so the first pattern
			// changes nothing.
			if ((l1_hybrid == false && l2_hybrid == false && l1_surround == false) ||
					 (l1_hybrid == true && l2_hybrid == false && l1_surround == false) ||
					 (l1_hybrid == false && l2_hybrid == true && l1_surround == true) ||
					 (l1_hybrid == false && l2_hybrid == true && l1_surround == true))
			{
				ch_index.Clear();
			}
			return ch_index.ToArray();
		}

		/// <summary>
		/// Same rule as the rear-left check, applied to the REAR_RIGHT types.
		/// </summary>
		public int[] IsRearRightCoherent()
		{
			Defines.CHANNEL_TYPE[] channels_map = { (Defines.CHANNEL_TYPE)Ch1.SelectedValue, (Defines.CHANNEL_TYPE)Ch2.SelectedValue, (Defines.CHANNEL_TYPE)Ch3.SelectedValue, 
											(Defines.CHANNEL_TYPE)Ch4.SelectedValue, (Defines.CHANNEL_TYPE)Ch5.SelectedValue, (Defines.CHANNEL_TYPE)Ch6.SelectedValue };
			List<int> ch_index = new List<int>();
			bool l1_hybrid = false;
			bool l2_hybrid = false;
			bool l1_surround = false;

			for (int i = 0; i < 6; i++)
			{
				if (channels_map[i] == Defines.CHANNEL_TYPE.REAR_RIGHT_L1_HYBRID_MIX_WEIGHTED)
				{
					l1_hybrid = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.REAR_RIGHT_L2_HYBRID_MIX_WEIGHTED)
				{
					l2_hybrid = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.REAR_RIGHT_L1_SURROUND_MIX_WEIGHTED)
				{
					l1_surround = true;
					ch_index.Add(i);
				}
			}
			if ((l1_hybrid == false && l2_hybrid == false && l1_surround == false) ||
					 (l1_hybrid == true && l2_hybrid == false && l1_surround == false) ||
					 (l1_hybrid == false && l2_hybrid == true && l1_surround == true) ||
					 (l1_hybrid == false && l2_hybrid == true && l1_surround == true))
			{
				ch_index.Clear();
			}
			return ch_index.ToArray();
		}

		/// <summary>
		/// Returns the indexes of channels holding central types when their combination is not
		/// accepted. The accepted combinations are L1 full alone, or L2 full with L3 bass. Example:
		/// L1 full on channel 1 and L3 bass on channel 2 returns {1, 2}.
		/// </summary>
		public int[] IsCentralCoherent()
		{
			Defines.CHANNEL_TYPE[] channels_map = { (Defines.CHANNEL_TYPE)Ch1.SelectedValue, (Defines.CHANNEL_TYPE)Ch2.SelectedValue, (Defines.CHANNEL_TYPE)Ch3.SelectedValue, 
											(Defines.CHANNEL_TYPE)Ch4.SelectedValue, (Defines.CHANNEL_TYPE)Ch5.SelectedValue, (Defines.CHANNEL_TYPE)Ch6.SelectedValue };
			List<int> ch_index = new List<int>();
			bool l1_full = false;
			bool l2_full = false;
			bool l3_bass = false;

			for (int i = 0; i < 6; i++)
			{
				if (channels_map[i] == Defines.CHANNEL_TYPE.CENTRAL_L1_FULL_MIX_UNWEIGHTED_NO_XO)
				{
					l1_full = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.CENTRAL_L2_FULL_MIX_UNWEIGHTED_NO_XO)
				{
					l2_full = true;
					ch_index.Add(i);
				}
				if (channels_map[i] == Defines.CHANNEL_TYPE.CENTRAL_L3_BASS_MIX_UNWEIGHTED_NO_XO)
				{
					l3_bass = true;
					ch_index.Add(i);
				}
			}
			if ((l1_full == false && l2_full == false && l3_bass == false) ||
					 (l1_full == true && l2_full == false && l3_bass == false) ||
					 (l1_full == false && l2_full == true && l3_bass == true) ||
					 (l1_full == false && l2_full == true && l3_bass == true))
			{
				ch_index.Clear();
			}
			return ch_index.ToArray();
		}

		/// <summary>
		/// Shows or hides each channel's error marker and returns false if any channel fails.
		/// </summary>
		public bool CheckInputConfiguration()
		{
			var returnValue = true;
            // Convert.ToByte accepts an enum or any numeric SelectedValue.
            byte[] channels_map = { Convert.ToByte(Ch1.SelectedValue), Convert.ToByte(Ch2.SelectedValue), Convert.ToByte(Ch3.SelectedValue), Convert.ToByte(Ch4.SelectedValue), 
											Convert.ToByte(Ch5.SelectedValue), Convert.ToByte(Ch6.SelectedValue) };
			// Each channel holds one type, so it can be flagged by at most one group; Contains
			// below only needs membership.
			List<int> badIndex = new List<int>();
			badIndex.AddRange(IsFrontLeftCoherent());
			badIndex.AddRange(IsFrontRightCoherent());
			badIndex.AddRange(IsRearLeftCoherent());
			badIndex.AddRange(IsRearRightCoherent());
			badIndex.AddRange(IsCentralCoherent());

			// A channel fails if its stereo partner is missing (-1), its type is repeated, or its
			// group flagged it. An unused channel gets 255 from GetStereoChannelIndex and is never
			// a duplicate, so its marker stays hidden.
			if (((GetStereoChannelIndex(channels_map, 0) == -1) || IsDuplicate(0)) || badIndex.Contains(0))
			{
				Err1.Visibility = System.Windows.Visibility.Visible;
				// There is no early return, so all six markers are refreshed on every call even
				// after a failure.
				returnValue = false;
			}
			else
			{
				Err1.Visibility = System.Windows.Visibility.Collapsed;
			}
			if (((GetStereoChannelIndex(channels_map, 1) == -1) || IsDuplicate(1))|| badIndex.Contains(1))
			{
				Err2.Visibility = System.Windows.Visibility.Visible;
				returnValue = false;
			}
			else
			{
				Err2.Visibility = System.Windows.Visibility.Collapsed;

			}
			if (((GetStereoChannelIndex(channels_map, 2) == -1) || IsDuplicate(2)) || badIndex.Contains(2))
			{
				Err3.Visibility = System.Windows.Visibility.Visible;
				returnValue = false;
			}
			else
			{
				Err3.Visibility = System.Windows.Visibility.Collapsed;
			}
			if (((GetStereoChannelIndex(channels_map, 3) == -1) || IsDuplicate(3)) || badIndex.Contains(3))
			{
				Err4.Visibility = System.Windows.Visibility.Visible;
				returnValue = false;
			}
			else
			{
				Err4.Visibility = System.Windows.Visibility.Collapsed;

			}
			if (((GetStereoChannelIndex(channels_map, 4) == -1) || IsDuplicate(4)) || badIndex.Contains(4))
			{
				Err5.Visibility = System.Windows.Visibility.Visible;
				returnValue = false;
			}
			else
			{
				Err5.Visibility = System.Windows.Visibility.Collapsed;

			}
			if (((GetStereoChannelIndex(channels_map, 5) == -1) || IsDuplicate(5))|| badIndex.Contains(5))
			{
				Err6.Visibility = System.Windows.Visibility.Visible;
				returnValue = false;
			}
			else
			{
				Err6.Visibility = System.Windows.Visibility.Collapsed;
			}

			// The sub grid's visibility depends only on NeedSubComp, not on whether validation
			// passed.
			if (NeedSubComp())
			{
				GridSubComp.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				GridSubComp.Visibility = System.Windows.Visibility.Collapsed;
			}
			return returnValue;
		}

		/// <summary>
		/// Finds the channel carrying the opposite side of the stereo pair for the channel at
		/// index. It returns that channel's index, -1 if the partner is missing, or 255 if the
		/// channel's type bits are CHANNEL_UNUSED.
		/// </summary>
		public int GetStereoChannelIndex(byte[] channels_map, int index)
		{
			int result = -1;
			if ((channels_map[index] & (int)Defines.CHANNEL_TYPE.CHANNEL_TYPE_MASK) != (int)Defines.CHANNEL_TYPE.CHANNEL_UNUSED)
			{
                // Keeps every bit outside CHANNEL_TYPE_MASK and sets the type bits to the other
                // side. A LEFT channel looks for RIGHT, and any other type, RIGHT included, looks
                // for LEFT.
                int stereoChannelType = ((channels_map[index] & (int)Defines.CHANNEL_TYPE.CHANNEL_TYPE_MASK) == (int)Defines.CHANNEL_TYPE.CHANNEL_LEFT ?
																	(channels_map[index] & ~(int)Defines.CHANNEL_TYPE.CHANNEL_TYPE_MASK) | (int)Defines.CHANNEL_TYPE.CHANNEL_RIGHT :
																	(channels_map[index] & ~(int)Defines.CHANNEL_TYPE.CHANNEL_TYPE_MASK) | (int)Defines.CHANNEL_TYPE.CHANNEL_LEFT);
				// The whole array is scanned, including index itself, and the first exact byte
				// match wins. Example: channel 2 holds X|CHANNEL_LEFT and channel 4 holds
				// X|CHANNEL_RIGHT, so the call returns 4.
				for (int i = 0; i != channels_map.Length; i++)
				{
					if (channels_map[i] == stereoChannelType)
					{
						result = i;
						break;
					}
				}
			}
			else
				return 255;
			// Stays -1 when no channel carries the partner code, which CheckInputConfiguration
			// treats as an error.
			return result;
		}
    }
}
