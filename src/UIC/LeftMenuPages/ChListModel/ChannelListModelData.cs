/*
 * Supplies the nodes for a ChannelListModel and reloads it, both on request and after an
 * asynchronous channel import touches the current tree. GetCurrentItems takes the items from the
 * window's channel-list state and adds menu entries; RefreshList turns them into focus and
 * selection indexes and pushes them into the model under a lock. The _bIsWorking flag is true from
 * construction until BeforeDestroy, and every refresh path checks it. DebugChannelList holds
 * static counters that RefreshList compares before and after a refresh for its log lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CPC;
using CPC.PlatformDepended;
using ChList;
using CPC.Engines;
using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIChList;
using UIC.UIElementModels.LongList;
using BaseTypes;
using UIC.Providers;

namespace UIC.LeftMenuPages.ChListModel
{
    public class DebugChannelList
    {
        public static int g_ViewCounter;
        public static int g_BindCounter;
        public static bool g_bInitTime;
    }

    class ChannelListModelData : IChNodesSource
    {
        public bool bIsWorking { get { return _bIsWorking; } }
        private bool _bIsWorking = true;

        public ChList.Tree.ETreeLayoutStyle ChLogosStyle;

        private IChNodesSource _IChNodesSource;

        UIElementModels.ChannelListModel _ChannelListModel;
        AppWindows.AppWindow OwnerAppWindow;
        public ChannelListModelData(UIElementModels.ChannelListModel channelListModel, AppWindows.AppWindow ownerAppWindow,IChNodesSource source)
        {
            // Without an external source, this object supplies the nodes through its own
            // GetCurrentItems.
            _IChNodesSource = source == null ? (IChNodesSource)this : source;
            _ChannelListModel = channelListModel;
            OwnerAppWindow = ownerAppWindow;

            ChList.ChannelList.OnAsyncImportChannelButBeforeSave += ChannelList_OnAsyncImportChannelButBeforeSave;
        }

        public void BeforeDestroy()
        {
                _bIsWorking = false;
                ChList.ChannelList.OnAsyncImportChannelButBeforeSave -= ChannelList_OnAsyncImportChannelButBeforeSave;
        }

        public bool bNotSearchMode { get { return !OwnerAppWindow.ChannelSearchManager.IsSeachModeVisible(); } }

        /// <summary>
        /// Refreshes the list only when the import added or removed channels, no search is running,
        /// and at least one of the import's scan points belongs to the current tree. The refresh is
        /// posted to a worker and then to the UI thread, with _bIsWorking checked at both steps so
        /// a destroyed list is not touched; errors from RefreshList are swallowed.
        /// </summary>
        void ChannelList_OnAsyncImportChannelButBeforeSave(ChList.ImportChannelsParams _params)
        {
            if (OwnerAppWindow.UIChListState.IsSeaching)
                return;

            ChList.ChannelTree curTree = ChList.ChannelList._m.GetCurrentTree();
            if (curTree == null)
                return;
            if (_params.NewChannelsCounter == 0 && _params.RemovedChannelsCounter == 0)
                return;
            bool bDone = false;
            foreach (ShortProviderID s in _params.m_ScanPoints)
            {
                if (curTree.Parameters.IsScanPointPresent(s))
                {
                    bDone = true;
                    break;
                }
            }
            if (bDone)
            {
                lock (this)
                {
                    Task.Run(delegate ()
                {
                    if (!_bIsWorking)
                        return;
                    Sync.UIRunAsync(delegate ()
                    {
                        try
                        {
                            if (!_bIsWorking)
                                return;
                            RefreshList(false);
                        }
                        catch { }
                    });
                });


                }
            }
        }

        public List<Node> GetCurrentItems(out Node current,out ChannelTree curentTree)
        {


            var res =  OwnerAppWindow.UIChListState.GetCurrentItems(out current);
            curentTree = OwnerAppWindow.UIChListState.GetCurrentTreeLikeCurrentItems();
            // At the root, menu entries are appended. If that leaves exactly one item and the list
            // of trees is hidden by customization, that item is made the list for the empty root
            // and the items are fetched again, and the outputs of that call replace these.
            if (OwnerAppWindow.UIChListState.IsRoot)
            {
                ChListMenus.AddMenusToList(res, OwnerAppWindow);

                if (res.Count == 1 && CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ListOfTrees)) // if only one item and list of trees must be hide 
                {
                     OwnerAppWindow.UIChListState.SetListForEmptyRoot(res[0]);
                    res = GetCurrentItems(out current, out curentTree);
                }

            }
            else if (OwnerAppWindow.UIChListState.IsInListAndNotAllChannels)
            {
                bool bFolderPresent = false;

                // The folder scan runs only when there is no tree or the tree reports no local
                // files; otherwise no "all channels" entry is added.
                if (curentTree == null || !curentTree.Info_IsLocalFilesPresent())
                {
                    foreach (Node n in res)
                    {
                        if (n.Type == Node.EType.ChannelFolder)
                        {
                            bFolderPresent = true;
                            break;
                        }
                    }

                }
                if (bFolderPresent)
                {
                    // The entry is appended to a copy, so the list object returned by
                    // UIChListState stays unchanged.
                    List<Node> newList = new List<Node>();
                    newList.AddRange(res);
                    res = newList;
                    ChListMenus.AddAllChannelMenu(newList);
                }

            }
            return res;
        }

        /// <summary>
        /// YouTube trees always use LeftRightEPG. Other trees use the logo style from Options when
        /// any logo is present, and Simple when none is.
        /// </summary>
        void UpdateChLogosStyle(bool isLogoPresent, ChannelTree tree)
        {
            if (YouTubeProvider.IsItYouTubeChannelTree(tree))
            {
                ChLogosStyle = ChList.Tree.ETreeLayoutStyle.LeftRightEPG;
            }
            else
            {
                ChLogosStyle = isLogoPresent ? Options.ChListStyleForLogos : ChList.Tree.ETreeLayoutStyle.Simple;
            }

        }

        internal bool RefreshList(bool beforeNewChannels)
        {
            var now = DateTime.UtcNow;
            int iStartView = DebugChannelList.g_ViewCounter;
            int iStartBind = DebugChannelList.g_BindCounter;

            DebugChannelList.g_bInitTime = true;

            ChList.Node curNode;
            ChannelTree curTree;
            // Example: with nodes [A, B, C] and B current, focus and selection are both 1. If the
            // current node is missing, focus is -1 and selection is 0. An empty or null result
            // becomes a single EmptyListTextNode, and both indexes become -1.
            var nodes = _IChNodesSource.GetCurrentItems(out curNode, out curTree);
            int focusIndex = nodes == null ? -1 : nodes.IndexOf(curNode);
            int selectedIndex = focusIndex >= 0 ? focusIndex : 0;
            if (nodes == null)
                nodes = new List<Node>();
            if (nodes.Count == 0)
            {
                nodes = new List<Node>();
                nodes.Add(new ChList.EmptyListTextNode(beforeNewChannels));
                focusIndex = selectedIndex = -1;
            }

            lock (this)
            {
                // Nodes are pushed only while the model exists and the object is working;
                // otherwise the call is logged and skipped. Either way the method returns true.
                if (_ChannelListModel != null && _bIsWorking)
                {
                    if (UILog.IsLogEnabled)
                    {
                        string s = curTree == null ? "null" : curTree.GetTreeCaption();
                        UILog.Log("ChListPanel.Nodes. Set in RefreshList " + s + nodes.Count);
                    }
                    var bIsLogoPresent = ChListLayoutCreatorParams.IsLogoPresentInList(nodes);

                    UpdateChLogosStyle(bIsLogoPresent, curTree);
                    bool bProgInTree = false;
                    var bIsDescriptionPresentInList = UIC.UIElementModels.LongList.ChListLayoutCreatorParams.IsDescriptionoPresentInList(OwnerAppWindow, nodes, out bProgInTree);
                    DateTime now2 = DateTime.UtcNow;
                    _ChannelListModel.SetNodes(nodes, selectedIndex, focusIndex, !OwnerAppWindow.IUIMainApi_IsSearchMode(), bIsLogoPresent, curTree, bIsDescriptionPresentInList, ChLogosStyle, bProgInTree, true);
                    UILog.Log("ChListPanel.Nodes. Set in RefreshList after");
                    DebugChannelList.g_bInitTime = false;
                    // Some views request a second pass after the list is built; it refreshes the
                    // list and focuses the selected index again.
                    if (_ChannelListModel._View != null && _ChannelListModel._View.IsNeedAdditionRefreshAfterCreateList())
                    {
                        _ChannelListModel.RefreshList(selectedIndex);
                        _ChannelListModel.SetFocusedItem(selectedIndex, false, Helpers.EEnsureVisibleMode.MakeVisible);
                    }

                    if (UILog.IsLogEnabled)
                    {
                        UILog.Log(string.Format("RefreshList created {0} views bind {1} for {2} items)", DebugChannelList.g_ViewCounter - iStartView, DebugChannelList.g_BindCounter - iStartBind, nodes.Count));
                        UILog.Log(string.Format("RefreshList time {0}ms (prepare {1}ms)", (DateTime.UtcNow - now).TotalMilliseconds, (now2 - now).TotalMilliseconds));
                    }
                }
                else
                    UILog.Log(string.Format("ChListPanel.Nodes. Skip!!! in RefreshList work={0} model={1}", _bIsWorking, _ChannelListModel));
            }

            return true;
        }
    }

}
