/*
 * Wraps one media-player implementation held in _PlayerImp as a single-graph engine. Channel and
 * file requests become Play or MPStop calls, and surface callbacks pass the rendering surface to
 * the same implementation. State that the implementation reports back goes to
 * GraphStatus.g_CurrentStatus only when that status belongs to the current graph or to this
 * engine's ID. When the caller is not on the UI thread, that update is queued to the UI thread.
 * Time-shift polling keeps its last result in _LastResult, so a call that arrives while an update
 * is running gets the cached values instead of waiting on the lock. The constructor here does not
 * set _PlayerImp, and no member checks it for null, so it must be assigned before any of them run.
 */
using System;
using System.Collections.Generic;
using CPC.Customization;
using Tools;
using BaseEngine;
using NoPCL;

namespace CPC.Engines.MP
{
    /// <summary>
    /// Abstract engine that plays one stream through _PlayerImp and reports its state to the shared
    /// GraphStatus status. It owns a single graph, and most player calls are made under
    /// lock(this) so surface callbacks and UI calls never reach _PlayerImp at the same time.
    /// </summary>
    public abstract class MediaPlayerEngineBase : BaseEngineCP.BaseXtvGraph2, BaseEngine.IBaseEngine, BaseEngine.IMySurfaceEvents, BaseUIPlayerImplementation.IMediaPlayerImpOwner
	{
		/// <summary>
		/// Every playback, track, volume and surface call is delegated to this object.
		/// </summary>
		protected BaseUIPlayerImplementation _PlayerImp;

		/// <summary>
		/// Recorded at the start of every Engine_SetChannel call, including the early
		/// OnlyTestForChild return, and returned unchanged by GetUtcStartChannelTime.
		/// </summary>
		private DateTime _UtcStartTime;

		/// <summary>
		/// True only while Engine_SetChannel is inside its lock, so Engine_GetGraphDescriptionList
		/// reports the graph as active before the player has finished initialising.
		/// </summary>
		private bool _bWaitSetChannel = false;

		/// <summary>
		/// Set under the lock while intUpdateTimeShiftStatus runs; any
		/// XtvGraph_UpdateTimeShiftStatus call that sees it true copies from _LastResult instead of
		/// locking.
		/// </summary>
		private bool _bInUpdating = false;
		/// <summary>
		/// Reference held in tss after the last completed update, or null if that update left tss
		/// null.
		/// </summary>
		private BaseEngine.TimeShiftStatus _LastResult;

		public abstract bool Engine_IsEqualizerPossible();
		public bool Engine_IsRequestTotalRecreate() { return false; }

		public MediaPlayerEngineBase(BaseEngine.GraphID id)
			: base(id)
		{
		}

		#region IMediaPlayerImpOwner

		/// <summary>
		/// Called by the player implementation to publish connection state and buffering; reports
		/// are dropped when the shared status belongs to neither the current graph nor this ID.
		/// </summary>
		public void IMediaPlayerImpOwner_SetState(bool sameThread, BaseEngine.ENetworkConnectionStatus state, int buffering)
		{
			// When GlobalCPC.bScreenShortMode is set, NetError_NotSupported is rewritten to
			// Playing, so that error never reaches the status.
			if (GlobalCPC.bScreenShortMode && state == BaseEngine.ENetworkConnectionStatus.NetError_NotSupported)
				state = BaseEngine.ENetworkConnectionStatus.Playing;

			var cs = GraphStatus.g_CurrentStatus;

			// The second if is the whole body of the first, so the thread choice is made only for
			// a matching graph; the queued lambda captures cs, state and buffering as they are at
			// this point.
			if (cs.GraphID.IsCurrent || cs.GraphID.Equals(ID))
			if (sameThread)
				cs.SetState(state, buffering);
			else
				CpcApi2.Owner.Threads_UIRun(new SimpleEventHandler(() =>
				{
					cs.SetState(state, buffering);
				}));
		}

		/// <summary>
		/// Uses the same graph filter as SetState, but always runs on the caller's thread.
		/// </summary>
		public void IMediaPlayerImpOwner_SetErrorFromProvider(string extra)
		{
			var cs = GraphStatus.g_CurrentStatus;

			if (cs.GraphID.IsCurrent || cs.GraphID.Equals(ID))
				cs.SetErrorFromProvider(extra);
		}

		public IMySurfaceEvents IMediaPlayerImpOwner_GetVideoPanelOfPlayer()
		{
			return this;
		}

		/// <summary>
		/// Returns the fixed media-player graph ID rather than this instance's ID.
		/// </summary>
		public BaseEngine.GraphID IMediaPlayerImpOwner_GetGraphID()
		{
			return BaseEngine.GraphID.MediaPlayerGraphID();
		}
		#endregion

