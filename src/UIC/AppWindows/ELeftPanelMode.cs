/*
 * Names every left menu panel mode in blocks of 256, and the high byte tells the group. 0x100
 * holds the channel lists, 0x200 the option pages, and 0x300 the sources, properties, dialogs and
 * other pages. LeftPanelMode.IsOptionsOrMenu relies on this layout, and
 * SavedBundleMenuPanelInitParams stores these values as ints.
 */
namespace UIC.AppWindows
{
  public  enum ELeftPanelMode
  {
    /// <summary>
    /// Unknow is the state before any mode is set and after OnReset, so the next SetMode2 never
    /// counts as a repeat of the same mode.
    /// </summary>
    Unknow            = 0,
    None              = 1,
    NoneButHiding     = 2,
    
    ChannelList_TvRadio = 256,
    ChannelList_History = 257,

    /// <summary>
    /// The options run from 512 (Options_UI) to 536 (Options_ParentControl). Each one keeps 0x200
    /// as its high byte, which IsOptionsOrMenu tests.
    /// </summary>
    Options_UI = 256 * 2,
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
    Options_AppData,
    Options_ParentControl,

    /// <summary>
    /// This block runs up to 823 (JALDEBEX_VODSearch) and stays below 1024, inside 0x300.
    /// </summary>
    TvSources =         256 * 3,
    ChannelList_Undelete,
    ChannelList_Properties,
    ChannelList_RemoveChannelsFromBase,

    /// <summary>
    /// Menu is 772. IsOptionsOrMenu checks it by name because its high byte is 0x300.
    /// </summary>
    Menu,

    IPTV_Properties,
    IPTV_GenUrl,
    IPTV_PelroFen,
    IPTV_VodList,
    IPTV_VodFilesFolder,
    IPTV_Tricolor,
    IPTV_IptvOrg,
    
    LocalFolderProperties,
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

    /// <summary>
    /// 796 equals the previous member plus one, as do the pins at 797 and 800. Adding a member
    /// above one of them makes two names share a value, and the compiler does not reject that.
    /// </summary>
    DebugInfo2 = 256*3+28,

    ChannelSearching = 256*3+29,
    BlindSearchParams,
    Sat2IpProperties,

    SchedulerCommandsMenu = 256*3+32,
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
    /// <summary>
    /// Options_Modules works out to 812, in the 0x300 block, so IsOptionsOrMenu returns false for
    /// it despite its prefix.
    /// </summary>
    Options_Modules,
    MeldaTra_Playback,
    MeldaTra_ChannelList,
    MeldaTra_ParentControl,
    MeldaTra_PositionerCommandsDialog,
    ChannelProperties,
    NewVersionNotify, 
    AccessAuthentication,
    PresetupOnFirstStart,
    
    LeftMenuEpgList,
    JALDEBEX_AppOptions,
    JALDEBEX_VODSearch,
  }
}
