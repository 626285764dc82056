// Stand-in for the native TV engine's call-back side: the events the engine raises towards the
// program (graph list changed, channel about to stop, playback finished, video size...). The
// stand-in engine (StandInEngine) raises them from the calls it receives.
using System;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines.ProgEngine
{
	public class EngineBackApi
	{
		/// <summary> set once EPG tables were seen in a played stream; the stand-in parses none </summary>
		public static bool _bDvbEpgPresent = false;

		public enum ENotSupportOperation { None, TryMediaPlayer, TryMediaPlayerPlus2, ExternalPlayer, TryExoPlayer, ErrorMessageAc3, ErrorMessageDts }

		public delegate void OnGraphHandler(GraphID id);
		public delegate void OnNotSupportedChannelHandler(String url, String typeOrNull, ENotSupportOperation operation, bool permanent);
		public delegate void OnRadioStatusTextHandler(String text);
		public delegate void OnUpdateDynamicUrlHandler(GraphID graphID, Channel ch);
		public delegate void OnPlaybackFinishedHandler(GraphID id, int frames, int durationMS, int scale100ms);
		public delegate void OnChannelTextInfoHandler(ChannelTextInfo info);

		readonly object _cs = new object();
		event OnGraphHandler _AfterChangeGraph, _BeforeStopOldChannelOnGraph;
		event OnNotSupportedChannelHandler _NotSupportedChannel;
		event OnRadioStatusTextHandler _RadioStatusText;
		event OnUpdateDynamicUrlHandler _UpdateDynamicUrl;
		event OnPlaybackFinishedHandler _OnPlaybackFinished;
		event OnChannelTextInfoHandler _ChannelTextInfo;

		/// <summary> the engine that takes the video size reported by the UI players </summary>
		internal StandInEngine _Engine;

		public void AfterChangeGraph_AddEvent(OnGraphHandler p) { lock (_cs) _AfterChangeGraph += p; }
		public void AfterChangeGraph_RemoveEvent(OnGraphHandler p) { lock (_cs) _AfterChangeGraph -= p; }
		public void BeforeStopOldChannelOnGraph_AddEvent(OnGraphHandler p) { lock (_cs) _BeforeStopOldChannelOnGraph += p; }
		public void BeforeStopOldChannelOnGraph_RemoveEvent(OnGraphHandler p) { lock (_cs) _BeforeStopOldChannelOnGraph -= p; }
		public void NotSupportedChannel_AddEvent(OnNotSupportedChannelHandler p) { lock (_cs) _NotSupportedChannel += p; }
		public void NotSupportedChannel_RemoveEvent(OnNotSupportedChannelHandler p) { lock (_cs) _NotSupportedChannel -= p; }
		public void RadioStatusText_AddEvent(OnRadioStatusTextHandler p) { lock (_cs) _RadioStatusText += p; }
		public void RadioStatusText_RemoveEvent(OnRadioStatusTextHandler p) { lock (_cs) _RadioStatusText -= p; }
		public void UpdateDynamicUrl_AddEvent(OnUpdateDynamicUrlHandler p) { lock (_cs) _UpdateDynamicUrl += p; }
		public void UpdateDynamicUrl_RemoveEvent(OnUpdateDynamicUrlHandler p) { lock (_cs) _UpdateDynamicUrl -= p; }
		public void OnPlaybackFinished_AddEvent(OnPlaybackFinishedHandler p) { lock (_cs) _OnPlaybackFinished += p; }
		public void OnPlaybackFinished_RemoveEvent(OnPlaybackFinishedHandler p) { lock (_cs) _OnPlaybackFinished -= p; }
		public void ChannelTextInfo_AddEvent(OnChannelTextInfoHandler p) { lock (_cs) _ChannelTextInfo += p; }
		public void ChannelTextInfo_RemoveEvent(OnChannelTextInfoHandler p) { lock (_cs) _ChannelTextInfo -= p; }

		internal void DoAfterChangeGraph(GraphID id)
		{
			OnGraphHandler h;
			lock (_cs) h = _AfterChangeGraph;
			if (h != null) h(id);
		}

		internal void DoBeforeStopOldChannelOnGraph(GraphID id)
		{
			OnGraphHandler h;
			lock (_cs) h = _BeforeStopOldChannelOnGraph;
			if (h != null) h(id);
		}

		internal void DoPlaybackFinished(GraphID id, int frames, int durationMS, int scale100ms)
		{
			OnPlaybackFinishedHandler h;
			lock (_cs) h = _OnPlaybackFinished;
			if (h != null) h(id, frames, durationMS, scale100ms);
		}

		/// <summary>
		/// A UI player found the picture size: the engine keeps it and reports new media properties.
		/// </summary>
		public void DoVideoSize(GraphID id, int width, int height, Ratio ratio, bool notDoubleSetLayout)
		{
			if (_Engine != null) _Engine.OnVideoSize(id, width, height);
		}
	}
}
