/*
 * Connects an app window to its channel search text panel and remembers the last search text and
 * mode across panel lifetimes. InitSearchTextPanelModel wraps the panel controller, restores a
 * remembered search, and subscribes to mode changes and to channel or file switches;
 * OnBeforeDestroySearchTextPanelModel removes those handlers and drops the panel. While a panel
 * lives, _LastMode and _LastText track it, and they are copied into _PrevSearchMode and
 * _PrevSearchText when search is turned off or a channel is set, which is what the next Init
 * restores. CommonDoSearch routes the search key either to the channel panel path or to the VOD
 * left menu, depending on the panel's source mode.
 */
using ChList;
using CPC;
using CPC.Engines;
using UIC.AppWindows;
using UIC.Engines;
using UIC.Engines.Timeline;
using UIC.Engines.VOD;
using UIC.EPG;
using UIC.EPG.Lib;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.Managers;
using UIC.Managers.Search;
using UIC.PlatformDepended;
using UIC.RightSide;
using UIC.UIElementModels.SearchPanel;
using BaseTypes;
using System;
using UIC.UIElementModels.VodLeftMenu;
using UIC.RightSide.UicVOD;

namespace UIC.Managers
{
    public class ChannelSearchManager
    {
        /// <summary>
        /// Null before InitSearchTextPanelModel and after OnBeforeDestroySearchTextPanelModel.
        /// </summary>
        ChannelsSearchTextPanelModelOwner PanelModelOwner;

        /// <summary>
        /// Remembered search, restored by the next Init only when its text is non-empty.
        /// </summary>
        SearchTextPanelController.ESearchMode _PrevSearchMode = SearchTextPanelController.ESearchMode.Disabled;
        string _PrevSearchText = "";



        private AppWindow OwnerAppWindow;

        /// <summary>
        /// Live values from the current panel; _LastMode only takes non-Disabled modes, so it keeps
        /// the last active mode.
        /// </summary>
        SearchTextPanelController.ESearchMode _LastMode = SearchTextPanelController.ESearchMode.Disabled;
        string _LastText = "";


        public ChannelSearchManager(AppWindow o)
        {
            OwnerAppWindow = o;
        }

        /// <summary>
        /// Each call creates a new panel owner and adds both handlers; without
        /// OnBeforeDestroySearchTextPanelModel in between, Main.OnSetChannelOrFile would get this
        /// handler twice.
        /// </summary>
        public void InitSearchTextPanelModel(SearchTextPanelController stp)
        {
            PanelModelOwner = new ChannelsSearchTextPanelModelOwner(stp, OwnerAppWindow);

            // An empty remembered text restores nothing, even when a mode was saved.
            if (!string.IsNullOrEmpty(_PrevSearchText))
            {
                stp.Restore(_PrevSearchText, _PrevSearchMode);
            }

            // Live tracking restarts empty, while the remembered values stay until the next mode
            // change or channel set.
            _LastMode = SearchTextPanelController.ESearchMode.Disabled;
            _LastText = "";

            stp.SearchModeChanged += SearchModeChange;
            Main.OnSetChannelOrFile += Main_OnSetChannelOrFile;
        }

        /// <summary>
        /// Needs Init to have run, since PanelModelOwner is dereferenced directly.
        /// </summary>
        public void SetSearchControlOwner(ISearchTextPanelOwner owner)
        {
            PanelModelOwner.SearchTextPanelController.SetOwner(owner);
        }

        public void OnBeforeDestroySearchTextPanelModel()
        {

            Main.OnSetChannelOrFile -= Main_OnSetChannelOrFile;

            if (PanelModelOwner != null)
            {
                PanelModelOwner.SearchTextPanelController.SearchModeChanged -= SearchModeChange;
                PanelModelOwner.OnDestroy();
            }

            PanelModelOwner = null;

        }
        /// <summary>
        /// search is false when search is switched off, and only then is the live state committed;
        /// e.g. typing "news" and leaving search stores that mode and "news" for the next Init.
        /// </summary>
        void SearchModeChange(bool search)
        {
            if (PanelModelOwner.SearchTextPanelController.SearchMode != SearchTextPanelController.ESearchMode.Disabled)
            {
                _LastMode = PanelModelOwner.SearchTextPanelController.SearchMode;
            }
            _LastText = PanelModelOwner.GetText();

            if (!search)
            {
                _PrevSearchMode = _LastMode;
                _PrevSearchText = _LastText;
            }
        }

