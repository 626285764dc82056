/*
 * Holds the node list behind one channel list view and turns remote-control keys into focus moves,
 * clicks and item reordering. The constructor only gets a pre-creation handle from the view
 * factory, and AfterCreate resolves the real view later. Because of that gap, many methods check
 * _View for null. SetNodes replaces the nodes, leaves move mode and schedules a delayed UI-thread
 * pass that marks, scrolls and reports the selection. OnKeyPress sends arrow keys to the grid or
 * list handler by the view's span count, and fires a short Enter click only on the release that
 * follows its own first press. While move mode is on (_RcMoveItemIndex >= 0), arrows reorder items
 * through OnItemMove, which keeps the window's current item list and the tree's saved order in
 * step with _Nodes.
 */
using CPC.PlatformDepended;
using UIC.UIElementModels.List;
using System.Collections.Generic;
using CPC;
using UIC.Helpers;
using BaseTypes;
using ChList;
using EPG;
using VOD;
using System;
using System.Threading.Tasks;
using System.Threading;
using UIC.PlatformDepended.API;

namespace UIC.ChannelList
{
	public class ChannelListModel : BaseListModel, IListItemBaseModelClickReceiver
	{
		/// <summary>
		/// Constructor inputs. Group, ReadOnly, ColumnMode and NeedPackToGrid go straight to the
		/// view factory.
		/// </summary>
		public class ChannelListModelParams
		{
			public UIElementModels.IGroup Group;
			public IChannelListModelOwner Owner;
			public bool ReadOnly, NeedPackToGrid;
			public EColumnMode ColumnMode;
			public AppWindows.AppWindow OwnerAppWindow;
			public ChannelListModelController ChannelListModelController;
		}

		/// <summary>
		/// Stored in _СolumnMode and passed to the view factory; this class never branches on it.
		/// </summary>
		public enum EColumnMode
		{
			AlwaysOne, MoreOneForGrid, MoreOne
		}

		public delegate void ChangedFocusedChannelHandler(Node node);

		public event ChangedFocusedChannelHandler ChangedFocusedChannel;
		public delegate bool CustomKeyPressHandler(Helpers.UICKeyEventArgs args);

		/// <summary>
		/// Stays null until AfterCreate resolves it from _ViewBeforeCreate, and stays null if that
		/// returns null.
		/// </summary>
		public IChannelListView _View;
		public IChannelListViewBeforeCreate _ViewBeforeCreate;
		public IChannelListModelOwner _Owner;
		/// <summary>
		/// Never replaced, only cleared and refilled by SetNodes, so the list returned by
		/// DirectNodesAccess stays live. Indexes are used directly as view positions in the notify
		/// and scroll calls.
		/// </summary>
		private List<Node> _Nodes = new List<Node>();
		/// <summary>
		/// Set by BeforeDestroy and never reset here. It stops arrow handling, focus changes, Enter
		/// clicks and VOD updates.
		/// </summary>
		public bool _bClosing = false;

		/// <summary>
		/// -1 means move mode is off; otherwise it is the index of the item picked up for moving.
		/// </summary>
		private int _RcMoveItemIndex = -1;

		/// <summary>
		/// Remembers a focus-disable request made before the view exists, so AfterCreate can apply
		/// it.
		/// </summary>
		private bool _bDisableFocusable = false;

		/// <summary>
		/// Counts every SetFocusedItem call, including calls that return early on an out-of-range
		/// index.
		/// </summary>
		internal int _SetFocusedItemCounter = 0;

		public EColumnMode _СolumnMode;

		public ChListLayoutCreatorParams2 ChListLayoutCreatorParams;

		public ChannelListModelController ChannelListModelController;

		/// <summary>
		/// Registers this model with the edit mode manager; BeforeDestroy undoes this by passing
		/// null.
		/// </summary>
		public ChannelListModel(ChannelListModelParams p, UIElementModels.UIElementModelsViewCreator creator)
		{
			OwnerAppWindow = p.OwnerAppWindow;

			ChListLayoutCreatorParams = new ChListLayoutCreatorParams2(OwnerAppWindow);

			_Owner = p.Owner;
			_СolumnMode = p.ColumnMode;
			ChannelListModelController = p.ChannelListModelController;
			_ViewBeforeCreate = UIElementModels.UIElementModelsViewCreator.Factory.CreateChannelListView(this, p.Group, p.ReadOnly, p.ColumnMode, p.NeedPackToGrid);
			OwnerAppWindow.EditModeManager.SetChannelListMode(this);
		}

		/// <summary>
		/// Does nothing once a view is set, so the view's AfterCreate runs at most once per
		/// resolved view. A focus disable requested earlier is re-applied afterwards.
		/// </summary>
		public void AfterCreate()
		{
			if (_View == null)
			{
				_View = _ViewBeforeCreate.GetChannelListView();
				if (_View != null)
				{
					_View.AfterCreate();

					if (_bDisableFocusable)
					{
						_View.EnableFocusable(false);
					}
				}
			}
		}

