/*
 * Keeps the recording part of the channel-info overlay in step with the engine. The constructor
 * subscribes OnRecord to record-state updates and shows the current state at once; OnDestroy
 * unsubscribes. Updates that belong to another graph are ignored. The rest are applied on the UI
 * thread through SetRecordMode, which works out a display mode from the recording flag and the
 * visibility of the current EPG. SetRecordSize reads the graph's active recording to refresh the
 * file name and the size or duration text. The recording flag lives in the shared
 * ChannelInfoModelState.
 */
using System;
using System.Windows.Forms;
using CPC.Customization;
using CPC.Engines;
using static CPC.PlatformDepended;
using CPC.Scheduler;
using Tools;
using UIC.OSD.GuideInfo;

namespace UIC.OSD.ChannelInfo
{
	/// <summary>
	/// Parts of ChannelInfoModel
	/// </summary>
	internal class ChannelInfoRecordInfoModel
	{
		private IUICChannelInfoView _Views;
		private ChannelInfoModelState _State;
		private UICChannelInfoModel _ChannelInfoMode;
		
		private bool IsErrorState
		{
			get
			{
				GraphStatus gs = GraphStatus.g_CurrentStatus;
				return gs != null && gs.IsError;
			}
		}
		
		public bool IsRecordingState
		{
			get
			{
				return _RecordStatus!=null;
			}
		}
		
		/// <summary>
		/// This is the last applied display mode. Redraws are skipped while the computed mode stays
		/// the same, unless a redraw is forced.
		/// </summary>
		private EStateMode _StateMode = EStateMode.None;
		private bool _RecordMode;
		private string _RecordFileName = "no file name!";
		private BaseEngine.RecordStatus _RecordStatus = null;
		
		private enum EStateMode
		{
			None,
			Record_EPG,
			Info_EPG,
			Record_Down,
			Info_Down
		}

		public ChannelInfoRecordInfoModel(IUICChannelInfoView views, ChannelInfoModelState s, UICChannelInfoModel model)
		{
			_Views = views;
			_State = s;		
			_ChannelInfoMode = model;
			StaticEngineEvents.UpdateRecordState+=new StaticEngineEvents.OnUpdateRecordStateHandler(OnRecord);
			
			InitRecordInfo();
		}
		
		public void OnDestroy()
		{
			StaticEngineEvents.UpdateRecordState-=new StaticEngineEvents.OnUpdateRecordStateHandler(OnRecord);
			_RecordStatus = null;
		}

		private void InitRecordInfo()
		{
			// If the shared state already says recording, the file name and size are refreshed
			// directly. Otherwise the current graph is queried, and the mode is applied with force
			// so the views are set at least once.
			if(_State.bRecording)
			{
				_Views.SetRecordFileNameTextAndHideIfEmpty(_RecordFileName);
				SetRecordSize();
			}
			else
			{
				BaseEngine.Graph g = Main.GetCurrentGraph();
				BaseEngine.RecordProcessID rid = g != null ? g.IsAnyRecordingInGraph() : null;
				SetRecordMode(rid != null, true);
				if (rid != null)
				{
					SetRecordSize();
					_Views.SetRecordFileNameTextAndHideIfEmpty(_RecordFileName);
				}
			}
		}
		
		private void OnRecord(BaseEngine.RecordProcessID recID, BaseEngine.ERecordUpdateType state, string fname, ESchedulerCommand finishComand)
		{
			BaseEngine.Graph g = Main.GetCurrentGraph();
			// A null recording ID passes this filter. An update that belongs to a different graph
			// is dropped.
			if(g==null || recID!=null && !g.ID.Equals(recID.GetGraphID())) return;
			lock(_ChannelInfoMode)
			{
				if (IsErrorState) return;

				// Only Started and Update count as recording. Any other update type turns the
				// recording display off.
				bool en = (state == BaseEngine.ERecordUpdateType.Started || state == BaseEngine.ERecordUpdateType.Update);
				Sync.UIRunAsync(delegate
				{
					lock (_ChannelInfoMode)
					{
						_RecordFileName = MyFolders.RemoveRecordPathIfNeed(fname);
						SetRecordMode(en, false);
					}
				});
			}
		}
		public void SetRecordSize()
		{
			string s = "";
			BaseEngine.Graph g = Main.GetCurrentGraph();
			if (g == null)
				_RecordStatus = null;
			else
			{
				BaseEngine.RecordProcessID ri = g.IsAnyRecordingInGraph();
				if(ri==null)
					_RecordStatus = null;
				else
				{
					// The stored status also supplies the file name, with the record path removed
					// where MyFolders requires it.
					_RecordStatus = ri.GetStatus();
					_RecordFileName = MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName);
				}
			}

			if (_RecordStatus != null)
			{
				s = ChannelInfo.ChannelInfoFunctions.GetRecordDurationOrSizeStr(_RecordStatus);
			}
			
			_Views.SetRecordedSizeTextAndHideIfEmpty(s);
		}
		
		public void SetRecordMode(bool en, bool force)
		{
			// The shared recording flag is updated even in error state, before the early return,
			// so later redraws see the true value.
			_State.bRecording = en;
			if (IsErrorState) return;
			
			_RecordMode = en;
			bool b = _Views.IsCurrentEpgVisible();
			EStateMode ns = (en) ? (b ? EStateMode.Record_Down : EStateMode.Record_EPG) : 
				(b ? EStateMode.Info_Down : EStateMode.Info_EPG);
			
			if (_StateMode == ns && !force) return;
			
			Sync.UIRunAsync(delegate
	        {
				lock(this)
				{
					// The view update is done only while the owning model is still working, so a
					// callback that arrives after teardown does nothing. The mode is compared
					// again because another queued update may already have applied it.
					if (_ChannelInfoMode._bWorking)
					{
						if(_StateMode!=ns)
						{
							_StateMode = ns;
							_Views.SetRecordInfoVisible(_State.bRecording);
							if(_State.bRecording)
							{
								_Views.SetRecordFileNameTextAndHideIfEmpty(_RecordFileName);
								SetRecordSize();
							}
						}
					}
				}
	        });
		}
	}
}