		#region Base Player Interface

		/// <summary>
		/// Destroys the player, then clears the shared status; unlike Engine_Stop it neither calls
		/// XtvGraph_BeforeStop nor notifies the multi-channel manager.
		/// </summary>
		public void StopPlayer()
		{
			_PlayerImp.DestroyMediaPlayer("StopPlayer", false);
            ResetGlobalStatus();
		}

		/// <summary>
		/// The ownership check keeps stopping this engine from clearing a status that belongs to
		/// another graph.
		/// </summary>
		private void ResetGlobalStatus()
		{
            var cs = GraphStatus.g_CurrentStatus;

            if (cs.GraphID.IsCurrent || cs.GraphID.Equals(ID))
                cs.ResetStatus(ID);
		}

		/// <summary>
		/// Only the shared status is reset here; no call is made on _PlayerImp.
		/// </summary>
		public void DestroyUIPartOfEngineWithoutAPI(bool isStillWorkingInBackground)
		{
			ResetGlobalStatus();
		}

		#endregion

		#region ISurfaceHolderCallback
		/// <summary>
		/// Passes false as the second SetSurface argument, whereas ISourceEvents_Changed passes
		/// true for wide enough surfaces.
		/// </summary>
		public void ISourceEvents_Init(MySurfaceWrapper s, string dbg)
		{
			Log.WriteLine("MP.SurfaceCreated " + dbg);

			lock (this)
			{
				_PlayerImp.SetSurface(s, false, dbg);
			}
		}

		public bool ISourceEvents_IsRecreateSurfaceEveryTime()
		{
			return true;
		}

		/// <summary>
		/// Returns without locking once the player is terminated. Under the lock, a change that
		/// arrives while the player is not initialised is logged and ignored.
		/// </summary>
		public void ISourceEvents_Changed(MySurfaceWrapper s, int format, int width, int height)
		{
			if (_PlayerImp.bTerminated)
				return;

			lock (this)
			{
				if (!_PlayerImp.intIsInited())
				{
					Log.WriteLine("MP.Error! ISurfaceHolderCallback not disconnected!!!");
					return;
				}

				if (Tools.Log.bEnabledLogs)
					Log.WriteLine(string.Format("MP.SurfaceChanged {0}x{1}", width, height));

				// The flag is true only for widths above 10: 1920 gives true, while a 1-pixel or
				// zero width gives false.
				_PlayerImp.SetSurface(s, (width>10), "SurfaceChanged");
			}
		}

		/// <summary>
		/// The log line is written after the lock is released.
		/// </summary>
		public void ISourceEvents_Destroy()
		{
			lock (this)
			{
				_PlayerImp.OnDestroySurface();
			}
			Log.WriteLine("MP.SurfaceDestroyed");
		}

		/// <summary>
		/// Moves a still-preparing status to Playing with buffering 0 once a frame appears;
		/// statuses that are past preparing, or that belong to another graph, are left alone.
		/// </summary>
		public void ISourceEvents_PossibleFirstFrame()
		{
			var cs = GraphStatus.g_CurrentStatus;

			if (cs.GraphID.IsCurrent || cs.GraphID.Equals(ID))
			{
				if (cs.IsPreparing)
				{
					Log.WriteLine("sur: Play status by Width");
					cs.SetState(BaseEngine.ENetworkConnectionStatus.Playing, 0);
				}
			}
		}

		#endregion

		public bool Engine_Init(BaseEngine.EngineInitParams p, ref string err)
		{
			return true;
		}

		public override BaseEngine.IBaseEngine XtvGraph_GetEngine()
		{
			return this;
		}

		/// <summary>
		/// The order is XtvGraph_BeforeStop, destroying the player, telling the multi-channel
		/// manager false, and resetting the shared status last.
		/// </summary>
		public virtual void Engine_Stop()
		{
			XtvGraph_BeforeStop();

			_PlayerImp.DestroyMediaPlayer("Engine_Stop", false);

			CPC.Engines.MultiChannel.MultiChannelManagerBase.g_MultiChannelManagerBase.OnNotEngineSetChannel(false);
            ResetGlobalStatus();
		}

		public void Engine_OnResume()
		{
		}

		public void Engine_OnSuspend(bool isBackgroudRadio)
		{
		}

		/// <summary>
		/// Tells the multi-channel manager true, then plays the file with an empty user agent;
		/// isTest is not consulted and Play's result is returned.
		/// </summary>
		public bool Engine_PlaybackFile(string fname, bool isTest)
		{
			CPC.Engines.MultiChannel.MultiChannelManagerBase.g_MultiChannelManagerBase.OnNotEngineSetChannel(true);

			return _PlayerImp.Play(new BaseUIPlayerImplementation.PlayParams(fname, ""));
		}

