/*
 * Tracks where the user is in a channel list UI and builds the items it shows. Position is a level
 * (root list of trees, flat list, or nested folder) plus a request mode (normal, search, all
 * channels), and the two are read together in GetCurrentItems. The first read while the level is
 * still Unknow restores the position from the stored remote-control position and subscribes once
 * to current-channel changes. Set2, DoBack, DoRoot and OnSearchOrNull move the position and raise
 * SelectedChanged. EPG mode snapshots state on entry and restores it on exit, and
 * DetectEpgListHelper limits which trees are listed while in it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UIC.ChannelList
{
    namespace AppWindowChannelListStates
    {
        using Lt = ChList.Node;
        using Lnl = List<ChList.Node>;
        using BaseTypes;
        using UIC.ChannelList.CpcOwner;
        using CPC.Engines;
        using ChList;
        using UIC.Managers;
        using Div;

        public class ChannelListState
        {
            /// <summary>
            /// Unknow means not yet initialized: the CurrentNode getter and GetCurrentItems call
            /// RestoreState3 while Level holds it. Root lists tree root nodes, List lists the
            /// current tree's NodesForRemove, and Folder lists the children of _CurrentFolder.
            /// </summary>
            enum ELevel { Unknow, Root/*верхний уровень каталогов*/, List/*перечень каналов без директорий*/, Folder/*перечень каналов у которых есть каталоги*/ }
            /// <summary>
            /// Checked before ELevel: GetCurrentItems handles AllChannels and Search first and
            /// consults Level only in Normal mode.
            /// </summary>
            enum ERequestMode { Normal, Search, AllChannels }

            private EditModeManager _EditModeManager;

            private bool _bEpgMode;





            private ELevel Level;

            /// <summary>
            /// Apart from the copy constructor, only SetRequestMode writes this, which also clears
            /// the search text and updates the global-search flag.
            /// </summary>
            private ERequestMode __RequestMode = ERequestMode.Normal;

            /// <summary>
            /// Set when search starts from AllChannels, so that a later request for Normal returns
            /// to AllChannels instead.
            /// </summary>
            private bool __AllChannelsBeforeSearch = false;

            /// <summary>
            /// Highlighted node. At Root it is a tree root node, and in the other levels it is a
            /// channel or folder inside the shown list.
            /// </summary>
            private ChList.Node __CurrentNode;
            /// <summary>
            /// Node whose children are shown at Folder level. RestoreState3 sets it to the tree
            /// root at List level, and it is null at Root.
            /// </summary>
            private ChList.Node _CurrentFolder;


            private string _SearchText = "";
            private bool _SearchNumber;
            /// <summary>
            /// Passed by ref to UpdateMask and reset to null whenever the search text actually
            /// changes.
            /// </summary>
            private ChList.Node _SearchStrictNode;

            public bool bEnableLeftEqBackMode = true;

            public GlobalSearchState GlobalSearchState = new GlobalSearchState();

            private StateSaveData _StateSaveData;
            
            private bool _bOnCurrentChannelChangedInited;

            /// <summary>
            /// True when the remote keyboard accepts only numbers. Then selecting any channel ends
            /// the search, and DoOnStopSearchMode fires without force.
            /// </summary>
            private static bool RESET_SEARCH_EVERY_SET_CHANNEL { get { return InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.OnlyNumbers; } }

            public ChannelListState(EditModeManager editManager)
            {
                _EditModeManager = editManager;
                // Only this constructor registers with the counters manager; the EPG copy
                // constructor does not.
                CPC.Engines.Storage.ChannelsCountersManager.GetChannelNodesInCurrentFolderExcludeChannel += new CPC.Engines.Storage.ChannelsCountersManager.GetNodesInCurrentFolderHandler(GetChannelNodesInCurrentFolderExcludeChannel);
            }

            //Вход в режим EPG
            public ChannelListState(ChannelListState s, EditModeManager editManager)
            {
                // Copies position and search state. The snapshot, the subscription flag and the
                // counters registration are not copied, and GlobalSearchState stays a fresh
                // instance from its initializer.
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

            public bool bEpgMode { get { return _bEpgMode; } }

            /// <summary>
            /// A change from false to true snapshots state before switching, and true to false
            /// restores the snapshot afterwards. Edit mode is disabled in both directions, and a
            /// call with the current value does nothing.
            /// </summary>
            public void SetEpgMode(bool epg)
            {
                if (_bEpgMode == epg) return;
                bool save = !_bEpgMode;
                if (save) SaveState();
                _bEpgMode = epg;
                _EditModeManager.Enable(false, null);
                if (!save) RestoreSavedState();
            }

            public delegate void SelectedChangedHandler(bool IsSameFolder);
            public event SelectedChangedHandler SelectedChanged;

            public delegate void StopSearchModeHandler();
            public event StopSearchModeHandler OnStopSearchMode;

            /// <summary>
            /// Raises OnStopSearchMode only in numbers-only keyboard mode or when forced;
            /// ExitFromSearchModeAndSetChannel forces it.
            /// </summary>
            public void DoOnStopSearchMode(bool force)
            {
                if (RESET_SEARCH_EVERY_SET_CHANNEL || force)
                    if (OnStopSearchMode != null)
                        OnStopSearchMode();
            }

            private void DoSelectedChannelChanged(bool IsSameFolder)
            {
                if (SelectedChanged != null)
                    SelectedChanged(IsSameFolder);
            }

            private ChList.Node _CurrentNode { get { return __CurrentNode; } set { __CurrentNode = value; } }

            public bool IsSearching { get { return __RequestMode == ERequestMode.Search; } }
            /// <summary>
            /// True only in Search mode, and then GlobalSearchState decides based on whether the
            /// level is Root.
            /// </summary>
            public bool IsGlobalSearching { get { return __RequestMode == ERequestMode.Search && GlobalSearchState.IsGlobalMode(Level == ELevel.Root); } }
            public bool IsAllChannels { get { return __RequestMode == ERequestMode.AllChannels; } }

            public ChList.Node SearchStrictNode { get { return _SearchStrictNode; } }

            public ChList.Node CurrentNode
            {
                get
                {
                    // Lazy initialization: the first read before any position exists runs
                    // RestoreState3, which may also select a list and move to a stored node.
                    if (ELevel.Unknow == Level)//для случая переключения на кнашки (getter вызывается во время инициализации)
                        RestoreState3();
                    return _CurrentNode;
                }
            }

            /// <summary>
            /// Captures node, folder, mode and search text only. Level, _SearchNumber and the
            /// strict node are not part of the snapshot.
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
            /// The text is restored before the mode, so restoring Normal or AllChannels from a
            /// different mode clears it again. The snapshot is dropped, so a second call does
            /// nothing.
            /// </summary>
            private void RestoreSavedState()
            {
                if (_StateSaveData == null) return;
                _CurrentFolder = _StateSaveData.CurrentFolder;
                _CurrentNode = _StateSaveData.CurrentNode;
                _SearchText = _StateSaveData.SearchText;
                SetRequestMode(_StateSaveData.RequestMode);
                _StateSaveData = null;
            }

            /// <summary>
            /// Precedence is screenshot mode, then the all-channels caption, then rootName at Root
            /// or with no folder, then the folder's own text.
            /// </summary>
            public string GetFolderCaption(string rootName)
            {
                if (CPC.Customization.GlobalCPC.bScreenShortModeHideCaptions) return ScreenShotSamples.GetFolderName();
                if (__RequestMode == ERequestMode.AllChannels) return CPC.Loc.g.GetString("All channels");
                if (Level == ELevel.Root) return rootName;
                if (_CurrentFolder == null) return rootName;
                return _CurrentFolder.Text;
            }

            public bool IsRoot { get { return ELevel.Root == Level; } }
            public bool IsInFolder { get { return ELevel.Folder == Level; } }
            public bool IsInListAndNotAllChannels { get { return ELevel.List == Level && !(__RequestMode == ERequestMode.AllChannels); } }

            public bool IsRecordOrFavorites
            {
                get
                {
                    // False with no current tree. Otherwise true for the recorded-files tree or
                    // any FavoritesTree.
                    ChannelTree tree = ChannelList._m.GetCurrentTree();
                    if (tree == null) return false;
                    return Providers.LocalFiles.RecordedFilesProvider.IsRecordedTree(tree) || tree is FavoritesTree;
                }
            }

            /// <summary>
            /// Resets to the initial position. It starts at Root, or at List on the current tree's
            /// root when a list of trees is not possible. It then moves to the remote-control
            /// stored node, selecting its tree first, and applies the stored all-channels flag.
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
                // Level is set to Root before IsPossibleListOfTree, so in EPG mode that check
                // ignores the active tree here.
                Level = ELevel.Root;
                if (!IsPossibleListOfTree())
                {
                    Level = ELevel.List;
                    ChannelTree t = ChannelList._m.GetCurrentTree();
                    _CurrentFolder = t == null ? null : t.RootNode;
                }
                Lt node = CPC.Engines.Storage.RemoteControlPosition.GetNode(out bool bAllChannel);
                if (node != null)
                {
                    if (node.ParentChannelTree != null)
                        ChannelList._m.SelectList(node.ParentChannelTree.Parameters.m_FileName, false);
                    // Forced so the move happens even if the stored node equals the cleared
                    // current node.
                    Set2(node, true);
                    SetAllChannelsMode(bAllChannel);
                }
            }

            /// <summary>
            /// Selects the first tree whose parameters contain the device ID and tries to highlight
            /// its current node. Returns true once a tree matches, even if no node was found, and
            /// false if no tree matches.
            /// </summary>
            public bool SetChannelListByProvider(DeviceID devID)
            {
                foreach (ChannelTree a in ChannelList._m.GetTreesList())
                    if (a.Parameters.IsDevIDPresent(devID.All))
                    {
                        ChannelList._m.SelectList(a.Parameters.m_FileName, false);

                        ChList.Node n = UiChListDetectorCurrentNodeInFolder.FindCurrentNode(a.RootNode.Nodes, false);
                        if (n != null)
                            Set2(n, false);
                        return true;
                    }
                return false;
            }

            public void SetAllChannelsMode() { SetRequestMode(ERequestMode.AllChannels); }
            public void SetAllChannelsMode(bool en) { SetRequestMode(en ? ERequestMode.AllChannels : ERequestMode.Normal); }

            /// <summary>
            /// Requests for the mode already in effect are ignored, with the check made on the
            /// requested value. Example: from AllChannels, Search sets the flag true. A later
            /// Normal request becomes AllChannels and clears the text.
            /// </summary>
            private void SetRequestMode(ERequestMode rm)
            {
                if (__RequestMode == rm) return;

                switch (rm)
                {
                    case ERequestMode.Normal:
                        if (__RequestMode == ERequestMode.Search && __AllChannelsBeforeSearch)
                            rm = ERequestMode.AllChannels;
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

                // Mirrors global-search status into a static flag after every real mode change.
                ChannelList.g_TempIsRootAndSearching = IsGlobalSearching;
            }


            /// <summary>
            /// Treats null and "" as equal and returns true only when the text differs. For
            /// example, "" to "1" gives true, and "1" to "1" gives false.
            /// </summary>
            private bool SetMask(string text, bool onlyNum)
            {
                bool wasSetChannel = ((text == null ? "" : text) != (_SearchText == null ? "" : _SearchText));
                _SearchText = text;
                _SearchNumber = onlyNum;
                if (wasSetChannel) _SearchStrictNode = null;

                // Empty text leaves Search mode, and any text enters it. The mask is pushed to the
                // UI tree only outside global search, where items come from GlobalSearchState
                // instead.
                if (string.IsNullOrEmpty(text))
                { //нажатии жлубой чтобы закрыть поиск
                    if (__RequestMode == ERequestMode.Search)
                        SetRequestMode(ERequestMode.Normal);
                }
                else
                {
                    SetRequestMode(ERequestMode.Search);
                }

                if (!IsGlobalSearching && ChannelList._m.m_UiChannelTree != null)
                    ((UiChannelTreeApi)ChannelList._m.m_UiChannelTree).UpdateMask(text, onlyNum, ref _SearchStrictNode);
                // Reports the same folder when the text did not change.
                DoSelectedChannelChanged(!wasSetChannel);
                return wasSetChannel;
            }

            /// <summary>
            /// Does nothing without a channel list or when the text is unchanged. For new non-empty
            /// text it also disables edit mode.
            /// </summary>
            public void OnSearchOrNull(string text, bool onlyNum, out bool wasSetChannel)
            {
                wasSetChannel = false;
                if (ChannelList._m == null) return;
                if (!SetMask(text, onlyNum)) return;

                if (!string.IsNullOrEmpty(text))
                {
                    _EditModeManager.Enable(false, null);
                    Lt first;
                    GetCountOfGoodNodes(out first);
                }
            }

            /// <summary>
            /// Delegates to the current tree. It returns 0 and leaves first null when there is no
            /// tree.
            /// </summary>
            private int GetCountOfGoodNodes(out Lt first)
            {
                first = null;
                ChannelTree p = ChannelList._m.GetCurrentTree();
                if (p != null)
                    return p.Info_CountOfChannelsMax2(ref first);
                return 0;
            }

            /// <summary>
            /// Clears search state and forces the stop-search event before switching playback to
            /// the node.
            /// </summary>
            private void ExitFromSearchModeAndSetChannel(Lt node)
            {
                _SearchText = null;
                _SearchStrictNode = null;
                DoOnStopSearchMode(true);
                Main.SetCurrentChannel(new SetChannelParams(node, true));
            }


            /// <summary>
            /// Enter switches to the first matching node when the current tree reports at least
            /// one; otherwise it returns false and only disables edit mode.
            /// </summary>
            public bool OnKeyEnter()
            {
                _EditModeManager.Enable(false, null);
                Lt first;
                if (GetCountOfGoodNodes(out first) > 0)
                {
                    ExitFromSearchModeAndSetChannel(first);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Non-channel nodes get -1 so they sort before channels. Example: a channel numbered 5
            /// against a folder gives 5 - (-1) = 6, so the folder comes first.
            /// </summary>
            private int SortByNumber(Lt a, Lt b)
            {
                int aNum = a.Type == Lt.EType.Channel ? ((Channel0)a.Channel).m_ChannelNumber : -1;
                int bNum = b.Type == Lt.EType.Channel ? ((Channel0)b.Channel).m_ChannelNumber : -1;
                return aNum - bNum;
            }

            /// <summary>
            /// Returns null in Search mode and the current tree in both other modes.
            /// </summary>
            public ChannelTree GetCurrentTreeLikeCurrentItems()
            {
                if (__RequestMode == ERequestMode.AllChannels)
                    return ChannelList._m.GetCurrentTree();

                switch (__RequestMode)
                {
                    case ERequestMode.Search:
                        return null;

                    default:
                        return ChannelList._m.GetCurrentTree();
                }
            }

            

            /// <summary>
            /// Order is AllChannels, then Search, then Level. Any exception is swallowed and yields
            /// a new empty list.
            /// </summary>
            public Lnl GetCurrentItems(out Lt current)
            {
                current = null;
                try
                {
                    if (ELevel.Unknow == Level)//для случая переключения на кнашки (getter вызывается во время инициализации)
                        RestoreState3();
                
                    ChannelTree tree = ChannelList._m.GetCurrentTree();

                    if (__RequestMode == ERequestMode.AllChannels)
                    {
                        Lnl nodes8 = GetAllChannelList();
                        // The remembered node becomes current only if it is in the flat list;
                        // otherwise current stays null.
                        if (_CurrentNode != null && nodes8.IndexOf(_CurrentNode) >= 0)
                            current = _CurrentNode;
                        return nodes8;
                    }

                    if (__RequestMode == ERequestMode.Search)
                    {
                        Lnl nds = new Lnl();
                        // Global search replaces the source tree with one gathered from all trees
                        // using the lowercased text.
                        if (IsGlobalSearching)
                            tree = GlobalSearchState.CollectAllNodesFromAllTrees(Level == ELevel.Root, _SearchText == null ? null : _SearchText.ToLower());
                        if (tree != null)
                            nds = tree.Enums_GetAllChannelsNodes();
                        // In number-only search, results are ordered by channel number and the
                        // first becomes current.
                        if (_SearchNumber)
                            nds.Sort(new Comparison<Node>(SortByNumber));
                        current = nds.Count > 0 ? nds[0] : null;
                        return nds;
                    }

                    switch (Level)
                    {
                        case ELevel.Root:
                            {
                                Lnl nds = new Lnl();
                                // In EPG mode, trees the helper rejects are hidden. If that hides
                                // the active tree, current falls back to the first listed root.
                                DetectEpgListHelper detectEpgHelper = bEpgMode ? new DetectEpgListHelper() : null;

                                ChannelTree activeTree = ChannelList._m.GetCurrentTree();
                                current = activeTree == null ? null : activeTree.RootNode;

                                foreach (ChannelTree tr in ChannelList._m.GetTreesList())
                                {
                                    if (detectEpgHelper == null || detectEpgHelper.TestChannelTree(tr))
                                        nds.Add(tr.RootNode);
                                    else if (current == tr.RootNode)
                                        current = null;
                                }

                                if (current == null && nds.Count > 0) current = nds[0];
                                return nds;
                            }
                        case ELevel.List:
                            if (tree != null)
                            {
                                current = _CurrentNode;
                                // Current is whatever was remembered and is not checked against
                                // the returned list.
                                return tree.NodesForRemove;
                            }
                            break;
                        case ELevel.Folder:
                            if (tree != null)
                            {
                                Lnl nodes2;
                                nodes2 = tree.NodesForRemove;
                                if (nodes2.Count > 0)
                                {
                                    // Current defaults to the first of the tree's NodesForRemove.
                                    // The returned items are the folder's children, or empty with
                                    // no folder.
                                    if (_CurrentNode == null) _CurrentNode = nodes2[0];
                                    current = _CurrentNode;
                                    return _CurrentFolder == null ? new Lnl() : _CurrentFolder.Nodes;
                                }
                            }
                            break;
                    }
                }
                catch { }
                return new Lnl();
            }


            /// <summary>
            /// Flat list of every channel node in the current tree, ordered by the tree's
            /// SortComparer. It is empty with no tree.
            /// </summary>
            public Lnl GetAllChannelList()
            {
                ChannelTree tree = ChannelList._m.GetCurrentTree();
                Lnl nodes = new Lnl();

                if (tree != null)
                {
                    nodes = nodes = tree.Enums_GetAllChannelsNodes();
                    nodes.Sort(tree.SortComparer);
                }

                return nodes;
            }

            /// <summary>
            /// For null or a folder, returns every tree root, with current set to the given folder
            /// or else the active tree's root. For a channel, returns its ParentNodes with the
            /// channel as current.
            /// </summary>
            public Lnl GetCurrentForChannelItems(ChList.Node selected_node, out Lt current)
            {
                current = null;
                Lnl nds = new Lnl();
                if (selected_node == null || selected_node.Type == ChList.Node.EType.Folder)
                {
                    ChannelTree tree = ChannelList._m.GetCurrentTree();
                    if (selected_node != null)
                        current = selected_node;
                    else if (tree != null)
                        current = tree.RootNode;
                    else
                        current = null;

                    foreach (ChannelTree tr in ChannelList._m.GetTreesList())
                        nds.Add(tr.RootNode);
                    return nds;
                }
                else
                {
                    current = selected_node;
                    nds.AddRange(selected_node.ParentNodes);
                    return nds;
                }
            }

            /// <summary>
            /// Moves straight to List level with no folder; mode and search state are untouched.
            /// </summary>
            public void SetListForEmptyRoot(Node list)
            {
                _CurrentNode = list;
                Level = ELevel.List;
                _CurrentFolder = null;
            }

            /// <summary>
            /// Follows channel switches made elsewhere. It is not forced, so the same node causes
            /// no event.
            /// </summary>
            private void OnCurrentChannelChanged(SetChannelParams scp)
            {
                if (scp.ChListPosition == null) return;
                bool b;
                Lt node = scp.ChListPosition.GetNode(out b);
                if (node != null) Set2(node, false);
            }

            /// <summary>
            /// Returns false for null, or for the current node without force; otherwise it moves
            /// and returns true. In Search mode a channel is looked up in all trees with the active
            /// tree first. For example, trees [A, B, C] with C active are searched as C, A, B.
            /// </summary>
            public bool Set2(ChList.Node node, bool force, bool forceSameFolder = false)
            {
                if (node == null || (node == _CurrentNode && !force))
                    return false;


                if (__RequestMode == ERequestMode.Search)
                {
                    if (RESET_SEARCH_EVERY_SET_CHANNEL)
                    {//выключается по нажатию на блю например
                        _SearchText = null;
                        _SearchStrictNode = null;
                        DoOnStopSearchMode(false);
                    }

                    if (node != null && node.Type == ChList.Node.EType.Channel)
                    {//хак для группового поиска - ищем по всем деревьям
                        ChannelTree activeTree = ChannelList._m.GetCurrentTree();
                        List<ChannelTree> al = ChannelList._m.GetTreesList();
                        int idx = activeTree == null ? -1 : al.IndexOf(activeTree);
                        if (idx > 0)
                        {
                            al.RemoveAt(idx);
                            al.Insert(0, activeTree);
                        }

                        foreach (ChannelTree tr in al)
                        {
                            Lt srchn = tr.FindChannel(node.Channel);
                            if (srchn != null)
                            {
                                node = srchn;
                                break;
                            }
                        }
                    }
                }



                ChList.Node _save_CurrentFolder = _CurrentFolder;

                // Without active search text, or in numbers-only mode, the node's tree becomes
                // current, but the UI tree is rebuilt only when file names differ. A folder node
                // leaves the level at Root and ends Search. A channel takes its parent as folder,
                // and the level is List when that parent is a folder and Folder otherwise.
                if (RESET_SEARCH_EVERY_SET_CHANNEL || string.IsNullOrEmpty(_SearchText))
                {
                    ChList.ChannelTree tree = node.ParentChannelTree;

                    // With no parent tree, position is unchanged, but the event still fires and
                    // true is returned.
                    if (tree != null)
                    {
                        string treePath = tree.Parameters.m_FileName;
                        ChannelTree current_tree = ChannelList._m.GetCurrentTree();
                        if (tree != current_tree)
                        {
                            bool treesEquals = false;
                            if (current_tree != null && tree != null)
                                treesEquals = current_tree.Parameters.m_FileName == tree.Parameters.m_FileName;

                            if (!treesEquals)
                            {
                                UiChannelList tempUIChannelList = UiChannelList._AL2;
                                if (tempUIChannelList != null)
                                    tempUIChannelList.GetUITreeControl().ApplyNewChannelTree(tree);
                            }
                        }

                        Level = ELevel.Root;
                        _CurrentNode = node;
                        _CurrentFolder = null;

                        if (node.Type != ChList.Node.EType.Folder)
                        {
                            _CurrentFolder = node.Parent;
                            Node src = _CurrentFolder.SourceNode;
                            if (src != null) _CurrentFolder = src;//для некоторых случаев (например GlobalRazdel) нужен оргигинальный путь, существующий в списке

                            Level = node.Parent.Type == Lt.EType.Folder ? ELevel.List : ELevel.Folder;
                        }
                        else
                        {
                            BackToNormalRequestMode();
                        }
                    }
                }
                else
                {
                    // While search text is active in the other keyboard mode, only the highlighted
                    // node moves.
                    _CurrentNode = node;
                    if (string.IsNullOrEmpty(_SearchText)) //список!
                    {
                        if (node.Type != ChList.Node.EType.Folder)
                        {
                            _CurrentFolder = node.Parent;
                            Level = ELevel.List;
                            if (node.Parent.Type != Lt.EType.Folder) Level = ELevel.Folder;
                        }
                        else
                        {
                            BackToNormalRequestMode();
                        }
                    }
                }

                // Folders are compared by reference, so substituting SourceNode counts as a folder
                // change.
                DoSelectedChannelChanged(_save_CurrentFolder == _CurrentFolder || forceSameFolder);
                return true;
            }

            /// <summary>
            /// Leaves Search through SetRequestMode so the all-channels memory is honoured; other
            /// modes are left alone.
            /// </summary>
            private void BackToNormalRequestMode()
            {
                if (__RequestMode == ERequestMode.Search)
                    SetRequestMode(ERequestMode.Normal);
            }

            /// <summary>
            /// Returns false when customization hides the list of trees. In EPG mode it needs at
            /// least two trees that pass the helper or are active, with the active tree counted
            /// only outside Root and Unknow. Otherwise it returns true for zero or several trees,
            /// or for one tree carrying the recorded-files device. Exceptions are logged and give
            /// false.
            /// </summary>
            private bool IsPossibleListOfTree()
            {
                try
                {
                    if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ListOfTrees)) return false;
                    List<ChList.ChannelTree> t = ChannelList._m.GetTreesList();
                    int count = 0;
                    if (bEpgMode)
                    {
                        DetectEpgListHelper detectEpgHelper = new DetectEpgListHelper();
                        ChannelTree activeTree = (Level == ELevel.Unknow || Level == ELevel.Root) ? null : ChannelList._m.GetCurrentTree();

                        foreach (ChannelTree tr in t) if (detectEpgHelper.TestChannelTree(tr) || activeTree == tr)
                            {
                                count++;
                                if (count > 1)
                                    return true;
                            }
                        return false;
                    }

                    if (t.Count > 1 || t.Count == 0) return true;
                    ChList.Tree.ChListTreeParameters par = t[0].Parameters;
                    return (par != null && par.IsDevIDPresent(Providers.Devices.NetProviders.g_LocalFiles_Recorded.m_BaseDeviceID.m_ID.All));
                }
                catch (Exception exc)
                {
                    ChList.ChannelList.g_Log.WriteLine("IsPossibleListOfTree crash " + exc.ToString());
                }
                return false;
            }

            public bool CheckDoRoot()
            {
                if (!IsPossibleListOfTree())
                    return false;
                return true;
            }

            /// <summary>
            /// The folder just left becomes the highlighted node at Root.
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
            /// Leaving AllChannels goes to List level on the current node's tree root, with its
            /// first child highlighted. Any exception ends in false.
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
                        case ELevel.Root: return false;
                        case ELevel.List : return DoRoot();
                        case ELevel.Folder:
                            _CurrentNode = _CurrentFolder;
                            _CurrentFolder = _CurrentFolder == null ? null : _CurrentFolder.Parent;
                            // Moves up one folder. The level becomes List when the new folder has
                            // no parent, and Folder otherwise.
                            Level = _CurrentFolder.Parent == null ? ELevel.List : ELevel.Folder;
                            DoSelectedChannelChanged(false);
                            return true;
                    }
                }
                catch { }
                return false;
            }

            /// <summary>
            /// Returns the channel nodes of the shown items minus every node with the playing
            /// channel's ID, which are matched by CompareIDes returning 0. Returns null when the
            /// playing channel is not among them, and folders are always dropped.
            /// </summary>
            private List<Node> GetChannelNodesInCurrentFolderExcludeChannel(BaseTypes.Channel PlaybackChannel)
            {
                List<Node> ItemsList = GetCurrentItems(out Node current);

                List<ChList.Node> nodeList = new List<ChList.Node>();
                bool IsChannelToErase = false;

                foreach (ChList.Node node in ItemsList)
                {
                    if (node.Type == Lt.EType.Channel)
                    {
                        if (((Channel0)node.Channel).m_ID.CompareIDes(((Channel0)PlaybackChannel).m_ID) == 0)
                        {
                            IsChannelToErase = true;
                        }
                        else
                        {
                            nodeList.Add(node);
                        }
                    }
                }

                if (!IsChannelToErase) return null;

                return nodeList;
            }

            /// <summary>
            /// Snapshot used by SaveState and RestoreSavedState across EPG mode.
            /// </summary>
            private class StateSaveData
            {
                internal Node CurrentNode;
                internal Node CurrentFolder;
                internal ERequestMode RequestMode;
                internal string SearchText;
            }
        }

        /// <summary>
        /// Built per use, so each instance reflects EPG devices and favorites at construction time.
        /// </summary>
        class DetectEpgListHelper
        {
            private List<uint> m_DevIDList = new List<uint>();
            private List<ChList.ChannelTree> m_Favorites;

            public DetectEpgListHelper()
            {
                m_DevIDList = EPG.EpgInstance.MainStorage.GetDeviceIDList();
                // Sorted so TestChannelTree can use BinarySearch.
                m_DevIDList.Sort();
                List<ChList.FavoritesTree> ft = ChList.TreesManager.GetFavoritesTree();
                
                m_Favorites = new List<ChList.ChannelTree>();
                foreach(ChList.FavoritesTree fav in ft)
                    m_Favorites.Add(fav);
            }

            /// <summary>
            /// A favorites tree passes whenever any EPG device exists. Other trees pass when any
            /// scan point's device ID is among the EPG device IDs.
            /// </summary>
            public bool TestChannelTree(ChList.ChannelTree tree)
            {
                if (m_Favorites.LastIndexOf(tree) >= 0)
                    return m_DevIDList.Count > 0;

                foreach (BaseTypes.ShortProviderID si in tree.Parameters.GetScanPoints())
                    if (m_DevIDList.BinarySearch(si.m_DeviceID.All) >= 0)
                        return true;
                return false;
            }
        }

    }
}
