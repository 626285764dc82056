using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines.ProgEngine;

namespace Tools
{
	/// <summary>
	/// Audio and subtitle tracks of a channel for menus, and switching the current one.
	/// </summary>
	public static class AudioTypes
	{
		static readonly Dictionary<System.Tuple<Channel, bool>, ushort> _Current = new Dictionary<System.Tuple<Channel, bool>, ushort>();

		/// <summary>
		/// Tracks of the channel's stream list (audio or subtitles), then, for audio, its audio-only
		/// sub-streams. current is the index of the track of that kind chosen last for this channel,
		/// 0 when none was chosen, -1 for an empty list.
		/// </summary>
		public static List<StreamItem> GetAllAudioStreamsOfChannel(Channel ch, AdditionStreamUrlCollection subStreams, out int current, bool subtitles, bool onlyLngStreams)
		{
			List<StreamItem> r = new List<StreamItem>();
			current = -1;
			if (ch == null)
				return r;
			EStreamTypes type = subtitles ? EStreamTypes.Subtitle : EStreamTypes.Audio;
			ushort cur;
			bool haveCur;
			lock (_Current)
				haveCur = _Current.TryGetValue(System.Tuple.Create(ch, subtitles), out cur);
			if (ch.m_LngStreams != null)
			{
				foreach (ChannelLngStream ls in ch.m_LngStreams)
				{
					if (ls.m_StreamType != type)
						continue;
					if (haveCur && ls.m_Pid == cur)
						current = r.Count;
					r.Add(new StreamItem(ch, ls.m_LanguageID.GetName(), ls));
				}
			}
			if (!subtitles && !onlyLngStreams && subStreams != null)
			{
				foreach (AdditionStreamUrl u in subStreams.m_SubChannels)
				{
					if (!u.m_IsRadio)
						continue;
					if (u == subStreams.m_Current)
						current = r.Count;
					r.Add(new StreamItem(ch, SubChannelsManager.GenSubChannelCaption(u, true), u));
				}
			}
			if (current < 0 && r.Count > 0)
				current = 0;
			return r;
		}

		/// <summary>
		/// Tells the engine to play the track on the current graph.
		/// </summary>
		public static void SetCurrentStream(StreamItem item)
		{
			IEnginePlatformApi api = IEnginePlatformApi.g_EnginePlatformApi;
			if (item == null || api == null || item.Url != null)
				return;
			int pid = item.LngStream.m_Pid;
			if (item.IsSubtitles)
				api.EnAPI_SetSubtitles(true, pid, false);
			else
				api.EnAPI_SetAudioPid(GraphID.Current(), (int)item.LngStream.m_StreamType, pid);
			if (item.Channel != null)
				lock (_Current)
					_Current[System.Tuple.Create(item.Channel, item.IsSubtitles)] = item.LngStream.m_Pid;
		}
	}
}
