/*
 * Chooses and drives the playback back end for one engine graph, switching between playback inside
 * the engine and a separate media player object according to each channel's playback mode. Manager
 * holds the current back end in _m and starts with an InEngine instance. In BeforeSetChannel and
 * ChangePlaybackMode it maps the mode to a player type and, when the type differs, destroys _m and
 * recreates it through the abstract CreatePlayer. UIPlayerForProgEngineManager supplies that
 * creation step and forwards volume, pause, surface and URL calls to _m. MediaPlayerPlus builds
 * its player lazily on the UI thread, guards shared state with one lock, and reports play and
 * buffering changes through MediaPlayerOwnerForEngine, while EngineParamsCache fetches engine
 * information once and derives registration text from it.
 */
using System;
using System.Text;
using BaseEngineCP;
using CPC;
using CPC.Customization;
using CPC.Loc;
using EngineWrapper.ProgEngine;
using NoPCL;

namespace UIC.Engines
{
    /// <summary>
    /// Concrete manager that supplies CreatePlayer through CpcApi2.Owner. Most of its other methods
    /// forward to _m or to the base class, so their behaviour changes whenever CreatePlayer
    /// replaces _m.
    /// </summary>
    public class UIPlayerForProgEngineManager : ProgEngine.UIPlayerForProgEngine.Manager, ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus.IMediaPlayerPlusOwner, IUIPlayerForProgEngineManager
    {
        /// <summary>
        /// Holds the same graph that is passed to the base constructor, which keeps its own private
        /// copy.
        /// </summary>
        public EngineWrapper.ProgEngine.ProgDvbGraph _Engine;

        public UIPlayerForProgEngineManager(ProgDvbGraph en, IEnginePlatformApi api) : base(en, api)
        {
            _Engine = en;
        }

        public bool IsPipSupported()
        {
            return _m.IsPipSupported();
        }

        public override void CreatePlayer(ProgEngine.UIPlayerForProgEngine.EUIPlayerType uitype)
        {
            // Called by Manager.SetPlayerType after the previous back end is destroyed; whatever
            // is returned becomes _m, so every later forwarded call reaches it.
            _m = CpcApi2.Owner.IMediaPlayerPlusOwner_CreatePlusPlayer(this, uitype);
        }

        public CPC.Engines.MP.BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayr(ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus.MediaPlayerOwnerForEngine owner)
        {
            // MediaPlayerPlus calls this through IMediaPlayerPlusOwner when it needs its first
            // player; creation is handed to CpcApi2.Owner together with the owner object that will
            // receive the player's state reports.
            return CpcApi2.Owner.IMediaPlayerPlusOwner_CreatePlayerImplementation(owner);
        }

        public override void BeforeSetChannel(BaseTypes.EChannelPlaybackModeTag mode, int setChannelID, BaseTypes.Channel ch)
        {
            base.BeforeSetChannel(mode, setChannelID, ch);
        }

        public void PlayUrl(int setChannelID, string url, bool froceStop)
        {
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


        public bool Engine_Pause(BaseEngine.GraphID id)
        {
            return _m.Engine_Pause(id);
        }

        public void Engine_StopBeforUseTimeShift()
        {
            this._m.Engine_StopBeforUseTimeShift();
        }

        public override void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
            base.SetVideoPanelInterface(ipi);
        }

        public override void ChangePlaybackMode(int setChID, BaseTypes.EChannelPlaybackModeTag mode)
        {
            base.ChangePlaybackMode(setChID, mode);
        }

        public void SetVolume(float volumeLog, float volumeLine)
        {
            // The back end decides which of the two values it uses: InEngine scales volumeLine,
            // while MediaPlayerPlus passes on volumeLog.
            _m.Engine_SetVolume(volumeLog, volumeLine);
        }

        public IEqualizerImplementation Engine_GetEqualizer(bool force, out bool isPossibleNow, IEqualizerImplementation engineApi)
        {
           // The engine's equalizer object is passed in so that InEngine can return it unchanged;
           // isPossibleNow is always set by the back end.
           return _m.Engine_GetEqualizer(force, out isPossibleNow, engineApi);
          
        }
    }

    namespace ProgEngine
    {
        /// <summary>
        /// Static cache of engine information, plus registration text derived from it.
        /// </summary>
        public class EngineParamsCache
        {
            public static BaseEngine.AboutEngineInfo AboutEngineInfo
            {
                get
                {
                    // The first access fetches from the default platform API, and later accesses
                    // return the stored object, so changes made after that first fetch are not
                    // seen here.
                    if (g_AboutEngineInfo == null)
                    {
                        g_AboutEngineInfo = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetAboutEngineInfo2();
                    }
                    return g_AboutEngineInfo;
                }
            }

