/*
 * Runs a multi-select edit mode over the current channel list. Selection state lives in each
 * node's Mark (None, CanSelected or Selected) and is mirrored in _SelectedNodes.
 * SetChannelListMode attaches the model. Enable then marks the nodes and creates the selection
 * list. ToggleItem, SelectAll, UnselectAll, InvertSelection and GetNodes all rely on that list,
 * which stays null until Enable has run with a model attached. Each change notifies the playback
 * window and listeners. It also refreshes the left toolbar caption, which shows the selected count
 * while the mode is on and restores the saved caption when it ends.
 */
using System.Collections.Generic;
using ChList;
using UIC.LeftSide;

namespace UIC.ChannelList.AppWindowChannelListStates
{
	public class EditModeManager
	{
		/// <summary>
		/// Raised last in Enable with the new state, after the caption has been updated.
		/// </summary>
		public System.EventHandler<bool> Changed;

		public delegate void EditModeChangedHandler(bool editMode);
		/// <summary>
		/// Raised in Enable before the node views and caption are refreshed.
		/// </summary>
		public event EditModeChangedHandler EditModeChanged = null;

		UIC.AppWindows.AppWindow OwnerAppWindow;
		ChannelListModel _ChannelListModel;

		/// <summary>
		/// Copy of the selection taken when the left panel switches to Menu, because Enable(false)
		/// replaces _SelectedNodes.
		/// </summary>
		private List<Node> _SelectedNodesBeforeClosed = null;
		public List<Node> SelectedNodesBeforeClosed { get { return _SelectedNodesBeforeClosed; } }
		/// <summary>
		/// Can be null; every use checks for that first.
		/// </summary>
		UIC.Layouts.ToolBarLayoutBase LeftSideCaptionLayout { get { return OwnerAppWindow.LeftMenuPanelCaptionModel; } }

		//============ - ============
		
		public EditModeManager(UIC.AppWindows.AppWindow ownerAppWindow)
		{
			OwnerAppWindow = ownerAppWindow;
		}		

		//============ - ============

		public bool Enabled => _bEnabled;
		public bool IsNotEmptyList => (_SelectedNodes != null && _SelectedNodes.Count > 0);

		//============ - ============

		List<Node> _SelectedNodes = null;
		bool _bEnabled = false;

		//============ - ============

		string _OldCaption = "";

		//============ - ============
		public bool BackPressed()
		{
			// Returns true only when Back was consumed by leaving edit mode.
			if (!_bEnabled)
				return false;
			Enable(false,null);
			return true;
		}

		//============ - ============

		public void SetChannelListMode(ChannelListModel channelListModel)
		{
			// Unsubscribing first means a replaced model no longer re-marks nodes. Passing null
			// just detaches.
			if (_ChannelListModel != null)
			{
				_ChannelListModel.NodesChanged -= NodesChange;
			}

			_ChannelListModel = channelListModel;
			if (_ChannelListModel != null)
			{
				_ChannelListModel.NodesChanged += NodesChange;
			}
		}

		/// <summary>
		/// Runs only in edit mode. Nodes leaving the list lose their marks and every incoming node
		/// becomes CanSelected, without a type check. _SelectedNodes is left unchanged.
		/// </summary>
		private void NodesChange(object sender, List<Node> oldNodes, List<Node> newNodes)
		{
			if (!_bEnabled)
				return;

			if (oldNodes != null)
			{
				foreach (var node in oldNodes)
				{
					node.Mark = Node.EMark.None;
				}
			}
			if (newNodes != null)
			{
				foreach (var node in newNodes)
				{
					node.Mark = Node.EMark.CanSelected;
				}
			}
		}
		//============ - ============

		public void Enable(bool enable, Node firstSelectNode = null)
		{
			// Calling this with the current state does nothing, and no events are raised.
			if (_bEnabled == enable)
				return;
			if (_ChannelListModel != null)
			{
				List<Node> dn = _ChannelListModel.DirectNodesAccess;
				if (dn != null)
				{
					if (enable)
					{
						// Only playback channels and folders get marks; other nodes keep whatever
						// mark they had.
						foreach (Node node in dn)
						{
							if (IsPossibleForSelect(node))
							{
								node.Mark = (firstSelectNode == node) ? Node.EMark.Selected : Node.EMark.CanSelected;
							}
						}
					}
					else
					{
						foreach (Node node in dn)
						{
							node.Mark = Node.EMark.None;
						}
					}
				}

				// The selection list is rebuilt on both transitions. firstSelectNode is added
				// whatever its type.
				_SelectedNodes = new List<Node>();
				if (firstSelectNode != null)
					_SelectedNodes.Add(firstSelectNode);
			}
			_bEnabled = enable;
			AppWindows.AppWindowsManager.PlaybackWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.UpdateListEditMode);

			if (EditModeChanged != null)
			{
				EditModeChanged(_bEnabled);
			}

			UpdateAllNodesAttr();

			// The caption must be saved here, before UpdateCaption replaces it with the count.
			if (enable && LeftSideCaptionLayout != null)
			{
				_OldCaption = LeftSideCaptionLayout.GetCaption();
			}

