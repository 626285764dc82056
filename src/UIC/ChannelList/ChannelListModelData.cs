/*
 * Loads nodes into the channel-list model. RefreshList takes the current items from a node source,
 * which is either an injected IChNodesSource or this object itself, and turns an empty result into
 * a single placeholder node. It then passes the nodes, the selection and the display flags to the
 * model. A working flag, true from construction until BeforeDestroy, gates the model update in
 * RefreshList, including refreshes triggered by channel imports. Imports that touch the current
 * tree's scan point reach RefreshList through a background task that posts back to the UI thread.
 */
namespace UIC.ChannelList
{
	using ChList;
	using System;
	using System.Collections.Generic;
	using UIC.AppWindows;
	using UIC.UIElementModels;
	using UIC.UIElementModels.List;

	class ChannelListModelData : IChNodesSource
	{
		/// <summary>
		/// Source that RefreshList reads; it is this object when none is supplied, so
		/// GetCurrentItems below is the default.
		/// </summary>
		IChNodesSource _IChNodesSource;
		private ChannelListModel _ChannelListModel;
		public bool bIsWorking
		{
			get
			{
				return _bIsWorking;
			}
		}
		/// <summary>
		/// Starts true, so refreshes work right after construction. Only BeforeDestroy clears it,
		/// and nothing sets it back.
		/// </summary>
		private bool _bIsWorking = true;
		private AppWindow OwnerAppWindow;

		public ChannelListModelData(ChannelListModel channelListModel, AppWindow ownerAppWindow, IChNodesSource source)
		{
			_IChNodesSource = source != null ? source : this;
			_ChannelListModel = channelListModel;
			OwnerAppWindow = ownerAppWindow;
			// Subscribes to a static event; BeforeDestroy unsubscribes.
			ChannelList.OnAsyncImportChannelButBeforeSave += ChannelList_OnAsyncImportChannelButBeforeSave;
		}

		public void BeforeDestroy()
		{
			_bIsWorking = false;
			ChannelList.OnAsyncImportChannelButBeforeSave -= ChannelList_OnAsyncImportChannelButBeforeSave;
		}

		public bool bNotSearchMode
		{
			get 
			{ 
				return !OwnerAppWindow.AppWindowSearchManager.IsSearchModeVisible();
			}
		}
		/// <summary>
		/// Nothing is done while a search runs, when there is no current tree, when an import
		/// neither added nor removed channels, or when its scan point is not part of the current
		/// tree.
		/// </summary>
		private void ChannelList_OnAsyncImportChannelButBeforeSave(ImportChannelsParams _params)
		{
			if(OwnerAppWindow.ChannelListState.IsSearching)
			{
				return;
			}

			ChannelTree? tree = ChannelList._m.GetCurrentTree();

			if(tree == null)
			{
				return;
			}

			if(_params.NewChannelsCounter == 0 && _params.RemovedChannelsCounter == 0)
			{
				return;
			}

			if(tree.Parameters.IsScanPointPresent(_params.m_ScanPoint))
			{
				lock (this)
				{
					// _bIsWorking is checked again in the task and in the UI callback, because
					// BeforeDestroy may run between the hops. Exceptions thrown by the refresh are
					// swallowed.
					System.Threading.Tasks.Task.Run(
						() => 
						{
							if (_bIsWorking)
							{
								CPC.PlatformDepended.Sync.UIRunAsync(
									() =>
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
									}
								);
							}
						}
					);
				}
			}
		}

