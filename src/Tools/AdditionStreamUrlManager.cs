using System.Collections.Generic;
using BaseEngine;
using BaseTypes;

namespace Tools
{
	/// <summary>
	/// The sub-streams of a channel (other qualities, audio-only or downloadable variants) as a
	/// collection for menus, filtered by what the caller wants to do with them.
	/// </summary>
	public static class AdditionStreamUrlManager
	{
		public enum EFilter
		{
			None,
			All,
			Playable,
			Record,
			GetStreamRecordList,
			DownloadOnly,
			OnlyPossibleDownload,
			DownloadedUrls,
			OnlyAudio,
			VideoChannels,
			ClassifiedChannels,
			FirstVolume,
		}

		/// <summary> the same as the overload below, refilling c </summary>
		public static void GetAdditionStreamUrlCollection(Channel ch, GraphID graph, EFilter filter, ref AdditionStreamUrlCollection c)
		{
			c = GetAdditionStreamUrlCollection(ch, graph, filter);
		}

		/// <summary>
		/// The channel's sub-streams that pass the filter; m_Current is the one the channel plays.
		/// </summary>
		public static AdditionStreamUrlCollection GetAdditionStreamUrlCollection(Channel ch, GraphID graph, EFilter filter)
		{
			AdditionStreamUrlCollection r = new AdditionStreamUrlCollection();
			if (ch == null || ch.m_AdditionLinks == null || filter == EFilter.None)
				return r;
			foreach (AdditionLink l in ch.m_AdditionLinks)
			{
				AdditionStreamUrl u = new AdditionStreamUrl();
				u.m_ID = l.m_ID;
				u.m_Caption = l.m_Caption;
				u.m_Url = l.m_Url;
				u.m_TransportFormat = l.m_FormatString;
				u.m_IsSupportedForPlayback = true;
				u.m_IsRecordPossible = true;
				u.m_IsDownloadPossible = MyUrl.ForecastIsUrlGoodForDownload(l.m_Url);
				u.m_IsRadio = l.m_FormatString != null && l.m_FormatString.IndexOf("v:", System.StringComparison.Ordinal) < 0 && l.m_FormatString.IndexOf("a:", System.StringComparison.Ordinal) >= 0;
				u.m_bIsDefault = l.m_ID == ch.m_SubChannelID;
				if (!Pass(u, filter))
					continue;
				r.m_SubChannels.Add(u);
				if (u.m_bIsDefault)
					r.m_Current = u;
				if (filter == EFilter.FirstVolume)
					break;
			}
			return r;
		}

		static bool Pass(AdditionStreamUrl u, EFilter f)
		{
			switch (f)
			{
				case EFilter.Playable: return u.m_IsSupportedForPlayback;
				case EFilter.Record:
				case EFilter.GetStreamRecordList: return u.m_IsRecordPossible;
				case EFilter.DownloadOnly:
				case EFilter.OnlyPossibleDownload:
				case EFilter.DownloadedUrls: return u.m_IsDownloadPossible;
				case EFilter.OnlyAudio: return u.m_IsRadio;
				case EFilter.VideoChannels: return !u.m_IsRadio;
				default: return true;
			}
		}
	}
}
