/*
 * Builds the context menu for a whole channel list, as opposed to one node, and provides static
 * helpers used by the other menus. Create queries the tree's whole-list caps once. It then appends
 * sections in a fixed order: select mode, layout, group and sort, repeat and shuffle, styles,
 * dislikes, page resize, clearing history or most-popular, then properties. Most actions flip a
 * static option flag. In page mode many of them then navigate back one menu level so the page
 * closes. MainGetSelectedNodes is also called by the single-node and folder menus.
 */
using System.Collections.Generic;
using BaseTypes;
using UIC.AppWindows;
using CPC;
using CPC.Customization;
using UIC.LeftSide;
using UIC.PlatformDepended;
using ChList;
using BaseEngine;
using Tools;
using UIC.MultiChannel;
using UIC.RightSide;
using UIC.MenuModels.PageMenus;
using static CPC.PlatformDepended;
using UIC.MenuModels.TopMenus;
using Tree = ChList.Tree;

namespace UIC.MenuModels.PopupContextMenus
{
    class ChannelListContextMenu
    {
        #region Init

        #region Var

        /// <summary>
        /// When true, the select item is offered and most actions navigate back one menu level
        /// after running.
        /// </summary>
        private bool _bPageMode;

        #endregion

        #region Constructor

        public ChannelListContextMenu(bool isPageMode)
        {
            _bPageMode = isPageMode;
        }

        #endregion Constructor

        #endregion Init

        public UicMenuItemList Create(AppWindow wnd, ChannelTree tree)
        {
            UicMenuItemList res = new UicMenuItemList(wnd);

            #region Select mode

            if (_bPageMode && GlobalUI.bPossibleChListSelectMode)
            {
                if (GlobalUI.bPossibleChListSelectMode)
                {
                    // In page mode the page is closed first, then edit mode is toggled starting at
                    // the window's current node.
                    res.Add(new UicMenuItem(res.OwnerAppWindow, Loc.g.GetString("Select"), () =>
                    {
                        if (_bPageMode)
                            res.OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                        res.OwnerAppWindow.EditModeManager.Enable(!res.OwnerAppWindow.EditModeManager.Enabled, res.OwnerAppWindow.ChannelListState.CurrentNode);
                    }
                    ));
                }
            }

            #endregion Select mode

            #region Layouts

            Tree.EGroupType[] groups = new Tree.EGroupType[0];
            // A null tree gives LcNothing and an empty group array, so AddGroupAndSort adds no
            // group-by item.
            EListCaps caps = (tree == null) ? EListCaps.LcNothing : tree.Info_GetCaps(null, false, out groups);

            // Lists made only of radio or audio-file sources, and a null tree, skip both the
            // layout and the style sections.
            bool bIsOnlyRadioAndFiles = IsOnlyRadioAndFiles(tree);
            if (!bIsOnlyRadioAndFiles)
            {
                AddChannelListLayout(res, _bPageMode);
                res.AddSeparatorMark();
            }

            #endregion Layouts

            #region Group and Sort

            AddGroupAndSort(res, tree, caps, groups);

            #endregion Group and Sort

            #region More sort operations

            if ((caps & EListCaps.LcCanRandom) != 0)
            {
                // Toggles the repeat-after-end-of-list option. The check mark is read when the
                // menu is built, so it shows the value at the time the menu opened.
                UicMenuItem tmiShuffle = new UicMenuItem(res.OwnerAppWindow, Loc.g.GetString("Repeat"), () =>
                {
                    Options.bRepeatAfterFinishOfList = !Options.bRepeatAfterFinishOfList;

                    if (_bPageMode)
                        res.OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                });
                tmiShuffle.SetChecked(Options.bRepeatAfterFinishOfList);
                tmiShuffle.IsDiv = true;
                res.Add(tmiShuffle);
            }

            // Shuffle and the edit-list item exclude each other: a list without LcCanTempRandom
            // gets the edit-list item in its place.
            if ((caps & EListCaps.LcCanTempRandom) != 0)
            {
                UicMenuItem tmiShuffleNext = new UicMenuItem(res.OwnerAppWindow, Loc.g.GetString("Shuffle"), () =>
                {
                    Options.bRandomNextChannelforLocals = !Options.bRandomNextChannelforLocals;
                    if (_bPageMode)
                        res.OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                });
                tmiShuffleNext.SetChecked(Options.bRandomNextChannelforLocals);
                res.Add(tmiShuffleNext);
            }
            else
            {
                MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.AddEditListItem(res);
            }


            if ((caps & EListCaps.LcCanForceLogoOnTextChannels) != 0)
            {
                res.Add(new UicMenuItem(res.OwnerAppWindow, EMenuMode.ChannelList_Numbers, null));
            }

            #endregion More sort operations

            #region Styles

            if (!bIsOnlyRadioAndFiles)
            {
                // When the right-side panel is in EPG mode, EPG language items are shown instead
                // of the ratio-for-all submenu.
                if (RightSideMode.IsEpgPanel(res.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()))
                {
                    MenuModels.PageMenus.GenEpgContextMenus.AddEpgLanguagesIfNeed(res);
                }
                else
                {
                    if ((caps & EListCaps.LcCanAllStyle) != 0)
                    {
                        res.Add(new UicMenuItem(res.OwnerAppWindow, EMenuMode.ChannelList_RatioForAll, null));
                    }
                }
            }

            #endregion Styles

            #region Dislikes

            if ((caps & EListCaps.LcCanBadFunctions) != 0)
            {
                // The dislikes submenu receives the tree as its argument and starts a new divider
                // group.
                res.Add(new UicMenuItem(res.OwnerAppWindow, EMenuMode.ChannelList_DislikedFunctions, tree) { IsDiv = true });
            }

            #endregion Dislikes

            #region Page

            if (_bPageMode)
            {
                // CreateResizeMenuItem2 returns true when it appended an item, and only then is
                // the last entry (that item) marked as a divider.
                if (PagesRootMenu.CreateResizeMenuItem2(res, false))
                    res[res.Count - 1].IsDiv = true;
            }
            #endregion Page

            res.AddSeparatorMark();

            #region History, Most popular

            // History and most-popular lists are recognised by their file name. Clear empties the
            // matching store and then always goes back one menu level, in page mode or not.
            if (tree != null && tree.Parameters.m_FileName != null)
            {
                if (tree.Parameters.m_FileName == ChListHistoryTree.FILE_NAME)
                {
                    res.Add(new UicMenuItem(res.OwnerAppWindow, Loc.g.GetString("Button_Clear"), () =>
                    {
                        ChListHistoryTree.ClearHistory();
                        res.OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                    }
                    ));
                    res.AddSeparatorMark();
                }
                else if (tree.Parameters.m_FileName == MostPopularTree.FILE_NAME)
                {
                    res.Add(new UicMenuItem(res.OwnerAppWindow, Loc.g.GetString("Button_Clear"), () =>
                    {
                        MostPopularTree.ClearMostPopular();
                        res.OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                    }
                    ));
                    res.AddSeparatorMark();
                }
            }

            #endregion History, Most popular

            #region Properties

            // The dialog opens for the list that is current in ChannelList._m, while its enabled
            // state comes from the caps of the tree passed in.
            res.AddProcItemEnable(Loc.g.GetString("Properties"), () => UIC.MenuModels.TopMenus.UicChannelListMenu.ShowListProperties(res.OwnerAppWindow, ChList.ChannelList._m.GetCurrentTree()), (caps & EListCaps.LcProperties) != 0);

            #endregion Properties

            return res;
        }