		/// <summary>
		/// Runs the whole switch under the lock, between XtvGraph_BeforeSetChannel and
		/// XtvGraph_AfterSetChannel. A null channel stops playback and tells the manager false;
		/// otherwise the channel URL is played. Returns this engine's own ID rather than the
		/// graphID argument.
		/// </summary>
		public BaseEngine.GraphID Engine_SetChannel(
			BaseEngine.GraphID graphID, 
			BaseTypes.Channel ch, 
			List<BaseEngine.ProviderParams> pp, 
			DateTime utcStartTime, 
			BaseEngine.ESetChildChannelMode mode,
			BaseTypes.EChannelPlaybackModeTag forcePlaybackWay)
		{
			_UtcStartTime = utcStartTime;

			// This return happens before the lock, so only _UtcStartTime has changed.
			if (mode == BaseEngine.ESetChildChannelMode.OnlyTestForChild)
				return BaseEngine.GraphID.Invalid();		//Для плеера невозможно

			lock (this)
			{
				XtvGraph_BeforeSetChannel(ch);

				_bWaitSetChannel = true;

				CPC.Engines.MultiChannel.MultiChannelManagerBase.g_MultiChannelManagerBase.OnNotEngineSetChannel(ch != null);

                if (ch == null)
                {
                    _PlayerImp.MPStop();
                }
                else
                { 
				  // The channel's own user agent wins. The first provider's agent is used only
				  // when the channel's is null or empty, and then pp must not be null.
				  string userAgent = ch.m_IptvUserAgent;
				  if(string.IsNullOrEmpty(userAgent) && pp.Count>0)
					userAgent = pp[0].m_UserAgent;

				 _PlayerImp.Play(new BaseUIPlayerImplementation.PlayParams(ch.m_Url, userAgent));
				}

				XtvGraph_AfterSetChannel();

				_bWaitSetChannel = false;
			}

			// Engine_GetCurrentGraph2 returns this object, so this is ID.
			return Engine_GetCurrentGraph2().ID;
		}

		public TimeSpan Engine_SetTransponder(BaseTypes.TransponderInfo tr, BaseEngine.ProviderParams p, BaseTypes.Channel EpgChannel)
		{
			return TimeSpan.Zero;
		}

		public BaseEngine.Graph Engine_GetCurrentGraph2()
		{
			return this;
		}

		/// <summary>
		/// Returns this only for a matching ID, while Engine_GetGraphOrCurrent returns this for any
		/// ID.
		/// </summary>
		public BaseEngine.Graph Engine_GetGraph(BaseEngine.GraphID grid)
		{
            if (!ID.Equals(grid))
                return null;

			return this;
		}

		public BaseEngine.Graph Engine_GetGraphOrCurrent(BaseEngine.GraphID grid)
		{
			return this;
		}

		//---------------------------------------------------------------------------------------
		public void OnSelectGraph(BaseEngine.GraphID id)
		{

		}

		public void OnCloseGraph(BaseEngine.GraphID id)
		{

		}

		public void AddNewGraphsIfNeedAndSelectCurrent(BaseEngine.GraphDescription[] list, BaseEngine.GraphID current)
		{

		}
		//---------------------------------------------------------------------------------------
		public bool Engine_IsSubtitlesPossible()
		{
			return true;
		}

		public bool Engine_IsAudioSwitchPossible()
		{
			return true;
		}

		public BaseEngine.EngineScannerApi Engine_GetScannerAPI()
		{
			return null;
		}

		public BaseEngine.TeletextApi Engine_GetTeletextAPI()
		{
			return null;
		}

		public List<BaseEngine.DeviceInfo.DeviceInfo> Engine_GetNotNetDevices(bool onlyStarted)
		{
			return null;
		}

		public bool Engine_StartDevices(List<BaseEngine.DeviceInfo.DevDllNameID> list)
		{
			return false;
		}

		public void Engine_ApplySettings()
		{
		}

		public BaseEngine.GraphDescriptionList Engine_GetGraphDescriptionList()
		{
            // The single graph counts as active when the player is initialised or while a channel
            // switch is in progress.
            return GetGraphDescriptionListForOneGraphEngine(_PlayerImp.intIsInited() || _bWaitSetChannel);
		}

        public override CPC.Engines.GraphPlaybackInfo XtvGraph_GetGraphPlaybackInfo(bool force)
        {
            return base.XtvGraph_GetGraphPlaybackInfo(force);
        }

		//---------------------------------------------------------------------
		public override bool Pause()
		{
			lock (this)
				return _PlayerImp.intPause();
		}

