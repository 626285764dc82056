/*
 * Keeps two video pages, a picture-in-picture page and a background-record page, in step with the
 * graph descriptions held in GraphDescriptionListStorage. Each MultiVideoWindowPageOwner creates
 * its page through the manager's abstract factory on the first graph it receives and forgets it
 * when the page reports removal. On every storage change, UpdateTabControlWindowList compares the
 * storage list with m_PlaybackGraphs. It routes new graphs to one of the two pages, refreshes
 * windows of known graphs, and removes graphs that have vanished. InitEvents subscribes these
 * handlers and DoneEvents removes them.
 */
using System;
using System.Collections.Generic;
using CPC;
using CPC.Engines;
using CPC.Engines.MultiChannel;
using CPC.Engines.Settings;
using UIC.AppWindows;

namespace UIC.MultiChannel
{
	/// <summary>
	/// Owns at most one page, either picture-in-picture or background-record depending on the
	/// constructor flag, and relays graph additions and removals to listeners.
	/// </summary>
	public class MultiVideoWindowPageOwner
	{
		public delegate void OnAddGraphHandler(BaseEngine.GraphDescription descr);

		public delegate void OnRemoveGraphHandler(BaseEngine.GraphID graphID);

		private IMultiVideoWindowPage _IMultiVideoWindowPage;
		private MultiChannelManagerBase _MultiChannelManager;
		private bool _bBackgroundRecordMode;

		/// <summary>
		/// These are public delegate fields rather than events, so assigning one with = replaces
		/// every handler already attached.
		/// </summary>
		public OnAddGraphHandler OnAddGraph;
		public OnRemoveGraphHandler OnRemoveGraph;

		public IMultiVideoWindowPage MultiVideoWindowPage { get { return _IMultiVideoWindowPage; } }

		public MultiVideoWindowPageOwner(MultiChannelManagerBase cr, bool bBackgroundRecordMode)
		{
			_MultiChannelManager = cr;
			_bBackgroundRecordMode = bBackgroundRecordMode;
		}

		/// <summary>
		/// The page is created on demand. If the factory returns null, the next call tries again.
		/// Listeners are told before the page receives the graph.
		/// </summary>
		public void AddGraph(BaseEngine.GraphDescription descr)
		{
			if (_IMultiVideoWindowPage==null)
			{
				_IMultiVideoWindowPage = _bBackgroundRecordMode
						? _MultiChannelManager.IMultiChannelCreator_CreateBackgroundRecordPage(_MultiChannelManager, this)
						: _MultiChannelManager.IMultiChannelCreator_CreatePipPanelsPage(_MultiChannelManager, this);
			}
			// This fires even when descr is null, although the page only gets non-null
			// descriptions.
			if (OnAddGraph!=null)
				OnAddGraph(descr);
			if(_IMultiVideoWindowPage!=null && descr!=null)
				_IMultiVideoWindowPage.AddGraph(descr);
		}

		/// <summary>
		/// Only raises the event. The graph is taken off the page by the manager through
		/// IMultiVideoWindowPage_RemoveGraphIfNeed.
		/// </summary>
		public void RemoveGraph(BaseEngine.GraphID graphID)
		{
			if (OnRemoveGraph!=null)
				OnRemoveGraph(graphID);
		}

		/// <summary>
		/// A removal notice for a page other than the one held is ignored. Once the held page is
		/// cleared, the next AddGraph creates a fresh page.
		/// </summary>
		public void OnRemovePage(IMultiVideoWindowPage b)
		{
			if (b==_IMultiVideoWindowPage)
			{
				UILog.Log("VP: IMultiVideoWindowPage removed");
				_IMultiVideoWindowPage=null;
			}
		}
	}



	/// <summary>
	/// Subclasses supply the two page factories and RemoveEmptyBlackPanel, which runs before each
	/// new graph is placed.
	/// </summary>
	public abstract class MultiChannelManagerBase
	{
		public delegate void OnUpdateCurrentGraphHandler(BaseEngine.GraphDescription graphDescr);

