/*
 * Builds the popup menu for a single channel-list node. The first Create asks the node's tree for
 * its capability flags and group types, then passes them to the second Create. That overload picks
 * one of two layouts. One is a bulk-selection menu, used while the window's edit mode is on or
 * still holds a selection kept after closing. The other is a per-node menu whose items depend on
 * node type, capability bits, platform and EPG mode. Item actions are lambdas that capture the
 * node, channel and window and call the handler methods later, when clicked.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using UIC.AppWindows;
using ChList;
using UIC;
using BaseTypes;
using UIC.LeftSide;
using BaseEngine;
using UIC.RightSide;
using UIC.PlatformDepended;
using Tools;
using CPC;
using CPC.Customization;
using ExchangeHub;
using static CPC.PlatformDepended;
using UIC.MenuModels.TopMenus;
using NoPCL;
using Tree = ChList.Tree;

namespace UIC.MenuModels.PopupContextMenus
{
    public class ChannelContextMenu
    {
        #region Init

        #region Var

        /// <summary>
        /// Set once in the constructor. When true, the plain "OpenChannel" item is left out, and
        /// the flag is passed on to the favorites, delete and folder sub-builders.
        /// </summary>
        private bool _bPageMode;

        #endregion

        #region Constructor

        public ChannelContextMenu(bool bPageMode)
        {
            _bPageMode = bPageMode;
        }

        #endregion Constructor

        #endregion Init

        #region Operations

        /// <summary>
        /// With a null node, or a node with no parent tree, caps stay LcNothing and grModes stays
        /// empty, so every capability-gated item further down is skipped.
        /// </summary>
        public UicMenuItemList Create(AppWindow wnd, Node node)
        {
            bool bSearchMode = wnd.AppWindowSearchManager.IsSearchModeVisible();

            ChannelTree tree = null;
            EListCaps caps = EListCaps.LcNothing;
            Tree.EGroupType[] grModes = new Tree.EGroupType[0];

            if (node != null)
            {
                tree = node.ParentChannelTree;
                if (tree != null)
                {
                    // Info_GetCaps returns the capability flags and also fills grModes through its
                    // out parameter.
                    caps = tree.Info_GetCaps(node, bSearchMode, out grModes);
                }
            }

            return Create(wnd, caps, grModes, tree, bSearchMode, node);
        }

        /// <summary>
        /// Returns a new list owned by wnd. Capability checks test single bits of lc, so several
        /// features can be enabled by one value.
        /// </summary>
        public virtual UicMenuItemList Create(AppWindow wnd,
            EListCaps lc, Tree.EGroupType[] groups, ChannelTree tree,
            bool isMarkMode, Node node)
        {
            UicMenuItemList res = new UicMenuItemList(wnd);

            ChannelList.AppWindowChannelListStates.EditModeManager selManager = res.OwnerAppWindow.EditModeManager;
            // The selection branch is taken while edit mode is on, or while
            // SelectedNodesBeforeClosed still holds a selection after edit mode was closed. Select
            // All, Unselect All and Invert are offered only while edit mode is on.
            if (selManager.Enabled || selManager.SelectedNodesBeforeClosed != null)
            {
                if (selManager.Enabled)
                {
                    res.AddProcItem(Loc.g.GetString("Select All"), () => selManager.SelectAll());
                    res.AddProcItem(Loc.g.GetString("Unselect All"), () => selManager.UnselectAll());
                    res.AddProcItem(Loc.g.GetString("Invert"), () => selManager.InvertSelection());
                }
                // Bulk items need something to act on. While enabled, the list must be non-empty;
                // after closing, a non-null kept selection is enough.
                if (selManager.Enabled ? selManager.IsNotEmptyList : selManager.SelectedNodesBeforeClosed != null)
                {
                    res.AddSeparatorMark();

                    // This is an empty list when the node's tree is not the current UI tree, and
                    // the sub-builders then get nothing to act on.
                    List<Node> selNodes = ChannelListContextMenu.MainGetSelectedNodes(node);
                    new MenuModels.ChListMenuSubs.ChMenuFavorites().Create(res, tree, selNodes, lc,
                        _bPageMode);
                    MenuModels.ChListMenuSubs.ChMenuAdult.AddItemIfNeed(res, selNodes);

                    res.AddSeparatorMark();
                    MenuModels.ChListMenuSubs.ChMenuDelete.AddItemIfNeed(res, selNodes, _bPageMode);
                }
            }
            else
            {
                // ch is set only for channel nodes. It stays null for folders, tree nodes and a
                // null node, and that later hides the Adult item.
                BaseTypes.Channel ch = null;
                if (node != null && node.Type == Node.EType.channel)
                {
                    ch = node.Channel;
                }

                if (node != null)
                {
                    #region Folder operations

                    if (node.Type == Node.EType.folder)
                    {
                        // Folders get the shared folder operations (Select, Delete, Adult for the
                        // current selection) built with the same page mode.
                        new MenuModels.PopupContextMenus.FolderContextMenu(_bPageMode).AddFolderOperations(res, node);
                    }

                    #endregion Folder operations

                    #region Channel operations

                    else if (node.Type == Node.EType.channel)
                    {
                        bool bPipPossible = false;
                        bool bBackgroundPossible = false;
                        // Both flags only enable or disable the new-window and background-record
                        // items below; they never hide them.
                        bPipPossible = UIC.MultiChannel.MultiChannelManagerBase._mBase.IsPipPossible(ch, out bBackgroundPossible);

                        if (!_bPageMode)
                        {
                            #region Open channel

                            if ((lc & EListCaps.LcCanOpen) != 0)
                            {
                                res.AddProcItem(Loc.g.GetString("OpenChannel"), () => RaiseOpenChannel(node, BaseEngine.ESetChildChannelMode.Normal, res.OwnerAppWindow));
                            }

                            #endregion Open channel
                        }

                        #region Pip or minimize

                        if ((lc & EListCaps.LcCanOpenInPipOrBackground) != 0)
                        {
                            // Opens the channel in Child mode. The item is shown but greyed out
                            // when PiP is not possible.
                            res.AddProcItem(Loc.g.GetString("Open in new window"), () => RaiseOpenChannel(node, BaseEngine.ESetChildChannelMode.Child, res.OwnerAppWindow)).bEnabled = bPipPossible;
                        }

                        #endregion Pip or minimize

                        #region Record or download

                        if ((lc & EListCaps.LcCanBackgroundRecord) != 0)
                        {
                            // Download is offered only for OnlineTV or IPTV channels whose URL is
                            // forecast as downloadable. Any other channel, for example an IPTV
                            // channel whose URL fails the forecast, gets "Background record"
                            // instead, enabled by bBackgroundPossible.
                            if (ch != null && (ch.m_TunerType == ETunerTypes.OnlineTV || ch.m_TunerType == ETunerTypes.IPTV)
                                && Tools.MyUrl.ForecastIsUrlGoodForDownload(ch.m_Url))
                            {
                                res.AddProcItem(Loc.g.GetString("Download"), () => DownloadChannel(ch));
                            }
                            else
                            {
                                res.AddProcItem(Loc.g.GetString("Background record"), () => RaiseOpenChannel(node, BaseEngine.ESetChildChannelMode.BackgroundRecord, res.OwnerAppWindow)).bEnabled = bBackgroundPossible;
                            }
                        }

                        #endregion Record or download

                        #region YouTube

                        if ((lc & EListCaps.LcYoutubeChannel) != 0)
                        {
                            res.AddProcItem(Loc.g.GetString("YouTube channel"), () => OpenYoutubeChannel(node, res.OwnerAppWindow));
                        }

                        #endregion YouTube

                        #region Select for Epg

                        if (GlobalUI.bPossibleChListSelectMode)
                        {
                            res.Add(new UicMenuItem(res.OwnerAppWindow, Loc.g.GetString("Select"), () =>
                            {
                                // When this returns true, the edit-mode toggle is delayed. A
                                // background task sleeps 500 ms and then marshals the toggle back
                                // onto the UI thread through Sync.UIRunAsync. Otherwise the toggle
                                // runs at once.
                                bool bUnselectEpgPage = MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(res.OwnerAppWindow);
                                if (bUnselectEpgPage)
                                {
                                    System.Threading.Tasks.Task.Run(() =>
                                    {
                                        // fast demand, wait animation
                                        System.Threading.Thread.Sleep(500);
                                        Sync.UIRunAsync(() =>
                                        {
                                            // Passing the negated current state makes the item a
                                            // toggle; the node is handed over so the selection can
                                            // start from it.
                                            res.OwnerAppWindow.EditModeManager.Enable(!res.OwnerAppWindow.EditModeManager.Enabled, node);
                                        });
                                    });
                                }
                                else
                                {
                                    res.OwnerAppWindow.EditModeManager.Enable(!res.OwnerAppWindow.EditModeManager.Enabled, node);
                                }
                            }));
                        }

                        #endregion Select for Epg

                        #region Application

                        // Desktop only. Both items call the virtual OpenFileInOtherApplication,
                        // which is empty here; the boolean argument tells the two items apart.
                        if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Desktop)
                        {
                            if ((lc & EListCaps.LcOpenInApplication) != 0)
                            {
                                res.AddProcItem(UicHelpMenu.PLoc.GetString("Open in other application"),
                                    () => OpenFileInOtherApplication(false));
                                res.AddProcItem(UicHelpMenu.PLoc.GetString("Open folder with file"),
                                    () => OpenFileInOtherApplication(true));
                            }
                        }

                        #endregion Application
                    }

                    #endregion Channel operations

                    // separator at end, because Favorites, Delete can be added
                    res.AddSeparatorMark();
                }

                #region Used in channel and group node

                // For a null node this list is empty, but the favorites builder is still called
                // with the tree and caps.
                List<Node> nodes = new List<Node>();
                if (node != null)
                    nodes.Add(node);
                new MenuModels.ChListMenuSubs.ChMenuFavorites().Create(res, tree, nodes, lc,
                    _bPageMode);

                // The Adult item appears only for channel nodes with a known tuner type, and its
                // check mark shows the channel's AdultChannel flag.
                if (ch != null && ch.m_TunerType != ETunerTypes.UNKNOW)
                {
                    res.AddProcItem(Loc.g.GetString("Adult channel"), () => MenuModels.ChListMenuSubs.ChMenuAdult.OnAdultChannelClick(res.OwnerAppWindow, node)).SetChecked(ch.IsFlag(EChFlags.AdultChannel));
                }

                #endregion Used in channel and group node

                #region One channel operations

                if ((lc & EListCaps.LcRename) != 0)
                {
                    // AddMenuHotkeyAction can return null, so the result is checked before use. An
                    // item that does exist is disabled when there is no node to rename.
                    UicMenuItem tmiRename = res.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Rename);
                    if (tmiRename != null)
                        tmiRename.bEnabled = (node != null);
                }

                #endregion One channel operations

                res.AddSeparatorMark();

                #region Copy,Paste,Cut

                // Copy, paste and "copy to" items are built only on the desktop platform.
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Desktop)
                {
                    MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.AddCopyPasteSelectAll(res, node, lc);
                    res.AddSeparatorMark();

                    new MenuModels.ChListMenuSubs.ChMenuCopyTo().Create(res, node, lc);
                }

                #endregion Copy,Paste,Cut

                MenuModels.ChListMenuSubs.ChListMenuSubsDislike.AddDislikeItem(res, node);

                MenuModels.ChListMenuSubs.ChMenuDelete.AddDeleteItem(res, node);

                res.AddSeparatorMark();

                #region Epg from channel

                // The Epg_List submenu is added only while the window's channel list is not
                // already in EPG mode.
                if (!res.OwnerAppWindow.ChannelListState.bEpgMode)
                {
                    res.AddSubMenu(EMenuMode.ChannelListContext, Actions.EAction.None, Loc.g.GetString("Epg_List"));
                    res.AddSeparatorMark();
                }

                #endregion Epg from channel

                #region Properties

                // A channel-tree node shows list properties. Its enabled state comes from
                // whole-list caps, queried with a null node and search off. When the node has no
                // parent tree the flags are LcNothing, which leaves the item disabled.
                if (node != null && node.Type == Node.EType.channelTree)
                {
                    ChannelTree treelist = node.ParentChannelTree;
                    EListCaps bs = (treelist == null)
                        ? EListCaps.LcNothing
                        : tree.Info_GetCaps(null, false, out groups);
                    res.AddProcItemEnable(Loc.g.GetString("Properties"), () => UIC.MenuModels.TopMenus.UicChannelListMenu.ShowListProperties(res.OwnerAppWindow, treelist), (bs & EListCaps.LcProperties) != 0);
                }
                else
                {
                    // Every other case, including a null node, opens the channel properties
                    // dialog. It is enabled only by the LcChannelProperties bit of lc.
                    res.AddProcItemEnable(Loc.g.GetString("Properties"), () => MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.ShowChannelPropertiesDialog(res.OwnerAppWindow, node), (lc & EListCaps.LcChannelProperties) != 0);
                }

                #endregion Properties
            }

            return res;
        }

        /// <summary>
        /// Leaves EPG mode first, then asks the main engine to switch channel without autorun. The
        /// mode is the one chosen by the caller: Normal, Child or BackgroundRecord.
        /// </summary>
        protected virtual void RaiseOpenChannel(Node node, BaseEngine.ESetChildChannelMode mode, AppWindows.AppWindow w)
        {
            w.ChannelListState.SetEpgMode(false);
            CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(node, fAutorun: false)
            {
                SetChildChannelMode = mode
            });
        }

        /// <summary>
        /// An error sound is played for a null or non-channel node, or when the provider refuses to
        /// open the channel. When no YouTube provider matches the channel's device ID, nothing
        /// happens.
        /// </summary>
        protected void OpenYoutubeChannel(Node node, AppWindows.AppWindow w)
        {
            w.ChannelListState.SetEpgMode(false);

            if (node == null || !(node.Type == ChList.Node.EType.channel))
                UIC.PlatformDepended.API.UiSounds.PlayError();
            else
            {
                Providers.YouTubeProvider provider = Providers.ProvidersManager._m.FindProviderForDeviceID(node.Channel.m_ID.m_DevID) as Providers.YouTubeProvider;
                if (provider != null)
                {
                    if (!provider.OpenYoutubeChannel(node.Channel))
                        UIC.PlatformDepended.API.UiSounds.PlayError();
                }
            }
        }

        /// <summary>
        /// Empty virtual hook called by the two desktop "other application" items; a derived class
        /// supplies the behaviour.
        /// </summary>
        protected virtual void OpenFileInOtherApplication(bool openfolder)
        { }

        /// <summary>
        /// Returns quietly for a null channel or an empty URL. Otherwise it asks for the record
        /// directory, and passes the file extension taken from the URL, which is an empty string
        /// when the URL has none. An error sound is played when DownloadClip reports failure.
        /// </summary>
        internal static void DownloadChannel(BaseTypes.Channel ch)
        {
            if (ch == null || string.IsNullOrEmpty(ch.m_Url))
                return;

            PclFolder folder = NoPCL.API.Owner.Folder_FromPath(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk());
            if (!ClipsDownloadManager._m.DownloadClip(ch, ch.m_Url, System.IO.Path.GetExtension(ch.m_Url), folder))
            {
                UIC.PlatformDepended.API.UiSounds.PlayError();
            }
        }

        #endregion Operations
    }
}
