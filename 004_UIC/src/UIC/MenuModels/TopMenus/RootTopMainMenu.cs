/*
 * Builds the top-level menu bar as a row of items whose submenus are created only when opened.
 * GetCase classifies the window's current left and right side modes into a case. Create adds the
 * common menus (application, File, View, Edit, Channels, Service, Plugins, Settings, Help) around
 * one case-specific menu for guide, playback or VOD. Each entry goes through AddMenuToTop, which
 * stores a factory delegate instead of building the submenu. The factories capture the list and
 * read its OwnerAppWindow only when they run.
 */
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Storage;
using UIC.MenuModels;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide.UicVOD;

namespace UIC.MenuModels.TopMenus
{
    public class RootTopMainMenu
    {
        /// <summary>
        /// Result of GetCase. Options and Teletext add no case-specific menu in Create.
        /// </summary>
        public enum ECase
        {
            Unknow,
            Options,
            Playback,
            Guide,
            Teletext,
            VOD
        }
        
        /// <summary>
        /// A factory that returns a freshly built submenu; AddMenuToTop stores one of these for
        /// each top entry.
        /// </summary>
        public delegate UicMenuItemList MenuPanelItemListSourceHandler();
        public static ECase GetCase(LeftSide.ELeftSideMode lpm, RightSide.ERightSideMode vmode, AppWindows.AppWindow wnd)
        {
            // The right side mode decides first, and only the three None modes look at the left
            // side. Example: NoneNone with the channel list in EPG mode gives Guide. With the
            // channel list not in EPG mode, the switch breaks out and the result is Options.
            switch (vmode)
            {
                case RightSide.ERightSideMode.Teletext: return ECase.Teletext;
                case RightSide.ERightSideMode.EPG_GridNormal:
                case RightSide.ERightSideMode.EPG_GridTV:
                case RightSide.ERightSideMode.EPG_List: return ECase.Guide;
                case RightSide.ERightSideMode.Video2:
                case RightSide.ERightSideMode.RadioOnRight:
                case RightSide.ERightSideMode.RadioOnTop2: return ECase.Playback;
                case RightSide.ERightSideMode.NoneNone:
                case RightSide.ERightSideMode.NoneExtOrRadio:
                case RightSide.ERightSideMode.NoneExt2:
                    if (lpm == LeftSide.ELeftSideMode.ChannelList_TvRadio)
                    {
                        if (wnd.ChannelListState.bEpgMode)
                            return ECase.Guide;
                    }
                    else if (lpm == LeftSide.ELeftSideMode.VOD)
                        return ECase.VOD;
                    break;
            }

            return ECase.Options;
        }

