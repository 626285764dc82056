/*
 * Builds the popup context menu for one node in the channel list, as a UicMenuItemList whose items
 * run lambdas when chosen. The node-based Create asks the node's ChannelTree for its capability
 * flags and group modes, then hands off to the virtual Create. That overload branches on the
 * window's EditModeManager. With a selection active, or one kept from before closing, it offers
 * bulk selection, favorites, adult and delete items for the selected nodes. Otherwise it offers
 * items for the single node, each gated by capability flags, platform or tuner type.
 * Channel-opening items go through RaiseOpenChannel, which leaves EPG mode before asking the
 * engine to switch channel in a given mode.
 */
using BaseTypes;
using ChList;
using ChList.Tree;
using CPC;
using CPC.Customization;
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.ChannelList.DataSource.EpgList;
using UIC.Customization;
using UIC.RightSide;

namespace UIC.MenuModels.PopupContextMenus
{
    public class ChannelContextMenu
    {
        /// <summary>
        /// True when the menu is shown as a page menu rather than a popup; it hides the plain
        /// OpenChannel item and is passed on to the favorites, folder and delete builders.
        /// </summary>
        private bool _bPageMode;
        public ChannelContextMenu(bool bPageMode)
        {
            _bPageMode = bPageMode;
        }

        /// <summary>
        /// Caps stay None and group modes stay empty when node is null or has no parent tree, so
        /// the overload below then skips or disables every caps-gated item. The search-mode flag is
        /// used both for Info_GetCaps and as the fourth argument.
        /// </summary>
        public UicMenuItemList Create(AppWindow wnd, Node node)
        {
            bool bIsSearchMode = wnd.AppWindowSearchManager.IsSearchModeVisible();

            ChannelTree tree = null;
            EListCaps lc = EListCaps.None;
            EGroupType[] grModes = new EGroupType[0];
            if (node != null)
            {
                tree = node.ParentChannelTree;
                if (tree != null)
                {
                    lc = tree.Info_GetCaps(node, bIsSearchMode, out grModes);
                }
            }
            return Create(wnd, lc, grModes, tree, bIsSearchMode, node);
        }

        /// <summary>
        /// Derived menus can override this overload. It produces one of two layouts: a selection
        /// layout while EditModeManager is enabled or still holds SelectedNodesBeforeClosed, and a
        /// single-node layout otherwise.
        /// </summary>
        public virtual UicMenuItemList Create(AppWindow wnd, EListCaps lc, EGroupType[] groups, ChannelTree tree, bool isMarkMode, Node node)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            var selManager = list.OwnerAppWindow.EditModeManager;