		public List<ChList.Node> GetCurrentItems(out ChList.Node current, out ChannelTree currentTree)
		{
			List<ChList.Node> newOne = OwnerAppWindow.ChannelListState.GetCurrentItems(out current);
			currentTree = OwnerAppWindow.ChannelListState.GetCurrentTreeLikeCurrentItems();
			// At the root, menu entries are added. If the list had exactly one item and the
			// ListOfTrees hide flag is set, the first entry of the list after the menus were added
			// becomes the list for the empty root. The items are then fetched again through
			// recursion.
			if(OwnerAppWindow.ChannelListState.IsRoot) 
			{ // AddMenusToList
				bool autoStart = newOne.Count == 1 && CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ListOfTrees);
				ChListMenus.AddMenusToList(newOne, OwnerAppWindow, autoStart);
				if(autoStart)
				{
					OwnerAppWindow.ChannelListState.SetListForEmptyRoot(newOne[0]);
					newOne = GetCurrentItems(out current, out currentTree);
				}
			}
			else if(OwnerAppWindow.ChannelListState.IsInListAndNotAllChannels)
			{
				bool isSameTreeProcess = false;
				// A null tree, or a tree without local files, that lists at least one tree node
				// gets an all-channels menu. The menu is added to a new list rather than to the
				// list that ChannelListState returned.
				if(currentTree == null || !currentTree.Info_IsLocalFilesPresent())
				{
					foreach (Node node in newOne)
					{
						if(node.Type == Node.EType.Tree)
						{
							isSameTreeProcess = true;
							break;
						}
					}
				}
				if(isSameTreeProcess)
				{
					List<ChList.Node> changedOne = new List<Node>();
					changedOne.AddRange(newOne);
					newOne = changedOne;
					ChListMenus.AddAllChannelMenu(changedOne);
				}
			}
			return newOne;
		}


		/// <summary>
		/// Always returns true. The time and counter values taken here feed only the log lines
		/// below.
		/// </summary>
		internal bool RefreshList(bool beforeNewChannels)
		{
			DateTime m1 = DateTime.UtcNow;
			int viewCounter1 = DebugChannelList.g_ViewCounter;
			int bindCounter1 = DebugChannelList.g_BindCounter;
			DebugChannelList.g_bInitTime = true;

			ChList.Node? currentNode;
			ChannelTree tree;
			List<ChList.Node> nodes = _IChNodesSource.GetCurrentItems(out currentNode, out tree);

			// For example, if the current node is at position 5, both indices are 5. If it is
			// absent, the start index is -1 and the selection falls back to 0.
			int newStartIndex = nodes == null ? -1 : nodes.IndexOf(currentNode);
			int newSelectedIndex = newStartIndex >= 0 ? newStartIndex : 0;

			if (nodes == null)
			{
				nodes = new List<ChList.Node>();
			}
			// An empty list is shown as one placeholder node, built with beforeNewChannels, and
			// nothing is selected.
			if (nodes.Count == 0)
			{
				nodes = new List<ChList.Node>();
				nodes.Add(new EmptyListTextNode(beforeNewChannels));
				newSelectedIndex = newStartIndex = -1;
			}
			lock (this)
			{
				if (_ChannelListModel != null && _bIsWorking)
				{
					if (CPC.UILog.IsLogEnabled)
					{
						string treeCaption = tree == null ? "null" : tree.GetTreeCaption();
						CPC.UILog.Log("ChListPanel.Nodes. Set in RefreshList " + treeCaption + nodes.Count.ToString());
					}

					ChannelListViewSetNodesParams p = new ChannelListViewSetNodesParams();
					p.Selected = newSelectedIndex;
					// Rows are not focusable while the main window is in search mode.
					p.Focusable = !OwnerAppWindow.IUIMainApi_IsSearchMode();
					p.IsDescrPresent = ChListLayoutCreatorParams2.IsDescriptionPresentInList(OwnerAppWindow, nodes, out p.ProgressNeed);
					p.LogoPresent = ChannelListViewSetNodesParams.ELogoPresent.LogosNotCheckedBecauseNotUsed;

					DateTime m2 = DateTime.UtcNow;

					_ChannelListModel.SetNodes(nodes, p, newStartIndex, tree, true);

					CPC.UILog.Log("ChListPanel.Nodes. Set in RefreshList after");
					DebugChannelList.g_bInitTime = false;

					// When the view asks for an extra refresh, the list is refreshed again and the
					// selection is focused. The ensure-visible mode is cast from 0 when
					// beforeNewChannels is true and from 1 otherwise.
					if(_ChannelListModel._View != null && _ChannelListModel._View.IsNeedAdditionRefreshAfterCreateList())
					{
						_ChannelListModel.RefreshList(newSelectedIndex);
						_ChannelListModel.SetFocusedItem(newSelectedIndex, false, 
							(Helpers.EEnsureVisibleMode)(beforeNewChannels ? 0 : 1));
					}

					if(CPC.UILog.IsLogEnabled)
					{
						CPC.UILog.Log(string.Format("RefreshList created {0} views bind {1} for {2} items)", 
							DebugChannelList.g_ViewCounter - viewCounter1, DebugChannelList.g_BindCounter - bindCounter1, nodes.Count));
						CPC.UILog.Log(string.Format("RefreshList time {0}ms (prepare {1}ms)", (DateTime.UtcNow-m1).TotalMilliseconds,
							(m2-m1).TotalMilliseconds));
					}
				}
				else
				{
					// A refresh after BeforeDestroy, or without a model, only logs and changes
					// nothing.
					CPC.UILog.Log(string.Format("ChListPanel.Nodes. Skip!!! in RefreshList work={0} model={1}", 
						_bIsWorking, _ChannelListModel));
				}
			}
			return true;
		}
	}
}
