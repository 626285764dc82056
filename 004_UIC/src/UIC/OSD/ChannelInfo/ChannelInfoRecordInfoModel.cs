/*
 * Keeps the recording section of the channel info view in step with recording in the current
 * graph. The constructor subscribes OnRecord to the static UpdateRecordState event and shows the
 * initial state, so OnDestroy must be called to unsubscribe. Record events for other graphs are
 * ignored. View changes are posted to the UI thread, where SetRecordMode switches visibility and
 * SetRecordSize reads the graph's recording status. The shared ChannelInfoModelState.bRecording
 * flag remembers whether recording is shown.
 */
using System;
using CPC.Engines;
using EPG.Data;
using BaseTypes;
using UIC.ChannelList;
using UIC.MultiChannel;
using UIC.OSD.ChannelInfo;
using CPC.PlatformDepended;
using Tools;
using UIC.OSD.GuideInfo;

namespace UIC.OSD.ChannelInfo
{
	class ChannelInfoRecordInfoModel
	{
		IUICChannelInfoView _Views;
		ChannelInfoModelState _State;
    UICChannelInfoModel _ChannelInfoMode;

        /// <summary>
        /// A missing graph status counts as no error.
        /// </summary>
        bool IsErrorState { get {
                var s = CPC.Engines.GraphStatus.g_CurrentStatus;
                return ((s != null) && s.IsError);
            } }

		/// <summary>
		/// Combines recording versus info with whether the current EPG line is visible: Down when
		/// it is visible, EPG when it is not.
		/// </summary>
		enum EStateMode { None, Record_EPG, Info_EPG, Record_Down, Info_Down };
		EStateMode _StateMode;
		public bool IsRecordingState { get { return _RecordStatus != null; } }
		bool _RecordMode;
		string _RecordFileName = "no file name!";
		BaseEngine.RecordStatus _RecordStatus;

		public ChannelInfoRecordInfoModel(IUICChannelInfoView views, ChannelInfoModelState s, UICChannelInfoModel model)
		{
			_Views = views;
			_State = s;
			_ChannelInfoMode = model;
      CPC.Engines.StaticEngineEvents.UpdateRecordState += OnRecord;

			InitRecordInfo();
		}

		public void OnDestroy()
		{
			// дерегистрируем прослушку записи
			CPC.Engines.StaticEngineEvents.UpdateRecordState -= OnRecord;
			_RecordStatus = null;
		}

	
		// показать состояние записи
		void InitRecordInfo()
		{

			// When the shared state already marks recording, only the name and size are refreshed,
			// without changing the mode.
			if (_State.bRecording)
			{
				_Views.SetRecordFileNameTextAndHideIfEmpty(_RecordFileName);
				SetRecordSize();
				return;
			}

      var graph = CPC.Engines.Main.GetCurrentGraph();
      var p = (graph == null) ? null : graph.IsAnyRecordingInGraph();

			// force skips the unchanged-mode check before posting to the UI thread.
			SetRecordMode(p != null, true);
			if (p != null)
			{
				SetRecordSize();
				_Views.SetRecordFileNameTextAndHideIfEmpty(_RecordFileName);
			}
		}

    // события записи
		void OnRecord(BaseEngine.RecordProcessID recID, BaseEngine.ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishComand)
		{
      var graph = CPC.Engines.Main.GetCurrentGraph();
      // Events with a null process ID are accepted for any graph.
      if ((graph == null) || ((recID != null) && !graph.ID.Equals(recID.GetGraphID())))
        return;

			bool isRec;


			lock (_ChannelInfoMode)
			{
				if (IsErrorState)
				{
					return;
				}

				// Begin and Progress mean recording is on; every other update type turns it off.
				isRec = ((state == BaseEngine.ERecordUpdateType.Begin) || (state == BaseEngine.ERecordUpdateType.Progress));

				Sync.UIRunAsync(() =>
				{
					lock (_ChannelInfoMode)
					{
						_RecordFileName = Tools.MyFolders.RemoveRecordPathIfNeed(fname);
						SetRecordMode(isRec, false);
					}
				});
			}
		}

    // устанавливает видимость
	public void SetRecordSize()
		{
			string recSize = "";
      var graph = CPC.Engines.Main.GetCurrentGraph();
      if (graph == null)
			{
				_RecordStatus = null;
			}
      else
      {
        var p = graph.IsAnyRecordingInGraph();
        if (p == null)
          _RecordStatus = null;
        else
        {
          _RecordStatus = p.GetStatus();
          _RecordFileName = Tools.MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName);
        }
      }

      if (_RecordStatus != null)
				recSize = ChannelInfoFunctions.GetRecordDurationOrSizeStr(_RecordStatus);
			
			_Views.SetRecordedSizeTextAndHideIfEmpty(recSize);
		}

    // устанавливает видимость
	public void SetRecordMode(bool en, bool force)
		{
			// The shared flag is updated even in error state, but the view is left alone.
			_State.bRecording = en;
			if (IsErrorState)
			{
				return;
			}
			_RecordMode = en;
			bool b = _Views.IsCurrentEpgVisible();
			EStateMode st = en ?
				(b ? EStateMode.Record_Down : EStateMode.Record_EPG)
				: (b ? EStateMode.Info_Down : EStateMode.Info_EPG);


			if ((st == _StateMode) && (!force))
				return;


			Sync.UIRunAsync(() =>
			{

        lock (this)
        {
          // Checked again on the UI thread, because the model may have stopped or another post may
          // already have applied this mode.
          if ((!_ChannelInfoMode._bWorking) || (_StateMode == st))
            return;


          _StateMode = st;
          _Views.SetRecordInfoVisible(_State.bRecording);

          if (_State.bRecording)
          {
            _Views.SetRecordFileNameTextAndHideIfEmpty(_RecordFileName);
            SetRecordSize();
          }

        }
      });
		}
	}
}