            /// <summary>
            /// On the Windows_ProgDVB platform this checks the ProgDVB activation flag; on any
            /// other platform it checks the ProgTv flag.
            /// </summary>
            public static bool IsAppRegistred() => GlobalCPC.CpcPlatform == ECpcPlatform.Windows_ProgDVB ? AboutEngineInfo.m_bProgDVBActived : AboutEngineInfo.m_bProgTvActived;

            public static string GetRegistrationStatus()
            {
                // A demo licence yields empty text before the registration state is looked at; a
                // state not listed in the switch also ends with empty text.
                if (AboutEngineInfo.m_LicenceType == BaseEngine.ELicenceType.Demo) return "";
                string text = "";
                switch (AboutEngineInfo.m_RegistrationState)
                {
                    case BaseEngine.ERegistrationState.Registred:
                        // A state the engine reports as Registred still yields the invalid-licence
                        // text when the activation flag for the current platform is off.
                        if (IsAppRegistred())
                        {
                            text += g.GetString("Registration_Registered");
                        }
                        else
                        {
                            text += g.GetString("Registration_InvalidLicense");
                        }
                        break;
                    case BaseEngine.ERegistrationState.Trial:
                        // The trial days fill the format's placeholder. Plain assignment gives the
                        // same result as appending here, because text is still empty.
                        text = string.Format(g.GetString("Registration_Trial"), AboutEngineInfo.m_TrialDays);
                        break;
                    case BaseEngine.ERegistrationState.InvalidKey:
                        text += g.GetString("Registration_InvalidLicense");
                        break;
                }
                return text;
            }

            private static BaseEngine.AboutEngineInfo g_AboutEngineInfo;
        }
    }


    namespace ProgEngine.UIPlayerForProgEngine
    {
        
        /// <summary>
        /// Base class that owns the current back end _m and replaces it when the playback mode
        /// needs a different player type; subclasses decide how a player of a given type is built.
        /// </summary>
        public abstract class Manager : IEnginePlusImpOwner
        {
            public abstract void CreatePlayer(EUIPlayerType uitype);

            /// <summary>
            /// Starts as InEngine. BeforeSetChannel and EnginePlusImpOwner_SetState call it without
            /// a null check, so CreatePlayer must leave a usable object here.
            /// </summary>
            public IEnginePlusImpBase _m { get; set; }
            private EngineWrapper.ProgEngine.ProgDvbGraph _ProgDvbEngine;
            public IEnginePlatformApi _EnginePlatformApi;
            /// <summary>
            /// The last panel handed in, remembered so that a back end created later by
            /// ChangePlaybackMode can receive it.
            /// </summary>
            private IVideoPanelOfPlayer _LastIVideoPanelOfPlayer;

            public Manager(ProgDvbGraph en, IEnginePlatformApi api)
            {
                _ProgDvbEngine = en;
                _EnginePlatformApi = api;
                // Default back end before any mode is chosen. Because InEngine reports the
                // InEngine type, the first channel set in a mode that maps to InEngine keeps this
                // instance instead of recreating it.
                _m = new InEngine(en, api);
            }


            public virtual void OnStopChannel()
            {
                this._m.BeforeSetChannel(10, null);
                // Channel ID -1 with a null URL is a stop. MediaPlayerPlus does not skip it, since
                // only IDs above zero are checked against the current set-channel operation, and
                // its forced null URL destroys the player; InEngine may instead request a surface
                // rebuild.
                this._m.PlayUrl(-1, null, true);
            }


            /// <summary>
            /// Only four playback modes select a separate player. For example, ChromecastPlus gives
            /// Chromecast, while a mode absent from the switch gives InEngine.
            /// </summary>
            private EUIPlayerType GetPlayerType(BaseTypes.EChannelPlaybackModeTag mode)
            {
                switch (mode)
                {
                    case BaseTypes.EChannelPlaybackModeTag.MediaPlayerPlusTS:
                        return EUIPlayerType.MediaPlayerPlusTS;
                    case BaseTypes.EChannelPlaybackModeTag.MediaPlayerPlusHLS:
                        return EUIPlayerType.MediaPlayerPlusHLS;
                    case BaseTypes.EChannelPlaybackModeTag.ChromecastPlus:
                        return EUIPlayerType.Chromecast;
                    case BaseTypes.EChannelPlaybackModeTag.ExternalPlayerPlus:
                        return EUIPlayerType.ExternalPlayer;
                    default:
                        return EUIPlayerType.InEngine;
                }
            }

