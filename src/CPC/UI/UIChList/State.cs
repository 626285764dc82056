/*
 * Holds the navigation position of the channel list UI. That position is a level (not yet known,
 * the root list of trees, a tree's list, or a folder inside it), a current node and folder, and a
 * request mode of normal, search or all channels. Callers move it through Set2, DoBack, DoRoot and
 * the search methods, and read it through GetCurrentItems, which builds the nodes to display for
 * the current level and mode. Level starts as Unknow, so the first read of CurrentNode or
 * GetCurrentItems runs RestoreState3 to rebuild the position from the stored remote-control
 * position. EPG mode keeps a one-slot saved copy of the position, taken on entry and restored on
 * exit, and filters the root list through DetectEpgListHelper.
 */
namespace CPC.UI.UIChList
{
	using System;
	using System.Collections.Generic;
	using CPC.Engines.Storage;
	using Customization;
	using Providers.DemoMode;

	using ChList;
	using Providers.DVB;
	using Providers.LocalFiles;
	using UIC.Managers;
	using UIC.AppWindows;
	using UIC.UIChList;

	using Tools;

	public class State
	{
      /// <summary>
      /// Unknow means not yet initialized. The order matters because IsPossibleListOfTree compares
      /// levels as integers, treating anything above Root as inside a tree.
      /// </summary>
      private enum ELevel { Unknow, Root, List, Folder }
      /// <summary>
      /// Search and AllChannels exclude each other. __AllChannelsBeforeSearch remembers whether
      /// search replaced AllChannels, so leaving search can return to it.
      /// </summary>
      enum ERequestMode { Normal, Search, AllChannels}

		bool _bEpgMode;
		bool _bEditMode;

		ELevel Level;
		ERequestMode __RequestMode;
		bool __AllChannelsBeforeSearch;
		string _SearchText = "";
		Node __CurrentNode;
		Node _CurrentFolder;
		bool _SearchNumber;
		Node _SearchStrictNode;
		StateSaveData _StateSaveData;
		/// <summary>
		/// True when remote-control text input accepts only digits. In that case every Set2 ends
		/// the search, and stop-search handlers fire without being forced.
		/// </summary>
		private static bool RESET_SEARCH_EVERY_SET_CHANNEL 
		{
			get { return InputTypeManager.RcKeyboardMode == UIC.Managers.InputTypeManager.ETextInputType.OnlyNumbers; }
		}

		public bool bEnableLeftEqBackMode = true;

		/// <summary>
		/// Subscribes to the counters manager so it can ask this state for the channels of the
		/// current folder; the copy constructor does not subscribe.
		/// </summary>
		public State()
		{
         ChannelsCountersManager.GetChannelNodesInCurrentFolderExcludeChannel += GetChannelNodesInCurrentFolderExcludeChannel;
		}

		/// <summary>
		/// Copies the navigation fields only. The EPG snapshot, event handlers and current-channel
		/// subscription flag are not carried over.
		/// </summary>
		public State(State s)
		{
			_bEditMode = s._bEditMode;
			_bEpgMode = s._bEpgMode;
			bEnableLeftEqBackMode = s.bEnableLeftEqBackMode;
         
			Level = s.Level;
			__RequestMode= s.__RequestMode;
			__AllChannelsBeforeSearch = s.__AllChannelsBeforeSearch;
			__CurrentNode = s.__CurrentNode;
			_CurrentFolder = s._CurrentFolder;
			_SearchText = s._SearchText;
			_SearchNumber = s._SearchNumber;
			_SearchStrictNode = s._SearchStrictNode;
		}

		
		public bool bEpgMode 
		{ 
			get { return _bEpgMode; }
		}

		/// <summary>
		/// Saves only when switching on, and restores only when switching off. For example, off to
		/// on stores node, folder, mode and search text; on to off puts them back and consumes the
		/// snapshot. Edit mode is left in both directions.
		/// </summary>
		public void SetEpgMode(bool epg)
		{
			if (_bEpgMode == epg)
				return;

			bool bSaveState = !_bEpgMode;

			if (bSaveState)
				this.SaveState();
         
			_bEpgMode = epg;

			if (_bEditMode)
				SetEditMode(false);

			if (!bSaveState)
				this.RestoreSavedState();         
		}

