using System;
using System.Collections.Generic;
using PritaRio.MultiChannel;
using BaseEngine;
using CPC.Customization;
using static CPC.CpcApi;

namespace CPC.Engines.MP
{
#if NONETFW
  public abstract class BaseUIPlayerImplementation
  {
    public interface IMediaPlayerImpOwner
    {
      void IMediaPlayerImpOwner_SetState(bool sameThread, ENetworkConnectionStatus state, int buffering);
      void IMediaPlayerImpOwner_SetErrorFromProvider(String extra);
	    BaseEngineCP.IMySurfaceEvents IMediaPlayerImpOwner_GetVideoPanelOfPlayer();
      GraphID IMediaPlayerImpOwner_GetGraphID();
    }

    private IMediaPlayerImpOwner _MediaPlayerImpOwner;
    protected IMediaPlayerImpOwner MediaPlayerImpOwner { get { return _MediaPlayerImpOwner; } }
    protected BaseEngineCP.IVideoPanelOfPlayer _VideoPanelOfPlayer;
    protected bool _bTerminated;
    protected DateTime _LastSetChannelTime = DateTime.MinValue;
    protected BaseTypes.Ratio _AutoRatio = null;

    public BaseUIPlayerImplementation(IMediaPlayerImpOwner own)
    {
      _MediaPlayerImpOwner = own;
    }

    public bool bTerminated { get { return _bTerminated; } }

    public abstract void DestroyMediaPlayer(String debugSource, bool forRecreate);

    public class PlayParams
    {
      String _Url;

      public String UserAgent;
      public PlayParams(String url, String us = null)
      {
        _Url = url;
        UserAgent = us;
      }

      public String GetFixedUrl()
      {
        if (_Url == null)
          return null;
        if (_Url.Length > 10 && _Url.Substring(0, 10) == "http/ts://")
          _Url = "http://" + _Url.Substring(10);

        int a = _Url.IndexOf('|');
        if (a >= 0)
          return _Url.Remove(a);

        return _Url;
      }
    }

    public abstract bool Play(PlayParams p);
    public abstract void DoMute(bool mute);
    public abstract void DoPause();
    public abstract void DoPlay();
    public abstract bool intIsInited();

    public abstract void SetSurface(BaseEngineCP.MySurfaceWrapper s, bool possibleForStartPlayStatus, String debugStr);
    public abstract void MPStop();
    public abstract void OnDestroySurface();
    public abstract BaseEngine.MediaProperties intGetMediaInfo();
    public abstract bool intPause();
    public abstract void intUpdateTimeShiftStatus(ref TimeShiftStatus tss);
    public abstract bool intNavChangePosition(TimeSpan delta_time, int generation);
    public BaseTypes.Ratio intAutoRatio { get { return _AutoRatio; } }

    public virtual void intSetVideoPanelInterface(BaseEngineCP.IVideoPanelOfPlayer ipi)
    {
      _VideoPanelOfPlayer = ipi;
    }

    public virtual List<BaseEngineCP.StreamItem> intGetTracks(BaseTypes.Channel ch, bool needAudio, out int current)
    {
      current = -1;
      return null;
    }

    public virtual bool SetSubtitlesTrack(BaseEngineCP.StreamItem item)
    {
      return false;
    }

    public virtual void SetVolume(float volume)
    {
    }

    public virtual BaseEngineCP.IEqualizerImplementation GetOrCreateEqualizer(bool force, out bool isPossibleNow)
    {
      isPossibleNow = false;
      return null;
    }

    public BaseEngineCP.IVideoPanelOfPlayer VideoPanelOfPlayer {get{return _VideoPanelOfPlayer;} }

    public void OnRatio(int width, int height, float playerRatio, bool notDoubleSetlayout)
    {
      _AutoRatio = CPC.Customization.Manager.Current.GetForceRatio();

      if (_AutoRatio.IsAutoOrUnknow)
      {
        if (playerRatio > 0.01f)
          _AutoRatio = UIC.BaseTypes.Ratio.FromFloat(playerRatio);
        else if (height > 0)
          _AutoRatio = PritaRio.RatioFunctions.RatioFromSize(width, height);
      }

      try
      {
        if (width > 0)
          CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.DoVideoSize(_MediaPlayerImpOwner.IMediaPlayerImpOwner_GetGraphID(), width, height, _AutoRatio, notDoubleSetlayout);
      }
      catch
      {
      }
    }
  }

  public abstract class MediaPlayerEngineBase : BaseEngineCP.BaseXtvGraph2, BaseEngineCP.IBaseEngine, BaseEngineCP.IMySurfaceEvents, BaseUIPlayerImplementation.IMediaPlayerImpOwner
  {
    protected BaseUIPlayerImplementation _PlayerImp;
    private DateTime _UtcStartTime;
    private bool _bWaitSetChannel;
    private bool _bInUpdating;
    private TimeShiftStatus _LastResult;

    public MediaPlayerEngineBase(GraphID id) : base(id) { }