            /// <summary>
            /// Returns true only when a new back end was created. With _m an InEngine and the type
            /// MediaPlayerPlusTS, the InEngine is destroyed, CreatePlayer runs and the result is
            /// true; asking for InEngine again returns false and changes nothing.
            /// </summary>
            private bool SetPlayerType(EUIPlayerType uitype)
            {
                if (this._m == null || this._m.GetUIPlayerType() != uitype)
                {
                    if (this._m != null)
                    {
                        this._m.Destroy();
                    }
                    this.CreatePlayer(uitype);
                    return true;
                }
                return false;
            }


            public virtual void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
            {
                _LastIVideoPanelOfPlayer = ipi;
                if (_m != null) _m.SetVideoPanelInterface(ipi);
            }

            public virtual void BeforeSetChannel(BaseTypes.EChannelPlaybackModeTag mode, int setChannelID, BaseTypes.Channel ch)
            {
                var ut = GetPlayerType(mode);
                // The type switch runs first, so the channel goes to the back end that matches its
                // mode.
                this.SetPlayerType(ut);
                this._m.BeforeSetChannel(setChannelID, ch);
            }

            public virtual void ChangePlaybackMode(int setChID, BaseTypes.EChannelPlaybackModeTag mode)
            {
                var ut = GetPlayerType(mode);
                // Nothing happens when the mode maps to the player already in use, so switching
                // between two modes that both map to InEngine neither logs nor resends the
                // channel.
                if (SetPlayerType(ut))
                {
                    CPC.Engines.Log.g_EngineLog.WriteLine("ChangePlaybackMode to " + mode.ToString());
                    if (_m != null)
                    {
                        // A freshly created back end has not seen the panel set earlier, so the
                        // panel is reapplied before the current channel is sent to it.
                        if (_LastIVideoPanelOfPlayer != null) _m.SetVideoPanelInterface(_LastIVideoPanelOfPlayer);
                        _m.BeforeSetChannel(setChID, CPC.Engines.CurrentChannelStore.Engine_GetCurrentChannel());
                    }

                }
            }

            public void EnginePlusImpOwner_SetState(bool sameThread, BaseEngine.ENetworkConnectionStatus state, int buffering)
            {
                // Only Playing and Buffering reports go further; any other connection state
                // returns at once.
                if (state != BaseEngine.ENetworkConnectionStatus.Playing && state != BaseEngine.ENetworkConnectionStatus.Buffering) return;
                CPC.Engines.GraphStatusCPC s = CPC.Engines.GraphStatusCPC.g_CurrentStatus;
                // Reports are ignored unless the global status already shows playback or
                // buffering.
                if (!s.IsPlaybackOrBuffering) return;
                _m.SetBufferingStateIfNeed(state == BaseEngine.ENetworkConnectionStatus.Buffering);
                // The global status is written only when its graph ID is marked current or equals
                // this engine's graph ID.
                if (s.GraphID.IsCurrent || s.GraphID.Equals(this._ProgDvbEngine.ID))
                {
                    // Callers already on the UI thread set the status directly. Other callers hand
                    // the same write to Threads_UIRun, with state and buffering captured in the
                    // delegate.
                    if (sameThread)
                        s.SetState(state, buffering);
                    else
                        CpcApi2.Owner.Threads_UIRun(delegate
                        {
                            s.SetState(state, buffering);
                        });
                }
            }
        }

        /// <summary>
        /// Back end for playback inside the engine itself. Most calls go straight to the platform
        /// API, and the channel, panel, buffering and teardown hooks do nothing.
        /// </summary>
        public class InEngine : IEnginePlusImpBase
        {
            private IEnginePlatformApi _EnginePlatformApi;

            /// <summary>
            /// Static flag shared by every instance and set by the MediaPlayerPlus constructor.
            /// Once it is set, a stop in InEngine mode asks for the graph's surface to be rebuilt
            /// and sent again.
            /// </summary>
            public static bool bNeedStopChannelAfterMPPMode = false;

            public InEngine(ProgDvbGraph graph, IEnginePlatformApi api)
            {
                _EnginePlatformApi = api;
                _ProgDvbGraph = graph;
            }

            public bool IsPipSupported()
            {
                return true;
            }
            public EUIPlayerType GetUIPlayerType()
            {
                return EUIPlayerType.InEngine;
            }

