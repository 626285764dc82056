/*
 * Keeps one record of the current graph's network and playback state, fed by SetState from engine
 * reports and by SetErrorFromProvider, and turns it into query flags, an error hint and localized
 * status text. All state fields are read and written under _Sync, and OnPlaybackStatusChanged
 * tells listeners after the lock is released. SetState also folds in crypto and peer data from the
 * latest GraphPlaybackInfo timer snapshot. StaticEngineEvents gathers the static engine
 * notifications: some are public delegate fields that callers invoke directly, others are private
 * events reached only through paired add, remove and Do methods, each pair with its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using ElmeVex;
using BaseTypes;
using BaseEngine;
using CPC.Customization;
using CPC.Scheduler;
using NoPCL;

namespace CPC.Engines
{
    //-----------------------------------------------------------------------------
    public class GraphStatus
    {
        /// <summary>
        /// Handlers get the value of _State at the moment the event is raised, not necessarily the
        /// value the caller passed in.
        /// </summary>
        public delegate void PlaybackStatusChangedHandler(ENetworkConnectionStatus status);
        /// <summary>
        /// Static, so every GraphStatus instance raises the same event; it is raised outside _Sync
        /// and is not locked around subscription.
        /// </summary>
        public static event PlaybackStatusChangedHandler OnPlaybackStatusChanged = null;

        public GraphID GraphID;

        /// <summary>
        /// Holds a provider's error text; engine-driven updates reset it to empty, and
        /// GetNetworkTextState returns it verbatim for the Error state.
        /// </summary>
        public String _Extra = "";
        /// <summary>
        /// Latch set by SetErrorFromProvider and cleared only by ResetStatus; while set, SetState
        /// leaves every state field untouched.
        /// </summary>
        protected bool _bErrorFromProviders = false;
        /// <summary>
        /// Starts as Offline, which IsPlaybackOrNone, IsPlaybackOrBufferingOrNone and IsEmptyState
        /// all treat as the idle case.
        /// </summary>
        protected ENetworkConnectionStatus _State = ENetworkConnectionStatus.Offline;
        /// <summary>
        /// True only when the last snapshot showed an encrypted stream with no key; it adds the
        /// "Traffic crypted" suffix to the status text.
        /// </summary>
        protected Boolean _bCrypted = false;


        /// <summary>
        /// A boxed integer used only as a lock target, guarding _State, _Buffering, _Peers, _Extra,
        /// _bCrypted and the flags so that readers see them as one consistent set.
        /// </summary>
        protected Object _Sync = 10;
        /// <summary>
        /// Buffer fill in percent, as passed to SetState; it is shown only while buffering and only
        /// when above zero.
        /// </summary>
        protected int _Buffering = 0;
        /// <summary>
        /// Copied from the last snapshot's signal info, or 0 when there is no snapshot yet.
        /// </summary>
        protected int _Peers = 0;
        /// <summary>
        /// Set when the first NotSupported report schedules a media player retry; later
        /// NotSupported reports return early until ResetStatus clears it.
        /// </summary>
        private bool _bNotSupportedInProcess = false;
        private String _TrafficCrypted = null;

        //---------------------------------------------------
        public bool IsPreparing
        {
            // Preparing2 is the analysing stage; GetNetworkTextState shows it with the
            // Network_State_Analysing key.
            get { return _State == ENetworkConnectionStatus.Preparing2; }
        }
        //---------------------------------------------------
        public bool IsBuffering
        {
            get { return _State == ENetworkConnectionStatus.Buffering; }
        }
        //---------------------------------------------------
        public bool IsError
        {
            // Relies on the enum convention that all error states are negative and all normal
            // states are zero or positive.
            get { return ((int)_State < 0); }
        }
        //---------------------------------------------------
        public bool IsPlaybackOrNone
        {
            get {
                lock (_Sync)
                {
                    // Offline counts together with Playing, so this is true both when nothing is
                    // playing and during normal playback, and false for buffering, connecting and
                    // errors.
                    return (_State == ENetworkConnectionStatus.Offline || _State == ENetworkConnectionStatus.Playing); }
            }
        }
        //---------------------------------------------------
        public bool IsPlaybackOrBuffering
        {
            get {
                lock (_Sync)
                {
                    // Unlike the property below, Offline gives false here, so only active playback
                    // or filling the buffer counts.
                    return (_State == ENetworkConnectionStatus.Buffering || _State == ENetworkConnectionStatus.Playing); }
            }
        }
        //---------------------------------------------------
        public bool IsPlaybackOrBufferingOrNone
        {
            get {
                lock (_Sync)
                {
                    return (_State == ENetworkConnectionStatus.Buffering || _State == ENetworkConnectionStatus.Playing || _State == ENetworkConnectionStatus.Offline);
                }
            }
        }

        /// <summary>
        /// Coarse hints that tell the UI which kind of setting the user should check for the
        /// current error.
        /// </summary>
        public enum EErrorHint { None, ConnectionOrUrl, Url, ProgTVSettings, FileNameFromDeviceID, NotEnableProfile };
        /// <summary>
        /// Reads _State under the lock and maps it to a hint; the result is None for every
        /// non-error state.
        /// </summary>
        public EErrorHint GetErrorHint()
        {
            EErrorHint eh = EErrorHint.None;

            lock (_Sync)
            {
                // Every error state has a negative value, so this guard lets non-error states fall
                // straight through to None.
                if (((int)_State) < 0)
                {
                    // Error states not listed here, such as Error or SendDataFailed, also give
                    // None.
                    switch(_State)
                    {
                        // Host, DNS, connect and timeout failures could come from the network or
                        // from the address, so they get the combined hint.
                        case ENetworkConnectionStatus.NetError_HostNotFounded:
                        case ENetworkConnectionStatus.NetError_DnsError:
                        case ENetworkConnectionStatus.NetError_ConnectionFailed:
                        case ENetworkConnectionStatus.NetError_TimeOut:
                            eh = EErrorHint.ConnectionOrUrl; break;

                        // Failures where the server was reached but the address, resource, login
                        // or peer list was wrong point at the URL itself.
                        case ENetworkConnectionStatus.NetError_InvalidURL:
                        case ENetworkConnectionStatus.NetError_BadAddress:
                        case ENetworkConnectionStatus.NetError_ResourceNotFounded404:
                        case ENetworkConnectionStatus.NetError_HtmlAnswer:
                        case ENetworkConnectionStatus.NetError_401InvalidLoginPass:
                        case ENetworkConnectionStatus.NetError_CannotFindActivePeers:
                        case ENetworkConnectionStatus.NetError_NoAdsOnly:
                            eh = EErrorHint.Url; break;

                        // An unsupported stream points the user at the program's TV settings
                        // instead of the address.
                        case ENetworkConnectionStatus.NetError_NotSupported:
                            eh = EErrorHint.ProgTVSettings; break;
                    }
                }
            }
            return eh;
        }

        //---------------------------------------------
        public bool IsEmptyState(bool isFileMode)
        {
            // In file mode, buffering counts as empty because no status text is wanted while a
            // local file fills its buffer.
            return (_State == ENetworkConnectionStatus.Playing || _State == ENetworkConnectionStatus.Offline  || (isFileMode && _State == ENetworkConnectionStatus.Buffering));
        }

        //---------------------------------------------
        public void ResetStatus(GraphID id)
        {
            // Starts a fresh status lifetime for the given graph; _bCrypted is not touched here
            // and is recomputed by the next SetState.
            lock (_Sync)
            {
                GraphID = id;
                // Clearing the latch lets SetState take effect again after a provider error.
                _bErrorFromProviders = false;
                // Clearing this allows a new NotSupported report to schedule another media player
                // retry.
                _bNotSupportedInProcess = false;
                _State = ENetworkConnectionStatus.Offline;
				_Peers = 0;
                _Buffering = 0;
                _Extra = "";
            }
        }
        //--------------------------------------------------------------------------------
        public void SetErrorFromProvider(string extra)
        {
            // Sets every field under the lock before logging and notifying, so the text and
            // listeners both see the provider error.
            lock (_Sync)
            {
                _Extra = extra;
                _bErrorFromProviders = true;
				_State = ENetworkConnectionStatus.Error;
				// Zero peers and buffering keep the percent and peer suffixes off the error text.
				_Peers = 0;
				_Buffering = 0;
            }

            // The text here is the provider's extra string, because the Error case returns _Extra
            // when it is not empty.
            Log.WriteLine("Error from Provider: "+GetNetworkConnectionStatusAsText(false));
            
            
            // Raised on every call, even when the same provider error repeats, and always with
            // Error as the state.
            if (OnPlaybackStatusChanged != null) {
                OnPlaybackStatusChanged(_State);
            }

		}
        //--------------------------------------------------------------------------------
        public static GraphStatus g_CurrentStatus = new GraphStatus();
        //--------------------------------------------------------------------------------
        public void SetState(ENetworkConnectionStatus state, int buffering)
        {
            // The snapshot of crypto and peer count comes from the last timer poll, so it may lag
            // the state passed in by one tick.
            GraphPlaybackInfo inf = GraphPlaybackInfo.LastValue;
            // Example: encrypted with no key gives true; encrypted with a working key gives false;
            // no snapshot at all gives false.
            Boolean crypted = (inf != null && inf.bIsCrypted2 && inf.bNoKey);
            int peers = (inf != null) ? inf.Signal.m_Peers:0;
            // Called on every state report, before taking the lock, so the crash-protection timer
            // keeps ticking even when the state is unchanged.
            Main.CrashChannelProtection.OnTimer();
            // Stays false when the provider-error latch is set, so then only a negative state can
            // lead to logging or notifying.
            bool bStateChange = false;
            lock (_Sync)
            {
                // Once a provider has reported an error, engine states are ignored until
                // ResetStatus clears the flag; otherwise the next engine tick would overwrite the
                // provider's message.
                if (_bErrorFromProviders == false)
                {
                    // A change in any one of state, buffer percent, peers or crypto counts, so
                    // buffer 40% to 41% still raises the event.
                    bStateChange = (_State != state || buffering != _Buffering || _Peers != peers || _bCrypted != crypted);

                    // All four fields are updated together under the lock, so a reader never sees
                    // a new state with an old buffer percent.
                    _State = state;
                    _Buffering = buffering;
                    _Peers = peers;
                    _bCrypted = crypted;
                    // Engine-driven states carry no extra text; only SetErrorFromProvider sets it.
                    _Extra = "";
                }
            }

            // Error states (negative values) are logged and reported on every call, even when they
            // repeat unchanged.
            if (bStateChange || (int)state < 0)
            {
                // The state passed in is logged, even when a provider error makes _State differ
                // from it.
                Log.WriteLine("Status: " + state.ToString());

                // Fresh current playback parameters are read on every change; the retry below
                // needs a channel to be present.
                SetChannelParams prms = CurrentChannelStore.GetCurrentPlaybackParams();
                // An unsupported stream is retried through the media player instead of reporting
                // the error, but only for the ProgDvb engine and only when a media player is
                // possible here. In that case listeners do not get this state.
                if ((prms != null && prms.Channel != null) && state == ENetworkConnectionStatus.NetError_NotSupported && Main.EngineMode == EPlaybackEngineType.ProgDvbEngine && CPC.Customization.GlobalCPC.IsMediaPlayerPossible)
                {
                    // The early return skips both the listener notification and the subchannel
                    // step below.
                    if (_bNotSupportedInProcess)
                        return;
                    // Set before the retry is queued, so a second NotSupported report arriving
                    // while the retry is pending returns early.
                    _bNotSupportedInProcess = true;

                    // The retry runs on the UI thread after a one-second pause. It mutates the
                    // same params object that was read here, forcing the media player playback way
                    // before switching the channel again.
                    CpcApi2.Owner.Threads_UIRun(delegate()
                    {
                        System.Threading.Thread.Sleep(1000);
                        prms.ForcePlaybackWay = BaseTypes.EPlayerWay.MediaPlayer;
                        // Switching the channel again with the forced way starts a new playback
                        // attempt through the media player.
                        Main.SetCurrentChannel(prms);
                    }
                    );
                }
                else
                {
                    // Reached for every change or error report that did not take the media player
                    // retry path.
                    if (OnPlaybackStatusChanged != null)
                    {
                        // _State is read outside the lock. If a provider error is active, this
                        // reports that error rather than the state passed in.
                        OnPlaybackStatusChanged(_State);
                    }
                }
            }
            // Any exception from the subchannel step is logged here and not passed back to the
            // engine code that reported the state.
            try
            {
                if ((int)state < 0)
                {
                    UInt16 nextSubch = 0;
                    if (nextSubch != 0)
                    {
                        if (!Main.IsProgEngineWorking)
                        {
                            CPC.Engines.ProgEngine.ProgEngineWrapperManager.LogLine("");
                            CPC.Engines.ProgEngine.ProgEngineWrapperManager.LogLine("Next subchannel after error.");
                            Main.SwitchSubChannel(GraphID.Current(), nextSubch, false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The whole exception, including its stack trace, goes to the log.
                Log.WriteLine("Next subchannel Exception - " + e);
            }
        }

        //--------------------------------------------------------------------------------
        public String GetNetworkConnectionStatusAsText(bool noBuffering)
        {
            String str;

            // One lock covers the text and the crypto suffix, so both come from the same set of
            // state values.
            lock (_Sync)
            {
                // With noBuffering, buffering is shown as playing, so no "Buffering NN%" appears.
                str = GetNetworkTextState((_State == ENetworkConnectionStatus.Buffering && noBuffering) ? ENetworkConnectionStatus.Playing : _State, _Buffering, _Peers, _Extra);

                // The suffix is added even to a provider's Extra text and even to an empty Offline
                // text, giving just " [..]" in that case.
                if (_bCrypted)
                {
                    // The localized suffix is built once and cached per instance, so a later
                    // language change is not reflected.
                    if (_TrafficCrypted == null)
                        _TrafficCrypted = String.Format(" [{0}]", Loc.g.GetString("Traffic crypted"));
                    str += _TrafficCrypted;
                }
            }
            // The text is built from a state value possibly remapped by the customization filter,
            // not necessarily the raw _State.
            return str;
        }
		//---------------------------------------------
        public static String GetNetworkTextState(ENetworkConnectionStatus state, int buffering, int peers, String _Extra)
        {
            // Each case stores a localization key; the key is turned into display text only after
            // the switch.
            String str = "";

            // A customization layer may remap the state before any text is chosen; all later
            // checks use the remapped value.
            state = CpcEnginesCustomManager.Current.FilterNetworkStatus(state);

            // States missing from this switch, and Offline, leave the key empty.
            switch (state)
            {
                // Locating2 is the first stage, when the stream source is being found.
                case ENetworkConnectionStatus.Locating2:                  str = "Network_State_Locating"; break;

                // This branch looks up the provider of the channel now shown on the current graph.
                case ENetworkConnectionStatus.LinkUpdating:
                    String dld = "";
                    // An empty channel id skips the provider lookup, so the generic link-updating
                    // key is used.
                    ChannelID chid = CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current());

                    // For link updating, a provider's own progress text wins over the generic
                    // message and is returned as is, without localization or peer suffix.
                    if (!chid.IsEmpty())
                    {
                        // A provider is found by the channel's device id; with no matching
                        // provider the generic message is used.
                        Providers.Provider p = Providers.ProvidersManager._m.FindProviderForDeviceID(chid.m_DevID);
                        if (p != null)
                        {
                            dld = p.GetUpdateLinkState();
                        }
                    }
                    // A null or empty provider text falls through to the generic key.
                    if (String.IsNullOrEmpty(dld) == false)
                        return dld;
                    str = str = "Network_Link_Updating";
                    break;

                // Connecting is one of the two states that may show a peer count.
                case ENetworkConnectionStatus.Connecting:                 str = "Network_State_Connecting"; break;
                case ENetworkConnectionStatus.Preparing2:                 str = "Network_State_Analysing"; break;
                // Buffering is the only state that may show a percent.
                case ENetworkConnectionStatus.Buffering:                  str = "Network_State_Buffering"; break;
                case ENetworkConnectionStatus.Error:
                    // Provider error text is returned verbatim, skipping localization and
                    // suffixes.
                    if (!String.IsNullOrEmpty(_Extra))
                        return _Extra;
                    // Used when the Error state carries no provider text, for example after an
                    // engine-reported Error.
                    str = "Network_State_Error"; 
                    break;
                // Shown when preparation takes longer than expected, as a separate state from
                // Preparing2.
                case ENetworkConnectionStatus.PreparingTooLong:           str = "Network_State_Long Waiting2"; break;

                // Each network error has its own key; all of these are negative enum values, so
                // IsError is true for them.
                case ENetworkConnectionStatus.NetError_HostNotFounded:             str = "Network_State_HostNotFounded"; break;
                case ENetworkConnectionStatus.NetError_BadAddress:                 str = "Network_State_BadAddress"; break;
                case ENetworkConnectionStatus.NetError_DnsError:                   str = "Network_State_DnsError"; break;
                case ENetworkConnectionStatus.NetError_ConnectionFailed:           str = "Network_State_ConnectionFailed"; break;
                case ENetworkConnectionStatus.NetError_SendDataFailed:             str = "Network_State_SendDataFailed"; break;
                case ENetworkConnectionStatus.NetError_InvalidURL:                 str = "Network_State_InvalidURL"; break;
                case ENetworkConnectionStatus.NetError_AnswerNotRecognized:        str = "Network_State_AnswerNotRecognized"; break;
                case ENetworkConnectionStatus.NetError_ResourceNotFounded404:      str = "Network_State_ResourceNotFounded404"; break;
                case ENetworkConnectionStatus.NetError_HtmlAnswer:                 str = "Network_State_HtmlAnswer"; break;
                case ENetworkConnectionStatus.NetError_TimeOut:                    str = "Network_State_TimeOut"; break;
                // The key does not follow the enum name: a missing Windows Media component is
                // shown with the DllNotFounded text.
                case ENetworkConnectionStatus.NetError_WindowsMediaNotInstalled:   str = "Network_State_DllNotFounded"; break;
                case ENetworkConnectionStatus.NetError_NotSupported:               str = "Network_State_NotSupported"; break;
                case ENetworkConnectionStatus.NetError_401InvalidLoginPass:        str = "Network_State_401InvalidLoginPass"; break;
                // These keys have no Network_State_ prefix and are looked up as written.
                case ENetworkConnectionStatus.NetError_CannotFindActivePeers:      str = "NetError_CannotFindActivePeers"; break;

				case ENetworkConnectionStatus.NetError_AceNotInstalled:            str = "NetError_AceNotInstalled"; break;
                case ENetworkConnectionStatus.NetError_NoAdsOnly:                  str = "NetError_NoAdsOnly"; break;


                // Offline is listed so that it clearly gives an empty string.
                case ENetworkConnectionStatus.Offline:                      break;
            }

            // Offline and unlisted states leave the string empty, so the result is "" with no
            // percent or peer suffix.
            if (str != "")
            {
                // The key is swapped for the text in the current language before any suffix is
                // added.
                str = Loc.g.GetString(str);
                // Example: buffering 45 with 3 peers gives the localized buffering text, then "
                // 45% (3 peers)".
                if (state == ENetworkConnectionStatus.Buffering && buffering > 0)
                {
                    // Example: buffering 0 adds no percent, so the plain buffering text is shown.
                    str += String.Format(" {0}%",buffering);
                }
                // Peers are counted only when above zero, so a snapshot without peer data adds
                // nothing.
                if (peers > 0)
				{
                    // Peers are shown only while buffering or connecting, not during playback.
                    if (state == ENetworkConnectionStatus.Buffering || state == ENetworkConnectionStatus.Connecting)
                    {
                        str += String.Format(" ({0} peers)", peers);
                    }

				}
			}

            // Returns "" for Offline and unlisted states, and otherwise localized text with any
            // suffixes added.
            return str;
        }
        //----------------------------------------------
    }




    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
    public partial class StaticEngineEvents
    {
        //================================
        //         static events

        //----------------------
        public delegate void OnRemoteControlKeyHandler(String key);
        /// <summary>
        /// A public delegate field, not an event, so any code can invoke it or replace every
        /// handler with a plain assignment.
        /// </summary>
        public static OnRemoteControlKeyHandler OnRemoteControl = null;

        //-----------------
        public delegate void OnAddNewEventHandler(NewEpgEventParams rawID, EPG.Data.EpgEvent ev);
        /// <summary>
        /// Passes the raw parameters of a new guide event together with the parsed event object.
        /// </summary>
        public static OnAddNewEventHandler OnAddNewEvent = null;
        


        //---------------------
        public delegate void OnStartAceStreamHandler();
        /// <summary>
        /// Takes no arguments; handlers are told only that the Ace stream start took place.
        /// </summary>
        public static OnStartAceStreamHandler OnStartAceStream = null;
        //-------------------------
        public delegate void OnDVBDeviceBusyHandler();
        public static OnDVBDeviceBusyHandler OnDVBDeviceBusy = null;
        //--------------------------
        public delegate void OnTimeshiftOverfillHandler(GraphID id);
        /// <summary>
        /// Reports which graph filled its timeshift buffer.
        /// </summary>
        public static OnTimeshiftOverfillHandler OnTimeshiftOverfill = null;
        //--------------------------
        public delegate void OnRequestPositionerDelayHandler(TimeSpan delay);
        /// <summary>
        /// Carries the delay that the positioner asks for.
        /// </summary>
        public static OnRequestPositionerDelayHandler OnRequestPositionerDelay = null;
        //----------------------
        public delegate void OnAskAccessAuthenticationHandler(DeviceID devID, String realm);
        /// <summary>
        /// Carries the device and the realm for which access credentials are needed.
        /// </summary>
        public static OnAskAccessAuthenticationHandler OnAskAccessAuthentication = null;



        //--------------------
        public delegate bool OnChannelChangeHandler(ChannelID chID);
        /// <summary>
        /// With more than one handler attached, invoking the delegate returns only the last
        /// handler's result.
        /// </summary>
        public static OnChannelChangeHandler OnChannelChange = null;
        
        //-------------------
        public delegate String RequestXmltvGuideHandler();
        /// <summary>
        /// As with the other returning delegates, only the last handler's string comes back to the
        /// caller.
        /// </summary>
        public static RequestXmltvGuideHandler OnRequestXmltvGuide = null;
        
        //----------------------
        public delegate List<Channel> GetChannelListHandler(BaseTypes.ChannelsTreeFormat.ESubListType slt, Channel chForTransponder, List<String> folders);
        /// <summary>
        /// Callers supply the sub-list type, a transponder reference channel and folder names, and
        /// get back the channel list of the last handler.
        /// </summary>
        public static GetChannelListHandler OnGetChannelList = null;
        
        //------------------------------
        public delegate void ReceiveChannelListHandler(List<Channel> list);
        /// <summary>
        /// Delivers channels found by the PAT scan.
        /// </summary>
        public static ReceiveChannelListHandler OnPatReceiveScannedChannels = null;

        //------------------------------
        public delegate void PatParserSidListReceiveHandler(DeviceID devID, Channel base_channel, Dictionary<int,int> list);
        /// <summary>
        /// Delivers the service id list parsed for a device, tied to the channel it was scanned
        /// from.
        /// </summary>
        public static PatParserSidListReceiveHandler OnPatParserSidListReceive = null;

        //-----------------------------------
        public delegate void MosaicImageReceiveHandler(MinoBex.Mosaic.EResult result, ChannelID ch, IntPtr bitmap);
        /// <summary>
        /// Reports the mosaic result, the channel and a native bitmap handle.
        /// </summary>
        public static MosaicImageReceiveHandler OnMosaicImageReceive = null;

        //------------------------------------
        public delegate void OnPlayTimePmtParserChannelUpdateHandler(GraphID graph, Channel channel, bool firstScanAfterSid0, ChannelID oldChannelID);
        /// <summary>
        /// Tells the graph's handlers that PMT parsing during playback updated a channel, with the
        /// old channel id for matching.
        /// </summary>
        public static OnPlayTimePmtParserChannelUpdateHandler OnPlayTimePmtParserChannelUpdate = null;

        //------------------
        public delegate void OnUpdateRecordStateHandler(RecordProcessID graphid, ERecordUpdateType state, String fname, ESchedulerCommand finishCommand);

        /// <summary>
        /// Each event has its own lock object; boxed integers give distinct instances to lock on.
        /// </summary>
        private static Object csUpdateRecordState = 1;
        /// <summary>
        /// Private, so outside code can only reach it through the add, remove and Do methods below.
        /// </summary>
        private static event OnUpdateRecordStateHandler UpdateRecordState2 = null;
        //---------------------------------
        public static void UpdateRecordState_AddEvent(OnUpdateRecordStateHandler p)
        {
            // Subscribing takes the same lock as raising, so it waits for any running
            // DoUpdateRecordState to finish.
            lock (csUpdateRecordState) { UpdateRecordState2 += p; }
        }
        //---------------------------------
        public static void UpdateRecordState_RemoveEvent(OnUpdateRecordStateHandler p)
        {
            lock (csUpdateRecordState) { UpdateRecordState2 -= p; }
        }
        //---------------------------------
        public static void DoUpdateRecordState(RecordProcessID id, ERecordUpdateType state, string fname, ESchedulerCommand finishCommand)
        {
            // Handlers run while the lock is held, so a handler that adds or removes a handler of
            // this same event from another thread would block until it returns.
            lock (csUpdateRecordState)
            {
                if (UpdateRecordState2 != null)
                {
                    UpdateRecordState2(id, state, fname, finishCommand);
                }
            }
        }

        //------------------
        public delegate void OnTunerStatusHandler(GraphID graphID, ENetworkConnectionStatus s, int bufferLevel, int peers);

        /// <summary>
        /// Lock for the tuner status event; separate from the other events, so raising one does not
        /// block the others.
        /// </summary>
        private static Object csTunerStatusChanged = 1;
        //------------------
        private static event OnTunerStatusHandler TunerStatusChanged2 = null;
        //------------------
        public static void TunerStatusChanged_AddEvent(OnTunerStatusHandler p)
        {
            lock (csTunerStatusChanged) { TunerStatusChanged2 += p; }
        }
        public static void TunerStatusChanged_RemoveEvent(OnTunerStatusHandler p)
        {
            lock (csTunerStatusChanged) { TunerStatusChanged2 -= p; }
        }
        //------------------
        public static void DoTunerStatus(GraphID graphID, ENetworkConnectionStatus s, int bufferLevel, int peers)
        {
            // Handlers run on the thread that calls DoTunerStatus, under this event's lock, before
            // the call returns.
            lock (csTunerStatusChanged)
            {

                // With no handlers attached the call does nothing.
                if (TunerStatusChanged2 != null)
                    TunerStatusChanged2(graphID, s, bufferLevel, peers);
            }
        }





        //------------------
        public delegate void OnTextSubtitlesHandler(GraphID graphID, int charsPerLine, String lines);

        /// <summary>
        /// Lock for the text subtitle event only.
        /// </summary>
        private static Object csTextSubtitles = 1;
        //------------------
        private static event OnTextSubtitlesHandler TextSubtitles2 = null;
        //------------------
        public static void TextSubtitles_AddEvent(OnTextSubtitlesHandler p)
        {
            lock (csTextSubtitles) { TextSubtitles2 += p; }
        }
        public static void TextSubtitles_RemoveEvent(OnTextSubtitlesHandler p)
        {
            lock (csTextSubtitles) { TextSubtitles2 -= p; }
        }
        //------------------
        public static void DoTextSubtitles(GraphID graphID, int charsPerLine, String lines)
        {
            // Text subtitles are passed with the characters-per-line value so handlers can lay
            // them out.
            lock (csTextSubtitles)
            {
                if (TextSubtitles2 != null)
                    TextSubtitles2(graphID, charsPerLine, lines);
            }
        }












        //------------------
        public delegate void OnBitmapSubtitlesHandler(GraphID graphID, BitmapSubtitlesParams bmp);

        /// <summary>
        /// Lock for the bitmap subtitle event only.
        /// </summary>
        private static Object csBitmapSubtitles = 1;
        //------------------
        private static event OnBitmapSubtitlesHandler BitmapSubtitles = null;
        //------------------
        public static void BitmapSubtitles_AddEvent(OnBitmapSubtitlesHandler p)
        {
            lock (csBitmapSubtitles) { BitmapSubtitles += p; }
        }
        public static void BitmapSubtitles_RemoveEvent(OnBitmapSubtitlesHandler p)
        {
            lock (csBitmapSubtitles) { BitmapSubtitles -= p; }
        }
        //------------------
        public static void DoBitmapSubtitles(GraphID graphID, BitmapSubtitlesParams bmp)
        {
            // Handlers run under the lock; a slow handler delays both the caller and any add or
            // remove on this event.
            lock (csBitmapSubtitles)
            {
                if (BitmapSubtitles != null)
                    BitmapSubtitles(graphID, bmp);
            }
        }





        //------------------
        public delegate void OnDvbEpgPressentHandler();
        /// <summary>
        /// Lock for the DVB guide presence event only.
        /// </summary>
        private static Object csOnDvbEpgPressent = 1;
        /// <summary>
        /// Raised through DoDvbEpgPressent with no arguments, only to say that DVB guide data is
        /// present.
        /// </summary>
        private static event OnDvbEpgPressentHandler DvbEpgPressent = null;
        //------------------
        public static void OnDvbEpgPressent_AddEvent(OnDvbEpgPressentHandler p)
        {
            lock (csOnDvbEpgPressent) { DvbEpgPressent += p; }
        }
        public static void OnDvbEpgPressent_RemoveEvent(OnDvbEpgPressentHandler p)
        {
            lock (csOnDvbEpgPressent) { DvbEpgPressent -= p; }
        }
        //------------------
        public static void DoDvbEpgPressent()
        {
            lock (csOnDvbEpgPressent)
            {
                if (DvbEpgPressent != null)
                    DvbEpgPressent();
            }
        }




        //------------------
        public delegate void OnMediaPropertiesHandler(GraphID graphID, MediaProperties mp);

        /// <summary>
        /// Lock for the media properties event only.
        /// </summary>
        private static Object csMediaPropertiesChanged = 1;
        //------------------
        private static event OnMediaPropertiesHandler MediaPropertiesChanged2 = null;
        //------------------
        public static void MediaPropertiesChanged_AddEvent(OnMediaPropertiesHandler p)
        {
            lock (csMediaPropertiesChanged) { MediaPropertiesChanged2 += p; }
        }
        public static void MediaPropertiesChanged_RemoveEvent(OnMediaPropertiesHandler p)
        {
            lock (csMediaPropertiesChanged) { MediaPropertiesChanged2 -= p; }
        }
        //------------------
        public static void DoMediaProperties(GraphID graphID, MediaProperties mp)
        {
            // Passes the graph together with its media properties, so handlers can ignore graphs
            // they do not show.
            lock (csMediaPropertiesChanged)
            {
                if (MediaPropertiesChanged2 != null)
                    MediaPropertiesChanged2(graphID, mp);
            }
        }


        //-------------------
        public delegate void OnRequestRecreateOfSurfaceHandler(GraphID graph);
        /// <summary>
        /// A plain delegate field, so invoking it while null throws; callers check it before use.
        /// </summary>
        public static OnRequestRecreateOfSurfaceHandler OnRequestRecreateOfSurface = null;

        //-------------------
        public delegate void OnOnChangeSpdifOverPcmModeHandler(bool spdif);
        /// <summary>
        /// Carries true or false for the S/PDIF-over-PCM mode that was switched to.
        /// </summary>
        public static OnOnChangeSpdifOverPcmModeHandler OnOnChangeSpdifOverPcmMode = null;
    }
}