		public bool bEditMode
		{
			get
			{
				return _bEditMode;
			}
		}

		/// <summary>
		/// No-op when unchanged. Otherwise it asks the playback window to update the list's edit
		/// mode, then raises EditModeChanged.
		/// </summary>
		public void SetEditMode(bool mode)
		{
			if (_bEditMode == mode)
				return;
         
			_bEditMode= mode;
			AppWindowsManager.PlaybackWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.UpdateListEditMode);
         if (this.EditModeChanged != null)
            this.EditModeChanged();
		}

    public delegate void StopSearchModeHandler();

    public event StopSearchModeHandler EditModeChanged;

    public event SelectedChangedHandler SelectedChanged;

    public event StopSearchModeHandler OnStopSearchMode;

	/// <summary>
	/// Handlers run only with digit-only input or when forced. ExitFromSearchModeAndSetChannel
	/// forces them; Set2 does not.
	/// </summary>
	public void DoOnStopSearchMode(bool force)
	{
      if (RESET_SEARCH_EVERY_SET_CHANNEL || force)
         if (OnStopSearchMode != null)
            OnStopSearchMode();
	}

    /// <summary>
    /// IsSameFolder is true when the folder shown before the change is still the current one.
    /// </summary>
    public delegate void SelectedChangedHandler(bool IsSameFolder);

    void DoSelectedChannelChanged(bool IsSameFolder)
    {
      if (SelectedChanged != null)
         SelectedChanged(IsSameFolder);
    }
      
      Node _CurrentNode
    {
      get { return __CurrentNode; }
      set { __CurrentNode = value; }
    }
    

		public bool IsSeaching
		{
			get	{ return __RequestMode == ERequestMode.Search;}
		}

		public bool IsRootAndSeaching
		{
			get	{ return __RequestMode == ERequestMode.Search && Level == ELevel.Root; }
		}

      public bool IsAllChannels
      {
			get	{ return __RequestMode == ERequestMode.AllChannels; }
      }

		public Node SearchStrictNode
		{
			get	{ return _SearchStrictNode;	}
		}

		/// <summary>
		/// Reading can change state: while the level is Unknow it runs RestoreState3, which also
		/// subscribes to channel changes.
		/// </summary>
		public Node CurrentNode
		{
			get
			{
				if (Level == ELevel.Unknow)
					RestoreState3();

				return _CurrentNode;
			}
		}


		/// <summary>
		/// Overwrites any earlier snapshot, so only one level is kept. Level and the digit-search
		/// flag are not saved.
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
		/// Search text is assigned before SetRequestMode, so restoring Normal or AllChannels from a
		/// different mode clears it again. Restoring Normal while in Search that was entered from
		/// AllChannels ends in AllChannels. The snapshot is consumed, so a second call does
		/// nothing.
		/// </summary>
		void RestoreSavedState()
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
		/// Checked in priority order: the screenshot placeholder, then the All channels caption,
		/// then rootName at root or with no folder, else the folder's text.
		/// </summary>
		public string GetFolderCaption(string rootName)
		{
            if (GlobalCPC.bScreenShortModeHideCaptions)
                return UIC.ScreenShotSamples.GetFolderName();

            if (__RequestMode == ERequestMode.AllChannels)
               return Loc.g.GetString("All channels");

			if (Level == ELevel.Root)
				return rootName;

			if (_CurrentFolder == null)
				return rootName;

			return _CurrentFolder.Text;
		}

		/// <summary>
		/// One-slot snapshot written by SaveState and consumed by RestoreSavedState when EPG mode
		/// toggles.
		/// </summary>
		class StateSaveData
		{
			internal Node CurrentNode;
			internal Node CurrentFolder;
			internal ERequestMode RequestMode;
			internal string SearchText;
		}

      public bool IsRoot
      {
    	   get { return ELevel.Root == Level; }
      }

      public bool IsInFolder
      {
         get { return ELevel.Folder == Level; }
      }

      public bool IsInListAndNotAllChannels
      {
         get { return ELevel.List == Level && __RequestMode != ERequestMode.AllChannels; }
      }

