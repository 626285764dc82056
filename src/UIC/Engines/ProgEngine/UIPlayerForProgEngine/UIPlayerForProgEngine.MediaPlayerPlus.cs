
/*
 * Plays channel URLs through a separately created media player instead of the engine's renderer.
 * The owner creates the player lazily on the UI thread at the first non-null PlayUrl. _cs guards
 * _Player and _LastSurface, because PlayUrl's work runs on the UI thread while surface, volume and
 * equalizer calls take the lock on the caller's thread. The last surface and video panel are
 * remembered so a newly created player receives them. The nested owner class passes playing and
 * buffering state to the engine's OsWrapper. StopIfNeed detaches the player and either stops and
 * keeps it or destroys it.
 */
using BaseEngine;
using BaseTypes;
using BaseEngineCP;

using CPC.Helpers;
using CPC.Engines.MP;
using CPC.Engines;

namespace UIC.Engines.ProgEngine.UIPlayerForProgEngine
{
    public class MediaPlayerPlus : IEnginePlusImpBase
    {
        /// <summary>
        /// Supplies the concrete player; MediaPlayerPlus calls it once per player, from the UI
        /// thread.
        /// </summary>
        public interface IMediaPlayerPlusOwner
        {
            BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayer(MediaPlayerOwnerForEngine owner);
        }

        public class MediaPlayerOwnerForEngine : BaseUIPlayerImplementation.IMediaPlayerImpOwner
        {
            /// <summary>
            /// False from just before each Play until the next Playing report.
            /// </summary>
            internal bool _bPlayState;
            /// <summary>
            /// Static, so every owner instance shares it; -1 means no buffering is pending,
            /// otherwise it holds the last buffering value sent.
            /// </summary>
            static int _BufferingOrMinus = -1;
            IMySurfaceEvents _IMySurfaceEvents;
            public MediaPlayerOwnerForEngine(IMySurfaceEvents sev) 
            {
                _IMySurfaceEvents = sev;
            }

            public void IMediaPlayerImpOwner_SetState(bool sameThread, ENetworkConnectionStatus state, int buffering)
            {
                // States are forwarded only on change. Playing sends -1 the first time after a
                // Play or after any buffering. Buffering sends its value only if it differs from
                // the last one, so 10, 10, 20 sends 10 and 20. Other states are ignored.
                if (state != ENetworkConnectionStatus.Buffering)
                {
                    if (state == ENetworkConnectionStatus.Playing && (_bPlayState == false || _BufferingOrMinus >= 0))
                    {
                        _bPlayState = true;
                        _BufferingOrMinus = -1;
                        CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_MediaPlayerPlusPlayState(-1);
                    }
                }
                else
                {
                    if (_BufferingOrMinus != buffering)
                    {
                        _BufferingOrMinus = buffering;
                        CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_MediaPlayerPlusPlayState(buffering);
                    }
                }
            }

            public IMySurfaceEvents IMediaPlayerImpOwner_GetVideoPanelOfPlayer()
            {
                return _IMySurfaceEvents;
            }
            
            public void IMediaPlayerImpOwner_SetErrorFromProvider(string extra)
            {
                
            }

            public GraphID IMediaPlayerImpOwner_GetGraphID()
            {
                // Always the media player graph, whatever graph this player serves.
                return GraphID.MediaPlayerGraphID();
            }

        }

        IMediaPlayerPlusOwner _Owner;
        IMySurfaceEvents _IMySurfaceEvents;
        MySurfaceWrapper _LastSurface;
        MediaPlayerOwnerForEngine _MediaPlayerOwnerForEngine;

        BaseUIPlayerImplementation _Player;
        IVideoPanelOfPlayer _LastVideoPanelOfPlayer;
        /// <summary>
        /// A boxed int used only as the lock object.
        /// </summary>
        object _cs = 1;

        public MediaPlayerPlus(IMediaPlayerPlusOwner own, IMySurfaceEvents sev)
        {
            _Owner = own;
            _IMySurfaceEvents = sev;
            // Marks that media player mode was used, so InEngine restores the engine surface on a
            // later stop.
            InEngine.bNeedStopChannelAfterMPPMode = true;
        }

        public bool IsPipSupported()
        {
            return false;
        }

        public void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
            _LastVideoPanelOfPlayer = ipi;
            if (_Player != null)
                _Player.intSetVideoPanelInterface(ipi);
        }

        public EUIPlayerType GetUIPlayerType()
        {
            return EUIPlayerType.MediaPlayerPlusTS;
        }

        public void BeforeSetChannel(int lastSetChannelID, Channel ch)
        {
        }

