/*
 * Supplies the nodes shown in the channel list and pushes them into a ChannelListModel.
 * ChannelListModelData subscribes to the static import event of ChList.ChannelList when it is
 * constructed. BeforeDestroy removes that handler and clears the working flag that the queued
 * refreshes check before they touch the model. GetCurrentItems builds the node list from the
 * window's channel list state, adding menu entries at the root and an "all channels" entry in
 * folders that contain subfolders. RefreshList asks the node source for items, puts in a
 * placeholder node when the list is empty, and hands the nodes, the selection and layout flags to
 * the model. DebugChannelList holds static counters that RefreshList reads to log how many views
 * were created and bound during one refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CPC.Managers;
using CPC.Customization;
using CPC.Engines;
using NoPCL;
using CPC;
using UIC.UIElementModels;
using ChList;
using UIC.AppWindows;
using UIC.Helpers;
using BaseEngine;
using UIC.UIElementModels.List;
using UIC.Managers;
using UIC.Customization;
using UIC.RightSide;
using IChNodesSource = UIC.LeftSide.ChListModel.IChNodesSource;

namespace UIC.ChannelList
{
    /// <summary>
    /// Static and shared by every list. RefreshList takes a snapshot of both counters, then logs
    /// the difference after SetNodes. g_bInitTime is true from the start of a refresh until
    /// SetNodes returns.
    /// </summary>
    public class DebugChannelList
    {
        public static int g_ViewCounter;
        public static int g_BindCounter;
        public static bool g_bInitTime;
    }

    internal class ChannelListModelData : IChNodesSource
    {
        /// <summary>
        /// Starts true and turns false only in BeforeDestroy. Refreshes that were queued before
        /// teardown check it and then do nothing.
        /// </summary>
        public bool bIsWorking { get { return _bIsWorking; } }
        bool _bIsWorking = true;

        IChNodesSource _IChNodesSource;
        ChannelListModel _ChannelListModel;
        AppWindow OwnerAppWindow;

        public ChannelListModelData(ChannelListModel channelListModel, AppWindow ownerAppWindow, IChNodesSource source)
        {
            // With no external source the instance serves its own GetCurrentItems, so RefreshList
            // always has a non-null source to query.
            _IChNodesSource = source ?? this;
            _ChannelListModel = channelListModel;
            OwnerAppWindow = ownerAppWindow;
            // The event is static, so this handler keeps the instance reachable until
            // BeforeDestroy removes it.
            ChList.ChannelList.OnAsyncImportChannelButBeforeSave += ChannelList_OnAsyncImportChannelButBeforeSave;
        }

        public void BeforeDestroy()
        {
            _bIsWorking = false;
            ChList.ChannelList.OnAsyncImportChannelButBeforeSave -= ChannelList_OnAsyncImportChannelButBeforeSave;
        }


        /// <summary>
        /// The controller reads this before taking focus, so that a command run during search does
        /// not steal focus from the search UI.
        /// </summary>
        public bool bNotSearchMode
        {
            get
            {
                return !OwnerAppWindow.AppWindowSearchManager.IsSearchModeVisible();
            }
        }

        /// <summary>
        /// Срабатывает после обновления списка, не в UI-потоке
        /// </summary>
        private void ChannelList_OnAsyncImportChannelButBeforeSave(ImportChannelsParams _params)
        {
            if (OwnerAppWindow.ChannelListState.IsSearching) return; //во время поиска список не обновляем

            var tree = ChList.ChannelList._m.GetCurrentTree();
            if (tree == null) return;
            if (_params.NewChannelsCounter == 0 && _params.RemovedChannelsCounter == 0) return; //ничего не изменилось -- список обновлять нефига, тормоза будут.

            // The list is refreshed only when the import touched a scan point of the tree being
            // shown.
            if (tree.Parameters.IsScanPointPresent(_params.m_ScanPoint))
            {
                lock (this)
                {
                    // The handler is not called on the UI thread. The work goes through Task.Run
                    // and then UIRunAsync so that RefreshList runs on the UI thread. _bIsWorking
                    // is checked at both hops because the list can be destroyed in between.
                    Task.Run(() =>
                    {
                        if (_bIsWorking)
                        {
                            CPC.PlatformDepended.Sync.UIRunAsync(() =>
                            {
                                try
                                {
                                    if(_bIsWorking) RefreshList(false); //не в UIThread нельзя обращаться к элементам отрисовки!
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

        /// <summary>
        /// Returns the nodes for the current folder, with current set to the state's current node
        /// and currentTree set to the tree these items belong to. At the root, menu entries are
        /// appended to the list in place.
        /// </summary>
        public List<Node> GetCurrentItems(out Node current, out ChannelTree currentTree)
        {
            var list = OwnerAppWindow.ChannelListState.GetCurrentItems(out current);
            currentTree = OwnerAppWindow.ChannelListState.GetCurrentTreeLikeCurrentItems();

            List<Node> list2 = null;
            if (OwnerAppWindow.ChannelListState.IsRoot)
            {
                // The tree count is taken before the menus are appended. Example: one tree with
                // the tree list hidden gives oneItem true. The state is then pointed at that
                // single tree, and the method calls itself again to return that tree's contents.
                var oneItem = list.Count == 1 && CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ListOfTrees);
                ChListMenus.AddMenusToList(list, OwnerAppWindow, oneItem);
                if (oneItem)
                {
                    OwnerAppWindow.ChannelListState.SetListForEmptyRoot(list[0]);
                    list = GetCurrentItems(out current, out currentTree);
                }
            }
            else if (OwnerAppWindow.ChannelListState.IsInListAndNotAllChannels)
            {
                // A folder node in a tree without local files triggers the "all channels" entry.
                // When the tree has local files, the scan is skipped and no entry is added.
                bool bHas_NotChannelNode = false;
                if (currentTree == null || !currentTree.Info_IsLocalFilesPresent())
                {

                    foreach (var item in list)
                    {
                        if (item.Type == Node.EType.Folder)
                        {
                            bHas_NotChannelNode = true;
                            break;
                        }
                    }
                }
                if (bHas_NotChannelNode)
                {
                    // The entry is appended to a copy, so the list held by the state is not
                    // changed.
                    list2 = new List<Node>();
                    list2.AddRange(list);
                    list = list2;
                    ChListMenus.AddAllChannelMenu(list2);
                }
            }
            return list;
        }

        /// <summary>
        /// Здесь перестартовка listView, после перепривязки данных.
        /// Для перепривязки используется Notify. Т.к. он стартует через invalidator,
        /// нельзя здесь тут же после перепривязки обращаться к listView.
        /// </summary>
        internal bool RefreshList(bool beforeNewChannels)
        {
            var dt = DateTime.UtcNow;
            var prev_ViewCounter = DebugChannelList.g_ViewCounter;
            var prev_BindCounter = DebugChannelList.g_BindCounter;

            DebugChannelList.g_bInitTime = true;

            Node current;
            ChannelTree currentTree;
            var list = _IChNodesSource.GetCurrentItems(out current, out currentTree);
            // Example: the current node is not in the list, so IndexOf gives -1. nodeIndex becomes
            // 0 and selects the first row, while SetNodes still receives -1 as the position of the
            // current node.
            var currentNodeInList = list == null ? -1 : list.IndexOf(current);

            int nodeIndex = currentNodeInList >= 0 ? currentNodeInList : 0; //если канала нет, то текущим будет 0-элемент
            if (list == null) list = new List<Node>();
            // An empty result is replaced by one EmptyListTextNode, and both indices become -1 so
            // no row is selected. beforeNewChannels is passed on to the placeholder.
            if(list.Count == 0)
            {
                list = new List<Node>();
                list.Add(new EmptyListTextNode(beforeNewChannels));
                nodeIndex = currentNodeInList = -1;
            }

            lock (this)
            {

                // The model is set only while this object still works. Otherwise the skip is
                // logged, yet the method still returns true.
                if (_ChannelListModel != null && _bIsWorking)
                {
                    if (UILog.IsLogEnabled)
                    {
                        var caption = currentTree == null ? "null" : currentTree.GetTreeCaption();
                        UILog.Log("ChListPanel.Nodes. Set in RefreshList " + caption + list.Count);
                    }
                    var SetNodesParams = new ChannelListViewSetNodesParams();

                    SetNodesParams.Selected = nodeIndex;
                    SetNodesParams.Focusable = !OwnerAppWindow.IUIMainApi_IsSearchMode();
                    
                    // Reports whether any node in the list shows a description, and writes
                    // ProgressNeed straight into the params field through the out argument.
                    SetNodesParams.IsDescrPresent = ChListLayoutCreatorParams2.IsDescriptionPresentInList(
                        OwnerAppWindow,
                        list,
                        out SetNodesParams.ProgressNeed);

                    SetNodesParams.LogoPresent = ChannelListViewSetNodesParams.ELogoPresent.LogosNotCheckedBecauseNotUsed;

                    var dt2 = DateTime.UtcNow;
                    _ChannelListModel.SetNodes(list, SetNodesParams, currentNodeInList, currentTree, true);
                    UILog.Log("ChListPanel.Nodes. Set in RefreshList after");
                    DebugChannelList.g_bInitTime = false;
                    // Views that ask for an extra pass after the list is created get a full
                    // refresh and focus on nodeIndex. A refresh with beforeNewChannels uses the
                    // ensure-visible mode that also works in an infinite list.
                    if(_ChannelListModel._View != null && _ChannelListModel._View.IsNeedAdditionRefreshAfterCreateList())
                    {
                        _ChannelListModel.RefreshList(nodeIndex);
                        _ChannelListModel.SetFocusedItem(nodeIndex, false, beforeNewChannels? EEnsureVisibleMode.MakeVisibleWithEvenInInfinityList : EEnsureVisibleMode.MakeVisible);
                    }

                    if (UILog.IsLogEnabled)
                    {
                        UILog.Log(string.Format("RefreshList created {0} views bind {1} for {2} items)",
                           DebugChannelList.g_ViewCounter - prev_ViewCounter, DebugChannelList.g_BindCounter - prev_BindCounter,
                            list.Count));
                        UILog.Log(string.Format("RefreshList time {0}ms (prepare {1}ms)",
                           (DateTime.UtcNow - dt).TotalMilliseconds, (dt2 - dt).TotalMilliseconds));

                    }
                }
                else
                {
                    UILog.Log($"ChListPanel.Nodes. Skip!!! in RefreshList work={_bIsWorking} model={_ChannelListModel}");
                }
            }
            // Always true, whether the nodes were set or skipped.
            return true;
        }
    }
}