		/// <summary>
		/// _bClosing is set first so the key, focus and VOD handlers that check it stop acting
		/// while teardown runs.
		/// </summary>
		internal void BeforeDestroy()
		{
			_bClosing = true;
			OwnerAppWindow.EditModeManager.SetChannelListMode(null);
			OwnerAppWindow.ChRightDescriptionPanelManager.Hide(false);

			if (OwnerAppWindow.OSD != null)
			{
				OwnerAppWindow.OSD.OnDestroyChannelList();
			}

			if (_View != null)
			{
				_View.OnDestroy();
			}
		}

		public void RefreshGuideTimer()
		{
			if (_View != null)
			{
				_View.RefreshGuideTimer();
			}
		}

		/// <summary>
		/// Focus is not taken while DispatchKeyEvent_IsAnyPopupDialog reports a popup.
		/// </summary>
		public void RequestFocus()
		{
			if (!OwnerAppWindow.DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(false))
			{
				if (_View != null)
				{
					_View.RequestFocus();
				}
			}
		}

		/// <summary>
		/// No null check: this needs AfterCreate to have produced a view.
		/// </summary>
		public int GetPageUpDownCount()
		{
			return _View.GetPageUpDownCount();
		}

		/// <summary>
		/// Switching edit mode either way also leaves move mode. The last call is unguarded, so the
		/// view must exist.
		/// </summary>
		public void EnableEditMode(bool en)
		{
			if (_View != null)
				_View.EnableEditMode(en);
			ResetRcEditMode();
			_View.UpdateListEditMode();
		}

		/// <summary>
		/// The flag is stored even with no view, so AfterCreate can apply it later.
		/// </summary>
		public void EnableFocusable(bool v)
		{
			if (_View != null)
				_View.EnableFocusable(v);

			_bDisableFocusable = !v;
		}

		/// <summary>
		/// Subscribers see the key first, and a true result consumes it. With several subscribers,
		/// the multicast call returns only the last one's result.
		/// </summary>
		public event CustomKeyPressHandler CustomKeyPress;
		/// <summary>
		/// Armed by a first, non-long Enter press and cleared by any other key event, so an Enter
		/// release clicks only after its own press.
		/// </summary>
		private bool _bWasEnterDowned = false;

		public override bool OnKeyPress(Helpers.UICKeyEventArgs args)
		{
			if (_View == null)
				return false;

			if (CustomKeyPress != null)
			{
				if (CustomKeyPress(args))
				{
					return true;
				}
			}

			Actions.MyKeycode key = args.UpdatedKey;
			if (CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.MMTV_UseMediaButtonsForPositionInList))
			{
				if (key == Actions.MyKeycode.MediaStepForward)
				{
					key = Actions.MyKeycode.PageDown;
				}
				if (key == Actions.MyKeycode.MediaStepBackward)
				{
					key = Actions.MyKeycode.PageUp;
				}
			}

			// A first, non-long Enter press only arms the flag and is consumed. Its release falls
			// through to the Enter case below. Long or repeated Enter events and every other key
			// clear the flag.
			if (key == Actions.MyKeycode.Enter && args.RepeatCount0ForFirst == 0 && !args.bIsLongPress)
			{
				if (args.bIsDown)
				{
					_bWasEnterDowned = true;
					return true;
				}
			}
			else
			{
				_bWasEnterDowned = false;
			}

			switch (key)
			{
				// Shows the selected item as pressed.
				case Actions.MyKeycode.PreviewOK:
					ListStateAndBackground.OnPressed(ListStateAndBackground.SelectedItem, true);
					return true;

				case Actions.MyKeycode.Enter:
					if (args.bIsDown)
					{
						ListStateAndBackground.OnPressed(null, true);
					}
					else
					{
						ListStateAndBackground.OnPressed(null, true);
					}

					// A long press sends KeyboardLongOK on each long event. A short click needs
					// the first-event release after an armed press. In edit mode it toggles move
					// mode instead of clicking.
					if (!_bClosing && GetFocusIndex() >= 0)
					{
						if (args.bIsLongPress)
						{
							_Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.KeyboardLongOK);
						}
						else if (args.RepeatCount0ForFirst == 0 && _bWasEnterDowned && !args.bIsDown)
						{
							UiSounds.PlayClick();
							if (OwnerAppWindow.EditModeManager.Enabled)
							{
								SwitchRcEditModeForFocused();
							}
							else
							{
								_Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
							}
						}
					}

					_bWasEnterDowned = false;
					return true;