        #region UI

        /// <summary>
        /// Always adds the logo-style submenu. The all-screen toggle is skipped when the window
        /// already forces all-screen on a small screen. The one-column toggle is added only when a
        /// grid list is possible.
        /// </summary>
        public void AddChannelListLayout(UicMenuItemList list, bool isPageMenu)
        {
            #region Colors

            list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelList_LogoStyle, null));
            #endregion Colors

            if (!list.OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen)
            {
                UicMenuItem tmiOnAll = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("ChList on all screen"), () =>
                {
                    // Flips the per-window setting. Outside a page menu, the left side is switched
                    // to None before the list is shown again.
                    Options.SetChListOnAllScreen(list.OwnerAppWindow, !Options.GetChListOnAllScreen(list.OwnerAppWindow));
                    if (!isPageMenu) // for page we call it in ShowEpgOrTvChannelList()
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None,
                        ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                }
                );
                tmiOnAll.IsCheckable = true;
                tmiOnAll.Checked = Options.GetChListOnAllScreen(list.OwnerAppWindow);
                list.Add(tmiOnAll);
            }

            if (GlobalUI.IsGridChannelListPossible)
            {
                UicMenuItem tmi1Column = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Always one column"), () =>
                {
                    // After the flip, only a page menu re-shows the list.
                    Options.bForceOneColumnList = !Options.bForceOneColumnList;
                    if (isPageMenu)
                        MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                }
                );
                tmi1Column.IsCheckable = true;
                tmi1Column.Checked = Options.bForceOneColumnList;
                list.Add(tmi1Column);
            }
        }

        public void AddGroupAndSort(UicMenuItemList list, ChannelTree tree, EListCaps caps, Tree.EGroupType[] grModes)
        {
            #region Group

            // Grouping needs the capability and at least two group types to choose between; with
            // grModes of length 1 nothing is added. The divider is set only when items already
            // precede it.
            if ((caps & EListCaps.LcCanGroupBy) != 0 && grModes.Length > 1)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelList_GroupBy2, grModes)
                { IsDiv = (list.Count > 0) });
            }

            #endregion Group

            #region Clear

            // Favorites lists get a Clear item. It empties the tree, returns the channel list
            // state to its root and, in page mode, goes back one level.
            if (tree is FavoritesTree)
            {
                UicMenuItem tmiClear = new UicMenuItem(list.OwnerAppWindow,
                    Loc.g.GetString("Channel_numbers_Clear"), () =>
                    {
                        ((FavoritesTree)tree).Clear();
                        list.OwnerAppWindow.ChannelListState.DoRoot();
                        if (_bPageMode)
                            list.OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                    }
                );
                list.Add(tmiClear);
            }
            #endregion Clear

            #region Sort

            if ((caps & EListCaps.LcSortByCanBeDo) != 0)
                list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelList_SortBy, null));

            #endregion Sort
        }

        #endregion UI

        #region Operations

        /// <summary>
        /// Returns true for a null tree or one with no scan points. Scan points with no matching
        /// provider are ignored. It returns false at the first provider that is neither
        /// radio/audio-only nor of unknown tuner type; for example a tree with a radio provider and
        /// an IPTV provider returns false at the IPTV one.
        /// </summary>
        public bool IsOnlyRadioAndFiles(ChannelTree tree)
        {
            if (tree == null) return true;

            List<ShortProviderID> pids = tree.Parameters.GetScanPoints();
            foreach (ShortProviderID pid in pids)
            {
                Providers.Provider prov = Providers.ProvidersManager._m.FindProviderForDeviceID(pid.m_DeviceID);
                if (prov != null)
                {
                    if (!prov.IsRadioOrAudioFilesOnly() && prov.GetTunerType() != ETunerTypes.UNKNOW)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Null-safe on currentNode. The UI tree is obtained only when the node's tree is the
        /// current one; otherwise an empty list is returned, never null.
        /// </summary>
        public static List<Node> MainGetSelectedNodes(Node currentNode)
        {
            IUIChannelTree tree = ChList.ChannelList._m.GetUiChannelTreeIfCurrent(currentNode?.ParentChannelTree);
            if (tree == null)
                return new List<Node>();

            return tree.GetSelectedNodes(currentNode);
        }

        /// <summary>
        /// Builds the menu for the list of lists. It has three toggles for the history,
        /// most-popular and last-imported lists, then the edit-list item and a TV Sources item.
        /// Each toggle flips its option, refreshes its own data where needed, and then asks the
        /// window to refresh the channel list.
        /// </summary>
        public static void CreateListOfListsContext(UicMenuItemList list)
        {
            UicMenuItem tmiHistory = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("History"), () =>
            {
                ChListOptions.bChannelsHistory = !ChListOptions.bChannelsHistory;
                list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
            }
             );
            tmiHistory.SetChecked(ChListOptions.bChannelsHistory);
            list.Add(tmiHistory);
            UicMenuItem tmiMostPopular = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("ChannelListCaption_MostPopular"), () =>
            {
                ChListOptions._m.m_bShowMostPopularChannels = !ChListOptions._m.m_bShowMostPopularChannels;
                MostPopularTree.RefreshMostPopularListState();
                list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
            }
             );
            tmiMostPopular.SetChecked(ChListOptions._m.m_bShowMostPopularChannels);
            list.Add(tmiMostPopular);
            UicMenuItem tmiLastImported = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("ChannelList_LastImported"), () =>
            {
                ChListOptions._m.m_bShowLastImported = !ChListOptions._m.m_bShowLastImported;
                ChListLastImported.RefreshLastImported();
                list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
            }
             );
            tmiLastImported.SetChecked(ChListOptions._m.m_bShowLastImported);
            list.Add(tmiLastImported);
            list.AddSeparatorMark();

            UIC.MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.AddEditListItem(list);

            list.AddSeparatorMark();

            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("TV Sources"), () =>
            {
                // TV sources are opened with an empty device ID rather than a specific device.
                CPC.Customization.Manager.Current.OnShowTvSources(DeviceID.Empty());
            }));
        }

        #endregion Operations
    }
}