			if (LeftSideCaptionLayout != null)
			{
				LeftSideCaptionLayout.UpdateState3();
				UpdateCaption();
			}

			if (LeftSideCaptionLayout != null)
				LeftSideCaptionLayout.UpdateCaptionVisible();

			if (Changed != null)
				Changed(this, _bEnabled);
		}
		//============ - ============
		public void OnLeftSidePanelChanged(ELeftSideMode lsm)
		{
			// A switch to Menu while editing keeps a copy of a non-empty selection. Any other mode
			// discards the copy. In every case edit mode is then turned off.
			if (lsm == ELeftSideMode.Menu)
			{
				if (_bEnabled)
				{
					if (_SelectedNodes != null && _SelectedNodes.Count > 0)
					{
						_SelectedNodesBeforeClosed = new List<Node>();
						_SelectedNodesBeforeClosed.AddRange(_SelectedNodes);
					}
					else
					{
						_SelectedNodesBeforeClosed = null;
					}
				}
			}
			else
			{
				_SelectedNodesBeforeClosed = null;
			}

			Enable(false,null);
		}
		//============ - ============

		public static bool IsPossibleForSelect(ChList.Node node)
		{
			// Only playback channels and folders can be selected.
			return node.Type == Node.EType.ChannelPlayback || node.Type == Node.EType.Folder;
		}

		//============ - ============

		public void ToggleItem(ChannelItemBaseModel item)
		{
			if (!IsPossibleForSelect(item.Node))
				return;

			if (item.Node.Mark == Node.EMark.Selected)
			{
				item.Node.Mark = Node.EMark.CanSelected;
				_SelectedNodes.Remove(item.Node);
			}
			else
			{
				item.Node.Mark = Node.EMark.Selected;
				_SelectedNodes.Add(item.Node);
			}

			if (_ChannelListModel != null && _ChannelListModel._View != null)
			{
				// This refreshes only the toggled node; UpdateAllNodesAttr passes null instead.
				_ChannelListModel._View.UpdateChannelAttrs(item.Node);
			}

			UpdateCaption();
		}
		//============ - ============
		private void UpdateCaption()
		{
			if (LeftSideCaptionLayout != null)
			{
				// While enabled the caption is the count, for example "3" with three nodes
				// selected; otherwise the saved caption comes back.
				LeftSideCaptionLayout.SetCaption((_bEnabled && _SelectedNodes != null) ? _SelectedNodes.Count.ToString() : _OldCaption,
					UIC.Layouts.ToolBarLayoutCaptionModelController.ECaptionSource.SelectManager);
			}
		}
		//============ - ============

		public void GetNodes(List<Node> nodes)
		{
			// Appends to the caller's list without clearing it.
			nodes.AddRange(_SelectedNodes);
		}
		//============ - ============
		public void SelectAll()
		{
			if (_ChannelListModel == null || _ChannelListModel._View == null)
				return;

			List<ChList.Node> dn = _ChannelListModel.DirectNodesAccess;
			if (dn != null)
			{
				// Clearing first keeps nodes from being added twice when everything is already
				// selected.
				_SelectedNodes.Clear();
				foreach (Node node in dn)
				{
					if (IsPossibleForSelect(node))
					{
						node.Mark = Node.EMark.Selected;
						_SelectedNodes.Add(node);
					}
				}

				UpdateAllNodesAttr();
			}

			// The caption is updated even when the node list is null.
			UpdateCaption();
		}
		//============ - ============
		private void UpdateAllNodesAttr()
		{
			if (_ChannelListModel != null && _ChannelListModel._View != null)
			{
				_ChannelListModel._View.UpdateChannelAttrs(null);
			}
		}
		//============ - ============
		public void UnselectAll()
		{
			if (_ChannelListModel == null || _ChannelListModel._View == null)
				return;

			// Only the tracked selection is walked, not the whole list.
			foreach (var node in _SelectedNodes)
			{
				if (IsPossibleForSelect(node))
				{
					node.Mark = Node.EMark.CanSelected;
				}
			}
			_SelectedNodes.Clear();
			UpdateAllNodesAttr();
			UpdateCaption();
		}
		//============ - ============
		public void InvertSelection()
		{
			if (_ChannelListModel == null || _ChannelListModel._View == null)
				return;

			List<ChList.Node> dn = _ChannelListModel.DirectNodesAccess;
			if (dn != null)
			{
				_SelectedNodes.Clear();
				foreach (Node node in dn)
				{
					if (IsPossibleForSelect(node))
					{
						// Example: with selectable A (selected), B and C, the result is B and C
						// selected, the list holds [B, C] and the caption reads "2".
						node.Mark = (node.Mark == Node.EMark.Selected) ? Node.EMark.CanSelected : Node.EMark.Selected;
						if (node.Mark == Node.EMark.Selected)
							_SelectedNodes.Add(node);
					}
				}

				UpdateAllNodesAttr();
				UpdateCaption();
			}
		}
		//============ - ============
	}
}
