// Stand-in for the old engine wrapper's graph list (014_MinoBex native half): the graphs the
// stand-in engine holds.
using System.Collections.Generic;
using System.Drawing;
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public class CGraphDescriptionList
	{
		public CGraphDescription[] m_List;
		public CGraph m_CurrentGraph;
		public int m_MaxGraphsCount;
		public Rectangle m_MainDisplay;

		public static CGraphDescriptionList Get()
		{
			StandInEngine e = (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
			List<CGraphDescription> l = new List<CGraphDescription>();
			foreach (StandInEngine.GraphState g in e.Graphs())
			{
				CGraphDescription d = new CGraphDescription();
				d.m_ID = new CGraph(g.ID.UnsafeID);
				d.m_Caption = g.Source;
				d.m_Type = g.FileName != null ? CGraphDescription.EType.File : g.Source != null ? CGraphDescription.EType.DsChannel : CGraphDescription.EType.Blank;
				l.Add(d);
			}
			CGraphDescriptionList r = new CGraphDescriptionList();
			r.m_List = l.ToArray();
			r.m_CurrentGraph = new CGraph(e.CurrentID.UnsafeID);
			r.m_MaxGraphsCount = int.MaxValue;
			return r;
		}
	}
}