        /// <summary>
        /// Commits the search on every channel or file switch; with no panel alive, the last
        /// tracked values are committed again unchanged.
        /// </summary>
        void Main_OnSetChannelOrFile(Channel channel, string fname, BaseEngine.ESetChildChannelMode mode)
        {
            if (PanelModelOwner != null)
            {
                if (PanelModelOwner.SearchTextPanelController.SearchMode != SearchTextPanelController.ESearchMode.Disabled)
                {
                    _LastMode = PanelModelOwner.SearchTextPanelController.SearchMode;
                }
                _LastText = PanelModelOwner.GetText();
            }

            _PrevSearchMode = _LastMode;
            _PrevSearchText = _LastText;
        }

        public bool IsSearchModeVisible()
        {
            return PanelModelOwner != null && (PanelModelOwner.SearchMode != SearchTextPanelController.ESearchMode.Disabled);
        }

        public bool BackPressed()
        {
            return PanelModelOwner != null && PanelModelOwner.BackPressed();
        }

        public string GetCurrentText()
        {
            if (PanelModelOwner != null)
            {
                return PanelModelOwner.GetText();
            }

            return "";
        }

        public bool IsVodFilterSource
        {
            get
            {
                return
                    PanelModelOwner != null
                    && PanelModelOwner.SourceMode == ChannelsSearchTextPanelModelOwner.ESearchSource.VodFilter;
            }
        }

        /// <summary>
        /// With no panel or a Normal source, an EPG or Scheduler right side turns the key into the
        /// SearchMode command, and hidden number search without an active search does nothing.
        /// Otherwise the channel list is opened first and the search button is queued. A VodFilter
        /// source takes the else branch.
        /// </summary>
        public void CommonDoSearch(UICKeyEventArgs args)
        {

            if (PanelModelOwner == null
                || PanelModelOwner.SourceMode == ChannelsSearchTextPanelModelOwner.ESearchSource.Normal)
            {

                if ((RightSideMode.IsEpgPanel(OwnerAppWindow.RightSideManager.RightSideMode)
                    || OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Scheduler))
                {
                    OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
                    return;
                }

                if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.SearchByNumber)
                    && (OwnerAppWindow.IUIMainApi_IsSearchMode() == false))
                {
                    return;
                }

                // Switches the left side to the TV/radio channel list, with BoolParam set, when it
                // is not already a channel list.
                if (!LeftSideMode.IsChannelList(OwnerAppWindow.IUIMainApi_GetMenuMode()))
                {
                    LeftSideInitParams impl = new LeftSideInitParams();
                    impl.BoolParam = true;
                    OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, ERightSideMode.NoChange, impl);
                }

                // Queued on the UI thread; PanelModelOwner is checked again inside because the
                // panel may be destroyed before the callback runs.
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    UILog.Log(" >OnSearchButton");
                    try
                    {
                        if (PanelModelOwner != null)
                        {
                            PanelModelOwner.OnSearchButton(args);
                        }
                    }
                    catch (Exception e)
                    {
                        UILog.Log("OnSearchButton Error " + e.ToString());
                    }
                });
            }
            else
            {

                // With a visible search the key goes to the VOD left menu model; otherwise, if
                // that model exists, the panel's own search button handler is queued.
                if (IsSearchModeVisible())
                {
                    UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch.OnSearchButton();
                }
                else
                {
                    if (UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
                    {
                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            UILog.Log(" >OnSearchButton");
                            if (PanelModelOwner != null)
                            {
                                PanelModelOwner.OnSearchButton(args);
                            }
                        });
                    }
                }
            }
        }

        public void OnCloseByTimer()
        {
        }

        public void OnAnyKey()
        {
            if (PanelModelOwner != null)
            {
                PanelModelOwner.OnAnyKey();
            }
        }

        public bool IsNeedSearchButton()
        {
            return PanelModelOwner != null && PanelModelOwner.ISearchTextPanelOwner_IsNeedSearchButton();
        }

        /// <summary>
        /// False on LG webOS and HbbTV; on other platforms it follows InputTypeManager.bRcPressent.
        /// </summary>
        public bool IsNeedSearchOptionsButton()
        { 

            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.CpcPlatformKeyEnum.LG_WEB_OS)
            {
                return false;
            }

            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.CpcPlatformKeyEnum.HBBTV)
            {
                return false;
            }

            return InputTypeManager.bRcPressent;
        }

        /// <summary>
        /// True when the visible search panel took the menu key; false leaves it to the caller.
        /// </summary>
        public bool OnMenu()
        {
            if (!IsSearchModeVisible())
            {
                return false;
            }

            PanelModelOwner.ISearchTextPanelOwner_OnMenu();
            return true;
        }
    }
}