            // The selection layout is also used after edit mode was closed while a saved selection
            // remains; in that case Select All, Unselect All and Invert are left out.
            if (selManager.Enabled || selManager.SelectedNodesBeforeClosed != null)
            {
                if (selManager.Enabled)
                {
                    list.AddProcItem(Loc.g.GetString("Select All"), () =>
                    {
                        selManager.SelectAll();
                    });

                    list.AddProcItem(Loc.g.GetString("Unselect All"), () =>
                    {
                        selManager.UnselectAll();
                    });


                    list.AddProcItem(Loc.g.GetString("Invert"), () =>
                    {
                        selManager.InvertSelection();
                    });
                }

                // Bulk items need something to act on: a non-empty selection while editing, or the
                // saved selection after closing. Example: edit mode enabled with nothing selected
                // gives only the three selection items.
                if (selManager.Enabled ? selManager.IsNotEmptyList : selManager.SelectedNodesBeforeClosed != null)
                {
                    list.AddSeparatorMark();

                    // An empty list comes back when the UI tree of node's parent list can't be
                    // resolved.
                    List<Node> selectedNodes = ChannelListContextMenu.MainGetSelectedNodes(node);

                    new MenuModels.ChListMenuSubs.ChMenuFavorites().Create(list, tree, selectedNodes, lc, this._bPageMode);

                    MenuModels.ChListMenuSubs.ChMenuAdult.AddItemIfNeed(list, selectedNodes);

                    list.AddSeparatorMark();


                    MenuModels.ChListMenuSubs.ChMenuDelete.AddItemIfNeed(list, selectedNodes, this._bPageMode);
                }
            }
            else
            {
                // Single-node layout. ch is set only for channel nodes, so the adult item further
                // down appears only for channels.
                Channel ch = (node != null && node.Type == Node.EType.Channel) ? node.Channel : null;

                if (node != null)
                {
                    if (node.Type == Node.EType.Folder)
                    {
                        new FolderContextMenu(_bPageMode).AddFolderOperations(list, node);
                    }
                    else if (node.Type == Node.EType.Channel)
                    {
                        bool bListPossibleForPIP = false;
                        bool bRecordPossible = false;
                        // One call yields two flags. The return value enables Open in new window,
                        // and the out value enables both Background record items. Items whose flag
                        // is false stay in the menu but are disabled.
                        bListPossibleForPIP = UIC.MultiChannel.MultiChannelManagerBase._mBase.IsPipPossible(ch, out bRecordPossible);

                        // In page mode the plain OpenChannel item is left out; the new-window and
                        // record items remain.
                        if (this._bPageMode == false)
                        {
                            if ((lc & EListCaps.OpenChannel) != 0)
                            {
                                list.AddProcItem(Loc.g.GetString("OpenChannel"), () =>
                                {
                                    RaiseOpenChannel(node, BaseEngine.ESetChildChannelMode.ToCurrentDvbPlayer, list.OwnerAppWindow);
                                });
                            }
                        }

                        if ((lc & EListCaps.OpenInNewWindow) != 0)
                        {
                            list.AddProcItem(Loc.g.GetString("Open in new window"), () =>
                            {
                                RaiseOpenChannel(node, BaseEngine.ESetChildChannelMode.CreateNewDvbPlayerIfAbsent, list.OwnerAppWindow);
                            }).bEnabled = bListPossibleForPIP;
                        }

                        if ((lc & EListCaps.Background) != 0)
                        {
                            // yt and hlsagg channels whose URL is forecast as downloadable get
                            // Download instead of Background record. Other URLs of those two
                            // types, and every other tuner type, get Background record.
                            if (ch != null && (ch.m_TunerType == BaseTypes.ETunerType.yt || ch.m_TunerType == BaseTypes.ETunerType.hlsagg))
                            {
                                if (Tools.MyUrl.ForecastIsUrlGoodForDownload(ch.m_Url))
                                {
                                    list.AddProcItem(Loc.g.GetString("Download"), () =>
                                    {
                                        ChannelContextMenu.mk(ch);
                                    });
                                }
                                else
                                {
                                    list.AddProcItem(Loc.g.GetString("Background record"), () =>
                                    {
                                        RaiseOpenChannel(node, BaseEngine.ESetChildChannelMode.DisableSetChannel, list.OwnerAppWindow);
                                    }).bEnabled = bRecordPossible;
                                }
                            }
                            else
                            {
                                list.AddProcItem(Loc.g.GetString("Background record"), () =>
                                {
                                    RaiseOpenChannel(node, BaseEngine.ESetChildChannelMode.DisableSetChannel, list.OwnerAppWindow);
                                }).bEnabled = bRecordPossible;
                            }
                        }

                        if ((lc & EListCaps.YouTubeChannel) != 0)
                        {
                            list.AddProcItem(Loc.g.GetString("YouTube channel"), () =>
                                {
                                    OpenYoutubeChannel(node, list.OwnerAppWindow);
                                });
                        }

                        // Select toggles edit mode anchored on this node. When
                        // ShowEpgOrTvChannelList returns true, the toggle waits 500 ms on a pool
                        // thread and is then posted back through UIRunAsync; otherwise it toggles
                        // at once.
                        if (GlobalUI.bPossibleChListSelectMode)
                        {
                            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Select"), delegate ()
                            {
                                if (MenuModels.PopupContextMenus.MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow))
                                {
                                    System.Threading.Tasks.Task.Run(() =>
                                    {
                                        System.Threading.Thread.Sleep(500);
                                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                                        {
                                            // Enable(Enabled == false, node) flips the current
                                            // state: on when off, off when on.
                                            list.OwnerAppWindow.EditModeManager.Enable(list.OwnerAppWindow.EditModeManager.Enabled == false, node);
                                        });
                                    });
                                }
                                else
                                {
                                    list.OwnerAppWindow.EditModeManager.Enable(list.OwnerAppWindow.EditModeManager.Enabled == false, node);
                                }
                            }));
                        }

