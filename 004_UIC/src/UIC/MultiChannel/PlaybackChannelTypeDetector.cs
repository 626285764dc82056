/*
 * Tracks whether the graph now playing should be treated as radio or TV, and tells listeners so
 * the right-side panels can adapt. The constructor subscribes to the channel-forecast,
 * current-graph, PiP add/remove and media-property events, and Done removes the same handlers.
 * UpdateCurrentPlayback caches the last graph id, type and channel to skip repeated notifications.
 * It then derives a playback mode, stores the radio state in a static flag and raises
 * OnChannelTypePlaybackModeChange. Later media-property reports for the cached graph can flip that
 * mode when video is missing but audio is present.
 */
using System;
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines;
using BaseTypes;
using BaseEngine;
using UIC.DialogPanels;
using UIC.RightSide;
using static CPC.Engines.StaticEngineEvents;

namespace UIC.MultiChannel
{
    /// <summary>
    /// Для подстройки правого
    /// окна в зависимости воспроизводится
    /// ли телевидение или радио.
    /// </summary>
    public class PlaybackChannelTypeDetector
    {
        /// <summary>
        /// notChangeUI asks listeners to keep the current layout; graphID identifies the graph the
        /// mode belongs to.
        /// </summary>
        public delegate void OnChannelTypePlaybackModeChangeHandler( EChannelTypePlaybackMode mode, bool notChangeUI, GraphID graphID );
     
        #region construction

        /// <summary>
        /// Public delegate field, invoked only when it is non-null.
        /// </summary>
        public OnChannelTypePlaybackModeChangeHandler OnChannelTypePlaybackModeChange;

        private UIC.AppWindows.AppWindow OwnerAppWindow;
        private MultiChannelManagerBase Owner;
        public PlaybackChannelTypeDetector(UIC.AppWindows.AppWindow ownerAppWindow,MultiChannelManagerBase owner)
        {
            OwnerAppWindow = ownerAppWindow;
            Owner = owner;

            // These subscriptions stay active until Done removes them, so Done must be called when
            // the detector is discarded.
            Main.TryForecastVideoWindowBeforeSetChannel += TryForecastVideoWindowBeforeSetChannel;
            owner.OnUpdateCurrentGraph1 += UpdateCurrentPlayback;
            owner.VideoPipPage.OnAddGraph += UpdateCurrentPlayback;
            owner.VideoPipPage.OnRemoveGraph += OnRemoveGraph;
            StaticEngineEvents.MediaPropertiesChanged += StaticEngineEvents_MediaPropertiesChanged;
            
        }

        public void Done()
        {
            StaticEngineEvents.MediaPropertiesChanged -= StaticEngineEvents_MediaPropertiesChanged;
            Owner.VideoPipPage.OnRemoveGraph -= OnRemoveGraph;
            Owner.VideoPipPage.OnAddGraph -= UpdateCurrentPlayback;
            Owner.OnUpdateCurrentGraph1 -= UpdateCurrentPlayback;           
            Main.TryForecastVideoWindowBeforeSetChannel -= TryForecastVideoWindowBeforeSetChannel;
        }
        #endregion
        #region internal logic

        /// <summary>
        /// Static, so it is shared by every instance; the forecast handler, UpdateCurrentPlayback
        /// and the media-property handler all overwrite it.
        /// </summary>
        public static bool IsCurrentChannelInRadioMode;//current playback mode
        /// <summary>
        /// Cache of the last handled graph. It is used for the duplicate check and for filtering
        /// media-property events.
        /// </summary>
        private GraphID _PrevGraphID = GraphID.Invalid();
        private GraphDescription.EType _PrevGraphType;
        private ChannelID _PrevChannelID;

        /// <summary>
        /// hack to skip from this class,used for external logic(such as EPG-cfg,or go-to-stream from rightside)
        /// </summary>
        public static bool bSkipSwitchMode=false;
        /// <summary>
        /// Режим плеера определяется типом играющего канала
        /// </summary>
        private void TryForecastVideoWindowBeforeSetChannel( bool isRadio )
        {
            // External logic sets this flag when it drives the layout itself; in that case neither
            // the flag nor the layout changes here.
            if( bSkipSwitchMode )
                return;
            // The flag is set before the layout check, so it updates even when the panels are left
            // as they are.
            IsCurrentChannelInRadioMode = isRadio;

            var curr_mode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
            // The layout switches only when the right side shows one of the three None modes, that
            // is, no playback panel yet.
            if (curr_mode == ERightSideMode.NoneExt2 ||
                curr_mode == ERightSideMode.NoneNone ||
                curr_mode == ERightSideMode.NoneDefault)
            {
               // For example, radio in portrait gives RadioFavoriteWithEPG with RadioOnBottomEPG,
               // radio in landscape gives RadioOnRightEPG, and TV gives ChannelFavoriteWithEPG
               // with VideoEXT2.
               OwnerAppWindow.IUIMainApi_SwitchMode(
                    isRadio ? UIC.LeftSide.ELeftSideMode.RadioFavoriteWithEPG
                            : UIC.LeftSide.ELeftSideMode.ChannelFavoriteWithEPG,
                    isRadio
                        ? OwnerAppWindow.DisplayState.IsPortrait ?
                                                        UIC.RightSide.ERightSideMode.RadioOnBottomEPG
                                                        : UIC.RightSide.ERightSideMode.RadioOnRightEPG
                        : UIC.RightSide.ERightSideMode.VideoEXT2, new DlgPanelInitParams());    
            }

        }

