/*
 * Chooses and builds the application's top menu bar. GetCase maps the right-side mode, and for the
 * "None" right-side modes also the left-side mode, to an ECase. Create wraps one case-specific
 * menu in the common ones (app, File, View, Edit, Channels, Service, Plugins, Settings, Help), or
 * adds only the case menu when onlySpecial is true. Every entry goes through AddMenuToTop, so each
 * submenu is built by a delegate when it opens, not when the bar is built. CreateGuideMenu and
 * CreateEditMenu are two of those deferred builders.
 */
using BaseEngine;
using ChList;
using System.Windows.Forms;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide;
using UIC.RightSide.UicVOD;

namespace UIC.MenuModels.TopMenus
{
	public class RootTopMainMenu
	{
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
        /// Right-side modes not listed fall through to Options. For example, NoneNone with a VOD
        /// left side gives VOD, NoneExt2 with the channel list in EPG mode gives Guide, and
        /// otherwise Options.
        /// </summary>
        public static ECase GetCase(ELeftSideMode lpm,
            ERightSideMode vmode, UIC.AppWindows.AppWindow wnd)
        {
            switch (vmode)
            {
                case ERightSideMode.Teletext:
                    return ECase.Teletext;
                case ERightSideMode.EPG_GridNormal:
                case ERightSideMode.EPG_GridTV:
                case ERightSideMode.EPG_List:
                    return ECase.Guide;
                case ERightSideMode.Video2:
                case ERightSideMode.RadioOnRight:
                case ERightSideMode.RadioOnTop2:
                    return ECase.Playback;
                case ERightSideMode.NoneNone:
                case ERightSideMode.NoneExtOrRadio:
                case ERightSideMode.NoneExt2:
                    switch (lpm)
                    {
                        case ELeftSideMode.VOD:
                            return ECase.VOD;
                        case ELeftSideMode.ChannelList_TvRadio:
                            // wnd is read only on this path, so other mode pairs do not touch it.
                            if (wnd.ChannelListState.bEpgMode)
                                return ECase.Guide;
                            break;
                    }
                    break;
            }
            return ECase.Options;
        }
        public delegate UicMenuItemList MenuPanelItemListSourceHandler();
        /// <summary>
        /// For Options and Unknow the switch adds no case-specific menu, so onlySpecial with those
        /// cases yields nothing.
        /// </summary>
        public static void Create(UicMenuItemList list, ECase c, bool onlySpecial, bool IsChannelListPresent)
        {
            if (!onlySpecial)
            {
                // The menu named after the application is never added on iOS or OpenTV platforms.
                if (!CPC.Customization.GlobalCPC.IsAnyIOSPlatform &&
                        CPC.Customization.GlobalCPC.CpcPlatform !=
                            CPC.Customization.ECpcPlatform.OpenTV)
                {
                    if (ProgTVAppMenu.UseProgTVMenu)
                        AddMenuToTop(list, CPC.Customization.Manager.OriginalLongAppName,
                            delegate()
                            {
                                return new ProgTVAppMenu().Create(list.OwnerAppWindow);
                            });
                }
                // File is the only common menu left out on Win6Xwmp.
                if (CPC.Customization.GlobalCPC.CpcPlatform !=
                        CPC.Customization.ECpcPlatform.Win6Xwmp)
                {
                    AddMenuToTop(list, CPC.Loc.g.GetString("File"), delegate()
                    {
                        return new UicFileMenu().Create(list.OwnerAppWindow);
                    });
                }
                if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                    AddMenuToTop(list, CPC.Loc.g.GetString("View"), delegate()
                    {
                        return new UicViewMenu().Create(list.OwnerAppWindow);
                    });
                }
            }

