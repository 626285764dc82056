/*
 * Tracks the position of a channel-list UI and builds the list of items to show for it. The
 * position is a level (Unknow, Root, List or Folder), a current node, a current folder and a
 * request mode of Normal, Search or AllChannels. Set2 moves the position to a node, either on
 * request or from the engine's CurrentChannelChanged event. DoBack and DoRoot step back up the
 * hierarchy. GetCurrentItems reads the position, and the first read triggers RestoreState3 while
 * the level is still Unknow. SelectedChanged and OnStopSearchMode tell listeners about changes,
 * and SetEpgMode saves the state on entering EPG mode and restores it on leaving.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UIC.ChannelList
{

    namespace AppWindowChannelListStates
    {
        public class ChannelListState
        {
            /// <summary>
            /// Edit-mode controller supplied by the owner. It is switched off when EPG mode
            /// changes, when a non-empty search begins and when Enter is pressed.
            /// </summary>
            private EditModeManager _EditModeManager;

            /// <summary>
            /// When set, the Root level lists only trees accepted by DetectEpgListHelper, and
            /// IsPossibleListOfTree counts only those trees.
            /// </summary>
            private bool _bEpgMode = false;
            public bool bEpgMode
            {
                get
                {
                    return _bEpgMode;
                }
            }
            /// <summary>
            /// Does nothing when the mode is unchanged. Entering EPG mode snapshots the position
            /// through SaveState before the flag changes. Leaving EPG mode restores that snapshot
            /// after the flag changes. Edit mode is disabled in both directions.
            /// </summary>
            public void SetEpgMode(bool epg)
            {
                if (_bEpgMode == epg) return;

                // epg differs from _bEpgMode at this point, so !_bEpgMode equals epg: true means
                // EPG mode is being entered.
                bool bEpgModeActive = !_bEpgMode;

                if (bEpgModeActive)
                    this.SaveState();

                _bEpgMode = epg;
                _EditModeManager.Enable(false);


                if (!bEpgModeActive) // if not epg anymore than restore state
                    this.RestoreSavedState();

            }



            /// <summary>
            /// Copied by the copy constructor; nothing else in this class reads it.
            /// </summary>
            public bool bEnableLeftEqBackMode = true;

            /// <summary>
            /// Registers this instance's GetChannelNodesInCurrentFolderExcludeChannel on a static
            /// ChannelsCountersManager event, so the storage engine can ask this instance for the
            /// other channels in the displayed list.
            /// </summary>
            public ChannelListState(EditModeManager editManager)
            {
                _EditModeManager = editManager;
                CPC.Engines.Storage.ChannelsCountersManager.GetChannelNodesInCurrentFolderExcludeChannel += new CPC.Engines.Storage.ChannelsCountersManager.GetNodesInCurrentFolderHandler(GetChannelNodesInCurrentFolderExcludeChannel);
            }


            /// <summary>
            /// Unknow marks a state that has not been initialised yet; CurrentNode and
            /// GetCurrentItems run RestoreState3 when they see it. Root shows one root node per
            /// tree, List shows the tree's NodesForRemove collection, and Folder shows the current
            /// folder's children.
            /// </summary>
            private enum ELevel
            {
                Unknow,
                Root,
                List,
                Folder
            }

            /// <summary>
            /// Normal shows items by Level, Search shows a flat list of matching channel nodes, and
            /// AllChannels shows every channel node of the current tree, sorted.
            /// </summary>
            private enum ERequestMode
            {
                Normal,
                Search,
                AllChannels
            }

            /// <summary>
            /// The argument is true when the folder did not change (in Set2) or the search text did
            /// not change (in SetMask).
            /// </summary>
            public delegate void SelectedChangedHandler(bool IsSameFolder);
            public event SelectedChangedHandler SelectedChanged = null;
            public delegate void StopSearchModeHandler();
            public event StopSearchModeHandler OnStopSearchMode = null;

            /// <summary>
            /// Copies the position, mode and search fields from s and binds the given edit manager.
            /// It does not copy event subscribers, the EPG snapshot, the CurrentChannelChanged
            /// subscription flag or GlobalSearchState, which starts new. It does not register with
            /// ChannelsCountersManager. Because Level is copied, a copy of an initialised state
            /// never runs RestoreState3 lazily.
            /// </summary>
            public ChannelListState(ChannelListState s, EditModeManager editManager)
            {

                _EditModeManager = editManager;
                _bEpgMode = s._bEpgMode;

                bEnableLeftEqBackMode = s.bEnableLeftEqBackMode;
                Level = s.Level;
                __RequestMode = s.__RequestMode;
                __AllChannelsBeforeSearch = s.__AllChannelsBeforeSearch;

                __CurrentNode = s.__CurrentNode;
                _CurrentFolder = s._CurrentFolder;
                _SearchText = s._SearchText;
                _SearchNumber = s._SearchNumber;
                _SearchStrictNode = s._SearchStrictNode;

            }

            /// <summary>
            /// Raises OnStopSearchMode only when forced or when the remote keyboard is in
            /// numbers-only mode.
            /// </summary>
            public void DoOnStopSearchMode(bool force)
            {
                if (RESET_SEARCH_EVERY_SET_CHANNEL | force)
                {
                    if (OnStopSearchMode != null)
                        OnStopSearchMode();
                }

            }
            private void DoSelectedChannelChanged(bool IsSameFolder)
            {
                if (SelectedChanged != null)
                    SelectedChanged(IsSameFolder);
            }

            /// <summary>
            /// Starts as Unknow, so the first read of CurrentNode or GetCurrentItems initialises
            /// the position through RestoreState3.
            /// </summary>
            private ELevel Level = ELevel.Unknow;

            private ERequestMode __RequestMode = ERequestMode.Normal;
            /// <summary>
            /// Records whether AllChannels was active when Search began. When Normal is later
            /// requested, SetRequestMode uses it to return to AllChannels instead.
            /// </summary>
            private bool __AllChannelsBeforeSearch = false;
            private ChList.Node __CurrentNode = null;
            /// <summary>
            /// Private accessor for __CurrentNode. Everything in the class except the copy
            /// constructor reads and writes the node through it.
            /// </summary>
            private ChList.Node _CurrentNode
            {
                get
                {
                    return __CurrentNode;
                }
                set
                {
                    __CurrentNode = value;
                }
            }
            private ChList.Node _CurrentFolder = null;
            public bool IsSearching
            {
                get
                {
                    return __RequestMode == ERequestMode.Search;
                }
            }

            /// <summary>
            /// True only in Search mode when GlobalSearchState reports global mode for the current
            /// Root flag. GetCurrentItems then gathers results from all trees, and SetMask skips
            /// the per-tree mask update.
            /// </summary>
            public bool IsGlobalSearching
            {
                get
                {
                    return (__RequestMode == ERequestMode.Search) && GlobalSearchState.IsGlobalMode(Level == ELevel.Root);
                }

            }

            public bool IsAllChannels
            {
                get
                {
                    return __RequestMode == ERequestMode.AllChannels;
                }
            }

            /// <summary>
            /// Set by SetMask. When true, GetCurrentItems sorts search results by channel number.
            /// </summary>
            private bool _SearchNumber;
            string _SearchText = "";
            /// <summary>
            /// Cleared when the mask text changes, and passed by ref to UpdateMask, which may
            /// assign it. ExitFromSearchModeAndSetChannel clears it, and so does Set2 under a
            /// numbers-only keyboard.
            /// </summary>
            ChList.Node _SearchStrictNode;

            public ChList.Node SearchStrictNode
            {
                get
                {
                    return _SearchStrictNode;
                }
            }

            public GlobalSearchState GlobalSearchState = new GlobalSearchState();

            /// <summary>
            /// Reading the node can change state: while Level is Unknow, the getter first rebuilds
            /// the position and may subscribe to channel changes.
            /// </summary>
            public ChList.Node CurrentNode
            {
                get
                {
                    // need for restart state
                    if (Level == ELevel.Unknow)
                    {
                        RestoreState3();
                    }


                    return _CurrentNode;
                }
            }

            /// <summary>
            /// Snapshot used for the EPG round trip. Level and _SearchNumber are not part of it.
            /// </summary>
            private class StateSaveData
            {
                internal ChList.Node CurrentNode = null;
                internal ChList.Node CurrentFolder = null;
                internal ERequestMode RequestMode;
                internal string SearchText;
            }
            /// <summary>
            /// True only when the remote keyboard mode is OnlyNumbers. In that case Set2 clears any
            /// search and raises OnStopSearchMode, and it recomputes the folder and level as if no
            /// search text were present.
            /// </summary>
            private static bool RESET_SEARCH_EVERY_SET_CHANNEL
            {
                get
                {
                    return Managers.InputTypeManager.RcKeyboardMode == Managers.InputTypeManager.ETextInputType.OnlyNumbers ? true : false;
                }
            }
            private ChannelListState.StateSaveData _StateSaveData = null;

            /// <summary>
            /// Overwrites any earlier snapshot, so only one saved state exists at a time.
            /// </summary>
            public void SaveState()
            {
                _StateSaveData = new StateSaveData();

                _StateSaveData.CurrentNode = _CurrentNode;
                _StateSaveData.CurrentFolder = _CurrentFolder;
                _StateSaveData.RequestMode = __RequestMode;
                _StateSaveData.SearchText = _SearchText;
            }

            /// <summary>
            /// Does nothing without a snapshot, and drops the snapshot once it is applied. The mode
            /// is applied through SetRequestMode, so that method's rules still hold. A snapshot in
            /// Search with text "ab", restored while the mode is Normal, keeps "ab" and enters
            /// Search. A snapshot in Normal, restored while searching, clears the text and lands in
            /// AllChannels if the search had started from AllChannels.
            /// </summary>
            private void RestoreSavedState()
            {
                if (_StateSaveData == null)
                    return;

                _CurrentFolder = _StateSaveData.CurrentFolder;
                _CurrentNode = _StateSaveData.CurrentNode;
                _SearchText = _StateSaveData.SearchText;
                SetRequestMode(_StateSaveData.RequestMode);

                _StateSaveData = null;
            }
            /// <summary>
            /// Checks run in a fixed order: screenshot-caption mode, then the localised AllChannels
            /// caption, then rootName at Root or when there is no folder, and otherwise the
            /// folder's text. Search mode has no caption of its own and falls through to the
            /// level-based cases.
            /// </summary>
            public string GetFolderCaption(string rootName)
            {
                if (CPC.Customization.GlobalCPC.bScreenShortModeHideCaptions)
                    return ScreenShotSamples.GetFolderName();

                if (__RequestMode == ERequestMode.AllChannels)
                    return CPC.Loc.g.GetString("All channels");

                if (Level == ELevel.Root)
                    return rootName;
                if (_CurrentFolder == null)
                    return rootName;
                return _CurrentFolder.Text;
            }

            public bool IsRoot
            {
                get
                {
                    return (ELevel.Root == Level);
                }
            }
            public bool IsInFolder
            {
                get
                {
                    return (ELevel.Folder == Level);
                }
            }
            public bool IsInListAndNotAllChannels
            {
                get
                {
                    return (ELevel.List == Level) && (__RequestMode != ERequestMode.AllChannels);
                }
            }
            /// <summary>
            /// Depends only on the current tree, not on Level or the request mode.
            /// </summary>
            public bool IsRecordOrFavorites
            {
                get
                {
                    ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                    if (tree == null)
                        return false;

                    return Providers.LocalFiles.RecordedFilesProvider.IsRecordedTree(tree) || (tree is ChList.FavoritesTree);
                }
            }
            /// <summary>
            /// Ensures the CurrentChannelChanged handler is added at most once per instance, even
            /// though RestoreState3 can run many times.
            /// </summary>
            private bool _bOnCurrentChannelChangedInited = false;

            /// <summary>
            /// Resets the position to a default and then tries to move to the stored remote-control
            /// position. The default is Root when a list of trees is possible, and otherwise List
            /// with the current tree's root as the folder. When a stored node exists, its tree is
            /// selected, Set2 is forced onto it and the stored AllChannels flag is applied last, so
            /// that flag decides the final mode.
            /// </summary>
            public void RestoreState3()
            {
                if (!_bOnCurrentChannelChangedInited)
                {
                    _bOnCurrentChannelChangedInited = true;
                    CPC.Engines.CurrentChannelStore.CurrentChannelChanged += new CPC.Engines.CurrentChannelStore.CurrentChannelChangedHandler(OnCurrentChannelChanged);
                }


                _CurrentNode = null;
                _CurrentFolder = null;

                // Level is set to Root before the check because, in EPG mode, IsPossibleListOfTree
                // gives the current tree special weight only when Level is above Root.
                Level = ELevel.Root;
                if (!IsPossibleListOfTree())
                {
                    Level = ELevel.List;

                    ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();

                    _CurrentFolder = (tree != null) ? tree.RootNode : null;
                }

                bool bAllChannels;
                ChList.Node node = CPC.Engines.Storage.RemoteControlPosition.GetNode(out bAllChannels);
                if (node != null)
                {

                    if (node.ParentChannelTree != null)
                        ChList.ChannelList._m.SelectList(node.ParentChannelTree.Parameters.m_FileName);

                    this.Set2(node, true);
                    SetAllChannelsMode(bAllChannels);
                }
            }

            /// <summary>
            /// Selects the first tree whose parameters contain the device ID and moves, without
            /// forcing, to the node that UiChListDetectorCurrentNodeInFolder finds among that
            /// tree's root children. Returns true once a tree matches, even if no node is found,
            /// and false when no tree matches.
            /// </summary>
            public bool SetChannelListByProvider(BaseTypes.DeviceID devID)
            {
                foreach (ChList.ChannelTree list in ChList.ChannelList._m.GetTreesList())
                {
                    if (list.Parameters.IsDevIDPresent(devID.All))
                    {
                        ChList.ChannelList._m.SelectList(list.Parameters.m_FileName);

                        ChList.Node nodeSelected = UiChListDetectorCurrentNodeInFolder.FindCurrentNode(list.RootNode.Nodes, false);
                        if (nodeSelected != null)
                        {
                            Set2(nodeSelected, false);
                        }

                        return true;

                    }
                }
                return false;
            }

            public void SetAllChannelsMode()
            {
                SetRequestMode(ERequestMode.AllChannels);
            }
            /// <summary>
            /// false requests Normal, which SetRequestMode turns into AllChannels when leaving a
            /// search that began in AllChannels.
            /// </summary>
            public void SetAllChannelsMode(bool en)
            {
                SetRequestMode(en ? ERequestMode.AllChannels : ERequestMode.Normal);
            }

            /// <summary>
            /// The single place where the mode changes, and a no-op when the mode is unchanged.
            /// Normal and AllChannels clear the search text. Search leaves the text, which SetMask
            /// has already stored, and records the previous mode. For example, AllChannels to
            /// Search sets __AllChannelsBeforeSearch to true, and a later request for Normal lands
            /// in AllChannels. The global flag is published after the assignment because
            /// IsGlobalSearching reads __RequestMode.
            /// </summary>
            private void SetRequestMode(ERequestMode rm)
            {
                if (__RequestMode == rm)
                    return;

                switch (rm)
                {
                    case ERequestMode.Normal:
                        if ((__RequestMode == ERequestMode.Search) && __AllChannelsBeforeSearch)
                        {
                            rm = ERequestMode.AllChannels;
                        }
                        _SearchText = "";
                        break;


                    case ERequestMode.AllChannels:
                        _SearchText = "";
                        break;

                    case ERequestMode.Search:
                        __AllChannelsBeforeSearch = (__RequestMode == ERequestMode.AllChannels);
                        break;
                }

                __RequestMode = rm;

                ChList.ChannelList.g_TempIsRootAndSearching = IsGlobalSearching;
            }
            /// <summary>
            /// Compares the new text with the old one, treating null and "" as equal: null to "" is
            /// no change, while "a" to "ab" is a change. A change clears the strict node. Non-empty
            /// text enters Search, and empty text leaves it. Outside a global search, the mask is
            /// pushed to the UI tree. Raises SelectedChanged with the unchanged flag and returns
            /// whether the text changed.
            /// </summary>
            private bool SetMask(string text, bool onlyNum)
            {
                bool changed = (string.IsNullOrEmpty(text) ? "" : text) != (string.IsNullOrEmpty(_SearchText) ? "" : _SearchText);
                _SearchText = text;
                _SearchNumber = onlyNum;
                if (changed) _SearchStrictNode = null;
                if (string.IsNullOrEmpty(text))
                {
                    if (__RequestMode == ERequestMode.Search)
                    {
                        SetRequestMode(ERequestMode.Normal);
                    }

                }
                else
                {
                    SetRequestMode(ERequestMode.Search);
                }
                if (!IsGlobalSearching)
                {

                    if (ChList.ChannelList._m.m_UiChannelTree != null)
                    {
                        // The cast throws if m_UiChannelTree holds another type.
                        UIC.ChannelList.CpcOwner.UiChannelTreeApi treeApi = (UIC.ChannelList.CpcOwner.UiChannelTreeApi)ChList.ChannelList._m.m_UiChannelTree;

                        treeApi.UpdateMask(text, onlyNum, ref _SearchStrictNode);
                    }
                }
                else
                {
                    // global searhc is processed in UiChannelListInvalidate
                }
                DoSelectedChannelChanged(!changed);
                return changed;
            }

            /// <summary>
            /// Does nothing when no channel list instance exists or the text did not change.
            /// wasSetChannel is set to false. For non-empty text, edit mode is switched off and the
            /// matching nodes in the current tree are counted.
            /// </summary>
            public void OnSearchOrNull(string text, bool onlyNum, out bool wasSetChannel)
            {
                wasSetChannel = false;

                if (ChList.ChannelList._m == null)
                    return;

                if (!SetMask(text, onlyNum))
                    return;

                if (!string.IsNullOrEmpty(text))
                {
                    _EditModeManager.Enable(false);

                    ChList.Node first;
                    GetCountOfGoodNodes(out first);


                }


            }

            /// <summary>
            /// Delegates to the current tree's Info_CountOfChannelsMax2, which fills first. Without
            /// a tree it returns 0 and first stays null.
            /// </summary>
            private int GetCountOfGoodNodes(out ChList.Node first)
            {
                first = null;

                ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                if (tree != null)
                {
                    return tree.Info_CountOfChannelsMax2(ref first);
                }
                return 0;
            }

            /// <summary>
            /// Clears the search text to null, which SetMask treats like "", and clears the strict
            /// node. Then it forces the stop-search notification before asking the engine to switch
            /// to the node.
            /// </summary>
            private void ExitFromSearchModeAndSetChannel(ChList.Node node)
            {
                _SearchText = null;
                _SearchStrictNode = null;

                DoOnStopSearchMode(true);
                CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(node, true));
            }

            /// <summary>
            /// Switches to the first node counted in the current tree and returns true, or returns
            /// false when the count is zero. Edit mode is disabled either way.
            /// </summary>
            public bool OnKeyEnter()
            {
                _EditModeManager.Enable(false);

                ChList.Node first;
                int count = GetCountOfGoodNodes(out first);


                if (count > 0)
                {
                    ExitFromSearchModeAndSetChannel(first);
                    return true;
                }
                else
                {
                    return false;
                }


            }

            /// <summary>
            /// Comparison for List.Sort. A non-channel node counts as -1, so it sorts ahead of
            /// numbered channels. For example, channel 5 against a folder gives 5 - (-1) = 6, so
            /// the folder comes first.
            /// </summary>
            private int SortByNumber(ChList.Node a, ChList.Node b)
            {
                int anum = (a.Type == ChList.Node.EType.Channel) ? a.Channel.m_ChannelNumber : -1;
                int bnum = (b.Type == ChList.Node.EType.Channel) ? b.Channel.m_ChannelNumber : -1;

                return anum - bnum;
            }

            /// <summary>
            /// Returns null in Search mode, where GetCurrentItems may build its items from a tree
            /// gathered across all trees. In every other mode it returns the current tree.
            /// </summary>
            public ChList.ChannelTree GetCurrentTreeLikeCurrentItems()
            {
                if (__RequestMode == ERequestMode.AllChannels)
                {
                    return ChList.ChannelList._m.GetCurrentTree();
                }
                else if (__RequestMode == ERequestMode.Search)
                {
                    return null;
                }
                return ChList.ChannelList._m.GetCurrentTree();

            }
            /// <summary>
            /// Builds the items to display and reports the current one, initialising the position
            /// first when Level is Unknow. Any exception is swallowed and yields an empty list.
            /// </summary>
            public List<ChList.Node> GetCurrentItems(out ChList.Node current)
            {
                current = null;

                try
                {
                    if (Level == ChannelListState.ELevel.Unknow)
                    {
                        RestoreState3();

                    }

                    ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                    if (__RequestMode == ERequestMode.AllChannels)
                    {
                        // current is reported only when _CurrentNode is present in the sorted
                        // list; otherwise it stays null.
                        List<ChList.Node> all = this.GetAllChannelList();

                        if (_CurrentNode != null)
                        {
                            if (all.IndexOf(_CurrentNode) >= 0)
                            {
                                current = _CurrentNode;

                            }
                        }


                        return all;
                    }
                    else if (__RequestMode == ERequestMode.Search)
                    {


                        // A global search gathers nodes from all trees using the lowercased text
                        // and the Root flag; otherwise the current tree is used. The first result
                        // becomes current, or null when nothing matches.
                        List<ChList.Node> nn = new List<ChList.Node>();
                        if (IsGlobalSearching)
                        {
                            tree = GlobalSearchState.CollectAllNodesFromAllTrees((Level == ELevel.Root), (_SearchText == null) ? null : _SearchText.ToLower());
                        }
                        if (tree != null)
                            nn = tree.Enums_GetAllChannelsNodes();
                        if (_SearchNumber) nn.Sort(SortByNumber);

                        current = (nn.Count > 0) ? nn[0] : null;

                        return nn;

                    }
                    else
                    {
                        switch (Level)
                        {
                            // Lists the root node of each tree, limited in EPG mode to trees that
                            // DetectEpgListHelper accepts. current starts as the current tree's
                            // root and falls back to the first listed root if that tree is
                            // filtered out. For example, with trees A (current, rejected) and B,
                            // the list is [B.root] and current becomes B.root.
                            case ELevel.Root:
                                List<ChList.Node> lists = new List<ChList.Node>();


                                DetectEpgListHelper helperEPG = bEpgMode ? new DetectEpgListHelper() : null;
                                ChList.ChannelTree currentTree = ChList.ChannelList._m.GetCurrentTree();
                                current = (currentTree != null) ? currentTree.RootNode : null;


                                foreach (ChList.ChannelTree list in ChList.ChannelList._m.GetTreesList())
                                {
                                    if (helperEPG == null || helperEPG.TestChannelTree(list))
                                    {
                                        lists.Add(list.RootNode);
                                    }
                                    else
                                    {
                                        if (current == list.RootNode)
                                            current = null;
                                    }
                                }




                                if ((current == null) && (lists.Count > 0))
                                    current = lists[0];
                                return lists;

                            // Without a tree this case falls through to the empty list.
                            case ELevel.List:
                                if (tree != null)
                                {
                                    current = _CurrentNode;
                                    return tree.NodesForRemove;
                                }

                                break;

                            // Requires a non-empty NodesForRemove collection. When no node is
                            // current, the first element of that collection becomes current. The
                            // items are the current folder's children, or an empty list when there
                            // is no folder.
                            case ELevel.Folder:
                                if (tree != null)
                                {
                                    ChList.NodesCollection rollback = tree.NodesForRemove;
                                    if (rollback.Count > 0)
                                    {
                                        if (_CurrentNode == null)
                                        {
                                            _CurrentNode = rollback[0];
                                        }


                                        current = _CurrentNode;

                                        return (_CurrentFolder == null) ? new List<ChList.Node>() : _CurrentFolder.Nodes;
                                    }
                                }
                                break;
                        }
                    }
                }
                catch
                {

                }

                return new List<ChList.Node>();
            }
            /// <summary>
            /// All channel nodes of the current tree, sorted with the tree's SortComparer; an empty
            /// list when there is no tree.
            /// </summary>
            public List<ChList.Node> GetAllChannelList()
            {
                ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                List<ChList.Node> all = new List<ChList.Node>();
                if (tree != null)
                {
                    all = all = tree.Enums_GetAllChannelsNodes();
                    all.Sort(tree.SortComparer);
                }

                return all;
            }

            /// <summary>
            /// For a null or folder node, the items are the root nodes of all trees. For a channel
            /// node, the channel itself is current and the items are its ParentNodes.
            /// </summary>
            public List<ChList.Node> GetCurrentForChannelItems(ChList.Node selected_node, out ChList.Node current)
            {
                current = null;

                List<ChList.Node> nn = new List<ChList.Node>();
                if ((selected_node == null) || (selected_node.Type == ChList.Node.EType.Folder))
                {
                    ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                    // Without a selected node the current tree's root is current, or null without
                    // a tree.
                    current = (selected_node != null) ? selected_node : ((tree != null) ? tree.RootNode : null);

                    foreach (ChList.ChannelTree ttt in ChList.ChannelList._m.GetTreesList())
                    {
                        nn.Add(ttt.RootNode);
                    }
                }
                else
                {
                    current = selected_node;
                    nn.AddRange(selected_node.ParentNodes);
                }
                return nn;
            }


            /// <summary>
            /// Puts the position at List with the given node current and no folder. No
            /// SelectedChanged event is raised.
            /// </summary>
            public void SetListForEmptyRoot(ChList.Node list)
            {
                _CurrentNode = list;
                Level = ELevel.List;
                _CurrentFolder = null;
            }

            /// <summary>
            /// Handler for the engine's channel change. It moves to the node from the change's
            /// ChListPosition without forcing, and ignores changes that carry no position or node.
            /// </summary>
            void OnCurrentChannelChanged(CPC.Engines.SetChannelParams scp)
            {
                if (scp.ChListPosition != null)
                {
                    bool bAllChannels;
                    ChList.Node nod = scp.ChListPosition.GetNode(out bAllChannels);
                    if (nod != null)
                    {
                        this.Set2(nod, false);
                    }
                }
            }

            /// <summary>
            /// Moves the position to node and returns false for a null node, or for the current
            /// node when not forced. In Search mode, a channel node is replaced by the first node
            /// for the same channel found across the trees. The position is then fully recomputed
            /// when no search text is kept; otherwise only the current node changes.
            /// SelectedChanged reports whether the folder stayed the same, or forceSameFolder.
            /// </summary>
            public bool Set2(ChList.Node node, bool force, bool forceSameFolder = false)
            {
                if ((node == null) || ((node == _CurrentNode) && !force))
                    return false;


                if (__RequestMode == ERequestMode.Search)
                {
                    if (RESET_SEARCH_EVERY_SET_CHANNEL)
                    {
                        _SearchText = null;
                        _SearchStrictNode = null;
                        DoOnStopSearchMode(false);
                    }

                    // Moves the current tree to the front so FindChannel tries it first. For
                    // example, trees [A, B, C] with C current become [C, A, B].
                    if ((node != null) && (node.Type == ChList.Node.EType.Channel))
                    {
                        ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                        List<ChList.ChannelTree> nn = ChList.ChannelList._m.GetTreesList();
                        int index = (tree != null) ? nn.IndexOf(tree) : -1;
                        if (index > 0)
                        {
                            nn.RemoveAt(index);
                            nn.Insert(0, tree);
                        }



                        foreach (ChList.ChannelTree list in nn)
                        {
                            ChList.Node nodeFound = list.FindChannel(node.Channel);
                            if (nodeFound != null)
                            {
                                node = nodeFound;
                                break;
                            }
                        }

                    }


                }

                ChList.Node oldFolder = _CurrentFolder;
                // Under a numbers-only keyboard the search text was already set to null above, so
                // this is true whenever no search text remains.
                bool ResetSearchText = RESET_SEARCH_EVERY_SET_CHANNEL | string.IsNullOrEmpty(_SearchText);
                if (ResetSearchText)
                {

                    // A node without a parent tree leaves the position unchanged, but the event is
                    // still raised below. The UI switches trees only when the node's tree differs
                    // from the current tree and their file names differ, so a tree with the same
                    // name counts as the same tree.
                    ChList.ChannelTree tree0 = node.ParentChannelTree;
                    if (tree0 != null)
                    {
                        string newname = tree0.Parameters.m_FileName;
                        ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                        if (tree0 != tree)
                        {

                            bool bNames_SAME = false;
                            if ((tree != null) && (tree0 != null))
                            {
                                bNames_SAME = (tree.Parameters.m_FileName == tree0.Parameters.m_FileName);
                            }

                            if (!bNames_SAME)
                            {
                                UIC.ChannelList.CpcOwner.UiChannelList mainUi = UIC.ChannelList.CpcOwner.UiChannelList._AL2;
                                if (mainUi != null)
                                {
                                    mainUi.GetUITreeControl().ApplyNewChannelTree(tree0);
                                }
                            }
                        }


                        // For a channel, the folder becomes its parent, or the parent's SourceNode
                        // when set. The level is List if the parent is a Folder-type node and
                        // Folder otherwise. A folder node sits at Root with no folder, and
                        // selecting it ends any search.
                        Level = ChannelListState.ELevel.Root;
                        _CurrentNode = node;
                        _CurrentFolder = null;
                        if (node.Type != ChList.Node.EType.Folder)
                        {
                            _CurrentFolder = node.Parent;
                            ChList.Node xx = _CurrentFolder.SourceNode;
                            if (xx != null)
                                _CurrentFolder = xx;
                            Level = (node.Parent.Type == ChList.Node.EType.Folder) ? ChannelListState.ELevel.List : ChannelListState.ELevel.Folder;
                        }
                        else
                        {
                            BackToNormalRequestMode();
                        }

                    }

                }
                else
                {
                    // Search text is non-empty in this branch, so only the current node changes
                    // while the folder and level stay as they were.
                    _CurrentNode = node;
                    if (string.IsNullOrEmpty(_SearchText))
                    {
                        if (node.Type != ChList.Node.EType.Folder)
                        {
                            _CurrentFolder = node.Parent;
                            Level = ChannelListState.ELevel.List;
                            if (node.Parent.Type != ChList.Node.EType.Folder)
                            {
                                Level = ChannelListState.ELevel.Folder;
                            }
                        }
                        else
                        {
                            BackToNormalRequestMode();
                        }
                    }

                }

                DoSelectedChannelChanged((oldFolder == _CurrentFolder) | forceSameFolder);
                return true;
            }

            /// <summary>
            /// Acts only in Search mode. Through SetRequestMode it may land in AllChannels rather
            /// than Normal.
            /// </summary>
            private void BackToNormalRequestMode()
            {
                if (__RequestMode == ERequestMode.Search)
                {
                    this.SetRequestMode(ERequestMode.Normal);
                }
            }

            /// <summary>
            /// Decides whether the Root level with one node per tree can be shown, returning false
            /// when the customization hides it. In EPG mode, the method returns true once two trees
            /// qualify, counting EPG trees plus the current tree when Level is above Root.
            /// Otherwise, zero or several trees give true, and a single tree gives true only if it
            /// contains the recorded-files device ID. Exceptions are logged and give false.
            /// </summary>
            private bool IsPossibleListOfTree()
            {
                try
                {
                    if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ListOfTrees))
                        return false;

                    List<ChList.ChannelTree> treeslist = ChList.ChannelList._m.GetTreesList();
                    int countOfTrees = 0;


                    if (bEpgMode)
                    {
                        // for EPG mode we need to collect only epg files
                        DetectEpgListHelper helperEPG = new DetectEpgListHelper();

                        // Relies on the enum order Unknow, Root, List, Folder, so only List and
                        // Folder count as above Root.
                        ChList.ChannelTree tree = (Level > ELevel.Root) ? ChList.ChannelList._m.GetCurrentTree() : null;

                        foreach (ChList.ChannelTree list in treeslist)
                        {
                            if (helperEPG.TestChannelTree(list) || (tree == list))
                            {
                                countOfTrees++;
                                if (countOfTrees > 1)
                                    return true;
                            }
                        }

                    }
                    else
                    {
                        if ((treeslist.Count > 1) || (treeslist.Count == 0))
                            return true;

                        ChList.Tree.ChListTreeParameters treepars = treeslist[0].Parameters;
                        return (treepars != null) && treepars.IsDevIDPresent(Providers.Devices.NetProviders.g_LocalFiles_Recorded.m_BaseDeviceID.m_ID.All);
                    }
                }
                catch (Exception e)
                {
                    ChList.ChannelList.g_Log.WriteLine("IsPossibleListOfTree crash " + e.ToString());
                }
                return false;
            }


            /// <summary>
            /// Performs the same check as DoRoot without moving the position.
            /// </summary>
            public bool CheckDoRoot()
            {
                if (!IsPossibleListOfTree())
                    return false;

                return true;
            }


            /// <summary>
            /// The folder being left becomes the current node at Root, and SelectedChanged reports
            /// a folder change.
            /// </summary>
            public bool DoRoot()
            {
                if (!IsPossibleListOfTree())
                    return false;
                _CurrentNode = _CurrentFolder;
                _CurrentFolder = null;
                Level = ELevel.Root;
                DoSelectedChannelChanged(false);

                return true;
            }

            /// <summary>
            /// Steps back one level and returns whether it moved. AllChannels returns to Normal at
            /// List, with the first child of the current node's tree root selected. Root cannot go
            /// back, List goes to Root through DoRoot, and Folder moves to the parent folder.
            /// Exceptions give false.
            /// </summary>
            public bool DoBack()
            {
                try
                {
                    if (__RequestMode == ERequestMode.AllChannels)
                    {
                        SetRequestMode(ERequestMode.Normal);
                        _CurrentFolder = _CurrentNode.ParentChannelTree.RootNode;
                        _CurrentNode = _CurrentFolder.Nodes[0];
                        Level = ELevel.List;

                        DoSelectedChannelChanged(false);
                        return true;
                    }

                    switch (Level)
                    {
                        case ELevel.Root:
                            return false;
                        case ELevel.List:
                            return DoRoot();
                        case ELevel.Folder:
                            _CurrentNode = _CurrentFolder;
                            _CurrentFolder = (_CurrentFolder != null) ? _CurrentFolder.Parent : null;
                            // For example, leaving folder F whose parent is a tree root R with no
                            // parent makes R the folder and sets Level to List.
                            Level = (_CurrentFolder.Parent == null) ? ELevel.List : ELevel.Folder;
                            DoSelectedChannelChanged(false);
                            return true;
                    }

                }
                catch
                {
                }

                return false;
            }


            /// <summary>
            /// Answers the storage engine's request from the constructor's registration, using the
            /// currently displayed items, which may first trigger RestoreState3. Channels are
            /// matched when CompareIDes returns 0. It returns the other channel nodes when the
            /// playback channel is among the items, and null when it is not; non-channel nodes are
            /// skipped.
            /// </summary>
            private List<ChList.Node> GetChannelNodesInCurrentFolderExcludeChannel(BaseTypes.Channel PlaybackChannel)
            {
                ChList.Node node_selected_in_list;
                List<ChList.Node> nn = GetCurrentItems(out node_selected_in_list);

                List<ChList.Node> otherChannels = new List<ChList.Node>();
                bool foundItselfChannel = false;
                foreach (ChList.Node node in nn)
                {
                    if (node.Type != ChList.Node.EType.Channel)
                        continue;
                    BaseTypes.Channel chan = node.Channel;
                    if (chan.m_ID.CompareIDes(PlaybackChannel.m_ID) == 0)
                        foundItselfChannel = true;
                    else
                        otherChannels.Add(node);
                }

                return foundItselfChannel ? otherChannels : null; //return null if not found
            }

        }

        /// <summary>
        /// Captures the EPG device IDs and the favorites trees once, at construction. Favorites
        /// trees are accepted whenever any EPG device ID exists. Any other tree is accepted when
        /// one of its scan points has a device ID in the list.
        /// </summary>
        class DetectEpgListHelper
        {
            List<UInt32> m_DevIDList = new List<UInt32>();
            private List<ChList.ChannelTree> m_Favorites = null;

            public DetectEpgListHelper()
            {
                m_DevIDList = EPG.EpgInstance.MainStorage.GetDeviceIDList();
                // BinarySearch in TestChannelTree needs the list in ascending order; an unsorted
                // list would give wrong lookups.
                m_DevIDList.Sort();

                List<ChList.FavoritesTree> tree = ChList.TreesManager.GetFavoritesTree();
                m_Favorites = new List<ChList.ChannelTree>();
                foreach (ChList.FavoritesTree list in tree)
                {
                    m_Favorites.Add(list);
                }
            }
            public bool TestChannelTree(ChList.ChannelTree tree)
            {
                if (m_Favorites.LastIndexOf(tree) >= 0)
                {
                    return m_DevIDList.Count > 0;
                }
                else
                {
                    foreach (BaseTypes.ShortProviderID sp in tree.Parameters.GetScanPoints())
                    {
                        int inx = m_DevIDList.BinarySearch(sp.m_DeviceID.All);
                        if (inx >= 0)
                            return true;
                    }

                    return false;
                }

            }

        }
    }

}
