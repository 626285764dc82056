/*
 * Builds context menus for a whole channel list rather than one node, plus the static menu for the
 * list of lists. Create queries the tree's caps and group modes once with a null node. It then
 * adds layout, grouping and sorting, repeat/shuffle, numbering, aspect or EPG-language, disliked,
 * resize, clear and properties items, each gated by a caps flag, the source kinds or page mode.
 * Several actions flip a global option and, in page mode, step back one menu level through
 * IUIMainApi_Back. MainGetSelectedNodes is shared with the channel and folder menus to collect the
 * current selection.
 */
using ChList;
using ChList.Tree;
using CPC;
using CPC.Customization;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.Customization;

namespace UIC.MenuModels.PopupContextMenus
{
    class ChannelListContextMenu
    {
        /// <summary>
        /// Page menu versus popup; in page mode several actions step back one menu level after
        /// running, and the Select and resize items appear only then.
        /// </summary>
        private bool _bPageMode;
        public ChannelListContextMenu(bool isPageMode)
        {
            _bPageMode = isPageMode;
        }

        public UicMenuItemList Create(AppWindow wnd, ChannelTree tree)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            // Select appears only in page mode. Pressing it first backs out one menu level, then
            // toggles edit mode anchored on the list's current node.
            if (_bPageMode && GlobalUI.bPossibleChListSelectMode)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Select"), delegate ()
                {
                    if (this._bPageMode)
                    {
                        list.OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.UpToNextMenuLevel, AppWindows.ELeftSideDialogButton.Unknow, false);
                    }
                    list.OwnerAppWindow.EditModeManager.Enable(list.OwnerAppWindow.EditModeManager.Enabled == false, list.OwnerAppWindow.ChannelListState.CurrentNode);
                }));
            }

            // Caps are read for the list itself: null node, search mode off. A null tree leaves
            // caps None and groups empty, so only ungated items appear.
            EGroupType[] groups = new EGroupType[0];
            EListCaps caps = (tree == null) ? 
                EListCaps.None : 
                tree.Info_GetCaps(null, false, out groups);

            // Layout items, and later the EPG-language and aspect items, are skipped when the list
            // holds only radio or file sources, which includes a null tree.
            bool bOnlyRadioAndFiles = IsOnlyRadioAndFiles(tree);
            if (!bOnlyRadioAndFiles)
            {
                AddChannelListLayout(list, this._bPageMode);
                list.AddSeparatorMark();
            }

            AddGroupAndSort(list, tree, caps, groups);

            // Repeat and Shuffle flip global Options flags. The checkmark shows the value at the
            // time the menu was built, and page mode steps back one level after the change.
            if ((caps & EListCaps.Repeat) != 0)
            {
                UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Repeat"), () =>
                {
                    Options.bRepeatAfterFinishOfList = !Options.bRepeatAfterFinishOfList;
                    if (this._bPageMode)
                    {
                        list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.UpToNextMenuLevel, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
                    }
                });
                mi.SetChecked(Options.bRepeatAfterFinishOfList);
                mi.IsDiv = true;
                list.Add(mi);
            }

            if ((caps & EListCaps.Shuffle) != 0)
            {
                UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Shuffle"), () =>
                {
                    Options.bRandomNextChannelforLocals = !Options.bRandomNextChannelforLocals;
                    if (this._bPageMode)
                    {
                        list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.UpToNextMenuLevel, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
                    }
                });
                mi.SetChecked(Options.bRandomNextChannelforLocals);
                list.Add(mi);
            }
            else
            {
                // Lists without the Shuffle cap get the edit-list item in its place.
                MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.AddEditListItem(list);
            }

            if ((caps & EListCaps.ChannelNumbers) != 0)
            {
                list.Add(new UicMenuItem(
                    list.OwnerAppWindow,
                    LeftSide.EMenuMode.ChannelList_Numbers,
                    null));
            }

            if (bOnlyRadioAndFiles == false)
            {
                // The EPG-panel check comes first. While the right side shows an EPG panel, EPG
                // languages are offered and aspect-for-all is not, whatever the caps say.
                if (RightSide.RightSideMode.IsEpgPanel(list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()) == true)
                {
                    MenuModels.PageMenus.GenEpgContextMenus.AddEpgLanguagesIfNeed(list);
                }
                else if ((caps & EListCaps.AspectForAll) != 0)
                {
                    list.Add(new UicMenuItem(
                        list.OwnerAppWindow,
                        LeftSide.EMenuMode.ChannelList_RatioForAll,
                        null));
                }
            }

            // The disliked-functions submenu receives the tree as its payload and starts a divider
            // group.
            if ((caps & EListCaps.DislikedFunctions) != 0)
            {
                list.Add(new UicMenuItem(
                    list.OwnerAppWindow,
                    LeftSide.EMenuMode.ChannelList_DislikedFunctions,
                    tree) { IsDiv = true });
            }

            // CreateResizeMenuItem2 returns true when it added an item; that item, now last in the
            // list, is marked as a divider.
            if ((this._bPageMode == true) && UIC.MenuModels.PageMenus.PagesRootMenu.CreateResizeMenuItem2(list, false))
            {
                list[list.Count - 1].IsDiv = true;
            }
            list.AddSeparatorMark();

            #region show Clear button
            // Clear is offered only for the history and most-popular lists, recognised by their
            // file names. After clearing, the menu steps back one level in both modes.
            if (tree != null && tree.Parameters.m_FileName != null)
            {
                if (tree.Parameters.m_FileName == ChList.ChListHistoryTree.FILE_NAME)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Button_Clear"), () =>
                    {
                        ChList.ChListHistoryTree.ClearHistory();
                        list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.UpToNextMenuLevel, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
                    }));
                    list.AddSeparatorMark();
                }
                else if (tree.Parameters.m_FileName == ChList.MostPopularTree.FILE_NAME)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Button_Clear"), () =>
                    {
                        ChList.MostPopularTree.ClearMostPopular();
                        list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.UpToNextMenuLevel, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
                    }));
                    list.AddSeparatorMark();
                }
            }
            #endregion

            // Properties shows the tree that ChannelList reports as current, not the tree
            // argument, while its enabled state comes from the caps of the argument.
            list.AddProcItemEnable (Loc.g.GetString("Properties"), () =>
            {
                UIC.MenuModels.TopMenus.UicChannelListMenu.ShowListProperties(list.OwnerAppWindow, ChList.ChannelList._m.GetCurrentTree());
            }, (caps & EListCaps.Properties) != 0);
            return list;
        }

        /// <summary>
        /// ChList on all screen is hidden when the display state already forces full screen. In
        /// popup mode, toggling it first switches the left side to None; the list is re-shown
        /// either way. Always one column needs grid lists to be possible and re-shows the list only
        /// in page mode.
        /// </summary>
        public void AddChannelListLayout(UicMenuItemList list, bool isPageMenu)
        {
            list.Add(new UicMenuItem(
              list.OwnerAppWindow,
              LeftSide.EMenuMode.ChannelList_LogoStyle,
              null));

            if (!list.OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen)
            {
                UicMenuItem mi4 = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("ChList on all screen"), () =>
                {
                    Options.SetChListOnAllScreen(list.OwnerAppWindow, !Options.GetChListOnAllScreen(list.OwnerAppWindow));
                    if (!isPageMenu)
                    {
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                    }
                    MenuModels.PopupContextMenus.MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                });
                mi4.IsCheckable = true;
                mi4.Checked = Options.GetChListOnAllScreen(list.OwnerAppWindow);
                list.Add(mi4);
            }

            if (GlobalUI.IsGridChannelListPossible)
            {
                UicMenuItem mi3 = new UicMenuItem(
                    list.OwnerAppWindow,
                    Loc.g.GetString("Always one column"),
                    () =>
                    {
                        Options.bForceOneColumnList = !Options.bForceOneColumnList;
                        if (isPageMenu)
                        {
                            MenuModels.PopupContextMenus.MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                        }
                    });
                mi3.IsCheckable = true;
                mi3.Checked = Options.bForceOneColumnList;
                list.Add(mi3);
            }
        }

        public void AddGroupAndSort(UicMenuItemList list, ChannelTree tree, EListCaps caps, EGroupType[] grModes)
        {
            // The group-by submenu needs the Groups cap and more than one group mode; with zero or
            // one mode no grouping item is added. It is a divider only when something precedes it.
            if ((caps & EListCaps.Groups) != 0 && grModes.Length > 1)
            {
                if (grModes.Length > 1)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.ChannelList_GroupBy2, grModes) { IsDiv = (list.Count > 0) });
                }
                else
                {
                    UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("EnableGroup"), () =>
                    {
                        if (tree.Parameters.m_GroupType != EGroupType.Channel) //in channels - enable group, else - enable channels
                        {
                            tree.Creator_Regroup(EGroupType.Channel);
                        }
                        else //in groups
                        {
                            tree.Creator_Regroup((grModes[0] == EGroupType.Channel) ? grModes[1] : grModes[0]); //go to first group mode
                        }
                        tree.Save(null);
                        list.OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.UpToNextMenuLevel, AppWindows.ELeftSideDialogButton.Unknow, false);
                    });
                    mi.IsCheckable = true;
                    mi.Checked = (tree.Parameters.m_GroupType != EGroupType.Channel);
                    mi.IsDiv = true;
                    list.Add(mi);
                }
            }
            // Favorites trees get a clear item. It empties the tree and resets the list to its
            // root, backing out a level in page mode.
            if (tree is FavoritesTree)
            {
                UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Channel_numbers_Clear"), () =>
                {
                    (tree as FavoritesTree).Clear();
                    list.OwnerAppWindow.ChannelListState.DoRoot();
                    if (_bPageMode == true)
                    {
                        list.OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.UpToNextMenuLevel, AppWindows.ELeftSideDialogButton.Unknow, false);
                    }
                });
                list.Add(mi);

            }
            if ((caps & EListCaps.SortChannels) != 0)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.ChannelList_SortBy, null));
            }
        }

        /// <summary>
        /// Returns false as soon as one scan point belongs to a provider that is neither
        /// radio/audio-files only nor of yts tuner type, and true otherwise. Scan points whose
        /// device has no provider are ignored. Example: a radio provider and a yts provider give
        /// true; adding a provider with other content gives false.
        /// </summary>
        public bool IsOnlyRadioAndFiles(ChannelTree tree)
        {
            if (tree == null)
            {
                return true;
            }
            foreach (var v in tree.Parameters.GetScanPoints())
            {
                var p = Providers.ProvidersManager._m.FindProviderForDeviceID(v.m_DeviceID);
                if (p != null && p.IsRadioOrAudioFilesOnly() == false
                    && p.GetTunerType() != BaseTypes.ETunerType.yts)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// currentNode may be null, which passes a null parent tree. An empty list comes back when
        /// ChannelList gives no UI tree for it; otherwise the UI tree collects the selection
        /// relative to currentNode.
        /// </summary>
        public static List<Node> MainGetSelectedNodes(Node currentNode)
        {
            IUIChannelTree uiTreeSelectedForContext = ChList.ChannelList._m.GetUiChannelTreeIfCurrent(currentNode?.ParentChannelTree);

            if (uiTreeSelectedForContext == null)
            {
                return new List<Node>();
            }
            return uiTreeSelectedForContext.GetSelectedNodes(currentNode);
        }

        /// <summary>
        /// Static menu for the list of lists. Each of the three toggles flips a ChListOptions flag
        /// and sends RefreshChannelList; most popular and last imported also refresh their own list
        /// first. Checkmarks show the values at build time. TV Sources opens with DeviceID.Empty.
        /// </summary>
        public static void CreateListOfListsContext(
        UicMenuItemList list)
        {
            list.AddProcItem(Loc.g.GetString("History"), () =>
            {
                ChList.ChListOptions.bChannelsHistory = !ChList.ChListOptions.bChannelsHistory;
                list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.RefreshChannelList);
            }).SetChecked(ChList.ChListOptions.bChannelsHistory);

            list.AddProcItem(Loc.g.GetString("ChannelListCaption_MostPopular"), () =>
            {
                ChList.ChListOptions._m.m_bShowMostPopularChannels = !ChList.ChListOptions._m.m_bShowMostPopularChannels;
                ChList.MostPopularTree.RefreshMostPopularListState();
                list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.RefreshChannelList);
            }).SetChecked(ChList.ChListOptions._m.m_bShowMostPopularChannels);

            list.AddProcItem(Loc.g.GetString("ChannelList_LastImported"), () =>
            {
                ChList.ChListOptions._m.m_bShowLastImported = !ChList.ChListOptions._m.m_bShowLastImported;
                ChList.ChListLastImported.RefreshLastImported();
                list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.RefreshChannelList);
            }).SetChecked(ChList.ChListOptions._m.m_bShowLastImported);

            list.AddSeparatorMark();
            MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.AddEditListItem(list);
            list.AddSeparatorMark();
            list.Add(
            new UicMenuItem(
            list.OwnerAppWindow,
            Loc.g.GetString("TV Sources"),
            () =>
            {
                CPC.Customization.Manager.Current.OnShowTvSources(BaseTypes.DeviceID.Empty);
            }));
        }
    }
}
