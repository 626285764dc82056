// Stand-in for the old engine wrapper's channel record (014_MinoBex native half): tuning data,
// stream list and the user's audio/subtitle choice of one channel.
using System;

namespace MinoBex
{
	public class CChannel
	{
		public CChannelID m_ID;
		public string m_Caption;
		public string m_ServiceLabel;
		public string m_ProviderLabel;
		public string m_NetworkName;
		public int m_ChannelNumber;
		public ushort m_ChCounter;
		public CUrl m_Url;
		public int m_Port;
		public int m_SymbolRate;
		public bool m_IsVertPol;
		public bool m_bIsDVB_S2;
		public EModulationValues m_Modulation;
		public ushort m_VideoPID, m_PMT_PID, m_PCR_PID, m_TeletextPID;
		public CChannelLngStream[] m_LngStreams;
		public sbyte m_CurrentAudio = -1;
		public sbyte m_CurrentSubtitle = -1;
		public EChFlags m_Flags;
		public TimeSpan m_EpgShift;
		public bool m_IsCanUpdate = true;
		/// <summary> free mark for list processing </summary>
		public int m_Tag;

		public bool IsScrambled() { return (m_Flags & (EChFlags.Scrambled | EChFlags.ScrambledFromTS)) != 0; }

		public EChannelType GetChannelType()
		{
			if (m_VideoPID != 0) return EChannelType.Tv;
			if (m_LngStreams != null)
				foreach (CChannelLngStream s in m_LngStreams)
					if (s.m_StreamType == EStreamTypes.Audio) return EChannelType.Radio;
			return EChannelType.Other;
		}

		public EImageIndex GetImageIndex()
		{
			bool sc = IsScrambled();
			switch (GetChannelType())
			{
				case EChannelType.Tv: return sc ? EImageIndex.VideoScrambled : EImageIndex.VideoFree;
				case EChannelType.Radio: return sc ? EImageIndex.RadioScrambled : EImageIndex.RadioFree;
			}
			return sc ? EImageIndex.OtherScrambled : EImageIndex.OtherFree;
		}

		/// <summary> takes the tuning and stream data of ch; the caption too when withCaption </summary>
		public void Assign(CChannel ch, bool withCaption)
		{
			if (withCaption) m_Caption = ch.m_Caption;
			m_ID = ch.m_ID;
			m_ServiceLabel = ch.m_ServiceLabel; m_ProviderLabel = ch.m_ProviderLabel; m_NetworkName = ch.m_NetworkName;
			m_Url = ch.m_Url; m_Port = ch.m_Port;
			m_SymbolRate = ch.m_SymbolRate; m_IsVertPol = ch.m_IsVertPol; m_bIsDVB_S2 = ch.m_bIsDVB_S2; m_Modulation = ch.m_Modulation;
			m_VideoPID = ch.m_VideoPID; m_PMT_PID = ch.m_PMT_PID; m_PCR_PID = ch.m_PCR_PID; m_TeletextPID = ch.m_TeletextPID;
			m_LngStreams = ch.m_LngStreams;
			m_Flags = (m_Flags & EChFlags.ManualFlagsMask) | (ch.m_Flags & ~EChFlags.ManualFlagsMask);
		}
	}
}