		protected MultiVideoWindowPageOwner _VideoPipPage;
		protected MultiVideoWindowPageOwner _BackgroundPage;

		public MultiVideoWindowPageOwner VideoPipPage { get { return _VideoPipPage; } }

		/// <summary>
		/// Set to the most recently constructed manager.
		/// </summary>
		public static MultiChannelManagerBase _mBase;

		/// <summary>
		/// Nesting depth of service page mode. It never goes below zero.
		/// </summary>
		private int m_ServiceCounter=0;

		public event OnUpdateCurrentGraphHandler OnUpdateCurrentGraph0;

		public event OnUpdateCurrentGraphHandler OnUpdateCurrentGraph1;

		/// <summary>
		/// IDs of graphs already handed to a page. UpdateTabControlWindowList uses this list to
		/// tell new graphs from known ones.
		/// </summary>
		protected List<BaseEngine.GraphID> m_PlaybackGraphs = new List<BaseEngine.GraphID>();

		public abstract IMultiVideoWindowPage IMultiChannelCreator_CreateBackgroundRecordPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner multiVideoWindowPageOwner);

		public abstract IMultiVideoWindowPage IMultiChannelCreator_CreatePipPanelsPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner multiVideoWindowPageOwner);

		public abstract void RemoveEmptyBlackPanel();

		/// <summary>
		/// Both owners start without a page. Pages appear only when the first graph is added.
		/// </summary>
		public MultiChannelManagerBase()
		{
			_mBase=this;

			_VideoPipPage=new MultiVideoWindowPageOwner(this, false);
			_BackgroundPage=new MultiVideoWindowPageOwner(this, true);
		}

		public void EnableServicePageMode()
		{
			m_ServiceCounter++;
		}	
		
		/// <summary>
		/// Calls at depth zero are ignored. When the last nested mode ends, the window list is
		/// refreshed for the storage's current graph.
		/// </summary>
		public void DisableServicePageMode()
		{
			if(m_ServiceCounter>0)
			{
				m_ServiceCounter--;
				if(m_ServiceCounter==0)
					UpdateTabControlWindowList(GraphDescriptionListStorage._m.CurrentGraphID);
			}
		}

		public virtual void InitEvents()
		{
			Main.OnAfterChannelOrFileChange += OnAfterChannelOrFileChange;
			GraphDescriptionListStorage._m.Changed += UpdateTabControlWindowList;
		}

		public virtual void DoneEvents()
		{
			GraphDescriptionListStorage._m.Changed -= UpdateTabControlWindowList;
			Main.OnAfterChannelOrFileChange -= OnAfterChannelOrFileChange;
		}

		/// <summary>
		/// Collects picture-in-picture windows first and background windows second, skipping any
		/// page not yet created.
		/// </summary>
		private List<IBaseMultiChannelVideoWindow> GetAllVideoWindows()
		{
			List<IBaseMultiChannelVideoWindow> col = new List<IBaseMultiChannelVideoWindow>();
			if (_VideoPipPage.MultiVideoWindowPage != null)
				col.AddRange(_VideoPipPage.MultiVideoWindowPage.GetVideoWindows());
			if (_BackgroundPage.MultiVideoWindowPage != null)
				col.AddRange(_BackgroundPage.MultiVideoWindowPage.GetVideoWindows());
			return col;
		}

		/// <summary>
		/// Example: m_PlaybackGraphs holds [A,B], storage holds [B,C], and the current graph is C.
		/// B's windows get their channel refreshed. C is placed on a page, added to tracking and
		/// reported through both events. A is left in listForRemove and is cleared at the end.
		/// </summary>
		protected virtual void UpdateTabControlWindowList(BaseEngine.GraphID current)
		{
			List<BaseEngine.GraphDescription> graphDescriptions = GraphDescriptionListStorage._m.GetGraphDescriptions();

			List<IBaseMultiChannelVideoWindow> allVideoWindows = GetAllVideoWindows();

			List<BaseEngine.GraphID> listForRemove = new List<BaseEngine.GraphID>();
			foreach (BaseEngine.GraphID _graphid in m_PlaybackGraphs)
				listForRemove.Add(_graphid);

			UILog.Log("VP: Update #" + current.UnsafeID + " count=" + graphDescriptions.Count);
			foreach (BaseEngine.GraphDescription description in graphDescriptions)
			{
				// Any ID still in listForRemove after the loop is tracked but no longer described.
				listForRemove.Remove(description.m_GraphID);

				int num = -1;
				for (int i = 0; i < m_PlaybackGraphs.Count && num == -1; i++)
				{
					if (m_PlaybackGraphs[i].Equals(description.m_GraphID))
					{
						num = i;
						break;
					}
				}

				if (num == -1)
				{
					RemoveEmptyBlackPanel();

					// Background_Loop and Background0 graphs go to the background-record page.
					// Every other type goes to the picture-in-picture page.
					if (description.m_Type == BaseEngine.GraphDescription.EType.Background_Loop ||
							description.m_Type == BaseEngine.GraphDescription.EType.Background0)
						_BackgroundPage.AddGraph(description);
					else
						_VideoPipPage.AddGraph(description);
					m_PlaybackGraphs.Add(description.m_GraphID);
				}
				else
				{
					foreach (IBaseMultiChannelVideoWindow window in allVideoWindows)
					{
						if (window.IBaseMultiChannelVideoWindow_GetGraphID().Equals(description.m_GraphID))
						{
							BaseTypes.Channel channel = CurrentChannelStore.UI_GetCurrent_Channel(description.m_GraphID);
							// Media-player graphs pass false as the second argument, all others
							// pass true.
							window.IBaseMultiChannelVideoWindow_OnSetChannel(channel, !description.m_GraphID.IsMediaPlayer);
						}
					}
				}

				if (description.m_GraphID.Equals(current))
				{
					if (OnUpdateCurrentGraph0 != null)
						OnUpdateCurrentGraph0(description);
					if (OnUpdateCurrentGraph1 != null)
						OnUpdateCurrentGraph1(description);
				}
			}
			// The current graph is selected on the pages before vanished graphs are removed.
			UpdateCurrentGraphInPages(current);
			ClearListOfGraphs2(listForRemove);
		}

		/// <summary>
		/// For each ID, the steps run in this order: drop it from tracking, take it off whichever
		/// page holds it, tell the engine to close it, then raise the removal event on both owners.
		/// </summary>
		private void ClearListOfGraphs2(List<BaseEngine.GraphID> listForRemove)
		{
			foreach (BaseEngine.GraphID _graphid in listForRemove)
			{
				m_PlaybackGraphs.Remove(_graphid);
				if (_VideoPipPage.MultiVideoWindowPage != null)
					_VideoPipPage.MultiVideoWindowPage.IMultiVideoWindowPage_RemoveGraphIfNeed(_graphid);
				if (_BackgroundPage.MultiVideoWindowPage != null)
					_BackgroundPage.MultiVideoWindowPage.IMultiVideoWindowPage_RemoveGraphIfNeed(_graphid);

				Main.Engines.OnCloseGraph(_graphid);

				_BackgroundPage.RemoveGraph(_graphid);
				_VideoPipPage.RemoveGraph(_graphid);
			}
		}

		/// <summary>
		/// Removes every described graph through the same path, then empties the storage and the
		/// tracking list.
		/// </summary>
		public void UIClearAllGraphs()
		{
			List<BaseEngine.GraphID> listForRemove = new List<BaseEngine.GraphID>();
			List<BaseEngine.GraphDescription> graphDescriptions = GraphDescriptionListStorage._m.GetGraphDescriptions();
			foreach (BaseEngine.GraphDescription description in graphDescriptions)
				listForRemove.Add(description.m_GraphID);

			ClearListOfGraphs2(listForRemove);

			GraphDescriptionListStorage._m.ClearAllGraphs();
			m_PlaybackGraphs.Clear();
		}

		/// <summary>
		/// The engine closes all graphs first, and then the UI state is cleared.
		/// </summary>
		public void DoCloseAllGraphs()
		{
			BaseEngine.Graph.CloseAllGraphs();
			UIClearAllGraphs();
		}

		public virtual void OnAfterChannelOrFileChange(BaseEngine.GraphID graph, BaseTypes.Channel ch, string fname, bool is_file, bool isCurrentChannel, bool usedEngine)
		{
			// Window updates are skipped while the application is closing.
			if (Main.IsClosing)
				return;
			foreach (IBaseMultiChannelVideoWindow window in GetAllVideoWindows())
			{
				if (window.IBaseMultiChannelVideoWindow_GetGraphID().Equals(graph))
					window.IBaseMultiChannelVideoWindow_OnSetChannel(ch, usedEngine);
			}
		}// OnAfterChannelOrFileChange

		/// <summary>
		/// The picture-in-picture page is tried first. The background page is asked only if the
		/// picture-in-picture page did not select the graph.
		/// </summary>
		protected void UpdateCurrentGraphInPages(BaseEngine.GraphID graph)
		{
			if (_VideoPipPage.MultiVideoWindowPage != null)
			{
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
		/// Counts described graphs that are not background playback and whose engine graph exists
		/// and reports a video window.
		/// </summary>
		protected int CalcCountOfVideoWindows()
		{
			int num = 0;

			foreach (BaseEngine.GraphDescription description in GraphDescriptionListStorage._m.GetGraphDescriptions())
			{
				if (description.IsNotBackgroundPlayback)
				{
					BaseEngine.Graph graph = Main.GetGraph(description.m_GraphID);
					if (graph != null && graph.IsVideoWindowPressent())
						num++;
				}
			}

			return num;
		}

		/// <summary>
		/// Radio channels are refused. Among Swap descriptions, a duplicate of this channel or more
		/// than three of them rejects the candidate.
		/// </summary>
		private bool AdditionCheckForPip(BaseTypes.Channel ch)
		{
			if (ch.ChannelType == BaseTypes.EChannelType.Radio)
				return false;

			int num = 0;

			foreach (BaseEngine.GraphDescription description in GraphDescriptionListStorage._m.GetGraphDescriptions())
			{
				if (description.m_Type == BaseEngine.GraphDescription.EType.Swap)
				{
					num++;
					if (description.m_ChannelID.CompareIDes(ch.m_ID) == 0)
						return false;

					// Example: with four Swap descriptions and none matching, the fourth raises
					// num to 4, so the result is false. With three, the check passes.
					if (num > 3)
						return false;

					BaseTypes.Channel channel = ChList.ChannelList._m.FindChannel(ch.m_ID);
					if (channel != null && channel.ChannelType == BaseTypes.EChannelType.Radio)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Requires the multichannel customization flag, the External engine and a non-null
		/// channel. The out value is set before the picture-in-picture checks, so callers still
		/// learn whether background recording works when picture-in-picture is refused.
		/// </summary>
		public bool IsPipPossible(BaseTypes.Channel ch, out bool isBackgroundRecordPossible)
		{
			isBackgroundRecordPossible = false;
			if (!CPC.Customization.GlobalCPC.bSupportMultiChannel2)
				return false;

			if (EnginesSettings.UsedEngine != EnginesSettings.EEngine.External)
				return false;

			if (ch == null)
				return false;

			// The result of a SetCurrentChannel call in BackgroundRecord child mode decides
			// whether background recording is possible.
			SetChannelParams scp = new SetChannelParams(ch, false);
			scp.SetChildChannelMode = BaseEngine.ESetChildChannelMode.BackgroundRecord;
			BaseEngine.EExecResBool er = Main.SetCurrentChannel(scp);
			isBackgroundRecordPossible = er.IsGood;

			return isBackgroundRecordPossible && AdditionCheckForPip(ch);
		}
	}
}
