/*
 * Names the kinds of menu a Menu-mode left panel can show. The value is carried in
 * MenuPanelInitParams.MenuMode.
 */
namespace UIC.AppWindows
{
  public enum EMenuMode
  {
    /// <summary>
    /// Values count up from 0 in declaration order and are saved in the bundle as ints, so
    /// reordering changes which menu a restored state opens.
    /// </summary>
    None,

    MainMenu,

    ChannelContext,
    ChannelContext_Edit,
    ChannelContext_Playback,

    ChannelListContext,
    ChannelFolderContext,

    HistoryContext,

    ChannelSubStreams,
    ChannelSubtitles,
    EpgLanguage,

    Video2,
    Audio,
    AudioStreams,
    Ratio,

    LetterBox,

    ChannelList_RatioForAll,
    ChannelList_SortBy,
    ChannelList_GroupBy2,
    ChannelList_Numbers,
    ChannelList_LogoStyle,
    ChannelList_DislikedFunctions,

    ChannelLongPressMenu,
    EpgToolsMenu_List,
    EpgToolsMenu_ShortList_OnlyForEvent,
    EpgToolsMenu_Grid,

    OptionsRoot,

    EpgGridZoom,
    EpgGridStyle,

    CustomSubMenu1,
    CustomSubMenu2,
    CustomSubMenu3,

    MultiFavoritesList,
    MultiFavoritesRenameList,

    WinGraphCodecList,
    PluginsListMenu,
    TeletextLanguages,

    RESERVED_FOR_SUBLIST_IN_PARAM2,
  }
}
