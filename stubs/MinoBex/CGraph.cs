// Stand-in for the old engine wrapper's graph handle (014_MinoBex native half): a graph number
// of the stand-in engine; 0 is the current graph, -1 none.
using BaseEngine;
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public class CGraph
	{
		readonly long _ID;

		public CGraph() { }
		internal CGraph(long id) { _ID = id; }

		static StandInEngine E { get { return (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper; } }
		internal GraphID ID { get { return _ID == 0 ? GraphID.Current() : new GraphID((int)_ID); } }

		public long GetID() { return _ID; }
		public bool IsSame(CGraph g) { return g != null && g._ID == _ID; }

		/// <summary> recording of this graph on the stand-in engine </summary>
		public CRecordControl Record { get { return new CRecordControl(this); } }

		public class CRecordControl
		{
			readonly CGraph _G;
			internal CRecordControl(CGraph g) { _G = g; }

			public bool IsRecording() { return E.RecordingCount(_G.ID) > 0; }

			/// <summary> writes the played source to the file until stopped </summary>
			public bool Start(string fileName) { return E.EnAPI_Record_ThStart(_G.ID, fileName, true, -1, 0, false) != null; }
		}
		public static CGraph GetInvalid() { return new CGraph(-1); }
		public static CGraph GetCurrentValue() { return new CGraph(0); }
		public bool IsInvalid() { return _ID == -1 || (_ID != 0 && E.Find(ID) == null); }
		public bool Select() { return E.EnAPI_Graph_Select(ID); }
		public bool Close() { return E.EnAPI_Graph_Close(ID); }
		public BaseTypes.Channel GetCurrentChannel() { return Engine.ChannelOf(this); }

		public MinoBex.Record.CGraphRecordPossibility GetGraphRecordPossibility()
		{
			MinoBex.Record.CGraphRecordPossibility p = new MinoBex.Record.CGraphRecordPossibility();
			StandInEngine.GraphState g = E.Find(ID);
			p.m_bIsRecodingNow = E.RecordingCount(ID) > 0;
			p.m_bPossibleRecord = g != null && g.Source != null;
			return p;
		}

		/// <summary> the graph's picture is held back while the parental-control password is asked </summary>
		public void ParentControlDialogMode(bool on)
		{
			E.EnAPI_Video_SetParam(ID, IEnginePlatformApi.EVideoParamID.ParentControlDialogMode, on ? 1 : 0);
		}

		/// <summary> ends the parental-control dialog mode of the current graph </summary>
		public static void stResetParentControlDialogMode()
		{
			E.EnAPI_Video_SetParam(GraphID.Current(), IEnginePlatformApi.EVideoParamID.ParentControlDialogMode, 0);
		}
	}
}