				case Actions.MyKeycode.DpadUp:
				case Actions.MyKeycode.DpadDown:
				case Actions.MyKeycode.DpadLeft:
				case Actions.MyKeycode.DpadRight:
					// A span count above 1 means a grid with that many columns.
					if (_View.GetSpanCountOrOne() > 1)
					{
						return GridArrowsKeyPress(key, args.bIsDown);
					}
					else
					{
						// Right opens the right description panel only outside EPG and full-screen
						// mode, with the right side in Video2, the option on and a channel or
						// folder focused. The release is consumed too.
						if (!OwnerAppWindow.ChannelListState.bEpgMode && !OwnerAppWindow.DisplayState.bAllScreenMode
							&& OwnerAppWindow.RightSideManager.RightSideMode == RightSide.ERightSideMode.Video2
							&& Options.bRightChannelDescriptioPanel && key == Actions.MyKeycode.DpadRight
							&& IsGoodNodeForRightDescriptionOrFolderNull() != null)
						{
							if (args.bIsDown)
							{
								ShowChannelRightDescription2();
							}
							return true;
						}
						else if (OwnerAppWindow.ChannelListState.bEpgMode
							&& key == Actions.MyKeycode.DpadRight
							&& !Options.RightMenuMode)
						{
							if (args.bIsDown)
							{
								OwnerAppWindow.RightSideManager.SendSimpleCommand(AppWindows.EUICSimpleCommands.Focus, null);
							}
							return true;
						}
						else if (OwnerAppWindow.ChannelListState.bEpgMode
							&& key == Actions.MyKeycode.DpadLeft
							&& Options.RightMenuMode)
						{
							if (args.bIsDown)
							{
								OwnerAppWindow.RightSideManager.SendSimpleCommand(AppWindows.EUICSimpleCommands.Focus, null);
							}
							return true;
						}
						else
						{
							return ListArrowsKeyPress(key, args.bIsDown, args.RepeatCount0ForFirst);
						}
					}

				case Actions.MyKeycode.PageDown:
					if (args.bIsDown)
					{
						// A page is columns times rows: for example 4 columns × 3 rows =
						// DoDown(12, …).
						int cnt = _View.GetSpanCountOrOne() * _View.GetPageUpDownCount();

						_Owner.GetBaseListKeyImp().DoDown(cnt,
							GetFocusIndex(),
							GetItemCount());
					}
					return true;

				case Actions.MyKeycode.PageUp:
					if (args.bIsDown)
					{
						int cnt = _View.GetSpanCountOrOne() * _View.GetPageUpDownCount();
						_Owner.GetBaseListKeyImp().DoUp(cnt,
							GetFocusIndex(),
							GetItemCount());
					}
					return true;

				case Actions.MyKeycode.MediaSkipForward:
					if (CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.MMTV_UseMediaButtonsForPositionInList))
					{
						if (args.bIsDown)
						{
							// The step is the distance from focus to the item count: with 20 items
							// and focus 5, this is DoDown(15, 5, 20).
							_Owner.GetBaseListKeyImp().DoDown(GetItemCount() - GetFocusIndex(),
								GetFocusIndex(), GetItemCount());
						}
						return true;
					}
					// Without the flag, the key is left unhandled.
					break;