                        // Both file items exist only on the WPF desktop platform; they call the
                        // OpenFileInOtherApplication hook with false and true respectively.
                        if (GlobalCPC.CpcPlatform == BaseTypes.ECpcPlatform.PcWpf)
                        {
                            if ((lc & EListCaps.OpenInOtherApplication) != 0)
                            {
                                UicMenuItem mi = list.AddProcItem(UIC.MenuModels.TopMenus.UicHelpMenu.PLoc.GetString("Open in other application"), () =>
                                    {
                                        OpenFileInOtherApplication(false);
                                    });
                                list.AddProcItem(UIC.MenuModels.TopMenus.UicHelpMenu.PLoc.GetString("Open folder with file"), () =>
                                    {
                                        OpenFileInOtherApplication(true);
                                    });
                            }
                        }
                    }
                    // This separator closes the node-specific block; with no node, nothing
                    // precedes the favorites items.
                    list.AddSeparatorMark();
                }


                #region Favorites stuff

                // The favorites builder takes a list: one element for a node, empty when node is
                // null.
                List<Node> nodes = new List<Node>();
                if (node != null)
                {
                    nodes.Add(node);
                }
                new MenuModels.ChListMenuSubs.ChMenuFavorites().Create(list, tree, nodes, lc, this._bPageMode);
                #endregion

                #region adult channel
                // Every channel except the yts tuner type gets the adult toggle, checked from the
                // channel's AdultChannel flag.
                if (ch != null && ch.m_TunerType != BaseTypes.ETunerType.yts)
                {
                    list.AddProcItem(Loc.g.GetString("Adult channel"), () =>
                    {
                        MenuModels.ChListMenuSubs.ChMenuAdult.OnAdultChannelClick(list.OwnerAppWindow, node);
                    }).SetChecked(ch.IsFlag(BaseTypes.EChFlags.AdultChannel));
                }
                #endregion

                if ((lc & EListCaps.Rename) != 0)
                {
                    // AddMenuHotkeyAction can return null, so the item is changed only if one was
                    // added; it is disabled when there is no node.
                    UicMenuItem mi = list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Rename);
                    if (mi != null)
                    {
                        mi.bEnabled = node != null;
                    }
                }

                list.AddSeparatorMark();
                // Copy, paste, select all and Copy To are added only on the WPF platform.
                if (GlobalCPC.CpcPlatform == BaseTypes.ECpcPlatform.PcWpf)
                {
                    MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.AddCopyPasteSelectAll(list, node, lc);

                    list.AddSeparatorMark();
                    new MenuModels.ChListMenuSubs.ChMenuCopyTo().Create(list, node, lc);
                }

                MenuModels.ChListMenuSubs.ChListMenuSubsDislike.AddDislikeItem(list, node);

                MenuModels.ChListMenuSubs.ChMenuDelete.AddDeleteItem(list, node);

                list.AddSeparatorMark();
                // The EPG list submenu is offered only while the channel list is not already in
                // EPG mode.
                if (!list.OwnerAppWindow.ChannelListState.bEpgMode)
                {
                    list.AddSubMenu(LeftSide.EMenuMode.ChannelListContext, Actions.EAction.None, Loc.g.GetString("Epg_List"));
                    list.AddSeparatorMark();
                }
                // A FinalTree node opens the properties of its own list; any other node opens
                // channel properties gated by ChannelProperties.
                if (node != null && node.Type == Node.EType.FinalTree)
                {
                    ChannelTree oneListTree = node.ParentChannelTree;
                    // Caps are queried for the list as a whole (null node, search off). With no
                    // parent tree they stay None, and Properties is disabled. The out argument
                    // overwrites the groups parameter.
                    EListCaps l = (oneListTree == null) ? EListCaps.None : tree.Info_GetCaps(null, false, out groups);

                    list.AddProcItemEnable(Loc.g.GetString("Properties"), () =>
                    {
                        UIC.MenuModels.TopMenus.UicChannelListMenu.ShowListProperties(list.OwnerAppWindow, oneListTree);
                    }, (l & EListCaps.Properties) != 0);
                }
                else
                {
                    list.AddProcItemEnable(Loc.g.GetString("Properties"), () =>
                    {
                        MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.ShowChannelPropertiesDialog(list.OwnerAppWindow, node);
                    }, (lc & EListCaps.ChannelProperties) != 0);
                }
            }
            return list;
        }

        /// <summary>
        /// EPG mode is switched off first. Then the main engine receives SetChannelParams for node,
        /// with false as the second constructor argument and the given SetChildChannelMode: current
        /// player, new player if absent, or DisableSetChannel for background recording. Derived
        /// menus can override this.
        /// </summary>
        protected virtual void RaiseOpenChannel(Node node, BaseEngine.ESetChildChannelMode mode, AppWindow w)
        {
            w.ChannelListState.SetEpgMode(false);
            CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(node, false) { SetChildChannelMode = mode });
        }

        /// <summary>
        /// EPG mode is turned off, then the provider owning the channel's device ID is looked up.
        /// An error sound plays when the node isn't a channel or when the YouTube provider reports
        /// failure. If the provider is missing or isn't a YouTubeProvider, nothing further happens.
        /// </summary>
        protected void OpenYoutubeChannel(Node node, AppWindow w)
        {
            w.ChannelListState.SetEpgMode(false);
            if (node != null && node.Type == Node.EType.Channel)
            {
                UIC.Providers.YouTubeProvider p = UIC.Providers.ProvidersManager._m.FindProviderForDeviceID(node.Channel.m_ID.m_DevID) as UIC.Providers.YouTubeProvider;
                if (p != null)
                {
                    if (!p.OpenYoutubeChannel(node.Channel))
                    {
                        PlatformDepended.API.UiSounds.PlayError();
                    }
                }
            }
            else
            {
                PlatformDepended.API.UiSounds.PlayError();
            }
        }

        /// <summary>
        /// Hook for the two WPF file items; this class does nothing here, so those items act only
        /// in a class that overrides it.
        /// </summary>
        protected virtual void OpenFileInOtherApplication(bool openfolder)
        {

        }

        /// <summary>
        /// Returns silently for a null channel or an empty URL. The folder comes from
        /// GetRecordDirectoryAndAsk, wrapped as a PclFolder. The extension is taken from the URL:
        /// "…/a/clip.mp4" gives ".mp4", and a URL without one gives an empty string. An error sound
        /// plays when DownloadClip returns false.
        /// </summary>
        internal static void mk(Channel ch)
        {
            if (ch == null || string.IsNullOrEmpty(ch.m_Url))
            {
                return;
            }
            NoPCL.PclFolder downFolder = NoPCL.API.Owner.Folder_FromPath(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk());
            if (!ExchangeHub.ClipsDownloadManager._m.DownloadClip(ch, ch.m_Url, System.IO.Path.GetExtension(ch.m_Url), downFolder))
            {
                PlatformDepended.API.UiSounds.PlayError();
            }
        }
    }
}
