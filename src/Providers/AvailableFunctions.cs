/*
 * Wraps a set of 64-bit capability flags in a struct that converts implicitly to and from EFlags,
 * so a flag can be returned where the struct is expected, combined with | and tested with HasFlag.
 */
using System;

namespace Providers
{
	/// <summary>What the sources of the program can do, as flags.</summary>
	public struct AvailableFunctions
	{
		[Flags]
		public enum EFlags : long
		{
			None = 0,
			CAM = 1 << 0,
			HasUserModules = 1 << 1,
			Mosaic = 1 << 2,
			Teletext = 1 << 3,
			VOD = 1 << 4,
			CSA = 1 << 5,
			DVBMainProvider = 1 << 6,
			Decryption = 1 << 7,
			DiseqPositioner = 1 << 8,
			EpgAllNext = 1 << 9,
			ExecutedProgLauncher = 1 << 10,
			IsSigma = 1 << 11,
			Modules = 1 << 12,
			MosaicPanel = 1 << 13,
			Properties = 1 << 14,
			ProvidersEngine_CI = 1 << 15,
			Scan = 1 << 16,
			SubChannels = 1 << 17,
			/// <summary>
			/// Telelext and UserSubtitles add no bits of their own: they equal Teletext and
			/// SubtitlesAvailable, so setting one sets the other.
			/// </summary>
			Telelext = Teletext,
			UserSubtitles = SubtitlesAvailable,
			VOD_MediaPlayer = 1 << 19,
			AdditionStreamsAvailable = 1 << 20,
			SubtitlesAvailable = 1 << 21,
			TsDemux = 1 << 22,
			// guide events; guide that also brings the channel list
			Event = 1 << 23,
			EpgWithChannels = 1 << 24,
		}
		[Flags]
		public enum EAvailableFunctions : long
		{
			None = 0,
			/// <summary>
			/// Bit 40 lies above every EFlags bit, so this enum can be read from the same value
			/// without overlap.
			/// </summary>
			SupportsIfChannelChangeReleased = 1L << 40,
		}

		/// <summary>
		/// Shortcuts for some of the EFlags members, so callers can write AvailableFunctions.Scan.
		/// </summary>
		public const EFlags CSA = EFlags.CSA, DVBMainProvider = EFlags.DVBMainProvider, Decryption = EFlags.Decryption,
			DiseqPositioner = EFlags.DiseqPositioner, EpgAllNext = EFlags.EpgAllNext, ExecutedProgLauncher = EFlags.ExecutedProgLauncher,
			IsSigma = EFlags.IsSigma, Modules = EFlags.Modules, MosaicPanel = EFlags.MosaicPanel, Properties = EFlags.Properties,
			ProvidersEngine_CI = EFlags.ProvidersEngine_CI, Scan = EFlags.Scan, SubChannels = EFlags.SubChannels,
			Telelext = EFlags.Telelext, UserSubtitles = EFlags.UserSubtitles, VOD_MediaPlayer = EFlags.VOD_MediaPlayer,
			AdditionStreamsAvailable = EFlags.AdditionStreamsAvailable, SubtitlesAvailable = EFlags.SubtitlesAvailable, TsDemux = EFlags.TsDemux;

		public EFlags m_Flags;

		/// <summary>
		/// True only when every bit of f is set; either enum works because each is turned into a
		/// long. Example: flags Scan|TsDemux give true for Scan and false for Scan|Modules, and
		/// None always gives true.
		/// </summary>
		public bool HasFlag(Enum f) { return ((long)m_Flags & Convert.ToInt64(f)) == Convert.ToInt64(f); }

		public static implicit operator AvailableFunctions(EFlags f) { return new AvailableFunctions { m_Flags = f }; }
		public static implicit operator EFlags(AvailableFunctions f) { return f.m_Flags; }
		public static implicit operator EAvailableFunctions(AvailableFunctions f) { return (EAvailableFunctions)(long)f.m_Flags; }
		public static AvailableFunctions operator |(AvailableFunctions a, AvailableFunctions b) { return a.m_Flags | b.m_Flags; }
	}
}