        /// <summary>
        /// onlySpecial limits the bar to the case-specific menu. IsChannelListPresent controls
        /// whether the Edit menu is added.
        /// </summary>
        public static void Create(UicMenuItemList list, ECase c, bool onlySpecial, bool IsChannelListPresent)
        {
            #region TopLevel

            if (!onlySpecial)
            {
                // The application menu comes first, and only when UseProgTVMenu is set and the
                // platform is neither iOS nor Android.
                if (!GlobalCPC.IsAnyIOSPlatform && CPC.Customization.GlobalCPC.CpcPlatform != GlobalCPC.EApp.Android && ProgTVAppMenu.UseProgTVMenu)
                    AddMenuToTop(list, Manager.OrigenalLongAppName,
                        delegate()
                        {
                            return new ProgTVAppMenu().Create(list.OwnerAppWindow);
                        });
                if (CPC.Customization.GlobalCPC.CpcPlatform != GlobalCPC.EApp.XBox)
                    AddMenuToTop(list, CPC.Loc.g.GetString("File"),
                        delegate()
                        {
                            return new UicFileMenu().Create(list.OwnerAppWindow);
                        });
                if (GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                    AddMenuToTop(list, CPC.Loc.g.GetString("View"),
                        delegate()
                        {
                            return new UicViewMenu().Create(list.OwnerAppWindow);
                        });
                }
            }

            // The case-specific menu sits between View and Edit in the bar order.
            switch (c)
            {
                case ECase.Guide:
                    AddMenuToTop(list, Manager.Current.GetStringValue(BaseCustom.EString.GuideMenu),
                        delegate()
                        {
                            return CreateGuideMenu(list.OwnerAppWindow);
                        });
                    break;
                case ECase.Playback:
                    AddMenuToTop(list, CPC.Loc.g.GetString("Options_Playback"),
                        delegate()
                        {
                            return PlaybackTopMenu.Create(list.OwnerAppWindow);
                        });
                    break;
                case ECase.VOD:
                    AddMenuToTop(list, CPC.Loc.g.GetString("VOD"),
                        delegate()
                        {
                            UicMenuItemList sublist = new UicMenuItemList(list.OwnerAppWindow);
                            // The VOD entry builds into a new sublist, because VodMenu.Create
                            // fills a list it is given instead of returning one.
                            VodMenu.Create(sublist, true, null, VodMenu.EMenuType.TopMenu, null);
                            return sublist;
                        });
                    break;
                default:
                    break;
            }
            if (!onlySpecial)
            {
                if (IsChannelListPresent)
                    AddMenuToTop(list, CPC.Loc.g.GetString("Edit"),
                        delegate()
                        {
                            return CreateEditMenu(list.OwnerAppWindow);
                        });
                AddMenuToTop(list, Manager.Current.GetStringValue(BaseCustom.EString.Channels),
                    delegate()
                    {
                        return new UicChannelListMenu().CreateUicTopMenu(list.OwnerAppWindow);
                    });
                if (!Manager.Current.IsHide(BaseCustom.EHideFlags.HideTvModeOnlyRadio))
                    AddMenuToTop(list, CPC.Loc.g.GetString("Service"),
                        delegate()
                        {
                            return ServiceMenu.Create(list.OwnerAppWindow);
                        });
                if (PluginsMenu.IsPressent())
                    AddMenuToTop(list, CPC.Loc.g.GetString("Plugins"),
                        delegate()
                        {
                            return PluginsMenu.Create(list.OwnerAppWindow);
                        });
                AddMenuToTop(list, CPC.Loc.g.GetString("Settings"),
                    delegate()
                    {
                        return SettingsMenu.Create(list.OwnerAppWindow);
                    });
                // When the application menu is in use, Help lives there, so the separate Help menu
                // is skipped.
                if (!ProgTVAppMenu.UseProgTVMenu)
                    AddMenuToTop(list, CPC.Loc.g.GetString("Help"),
                        delegate()
                        {
                            return new UicHelpMenu().Create(list.OwnerAppWindow);
                        });
            }
            #endregion
        }

        /// <summary>
        /// The top item has no action of its own. Its OpeningEventProc handler calls sourceFunc and
        /// returns that list as the submenu content.
        /// </summary>
        internal static void AddMenuToTop(UicMenuItemList list, string text, MenuPanelItemListSourceHandler sourceFunc)
        {
            list.AddProcItem(text, null).OpeningEventProc += delegate(UicMenuItem parent)
                {
                    return sourceFunc();
                };
        }

        #region MakeSubList
        static UicMenuItemList CreateGuideMenu(AppWindows.AppWindow wnd)
        {
            UicMenuItemList ret = new UicMenuItemList(wnd);
            // Without a right side manager the guide menu is empty. The EPG list mode gets the
            // list menu, and every other mode gets the grid menu.
            if (wnd.RightSideManager != null)
            {
                if (wnd.RightSideManager.RightSideMode == RightSide.ERightSideMode.EPG_List)
                    GenEpgContextMenus.CreateEpgListTopMenu(null, ret);
                else
                    GenEpgContextMenus.CreateEpgGridTopMenu(null, ret);
            }

            return ret;
        }

        static UicMenuItemList CreateEditMenu(AppWindows.AppWindow wnd)
        {
            ChList.Node rcl = wnd.ChannelListState.CurrentNode;
            ChList.ChannelTree t = ChList.ChannelList._m.GetCurrentTree();
            bool bsearch = wnd.AppWindowSearchManager.IsSearchModeVisible();
            // groupTypes starts as an empty array so it is never null when no tree is loaded. In
            // that case caps is zero as well.
            ChList.Tree.EGroupType[] groupTypes = new ChList.Tree.EGroupType[0];
            ChList.EListCaps caps = t != null ? t.Info_GetCaps(rcl, bsearch, out groupTypes) : (ChList.EListCaps)0;
            return new UicEditTopMenu().Create(wnd, caps, groupTypes, t, bsearch, rcl);
        }
        #endregion

    }
}
