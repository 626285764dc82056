/*
 * Builds the node list shown in the channel list and pushes it into the ChannelListModel. It gets
 * the current folder's items from the channel-list state, adds menu entries, and works out logo
 * and description layout before calling SetNodes. It also listens for asynchronous channel imports
 * and rebuilds the list when an import touches a scan point of the current tree. bIsWorking starts
 * true and becomes false in BeforeDestroy. After that every refresh path skips the model.
 */
using CPC;
using CPC.Providers;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIElementModels.LongList;
using GlobalImages = CPC.Customization.GlobalImages;

namespace UIC.LeftSide.ChListModel
{
    internal class ChannelListModelData : IChNodesSource
    {
        public ChList.Tree.ETreeLayoutStyle ChLogosStyle;

        private IChNodesSource _IChNodesSource;

        public bool bIsWorking
        {
            get
            {
                return _bIsWorking;
            }
        }

        private bool _bIsWorking = true;

        private ChannelListModel _ChannelListModel;
        private AppWindow OwnerAppWindow;

        public ChannelListModelData(ChannelListModel channelListModel, AppWindow ownerAppWindow, IChNodesSource source)
        {
            // With no outside source, this object supplies the items through its own
            // GetCurrentItems.
            _IChNodesSource = source != null ? source : this;

            _ChannelListModel = channelListModel;
            OwnerAppWindow = ownerAppWindow;

            ChList.ChannelList.OnAsyncImportChannelButBeforeSave += new ChList.ChannelList.AsyncImportChannelHandler(this.ChannelList_OnAsyncImportChannelButBeforeSave);
        }

        public void BeforeDestroy()
        {
            // Cleared first, so refreshes already queued see the list as gone.
            _bIsWorking = false;

            ChList.ChannelList.OnAsyncImportChannelButBeforeSave -= new ChList.ChannelList.AsyncImportChannelHandler(this.ChannelList_OnAsyncImportChannelButBeforeSave);
        }

        public bool bNotSearchMode
        {
            get
            {
                return OwnerAppWindow.ChannelSearchManager.IsSearchModeVisible() == false;
            }
        }

        private void ChannelList_OnAsyncImportChannelButBeforeSave(ChList.ImportChannelsParams _params)
        {
            // No rebuild while a search is running or when nothing was added or removed.
            if (OwnerAppWindow.UIChListState.IsSeaching)
            {
                return;
            }

            ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
            if (tree == null)
            {
                return;
            }

            if (_params.NewChannelsCounter == 0 && _params.RemovedChannelsCounter == 0)
            {
                return;
            }

            bool bNeedUpdate = false;

            var scannerPoints = _params.m_ScanPoints;
            // Rebuild only if at least one scanned point belongs to the current tree.
            foreach (var sp in scannerPoints)
            {
                if (tree.Parameters.IsScanPointPresent(sp))
                {
                    bNeedUpdate = true;
                    break;
                }
            }

            if (bNeedUpdate)
            {
                lock (this)
                {
                    // The work goes to a background task and then back through Sync.UIRunAsync.
                    // _bIsWorking is checked at both hops because BeforeDestroy can run in
                    // between. Exceptions from the rebuild are swallowed.
                    System.Threading.Tasks.Task.Run(() =>
                   {
                       if (_bIsWorking)
                       {
                           CPC.PlatformDepended.Sync.UIRunAsync(() =>
                          {
                              try
                              {
                                  if (_bIsWorking)
                                  {
                                      RefreshList(false);
                                  }
                              }
                              catch
                              {
                              }
                          });
                       }
                   });
                }
            }
        }

        public List<ChList.Node> GetCurrentItems(out ChList.Node current, out ChList.ChannelTree curentTree)
        {
            var list = OwnerAppWindow.UIChListState.GetCurrentItems(out current);
            curentTree = OwnerAppWindow.UIChListState.GetCurrentTreeLikeCurrentItems();

            // At the root, menu entries are added directly to the list the state returned.
            if (OwnerAppWindow.UIChListState.IsRoot)
            {
                ChListMenus.AddMenusToList(list, OwnerAppWindow);
                // If only one entry remains and the list of trees is hidden, that entry becomes
                // the list for the empty root and the items are read again for the new state.
                if (list.Count == 1 && CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ListOfTrees))
                {
                    OwnerAppWindow.UIChListState.SetListForEmptyRoot(list[0]);
                    list = GetCurrentItems(out current, out curentTree);
                }
            }
            else if (OwnerAppWindow.UIChListState.IsInListAndNotAllChannels)
            {
                bool bFolderPresent = false;
                // The folder check is skipped when the tree reports local files.
                if (curentTree == null || curentTree.Info_IsLocalFilesPresent() == false)
                {
                    foreach (var n in list)
                    {
                        if (n.Type == ChList.Node.EType.InnerFolder)
                        {
                            bFolderPresent = true;
                            break;
                        }
                    }
                }

                if (bFolderPresent)
                {
                    // Copies the list before adding the all-channels entry, so the list instance
                    // returned by the state is not modified.
                    List<ChList.Node> l = new List<ChList.Node>();
                    l.AddRange(list);
                    list = l;
                    ChListMenus.AddAllChannelMenu(l);
                }
            }