    public void IMediaPlayerImpOwner_SetState(bool sameThread, ENetworkConnectionStatus state, int buffering)
    {
      if (GlobalCPC.bScreenShortMode && (state == UIC.BaseEngine.ENetworkConnectionStatus.Error))
        state = UIC.BaseEngine.ENetworkConnectionStatus.Play;

      var gs = CPC.Engines.GraphStatusCPC.g_CurrentStatus;
      if (gs.GraphID.IsCurrent || gs.GraphID.Equals(ID))
      {
        if (sameThread)
          gs.SetState(state, buffering);
        else
          CPC.CpcApi.Owner.Threads_UIRun(delegate() { gs.SetState(state, buffering); });
      }
    }

    public void IMediaPlayerImpOwner_SetErrorFromProvider(String extra)
    {
      var gs = CPC.Engines.GraphStatusCPC.g_CurrentStatus;
      if (gs.GraphID.IsCurrent || gs.GraphID.Equals(ID))
        gs.SetErrorFromProvider(extra);
    }

    public BaseEngineCP.IMySurfaceEvents IMediaPlayerImpOwner_GetVideoPanelOfPlayer()
    {
      return this;
    }

    public GraphID IMediaPlayerImpOwner_GetGraphID()
    {
      return UIC.BaseEngine.GraphID.MediaPlayerGraphID();
    }

    public void StopPlayer()
    {
      _PlayerImp.DestroyMediaPlayer("StopPlayer", false);
      ResetGlobalStatus();
    }

    private void ResetGlobalStatus()
    {
      var gs = CPC.Engines.GraphStatusCPC.g_CurrentStatus;
      if (gs.GraphID.IsCurrent || gs.GraphID.Equals(ID))
        gs.ResetStatus(ID);
    }

    public void DestroyUIPartOfEngineWithoutAPI(bool isStillWorkingInBackground)
    {
      ResetGlobalStatus();
    }

    public void ISourceEvents_Init(BaseEngineCP.MySurfaceWrapper s, String dbg)
    {
      Log.WriteLine("MP.SurfaceCreated " + dbg);
      
      lock (this)
        _PlayerImp.SetSurface(s, false, dbg);
    }

    public bool ISourceEvents_IsRecreateSurfaceEveryTime()
    {
      return true;
    }

    public void ISourceEvents_Changed(BaseEngineCP.MySurfaceWrapper s, int format, int width, int height)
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
          Log.WriteLine(String.Format("MP.SurfaceChanged {0}x{1}", width, height));