      /// <summary>
      /// Looks at the tree applied to the UI control, not at this state's folder. False when no
      /// tree is applied.
      /// </summary>
      public bool IsRecordOrFavorites
      {
         get
         {
            var tree = ChannelList._m.GetCurrentTree();
            if (tree == null)
               return false;

            return RecordedFilesProvider.IsRecordedTree(tree) || (tree is FavoritesTree);
         }
      }

      bool _bOnCurrentChannelChangedInited;

      /// <summary>
      /// Resets to root, or to the current tree's root list when no list of trees can be shown. It
      /// then moves to the stored remote-control position if there is one, selecting that node's
      /// tree and its all-channels flag. The channel-change handler is added only on the first
      /// call, so repeated calls do not stack handlers.
      /// </summary>
      public void RestoreState3()
      {
         if (_bOnCurrentChannelChangedInited == false)
         {
            _bOnCurrentChannelChangedInited = true;
            CPC.Engines.CurrentChannelStore.CurrentChannelChanged += OnCurrentChannelChanged;
         }

         _CurrentNode = null;
         _CurrentFolder = null;
         Level = ELevel.Root;

         if (IsPossibleListOfTree() == false)
         {
            Level = ELevel.List;
            ChannelTree tree = ChannelList._m.GetCurrentTree();
            _CurrentFolder = tree == null ? null : tree.RootNode;
         }
         
         bool bAll;
         Node cur3 = RemoteControlPosition.GetNode(out bAll);
         if (cur3 != null)
         {
            if (cur3.ParentChannelTree != null)
               ChannelList._m.SelectList(cur3.ParentChannelTree.Parameters.m_FileName, false);

            Set2(cur3, true);
            SetAllChannelsMode(bAll);
         }
      }

		/// <summary>
		/// Selects the first tree whose parameters contain the device ID, then tries to position on
		/// the node found as current among its top-level nodes. Returns true as soon as a tree
		/// matches, even if no node was found, and false when none matches.
		/// </summary>
		public bool SetChannelListByProvider(BaseTypes.DeviceID devID)
		{
			foreach (ChannelTree tree in ChannelList._m.GetTreesList())
				if (tree.Parameters.IsDevIDPresent(devID.All))
				{
					ChannelList._m.SelectList(tree.Parameters.m_FileName, false);
               Node node = UiChListDetectderCurrentNodeInFolder.FindCurrentNode(tree.RootNode.Nodes, false);
					if (node != null)
						this.Set2(node, false);
					return true;
				}

			return false;
		}

		public void SetAllChannelsMode()
		{
      SetRequestMode(ERequestMode.AllChannels);
		}

		public void SetAllChannelsMode(bool en)
		{
         SetRequestMode(en ? ERequestMode.AllChannels : ERequestMode.Normal);
		}

		/// <summary>
		/// Central mode switch; no-op when unchanged. Leaving Search for Normal returns to
		/// AllChannels when search began there, e.g. AllChannels to Search to Normal ends in
		/// AllChannels. Entering Normal or AllChannels clears the search text, and entering Search
		/// records the previous mode.
		/// </summary>
		private void SetRequestMode(ERequestMode rm)
		{
			if (__RequestMode == rm)
				return;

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
					__AllChannelsBeforeSearch = __RequestMode == ERequestMode.AllChannels;
					break;
			}
         
