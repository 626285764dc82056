using System;
using BaseEngineCP;
using BaseEngine;
using BaseTypes;

using CPC.Engines;

namespace UIC.Engines.ProgEngine.UIPlayerForProgEngine
{
    public enum EUIPlayerType
    {
        InEngine = 0,
        MediaPlayerPlusTS,   // media player with surface!
        MediaPlayerPlusHLS,
        Chromecast,
        ExternalPlayer
    }


    public abstract class Manager : IEnginePlusImpOwner
    {
        CPC.Engines.ProgEngine.MeldaTraGraph _MeldaTraEngine;
        public CPC.Engines.ProgEngine.IEnginePlatformApi _EnginePlatformApi;
        IVideoPanelOfPlayer _LastIVideoPanelOfPlayer;        

        public abstract void CreatePlayer(EUIPlayerType uitype);

        public IEnginePlusImpBase _m { get; set; }

        public Manager(CPC.Engines.ProgEngine.MeldaTraGraph en, CPC.Engines.ProgEngine.IEnginePlatformApi api)
        {
            _MeldaTraEngine = en;
            _EnginePlatformApi = api;
            _m = new InEngine(en, api);
        }

        public virtual void OnStopChannel()
        {
            _m.BeforeSetChannel(10, null);
            _m.PlayUrl(-1, null, true);
        }

        private static EUIPlayerType GetPlayerType(EChannelPlaybackModeTag mode)
        {
            switch (mode)
            {
                case EChannelPlaybackModeTag.InetTS:
                    return EUIPlayerType.MediaPlayerPlusTS;
#if !CPC_WITHOUT_HLS
                case EChannelPlaybackModeTag.InetHLS:
                    return EUIPlayerType.MediaPlayerPlusHLS;
#endif
                case EChannelPlaybackModeTag.Chromecast:
                    return EUIPlayerType.Chromecast;
                case EChannelPlaybackModeTag.ExternalPlayerTS:
                    return EUIPlayerType.ExternalPlayer;
            }
            return EUIPlayerType.InEngine;
        }

        private bool SetPlayerType(EUIPlayerType uitype)
        {
            bool changed = _m == null || _m.GetUIPlayerType() != uitype;
            if (changed)
            {
                if(_m != null) _m.Destroy();
                CreatePlayer(uitype);
            }
            return changed;
        }

        public virtual void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
            _LastIVideoPanelOfPlayer = ipi;
            if (_m != null) _m.SetVideoPanelInterface(ipi);
        }

        public virtual void BeforeSetChannel(EChannelPlaybackModeTag mode, int setChannelID, Channel ch)
        {
            EUIPlayerType utype = GetPlayerType(mode);
            SetPlayerType(utype);
            _m.BeforeSetChannel(setChannelID, ch);
        }

        public virtual void ChangePlaybackMode(int setChID, EChannelPlaybackModeTag mode)
        {
            EUIPlayerType utype = GetPlayerType(mode);
            if (SetPlayerType(utype))
            {
                Log.g_EngineLog.WriteLine("ChangePlaybackMode to " + mode.ToString());
                if (_m != null)
                {
                    if (_LastIVideoPanelOfPlayer != null)
                        _m.SetVideoPanelInterface(_LastIVideoPanelOfPlayer);

                    _m.BeforeSetChannel(setChID, CurrentChannelStore.Engine_GetCurrentChannel());
                }
            }
        }

        public void EnginePlusImpOwner_SetState(bool sameThread, ENetworkConnectionStatus state, int buffering)
        {
            if (state == ENetworkConnectionStatus.Playing || state == ENetworkConnectionStatus.Buffering)
            {
                GraphStatus status = GraphStatus.g_CurrentStatus;
                if (status.IsPlaybackOrBuffering)
                {
                    _m.SetBufferingStateIfNeed(state == ENetworkConnectionStatus.Buffering);
                    if (status.GraphID.IsCurrent || status.GraphID.Equals(_MeldaTraEngine.ID))
                    {
                        if (sameThread)
                            status.SetState(state, buffering);
                        else
                            CPC.CpcApi.Owner.Threads_UIRun(()=> {
                                  status.SetState(state, buffering);
                            });
                    }
                }
            }
        }
    }
}
