/*
 * Keeps the video windows on two pages in step with the shared list of graph descriptions: one
 * page for background record and playback graphs, the other for all other graph types. InitEvents
 * hooks the storage's Changed event to UpdateTabControlWindowList, which compares the storage list
 * with m_PlaybackGraphs. It adds windows for new graphs, refreshes the channel on known ones and
 * tears down graphs that left the list. The same class also counts video windows and answers
 * whether a channel may be opened as an extra picture-in-picture graph.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseTypes;
using BaseEngine;
using UIC;
using CPC.Engines.MultiChannel;
using CPC.Engines;
using CPC.Customization;

namespace UIC.MultiChannel
{
	public abstract class MultiChannelManagerBase
	{
		public MultiVideoWindowPageOwner VideoPipPage { get { return _VideoPipPage; } }
		protected MultiVideoWindowPageOwner _VideoPipPage;
		protected MultiVideoWindowPageOwner _BackgroundPage;
		/// <summary>
		/// Set by the constructor to the most recently built instance.
		/// </summary>
		public static MultiChannelManagerBase _mBase;

		public delegate void OnUpdateCurrentGraphHandler(GraphDescription graphDescr);
		public event OnUpdateCurrentGraphHandler OnUpdateCurrentGraph0 = null;
		public event OnUpdateCurrentGraphHandler OnUpdateCurrentGraph1 = null;

		/// <summary>
		/// Graph IDs that already have a window on one of the two pages, used to tell new graphs
		/// from known ones on each update.
		/// </summary>
		protected List<GraphID> m_PlaybackGraphs = new List<GraphID>();

		/// <summary>
		/// Nesting depth of EnableServicePageMode calls; each call must be paired with
		/// DisableServicePageMode.
		/// </summary>
		int m_ServiceCounter = 0;

		public MultiChannelManagerBase()
		{
			_mBase = this;
			// The second argument is false for the picture-in-picture page and true for the
			// background page; both owners get this manager as owner.
			_VideoPipPage = new MultiVideoWindowPageOwner(this, false);
			_BackgroundPage = new MultiVideoWindowPageOwner(this, true);
		}

		// ----------------------------
		// --- public:
		// ----------------------------

		public abstract void RemoveEmptyBlackPanel();
		public abstract IMultiVideoWindowPage IMultiChannelCreator_CreateBackgroundRecordPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner multiVideoWindowPageOwner);
		public abstract IMultiVideoWindowPage IMultiChannelCreator_CreatePipPanelsPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner multiVideoWindowPageOwner);

		// ----------------
		// --- public virtual:
		// ----------------

		public virtual void InitEvents()
		{
			CPC.Engines.Main.OnAfterChannelOrFileChange += new CPC.Engines.Main.OnAfterChannelOrFileChangeHandler(OnAfterChannelOrFileChange);
			GraphDescriptionListStorage._m.Changed += new GraphDescriptionListStorage.ChangedHandler(UpdateTabControlWindowList);
		}
		public virtual void DoneEvents()
		{
			// Unsubscribes in reverse order of InitEvents, so call this once for each InitEvents
			// call.
			GraphDescriptionListStorage._m.Changed -= UpdateTabControlWindowList;
			CPC.Engines.Main.OnAfterChannelOrFileChange -= OnAfterChannelOrFileChange;
		}

		/// <summary>
		/// Collects windows from both pages; a page whose window page is still null adds nothing,
		/// so the list may be empty.
		/// </summary>
		List<IBaseMultiChannelVideoWindow> GetAllVideoWindows()
		{
			List<IBaseMultiChannelVideoWindow> all = new List<IBaseMultiChannelVideoWindow>();
			if (_VideoPipPage.MultiVideoWindowPage != null)
				all.AddRange(_VideoPipPage.MultiVideoWindowPage.GetVideoWindows());
			if (_BackgroundPage.MultiVideoWindowPage != null)
				all.AddRange(_BackgroundPage.MultiVideoWindowPage.GetVideoWindows());
			return all;
		}

		/// <summary>
		/// Every tracked graph starts out marked for removal and is unmarked when storage still
		/// lists it. What stays marked was dropped from storage and is closed at the end.
		/// </summary>
		protected virtual void UpdateTabControlWindowList(GraphID current)
		{
			List<GraphDescription> lst = GraphDescriptionListStorage._m.GetGraphDescriptions();
			List<IBaseMultiChannelVideoWindow> allVideoWindows = GetAllVideoWindows();
			// ---
			List<GraphID> listForRemove = new List<GraphID>();
			foreach(GraphID g in m_PlaybackGraphs){
				listForRemove.Add(g);
			}
			// ---
			CPC.UILog.Log("VP: Update #" + current.UnsafeID.ToString() + " count=" + lst.Count.ToString());
			foreach(GraphDescription gdescr in lst){
				listForRemove.Remove(gdescr.m_GraphID);
				int index = -1;
				for(int i = 0; i < m_PlaybackGraphs.Count && index == -1; i++){
					if (m_PlaybackGraphs[i].Equals(gdescr.m_GraphID)){
						index = i;
						break;
					}
				}
				if (index == -1){
					// The new graph gets a page by type: BackgroundRecord and BackgroundPlayback
					// go to the background page, everything else to the picture-in-picture page.
					RemoveEmptyBlackPanel();
					if (gdescr.m_Type == GraphDescription.EType.BackgroundRecord ||
						gdescr.m_Type == GraphDescription.EType.BackgroundPlayback)
					{
						_BackgroundPage.AddGraph(gdescr);
					}
					else{
						_VideoPipPage.AddGraph(gdescr);
					}
					m_PlaybackGraphs.Add(gdescr.m_GraphID);
				}
				else{
					// --- update:
					foreach(var window in allVideoWindows){
						// A known graph only gets its channel pushed again; media player graphs
						// pass false as the engine flag.
						if (window.IBaseMultiChannelVideoWindow_GetGraphID().Equals(gdescr.m_GraphID)){
							Channel ch = CurrentChannelStore.UI_GetCurrent_Channel(gdescr.m_GraphID);
							window.IBaseMultiChannelVideoWindow_OnSetChannel(ch, !gdescr.m_GraphID.IsMediaPlayer);
						}
					}
				}
				// --- update current:
				if (gdescr.m_GraphID.Equals(current)){
					// Handler 0 runs before handler 1 for the current graph.
					if (OnUpdateCurrentGraph0 != null)
						OnUpdateCurrentGraph0(gdescr);
					if (OnUpdateCurrentGraph1 != null)
						OnUpdateCurrentGraph1(gdescr);
				}
			}
			// Selection runs before stale graphs are removed, so the current graph is selected
			// while the old windows still exist.
			UpdateCurrentGraphInPages(current);
			ClearListOfGraphs2(listForRemove);
		}

		/// <summary>
		/// For each ID, tracking is dropped first, then windows are removed from both pages, the
		/// engine closes the graph and both owners forget it.
		/// </summary>
		void ClearListOfGraphs2(List<GraphID> listForRemove)
		{
			foreach(GraphID gid in listForRemove){
				m_PlaybackGraphs.Remove(gid);
				if (_VideoPipPage.MultiVideoWindowPage != null)
					_VideoPipPage.MultiVideoWindowPage.IMultiVideoWindowPage_RemoveGraphIfNeed(gid);
				if (_BackgroundPage.MultiVideoWindowPage != null)
					_BackgroundPage.MultiVideoWindowPage.IMultiVideoWindowPage_RemoveGraphIfNeed(gid);
				CPC.Engines.Main.Engines.OnCloseGraph(gid);
				_BackgroundPage.RemoveGraph(gid);
				_VideoPipPage.RemoveGraph(gid);
			}
		}

		/// <summary>
		/// Only graphs still in storage are closed here; storage and tracking are then emptied so a
		/// later update starts from nothing.
		/// </summary>
		public void UIClearAllGraphs()
		{
			List<GraphID> listForRemove = new List<GraphID>();
			foreach(GraphDescription gdescr in GraphDescriptionListStorage._m.GetGraphDescriptions()){
				listForRemove.Add(gdescr.m_GraphID);
			}
			ClearListOfGraphs2(listForRemove);
			GraphDescriptionListStorage._m.ClearAllGraphs();
			m_PlaybackGraphs.Clear();
		}

		public void DoCloseAllGraphs()
		{
			// The engine-side graphs are closed first, then the UI windows and storage are
			// cleared.
			AllGraphs.CloseAllGraphs();
			UIClearAllGraphs();
		}

		public void EnableServicePageMode()
		{
			m_ServiceCounter++;
		}

		public void DisableServicePageMode()
		{
			// An extra disable at depth zero is ignored. Only the call that brings the depth back
			// to zero refreshes the pages for the storage's current graph.
			if (m_ServiceCounter > 0){
				m_ServiceCounter--;
				if (m_ServiceCounter == 0){
					UpdateTabControlWindowList(GraphDescriptionListStorage._m.CurrentGraphID);
				}
			}
		}

		public virtual void OnAfterChannelOrFileChange(GraphID graph, Channel ch, string fname, bool is_file, bool isCurrentChannel, bool usedEngine)
		{
			// Ignored while the main engine is closing.
			if (CPC.Engines.Main.IsClosing)
				return;

			List<IBaseMultiChannelVideoWindow> allVideoWindows = GetAllVideoWindows();
			foreach (IBaseMultiChannelVideoWindow window in allVideoWindows)
			{
				if (window.IBaseMultiChannelVideoWindow_GetGraphID().Equals(graph))
				{
					window.IBaseMultiChannelVideoWindow_OnSetChannel(ch, usedEngine);
				}
			}
		}

		protected void UpdateCurrentGraphInPages(GraphID graph)
		{
			if (_VideoPipPage.MultiVideoWindowPage != null)
			{
				// The picture-in-picture page is tried first; the background page is asked only if
				// that page did not select the graph.
				if (_VideoPipPage.MultiVideoWindowPage.IMultiVideoWindowPage_SelectGraphOnPage(graph))
					return;
			}
			if (_BackgroundPage.MultiVideoWindowPage != null)
			{
				if (_BackgroundPage.MultiVideoWindowPage.IMultiVideoWindowPage_SelectGraphOnPage(graph))
					return;
			}
		}

		/// <summary>
		/// Counts graphs that are not background playback, still exist in the engine and report a
		/// video window. For example, three descriptions, one of them background playback and one
		/// whose graph is gone, give 1.
		/// </summary>
		protected int CalcCountOfVideoWindows()
		{
			int count = 0;
			List<GraphDescription> lst = GraphDescriptionListStorage._m.GetGraphDescriptions();
			foreach(GraphDescription gdescr in lst){
				if (gdescr.IsNotBackgroundPlayback){
					Graph graph = CPC.Engines.Main.GetGraph(gdescr.m_GraphID);
					if (graph != null){
						if (graph.IsVideoWindowPressent())
							count++;
					}
				}
			}
			return count;
		}

		bool AdditionCheckForPip(Channel ch)
		{
			// Radio channels never get a PIP window. With PIP descriptions for channels A, B and
			// C, a request for D passes; a fourth PIP description makes the counter reach 4 and
			// the check fail, as does a request for A.
			if (ch.ChannelType == EChannelType.Radio)
				return false;
			int countVideoPip = 0;
			List<GraphDescription> lst = GraphDescriptionListStorage._m.GetGraphDescriptions();
			foreach(GraphDescription gdescr in lst){
				if (gdescr.m_Type == GraphDescription.EType.PIP){
					countVideoPip++;
					if (gdescr.m_ChannelID.CompareIDes(ch.m_ID) == 0)
						return false;
					if (countVideoPip > 3)
						return false;
					// --- check for radio:
					Channel ch_Current = ChList.ChannelList._m.FindChannel(ch.m_ID);
					if (ch_Current != null){
						if (ch_Current.ChannelType == EChannelType.Radio)
						return false;
					}
				}
			}
			return true;
		}

		public bool IsPipPossible(Channel ch, out bool isBackgroundRecordPossible)
		{
			// The out value stays false whenever an early check fails.
			isBackgroundRecordPossible = false;

			if (!CPC.Customization.GlobalCPC.bSupportMultiChannel2)
				return false;
			if (CPC.Engines.Settings.EnginesSettings.UsedEngine != CPC.Engines.Settings.EnginesSettings.EEngine.DS)
				return false;

			if (ch == null)
				return false;
			SetChannelParams p = new SetChannelParams(ch, false);
			// Test-only mode: SetCurrentChannel is asked whether the channel could run as a child
			// graph, and its IsGood result doubles as the background-record answer.
			p.SetChildChannelMode = ESetChildChannelMode.OnlyTestForChild;
			isBackgroundRecordPossible = CPC.Engines.Main.SetCurrentChannel(p).IsGood;
			return (isBackgroundRecordPossible && AdditionCheckForPip(ch));
		}

	}
}