        public void PlayUrl(int setChannelID, string url, bool froceStop)
        {
            CPC.Engines.Log.WriteLine("");
            CPC.Engines.Log.WriteLine("------ MediaPlayer + PlayUrl " + (url == null ? "null" : url + (froceStop ? " -force" : "no force")));
            // These four strings are control commands for an existing player, not URLs, and they
            // skip the stale-call check.
            bool isCommand = url != null && (url == "mute" || url == "unmute" || url == "pause" || url == "play");
            // A call whose positive setChannelID differs from the current set-channel operation ID
            // is stale and dropped; IDs of zero or below, such as the -1 from a stop, always pass.
            if (CPC.Engines.ProgEngine.MeldaTraEngine2.g_IDOfSetChannelOperation != setChannelID && setChannelID > 0 && !isCommand)
            {
                CPC.Engines.Log.WriteLine(string.Format("!!!!!!!!!! Skip play {0} (must be {1}) !!!!!!!!!!!!!!!!!!!! {2}", setChannelID, CPC.Engines.ProgEngine.MeldaTraEngine2.g_IDOfSetChannelOperation,
                    url == null ? "null" : url));
                CPC.Engines.Log.WriteLine("");
                return;
            }

            if (url == null)
            {
                // Stopping runs on the caller's thread, while playing is posted to the UI thread.
                StopIfNeed(froceStop);
            }
            else
                CPC.CpcApi.Owner.Threads_UIRun(()=> {
                    lock(_cs)
                    {
                        // The player is created on first use, then given the remembered video
                        // panel, and Audio.UpdateVolume is called once it exists.
                        if (_Player == null)
                        {
                            _MediaPlayerOwnerForEngine = new MediaPlayerOwnerForEngine(_IMySurfaceEvents);
                            _Player = _Owner.IMediaPlayerPlusOwner_CreatePlayer(_MediaPlayerOwnerForEngine);
                            if (_LastVideoPanelOfPlayer != null)
                                _Player.intSetVideoPanelInterface(_LastVideoPanelOfPlayer);

                            CPC.Engines.Audio._m.UpdateVolume(); // to mediaplayer volume
                        }

                        if (url == "mute")
                        {
                            _Player.DoMute(true);
                        }
                        else if (url == "unmute")
                        {
                            _Player.DoMute(false);
                        }
                        else if (url == "pause")
                        {
                            _Player.DoPause();
                        }
                        else if (url == "play")
                        {
                            _Player.DoPlay();
                        }
                        else
                        {
                            if (_Player != null)
                            {
                                // Cleared so the owner forwards the next Playing report after this
                                // Play.
                                if (_MediaPlayerOwnerForEngine != null) _MediaPlayerOwnerForEngine._bPlayState = false;// only after play true
                                _Player.Play(new BaseUIPlayerImplementation.PlayParams(url, null));
                                // The remembered surface, possibly null, is applied after Play
                                // starts.
                                _Player.SetSurface(_LastSurface, false, "URL stop");
                            }
                        }
                    }
                });
        }

        public void Engine_StopBeforUseTimeShift()
        {
            StopIfNeed(true);
        }

        public bool Engine_Pause(GraphID id)
        {            
            // Pause goes to the platform OsWrapper, not to the player object.
            return CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Graph_Pause(id);
        }

        public void SetSurface(MySurfaceWrapper surface, string debugStr)
        {
            lock (_cs)
            {
                _LastSurface = surface;
                if (_Player != null)
                {
                    // A null surface tells the player its surface is gone; in both cases the
                    // surface is kept for a player created later.
                    if (surface == null)
                        _Player.OnDestroySurface();
                    else
                        _Player.SetSurface(surface, false, debugStr);
                }
            }
        }

        public void SetBufferingStateIfNeed(bool buffering)
        {

        }

        public void Engine_SetVolume(float volumeLog, float volumeLine)
        {
            lock (_cs)
            {
                // Only the logarithmic volume is used, and nothing happens before a player exists.
                if(_Player != null)
                    _Player.SetVolume(volumeLog);
            }
        }

        public IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, IEqualizerImplementation engineApi)
        {
            lock (_cs)
            {
                // The out value must be set first, because the null-player path returns without
                // calling the player.
                isPossibleNow = false;
                return _Player == null ? null : _Player.GetOrCreateEqualizer(force, out isPossibleNow);
            }
        }

        public void Destroy()
        {
            // Destroying always forces a full teardown and never keeps the last picture.
            StopIfNeed(true);
        }

        /// <summary>
        /// _Player is cleared under the lock. A kept player is stopped on the UI thread before this
        /// returns, so a later Play is not stopped; an old player is destroyed later, asynchronously.
        /// </summary>
        private void StopIfNeed(bool force)
        {
            BaseUIPlayerImplementation old;
            lock (_cs)
            {
                old = _Player;
                _Player = null;
            }
            if (old != null) 
            {
                // Only a non-forced stop with bSavePictureFromPreviousChannel keeps the player: it
                // is put back as _Player and MPStop runs on the UI thread. Stops from Destroy or
                // Engine_StopBeforUseTimeShift always take the destroy branch.
                if (!force && CPC.Engines.Settings.EnginesSettings.bSavePictureFromPreviousChannel)
                {
                    _Player = old;
                    CPC.CpcApi.Owner.Threads_UIRun(()=> 
                    {
                        if (old != null)
                        {
                            old.MPStop();
                            _MediaPlayerOwnerForEngine = null;// fordebug only
                        }
                    });
                }
                else
                {
                    CPC.CpcApi.Owner.Threads_AlwaysAsyncUIRun(()=> {
                        if (old != null)
                            old.DestroyMediaPlayer("StopIfNeed", false);
                    });
                
                }
            }
        }

    }
}