			__RequestMode = rm;
		}

		/// <summary>
		/// Returns true when the text changed, with null and empty counting as equal. A change
		/// drops the strict node before the tree control refilters, which may set a new one through
		/// the ref argument. At root the control is not masked, because GetCurrentItems builds a
		/// global search tree instead.
		/// </summary>
		private bool SetMask(string text, bool onlyNum)
		{
			bool bResult = (String.IsNullOrEmpty(text) ? "" : text) != (String.IsNullOrEmpty(_SearchText) ? "" : _SearchText);
			_SearchText = text;
			_SearchNumber = onlyNum;
			if (bResult) _SearchStrictNode = null;

			if (String.IsNullOrEmpty(text))
			{
				if (__RequestMode == ERequestMode.Search)
					SetRequestMode(ERequestMode.Normal);
			}
			else
				SetRequestMode(ERequestMode.Search);

			if (Level != ELevel.Root && ChannelList._m.m_UiChannelTree != null)
				((UiChannelTreeApi)ChannelList._m.m_UiChannelTree).UpdateMask(text, onlyNum, ref _SearchStrictNode);

         // Subscribers are told the folder stayed the same only when the mask text did not change.
         DoSelectedChannelChanged(!bResult);
			return bResult;
		}

		/// <summary>
		/// wasSetChannel is never set true here. Only a changed, non-empty mask leaves edit mode,
		/// and the count and node it then fetches are discarded.
		/// </summary>
		public void OnSearchOrNull(String text, bool onlyNum, out bool wasSetChannel)
		{
			wasSetChannel = false;

			if (ChannelList._m == null)
				return;

			if (SetMask(text, onlyNum) == false)
				return;//точно такая же маска
         
			if (!String.IsNullOrEmpty(text))
			{
				if (_bEditMode)
					SetEditMode(false);

				Node node;
				GetCountOfGoodNodes(out node);
			}
		}

		/// <summary>
		/// Delegates to the current tree's Info_CountOfChannelsMax2, which also supplies a first
		/// node. With no current tree the count is 0 and first stays null.
		/// </summary>
		int GetCountOfGoodNodes(out Node first)
		{
			first = null;
         
			ChannelTree tree = ChannelList._m.GetCurrentTree();
			if (tree != null)
				return tree.Info_CountOfChannelsMax2(ref first);
			else
				return 0;
		}

		/// <summary>
		/// Clears search state and forces the stop-search handlers before asking the engine to
		/// switch channel; the request mode itself is left unchanged.
		/// </summary>
		void ExitFromSearchModeAndSetChannel(Node node)
		{
         _SearchText = null;
			_SearchStrictNode = null;
			DoOnStopSearchMode(true);
			CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(node, true));
		}

		/// <summary>
		/// Leaves edit mode, then plays the node supplied with a positive count. Returns whether a
		/// channel was set.
		/// </summary>
		public bool OnKeyEnter()
		{
			if (_bEditMode)
				SetEditMode(false);

         Node node = null;
			if (GetCountOfGoodNodes(out node) > 0)
			{
				ExitFromSearchModeAndSetChannel(node);
				return true;
			}
			
         return false;
		}

		#region OnKeyMenu + item.Tag
      
		/// <summary>
		/// Orders search results by channel number. Non-channel nodes get -1, so they sort before
		/// channels.
		/// </summary>
		private int SortByNumber(Node a, Node b)
		{
         int aa = (a.Type == ChList.Node.EType.Channel) ? ((BaseTypes.Channel0)a.Channel).m_ChannelNumber : -1;
         int bb = (b.Type == ChList.Node.EType.Channel) ? ((BaseTypes.Channel0)b.Channel).m_ChannelNumber : -1;
         return aa - bb;
		}

		/// <summary>
		/// Null during search, the current tree in every other mode.
		/// </summary>
		public ChannelTree GetCurrentTreeLikeCurrentItems()
		{
			if (__RequestMode == ERequestMode.AllChannels)
				return ChannelList._m.GetCurrentTree();
         
			if (__RequestMode == ERequestMode.Search)
				return null;
         
			return ChannelList._m.GetCurrentTree();
		}

		/// <summary>
		/// Builds the nodes to show for the current mode and level, and reports through current
		/// which one to select. AllChannels gives every channel of the current tree, selecting the
		/// current node only if it is in the list. Search at root uses a temporary tree merged from
		/// all non-favorites trees, and elsewhere the current tree. Results are sorted by number in
		/// digit search, and the first one is selected.
		/// </summary>
		public List<Node> GetCurrentItems(out Node current)
		{
			current = null;

			try
			{
            if (Level == ELevel.Unknow)
					RestoreState3();

				ChannelTree tree = ChannelList._m.GetCurrentTree();

				if (__RequestMode == ERequestMode.AllChannels)// все каналы
				{
					List<Node> ret = GetAllChannelList();
					
               if (_CurrentNode != null && ret.IndexOf(_CurrentNode) >= 0) 
						current = _CurrentNode;

					return ret;
				}
				else
            if (__RequestMode == ERequestMode.Search)// заданы критерии поиска
				{
					List<Node> ret	= new List<Node>();

					if (Level == ELevel.Root)
					{
						// Global search at root: each non-favorites tree is copied into a fresh
						// tree filtered by the lowercased search text.
						tree = new ChannelTree();

						foreach (ChannelTree t in ChannelList._m.GetTreesList())
                     if (t is FavoritesTree == false)
                     {
                        Node dummy = null;
                        tree.CopyFromForGlobal(t, _SearchText == null ? null : _SearchText.ToLower(), ref dummy);
                     }
					}
					
					if (tree != null)
						ret = tree.Enums_GetAllChannelsNodes();

					if (_SearchNumber)
						ret.Sort(SortByNumber);

               current = ret.Count > 0 ? ret[0] : null;
                               
					return ret;
				}
            else
				{
					switch (Level)
					{
						case ELevel.Root:
							List<Node> nodes = new List<Node>();

							// In EPG mode only trees passing the helper are listed. If the current
							// tree is filtered out, selection falls back to the first listed root;
							// e.g. trees A, B, C with B current and filtered out give nodes A, C
							// with A current.
							DetectEpgListHelper epgHelper = bEpgMode ? new DetectEpgListHelper() : null;
							ChannelTree currentTree = ChannelList._m.GetCurrentTree();
							current = currentTree == null ? null : currentTree.RootNode;
							foreach (var tr in ChannelList._m.GetTreesList())
								if (epgHelper == null || epgHelper.TestChannelTree(tr))
									nodes.Add(tr.RootNode);
								else
									if (current == tr.RootNode)
										current = null;


							if (current == null && nodes.Count > 0)
								current = nodes[0];

							return nodes;

						// List level returns the tree's NodesForRemove with the current node. With
						// no tree it breaks out to the empty list.
						case ELevel.List:
							if (tree != null)
							{
								current = _CurrentNode;
								return tree.NodesForRemove;
							}
							else
								break;

						// Folder level needs a non-empty NodesForRemove. Its first node becomes
						// current when none is set, and the folder's children are returned, or an
						// empty list when there is no folder.
						case ELevel.Folder:
							if (tree != null)
							{
								NodesCollection nodecolection = tree.NodesForRemove;
								if (nodecolection.Count > 0)
								{
									if (_CurrentNode == null)
                              _CurrentNode = nodecolection[0];

									current = _CurrentNode;
									return _CurrentFolder == null ? new List<Node>() : _CurrentFolder.Nodes;
								}
							}
							break;
					}
				}
			}
			catch//при переносе по fav списку - основным плхим эффектом является замирание
			{
			}

			// Exceptions above end here as well, so callers get an empty list while current may
			// already have been assigned.
			return new List<Node>();
		}


		/// <summary>
		/// Every channel node of the current tree, ordered by the tree's own comparer; an empty
		/// list without a current tree.
		/// </summary>
		public List<Node> GetAllChannelList()
		{
			var tree = ChannelList._m.GetCurrentTree();
			List<Node> ret = new List<Node>();
			if (tree != null)
			{
				ret = ret = tree.Enums_GetAllChannelsNodes();
				ret.Sort(tree.SortComparer);
			}
			return ret;
		}

		/// <summary>
		/// With no node or an Unknow-typed node, lists the root of every tree and selects the given
		/// node, or else the current tree's root. Otherwise it lists the node's ParentNodes and
		/// selects the node.
		/// </summary>
		public List<Node> GetCurrentForChannelItems(Node selected_node, out Node current)
		{
			current = null;
			List<Node> nodes = new List<Node>();

			if (selected_node == null || selected_node.Type == ChList.Node.EType.Unknow)
			{
				ChannelTree tree = ChannelList._m.GetCurrentTree();
            Node node1 = selected_node;
            if (node1 != null)
               current = node1;
            else
				if (tree != null)
               current = tree.RootNode;

				foreach (ChannelTree tr in ChannelList._m.GetTreesList())
					nodes.Add(tr.RootNode);
			}
			else
			{
				current = selected_node;
				nodes.AddRange(selected_node.ParentNodes);
			}

			return nodes;
		}
		
		#endregion

		/// <summary>
		/// Puts the state at list level with the given node current and no folder, without raising
		/// SelectedChanged.
		/// </summary>
		public void SetListForEmptyRoot(Node list)
      {
			_CurrentNode = list;
			Level = ELevel.List;
			_CurrentFolder = null;
		}

		/// <summary>
		/// Follows channel switches made elsewhere: when the switch carries a list position, its
		/// node becomes current without forcing.
		/// </summary>
		private void OnCurrentChannelChanged(CPC.Engines.SetChannelParams scp)
		{
         if (scp.ChListPosition != null)
         {
            bool bAll;
            Node node = scp.ChListPosition.GetNode(out bAll);
            if (node != null)
               Set2(node, false);
         }
		}

		/// <summary>
		/// Returns false when node is null, or is already current and force is false. In search a
		/// channel node is swapped for the same channel found in a tree, and digit-only input also
		/// ends the search. Without search text, or with digit-only input, the node's tree is
		/// applied to the UI when its file name differs. Level then becomes List for a node whose
		/// parent is Unknow-typed, and Folder otherwise. SelectedChanged reports whether the folder
		/// stayed the same or forceSameFolder was set.
		/// </summary>
		public bool Set2(Node node, bool force, bool forceSameFolder = false)
		{
            if ((node == null) || (node == _CurrentNode && force == false))
                return false;

            if (__RequestMode == ERequestMode.Search)
            {
                if (RESET_SEARCH_EVERY_SET_CHANNEL)
                {
                    _SearchText = null;
                    _SearchStrictNode = null;
                    DoOnStopSearchMode(false);
                }

                if (node != null && node.Type == Node.EType.Channel)
                {
                    ChannelTree searchtree = ChannelList._m.GetCurrentTree();

							var trees = ChannelList._m.GetTreesList();

							// The current tree is moved to the front of the list so FindChannel
							// checks it first.
							int pos = searchtree == null ? -1 : trees.IndexOf(searchtree);
							if (pos > 0)
							{
								trees.RemoveAt(pos);
								trees.Insert(0, searchtree);
							}


                    foreach (ChannelTree tree in trees)
                    {
                        var n = tree.FindChannel(node.Channel);
                        if (n != null)
                        {
                            node = n;
                            break;
                        }
                    }
                }
            }

            Node folder = this._CurrentFolder;
            if (RESET_SEARCH_EVERY_SET_CHANNEL || String.IsNullOrEmpty(_SearchText))
            {
                ChannelTree parentTree = node.ParentChannelTree;
                if (parentTree != null)
                {
                    ChannelTree curTree = ChannelList._m.GetCurrentTree();
                    if (curTree != parentTree)
                    {
                        bool bSame = false;
							if (curTree != null && parentTree != null)
								bSame = curTree.Parameters.m_FileName == parentTree.Parameters.m_FileName;

                        if (bSame == false)
                        {
									UiChannelList list = UiChannelList._AL2;
									if (list != null)
										list.GetUITreeControl().ApplyNewChannelTree(parentTree);
                        }
                    }
                    // Starts from root with no folder. An Unknow-typed node stays there, while a
                    // real node takes its parent as folder, or the parent's SourceNodeOrTag when
                    // that is a Node.
                    Level = ELevel.Root;
                    _CurrentNode = node;
                    _CurrentFolder = null;

						if (node.Type != ChList.Node.EType.Unknow)
						{
							this._CurrentFolder = node.Parent;

							Node folder1 = _CurrentFolder.SourceNodeOrTag as Node;
							if (folder1 != null)
								_CurrentFolder = folder1;

                     this.Level = node.Parent.Type == ChList.Node.EType.Unknow ? ELevel.List : ELevel.Folder;
						}
						else
						{
							BackToNormalRequestMode();//в список полученный как node.Parent нельзя выйти. его продукт виртуальный
						}
                }
            }
            else
            {
                // With active search text and free text input, only the current node changes;
                // folder and level stay where they were.
                this._CurrentNode = node;
						if (String.IsNullOrEmpty(_SearchText))
						{
							if (node.Type != ChList.Node.EType.Unknow)
							{
								this._CurrentFolder = node.Parent;
								this.Level = ELevel.List;

								if (node.Parent.Type != ChList.Node.EType.Unknow)
									this.Level = ELevel.Folder;
							}
							else
							{
								BackToNormalRequestMode();//в список полученный как node.Parent нельзя выйти. его продукт виртуальный
							}
						}
            }

				DoSelectedChannelChanged(folder == _CurrentFolder || forceSameFolder);
            return true;
        }
        
		/// <summary>
		/// SetRequestMode may turn this into AllChannels when the search was started from there.
		/// </summary>
		private void BackToNormalRequestMode()
		{
			if (__RequestMode == ERequestMode.Search)						
				SetRequestMode(ERequestMode.Normal);
		}

      /// <summary>
      /// Decides whether a root list of trees can be shown. It is refused when customization hides
      /// it. In EPG mode it needs two trees that pass the helper, and once inside a tree the
      /// current tree counts anyway. Otherwise it is shown for zero or several trees, and for a
      /// single tree only when it holds the recorded local files device ID. Exceptions are logged
      /// and count as false.
      /// </summary>
      private bool IsPossibleListOfTree()
      {
         try
         {
            if (Manager.Current.IsHide(BaseCustom.EHideFlags.ListOfTrees))
               return false;

            var trees = ChannelList._m.GetTreesList();

            int c = 0;
            if (this.bEpgMode == true)
            {

               var epgHelper = new DetectEpgListHelper();
               ChannelTree tree2 = (int)Level > (int)ELevel.Root ? ChannelList._m.GetCurrentTree() : null;

               foreach (var tr in trees)
               {
                  if (epgHelper.TestChannelTree(tr) || tree2 == tr)
                     if (++c > 1)
                        return true;
               }
            }
            else
            {
               if (trees.Count > 1 || trees.Count == 0)
                  return true;

               var p = trees[0].Parameters;

               return p != null && p.IsDevIDPresent(Providers.Devices.NetProviders.g_LocalFiles_Recorded.m_BaseDeviceID.m_ID.All);
            }
         }
         catch (Exception x)
         {
				ChannelList.g_Log.WriteLine("IsPossibleListOfTree crash " + x.ToString());
         }
         return false;
      }

      /// <summary>
      /// Same test as DoRoot, without changing state.
      /// </summary>
      public bool CheckDoRoot()
      {
         if (IsPossibleListOfTree() == false)
            return false;
         return true;
      }

      /// <summary>
      /// Makes the folder just left the current node, so it stays selected in the root list.
      /// </summary>
      public bool DoRoot()
      {
         if (IsPossibleListOfTree() == false)
            return false;

			_CurrentNode = _CurrentFolder;
			_CurrentFolder = null;
			Level = ELevel.Root;

			DoSelectedChannelChanged(false);
			return true;
         
      }

      /// <summary>
      /// Leaving AllChannels returns to Normal at list level, with the first node of the current
      /// node's tree selected. Otherwise List goes to root through DoRoot, Folder moves up one
      /// folder, and Root returns false. Exceptions are swallowed and reported as false.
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
						// Example: in folder F whose parent is tree root R, F becomes current and
						// R the folder. R has no parent, so the level becomes List.
						_CurrentNode = _CurrentFolder;
						_CurrentFolder = _CurrentFolder == null ? null : _CurrentFolder.Parent;
						Level = _CurrentFolder.Parent == null ? ELevel.List : ELevel.Folder;

						DoSelectedChannelChanged(false);
						return true;
				}
         }
         catch { }
			return false;
      }

		#region IChannelNodesInCurrentFolderExcludeChannel

		/// <summary>
		/// Returns the channel nodes of the current item list other than the playing channel, or
		/// null when the playing channel is not among them. Non-channel nodes are skipped, and
		/// every node with a matching channel ID is excluded.
		/// </summary>
		private List<Node> GetChannelNodesInCurrentFolderExcludeChannel(BaseTypes.Channel PlaybackChannel)
		{
         Node cur;
			List<Node> nodes = GetCurrentItems(out cur);
			List<Node> ret = new List<Node>();

			bool b = false;

			foreach (Node n in nodes)
			{
				if (n.Type == ChList.Node.EType.Channel)
				{
					if (n.Channel.m_ID.CompareIDes(PlaybackChannel.m_ID) == 0)
					{
						b = true;
						continue;
					}
					else
					{
						ret.Add(n);
					}
				}
			}

			if (b == false)
				return null;

			return ret;
		}

		#endregion
	}//class
}
