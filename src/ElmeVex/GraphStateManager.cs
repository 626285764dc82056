using BaseEngine;
using BaseTypes;

namespace ElmeVex
{
	/// <summary>
	/// State of one graph for a status bar: signal, network connection and traffic. The derived
	/// class draws it.
	/// </summary>
	public abstract class GraphStateManager
	{
		public enum EState { Unknow, ALivePicture, Network, Positioner, Recording }

		protected EState m_State = EState.Unknow;

		GraphID m_GraphID = GraphID.Current();
		bool m_bStateText;
		string m_StateText;

		const int SPEED_COUNT = 10;
		readonly int[] m_Speeds = new int[SPEED_COUNT];
		int m_SpeedCount;

		/// <summary>
		/// stateText: connection states are written to the text line. An invalid graph follows
		/// the current graph.
		/// </summary>
		public void Init(bool stateText, GraphID graph)
		{
			m_bStateText = stateText;
			m_GraphID = graph.IsInvalid ? GraphID.Current() : graph;
		}

		protected GraphID GetThisOrCurrentGraph2()
		{
			return m_GraphID.IsCurrent ? CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.CurrentGraphID : m_GraphID;
		}

		/// <summary>The text line is free for EPG text (no connection state shown).</summary>
		protected bool IsStateTextNotUsed()
		{
			return m_StateText == null;
		}

		public virtual void SetTvChannel(GraphID currentGr, Channel ch)
		{
			m_StateText = null;
			m_SpeedCount = 0;
		}

		public virtual void SetPlaybackFile(GraphID currentGr, string fname)
		{
			m_StateText = null;
			m_SpeedCount = 0;
			m_State = EState.Unknow;
		}

		/// <summary>
		/// Engine event (any thread): connection state of a network stream.
		/// </summary>
		public void OnNetworkStatusChanged(GraphID graphID, ENetworkConnectionStatus s, int bufferLevel, int peers)
		{
			if (!graphID.Equals(GetThisOrCurrentGraph2()))
				return;
			CPC.PlatformDepended.Sync.UIRunAsync(() =>
			{
				string text = null;
				if (s < 0)
					text = CPC.Loc.g.GetString("ErrorHint.ConnectionOrUrl");
				else if (s < ENetworkConnectionStatus.Buffering)
					text = CPC.Loc.g.GetString("state_Connecting");
				else if (s == ENetworkConnectionStatus.Buffering)
					Gui_SetLevelValue(bufferLevel, bufferLevel.ToString() + "%");

				if (m_bStateText && text != null)
				{
					m_StateText = text;
					Gui_SetStateText(text, false);
				}
				else
					m_StateText = null;
			});
		}

		public void ShowNetworkTrafficIfNeed()
		{
			NetworkGraph_ShowNetworkTraffic(m_State == EState.Network);
		}

		/// <summary>
		/// Signal of the graph, once a second; for a network stream it adds a traffic point.
		/// </summary>
		protected SignalInfo UpdateSignalState()
		{
			Graph g = CPC.Engines.Main.GetGraph(GetThisOrCurrentGraph2());
			CPC.Engines.GraphPlaybackInfo info = g == null ? null : g.XtvGraph_GetGraphPlaybackInfo(false);
			SignalInfo si = info == null ? null : info.Signal;

			if (si != null && m_State == EState.Network)
			{
				int kb = si.m_TrafficSpeedCurrent / 1024;
				m_Speeds[m_SpeedCount % SPEED_COUNT] = kb;
				m_SpeedCount++;
				int n = System.Math.Min(m_SpeedCount, SPEED_COUNT), sum = 0;
				for (int i = 0; i < n; i++)
					sum += m_Speeds[i];
				NetworkGraph_OnAddPoint(kb, sum / n);
			}
			return si;
		}

		protected abstract void NetworkGraph_OnAddPoint(int current, int middle);
		protected abstract void NetworkGraph_ShowNetworkTraffic(bool show);
		protected abstract void Gui_SetLevelValue(int v, string s);
		protected abstract void Gui_SetStateText(string s, bool rtl);
	}
}
