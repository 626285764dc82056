
/*
 * Defines the mode and command vocabularies shared by the menu (left) panel and the video panel,
 * and the IUIMainApi contract through which other code switches those modes, sends panel commands
 * and navigates back. VideoTapMode and PanelsLayoutManager reach it through MainUIManager._m: they
 * read the current menu and video modes and request mode switches.
 */
namespace CPC.UI
{
    public enum EVideoPanelMode
    {
        Unknow,
        NoneNone, 
        NoneExt,
        EPG_GridNormal, //обычный, широкий, EVideoPanelMode.EVideoPanelModeEpg
        EPG_GridTV, //режим EPG-телека
        EPG_List,  //(бывший СвернутыйЭпг) режим EPG-телека
        ChannelsRelations,
        Scheduler,
        Teletext,
        Video2,
        RadioOnRight,
        RadioOnTop2,
        /// <summary>
        /// Passed to IUIMainApi_SwitchMode when only the menu panel should change; VideoTapMode
        /// uses it to hide or show the menu while leaving the video panel as it is.
        /// </summary>
        NoChange,
        FullscreenSwitch,
        VOD
    }

    /// <summary>
    /// Identifies which dialog button triggered a back or close, so IUIMainApi_Back can tell an OK
    /// from a Cancel or one of the two custom buttons that pages such as AppRegistrationPage
    /// define.
    /// </summary>
    public enum EMenuPanelDialogButton { Unknow, OK, Cancel, Custom, SecondCustom}

    public enum EMenuPanelCommands
    {
        None,
        BackFocusToMenuPanel,
        Resize,
        FocusToLastItem,
        FocusToFirstItem,
        OpenFirstItem,
        OpenStrictByMaskOrFirstItem,
        NoTasks,
        AnyTasks,
        FavoritesSwitch,
        RefreshChannelList,
        UpdateListEditMode,
        Teletext_InitMenuAfterVideoPanel,
        Teletext_UpdateSubPages,
        Teletext_UpdateCodepageButton
    }

    public enum EVideoPanelsCommands
    {
        Now,
        Focus,
        SearchMode,
        DisableSearchMode,
        Equalizer,
        UpdateEpgAfterSetLanguage,
        Relation_StrictAutoSet,
        Relation_NotStrictAutoSet,
        Relation_OffsetForAll,
        Relation_Reset,
        Relation_RelationsMode,
        Relation_TimeOffset,
        Epg_UpdateZoom,
        Epg_UpdateDescription,
        Teletext_Home
    }

    /// <summary>
    /// Sub-mode of the menu panel, read back through IUIMainApi_GetMenuSubMode and carried in
    /// MenuPanelInitParams.MenuMode when the left panel mode is Menu.
    /// </summary>
    public enum EMenuMode
    {
        None,
        MainMenu, //Options
        ChannelContext, ChannelContext_Edit, ChannelContext_Playback, ChannelListContext, ChannelFolderContext, HistoryContext, //Context menu 
        ChannelSubStreams, ChannelSubtitles,//Sub menu
        EpgLanguage,
        Video2,
        Audio, 
        AudioStreams, 
        Ratio, 
        LetterBox,  //Context menu 
        ChannelList_RatioForAll, ChannelList_SortBy, ChannelList_GroupBy, ChannelList_Numbers, ChannelList_LogoStyle, //Sub menu
        ChannelLongPressMenu,
        EpgToolsMenu_List, EpgToolsMenu_Grid, //Context menu 
        OptionsRoot,
        EpgGridZoom, EpgGridStyle, //Context menu 
        CustomSubMenu1,
        CustomSubMenu2,
        CustomSubMenu3,
        MultiFavoritesList,
        MultiFavoritesRenameList,
        WinGraphCodecList,
        PluginsListMenu,
        TeletextLanguages, 
        RESERVED_FOR_SUBLIST_IN_PARAM2
    }

    //0 -возращать назад
    //1 - не возращать назад
    //2 - только вверх на одни уровень самого левого меню.
    //3 - нормально плюс нежелательное открытие меню 
    public enum EBackType
    {
        Normal, NotExit, UpToNextMenuLevel, NormalAndNoCloseMessageBox
    }

    public interface IUIMainApi
    {
        void IUIMainApi_SetMenuCaption(string s);
        /// <summary>
        /// Switches the left panel and the video panel in one call. Callers in VideoTapMode pass
        /// either a new MenuPanelInitParams or null as imps, so the params object is treated as
        /// optional.
        /// </summary>
        void IUIMainApi_SwitchMode(ELeftPanelMode panelmode, EVideoPanelMode vmode, MenuPanelInitParams imps);

        void IUIMainApi_ClearDialogHistory();
       
        ELeftPanelMode IUIMainApi_GetMenuMode();
        EMenuMode IUIMainApi_GetMenuSubMode();

        void IUIMainApi_DoSearch();

        bool IUIMainApi_IsSearchMode();

        /// <summary>
        /// isHardwareButton defaults to false, so calls that omit it are treated as coming from
        /// on-screen controls.
        /// </summary>
        void IUIMainApi_Back(EBackType bt, EMenuPanelDialogButton btn, bool isHardwareButton=false);
        void IUIMainApi_DoContextMenu();

        int IUIMainApi_GetEpgChListPanelWidth();
        int IUIMainApi_GetChListPanelWidth();


        void IUIMainApi_ApplyMenuPanelResult(MenuPanelResult mr);

        void IUIMainApi_UpdateMenuPanelView();

        string IUIMainApi_GetDefaultVideoPanelCaption();
        EVideoPanelMode IUIMainApi_VideoPanel_GetMode();

        /// <summary>
        /// Returns a bool, unlike the video panel command below, so the caller can learn whether
        /// the menu panel acted on the command.
        /// </summary>
        bool IUIMainApi_SendMenuPanelCommand(EMenuPanelCommands cmd);
        void IUIMainApi_SendVideoPanelCommand(EVideoPanelsCommands cmd);

        void IUIMainApi_ApplyNewScale();
        void IUIMainApi_AnyEventForNotSleep();
    }
}