				case Actions.MyKeycode.MediaSkipBackward:
					if (CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.MMTV_UseMediaButtonsForPositionInList))
					{
						if (args.bIsDown)
						{
							// The step equals the focus index, which is the distance back to index
							// 0.
							_Owner.GetBaseListKeyImp().DoUp(GetFocusIndex(), GetFocusIndex(), GetItemCount());
						}
						return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// Items are laid out row by row with spanCnt columns, so an item's column is index %
		/// spanCnt.
		/// </summary>
		private bool GridArrowsKeyPress(Actions.MyKeycode key, bool iskeyDown)
		{
			if (_bClosing)
				return false;

			int spanCnt = _View.GetSpanCountOrOne();

			switch (key)
			{
				case Actions.MyKeycode.DpadLeft:
					bool isLeftOutLimit = GetFocusIndex() % spanCnt == 0;

					int focusedIndexLocal = GetFocusIndex();
					if (iskeyDown && focusedIndexLocal >= 0)
					{
						if (IsbRcMoveItemMode())
						{
							if (isLeftOutLimit)
							{
								UiSounds.ImpossibleMove();
							}
							else
							{
								OnItemMove(focusedIndexLocal, focusedIndexLocal - 1);
							}
						}
						else if (isLeftOutLimit)
						{
							// Cyclic wrap to the end of the same row: with span 4 and focus 8 this
							// targets 11. It is refused if a short last row has no item there.
							int maybeLineEnd = focusedIndexLocal + spanCnt - 1;
							if (Options.bCyclicMoving && maybeLineEnd < GetItemCount())
							{
								UiSounds.PlayLeft();
								SelectItem(maybeLineEnd, false, EEnsureVisibleMode.MakeVisible);
							}
							else
							{
								UiSounds.ImpossibleMove();
							}
						}
						else
						{
							if (focusedIndexLocal > 0)
							{
								UiSounds.PlayLeft();
								SelectItem(focusedIndexLocal - 1, false, EEnsureVisibleMode.MakeVisible);
							}
							else
							{
								UiSounds.ImpossibleMove();
							}
						}
					}
					return true;

				case Actions.MyKeycode.DpadRight:
					{
						int focusedIndexLocal2 = GetFocusIndex();

						// True in the last column: with span 4 and focus 7 this holds, and the
						// cyclic wrap targets 7 − 3 = 4.
						bool isRighOutLimit = focusedIndexLocal2 % spanCnt == (spanCnt - 1)
							&& !(focusedIndexLocal2 - (spanCnt - 1) < 0);

						// At the right edge outside move mode, when FocusSearch(false) reports
						// true, the key is left unhandled.
						if (!IsbRcMoveItemMode() && isRighOutLimit)
						{
							if (OwnerAppWindow.DispatchKeyEventBack.FocusSearch(false))
								return false;
						}

						if (iskeyDown && focusedIndexLocal2 >= 0)
						{
							if (IsbRcMoveItemMode())
							{
								// In move mode an item cannot go past its row end or past the last
								// item.
								if (isRighOutLimit || focusedIndexLocal2 + 1 >= GetItemCount())
								{
									UiSounds.ImpossibleMove();
								}
								else
								{
									OnItemMove(focusedIndexLocal2, focusedIndexLocal2 + 1);
								}
							}
							else if (isRighOutLimit)
							{
								if (Options.bCyclicMoving)
								{
									UiSounds.PlayRight();
									SelectItem(focusedIndexLocal2 - (spanCnt - 1), false, EEnsureVisibleMode.MakeVisible);
								}
								else
								{
									UiSounds.ImpossibleMove();
								}
							}
							else
							{
								if (focusedIndexLocal2 + 1 < GetItemCount())
								{
									UiSounds.PlayRight();
									SelectItem(focusedIndexLocal2 + 1, false, EEnsureVisibleMode.MakeVisible);
								}
								else
								{
									UiSounds.ImpossibleMove();
								}
							}
						}
						return true;
					}

				case Actions.MyKeycode.DpadUp:
					if (iskeyDown)
					{
						int focusedIndexLocal3 = GetFocusIndex();
						if (IsbRcMoveItemMode())
						{
							if (focusedIndexLocal3 > 0)
							{
								// The target is one row up, but never below 1: with span 4, focus
								// 6 moves to 2, and focus 2 moves to 1.
								OnItemMove(focusedIndexLocal3, Math.Max(1, focusedIndexLocal3 - spanCnt));
							}
							else
							{
								UiSounds.ImpossibleMove();
							}
						}
						else
						{
							_Owner.GetBaseListKeyImp().DoUp(spanCnt, focusedIndexLocal3, GetItemCount());
						}
					}
					return true;

				case Actions.MyKeycode.DpadDown:
					if (iskeyDown)
					{
						int focusedIndexLocal4 = GetFocusIndex();
						if (IsbRcMoveItemMode())
						{
							if (focusedIndexLocal4 + 1 < GetItemCount())
							{
								// The target is one row down, limited to the last index: with 10
								// items and span 4, focus 7 moves to min(9, 11) = 9.
								OnItemMove(focusedIndexLocal4, Math.Max(1, Math.Min(GetItemCount() - 1, focusedIndexLocal4 + spanCnt)));
							}
							else
							{
								UiSounds.ImpossibleMove();
							}
						}
						else
						{
							_Owner.GetBaseListKeyImp().DoDown(spanCnt, focusedIndexLocal4, GetItemCount());
						}
					}
					return true;
			}

			return false;
		}

		/// <summary>
		/// repeats is 0 for a key's first event, so Back and opening a folder fire only once while
		/// the key is held.
		/// </summary>
		private bool ListArrowsKeyPress(Actions.MyKeycode key, bool iskeyDown, int repeats = 0)
		{
			if (_bClosing)
				return false;

			switch (key)
			{
				case Actions.MyKeycode.DpadLeft:
					// Left acts only when the channel list state allows it. Without
					// bLeftKeyForBack and outside EPG it pages up; otherwise the first event goes
					// back one menu level.
					if (OwnerAppWindow.ChannelListState.bEnableLeftEqBackMode)
					{
						if (iskeyDown)
						{
							UiSounds.PlayLeft();
							if (!Options.bLeftKeyForBack && !OwnerAppWindow.ChannelListState.bEpgMode)
							{
								_Owner.GetBaseListKeyImp().DoUp(_View.GetPageUpDownCount(), GetFocusIndex(), GetItemCount());
							}
							else if (repeats == 0)
							{
								OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.UpToNextMenuLevel, AppWindows.ELeftSideDialogButton.Unknow, false);
							}
						}
						return true;
					}
					break;

				case Actions.MyKeycode.DpadRight:
					// When FocusSearch(false) reports true, the key is left unhandled. Otherwise a
					// folder opens by click on the first event, and any other item pages down.
					if (!OwnerAppWindow.DispatchKeyEventBack.FocusSearch(false))
					{
						if (iskeyDown)
						{
							int focusedIndexLocal = GetFocusIndex();
							if (focusedIndexLocal >= 0)
							{
								if (IsItemFolderOrTree(focusedIndexLocal))
								{
									if (repeats == 0)
									{
										_Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
									}
								}
								else
								{
									UiSounds.PlayRight();
									_Owner.GetBaseListKeyImp().DoDown(_View.GetPageUpDownCount(), focusedIndexLocal, GetItemCount());
								}
							}
						}
						return true;
					}
					break;

				case Actions.MyKeycode.DpadUp:
					if (iskeyDown)
					{
						int focusedIndexLocal = GetFocusIndex();
						if (IsbRcMoveItemMode())
						{
							if (focusedIndexLocal > 0)
							{
								OnItemMove(focusedIndexLocal, focusedIndexLocal - 1);
							}
							else
							{
								UiSounds.ImpossibleMove();
							}
						}
						else
						{
							_Owner.GetBaseListKeyImp().DoUp(1, focusedIndexLocal, GetItemCount());
						}
					}
					return true;

				case Actions.MyKeycode.DpadDown:
					if (iskeyDown)
					{
						int focusedIndexLocal = GetFocusIndex();
						if (IsbRcMoveItemMode())
						{
							if (focusedIndexLocal + 1 < GetItemCount())
							{
								OnItemMove(focusedIndexLocal, focusedIndexLocal + 1);
							}
							else
							{
								UiSounds.ImpossibleMove();
							}
						}
						else
						{
							if (_Owner.GetBaseListKeyImp() != null)
								_Owner.GetBaseListKeyImp().DoDown(1, focusedIndexLocal, GetItemCount());
						}
					}
					return true;
			}

			return false;
		}

		public void SelectItem(int index, bool byClick, EEnsureVisibleMode evm)
		{
			UILog.Log("ChListPanel. SelectItem");
			// The lock on this is shared with IsItemFolderOrTree and
			// UpdateNodesAfterVodFilmsUpdateByIndexes. The scroll is always smooth.
			lock (this)
			{
				SetFocusedItem(index, true, evm);
			}
		}

		/// <summary>
		/// Returns the focused node if it is a Tree, ContinueTree or Channel, else null. No focus
		/// (-1) also gives null.
		/// </summary>
		private Node IsGoodNodeForRightDescriptionOrFolderNull()
		{
			int index = _View.GetFocusedIndex();
			if (index < 0)
			{
				return null;
			}

			Node item = _Nodes[index];
			if (item.Type == Node.EType.Tree || item.Type == Node.EType.ContinueTree)
			{
				return item;
			}

			if (item.Type == Node.EType.Channel)
			{
				return item;
			}

			return null;
		}

		/// <summary>
		/// A channel opens the panel only if the main EPG storage has its ID or it has archive
		/// time; otherwise an error sound plays. A folder posts a click that reads the selected
		/// item when it runs. Exceptions are swallowed, and the result is always true.
		/// </summary>
		private bool ShowChannelRightDescription2()
		{
			try
			{
				Node item = IsGoodNodeForRightDescriptionOrFolderNull();
				if (item != null && _View != null)
				{
					if (item.Type == Node.EType.Channel)
					{
						if ((EPG.EpgInstance.MainStorage.FindGlobal(item.Channel.m_ID) != null)
							|| item.Channel.ArchiveRecordTime > TimeSpan.Zero)
						{
							OwnerAppWindow.ChRightDescriptionPanelManager.OnSetChannel(
								((item != null) && (item.Type == Node.EType.Channel)) ? item.Channel : null,
							true, item);
						}
						else
						{
							UiSounds.PlayError();
						}
					}
					else
					{
						Sync.UIRunAsync(() =>
						{
							ListItemBaseModel selectedItem = ListStateAndBackground.SelectedItem;
							if (_View != null && selectedItem != null)
							{
								_Owner.OnClick(selectedItem, EClickSource.ShortTouch);
							}
						});
					}
				}
			}
			catch
			{ }
			return true;
		}

		public void UpdateOsdCurrentNode(int index)
		{
			// An out-of-range index passes null to the OSD.
			Node _node = (_Nodes == null || index < 0 || index >= _Nodes.Count) ? null : _Nodes[index];
			if (OwnerAppWindow.OSD != null)
				OwnerAppWindow.OSD.OnSelectChannelInChannelList(_node);
		}

		/// <summary>
		/// Order of effects: scroll, focus event, MHP special mark, focus mark, OSD, EPG state,
		/// then the right panel. The counter is bumped before the range check.
		/// </summary>
		internal void SetFocusedItem(int index, bool smooth, EEnsureVisibleMode evm)
		{
			_SetFocusedItemCounter++;
			if (index >= _Nodes.Count || index < 0)
			{
				return;
			}

			if (!_bClosing)
			{
				if (_View != null)
				{
					_View.ScrollToPosition2(index, smooth, evm);

					Node item = _Nodes[index];
					if (ChangedFocusedChannel != null)
					{
						ChangedFocusedChannel(item);
					}

					// A special mark is only set here, never cleared, when the focused channel has
					// the MHP flag.
					if (item.Type == Node.EType.Channel && item.Channel.IsFlag(EChFlags.MHP))
					{
						_View.SetSpecialItemMark(index);
					}
					_View.MarkFocusedIndexValue(index);
					UpdateOsdCurrentNode(index);

					if (OwnerAppWindow.ChannelListState.bEpgMode)
					{
						OwnerAppWindow.ChannelListState.Set2(item, true, true);
					}

					OwnerAppWindow.ChRightDescriptionPanelManager.OnSetChannel(
						((item != null) && (item.Type == Node.EType.Channel)) ? item.Channel : null,
					false, item);
				}
			}
		}

		/// <summary>
		/// Ignores items that are not ChannelItemBaseModel and nodes of type Time.
		/// </summary>
		public override void Click(ListItemBaseModel item, EClickSource eClickSource)
		{
			ChannelItemBaseModel ci = item as ChannelItemBaseModel;
			if (ci != null)
			{
				if (ci.Node.Type != Node.EType.Time)
				{
					_Owner.OnClick(ci, eClickSource);
				}
			}
		}

		/// <summary>
		/// Unlike Click, this forwards every item with no type filter.
		/// </summary>
		public void OnItemClickFromItem(ListItemBaseModel item, EClickSource eClickSource)
		{
			_Owner.OnClick(item, eClickSource);
		}

		public ChannelTree ChannelTree
		{
			get
			{
				return _ChannelTree;
			}
		}

		public List<Node> DirectNodesAccess
		{
			get
			{
				return _Nodes;
			}
		}

		public int RcMoveItemIndex
		{
			get
			{
				return _RcMoveItemIndex;
			}
		}

		public bool IsbRcMoveItemMode()
		{
			return _RcMoveItemIndex >= 0;
		}

		public delegate void NodesChangedHandler(object sender, List<Node> oldList, List<Node> newList);
		/// <summary>
		/// Invoked by SetNodes before clearing. oldList is the live _Nodes, so its contents change
		/// right after the call returns.
		/// </summary>
		public NodesChangedHandler NodesChanged;
		private ChannelTree _ChannelTree = null;

		/// <summary>
		/// Cached from the last SetNodes so that RefreshList can rebuild the view params.
		/// </summary>
		private ChannelListViewSetNodesParams.ELogoPresent _LogoPresentInList = ChannelListViewSetNodesParams.ELogoPresent.LogosNotCheckedBecauseNotUsed;
		private bool _bShowDescriptionPresent = false;

		/// <summary>
		/// marketIndex is the item given the special mark. After a 500 ms delay on the Windows
		/// Forms platform, or 100 ms elsewhere, the UI thread marks, focuses, updates the OSD and
		/// optionally centres the selection, swallowing exceptions. With no view, the nodes are
		/// stored but nothing is shown.
		/// </summary>
		public void SetNodes(List<Node> list
			, ChannelListViewSetNodesParams p
			, int marketIndex, ChannelTree channelTree, bool optionalScrollPosition)
		{
			if (NodesChanged != null)
			{
				NodesChanged(this, _Nodes, list);
			}
			_Nodes.Clear();
			if (list != null)
			{
				_Nodes.AddRange(list);
			}

			_ChannelTree = channelTree;
			// Move mode ends because its index referred to the old list.
			_RcMoveItemIndex = -1;
			_LogoPresentInList = p.LogoPresent;
			_bShowDescriptionPresent = p.IsDescrPresent;
			// If LogoPresent arrives unchecked, the call works it out from the new _Nodes and
			// caches it in both p and _LogoPresentInList.
			p.LogoStyle = CalcChLogosStyleForTree(ref p.LogoPresent, _ChannelTree);
			if (_View != null)
			{
				_View.SetNodes2(p);

				Task.Run(() =>
				{
					if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.CpcPlatform.Windows_FormsBased)
					{
						Thread.Sleep(500);
					}
					else
					{
						Thread.Sleep(100);
					}
					Sync.UIRunAsync(() =>
					{
						try
						{
							_View.SetSpecialItemMark(marketIndex);
							if (p.Focusable)
							{
								_View.MarkFocusedIndexValue(p.Selected);
							}
							UpdateOsdCurrentNode(p.Selected);
							if (optionalScrollPosition)
							{
								_View.ScrollToPosition2(p.Selected, false, EEnsureVisibleMode.Center);
							}
						}
						catch
						{ }
					});
				});
			}
			else
			{
				UILog.Log("ChListPanel.Nodes. no view in model!");
			}
		}

		public void SetSpecialItemMark(int index)
		{
			if (_View != null)
			{
				_View.SetSpecialItemMark(index);
			}
		}

		/// <summary>
		/// Toggles move mode: the first branch leaves it, otherwise the focused item is picked up.
		/// With no focus (-1) the mode stays off.
		/// </summary>
		public void SwitchRcEditModeForFocused()
		{
			if (_RcMoveItemIndex >= 0)
			{
				ResetRcEditMode();
				return;
			}

			int index = _RcMoveItemIndex;

			_RcMoveItemIndex = _View.GetFocusedIndex();
			if (_View.GetFocusedIndex() >= 0)
			{
				_View.MyNotifyItemChanged(_View.GetFocusedIndex());
			}
			if (index >= 0)
			{
				_View.MyNotifyItemChanged(index);
			}
		}

		/// <summary>
		/// Redraws the former moving item so it loses its move highlight.
		/// </summary>
		private void ResetRcEditMode()
		{
			if (_RcMoveItemIndex < 0)
				return;

			int index = _RcMoveItemIndex;
			_RcMoveItemIndex = -1;
			_View.MyNotifyItemChanged(index);
		}

		public int GetFocusIndex()
		{
			if (_View == null)
			{
				return -1;
			}
			return _View.GetFocusedIndex();
		}

		public void NotifyItemChanged(int i)
		{
			_View.MyNotifyItemChanged(i);
		}

		/// <summary>
		/// First tries a light data-set refresh. If the view reports false, it rebuilds
		/// non-focusable params from the cached logo and description state, then marks, centres and
		/// reports the focus. All exceptions are swallowed, including a missing view.
		/// </summary>
		public void RefreshList(int newFocused)
		{
			try{
				if (!_View.MyNotifyDataSetChanged2(newFocused))
				{
					ChannelListViewSetNodesParams p = new ChannelListViewSetNodesParams();
					p.Selected = newFocused;
					p.Focusable = false;
					p.LogoPresent = _LogoPresentInList;
					p.IsDescrPresent = _bShowDescriptionPresent;
					p.LogoStyle = CalcChLogosStyleForTree(ref p.LogoPresent, _ChannelTree);
					p.ProgressNeed = false;
					_View.SetNodes2(p);

					intSetFocusIndex2(newFocused, EEnsureVisibleMode.Center);

					UpdateOsdCurrentNode(newFocused);
				}
			}catch
			{ }
		}

        
		/// <summary>
		/// The archives style forces NoLogos presence. Unchecked presence is worked out from _Nodes
		/// and cached. Anything but Present gives the NoLogos style; otherwise the option's style
		/// is used.
		/// </summary>
		ChList.Tree.ETreeLayoutStyle CalcChLogosStyleForTree(ref ChannelListViewSetNodesParams.ELogoPresent logoPresent, ChList.ChannelTree tree)
		{
			if (Options.ChListStyleForLogos == ChList.Tree.ETreeLayoutStyle.LogosAndTitleOnArchives)
			{
				logoPresent = ChannelListViewSetNodesParams.ELogoPresent.NoLogos;
				return ChList.Tree.ETreeLayoutStyle.LogosAndTitleOnArchives;
			}

			if (logoPresent == ChannelListViewSetNodesParams.ELogoPresent.LogosNotCheckedBecauseNotUsed)
			{
				logoPresent = _LogoPresentInList = ChListLayoutCreatorParams2.IsLogoPresentInList(_Nodes) ? ChannelListViewSetNodesParams.ELogoPresent.Present : ChannelListViewSetNodesParams.ELogoPresent.LogosExistsButNotUsed;
			}

			if (logoPresent != ChannelListViewSetNodesParams.ELogoPresent.Present)
			{
				return ChList.Tree.ETreeLayoutStyle.NoLogos;
			}

			return Options.ChListStyleForLogos;
		}

		/// <summary>
		/// Marks and scrolls only; unlike SetFocusedItem, it raises no events and updates no OSD or
		/// panels.
		/// </summary>
		public void intSetFocusIndex2(int i, EEnsureVisibleMode evm)
		{
			_View.MarkFocusedIndexValue(i);
			_View.ScrollToPosition2(i, false, evm);
		}

		/// <summary>
		/// Expects updates in list order, because each search resumes after the previous match.
		/// With VoD indexes 5 at position 0 and 7 at position 1, updates [7, 5] replace 7, but 5 is
		/// never found.
		/// </summary>
		public void UpdateNodesAfterVodFilmsUpdateByIndexes(List<VodNode> nodes, out bool selectedUpdated)
		{
			selectedUpdated = false;

			lock (this)
			{
				if (_bClosing)
				{
					return;
				}

				int first = 0;

				int currentFocused = _View.GetFocusedIndex();

				foreach (VodNode nn in nodes)
				{
					for (int j = first; j < _Nodes.Count; ++j)
					{
						Node n = _Nodes[j];
						if (n.Type == Node.EType.VoD && n.VodNode.Index == nn.Index)
						{
							// The flag is set when the updated node sits at the focused list
							// position.
							if (j == currentFocused)
							{
								selectedUpdated = true;
							}
							n.VodNode = nn;
							first = j + 1;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// No bounds check: an out-of-range index makes the List indexer throw.
		/// </summary>
		public Node GetNode(int i)
		{
			return _Nodes[i];
		}

		public int GetNodeIndex(Node node)
		{
			return _Nodes.IndexOf(node);
		}

		public int GetItemCount()
		{
			return _Nodes.Count;
		}

		/// <summary>
		/// Returns the position of the first channel node whose ID compares equal, or -1.
		/// </summary>
		public int Find(ChannelID chID)
		{
			if (_Nodes == null)
			{
				return -1;
			}

			for (int i = 0; i < _Nodes.Count; ++i)
			{
				Node n = _Nodes[i];
				if (n.Type == Node.EType.Channel)
				{
					if (n.Channel.m_ID.CompareIDes(chID) == 0)
					{
						return i;
					}
				}
			}

			return -1;
		}

		public int Find(Node node)
		{
			if (_Nodes == null)
			{
				return -1;
			}
			return _Nodes.IndexOf(node);
		}

		/// <summary>
		/// AllUser and Tree nodes are refused with an error sound, and so is any item when there is
		/// no channel tree. The same index is removed from the window's current item list, then
		/// from _Nodes and the view, and the tree is saved.
		/// </summary>
		public void OnItemDismiss(int position)
		{
			if (_Nodes[position].Type == Node.EType.AllUser
				|| _Nodes[position].Type == Node.EType.Tree
				)
			{
				UiSounds.PlayError();
				return;
			}

			if (_ChannelTree != null)
			{
				if (_Nodes[position].Type != Node.EType.Tree)
				{
					Node node_tmp;
					List<Node> currentList = OwnerAppWindow.ChannelListState.GetCurrentItems(out node_tmp);

					if (currentList != null)
					{
						// IndexOf returns the first equal node, which is position unless the list
						// holds duplicates.
						int currentIndex = _Nodes.IndexOf(_Nodes[position]);
						currentList.RemoveAt(currentIndex);
					}

					_Nodes.RemoveAt(position);

					_View.MyNotifyItemRemoved(position);
					_ChannelTree.Save(null);
					return;
				}
			}
			UiSounds.PlayError();
		}

		/// <summary>
		/// Refuses AllUser at either end and refuses everything without a channel tree. Moving 2 to
		/// 5 removes the node at 2 and inserts it at 5, so items 3 to 5 shift up by one. The same
		/// remove-then-insert is done on the window's current list.
		/// </summary>
		public bool OnItemMove(int fromPosition, int toPosition)
		{
			if (_Nodes[fromPosition].Type == Node.EType.AllUser
				|| _Nodes[toPosition].Type == Node.EType.AllUser
				)
			{
				UiSounds.PlayError();
				return false;
			}

			if (_ChannelTree != null)
			{
				Node node_tmp;
				List<Node> currentList = OwnerAppWindow.ChannelListState.GetCurrentItems(out node_tmp);

				if (currentList != null)
				{
					int currentFromIndex = _Nodes.IndexOf(_Nodes[fromPosition]);
					int currentToIndex = _Nodes.IndexOf(_Nodes[toPosition]);

					if (currentFromIndex >= 0 && currentToIndex >= 0)
					{
						Node n = currentList[currentFromIndex];

						currentList.RemoveAt(currentFromIndex);

						currentList.Insert(currentToIndex, n);
					}
				}

				Node node = _Nodes[fromPosition];

				_Nodes.RemoveAt(fromPosition);
				_Nodes.Insert(toPosition, node);

				if (node.Type == Node.EType.Tree || node.Type == Node.EType.AllUser)
				{
					// A manual move of a tree or AllUser node turns off automatic sorting of the
					// tree list.
					ChList.ChListOptions._m.m_bNeedSortOfListOfTrees = false;
				}

				_View.MarkFocusedIndexValue(toPosition);
				UpdateOsdCurrentNode(toPosition);

				// Checked after the reorder. If a Tree now sits at either position, the root
				// nodes' trees are applied in their new order; otherwise the tree gets custom
				// order (Invalid sort type) and is saved.
				if (_Nodes[fromPosition].Type == Node.EType.Tree
					|| _Nodes[toPosition].Type == Node.EType.Tree
					)
				{
					List<ChannelTree> channelTreeList = new List<ChannelTree>();
					for (int i = 0; i < _Nodes.Count; ++i)
					{
						ChannelTreeRootNode e = _Nodes[i] as ChannelTreeRootNode;
						if (e != null)
						{
							channelTreeList.Add(e.Tree);
						}
					}
					ChList.ChannelList._m.ApplyTreesOrder(channelTreeList);
				}
				else
				{
					_ChannelTree.Parameters.m_SortType = ChList.Tree.ESortType.Invalid;
					_ChannelTree.Save(null);
				}

				_View.MyNotifyItemMoved(fromPosition, toPosition);
				_View.ScrollToPosition2(toPosition, false, EEnsureVisibleMode.MakeVisible);

				return true;
			}
			UiSounds.PlayError();
			return false;
		}

		public void UpdateChannelLogo(ChannelID id)
		{
			if (_View != null)
			{
				_View.UpdateChannelLogo(id);
			}
		}

		/// <summary>
		/// An out-of-range index gives false; the lock matches SelectItem.
		/// </summary>
		public bool IsItemFolderOrTree(int index)
		{
			lock (this)
			{
				if (index < 0 || index >= GetItemCount())
				{
					return false;
				}
				Node.EType type = GetNode(index).Type;
				if (type == Node.EType.ContinueTree || type == Node.EType.Tree)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reordering is allowed only outside EPG mode and while search mode is not visible.
		/// </summary>
		public static bool IsPossibleForReorderList(AppWindows.AppWindow w)
		{
			return (!w.ChannelListState.bEpgMode)
				&& (!w.AppWindowSearchManager.IsSearchModeVisible());
		}
	}
}