            public void BeforeSetChannel(int lastSetChannelID, BaseTypes.Channel ch)
            {

            }
            public void PlayUrl(int setChannelID, string url, bool froceStop)
            {
                CPC.Engines.Log.g_EngineLog.WriteLine("UIPlayURL in InEngine mode");
                // Only a null URL, which is the stop request, does anything here; a non-null URL
                // is only logged.
                if (url == null)
                {
                    if (bNeedStopChannelAfterMPPMode)
                    {
                        CpcApi2.Owner.Threads_AlwaysAsyncUIRun(delegate
                        {
                            // The graph is checked inside the delegate, at the time the delegate
                            // runs on the UI thread.
                            if (_ProgDvbGraph != null)
                            {
                                CPC.Engines.Main.DoRequestRecreateOfSurface(_ProgDvbGraph.ID);
                                // The recreated surface is requested and, if one comes back,
                                // attached to the graph again; a null result leaves the graph
                                // without a new surface.
                                MySurfaceWrapper sw = CPC.Engines.Main.RequestSendOfSurface(_ProgDvbGraph.ID);
                                if (sw != null)
                                    _EnginePlatformApi.EnAPI_Graph_SetSurfaceOrParentWnd(_ProgDvbGraph.ID, sw, "PlayURL");
                            }
                        });
                    }
                }
            }

            public void SetSurface(BaseEngineCP.MySurfaceWrapper surface, string debugStr)
            {
                _EnginePlatformApi.EnAPI_Graph_SetSurfaceOrParentWnd(_ProgDvbGraph.ID, surface, debugStr);
            }
            private ProgDvbGraph _ProgDvbGraph;

            public void Engine_SetVolume(float volumeLog, float volumeLine)
            {
                // Only the linear value is used, scaled to a whole percentage with truncation:
                // 0.75 gives 75 and 0.999 gives 99.
                _EnginePlatformApi.EnAPI_SetVolume_loc((int)(volumeLine * 100));
            }

            public bool Engine_Pause(BaseEngine.GraphID id)
            {
                return _EnginePlatformApi.EnAPI_Graph_Pause(id);
            }

            public IEqualizerImplementation Engine_GetEqualizer(Boolean force, out Boolean isPossibleNow, IEqualizerImplementation engineApi)
            {
                // isPossibleNow is true only for Present, and null is returned only for
                // NotPresent, so any other state returns the engine's equalizer while reporting it
                // as not possible now.
                var ap = this._EnginePlatformApi.EnAPI_AP_IsPressent();
                isPossibleNow = ap ==  BaseEngineCP.IEnginePlatformApi.EAPState.Present;
                if (ap == BaseEngineCP.IEnginePlatformApi.EAPState.NotPresent)
                {
                    return null;
                }
                else
                {
                    return engineApi;
                }
                
                
            }

            

            public void Destroy()
            {

            }

            public void Engine_StopBeforUseTimeShift()
            {

            }

            public void SetBufferingStateIfNeed(bool buffering)
            {

            }

            public void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
            {

            }
        }

        /// <summary>
        /// Back end that plays URLs through a separate player object created lazily on the UI
        /// thread. _cs guards the player and the last surface, which PlayUrl, SetSurface, the
        /// volume call and the equalizer call all touch.
        /// </summary>
        public class MediaPlayerPlus : ProgEngine.UIPlayerForProgEngine.IEnginePlusImpBase
        {
            public interface IMediaPlayerPlusOwner
            {
                CPC.Engines.MP.BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayr(MediaPlayerOwnerForEngine owner);
            }

            private IMediaPlayerPlusOwner _Owner;
            private BaseEngineCP.IMySurfaceEvents _IMySurfaceEvents;
            /// <summary>
            /// Surface remembered even while no player exists, so that PlayUrl can attach it after
            /// starting a URL.
            /// </summary>
            private MySurfaceWrapper _LastSurface;
            private MediaPlayerOwnerForEngine _MediaPlayerOwnerForEngine;
            private CPC.Engines.MP.BaseUIPlayerImplementation _Player;
            private IVideoPanelOfPlayer _LastVideoPanelOfPlayer;

            private Object _cs = new Object();

            public MediaPlayerPlus(IMediaPlayerPlusOwner own, IMySurfaceEvents sev)
            {

                _Owner = own;
                _IMySurfaceEvents = sev;

                // Marks that a media player back end has existed, which changes how InEngine
                // handles a later stop.
                InEngine.bNeedStopChannelAfterMPPMode = true;
            }