        _PlayerImp.SetSurface(s, width > 10, "SurfaceChanged");
      }
    }

    public void ISourceEvents_Destroy()
    {
      lock (this)
        _PlayerImp.OnDestroySurface();

      Log.WriteLine("MP.SurfaceDestroyed");
    }

    public void ISourceEvents_PossibleFirstFrame()
    {
      var gs = GraphStatusCPC.g_CurrentStatus;
      if (gs.GraphID.IsCurrent || gs.GraphID.Equals(ID))
      {
        if (gs.IsPreparing)
        {
          Log.WriteLine("sur: Play status by Width");
          gs.SetState(UIC.BaseEngine.ENetworkConnectionStatus.Play, 0);
        }
      }
    }

    public bool Engine_Init(BaseEngineCP.EngineInitParams p, ref String err)
    {
      return true;
    }

    public override BaseEngineCP.IBaseEngine XtvGraph_GetEngine()
    {
      return this;
    }

    public virtual void Engine_Stop()
    {
      XtvGraph_BeforeStop();
      _PlayerImp.DestroyMediaPlayer("Engine_Stop", false);
      ((GraphListManager)MultiChannelManagerBase.g_MultiChannelManagerBase).OnNotEngineSetChannel(false);
      ResetGlobalStatus();
    }

    public void Engine_OnResume()
    {
    }

    public void Engine_OnSuspend(bool isBackgroudRadio)
    {
    }

    public bool Engine_PlaybackFile(String fname, bool isTest)
    {
      ((GraphListManager)MultiChannelManagerBase.g_MultiChannelManagerBase).OnNotEngineSetChannel(true);

      return _PlayerImp.Play(new BaseUIPlayerImplementation.PlayParams(fname, ""));
    }

    public GraphID Engine_SetChannel(GraphID graphID, BaseTypes.Channel ch, List<ProviderParams> pp, DateTime utcStartTime, ESetChildChannelMode mode, BaseTypes.EChannelPlaybackModeTag forcePlaybackWay)
    {
      _UtcStartTime = utcStartTime;

      if (mode == ESetChildChannelMode.OnlySaveLastChannel)
        return GraphID.Invalid();

      lock (this)
      {
        XtvGraph_BeforeSetChannel(ch);

        _bWaitSetChannel = true;
        ((GraphListManager)MultiChannelManagerBase.g_MultiChannelManagerBase).OnNotEngineSetChannel(ch != null);
        if (ch == null)
          _PlayerImp.MPStop();
        else
        {
          String agent = ch.m_IptvUserAgent;
          if (String.IsNullOrEmpty(agent) && pp.Count > 0)
            agent = pp[0].m_UserAgent;
          _PlayerImp.Play(new BaseUIPlayerImplementation.PlayParams(ch.m_Url, agent));
        }

        XtvGraph_AfterSetChannel();
        _bWaitSetChannel = false;
      }

      return Engine_GetCurrentGraph2().ID;
    }
   
    public TimeSpan Engine_SetTransponder(BaseTypes.TransponderInfo tr, ProviderParams p, BaseTypes.Channel EpgChannel)
    {
      return TimeSpan.Zero;
    }

    public BaseEngineCP.BaseXtvGraph2 Engine_GetCurrentGraph2()
    {
      return this;
    }

    public BaseEngineCP.BaseXtvGraph2 Engine_GetGraph(GraphID grid)
    {
      if (ID.Equals(grid))
        return this;

      return null;
    }

    public BaseEngineCP.BaseXtvGraph2 Engine_GetGraphOrCurrent(GraphID grid)
    {
      return this;
    }

    public void OnSelectGraph(GraphID id)
    {
    }

    public void OnCloseGraph(GraphID id)
    {
    }

    public void AddNewGraphsIfNeedAndSelectCurrent(GraphDescription[] list, GraphID current)
    {
    }

    public bool Engine_IsSubtitlesPossible()
    {
      return true;
    }

    public bool Engine_IsAudioSwitchPossible()
    {
      return true;
    }

    public abstract bool Engine_IsEqualizerPossible();

    public BaseEngineCP.EngineScannerApi Engine_GetScannerAPI()
    {
      return null;
    }

    public TeletextApi Engine_GetTeletextAPI()
    {
      return null;
    }

    public List<DeviceInfo.DeviceInfo> Engine_GetNotNetDevices(bool onlyStarted)
    {
      return null;
    }

    public bool Engine_StartDevices(List<DeviceInfo.DevDllNameID> list)
    {
      return false;
    }

    public void Engine_ApplySettings()
    {
    }

    public GraphDescriptionList Engine_GetGraphDescriptionList()
    {
      return GetGraphDescriptionListForOneGraphEngine(_PlayerImp.intIsInited() || _bWaitSetChannel);
    }

    public override BaseEngineCP.GraphPlaybackInfo XtvGraph_GetGraphPlaybackInfo(bool force)
    {
      return base.XtvGraph_GetGraphPlaybackInfo(force);
    }

    public override bool Pause()
    {
      lock (this)
        return _PlayerImp.intPause();
    }

    public override DateTime GetUtcStartChannelTime()
    {
      return _UtcStartTime;
    }

    public override void XtvGraph_UpdateTimeShiftStatus(ref TimeShiftStatus tss)
    {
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
        try
        {
          _PlayerImp.intUpdateTimeShiftStatus(ref tss);
        }
        catch
        {
        }
        _bInUpdating = false;
      }

      _LastResult = tss;
    }

    public override bool NavChangePosition(TimeSpan delta_time, int generation)
    {
      lock (this)
      {
        return _PlayerImp.intNavChangePosition(delta_time, generation);
      }
    }

    public override MediaProperties GetMediaProperties(bool isShort)
    {
      lock(this)
        return _PlayerImp.intGetMediaInfo();
    }

    public override BaseTypes.Ratio VideoWindow_GetRatio()
    {
      return _PlayerImp.intAutoRatio;
    }

    public override void XtvGraph_SetVideoPanelInterface(BaseEngineCP.IVideoPanelOfPlayer ipi)
    {
      lock (this)
        _PlayerImp.intSetVideoPanelInterface(ipi);
    }

    public override BaseEngineCP.IVideoPanelOfPlayer XtvGraph_GetVideoPanelInterface()
    {
      lock (this)
        return _PlayerImp.VideoPanelOfPlayer;
    }

    public override BaseEngineCP.IEqualizerImplementation XtvGraph_GetEqualizer(bool force, out bool isPossibleNow)
    {
      lock (this)
        return _PlayerImp.GetOrCreateEqualizer(force, out isPossibleNow);
    }

    public override void Graph_SetVolume(float volumeLog, float volumeLine)
    {
      lock (this)
        _PlayerImp.SetVolume(volumeLog);
    }

    public override List<BaseEngineCP.StreamItem> Graph_GetAudioStreams(out int current)
    {
      lock (this)
        return _PlayerImp.intGetTracks(null, true, out current);
    }

    public override List<BaseEngineCP.StreamItem> Graph_GetSubtitles(out int current)
    {
      lock (this)
        return _PlayerImp.intGetTracks(null, false, out current);
    }

    public override bool Graph_SetAudioTrack(BaseEngineCP.StreamItem item)
    {
      lock (this)
        return _PlayerImp.SetSubtitlesTrack(item);
    }

    public override bool Graph_SetSubtitlesTrack(BaseEngineCP.StreamItem item)
    {
      lock (this)
        return _PlayerImp.SetSubtitlesTrack(item);
    }

    public override BaseTypes.Channel GetCurrentChannel()
    {
      var p = CurrentChannelStore.CurrentChannelParams2;
      if (p != null)
        return p.Channel;
      return null;
    }
  }
#endif
}