            return list;
        }

        private void UpdateChLogosStyle(bool isLogoPresent, ChList.ChannelTree tree)
        {
            // YouTube trees always use the horizontal layout. Other trees use the configured logo
            // style only when logos are present, and vertical otherwise.
            if (YouTubeProvider.IsItYouTubeChannelTree(tree))
            {
                ChLogosStyle = ChList.Tree.ETreeLayoutStyle.Horizontal;
            }
            else
            {
                ChLogosStyle = isLogoPresent ? Options.ChListStyleForLogos : ChList.Tree.ETreeLayoutStyle.Vertical;
            }
        }

        internal bool RefreshList(bool beforeNewChannels)
        {
            System.DateTime t1 = System.DateTime.UtcNow;
            // Counter snapshots. Their differences are logged below as views created and binds
            // done by this refresh.
            int viewCounter = DebugChannelList.g_ViewCounter;
            int bindCounter = DebugChannelList.g_BindCounter;
            DebugChannelList.g_bInitTime = true;

            ChList.Node current;
            ChList.ChannelTree curentTree;
            List<ChList.Node> list = _IChNodesSource.GetCurrentItems(out current, out curentTree);
            // Example: with current at position 3 of 5, index and selected are both 3. If current
            // is missing, index is -1 and selected falls back to 0.
            int index = list == null ? -1 : list.IndexOf(current);
            int selected = index >= 0 ? index : 0;

            if (list == null)
            {
                list = new List<ChList.Node>();
            }
            if (list.Count == 0)
            {
                list = new List<ChList.Node>();
                // An empty list shows one placeholder text node, with no selection (-1).
                list.Add(new ChList.EmptyListTextNode(beforeNewChannels));
                selected = index = -1;
            }

            lock (this)
            {
                if (_ChannelListModel != null && _bIsWorking)
                {
                    if (UILog.IsLogEnabled)
                    {
                        UILog.Log("ChListPanel.Nodes. Set in RefreshList " + (curentTree == null ? "null" : curentTree.GetTreeCaption()) + list.Count);
                    }
                    ChannelListViewSetNodesParams param = new ChannelListViewSetNodesParams();
                    param.Selected = selected;
                    // Rows are not focusable while the window is in search mode.
                    param.Focusable = OwnerAppWindow.IUIMainApi_IsSearchMode() == false;

                    // Also sets param.ProgressNeed through its out argument.
                    param.IsDescrPresent = ChListLayoutCreatorParams2.IsDescriptionPresentInList(OwnerAppWindow, list, out param.ProgressNeed);
                    param.IsLogoPresent = ChListLayoutCreatorParams2.IsLogoPresentInList(list);
                    UpdateChLogosStyle(param.IsLogoPresent, curentTree);

                    param.LogoStyle = ChLogosStyle;
                    var t2 = System.DateTime.UtcNow;

                    _ChannelListModel.SetNodes(list, param, index, curentTree, true);
                    UILog.Log("ChListPanel.Nodes. Set in RefreshList after");
                    DebugChannelList.g_bInitTime = false;

                    if (_ChannelListModel._View != null)
                    {
                        // Some views need a second refresh and a focus pass after the nodes are
                        // set. With beforeNewChannels, NotSet is passed as the ensure-visible mode
                        // instead of MakeVisible.
                        if (_ChannelListModel._View.IsNeedAdditionRefreshAfterCreateList())
                        {
                            _ChannelListModel.RefreshList(selected);
                            _ChannelListModel.SetFocusedItem(selected, false, beforeNewChannels ? EEnsureVisibleMode.NotSet : EEnsureVisibleMode.MakeVisible);
                        }
                    }

                    if (UILog.IsLogEnabled)
                    {
                        UILog.Log(string.Format("RefreshList created {0} views bind {1} for {2} items)", DebugChannelList.g_ViewCounter - viewCounter, DebugChannelList.g_BindCounter - bindCounter, list.Count));
                        UILog.Log(string.Format("RefreshList time {0}ms (prepare {1}ms)", (System.DateTime.UtcNow - t1).TotalMilliseconds, (t2 - t1).TotalMilliseconds));
                    }
                }
                else
                {
                    UILog.Log(string.Format("ChListPanel.Nodes. Skip!!! in RefreshList work={0} model={1}", _bIsWorking, _ChannelListModel));
                }
            }

            // Returns true whether or not the model was updated.
            return true;
        }
    }
}