            public bool IsPipSupported()
            {
                return false;
            }

            public void SetVideoPanelInterface(IVideoPanelOfPlayer ipi)
            {
                _LastVideoPanelOfPlayer = ipi;
                if (_Player != null) _Player.intSetVideoPanelInterface(ipi);
            }

            public EUIPlayerType GetUIPlayerType()
            {
                // Reports the TS type whichever mode led to this object's creation.
                return EUIPlayerType.MediaPlayerPlusTS;
            }

            public void BeforeSetChannel(int lastSetChannelID, BaseTypes.Channel ch)
            {

            }
            public void PlayUrl(int setChannelID, string url, bool froceStop)
            {
                CPC.Engines.Log.WriteLine("");
                CPC.Engines.Log.WriteLine("------ MediaPlayer + PlayUrl " + (url == null ? "null" : url + (froceStop ? " -force" : "no force")));
                // Control words act on the existing or newly created player instead of starting a
                // URL, and they are never skipped for a stale channel ID.
                bool gr = url != null && (url == "mute" || url == "unmute" || url == "pause" || url == "play");
                // Rejects requests from an older set-channel operation. With current operation 7,
                // a call for 5 is skipped, while IDs of zero or below, such as the -1 used by
                // OnStopChannel, always pass.
                if (MinoBex.g_IDOfSetChannelOperation != setChannelID && setChannelID > 0 && !gr)
                {
                    CPC.Engines.Log.WriteLine(string.Format("!!!!!!!!!! Skip play {0} (must be {1}) !!!!!!!!!!!!!!!!!!!! {2}", setChannelID, MinoBex.g_IDOfSetChannelOperation, url == null ? "null" : url));
                    CPC.Engines.Log.WriteLine("");
                    return;
                }
                if (url == null)
                {
                    // A null URL is a stop, and force decides between stopping a kept player and
                    // destroying it.
                    StopIfNeed(froceStop);
                }
                else
                {
                    CpcApi2.Owner.Threads_UIRun(delegate
                    {

                        lock (_cs)
                        {
                            // The first non-null URL builds the owner and the player together,
                            // then hands over the remembered video panel before any command
                            // reaches the player.
                            if (this._Player == null)
                            {
                                this._MediaPlayerOwnerForEngine = new MediaPlayerOwnerForEngine(_IMySurfaceEvents);
                                this._Player = _Owner.IMediaPlayerPlusOwner_CreatePlayr(this._MediaPlayerOwnerForEngine);
                                if (_LastVideoPanelOfPlayer != null) _Player.intSetVideoPanelInterface(_LastVideoPanelOfPlayer);
                                CPC.Engines.Audio._m.UpdateVolume();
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

                                if (this._Player != null)
                                {
                                    // Clearing the play flag makes the next Playing report for
                                    // this URL reach the platform, even if the previous URL was
                                    // already playing.
                                    if (_MediaPlayerOwnerForEngine != null)
                                        _MediaPlayerOwnerForEngine._bPlayState = false;
                                    this._Player.Play(new CPC.Engines.MP.BaseUIPlayerImplementation.PlayParams(url, null));
                                    // The remembered surface is reattached after Play, so a
                                    // surface set before the player existed is still used.
                                    this._Player.SetSurface(this._LastSurface, false, "URL stop");
                                }
                            }
                        }
                    });
                }
            }

            public void Engine_StopBeforUseTimeShift()
            {
                // Forced, so the player is destroyed rather than kept for its last picture.
                StopIfNeed(true);
            }

            public bool Engine_Pause(BaseEngine.GraphID id)
            {

                // The pause goes to the OS wrapper of the default platform API; no player state is
                // touched.
                return EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Graph_Pause(id);

            }

