/*
 * Holds the node list behind a channel list and turns remote-control keys into focus moves, clicks
 * and item reordering, which it passes to a view and an owner. The constructor gets a pre-creation
 * view object from the factory, and AfterCreate takes the real view from it; many methods skip
 * their work while _View is still null. SetNodes replaces the nodes, leaves move mode, hands the
 * nodes to the view, and then marks the selection on the UI thread after a short delay. While move
 * mode is active, arrow keys move the focused item instead of the focus, and OnItemMove and
 * OnItemDismiss copy each change into the state's current list and save the tree. BeforeDestroy
 * sets a closing flag that stops key navigation and focus updates.
 */
using UIC.UIElementModels.List;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BaseTypes;
using CPC;
using static UIC.PlatformDepended.API;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.Helpers;
using UIC.Actions;
using ChList;
using static CPC.PlatformDepended;
using CPC.Customization;
using UIC.PlatformDepended;
using VOD;
using EPG;
namespace UIC.ChannelList
{
	/// <summary>
	/// List items report their clicks here through the click-receiver interface, and the model
	/// forwards them to _Owner.
	/// </summary>
	public class ChannelListModel: BaseListModel, IListItemBaseModelClickReceiver {
		/// <summary>
		/// Created by the factory in the constructor; AfterCreate gets the real view from it.
		/// </summary>
		public IChannelListViewBeforeCreate _ViewBeforeCreate;
		public IChannelListModelOwner _Owner;
		public EColumnMode _СolumnMode;
		public ChListLayoutCreatorParams2 ChListLayoutCreatorParams;
		public ChannelListModelController ChannelListModelController;
		/// <summary>
		/// Constructor parameters; by default there is no group, the list is editable and it is not
		/// packed into a grid.
		/// </summary>
		public class ChannelListModelParams {
			public IChannelListModelOwner Owner;
			public UIC.UIElementModels.IGroup? Group = null;
			public bool ReadOnly = false;
			public EColumnMode ColumnMode;
			public bool NeedPackToGrid = false;
			public AppWindow OwnerAppWindow;
			public ChannelListModelController ChannelListModelController;
			public ChannelListModelParams() { }
		}
		
		/// <summary>
		/// OwnerAppWindow must be set first because the layout params are built from it; the model
		/// registers itself with the edit mode manager, and BeforeDestroy undoes that by passing
		/// null.
		/// </summary>
		public ChannelListModel(ChannelListModelParams p, UIElementModelsViewCreator creator) {
			OwnerAppWindow = p.OwnerAppWindow;
			ChListLayoutCreatorParams = new ChListLayoutCreatorParams2(OwnerAppWindow);
			_Owner = p.Owner; _СolumnMode = p.ColumnMode; ChannelListModelController = p.ChannelListModelController;
			_ViewBeforeCreate = UIElementModelsViewCreator.Factory.CreateChannelListView(this, p.Group, p.ReadOnly, p.ColumnMode, p.NeedPackToGrid);
			OwnerAppWindow.EditModeManager.SetChannelListMode(this);
		}
		public enum EColumnMode { AlwaysOne, MoreOneForGrid, MoreOne }
		/// <summary>
		/// Stays null until AfterCreate gets a view from _ViewBeforeCreate.
		/// </summary>
		public IChannelListView _View = null;
		/// <summary>
		/// Set by BeforeDestroy; once true, arrow-key handlers return false and SetFocusedItem no
		/// longer touches the view.
		/// </summary>
		public bool _bClosing = false;

		/// <summary>
		/// Only the first call that gets a non-null view does any work, and a later call retries if
		/// the factory returned null. A focusable-off request made before the view existed is
		/// applied here.
		/// </summary>
		public void AfterCreate()
		{
			if(_View == null) {
				_View = _ViewBeforeCreate.GetChannelListView();
				if(_View != null) {
					_View.AfterCreate();
					if(_bDisableFocusable) _View.EnableFocusable(false);
				} else {
				}
			}
		}

		/// <summary>
		/// The closing flag is set first so that focus updates arriving during teardown do nothing.
		/// Then the edit mode registration is cleared, the right description panel is hidden, the
		/// OSD is told, and the view is destroyed last.
		/// </summary>
		internal void BeforeDestroy()
		{
			_bClosing = true;
			OwnerAppWindow.EditModeManager.SetChannelListMode(null);
			OwnerAppWindow.ChRightDescriptionPanelManager.Hide(false);
			if(OwnerAppWindow.OSD != null) OwnerAppWindow.OSD.OnDestroyChannelList();
			if(_View != null) _View.OnDestroy();
		}

		public void RefreshGuideTimer() { if(_View != null) _View.RefreshGuideTimer(); }