        public void OnRemoveGraph(BaseEngine.GraphID id)
        {
            // Clearing the cached channel makes the next update for this graph id fail the
            // duplicate check, so listeners are notified again.
            if (_PrevGraphID.UnsafeID == id.UnsafeID)
            {
                _PrevChannelID = new ChannelID(); //invalidate       
            }          
        }
        public void UpdateCurrentPlayback(GraphDescription descr)
        {
            if (descr == null) return;
            // The update is skipped only when graph, type and channel all match and a current
            // engine exists that does not request total recreation. With no current engine, it
            // never skips.
            if ((_PrevGraphID.UnsafeID == descr.m_GraphID.UnsafeID) &&
                (_PrevGraphType == descr.m_Type) &&
                (_PrevChannelID.CompareIDes(descr.m_ChannelID) == 0) &&
                (Main.Engines.Current != null && (!Main.Engines.Current.Engine_IsRequestTotalRecreate())                                    
                ))
            {
                return;
            }
            _PrevGraphID = descr.m_GraphID;
            _PrevGraphType = descr.m_Type;
            _PrevChannelID = descr.m_ChannelID;
            // Listeners are still notified when this is true; it only tells them not to rearrange
            // the UI.
            bool NotChangeUi = bSkipSwitchMode ||
                OwnerAppWindow.ChannelListState.bEpgMode ||
                descr.m_Type == GraphDescription.EType.SmartPhoneCompanion||
                OwnerAppWindow.AutoHideLeftSide.bLockMode;
            EChannelTypePlaybackMode mode = EChannelTypePlaybackMode.NotExist;
            switch (descr.m_Type)
            {
                case GraphDescription.EType.FileZapping:
                    mode = EChannelTypePlaybackMode.NotExist;
                    break;
                case GraphDescription.EType.PlaybackFile:
                    mode = EChannelTypePlaybackMode.RadioFile;
                    break;
                case GraphDescription.EType.StreamPlayback:
                    mode = EChannelTypePlaybackMode.RadioStream;
                    break;
                default:
                    {
                        // The channel list is searched first; the graph's own current channel is
                        // the fallback.
                        Channel ch = ChList.ChannelList._m.FindChannel(descr.m_ChannelID);
                        if (ch==null)
                        {
                            var g = Main.GetGraph(descr.m_GraphID);
                            if (g != null)
                            {
                                ch = g.GetCurrentChannel();
                            }
                        }

                        bool isradio = ch!=null && ch.ChannelType== BaseTypes.EChannelType.ChannelTypeRadio;
                        // When TV mode is hidden by customization, radio mode is forced, even for
                        // a TV channel or an unknown channel.
                        if (Customization.Manager
                            .Current.IsHide(BaseCustom.EHideFlags.HideTvModeOnlyRadio))
                        {
                            isradio = true;
                        }

                        mode = isradio ? EChannelTypePlaybackMode.Radio : EChannelTypePlaybackMode.TV;                     
                    }
                    break ;
            }
               
            // Only RadioFile and Radio count as radio here; RadioStream, TV and NotExist set the
            // flag to false.
            IsCurrentChannelInRadioMode = (mode==EChannelTypePlaybackMode.RadioFile || mode == EChannelTypePlaybackMode.Radio) ;
            
            if (OnChannelTypePlaybackModeChange != null)
                OnChannelTypePlaybackModeChange(mode, NotChangeUi, descr.m_GraphID);
        }

        /// <summary>
        /// Режим правой панели определяется типом текущего графа(телевидение или встроенный плеер,radio и т.д.)
        /// </summary>
        /// <returns></returns>
        public static RightSide.ERightSideMode GetPlaybackVideoPanelModeOrNone()
        {            
            // TV is checked first, so TV playback gives Video2, other playback gives RadioOnRight,
            // and no playback gives NoneExt2.
            if (ProgTVMultiChannelManager._m.IsTvPlayback)
                return RightSide.ERightSideMode.Video2;
            if (ProgTVMultiChannelManager._m.IsPlayback)
                return RightSide.ERightSideMode.RadioOnRight;
            return RightSide.ERightSideMode.NoneExt2;
        }
        #endregion
        private void StaticEngineEvents_MediaPropertiesChanged(BaseEngine.GraphID graphID, BaseEngine.MediaProperties mp)
        {            
            //если изображения нет, а есть звук---> то переключаемся в режим радио-----хотя задано телевидение
            if (_PrevGraphID.Equals(graphID)==false)
                return;
            // A video PID of zero or below means radio. For example, VideoPid 0 with AudioPid 101
            // flips the mode to radio.
            var typedetect = mp.m_VideoPid <= 0;
            // Nothing changes when the detected type already matches the flag.
            if (typedetect == IsCurrentChannelInRadioMode)
                return;
            // When both PIDs are zero or below, nothing is playing yet, so the flag is left
            // unchanged.
            if ( mp.m_AudioPid >0 || mp.m_VideoPid >0)
            {
               IsCurrentChannelInRadioMode = typedetect;
                if (OnChannelTypePlaybackModeChange != null)
                {
                    var mode = typedetect ? EChannelTypePlaybackMode.Radio : EChannelTypePlaybackMode.TV;
                     // notChangeUI is passed as true, so listeners keep their layout; the radio
                     // OSD notice is shown only when switching to radio and only when a listener
                     // exists.
                     OnChannelTypePlaybackModeChange(mode, true, graphID);
                    if(typedetect)
                        OwnerAppWindow.OSD.OnSwitchToRadioChannel();
                }
            }
        }        
    }
}
