/*
 * Holds the flat list of nodes shown in a channel list and turns remote-control keys into focus
 * moves, paging, clicks and in-place reordering. The constructor only asks the view factory for a
 * pre-creation object, so AfterCreate must run before the real view (_View) exists, and many
 * methods quietly do nothing or return defaults while it is null. OnKeyPress picks grid or
 * single-column arrow handling from the view's span count, and hands paging to the owner's list
 * key implementation. Focus changes made here go through SetFocusedItem, which scrolls, raises
 * ChangedFocusedChannel and updates the right description panel. Reorder mode is tracked by
 * _RcMoveItemIndex, and moves or dismissals edit both _Nodes and the owner window's current item
 * list before saving the channel tree.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UIC.AppWindows;
using UIC.OptionsElements;
using UIC.UIElementModels.List;
using UIC.UIElementModels.LongList;
using UIC.UIElementModels.SearchPanel;
using BaseTypes;
using ChList;
using ChList.Tree;
using CPC.PlatformDepended;
using EPG;
using UIC.PlatformDepended.API;
using UIC.Actions;
using UIC.Helpers;
using UIC.UIElementModels.VOD;
using VOD;

namespace UIC.UIElementModels
{
    /// <summary>
    /// Also acts as a click receiver, so item models can pass their clicks to the owner through
    /// OnItemClickFromItem.
    /// </summary>
    public class ChannelListModel : BaseListModel, IListItemBaseModelClickReceiver
    {
        public delegate void ChangedFocusedChannelHandler(Node node);
        /// <summary>
        /// Raised from SetFocusedItem with the node now focused. It fires after the view has
        /// scrolled and before the focus mark and panels are updated.
        /// </summary>
        public event ChangedFocusedChannelHandler ChangedFocusedChannel;

        public delegate bool CustomKeyPressHandler(UICKeyEventArgs args);
        /// <summary>
        /// Gets the first look at every key once a view exists. A true result ends handling, so the
        /// model's own key logic never sees that key.
        /// </summary>
        public event CustomKeyPressHandler CustomKeyPress;

        /// <summary>
        /// Positions in this list are the view's item positions. Focus indexes from the view are
        /// used directly as indexes here, so the two must stay in step whenever either changes.
        /// </summary>
        private readonly List<Node> _Nodes = new List<Node>();
        public IChannelListView _View;
        public IChannelListViewBeforeCreate _ViewBeforeCreate;
        public IChannelListModelOwner _Owner;
        /// <summary>
        /// Set by BeforeDestroy. Once true, arrow keys return unhandled, Enter no longer clicks,
        /// SetFocusedItem leaves the view alone and VOD updates are skipped.
        /// </summary>
        public bool _bClosing;

        /// <summary>
        /// -1 means move mode is off. Otherwise it holds the index that was focused when move mode
        /// was switched on. SetNodes and ResetRcEditMode set it back to -1.
        /// </summary>
        private int _RcMoveItemIndex = -1;
        /// <summary>
        /// Counts every SetFocusedItem call, including out-of-range calls that return before doing
        /// anything.
        /// </summary>
        internal int _SetFocusedItemCounter;
        /// <summary>
        /// Remembers an EnableFocusable(false) request made before the view exists, so AfterCreate
        /// can apply it to the new view.
        /// </summary>
        private bool _bDisableFocusable;

        public enum EColumnMode
        {
            AlwaysOne,
            MoreOneForGrid,
            MoreOne
        }

        public EColumnMode _СolumnMode;

        /// <summary>
        /// When true, the media step keys act as PageDown/PageUp, and the media skip keys jump to
        /// the last or first item.
        /// </summary>
        public bool bUseMediaButtonsForPositionInList;

        /// <summary>
        /// Constructor input. Group, ReadOnly, ColumnMode and NeedPackToGrid are passed only to the
        /// view factory.
        /// </summary>
        public class ChannelListModelParams
        {
            public IGroup Group;
            public IChannelListModelOwner Owner;
            public bool ReadOnly;
            public EColumnMode ColumnMode;
            public bool NeedPackToGrid;
            public AppWindow OwnerAppWindow;
        }

        public ChListLayoutCreatorParams2 ChListLayoutCreatorParams;

        /// <summary>
        /// OwnerAppWindow is assigned first because the layout parameters are built from it. No
        /// view exists yet after this call; AfterCreate fetches it.
        /// </summary>
        public ChannelListModel(ChannelListModelParams p, UIElementModelsViewCreator creator)
        {
            OwnerAppWindow = p.OwnerAppWindow;

            ChListLayoutCreatorParams = new ChListLayoutCreatorParams2(OwnerAppWindow);

            _Owner = p.Owner;
            _СolumnMode = p.ColumnMode;
            _ViewBeforeCreate = UIElementModelsViewCreator.Factory.CreateChannelListView(this, p.Group, p.ReadOnly, p.ColumnMode, p.NeedPackToGrid);
        }
        /// <summary>
        /// Can be called more than once: it acts only while _View is null, so a call that still
        /// gets no view leaves the next call free to try again.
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
                        _View.EnableFocusable(false);
                }
            }
        }

        /// <summary>
        /// _bClosing is set before the panel is hidden and the view torn down, so key and focus
        /// handling that comes in meanwhile is ignored.
        /// </summary>
        internal void BeforeDestroy()
        {
            _bClosing = true;
            OwnerAppWindow.ChRightDescriptionPanelManager.Hide(false);
            if (_View != null)
                _View.OnDestroy();
        }
        public void RefreshGuideTimer()
        {
            if (_View != null)
                _View.RefreshGuideTimer();
        }

        /// <summary>
        /// Does nothing while the owner window reports an open popup dialog, so the list does not
        /// take focus away from that dialog.
        /// </summary>
        public void RequestFocus()
        {
            if (OwnerAppWindow.DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(false))
                return;

            if (_View != null)
                _View.RequestFocus();
        }

        /// <summary>
        /// No null check: this needs a view, so it must not be called before AfterCreate has
        /// produced one.
        /// </summary>
        public int GetPageUpDownCount()
        {
            return _View.GetPageUpDownCount();
        }

        public void EnableEditMode(bool en)
        {
            if (_View != null)
                _View.EnableEditMode(en);
        }

        /// <summary>
        /// The flag is stored even when there is no view yet, so the setting still applies once
        /// AfterCreate creates the view.
        /// </summary>
        public void EnableFocusable(bool v)
        {
            if (_View != null)
                _View.EnableFocusable(v);
            _bDisableFocusable = !v;
        }

        /// <summary>
        /// Processing order is: no view means unhandled, then CustomKeyPress, then media key
        /// remapping, then Enter bookkeeping, then the key switch. A true result means the key was
        /// consumed.
        /// </summary>
        public override bool OnKeyPress(UICKeyEventArgs args)
        {
            if (_View == null)
                return false;

            if(CustomKeyPress != null && CustomKeyPress(args))
                return true;

            MyKeycode key = args.UpdatedKey;

            if (bUseMediaButtonsForPositionInList)
            {
                if (key == MyKeycode.MediaStepForward)
                    key = MyKeycode.PageDown;
                if (key == MyKeycode.MediaStepBackward)
                    key = MyKeycode.PageUp;
            }

            // A short click needs a first, non-long Enter down followed by an Enter up. The down
            // only sets _bWasEnterDowned and is consumed. Any other key event, or an Enter repeat
            // or long press, clears the flag, so an Enter up with no matching first down produces
            // no short click.
            if (key == MyKeycode.Enter && args.RepeatCount0ForFirst == 0 && !args.bIsLongPress)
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
                // Shows the selected item as pressed and consumes the key without clicking it.
                case MyKeycode.PreviewOK:
                    ListStateAndBackground.OnPressed(ListStateAndBackground.SelectedItem, true);
                    return true;
                case MyKeycode.Enter:
                    if(args.bIsDown)
                        ListStateAndBackground.OnPressed(null, true);
                    else
                        ListStateAndBackground.OnPressed(null, true);

                    // A click needs a focused item and a list that is not closing. A long press
                    // sends KeyboardLongOK. A short press acts only on the first-event key up
                    // after a recorded down; in edit mode it toggles move mode for the focused
                    // item instead of clicking it.
                    if (!_bClosing && GetFocusIndex() >= 0)
                    {
                        if (args.bIsLongPress)
                        {
                            _Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.KeyboardLongOK);
                        }
                        else if (args.RepeatCount0ForFirst==0 && _bWasEnterDowned && !args.bIsDown)
                        {
                            UiSounds.PlayClick();

                            if (OwnerAppWindow.UIChListState.bEditMode)
                            {
                                SwitchRcEditModeForFocused();
                            }
                            else
                            {
                                _Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
                            }
                        }

                    }

                    // Cleared after every Enter event that gets this far, so one down/up pair
                    // gives at most one short click.
                    _bWasEnterDowned = false;

                    return true;
                case MyKeycode.DpadUp:
                case MyKeycode.DpadDown:
                case MyKeycode.DpadLeft:
                case MyKeycode.DpadRight:
                    // A multi-column grid gets its own arrow handling, ahead of all the panel
                    // rules below.
                    if (_View.GetSpanCountOrOne() > 1)
                        return GridArrowsKeyPress(key, args.bIsDown);

                    // Right opens the channel description panel only when all of these hold: not
                    // EPG mode, not full-screen, the right side is in Video2 mode, the option is
                    // on, and the focused node is a tree, group or channel. The key is consumed on
                    // both down and up, but it acts only on down.
                    if (!OwnerAppWindow.UIChListState.bEpgMode && !OwnerAppWindow.DisplayState.bAllScreenMode &&
                        OwnerAppWindow.RightSideManager.RightSideMode == RightSide.ERightSideMode.Video2 && Options.bRightChannelDescriptioPanel &&
                         key == MyKeycode.DpadRight && IsGoodNodeForRightDescriptionOrFolderNull() != null)
                    {
                        if (args.bIsDown)
                        {
                            ShowChannelRightDescription2();
                        }
                        return true;
                    }

                    // In EPG mode, the arrow key selected by Options.RightMenuMode (Right when it
                    // is off, Left when it is on) moves focus to the right-side manager instead of
                    // moving in the list.
                    if (OwnerAppWindow.UIChListState.bEpgMode && key == MyKeycode.DpadRight && !Options.RightMenuMode)
                    {
                        if (args.bIsDown)
                        {
                            OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.Focus);
                        }
                        return true;
                    }
                    else  if (OwnerAppWindow.UIChListState.bEpgMode && key == MyKeycode.DpadLeft && Options.RightMenuMode)
                    {
                        if (args.bIsDown)
                        {
                            OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.Focus);
                        }
                        return true;
                    }
                    // Any arrow not taken by the rules above gets single-column handling.
                    return ListArrowsKeyPress(key, args.bIsDown, args.RepeatCount0ForFirst);
                case MyKeycode.PageDown:
                    if (args.bIsDown)
                    {
                        // A page is columns times rows per page. For example, 4 columns and 5 rows
                        // move the focus by 20 items.
                        int c = _View.GetSpanCountOrOne() * _View.GetPageUpDownCount();
                        _Owner.GetBaseListKeyImp().DoDown(c, GetFocusIndex(), GetItemCount());
                    }
                    return true;
                case MyKeycode.PageUp:
                    if (args.bIsDown)
                    {
                        int c = _View.GetSpanCountOrOne() * _View.GetPageUpDownCount();
                        _Owner.GetBaseListKeyImp().DoUp(c, GetFocusIndex(), GetItemCount());
                    }
                    return true;
                case MyKeycode.MediaSkipForward:
                    if (bUseMediaButtonsForPositionInList)
                    {
                        // последний элемент - как Green 'End'
                        if (args.bIsDown)
                            _Owner.GetBaseListKeyImp().DoDown(GetItemCount() - GetFocusIndex(), GetFocusIndex(), GetItemCount());
                        
                        return true;
                    }
                    else
                        break;
                case MyKeycode.MediaSkipBackward:
                    if (bUseMediaButtonsForPositionInList)
                    {
                        // первый элемент - как Red 'Start'
                        if (args.bIsDown)
                        {
                            // Asks for as many steps up as the focus index. For example, focus at
                            // 12 asks for 12 steps, which reaches index 0.
                            _Owner.GetBaseListKeyImp().DoUp(GetFocusIndex(), GetFocusIndex(), GetItemCount());
                        }
                        return true;
                    }
                    else
                        break;
            }
            return false;
        }

        /// <summary>
        /// Items are laid out row by row, so an item's column is index % sp. Handled arrows return
        /// true even on key up. The result is false while closing, or when Right passes focus to a
        /// neighbouring element.
        /// </summary>
        private bool GridArrowsKeyPress(MyKeycode key, bool iskeyDown)
        {
            if (_bClosing)
                return false;

            int sp = _View.GetSpanCountOrOne();

            switch (key)
            {
                case MyKeycode.DpadLeft:
                    {
                        // For example, with sp = 4, indexes 0, 4 and 8 are in the first column.
                        bool isFirst = GetFocusIndex() % sp == 0;
                        int index = GetFocusIndex();
                        if (iskeyDown && index >= 0)
                        {
                            // In move mode, Left swaps the item with the previous index unless the
                            // item is at the start of its row.
                            if (IsbRcMoveItemMode())
                            {
                                if (isFirst)
                                {
                                    UiSounds.ImpossibleMove();
                                }
                                else
                                {
                                    OnItemMove(index, index - 1);
                                }
                            }
                            else
                            {
                                if (isFirst)
                                {
                                    // With cyclic moving on, Left wraps to the last column of the
                                    // same row: with sp = 4, index 8 goes to 11. The wrap is
                                    // refused if the row is partly filled and 11 is not less than
                                    // the item count.
                                    int newPosition = index + (sp - 1);
                                    if (Options.bCyclicMoving && newPosition < GetItemCount())
                                    {
                                        UiSounds.PlayLeft();
                                        SelectItem(newPosition, false, EEnsureVisibleMode.MakeVisible);
                                    }
                                    else
                                    {
                                        UiSounds.ImpossibleMove();
                                    }
                                }
                                else if (index > 0)
                                {
                                    UiSounds.PlayLeft();
                                    SelectItem(index - 1, false, EEnsureVisibleMode.MakeVisible);
                                }
                                else
                                {
                                    UiSounds.ImpossibleMove();
                                }
                            }
                        }
                        return true;
                    }

                case MyKeycode.DpadRight:
                    {
                        int index = GetFocusIndex();
                        // True in the last column. For example, with sp = 4, indexes 3 and 7
                        // qualify. The final item of a partly filled row is not counted as last;
                        // the index + 1 < count check below covers that item.
                        bool isLast = index % sp == sp - 1 && (index - (sp - 1) >= 0);
                        // Outside move mode, Right from the last column first tries to move focus
                        // to a neighbouring element. If that succeeds the key is returned
                        // unhandled, on key up too.
                        if (!IsbRcMoveItemMode() && isLast)
                        {
                            // выход за пределы только, если нет режима перемещения элемента списка
                            if (OwnerAppWindow.DispatchKeyEventBack.FocusSearch(false))
                            {
                                return false;
                            }
                        }

                        if (iskeyDown && index >= 0)
                        {
                            if (IsbRcMoveItemMode())
                            {
                                if (isLast || index + 1 >= GetItemCount())
                                {
                                    UiSounds.ImpossibleMove();
                                }
                                else
                                {
                                    OnItemMove(index, index + 1);
                                }
                            }
                            else
                            {
                                if (isLast)
                                {
                                    if (Options.bCyclicMoving)
                                    {
                                        UiSounds.PlayRight();
                                        // With cyclic moving on, Right wraps to the first column
                                        // of the same row: with sp = 4, index 7 goes to 4.
                                        SelectItem(index - (sp - 1), false, EEnsureVisibleMode.MakeVisible);
                                    }
                                    else
                                    {
                                        UiSounds.ImpossibleMove();
                                    }
                                }
                                else if (index + 1 < GetItemCount())
                                {
                                    UiSounds.PlayRight();
                                    SelectItem(index + 1, false, EEnsureVisibleMode.MakeVisible);
                                }
                                else
                                {
                                    UiSounds.ImpossibleMove();
                                }
                            }
                        }
                        return true;
                    }
                case MyKeycode.DpadUp:
                    if (iskeyDown)
                    {
                        int index = GetFocusIndex();
                        if (IsbRcMoveItemMode())
                        {
                            if (index > 0)
                            {
                                // The move target is one row up but never lower than 1. For
                                // example, with sp = 4, index 6 goes to 2 and index 2 goes to 1.
                                OnItemMove(index, Math.Max(1, index - sp));
                            }
                            else
                            {
                                UiSounds.ImpossibleMove();
                            }
                        }
                        else
                        {
                            // Outside move mode, Up moves the focus by one row, which is sp items.
                            _Owner.GetBaseListKeyImp().DoUp(sp, index, GetItemCount());
                        }
                    }
                    return true;
                case MyKeycode.DpadDown:
                    if (iskeyDown)
                    {
                        int index = GetFocusIndex();
                        if (IsbRcMoveItemMode())
                        {
                            if (index + 1 < GetItemCount())
                            {
                                // The move target is one row down, capped at the last index and
                                // never below 1. For example, with 10 items and sp = 4, index 7
                                // goes to 9.
                                OnItemMove(index, Math.Max(1, Math.Min(GetItemCount() - 1, index + sp)));
                            }
                            else
                            {
                                UiSounds.ImpossibleMove();
                            }
                        }
                        else
                        {
                            _Owner.GetBaseListKeyImp().DoDown(sp, index, GetItemCount());
                        }
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Single-column arrow handling. Up and Down move by one item or move the item itself in
        /// move mode. Left and Right page through the list, go back, or open a folder, depending on
        /// state.
        /// </summary>
        private bool ListArrowsKeyPress(MyKeycode key, bool iskeyDown, int repeats)
        {
            if (_bClosing)
                return false;

            switch (key)
            {
                case MyKeycode.DpadLeft:
                    // Left is handled only when left-as-back mode is on; otherwise it falls
                    // through as unhandled. It pages up unless the back option or EPG mode is
                    // active. In those cases it goes up one menu level, on the first press only,
                    // so holding the key does not go back several levels.
                    if (OwnerAppWindow.UIChListState.bEnableLeftEqBackMode)
                    {
                        if (iskeyDown)
                        {
                            UiSounds.PlayLeft();
                            if (!Options.bLeftKeyForBack && !OwnerAppWindow.UIChListState.bEpgMode)
                            {
                                _Owner.GetBaseListKeyImp().DoUp(_View.GetPageUpDownCount(), GetFocusIndex(), GetItemCount());
                            }
                            else
                            {
                                if(repeats==0)
                                    OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                            }
                        }
                        return true;
                    }
                    break;

                case MyKeycode.DpadRight:
                    {
                        // Right is handled here only when focus did not move to another element;
                        // otherwise it falls through as unhandled. A folder or tree is opened by a
                        // click on the first press, and any other item pages down.
                        if (!OwnerAppWindow.DispatchKeyEventBack.FocusSearch(false))
                        {
                            if (iskeyDown)
                            {
                                int index = GetFocusIndex();
                                if (index >= 0)
                                {
                                    if (IsItemFolderOrTree(index))
                                    {
                                        if (repeats == 0)
                                        {
                                            _Owner.OnClick(ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
                                        }
                                    }
                                    else
                                    {
                                        UiSounds.PlayRight();
                                        _Owner.GetBaseListKeyImp().DoDown(_View.GetPageUpDownCount(), index, GetItemCount());
                                    }
                                }
                            }
                            return true;
                        }
                        break;
                    }

                case MyKeycode.DpadUp:
                    if (iskeyDown)
                    {
                        int index = GetFocusIndex();
                        if (IsbRcMoveItemMode())
                        {
                            if (index > 0)
                            {
                                OnItemMove(index, index - 1);
                            }
                            else
                            {
                                UiSounds.ImpossibleMove();
                            }
                        }
                        else
                        {
                            // Outside move mode the focus moves by a single item.
                            _Owner.GetBaseListKeyImp().DoUp(1, index, GetItemCount());
                        }
                    }
                    return true;
                case MyKeycode.DpadDown:
                    if (iskeyDown)
                    {
                        int index = GetFocusIndex();
                        if (IsbRcMoveItemMode())
                        {
                            if (index + 1 < GetItemCount())
                            {
                                OnItemMove(index, index + 1);
                            }
                            else
                            {
                                UiSounds.ImpossibleMove();
                            }
                        }
                        else if (_Owner.GetBaseListKeyImp() != null)
                        {
                            _Owner.GetBaseListKeyImp().DoDown(1, index, GetItemCount());
                        }
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Always scrolls smoothly. The call runs under a lock on this instance, the same lock that
        /// UpdateNodesAfterVodFilmsUpdateByIndexes and IsItemFolderOrTree take.
        /// </summary>
        public void SelectItem(int index, bool byClick, EEnsureVisibleMode evm)
        {
            CPC.UILog.Log("ChListPanel. SelectItem");
            lock (this)
            {
                SetFocusedItem(index, true, evm);
            }
        }
        /// <summary>
        /// Set by a first Enter down and checked on the Enter up that follows.
        /// </summary>
        private bool _bWasEnterDowned;

        /// <summary>
        /// Returns the focused node when it is a tree, group or channel, and null for other node
        /// types or when nothing is focused. It needs a non-null view.
        /// </summary>
        private Node IsGoodNodeForRightDescriptionOrFolderNull()
        {
            int ii = _View.GetFocusedIndex();
            if (ii < 0)
                return null;

            Node n = _Nodes[ii];

            if (n.Type == Node.EType.Tree ||
                n.Type == Node.EType.Group)
            {
                return n;
            }
            else if (n.Type == Node.EType.Channel)
            {
                return n;
            }

            return null;
        }

        /// <summary>
        /// For a channel, the panel opens only if the EPG has an entry for the channel ID or the
        /// channel has a positive archive record time; otherwise the error sound plays. A tree or
        /// group is opened by a click posted to the UI thread, which reads the selected item when
        /// it runs. Exceptions are swallowed, and the result is always true.
        /// </summary>
        private bool ShowChannelRightDescription2()
        {
            try
            {
                Node n = IsGoodNodeForRightDescriptionOrFolderNull();

                if (n != null && _View!=null)
                {
                    if (n.Type == Node.EType.Channel)
                    {
                        bool bAnyOption = EpgInstance.MainStorage.FindGlobal(n.Channel.m_ID)!=null ||
                                          (n.Channel.ArchiveRecordTime > TimeSpan.Zero);

                        if (bAnyOption)
                            OwnerAppWindow.ChRightDescriptionPanelManager.OnSetChannel(n != null && n.Type == Node.EType.Channel ? n.Channel : null, true, n);
                        else
                            UiSounds.PlayError();
                    }
                    else
                    {
                        Sync.UIRunAsync(() =>
                        {
                            ListItemBaseModel ms = ListStateAndBackground.SelectedItem ;
                            if (_View != null && ms != null)
                            {
                                _Owner.OnClick(ms, EClickSource.ShortTouch);
                            }
                        });

                    }
                }
            }
            catch
            {
            }

            return true;
        }


        /// <summary>
        /// The counter is incremented before the range check, and out-of-range indexes are ignored.
        /// The steps run in this order: scroll, raise the event, add a special mark to not-visited
        /// channels, mark the focus, sync EPG state in EPG mode, then pass the description panel
        /// the channel, or null for other node types.
        /// </summary>
        internal void SetFocusedItem(int index, bool smooth, EEnsureVisibleMode evm)
        {
            _SetFocusedItemCounter++;
            if (index >= _Nodes.Count || index < 0)
            {
                return;
            }

            if (!_bClosing && _View != null)
            {
                _View.ScrollToPosition2(index, smooth, evm);

                Node n = _Nodes[index];
                if (ChangedFocusedChannel != null)
                    ChangedFocusedChannel(n);

                if (n.Type == Node.EType.Channel && n.Channel.IsFlag(EChFlags.NotVisited))
                {
                    _View.SetSpecialItemMark(index);
                }
                _View.MarkFocusedIndexValue(index);
                if (OwnerAppWindow.UIChListState.bEpgMode)
                {
                    OwnerAppWindow.UIChListState.Set2(n, true, true);
                }
                OwnerAppWindow.ChRightDescriptionPanelManager.OnSetChannel(n != null && n.Type == Node.EType.Channel ? n.Channel : null, false, n);
            }
        }

        /// <summary>
        /// Only channel item models are passed to the owner, and end-line nodes among them are
        /// ignored. Clicks on any other item type are dropped.
        /// </summary>
        public override void Click(ListItemBaseModel item, EClickSource eClickSource)
        {
            if (item is ChannelItemBaseModel chi)
            {
                if (chi.Node.Type != Node.EType.EndLine)
                    _Owner.OnClick(chi, eClickSource);
            }
        }

        /// <summary>
        /// Unlike Click, this forwards every item without filtering.
        /// </summary>
        public void OnItemClickFromItem(ListItemBaseModel item, EClickSource eClickSource)
        {
            _Owner.OnClick(item, eClickSource);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller's changes alter the model directly
        /// and must be matched in the view.
        /// </summary>
        public List<Node> DirectNodesAccess => _Nodes;

        public int RcMoveItemIndex => _RcMoveItemIndex;

        public bool IsbRcMoveItemMode()
        {
            return _RcMoveItemIndex >= 0;
        }

        /// <summary>
        /// These three values are cached from the last SetNodes call that had a view. RefreshList
        /// reuses them when it has to rebuild the view.
        /// </summary>
        private bool _bLogoPresentInList;
        private bool _bShowDescriptionPresent;
        private ETreeLayoutStyle _LastLogoStyle;

        /// <summary>
        /// The list entries are copied into _Nodes, and a null list gives an empty one. Move mode
        /// is cancelled. With a view, the layout flags are cached and the view is given the
        /// parameters; without one, the nodes are still stored but only a log line is written.
        /// </summary>
        public void SetNodes(List<Node> list, ChannelListViewSetNodesParams p, int marketIndex, ChannelTree channelTree, bool optionalScrollPosition)
        {
            _Nodes.Clear();
            if (list != null)
            {
                _Nodes.AddRange(list);
            }

            _ChannelTree = channelTree;
            _RcMoveItemIndex = -1;
            if (_View != null)
            {
                _bLogoPresentInList = p.IsLogoPresent;
                _bShowDescriptionPresent = p.IsDescrPresent;
                _LastLogoStyle = p.LogoStyle;

                _View.SetNodes2(p);

                // After a pause of 500 ms on Wp8 or 100 ms elsewhere, the special mark, the focus
                // mark and optional centring are applied on the UI thread. Exceptions raised there
                // are swallowed.
                Task.Run(() =>
                {
                    if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Wp8)
                        System.Threading.Thread.Sleep(500);
                    else
                        System.Threading.Thread.Sleep(100);

                    Sync.UIRunAsync(() =>
                    {
                        try
                        {
                            _View.SetSpecialItemMark(marketIndex);
                            if (p.Focusable)
                                _View.MarkFocusedIndexValue(p.Selected);

                            if (optionalScrollPosition)
                                _View.ScrollToPosition2(p.Selected, false, EEnsureVisibleMode.Center);
                        }
                        catch
                        {
                        }
                    }
                    );

                }
                    
                    );
            }
            else
                CPC.UILog.Log("ChListPanel.Nodes. no view in model!");
        }

        public void SetSpecialItemMark(int index)
        {
            if (_View != null)
            {
                _View.SetSpecialItemMark(index);
            }
        }

        /// <summary>
        /// Works as a toggle. If move mode is on, it is reset. Otherwise the focused index becomes
        /// the moving item and is redrawn. A focus of -1 leaves the mode off.
        /// </summary>
        public void SwitchRcEditModeForFocused()
        {
            if (_RcMoveItemIndex >= 0)
            {
                ResetRcEditMode();
                return;
            }
            int tmp = _RcMoveItemIndex;
            _RcMoveItemIndex = _View.GetFocusedIndex();
            if (_View.GetFocusedIndex() >= 0)
            {
                _View.MyNotifyItemChanged(_View.GetFocusedIndex());
            }

            if (tmp >= 0)
            {
                _View.MyNotifyItemChanged(tmp);
            }
        }

        /// <summary>
        /// Does nothing when move mode is off. Otherwise the whole list is refreshed with the
        /// current focus kept, so the moving item's look is cleared.
        /// </summary>
        public void ResetRcEditMode()
        {
            if (_RcMoveItemIndex < 0)
                return;

            _RcMoveItemIndex = -1;
            RefreshList(_View.GetFocusedIndex());
        }

        /// <summary>
        /// Gives -1 when there is no view, so callers that check for &gt;= 0 treat a missing view
        /// the same as no focus.
        /// </summary>
        public int GetFocusIndex()
        {
            if (_View == null)
                return -1;

            return _View.GetFocusedIndex();
        }

        public void UpdateListEditMode()
        {
            _View.UpdateListEditMode();
        }

        public void NotifyItemChanged(int i)
        {
            _View.MyNotifyItemChanged(i);
        }

        /// <summary>
        /// First tries the view's in-place data change. If that returns false, the view is rebuilt
        /// from the cached layout flags with no focusability and no progress, and then the focus is
        /// marked and centred. Exceptions are swallowed.
        /// </summary>
        public void RefreshList(int newFocused)
        {
            try
            {
                if (!_View.MyNotifyDataSetChanged2(newFocused))
                {
                    ChannelListViewSetNodesParams p = new ChannelListViewSetNodesParams();

                    p.Selected = newFocused;
                    p.Focusable = false;
                    p.IsLogoPresent = _bLogoPresentInList;
                    p.IsDescrPresent = _bShowDescriptionPresent;
                    p.LogoStyle = _LastLogoStyle;
                    p.ProgressNeed = false;

                    _View.SetNodes2(p);

                    _View.MarkFocusedIndexValue(newFocused);
                    _View.ScrollToPosition2(newFocused, false, EEnsureVisibleMode.Center);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks and scrolls only. Unlike SetFocusedItem, it raises no event and does not update
        /// the panels.
        /// </summary>
        public void intSetFocusIndex(int i, EEnsureVisibleMode evm)
        {
            _View.MarkFocusedIndexValue(i);
            _View.ScrollToPosition2(i, false, evm);
        }


        /// <summary>
        /// The update nodes are expected in the same order as the VOD nodes in _Nodes. Each search
        /// resumes after the last match, so each list entry is replaced at most once. For example,
        /// list VOD indexes [3,5,8] with input [5,8] match at positions 1 and 2. With input [8,5],
        /// 8 matches at position 2 and 5 is then not found.
        /// </summary>
        public void UpdateNodesAfterVodFilmsUpdateByIndexes(List<VodNode> nodes, out bool selectedUpdated)
        {
            selectedUpdated = false;

            lock (this)
            {
                if (_bClosing)
                    return;

                int lastIndex = 0;
                int focusedIndex = _View.GetFocusedIndex();

                foreach (var n in nodes)
                {
                    for (int j = lastIndex; j < _Nodes.Count; j++)
                    {
                        Node n1 = _Nodes[j];
                        if (n1.Type == Node.EType.VodNode)
                        {
                            if (n1.VodNode.Index == n.Index)
                            {
                                // The caller is told when the item at the focused list position
                                // changed.
                                if (j == focusedIndex)
                                    selectedUpdated = true;
                                n1.VodNode = n;
                                lastIndex = j + 1;
                                break;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// No bounds check, so an invalid index makes the List indexer throw
        /// ArgumentOutOfRangeException.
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
        /// Returns the position of the first channel node whose ID compares equal, or -1 if there
        /// is none. Non-channel nodes are skipped.
        /// </summary>
        public int Find(ChannelID chID)
        {
            if (_Nodes == null)
                return -1;

            for (int i = 0; i < _Nodes.Count; i++)
            {
                Node n = _Nodes[i];
                if (n.Type == Node.EType.Channel)
                {
                    if (n.Channel.m_ID.CompareIDes(chID) == 0)
                        return i;
                }
            }
            return -1;
        }

        public int Find(Node node)
        {
            if(_Nodes == null)
                return -1;
            return _Nodes.IndexOf(node);
        }
        private ChannelTree _ChannelTree;

        /// <summary>
        /// Transponder-name and group rows refuse with the error sound. When a tree is present, the
        /// same position is removed from the owner window's current item list, from _Nodes and from
        /// the view, and then the tree is saved. Without a tree, the error sound plays.
        /// </summary>
        public void OnItemDismiss(int position)
        {
            if(_Nodes[position].Type == Node.EType.NameOfTransoder || _Nodes[position].Type == Node.EType.Group)
            {
                UiSounds.PlayError();
                return;
            }

            if (_ChannelTree != null && _Nodes[position].Type != Node.EType.Group)
            {
                Node groupOrTree;
                List<Node> dir = OwnerAppWindow.UIChListState.GetCurrentItems(out groupOrTree);
                if (dir != null)
                {
                    // IndexOf finds the node's first occurrence, which is this position unless the
                    // same node appears earlier. The result indexes dir, so dir's order must match
                    // _Nodes.
                    int idxInFull = _Nodes.IndexOf(_Nodes[position]);
                    dir.RemoveAt(idxInFull);
                }
                _Nodes.RemoveAt(position);
                _View.MyNotifyItemRemoved(position);
                _ChannelTree.Save(null);
            }
            else
                UiSounds.PlayError();
        }

        /// <summary>
        /// Refused with an error if either end is a transponder-name row, or if there is no tree.
        /// The item is removed and then inserted at toPosition. For example, moving 2 to 5 turns
        /// [a,b,c,d,e,f] into [a,b,d,e,f,c].
        /// </summary>
        public bool OnItemMove(int fromPosition, int toPosition)
        {
            if (_Nodes[fromPosition].Type == Node.EType.NameOfTransoder || _Nodes[toPosition].Type == Node.EType.NameOfTransoder)
            {
                UiSounds.PlayError();
                return false;
            }

            if (_ChannelTree != null)
            {
                Node groupOrTree;
                List<Node> dir = OwnerAppWindow.UIChListState.GetCurrentItems(out groupOrTree);
                if (dir != null)
                {
                    int idxFromFull = _Nodes.IndexOf(_Nodes[fromPosition]);
                    int idxToFull = _Nodes.IndexOf(_Nodes[toPosition]);
                    if (idxFromFull >= 0 && idxToFull >= 0)
                    {
                        var n = dir[idxFromFull];
                        dir.RemoveAt(idxFromFull);
                        dir.Insert(idxToFull, n);
                    }
                }

                var nn = _Nodes[fromPosition];
                _Nodes.RemoveAt(fromPosition);
                _Nodes.Insert(toPosition, nn);
                // Moving a group or transponder-name row turns off the option that sorts the list
                // of trees.
                if (nn.Type == Node.EType.Group || nn.Type == Node.EType.NameOfTransoder)
                    ChListOptions._m.m_bNeedSortOfListOfTrees = false;
                _View.MarkFocusedIndexValue(toPosition);
                // This check runs after the move, so _Nodes[fromPosition] is now the item that
                // shifted into the freed slot. When a group is involved, the tree roots are
                // collected in their new display order and applied as the tree order; otherwise
                // the channel tree's sort type is set to -1 and the tree is saved.
                if (_Nodes[fromPosition].Type == Node.EType.Group || _Nodes[toPosition].Type == Node.EType.Group)
                {
                    List<ChannelTree> trees2 = new List<ChannelTree>();
                    for (int ii = 0; ii < _Nodes.Count; ii++)
                    {
                        ChannelTreeRootNode tr = _Nodes[ii] as ChannelTreeRootNode;
                        if (tr != null)
                            trees2.Add(tr.Tree);
                    }

                    ChannelList._m.ApplyTreesOrder(trees2);
                }
                else
                {
                    _ChannelTree.Parameters.m_SortType = (ESortType)(-1);
                    _ChannelTree.Save(null);
                }
                // The view is told about the move only after the data has changed, and it then
                // scrolls to keep the moved item visible.
                _View.MyNotifyItemMoved(fromPosition, toPosition);

                _View.ScrollToPosition2(toPosition, false, EEnsureVisibleMode.MakeVisible);
                return true;
            }
            else
            {
                UiSounds.PlayError();
                return false;
            }
        }

        public void UpdateChannelLogo(ChannelID id)
        {
            if (_View == null)
                return;

            _View.UpdateChannelLogo(id);
        }

        /// <summary>
        /// Checks bounds under the instance lock. It returns true only for Group and Tree nodes,
        /// and false for an out-of-range index.
        /// </summary>
        public bool IsItemFolderOrTree(int index)
        {
            lock (this)
            {
                if (index < 0 || index >= GetItemCount())
                    return false;

                Node.EType t = GetNode(index).Type;
                if (t == Node.EType.Group || t == Node.EType.Tree)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reordering is allowed only outside EPG mode and while the channel search is not visible.
        /// </summary>
        public static bool IsPossibleForReorderList(AppWindow w)
        {
            return !w.UIChListState.bEpgMode && !w.ChannelSearchManager.IsSearchModeVisible();
        }
    }
}