            public void SetSurface(MySurfaceWrapper surface, string debugStr)
            {
                lock (_cs)
                {
                    _LastSurface = surface;
                    if (_Player != null)
                    {
                        // A null surface tells the player that its surface is gone. The null is
                        // still remembered, so a later PlayUrl passes no surface.
                        if (surface == null)
                        {
                            _Player.OnDestorySurface();
                        }
                        else
                        {
                            _Player.SetSurface(surface, false, debugStr);
                        }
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
                    // Only the logarithmic value reaches this player, and the call is dropped
                    // while no player exists.
                    if (_Player != null)
                        _Player.SetVolume(volumeLog);
                }
            }

            public IEqualizerImplementation Engine_GetEqualizer(Boolean force, out Boolean isPossibleNow, IEqualizerImplementation engineApi)
            {
                lock (_cs)
                {
                    // Assigned first because an out parameter must be set even when no player
                    // exists and null is returned; the engine's equalizer argument is not used
                    // here.
                    isPossibleNow = false;
                    return (_Player != null) ? _Player.GetOrCreaeteEqualizer(force, out isPossibleNow) : null;
                }
            }

            public void Destroy()
            {
                StopIfNeed(true);
            }

            /// <summary>
            /// Receives state reports from the player and passes changes on to the platform as one
            /// integer: -1 for playing, otherwise the buffering value.
            /// </summary>
            public class MediaPlayerOwnerForEngine : CPC.Engines.MP.BaseUIPlayerImplementation.IMediaPlayerImpOwner
            {
                public void IMediaPlayerImpOwner_SetState(bool sameThread, BaseEngine.ENetworkConnectionStatus state, int buffering)
                {
                    if (state == BaseEngine.ENetworkConnectionStatus.Playing)
                    {
                        // Repeated Playing reports are filtered out: the platform is told only
                        // when play has not been reported yet or buffering was shown last. For
                        // example, after buffering 40, a Playing report sends -1 and stores -1.
                        if (!_bPlayState || _BufferingOrMinux >= 0)
                        {

                            _bPlayState = true;
                            _BufferingOrMinux = -1;
                            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_MediaPlayerPlusPlayState(-1);
                        }
                    }
                    else if (state == BaseEngine.ENetworkConnectionStatus.Buffering)
                    {
                        // Only a changed buffering value is passed on; for example, reports of 40,
                        // then 40, then 55 send 40 and 55.
                        if (_BufferingOrMinux != buffering)
                        {
                            _BufferingOrMinux = buffering;
                            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_MediaPlayerPlusPlayState(buffering);
                        }
                    }
                }

                public BaseEngineCP.IMySurfaceEvents IMediaPlayerImpOwner_GetVideoPanelOfPlayer()
                {
                    return _IMySurfaceEvents;
                }

                public void IMediaPlayerImpOwner_SetErrorFromProvider(string extra)
                {

                }

                public BaseEngine.GraphID IMediaPlayerImpOwner_GetGraphID()
                {
                    return BaseEngine.GraphID.MediaPlayerGraphID();
                }

                public MediaPlayerOwnerForEngine(IMySurfaceEvents sev)
                {
                    _IMySurfaceEvents = sev;
                }

                /// <summary>
                /// Static, so the last reported value is shared by every owner instance, including
                /// one created for a new player; -1 means no buffering is shown.
                /// </summary>
                private static int _BufferingOrMinux = -1;

                /// <summary>
                /// Set to false by PlayUrl before each new URL, and set to true at the first
                /// Playing report after it.
                /// </summary>
                internal bool _bPlayState = false;
                private IMySurfaceEvents _IMySurfaceEvents;

            }

            /// <summary>
            /// The player is detached under the lock, and the stop or destroy runs on the UI thread
            /// outside it, so the lock is never held during teardown; a kept player is stopped before
            /// this returns, so a later Play is not stopped.
            /// </summary>
            private void StopIfNeed(bool force)
            {
               
                CPC.Engines.MP.BaseUIPlayerImplementation old;
                lock (_cs)
                {
                    old = _Player;
                    _Player = null;
                }
                if (old != null)
                {
                    // The player is kept only for an unforced stop while
                    // bSavePictureFromPreviousChannel is on. A null URL with force false keeps the
                    // player and only stops it, while Destroy or Engine_StopBeforUseTimeShift
                    // destroys it.
                    if (!force && CPC.Engines.Settings.EnginesSettings.bSavePictureFromPreviousChannel)
                    {
                        _Player = old;
                        CpcApi2.Owner.Threads_UIRun(delegate
                        {
                            if (old != null)
                            {
                                old.MPStop();
                                // With the owner cleared, the next PlayUrl on a kept player skips
                                // the play-flag reset, because that reset first checks the owner
                                // for null.
                                _MediaPlayerOwnerForEngine = null;
                            }
                        });
                    }
                    else
                    {
                        CpcApi2.Owner.Threads_AlwaysAsyncUIRun(delegate
                        {

                            // Works on the captured old player rather than on _Player, so a player
                            // created afterwards is not touched.
                            if (old != null) old.DestroyMediaPlayer("StopIfNeed", false);

                        });
                    }
                }
            }
        }
    }
}
