/*
 * Concrete player manager for one engine graph. It creates a player implementation for each
 * playback mode through CpcApi2.Owner, and it is the factory owner that MediaPlayerPlus asks for
 * its media player. Playback, surface, volume, pause and equalizer calls are forwarded to
 * whichever implementation is current in _m.
 */
using BaseTypes;
using BaseEngine;
using BaseEngineCP;

namespace UIC.Engines
{
    public class UIPlayerForProgEngineManager : ProgEngine.UIPlayerForProgEngine.Manager, ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus.IMediaPlayerPlusOwner, IUIPlayerForProgEngineManager
    {
        public CPC.Engines.ProgEngine.MeldaTraGraph  _Engine;

        /// <summary>
        /// The base constructor has already made _m an InEngine player for this graph.
        /// </summary>
        internal UIPlayerForProgEngineManager(CPC.Engines.ProgEngine.MeldaTraGraph en, CPC.Engines.ProgEngine.IEnginePlatformApi api) : base(en, api)
        {
            _Engine = en;
        }

        public bool IsPipSupported()
        {
            return _m.IsPipSupported();
        }

        public override void CreatePlayer(ProgEngine.UIPlayerForProgEngine.EUIPlayerType uitype)
        {
            // Called from the base class after the previous implementation is destroyed; this
            // manager is passed along so the created implementation can use it as its owner.
            _m = CPC.CpcApi2.Owner.IMediaPlayerPlusOwner_CreatePlusPlayer(this, uitype);
        }

        public CPC.Engines.MP.BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayer(ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus.MediaPlayerOwnerForEngine owner)
        {
            return CPC.CpcApi2.Owner.IMediaPlayerPlusOwner_CreatePlayerImplementation(owner);
        }

        public override void BeforeSetChannel(EChannelPlaybackModeTag mode, int setChannelID, Channel ch)
        {
            base.BeforeSetChannel(mode, setChannelID, ch);
        }

        public void PlayUrl(int setChannelID, string url, bool froceStop)
        {
            // Goes to the current implementation, so after a mode change calls reach the new
            // player.
            _m.PlayUrl(setChannelID, url, froceStop);
        }

        public void SetSurface(MySurfaceWrapper s, string debugStr)
        {
            _m.SetSurface(s, debugStr);
        }

        public override void OnStopChannel()
        {
            base.OnStopChannel();
        }

        public bool Engine_Pause(GraphID id)
        {
            return _m.Engine_Pause(id);
        }

        public void Engine_StopBeforUseTimeShift()
        {
            _m.Engine_StopBeforUseTimeShift();
        }

        public override void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
            base.SetVideoPanelInterface(ipi);
        }

        public override void ChangePlaybackMode(int setChID, EChannelPlaybackModeTag mode)
        {
            base.ChangePlaybackMode(setChID, mode);
        }

        public void SetVolume(float volumeLog, float volumeLine)
        {
            // Both values are passed on; InEngine uses the linear one and MediaPlayerPlus the
            // logarithmic one.
            _m.Engine_SetVolume(volumeLog, volumeLine);
        }

        public IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, IEqualizerImplementation engineApi)
        {
            return _m.Engine_GetEqualizer(force, out isPossibleNow, engineApi);
        }
    }
}