		/// <summary>
		/// Skipped while a popup dialog is shown, so the list does not take focus from it.
		/// </summary>
		public void RequestFocus()
		{	
			if(!OwnerAppWindow.DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(false)) {
				if(_View != null) _View.RequestFocus();
			}
		}
		
		/// <summary>
		/// Requires _View, so it can only be called after AfterCreate has found a view.
		/// </summary>
		public int	GetPageUpDownCount()						{ return _View.GetPageUpDownCount(); }
		/// <summary>
		/// Counts every SetFocusedItem call, including calls with an out-of-range index that are
		/// ignored.
		/// </summary>
		internal int	_SetFocusedItemCounter = 0;

		/// <summary>
		/// Also leaves item move mode; the last call needs _View to be set.
		/// </summary>
		public void EnableEditMode(bool en)
		{
			if (_View != null) _View.EnableEditMode(en);
			ResetRcEditMode();
			_View.UpdateListEditMode();
		}

		/// <summary>
		/// Remembered so that AfterCreate can apply it to a view created later.
		/// </summary>
		bool _bDisableFocusable = false;
		public void EnableFocusable(bool v)
		{
			if (_View != null) _View.EnableFocusable(v);
			_bDisableFocusable = !v;
		}
		public delegate void ChangedFocusedChannelHandler(ChList.Node node);
		/// <summary>
		/// Raised from SetFocusedItem with the newly focused node.
		/// </summary>
		public event ChangedFocusedChannelHandler? ChangedFocusedChannel = null;
		public delegate bool CustomKeyPressHandler(UICKeyEventArgs args);
		/// <summary>
		/// Gets each key first; a handler that returns true consumes the key before any built-in
		/// handling.
		/// </summary>
		public event CustomKeyPressHandler? CustomKeyPress = null;
		/// <summary>
		/// Returns true when the key was consumed. Arrow keys go to the grid or list handler
		/// depending on span count, page keys jump by whole pages, and Enter fires its click on
		/// key-up.
		/// </summary>
		public override bool OnKeyPress(UICKeyEventArgs args)
		{
 			if (_View == null) return false;
			if (CustomKeyPress != null) { if (CustomKeyPress(args)) return true; }
			MyKeycode key = args.UpdatedKey;
			// With this customization flag, the media step keys act as page keys, and the skip
			// keys further down jump toward the ends of the list.
			if (CPC.Customization.Manager.Current.IsUicFlag(BaseCustom.EUicFlag.MMTV_UseMediaButtonsForPositionInList)) {
				if (key == MyKeycode.MediaStepForward) key = MyKeycode.PageDown;
				if (key == MyKeycode.MediaStepBackward) key = MyKeycode.PageUp;
			}

			// The first plain Enter key-down only records _bWasEnterDowned and is consumed; the
			// click happens on the matching key-up. Any other key event, including an Enter repeat
			// or long press, clears the flag, so a release after another key clicks nothing.
			if(key == MyKeycode.Enter && args.RepeatCount0ForFirst == 0 && !args.bIsLongPress) {
				if (args.bIsDown) { _bWasEnterDowned = true; return true; }
			} else {
				_bWasEnterDowned = false;
			}
			switch (key) {
				// Shows the pressed state on the selected item without clicking it.
				case MyKeycode.PreviewOK:
					ListStateAndBackground.OnPressed(ListStateAndBackground.SelectedItem, true);
					return true;
				case MyKeycode.Enter:
					if(args.bIsDown) {
						ListStateAndBackground.OnPressed(null, true);
					} else {
						ListStateAndBackground.OnPressed(null, true);
					}
					// A long press gives the owner a KeyboardLongOK click. A short release after a
					// recorded key-down plays a click sound, then either toggles move mode (edit
					// mode) or clicks the owner.
					if (!_bClosing) {
						int index = GetFocusIndex();
						if (index >= 0) {
							if(args.bIsLongPress) {
								_Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.KeyboardLongOK);
							} else {
								if (args.RepeatCount0ForFirst == 0) {
									if(_bWasEnterDowned && !args.bIsDown) { // Only on upping, not while repeating!
										UiSounds.PlayClick();
										if (OwnerAppWindow.EditModeManager.Enabled) {
											SwitchRcEditModeForFocused();
										}
										else {
											_Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
										}
									}
								}
							}
						}
					}
					_bWasEnterDowned = false;
					return true;
				case MyKeycode.DpadUp:
				case MyKeycode.DpadDown:
				case MyKeycode.DpadLeft:
				case MyKeycode.DpadRight:
					// More than one span means grid layout, where left and right move between
					// columns.
					bool bGridMode = _View.GetSpanCountOrOne() > 1;
					if (bGridMode) {
						return GridArrowsKeyPress(key, args.bIsDown);
					} else {
						// In the plain list next to Video2, the right key opens the right
						// description panel for a folder, tree or channel. In EPG mode, right (or
						// left when RightMenuMode is on) moves focus to the right side. Only
						// key-down acts, but key-up is consumed too.
						if(!OwnerAppWindow.ChannelListState.bEpgMode && !OwnerAppWindow.DisplayState.bAllScreenMode && OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Video2) {
							if(Options.bRightChannelDescriptioPanel && key == MyKeycode.DpadRight && IsGoodNodeForRightDescriptionOrFolderNull() != null) {
								if(args.bIsDown) ShowChannelRightDescription2();
								return true;
							}
						} else 
						if(OwnerAppWindow.ChannelListState.bEpgMode && key == MyKeycode.DpadRight && !Options.RightMenuMode) {
							if(args.bIsDown) OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.Focus);
							return true;
						} else 
						if(OwnerAppWindow.ChannelListState.bEpgMode && key == MyKeycode.DpadLeft && Options.RightMenuMode) {
							if(args.bIsDown) OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.Focus);
							return true;
						}
						return ListArrowsKeyPress(key, args.bIsDown, args.RepeatCount0ForFirst);
					}
				case MyKeycode.PageDown:
					if (args.bIsDown) {
						// The step is one screen of items: 4 columns by 5 rows gives 20.
						int pageStep = _View.GetSpanCountOrOne() * _View.GetPageUpDownCount();
						_Owner.GetBaseListKeyImp().DoDown(pageStep, GetFocusIndex(), GetItemCount());
					}
					return true;
				case MyKeycode.PageUp: 
					if (args.bIsDown) {
						int pageStep = _View.GetSpanCountOrOne() * _View.GetPageUpDownCount();
						_Owner.GetBaseListKeyImp().DoUp(pageStep, GetFocusIndex(), GetItemCount());
					}
					return true;
				case MyKeycode.MediaSkipForward:
					if (CPC.Customization.Manager.Current.IsUicFlag(BaseCustom.EUicFlag.MMTV_UseMediaButtonsForPositionInList)) {
						// The step is the item count minus the focus: 18 for 30 items with focus
						// 12. The backward key below uses the focus index as its step, which aims
						// at index 0.
						if (args.bIsDown) _Owner.GetBaseListKeyImp().DoDown(GetItemCount() - GetFocusIndex(), GetFocusIndex(), GetItemCount());
						return true;
					} else break;
				case MyKeycode.MediaSkipBackward:				if (CPC.Customization.Manager.Current.IsUicFlag(BaseCustom.EUicFlag.MMTV_UseMediaButtonsForPositionInList)) {
						if (args.bIsDown) _Owner.GetBaseListKeyImp().DoUp(GetFocusIndex(), GetFocusIndex(), GetItemCount());
						return true;
					} else break;
			}
			return false;
		}

		/// <summary>
		/// Grid navigation inside one row. A left or right edge either wraps within the row when
		/// cyclic moving is on or plays the impossible-move sound. Up and down move by a whole row.
		/// In move mode the same keys move the item instead.
		/// </summary>
		private bool GridArrowsKeyPress(MyKeycode key, bool iskeyDown)
		{
			if (_bClosing) return false;
			int spanCount = _View.GetSpanCountOrOne();
			switch (key) {
				case MyKeycode.DpadLeft:
					// A column index of 0 marks the left edge: with 4 spans, focus 8 is at the
					// edge.
					bool isleftedge = 0 == GetFocusIndex() % spanCount;
					int fi = GetFocusIndex();
					if (iskeyDown) {
						if (fi >= 0) {
							if (IsbRcMoveItemMode()) {
								if (isleftedge) UiSounds.ImpossibleMove();
								else { 
									OnItemMove(fi, fi - 1);
								}
							} else if (isleftedge) {
								// Wraps to the end of the same row: with 4 spans, focus 8 goes to
								// 11, but only if item 11 exists.
								int newFocused = fi + (spanCount - 1);
								if (Options.bCyclicMoving && newFocused < GetItemCount()) {
									UiSounds.PlayLeft();
									SelectItem(newFocused, false, EEnsureVisibleMode.MakeVisible);
								} else UiSounds.ImpossibleMove();
							} else {
								if (fi > 0) {
									UiSounds.PlayLeft();
									SelectItem(fi - 1, false, EEnsureVisibleMode.MakeVisible);
								} else {
									UiSounds.ImpossibleMove();
								}
							}
						}
					}
					return true;
				case MyKeycode.DpadRight:
					int fi2 = GetFocusIndex();
					// The last column is the right edge: with 4 spans, focus 7 is at the edge, and
					// cyclic moving goes back to 4.
					bool isrightedge = fi2 % spanCount == spanCount - 1 && fi2 - (spanCount - 1) >= 0;
					// At the right edge outside move mode, if FocusSearch(false) returns true the
					// key is left unhandled (false).
					if (!IsbRcMoveItemMode() & isrightedge && OwnerAppWindow.DispatchKeyEventBack.FocusSearch(false)) return false;
					if (iskeyDown) {
						if (fi2 >= 0) {
							if (IsbRcMoveItemMode()) {
								if (isrightedge || !(fi2 + 1 < GetItemCount())) UiSounds.ImpossibleMove();
								else { 
									OnItemMove(fi2, fi2 + 1);
								}
							} else if (isrightedge) {
								if (Options.bCyclicMoving) {
									UiSounds.PlayRight();
									SelectItem(fi2 - (spanCount - 1), false, EEnsureVisibleMode.MakeVisible);
								} else UiSounds.ImpossibleMove();
							} else {
								if (fi2 + 1 < GetItemCount()) {
									UiSounds.PlayRight();
									SelectItem(fi2 + 1, false, EEnsureVisibleMode.MakeVisible);
								} else {
									UiSounds.ImpossibleMove();
								}
							}
						}
					}
					return true;
				case MyKeycode.DpadUp:
					if (iskeyDown) {
						int fi3 = GetFocusIndex();
						if (IsbRcMoveItemMode()) {
							if (fi3 > 0) {
								// Target is one row up but never below index 1: with 4 spans,
								// focus 6 goes to 2 and focus 2 goes to 1.
								OnItemMove(fi3, Math.Max(1, fi3 - spanCount));
							} else {
								UiSounds.ImpossibleMove();
							}
						} else {
							_Owner.GetBaseListKeyImp().DoUp(spanCount, fi3, GetItemCount());
						}
					}
					return true;
				case MyKeycode.DpadDown:
					if (iskeyDown) {
						int fi4 = GetFocusIndex();
						if(IsbRcMoveItemMode()) {
							if (fi4 + 1 < GetItemCount()) {
								// Target is one row down, clamped to the last index and to at
								// least 1: with 10 items and 4 spans, focus 8 goes to 9.
								OnItemMove(fi4, Math.Max(1, Math.Min(GetItemCount() - 1, fi4 + spanCount)));
							} else {
								UiSounds.ImpossibleMove();
							}
						} else {
							_Owner.GetBaseListKeyImp().DoDown(spanCount, fi4, GetItemCount());
						}
					}
					return true;
			}
			return false;
		}

		/// <summary>
		/// Marks that the current Enter press started with a clean key-down, so the key-up may
		/// click.
		/// </summary>
		private bool _bWasEnterDowned = false;
		/// <summary>
		/// Single-column navigation. Up and down move by one item, or swap the item in move mode.
		/// Right opens a folder or tree, or otherwise pages down. Left acts only in
		/// left-equals-back mode.
		/// </summary>
		private bool ListArrowsKeyPress(MyKeycode key, bool iskeyDown, int repeats)
		{
			if (_bClosing) return false;
			switch (key) {
				case MyKeycode.DpadLeft:
					if(OwnerAppWindow.ChannelListState.bEnableLeftEqBackMode) {
						if (iskeyDown) {
							UiSounds.PlayLeft();
							// With the left-for-back option off and outside EPG, left pages up;
							// otherwise it goes back one menu level, on the first press only and
							// not on repeats.
							if (!Options.bLeftKeyForBack && !OwnerAppWindow.ChannelListState.bEpgMode) {
								_Owner.GetBaseListKeyImp().DoUp(_View.GetPageUpDownCount(), GetFocusIndex(), GetItemCount());
							} else {
								if(repeats == 0) {
									OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow);
								}
							}
						}
						return true;
					} else break;
				case MyKeycode.DpadRight:
					// When FocusSearch(false) returns true, the key is left unhandled so it can go
					// elsewhere.
					if (!OwnerAppWindow.DispatchKeyEventBack.FocusSearch(false)) {
						if (iskeyDown) {
							int fi = GetFocusIndex();
							if (fi >= 0) {
								if (IsItemFolderOrTree(fi)) {
									// Opens the folder only on the first press, so holding the key
									// does not open nested levels one after another.
									if(repeats == 0) {
										_Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
									}
								} else {
									UiSounds.PlayRight();
									_Owner.GetBaseListKeyImp().DoDown(_View.GetPageUpDownCount(), fi, GetItemCount());
								}
							}
						}
						return true;
					}
					break;
				case MyKeycode.DpadUp:
					if (iskeyDown) {
						int fi = GetFocusIndex();
						if (IsbRcMoveItemMode()) {
							if (fi > 0) {
								OnItemMove(fi, fi - 1);
							} else {
								UiSounds.ImpossibleMove();
							}
						} else {
							_Owner.GetBaseListKeyImp().DoUp(1, fi, GetItemCount());
						}
					}
					return true;
				case MyKeycode.DpadDown:
					if (iskeyDown) {
						int fi2 = GetFocusIndex();
						if(IsbRcMoveItemMode()) {
							if (fi2 + 1 < GetItemCount()) {
								OnItemMove(fi2, fi2 + 1);
							} else {
								UiSounds.ImpossibleMove();
							}
						} else {
							if (_Owner.GetBaseListKeyImp() != null) { _Owner.GetBaseListKeyImp().DoDown(1, fi2, GetItemCount()); }
						}
					}
					return true;
			}
			return false;
		}

		/// <summary>
		/// Always scrolls smoothly; byClick is not read. The lock is on this, shared with the other
		/// locked sections of this class.
		/// </summary>
		public void SelectItem(int index, bool byClick, EEnsureVisibleMode evm)
		{
			UILog.Log("ChListPanel. SelectItem");
			lock (this) {
				SetFocusedItem(index, true, evm);
			}
		}

		/// <summary>
		/// Returns the focused node if it is a folder, channel tree or channel, and null otherwise
		/// or when nothing is focused; it reads _View directly.
		/// </summary>
		private ChList.Node? IsGoodNodeForRightDescriptionOrFolderNull()
		{
			int fi = _View.GetFocusedIndex();
			if(fi < 0) return null;
			ChList.Node n = _Nodes[fi];
			if (n.Type == ChList.Node.EType.Folder || n.Type == ChList.Node.EType.ChannelTree) return n;
			if (n.Type == ChList.Node.EType.Channel) {
				return n;
			}
			return null;
		}

		/// <summary>
		/// A channel is shown in the panel only if the EPG has its data or it has a positive
		/// archive time; otherwise an error sound plays. A folder or tree is opened by an owner
		/// click posted to the UI thread, which reads the selected item when it runs. Exceptions
		/// are swallowed and the result is true.
		/// </summary>
		private bool ShowChannelRightDescription2()
		{
			try {
				ChList.Node? n = IsGoodNodeForRightDescriptionOrFolderNull();
				if (n != null && _View != null) {
					if (n.Type == ChList.Node.EType.Channel) {
						if(EpgInstance.MainStorage.FindGlobal(n.Channel!.m_ID) != null || n.Channel!.ArchiveRecordTime > TimeSpan.Zero) {
							this.OwnerAppWindow.ChRightDescriptionPanelManager.OnSetChannel(
								(n==null || n.Type != ChList.Node.EType.Channel) ? null : n.Channel,
								true, n);
						} else {
							UiSounds.PlayError();
						}
					} else {
						Sync.UIRunAsync(() => {
							ListItemBaseModel baseModel = ListStateAndBackground.SelectedItem;
							if (_View != null && baseModel != null) _Owner.OnClick(baseModel, EClickSource.ShortTouch);
						});
					}
				}
			} catch { }
			return true;
		}

		/// <summary>
		/// Out-of-range indexes are ignored. Otherwise the steps are: scroll, raise
		/// ChangedFocusedChannel, mark favorites, mark the focus, update the OSD, update the EPG
		/// state in EPG mode, and set the right panel (null for non-channels).
		/// </summary>
		internal void SetFocusedItem(int index, bool smooth, EEnsureVisibleMode evm)
		{
			_SetFocusedItemCounter ++;
			if(index >= _Nodes.Count || index < 0) return;
			if (!_bClosing && _View != null) {
				_View.ScrollToPosition2(index, smooth, evm);
				ChList.Node n = _Nodes[index];
				if(ChangedFocusedChannel != null) ChangedFocusedChannel(n);
				// Only a favorite channel sets the special mark here; other nodes leave the
				// existing mark as it is.
				if (n.Type == ChList.Node.EType.Channel && n.Channel!.IsFlag(EChFlags.Favorite0)) {
					_View.SetSpecialItemMark(index);
				}
				_View.MarkFocusedIndexValue(index);
				UpdateOsdCurrentNode(index);
				if(OwnerAppWindow.ChannelListState.bEpgMode) {
					OwnerAppWindow.ChannelListState.Set2(n, true, true);
				}
				OwnerAppWindow.ChRightDescriptionPanelManager.OnSetChannel((n==null || n.Type != ChList.Node.EType.Channel) ? null : n.Channel, false, n);
			}
		}

		public void UpdateOsdCurrentNode(int index)
		{
			// An out-of-range index such as -1 sends null to the OSD.
			ChList.Node? n = (_Nodes != null && index >= 0 && index < _Nodes.Count) ? _Nodes[index] : null;
			if (OwnerAppWindow.OSD != null) OwnerAppWindow.OSD.OnSelectChannelInChannelList(n);
		}

		// *** IListItemBaseModelClickReceiver ***
		public override void Click(ListItemBaseModel item, EClickSource eClickSource)
		{
			// Sort headers and non-channel items are dropped here, while OnItemClickFromItem
			// passes any item on unfiltered.
			if (item is ChannelItemBaseModel && !(((ChannelItemBaseModel)item).Node.Type == Node.EType.SortHeader)) {
				_Owner.OnClick((ChannelItemBaseModel)item, eClickSource);
			}
		}

		public void OnItemClickFromItem(ListItemBaseModel item, EClickSource eClickSource)
		{
			_Owner.OnClick(item, eClickSource);
		}

		/// <summary>
		/// The same list instance lasts for the model's whole life; SetNodes clears and refills it,
		/// so references taken from DirectNodesAccess see the new content.
		/// </summary>
		private List<ChList.Node> _Nodes = new();
		public List<ChList.Node> DirectNodesAccess { get { return _Nodes; } }
		public delegate void NodesChangedHandler(object sender, List<ChList.Node> oldList, List<ChList.Node> newList);
		/// <summary>
		/// oldList is the live _Nodes instance, which is cleared and refilled as soon as the
		/// handler returns; a handler must copy it to keep the old items.
		/// </summary>
		public NodesChangedHandler? NodesChanged = null;
		private ChList.ChannelTree _ChannelTree = null;
		public ChList.ChannelTree ChannelTree { get { return _ChannelTree; } }
		/// <summary>
		/// -1 means no move mode; otherwise it is the index of the item being moved with the arrow
		/// keys.
		/// </summary>
		private int _RcMoveItemIndex = -1;
		public int RcMoveItemIndex { get { return _RcMoveItemIndex; } }
		public bool IsbRcMoveItemMode() { return (_RcMoveItemIndex >= 0); }

		/// <summary>
		/// Cached by SetNodes and by the logo check so that RefreshList can rebuild the view
		/// without scanning the nodes again.
		/// </summary>
		ChannelListViewSetNodesParams.ELogoPresent _LogoPresentInList = ChannelListViewSetNodesParams.ELogoPresent.LogosNotCheckedBecauseNotUsed;
		bool _bShowDescriptionPresent = false;
		public void SetNodes(List<ChList.Node> list, ChannelListViewSetNodesParams p, int marketIndex, ChList.ChannelTree channelTree, bool optionalScrollPosition)
		{
			if(NodesChanged != null) NodesChanged(this, _Nodes, list);
			_Nodes.Clear(); if(list != null) _Nodes.AddRange(list);
			_ChannelTree = channelTree;
			_RcMoveItemIndex = -1;
			_LogoPresentInList = p.LogoPresent;
			_bShowDescriptionPresent = p.IsDescrPresent;
			// p.LogoPresent is passed by ref and may be resolved from not-checked to Present or
			// NoLogos before the view gets it.
			p.LogoStyle = CalcChLogosStyleForTree(ref p.LogoPresent, _ChannelTree);
			if (_View != null) {
				_View.SetNodes2(p);
				// The view is updated after 500 ms on Android and 100 ms elsewhere. The special
				// mark, focus mark (only if focusable), OSD and optional centered scroll then run
				// on the UI thread, and their exceptions are swallowed.
				Task.Run(() => {
					if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android) Thread.Sleep(500);
					else Thread.Sleep(100); // workaround for lags problem
					Sync.UIRunAsync(() => { try {
						_View.SetSpecialItemMark(marketIndex);
						if(p.Focusable) _View.MarkFocusedIndexValue(p.Selected);
						UpdateOsdCurrentNode(p.Selected);
						if(optionalScrollPosition) _View.ScrollToPosition2(p.Selected, false, EEnsureVisibleMode.Center);
					}catch {}});
				});
			} else {
				UILog.Log("ChListPanel.Nodes. no view in model!");
			}
		}

		public void SetSpecialItemMark(int index)
		{
			if (_View != null) {
				_View.SetSpecialItemMark(index);
			}
		}

		/// <summary>
		/// The first call makes the focused item the move item and redraws its row; the next call
		/// ends move mode through ResetRcEditMode.
		/// </summary>
		public void SwitchRcEditModeForFocused()
		{
			if (_RcMoveItemIndex >= 0) { // Release on second key pressing
				ResetRcEditMode();
				return;
			}
			int lastFocused = _RcMoveItemIndex;
			_RcMoveItemIndex = _View.GetFocusedIndex();
			if (_View.GetFocusedIndex() >= 0) _View.MyNotifyItemChanged(_View.GetFocusedIndex());
			if (lastFocused >= 0) _View.MyNotifyItemChanged(lastFocused);
		}

		/// <summary>
		/// Redraws the row that was being moved so it loses its move-mode look; it does nothing if
		/// move mode is off.
		/// </summary>
		private void ResetRcEditMode()
		{
			if (_RcMoveItemIndex < 0) return;
			int lastFocused = _RcMoveItemIndex;
			_RcMoveItemIndex = -1;
			_View.MyNotifyItemChanged(lastFocused);
		}

		public int GetFocusIndex()
		{
			if (_View == null) return -1;
			return _View.GetFocusedIndex();
		}

		public void NotifyItemChanged(int i)
		{
			_View.MyNotifyItemChanged(i);
		}

		/// <summary>
		/// If the view cannot apply a data-set change, the view is rebuilt from the cached logo and
		/// description state, without focus or progress, and the new focus is centered. Exceptions
		/// are swallowed.
		/// </summary>
		public void RefreshList(int newFocused)
		{
			try {
				if (!_View.MyNotifyDataSetChanged2(newFocused)) {
					ChannelListViewSetNodesParams p = new ChannelListViewSetNodesParams();
					p.Selected = newFocused; p.Focusable = false;
					p.LogoPresent = _LogoPresentInList;
					p.IsDescrPresent = _bShowDescriptionPresent;
					p.LogoStyle = CalcChLogosStyleForTree(ref p.LogoPresent, _ChannelTree);
					p.ProgressNeed = false;
					_View.SetNodes2(p);
					intSetFocusIndex2(newFocused, EEnsureVisibleMode.Center);
					UpdateOsdCurrentNode(newFocused);
				}
			} catch { }
		}

		/// <summary>
		/// NoLogos in the options forces no logos. Otherwise an unchecked state is resolved once by
		/// scanning _Nodes and cached, and the option's style is returned only when logos are
		/// present.
		/// </summary>
		private ChList.Tree.ETreeLayoutStyle CalcChLogosStyleForTree(ref ChannelListViewSetNodesParams.ELogoPresent logoPresent, ChList.ChannelTree tree)
		{
			if (Options.ChListStyleForLogos == ChList.Tree.ETreeLayoutStyle.NoLogos) {
				logoPresent = ChannelListViewSetNodesParams.ELogoPresent.NoLogos;
				return ChList.Tree.ETreeLayoutStyle.NoLogos;
			} else {
				if (logoPresent == ChannelListViewSetNodesParams.ELogoPresent.LogosNotCheckedBecauseNotUsed) _LogoPresentInList = logoPresent = ChListLayoutCreatorParams2.IsLogoPresentInList(_Nodes) ? ChannelListViewSetNodesParams.ELogoPresent.Present : ChannelListViewSetNodesParams.ELogoPresent.NoLogos;
				return logoPresent == ChannelListViewSetNodesParams.ELogoPresent.Present ? Options.ChListStyleForLogos : ChList.Tree.ETreeLayoutStyle.NoLogos;
			}
		}

		/// <summary>
		/// Unlike SetFocusedItem, this does not raise ChangedFocusedChannel or update the OSD or
		/// panels.
		/// </summary>
		public void intSetFocusIndex2(int i, EEnsureVisibleMode evm)
		{
			_View.MarkFocusedIndexValue(i);
			_View.ScrollToPosition2(i, false, evm);
		}

		/// <summary>
		/// Each update's search starts just after the previous match, so both lists must be in the
		/// same order. With VOD indexes [3,5,7] and updates [5,7], the matches are at positions 1
		/// and 2. selectedUpdated reports whether the focused node was replaced.
		/// </summary>
		public void UpdateNodesAfterVodFilmsUpdateByIndexes(List<VodNode> nodes, out bool selectedUpdated)
		{
			selectedUpdated = false;
			lock (this) {
				if (_bClosing) return;
				int startSearchFromIndex = 0;
				int fi = _View.GetFocusedIndex();
				foreach (VodNode vod in nodes) {
					for(int i=startSearchFromIndex; i<_Nodes.Count; i++) {
						Node item = _Nodes[i];
						if(item.Type == Node.EType.VOD) {
							if(item.VodNode.Index == vod.Index) {
								if (i == fi) {
									selectedUpdated = true;
								}
								item.VodNode = vod; startSearchFromIndex = i+1; break;
							}
						}
					}
				}
			}
		}

		public ChList.Node GetNode(int i) { return _Nodes[i]; }
		public int GetNodeIndex(ChList.Node node) { return _Nodes.IndexOf(node); }
		public int GetItemCount() { return _Nodes.Count; }
		public int Find(BaseTypes.ChannelID chID)
		{
			if (_Nodes == null) return -1;
			for (int i = 0; i < _Nodes.Count; i++) {
				ChList.Node node = _Nodes[i];
				// Returns the first channel node whose ID compares equal, or -1.
				if (node.Type == ChList.Node.EType.Channel && node.Channel.m_ID.CompareIDes(chID) == 0) {
					return i;
				}
			}
			return -1;
		}
		public int Find(ChList.Node node)
		{
			if(_Nodes == null) return -1;
			return _Nodes.IndexOf(node);
		}
		/// <summary>
		/// Removes the node at the same index from the state's current list and from _Nodes,
		/// updates the view, and saves the tree. Headers, channel trees and a missing tree play an
		/// error sound instead. The state list must match _Nodes index for index.
		/// </summary>
		public void OnItemDismiss(int position)
		{
			if(_Nodes[position].Type == Node.EType.OldHorHeader || _Nodes[position].Type == Node.EType.ChannelTree) {
				UiSounds.PlayError();
			}else if(_ChannelTree != null && !(_Nodes[position].Type == Node.EType.ChannelTree)) {
				ChList.Node n;
				List<ChList.Node>? l = OwnerAppWindow.ChannelListState.GetCurrentItems(out n);
				if(l != null) {
					int index = _Nodes.IndexOf(_Nodes[position]);
					// IndexOf finds the first occurrence, which equals position unless the node
					// appears more than once.
					l.RemoveAt(index);
				}
				_Nodes.RemoveAt(position);
				_View.MyNotifyItemRemoved(position);
				_ChannelTree.Save();
			} else {
				UiSounds.PlayError();
			}
		}
		/// <summary>
		/// Copies the move into the state's current list and then into _Nodes, and returns false
		/// with an error sound when a header is involved or there is no tree.
		/// </summary>
		public bool OnItemMove(int fromPosition, int toPosition)
		{
			if(_Nodes[fromPosition].Type == Node.EType.OldHorHeader || _Nodes[toPosition].Type == Node.EType.OldHorHeader) {
				UiSounds.PlayError(); return false;
			}else if(_ChannelTree != null) {
				ChList.Node n;
				List<ChList.Node>? l = OwnerAppWindow.ChannelListState.GetCurrentItems(out n);
				if (l != null) {
					int from = _Nodes.IndexOf(_Nodes[fromPosition]);
					int to = _Nodes.IndexOf(_Nodes[toPosition]);
					if (from >= 0 && to >= 0) {
					ChList.Node node = l[from];
						l.RemoveAt(from);
						l.Insert(to, node);
					}
				}
				Node node2 = _Nodes[fromPosition];
				_Nodes.RemoveAt(fromPosition);
				_Nodes.Insert(toPosition, node2);
				if(node2.Type == Node.EType.ChannelTree || node2.Type == Node.EType.OldHorHeader) ChListOptions._m.m_bNeedSortOfListOfTrees = false; // If moving header reorder item
				_View.MarkFocusedIndexValue(toPosition);
				UpdateOsdCurrentNode(toPosition);
				// Checked after the move, so it looks at the node that shifted into fromPosition
				// and at the moved node, now at toPosition. If either is a tree, the order of all
				// trees is collected again and applied.
				if(_Nodes[fromPosition].Type == Node.EType.ChannelTree || _Nodes[toPosition].Type == Node.EType.ChannelTree) {
					List<ChList.ChannelTree> trees = new List<ChList.ChannelTree>();
					for(int i=0; i<_Nodes.Count; i++) {
						ChannelTreeRootNode? rn = _Nodes[i] as ChannelTreeRootNode;
						if(rn != null) trees.Add(rn.Tree);
					}
					ChList.ChannelList._m.ApplyTreesOrder(trees);
				} else {
					_ChannelTree.Parameters.m_SortType = ChList.Tree.ESortType.Own; // On sorting trees moving of items without header are prevented!
					_ChannelTree.Save();
				}
				_View.MyNotifyItemMoved(fromPosition, toPosition);
				_View.ScrollToPosition2(toPosition, false, EEnsureVisibleMode.MakeVisible);
				return true;
			} else {
				UiSounds.PlayError(); return false;
			}
		}

		public void UpdateChannelLogo(BaseTypes.ChannelID id)
		{
			if (_View != null) _View.UpdateChannelLogo(id);
		}

		/// <summary>
		/// Range-checked under the lock; returns false for an index out of range.
		/// </summary>
		public bool IsItemFolderOrTree(int index)
		{
			lock (this) {
				if (index < 0 || !(index < GetItemCount())) return false;
				ChList.Node.EType get_node = GetNode(index).Type;
				if (get_node == ChList.Node.EType.ChannelTree || get_node == ChList.Node.EType.Folder) return true;
			}
			return false;
		}

		/// <summary>
		/// Reordering is allowed only outside EPG mode and while the search view is hidden.
		/// </summary>
		public static bool IsPossibleForReorderList(AppWindow w)
		{
			return !w.ChannelListState.bEpgMode && !w.AppWindowSearchManager.IsSearchModeVisible();
		}
	}
}
