// Stand-in for the old engine wrapper's engine object (014_MinoBex native half): it plays
// channels on the stand-in engine (StandInEngine) and keeps the channel it set on each graph;
// a graph the program's own playback set answers the channel the core keeps for it.
using System;
using System.Collections.Generic;
using System.Drawing;
using BaseEngine;
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public class Engine
	{
		public static Engine _m = new Engine();
		public static int m_ShowWindowCounter = 0;

		public delegate void CSimpleEvent();
		public delegate void CMosaicImageReceive(Mosaic.EResult result, BaseTypes.ChannelID chID, Bitmap bmp);
		public static CMosaicImageReceive OnMosaicImageReceive = null;

		/// <summary> the engine asking the UI for text for a front-panel display; the stand-in has none </summary>
		public delegate bool CRequstLcdInfo(CGraph id, LcdSomeFields lcd);
		public static event CRequstLcdInfo OnRequstLcdInfo;

		static readonly Dictionary<int, KeyValuePair<string, BaseTypes.Channel>> g_Channels = new Dictionary<int, KeyValuePair<string, BaseTypes.Channel>>();

		static StandInEngine E { get { return (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper; } }

		/// <summary> the channel set on the graph, while the engine still plays it </summary>
		internal static BaseTypes.Channel ChannelOf(CGraph graph)
		{
			StandInEngine.GraphState g = E.Find(graph.ID);
			if (g == null || g.Channel == null) return null;
			KeyValuePair<string, BaseTypes.Channel> v;
			lock (g_Channels)
				if (g_Channels.TryGetValue(g.ID.UnsafeID, out v) && v.Key == g.Channel) return v.Value;
			return CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(g.ID);
		}

		public static BaseTypes.Channel GetCurrentChannel()
		{
			return ChannelOf(CGraph.GetCurrentValue());
		}

		/// <summary>
		/// Plays the channel on the current graph (or a new one for background modes); returns the
		/// graph, or null when the engine did not take it.
		/// </summary>
		public static CGraph SetChildChannel(BaseTypes.Channel ch, List<CProviderParams> diseq, ESetChildChannelMode mode, DateTime utcStart)
		{
			if (ch == null) return null;
			string prm = ch.m_Url ?? ch.m_Caption;
			bool changed;
			GraphID id = E.EnAPI_SetChannel(GraphID.Current(), prm, null, null, utcStart == DateTime.MinValue ? 0 : utcStart.ToFileTimeUtc(),
				(BaseEngine.ESetChildChannelMode)(int)mode, 0, 0, out changed);
			if (id.IsInvalid) return null;
			StandInEngine.GraphState g = E.Find(id);
			if (g == null) return null;
			if (mode != ESetChildChannelMode.OnlyTestForChild)
				lock (g_Channels) g_Channels[g.ID.UnsafeID] = new KeyValuePair<string, BaseTypes.Channel>(prm, ch);
			return id.IsCurrent ? CGraph.GetCurrentValue() : new CGraph(id.UnsafeID);
		}

		public static string VersionAsString(int version)
		{
			return version.ToString();
		}
	}
}