		public override DateTime GetUtcStartChannelTime()
		{
			return _UtcStartTime;
		}

		/// <summary>
		/// Normal path: the player fills tss under the lock and the result is remembered. Cached
		/// path: while any update is still running, the ten fields of the previous result are
		/// copied into tss and the method returns at once. If no update has finished yet, tss is
		/// left untouched.
		/// </summary>
		public override void XtvGraph_UpdateTimeShiftStatus(ref BaseEngine.TimeShiftStatus tss)
		{
			//Если тут вызывается кореектор на основном потоке - залипаем на GetBufferStatus
			if (tss != null && _bInUpdating)
			{
				if (_LastResult != null)
				{
					tss.m_UtcBeginTime = _LastResult.m_UtcBeginTime;
					tss.m_UtcEndTime = _LastResult.m_UtcEndTime;
					tss.m_UtcViewTime = _LastResult.m_UtcViewTime;
					tss.m_UtcRecordTime = _LastResult.m_UtcRecordTime;
					tss.m_UtcStartRecordTime = _LastResult.m_UtcStartRecordTime;
					tss.m_BufferUsedPercent = _LastResult.m_BufferUsedPercent;
					tss.m_UtcEngineStartTime = _LastResult.m_UtcEngineStartTime;
					tss.m_UtcProviderStartTime = _LastResult.m_UtcProviderStartTime;
					tss.m_Type = _LastResult.m_Type;
					tss.m_Generation = _LastResult.m_Generation;
				}
				return;
			}

			lock (this)
			{
				_bInUpdating = true;
				// Any exception from the player is caught here, so _bInUpdating is always cleared
				// and tss keeps whatever was set before the throw.
				try
				{
					_PlayerImp.intUpdateTimeShiftStatus(ref tss);
				}
				catch
				{
				}
				_bInUpdating = false;
			}

			// Assigned outside the lock; a null tss is stored too, which later makes the cached
			// path leave tss unchanged.
			_LastResult = tss;
		}

		public override bool NavChangePosition(TimeSpan delta_time, int generation)
		{
			lock (this)
			{
				return _PlayerImp.intNavChangePosition(delta_time, generation);
			}
		}

		public override BaseEngine.MediaProperties GetMediaProperties(bool isShort)
		{
			lock (this)
			{
				return _PlayerImp.intGetMediaInfo();
			}
		}

		public override BaseTypes.Ratio VideoWindow_GetRatio()
		{
			// Read without the lock, unlike the other player queries in this class.
			return _PlayerImp.intAutoRatio;
		}

		public override void XtvGraph_SetVideoPanelInterface(BaseEngine.IVideoPanelOfPlayer ipi)
		{
            lock (this)
            {
                _PlayerImp.intSetVideoPanelInterface(ipi);
            }
		}
		public override BaseEngine.IVideoPanelOfPlayer XtvGraph_GetVideoPanelInterface()
		{
            lock (this)
            {
                return _PlayerImp.VideoPanelOfPlayer;
            }
		}

		public override BaseEngine.IEqualizerImplementation XtvGraph_GetEqualizer(bool force, out bool isPossibleNow)
		{
            lock (this)
            {
                return _PlayerImp.GetOrCreateEqualizer(force, out isPossibleNow);
            }
		}

		public override void Graph_SetVolume(float volumeLog, float volumeLine)
		{
            lock (this)
            {
                _PlayerImp.SetVolume(volumeLog);
            }
		}

        public override List<BaseEngine.StreamItem> Graph_GetAudioStreams(out int current)
        {
            lock (this)
            {
                // The bool chooses the list: true returns audio tracks, false returns subtitles;
                // current is set by the player.
                return _PlayerImp.intGetTracks(null, true, out current);
            }
        }
        public override List<BaseEngine.StreamItem> Graph_GetSubtitles(out int current)
        {
            lock (this)
            {
                return _PlayerImp.intGetTracks(null, false, out current);
            }
        }

        public override bool Graph_SetAudioTrack(BaseEngine.StreamItem item)
        {
            lock (this)
            {
                return _PlayerImp.SetSubtitlesTrack(item);
            }
        }

        public override bool Graph_SetSubtitlesTrack(BaseEngine.StreamItem item)
        {
            lock (this)
            {
                return _PlayerImp.SetSubtitlesTrack(item);
            }
        }

        public override BaseTypes.Channel GetCurrentChannel()
        {
            // Reads the channel from CurrentChannelStore rather than from this engine; null when
            // no parameters are stored.
            var p = CurrentChannelStore.CurrentChannelParams2;
            if (p != null)
                return p.Channel;
            return null;
        }
    }
}
