/*
 * Lists every page the left (menu) panel can show and saves and restores which page was open.
 * SaveInstanceState writes the mode, and for the Menu mode its sub-mode, as integers into a
 * MyBundle, and keeps the whole MenuPanelInitParams object in a static field. RestoreInstanceState
 * reads the integers back and prefers that in-memory object over the one the caller supplies. A
 * restore with no prior save yields the Menu mode with the MainMenu sub-mode.
 */
using CPC.UI;
using UIC.LeftMenuPages;
using UIC.PopupDialogs;


namespace CPC.UI
{
    /// <summary>
    /// Unknow is the first member, so it is the value of a default or zeroed ELeftPanelMode. None
    /// and NoneButHiding are the modes in which the interface is removed or shown only as an extra
    /// panel.
    /// </summary>
    public enum ELeftPanelMode
    {
        Unknow,
        None, //интерфейс полностью убран, либо он показан в виде дополнительной панели
        NoneButHiding, //интерфейс полностью убран, либо он показан в виде дополнительной панели
        ChannelList_TvRadio,
        ChannelList_History,
        ChannelList_Undelete,
        ChannelList_Properties,
        Options_UI,
        Options_ChannelList,
        Options_Controls,
        Options_Controls_Bind,
        Options_AudioParams,
        Options_AudioCodecs,
        Options_Subtitles,
        Options_VideoGeo,
        Options_VideoColor,
        Options_VideoCodecs,
        Options_Video3D,
        Options_Debug,
        Options_Player,
        Options_Codecs,
        Options_Timeshift,
        Options_Record,
        Options_Scanner,
        Options_Scheduler,
        Options_Debug_MediaCodecs,
        Options_MeldaTraOsdOptions,
        Options_MeldaTraGuide,
        Options_ResetAppConfics,
        Options_Network,

        TvSources,
        Menu,
        IPTV_Properties,
        IPTV_GenUrl,
        IPTV_PelroFen,
        IPTV_VodList,
        IPTV_Tricolor,
        XtreamCustom,
        DVB_OverIP,
        M3U_Template,
        OTTProperties,

        LnbProperties,
        SatPositionsProperties,
        PositionerProperties,
        DVBTunerProperties,

        InternetTVProperties,
        YoutubeProviderProperties,
        ProgMediaClientProperties,
        UpdatingStatus,

        AboutMe,
        AppRegistration,
        AboutMe_Credits,
        ExportImport,
        ParentControlOptions,
        DebugInfo2,

        ChannelSearching,
        BlindSearchParams,
        Sat2IpProperties,

        SchedulerCommandsMenu,
        ChannelsRelationsCommandMenu,
        GlobalGuideLinks,
        WaitingUpdateOfList,

        WaitingSavingData,
        TeletextMenu,
        
        VOD,
        VODInfo,

        MeldaTra_TvSourcesAdvanced,
        MeldaTra_DoBack,
        MeldaTra_TvRecordFormatWmv,
        MeldaTra_TransponderList,

        Options_Modules,
        MeldaTra_Playback,
        MeldaTra_ChannelList,
        MeldaTra_ParentControl,
        MeldaTra_PositionerCommandsDialog,
        ChannelProperties,
        NewVersionNotify,
        AccessAuthentication
    };

}

namespace UIC.UIManager
{
    /// <summary>
    /// Saved state lives in two places: plain integers in the bundle and one params object in a
    /// static field. Both must be read together on restore.
    /// </summary>
    internal class SavedBundleMenuPanelInitParams
    {
        /// <summary>
        /// Holds a reference to the last non-null params passed to SaveInstanceState. It is kept in
        /// process memory and is never written into the bundle.
        /// </summary>
        static MenuPanelInitParams _SavedInitParam;
        
        public static void SaveInstanceState(UIC.UIElementModels.MyBundle state, ELeftPanelMode MenuPanelMode, MenuPanelInitParams p)
        {
            state.PutInt("MenuPanelMode", (int)MenuPanelMode);

            if (p != null)
            {
                _SavedInitParam = p;
                if (MenuPanelMode == ELeftPanelMode.Menu)
                {
                    // Only the Menu mode stores a sub-mode in the bundle. For other modes the
                    // params survive only through _SavedInitParam.
                    state.PutInt("MenuMode", (int)p.MenuMode);
                }
            }
        }

        /// <summary>
        /// With no saved mode, this falls back to the main Menu. For the Menu mode, a null imps is
        /// replaced by new params, because MenuMode is written to it.
        /// </summary>
        public static ELeftPanelMode RestoreInstanceState(UIC.UIElementModels.MyBundle state, ref MenuPanelInitParams imps)
        {
            int MenuPanelMode = state.GetInt("MenuPanelMode", (int)ELeftPanelMode.Menu);
            
            // A saved object replaces whatever imps the caller passed in, for every mode and not
            // only Menu.
            if (_SavedInitParam != null)
            {
                imps = _SavedInitParam;
            }

            if (MenuPanelMode == (int)ELeftPanelMode.Menu && imps == null) imps = new MenuPanelInitParams();
            // imps may be the shared _SavedInitParam object, so this write also changes the static
            // copy. Example: saving Menu with ChannelContext puts two ints in the bundle, and
            // restoring returns Menu with imps.MenuMode set back to ChannelContext.
            if (MenuPanelMode == (int)ELeftPanelMode.Menu) imps.MenuMode =  (EMenuMode)state.GetInt("MenuMode", (int)EMenuMode.MainMenu);

            return (ELeftPanelMode)MenuPanelMode;
        }
    }

}