            switch (c)
            {
                case ECase.Guide:
                    AddMenuToTop(list, CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.GuideMenu),
                        delegate()
                        {
                            return CreateGuideMenu(list.OwnerAppWindow);
                        });
                    break;
                case ECase.Playback:
                    AddMenuToTop(list, CPC.Loc.g.GetString("Options_Playback"), delegate() { return PlaybackTopMenu.Create(list.OwnerAppWindow); });
                    break;
                case ECase.VOD:
                    AddMenuToTop(list, CPC.Loc.g.GetString("VOD"), delegate()
                    {
                        UicMenuItemList res = new UicMenuItemList(list.OwnerAppWindow);
                        // A fresh VOD list is built on each open, so the top menu reflects the
                        // current VOD state.
                        UIC.RightSide.UicVOD.VodMenu.Create(res, true, null, VodMenu.EMenuType.TopMenu, null);
                        return res;
                    });
                    break;
            }

            if (!onlySpecial)
            {
                // Edit is added only when the caller reports a channel list, since CreateEditMenu
                // reads the window's channel list state.
                if (IsChannelListPresent)
                {
                    AddMenuToTop(list, CPC.Loc.g.GetString("Edit"), delegate() { return CreateEditMenu(list.OwnerAppWindow); });
                }

                AddMenuToTop(list, CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.Channels),
                    delegate() { return new UicChannelListMenu().CreateUicTopMenu(list.OwnerAppWindow); });

                // Service
                if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio))
                {
                    AddMenuToTop(list, CPC.Loc.g.GetString("Service"),
                        delegate() { return ServiceMenu.Create(list.OwnerAppWindow); });
                }

                if (PluginsMenu.IsPresent())
                    AddMenuToTop(list, CPC.Loc.g.GetString("Plugins"),
                        delegate() { return PluginsMenu.Create(list.OwnerAppWindow); });

                // Options menu
                AddMenuToTop(list, CPC.Loc.g.GetString("Settings"), delegate() { return SettingsMenu.Create(list.OwnerAppWindow); });

                // Help menu
                if (!ProgTVAppMenu.UseProgTVMenu)
                    AddMenuToTop(list, CPC.Loc.g.GetString("Help"), delegate() { return new UicHelpMenu().Create(list.OwnerAppWindow); });
            }
        }
        /// <summary>
        /// Adds an item with no click action and hooks its opening event to run sourceFunc. The
        /// submenu is rebuilt on every open from state at that moment, such as whether anything is
        /// playing. PlaybackTopMenu also uses this helper.
        /// </summary>
        internal static void AddMenuToTop(UicMenuItemList list, string text,
            MenuPanelItemListSourceHandler sourceFunc)
        {
            UicMenuItem mi = list.AddProcItem(text, null);
            mi.OpeningEventProc += new UicMenuItem.OpeningEventHandler(
                delegate(UicMenuItem parent)
                {
                    return sourceFunc();
                });
        }
        private static UicMenuItemList CreateGuideMenu(UIC.AppWindows.AppWindow wnd)
        {
            UicMenuItemList retval = new UicMenuItemList(wnd);
            // Without a RightSideManager the Guide menu opens empty.
            if (wnd.RightSideManager != null)
            {
                // Only EPG_List gets the list menu. Every other mode, including both grid modes,
                // gets the grid menu.
                if (wnd.RightSideManager.RightSideMode ==
                        ERightSideMode.EPG_List)
                {
                    GenEpgContextMenus.CreateEpgListTopMenu(
                        null, retval);
                }
                else
                {
                    GenEpgContextMenus.CreateEpgGridTopMenu(
                        null, retval);
                }
            }
            return retval;
        }

        private static UicMenuItemList CreateEditMenu(UIC.AppWindows.AppWindow wnd)
        {
            Node own = wnd.ChannelListState.CurrentNode;
            ChannelTree cur_tr = ChList.ChannelList._m.GetCurrentTree();
            bool bSearch = wnd.AppWindowSearchManager.IsSearchModeVisible();

            // Starts as an empty array so the Edit menu still receives a non-null group list when
            // there is no current tree and Info_GetCaps is not called.
            ChList.Tree.EGroupType[] gt = new ChList.Tree.EGroupType[0];
            ChList.EListCaps caps = cur_tr != null
                ? cur_tr.Info_GetCaps(own, bSearch, out gt)
                : EListCaps.none;
            return new UicEditTopMenu().Create(wnd, caps, gt, cur_tr,
                bSearch, own);
        }
    }
}
