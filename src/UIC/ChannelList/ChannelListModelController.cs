/*
 * Connects the channel list model to its app window. It creates the model, its data helper and
 * keyboard navigation, reacts to selection, logo and playback-graph events, and handles clicks and
 * simple commands. CreateView must come first because it builds the model. AfterCreate, on its
 * first call, creates ChannelListModelData, fills the list, and starts key handling and a guide
 * refresh timer. BeforeDestroy stops the timer, unsubscribes and tears down both helpers.
 * Selection changes and commands that arrive before the data helper works are remembered and
 * replayed by AfterCreate. The event handlers and the teardown all lock on the controller
 * instance, so they never interleave.
 */
using System;
using CPC.Managers;
using CPC.Engines;
using static CPC.PlatformDepended;
using CPC.Customization;
using NoPCL;
using BaseTypes;
using BaseEngine;
using CPC;
using ExchangeHub;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.UIElementModels.List;
using UIC.PlatformDepended;
using UIC.UIElementModels;
using UIC.RightSide;
using UIC.LeftSide;
using UIC.MultiChannel;
using ChList;
using UIC.DialogPanels;
using UIC.Actions.Items;
using UIC.MenuModels;
using IChNodesSource = UIC.LeftSide.ChListModel.IChNodesSource;

namespace UIC.ChannelList
{
    //Описывает что показывать на cписке каналов, обрабатывает клик по нему.
    public class ChannelListModelController : BaseListKeyImp.IBaseListKeyImpOwner, IChannelListModelOwner
    {
        /// <summary>
        /// Static, so setting it suppresses the long-press context menu in every channel list.
        /// </summary>
        static public bool bDisableContextMenuOfChannelList;

        protected ChannelListModel _ChannelListModel;

        public ChannelListModel ChannelListModel { get { return _ChannelListModel; } }

        /// <summary>
        /// Reads from the view-before-create, so it is valid only after CreateView. The platform
        /// context-menu call receives it.
        /// </summary>
        internal object RootMauiView { get { return _ChannelListModel._ViewBeforeCreate.GetRootMauiView(); } }

        /// <summary>
        /// Only the last command received before the list works is kept. AfterCreate sends it once
        /// from the UI queue. The default None matches no case and does nothing.
        /// </summary>
        EUICSimpleCommands _DelayedCommand = EUICSimpleCommands.None;
        /// <summary>
        /// Set when the selection changes before the data helper works. AfterCreate clears it and
        /// replays OnSelectedChannelChanged(false).
        /// </summary>
        bool _bDelayedRefreshAfterWorking = false;
        /// <summary>
        /// Lets BeforeDestroy unsubscribe only the handlers that the constructor actually added.
        /// </summary>
        bool _bSetEvents = false;

        BaseListKeyImp _BaseListKeyImp;
        ChannelListModelData _ChannelListModelData;
        Timer _Timer;
        AppWindow OwnerAppWindow;
        IChNodesSource _Source = null;
        public SimpleEventHandler OnChangeFolder = null;

        public ChannelListModelController(AppWindow appWindow, IChNodesSource source = null)
        {
            _Source = source;
            OwnerAppWindow = appWindow;
            // The three handlers are attached only when CpcOwner.UiChannelList._AL2 is non-null.
            // Without them the list ignores selection, logo and graph updates.
            if (CpcOwner.UiChannelList._AL2 != null)
            {
                LogosDownloader.OnUpdateChLogoEvent += LogosDownloader_OnUpdateChLogoEvent;
                OwnerAppWindow.ChannelListState.SelectedChanged += OnSelectedChannelChanged;
                ProgTVMultiChannelManager._m.OnUpdateCurrentGraph1 += OnUpdateCurrentGraph;
                _bSetEvents = true;
            }
        }


        public IChannelListViewBeforeCreate CreateView(UIC.UIElementModels.UIElementModelsViewCreator creator)
        {
            // EPG mode forces a single column. Otherwise bForceOneColumnList selects
            // MoreOneForGrid, and the default is MoreOne.
            var columnMode = OwnerAppWindow.ChannelListState.bEpgMode ? ChannelListModel.EColumnMode.AlwaysOne : Options.bForceOneColumnList ? ChannelListModel.EColumnMode.MoreOneForGrid : ChannelListModel.EColumnMode.MoreOne;
            ChannelListModel.ChannelListModelParams _params = new ChannelListModel.ChannelListModelParams();
            _params.OwnerAppWindow = OwnerAppWindow;
            _params.Group = creator.RootGroup;
            _params.Owner = this;
            _params.ColumnMode = columnMode;
            _params.ChannelListModelController = this;

            _ChannelListModel = new ChannelListModel(_params, creator);
            return _ChannelListModel._ViewBeforeCreate;
        }

        public void AfterCreate(bool IsNeedFocusAfterCreate, bool isBackPresent)
        {
            // _Timer doubles as the first-call guard. Later calls skip the setup and only replay a
            // pending selection change.
            if (_Timer == null)
            {
                _ChannelListModel.AfterCreate();

                _ChannelListModelData = new ChannelListModelData(_ChannelListModel, OwnerAppWindow, _Source);
                // The list is filled before key handling and focus are set up, so both see real
                // nodes.
                _ChannelListModelData.RefreshList(false);

                _BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, isBackPresent, !OwnerAppWindow.ChannelListState.bEpgMode);

                _Timer = NoPCL.API.Owner.Timer_Create(2000, RefreshGuideTimer, 0);

                if (IsNeedFocusAfterCreate)
                {
                    // A selection change that arrived before the list worked is replayed before
                    // focus is requested. This queues a folder rebuild on the UI thread.
                    if (_bDelayedRefreshAfterWorking)
                    {
                        _bDelayedRefreshAfterWorking = false;
                        OnSelectedChannelChanged(false);
                    }

                    _ChannelListModel.RequestFocus();

                    // Focus is requested again and the delayed command is sent from the UI queue.
                    // Both are skipped if the list was destroyed in the meantime.
                    Sync.UIRunAsync(() =>
                    {
                        if (_ChannelListModelData.bIsWorking)
                        {
                            if(IsNeedFocusAfterCreate) _ChannelListModel.RequestFocus();
                            SendSimpleCommand(_DelayedCommand);
                        }
                    });
                }
            }
            // Also covers calls without focus, and every call after the first.
            if (_bDelayedRefreshAfterWorking)
            {
                _bDelayedRefreshAfterWorking = false;
                OnSelectedChannelChanged(false);
            }
        }

        public void BeforeDestroy()
        {
            UILog.Log("ChannelListModelController. OnDestroy");
            // The handlers take the same lock, so none of them runs halfway through teardown. The
            // data helper is destroyed last, which turns off its bIsWorking for any later
            // callback.
            lock (this)
            {
                if (_Timer != null)
                {
                    NoPCL.API.Owner.Timer_Destroy(_Timer);
                    _Timer = null;
                }

                // The description panel and edit mode belong to the window, so they are reset here
                // together with the list.
                OwnerAppWindow.ChRightDescriptionPanelManager.Hide(false);

                if (_bSetEvents)
                {
                    ProgTVMultiChannelManager._m.OnUpdateCurrentGraph1 -= OnUpdateCurrentGraph;
                    OwnerAppWindow.ChannelListState.SelectedChanged -= OnSelectedChannelChanged;
                    LogosDownloader.OnUpdateChLogoEvent -= LogosDownloader_OnUpdateChLogoEvent;
                    _bSetEvents = false;
                }
                OwnerAppWindow.EditModeManager.Enable(false);

                if (_ChannelListModel != null) _ChannelListModel.BeforeDestroy();
                if (_ChannelListModelData != null) _ChannelListModelData.BeforeDestroy();
            }
        }

        /// <summary>
        /// Обновляет графики EPG.
        /// </summary>
        void RefreshGuideTimer()
        {
            lock (this)
            {
                // The timer is created in AfterCreate after _ChannelListModelData, so the helper
                // exists here.
                if (_ChannelListModelData.bIsWorking)
                {
                    _ChannelListModel.RefreshGuideTimer();
                }
            }
        }

        /// <summary>
        /// При изменении активного графика перерисовывает флаги текущих каналов.
        /// </summary>
        void OnUpdateCurrentGraph(GraphDescription graphDescr)
        {
            lock (this)
            {
                if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking) return;
                // Marks the channel now playing in the current graph. An empty ID clears the mark
                // with -1. A channel that is not in this list leaves the old mark unchanged.
                ChannelID newChannelID = CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current());
                if (newChannelID.IsEmpty())
                {
                    _ChannelListModel.SetSpecialItemMark(-1);
                }
                else
                {
                    int newIndex = _ChannelListModel.Find(newChannelID);
                    if (newIndex >= 0)
                    {
                        _ChannelListModel.SetSpecialItemMark(newIndex);
                    }
                }
            }

        }

        /// <summary>
        /// Для обновления одного логотипа канала.
        /// </summary>
        private void LogosDownloader_OnUpdateChLogoEvent(ChannelID id, object tag, string fnameOrNull)
        {
            UILog.Log("ChListPanel. LogosDownloader_OnUpdateChLogoEvent");
            lock (this)
            {
                // Logo updates are dropped until the list works, and after it is destroyed.
                // Exceptions thrown by the model's logo update are discarded.
                if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
                {
                    UILog.Log("OnUpdateChLogoEvent - No _Adapter!");
                    return;
                }

                try
                {
                    _ChannelListModel.UpdateChannelLogo(id);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// sameFolder false means the folder changed: listeners are notified and the nodes are
        /// rebuilt. sameFolder true only moves the current-channel mark to the new current node.
        /// </summary>
        private void OnSelectedChannelChanged(bool sameFolder)
        {
            UILog.Log("ChListPanel. OnSelectedChannelChanged");
            lock (this)
            {
                if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
                {
                    // AfterCreate replays this call once the data helper exists.
                    _bDelayedRefreshAfterWorking = true;
                    return;
                }

                if (!sameFolder) // update nodes of list when we switch folder
                {
                    if (OnChangeFolder != null) OnChangeFolder();
                    // The rebuild is queued onto the UI thread, and AfterRefreshChannelList runs after
                    // the new nodes are set.
                    Sync.UIRunAsync(() =>
                    {
                        // Runs on the UI thread, so the LeftSideManager hook sees the new nodes.
                        _ChannelListModelData.RefreshList(false);
                        OwnerAppWindow.LeftSideManager.AfterRefreshChannelList();
                    });
                }
                else
                {
                    if (_ChannelListModel != null)
                    {
                        int count = -1;
                        // In EPG mode Find is called even for an empty channel ID. Outside EPG
                        // mode empty IDs are skipped. count stays -1 when nothing is found, and
                        // then the mark is left as it is.
                        if (OwnerAppWindow.ChannelListState.bEpgMode)
                        {
                            var node = OwnerAppWindow.ChannelListState.CurrentNode;
                            if (node != null && node.Type == Node.EType.Channel)
                            {
                                count = _ChannelListModel.Find(node.Channel.m_ID);
                            }
                        }
                        else
                        {
                            var node = OwnerAppWindow.ChannelListState.CurrentNode;
                            if (node != null && node.Type == Node.EType.Channel)
                            {
                                var chid = node.Channel.m_ID;
                                if (!chid.IsEmpty())
                                {
                                    count = _ChannelListModel.Find(chid);
                                }
                            }
                        }
                        if (count >= 0)
                        {
                            _ChannelListModel.SetSpecialItemMark(count);
                        }
                    }
                }
            }
        }

        #region IBaseListKeyImpOwner interface impl
        /// <summary>
        /// Callbacks used by BaseListKeyImp for key navigation. With no model they return neutral
        /// values: item count 0, current index -1, page size 1. Every item and the back button
        /// count as enabled.
        /// </summary>
        public void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm)
        {
            if (_ChannelListModel != null) _ChannelListModel.SelectItem(index, false, evm);
        }
        public bool IBaseListKeyImpOwner_IsEnabled(int index)
        {
            return true;
        }
        public bool IBaseListKeyImpOwner_IsBackButtonEnabled()
        {
            return true;
        }
        public void IBaseListKeyImpOwner_ToBackButton()
        {
            if (OwnerAppWindow.BackButton != null) OwnerAppWindow.BackButton.FocusToBackButton();
        }
        public int IBaseListKeyImpOwner_GetItemCount()
        {
            return _ChannelListModel != null ? _ChannelListModel.GetItemCount() : 0;
        }
        public int IBaseListKeyImpOwner_GetCurrentItemIndex()
        {
            return _ChannelListModel == null ? -1 : _ChannelListModel.GetFocusIndex();
        }
        public int IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            return _ChannelListModel == null ? 1 : _ChannelListModel.GetPageUpDownCount();
        }

        public BaseListKeyImp GetBaseListKeyImp()
        {
            return _BaseListKeyImp;
        }

        /// <summary>
        /// Explicit interface members forward to the public methods, so the behaviour is the same
        /// through either path.
        /// </summary>
        void BaseListKeyImp.IBaseListKeyImpOwner.IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm)
        {
            IBaseListKeyImpOwner_SelectItem(index, evm);
        }
        bool BaseListKeyImp.IBaseListKeyImpOwner.IBaseListKeyImpOwner_IsEnabled(int index)
        {
            return IBaseListKeyImpOwner_IsEnabled(index);
        }
        bool BaseListKeyImp.IBaseListKeyImpOwner.IBaseListKeyImpOwner_IsBackButtonEnabled()
        {
            return IBaseListKeyImpOwner_IsBackButtonEnabled();
        }
        void BaseListKeyImp.IBaseListKeyImpOwner.IBaseListKeyImpOwner_ToBackButton()
        {
            IBaseListKeyImpOwner_ToBackButton();
        }
        int BaseListKeyImp.IBaseListKeyImpOwner.IBaseListKeyImpOwner_GetItemCount()
        {
            return IBaseListKeyImpOwner_GetItemCount();
        }
        int BaseListKeyImp.IBaseListKeyImpOwner.IBaseListKeyImpOwner_GetCurrentItemIndex()
        {
            return IBaseListKeyImpOwner_GetCurrentItemIndex();
        }
        int BaseListKeyImp.IBaseListKeyImpOwner.IBaseListKeyImpOwner_GetPageUpDownCount()
        {
            return IBaseListKeyImpOwner_GetPageUpDownCount();
        }
        #endregion IBaseListKeyImpOwner interface impl

        #region Click on list
        /// <summary>
        /// When CustomClick is set it replaces all default handling. Only a short touch or a short
        /// OK reaches it, and other click sources are ignored. The handler sets needSelectItem to
        /// have the row selected afterwards.
        /// </summary>
        public delegate void CustomClickHandler(Node node, bool byTouch,ref bool needSelectItem);
        public CustomClickHandler CustomClick = null;

        public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
        {
            if (item == null) return;

            Node node = (item as ChannelItemBaseModel).Node;

            // Clicks on a node that is no longer in the model are ignored.
            int index = _ChannelListModel.GetNodeIndex(node);
            if (index < 0) return;

            if (CustomClick != null)
            {
                if (eClickSource == EClickSource.ShortTouch || eClickSource == EClickSource.KeyboardShortOK)
                {
                    bool needSelectItem = false;
                    CustomClick(node, eClickSource == EClickSource.ShortTouch, ref needSelectItem);
                    if(needSelectItem) IBaseListKeyImpOwner_SelectItem(index, EEnsureVisibleMode.MakeVisible);
                }
                return;
            }

            // Precedence: long press opens the context menu, then the node's own click handler,
            // then edit-mode toggling, and only then the handling for the node type.
            if (eClickSource == EClickSource.LongTouch2 || eClickSource == EClickSource.KeyboardLongOK)
            {
                OnLongClick(node, eClickSource, index);
                return;
            }

            if (node.OnCustomClick()) return;

            if (OwnerAppWindow.EditModeManager.Enabled)
            {
                OwnerAppWindow.EditModeManager.ToggleItem(item as ChannelItemBaseModel);
                return;
            }

            switch (node.Type)
            {
                case Node.EType.Folder:
                case Node.EType.TreeRoot:
                    {
                        // An empty folder or tree root does nothing.
                        if (node.Nodes.Count <= 0)
                        {
                            break;
                        }
                        // Entering a folder makes the node picked by FindCurrentNode from the
                        // folder's children current. In EPG mode, when that node is a channel, the
                        // guide is shown if no EPG panel is up yet.
                        node = AppWindowChannelListStates.UiChListDetectorCurrentNodeInFolder.FindCurrentNode(node.Nodes, OwnerAppWindow.ChannelListState.bEpgMode);

                        OwnerAppWindow.ChannelListState.Set2(node, true, false);

                        if (OwnerAppWindow.ChannelListState.bEpgMode && node.Type == Node.EType.Channel)
                        {
                            ERightSideMode eSearchMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
                            if(!RightSideMode.IsEpgPanel(eSearchMode))
                            SwitchToGuide.ShowGuide(false);
                        }
                    }
                    break;

                case Node.EType.Channel:
                    {
                        // In EPG mode without an EPG panel on the right, the click only opens the
                        // guide.
                        if (OwnerAppWindow.ChannelListState.bEpgMode)
                        {
                            ERightSideMode eRightMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
                            if (!RightSideMode.IsEpgPanel(eRightMode))
                            {
                                SwitchToGuide.ShowGuide(false);
                                break;
                            }
                        }
                        if (_ChannelListModelData.bIsWorking)
                        {
                            var node2 = node.SourceNode;
                            // When SourceNode is set, the state and the channel switch use it
                            // instead of the list node.
                            if (node2 != null) node = node2;

                            bool bSameNode = OwnerAppWindow.ChannelListState.CurrentNode == node;
                            bool bChangeSwitch = OwnerAppWindow.ChannelListState.bEpgMode;
                            if (OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible())
                            {
                            }
                            // With the SecondOK option, clicking the current node again while the
                            // right side shows Video2 closes the left side instead of switching.
                            if (Options.CloseListAfterSetChannel == Options.ECloseListAfterSetChannelMode.SecondOK &
                                bSameNode &&
                                OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2
                                )
                            {
                                OwnerAppWindow.IUIMainApi_SwitchMode( LeftSide.ELeftSideMode.None, ERightSideMode.NoChange, null);
                            }
                            else
                            {
                                // Outside EPG mode, or on the current node in EPG mode, the node
                                // becomes current and the channel is set from the UI queue.
                                // Re-clicking the same node also leaves EPG mode first.
                                if (!bChangeSwitch || bSameNode)
                                {
                                    if (bSameNode) OwnerAppWindow.ChannelListState.SetEpgMode(false);
                                    OwnerAppWindow.ChannelListState.Set2(node, true, true);
                                    _ChannelListModel.intSetFocusIndex2(index, EEnsureVisibleMode.MakeVisible);

                                    Sync.UIRunAsync(() =>
                                    {
                                        Main.SetCurrentChannel(new SetChannelParams(node, false));
                                    });
                                }
                                else
                                {
                                    // In EPG mode a different channel moves focus, the OSD and the
                                    // current node, but playback is not switched.
                                    _ChannelListModel.intSetFocusIndex2(index, EEnsureVisibleMode.MakeVisible);
                                    _ChannelListModel.UpdateOsdCurrentNode(index);
                                    OwnerAppWindow.ChannelListState.Set2(node, true, true);
                                }
                            }
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Index of the row that was long-pressed last, which becomes the selected row for the
        /// context menu.
        /// </summary>
        int _PopupContextMenu_Index = -1;
        void OnLongClick(Node node, EClickSource eClickSource, int position)
        {
            if (eClickSource == EClickSource.KeyboardLongOK)
            {
                UIC.Managers.LongPressManager2.OnLongPressProcess();
            }
            {
                // Focus moves to the pressed row before the menu opens.
                _ChannelListModel.intSetFocusIndex2(position, EEnsureVisibleMode.MakeVisible); // Вход во внутрь контекстного меню списка каналов при долгом нажатии.
            }
            _PopupContextMenu_Index = position;
            _ChannelListModel.SelectItem(_PopupContextMenu_Index, true, EEnsureVisibleMode.MakeVisible);
            OwnerAppWindow.ChannelListState.Set2(node, true, false);
            // The menu opens unless it is disabled by the static flag, and only when the platform
            // offers no native context menu or runs WinCE.
            if (!bDisableContextMenuOfChannelList && (!GlobalUI.bPossibleContextMenu || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinCE))
            {
                ShowContextMenu(node, eClickSource == EClickSource.KeyboardLongOK);
            }
        }

        public void ShowContextMenu(Node node, bool byKey)
        {
            // The menu kind depends on the node. None means the node has no menu and nothing
            // happens.
            LeftSide.EMenuMode eMenu = MenuModels.PageMenus.GenChannelContextMenu.SelectMenuForNode(node);
            if (eMenu != LeftSide.EMenuMode.None)
            {
                // A keyboard long press, or a top menu that cannot show context menus, opens the
                // menu as a left-side panel. Otherwise the same menu model is built into a
                // platform popup.
                if (byKey || !UIC.TopMenu.UicTopMainMenu.IsGoodForContextMenuOverSelfMaui)
                {
                    OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, ERightSideMode.NoChange, new  DlgPanelInitParams(eMenu, node));
                }
                else
                {
                    UicMenuItemList items = new UicMenuItemList(OwnerAppWindow);
                    int ind = -1;
                    MenuModelsFactory.CreateMenus2(eMenu, new DlgPanelInitParams(eMenu, node), items, ref ind, true);
                    PlatformDepended.API.Menus.ShowContextMenu(items, OwnerAppWindow, GraphID.Current(), RootMauiView, _ChannelListModel);
                }
            }
        }
        #endregion

        /// <summary>
        /// Until the data helper works, the command is stored for AfterCreate and true is reported.
        /// A later command overwrites an earlier one. Commands without a case return false.
        /// </summary>
        public bool SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands cmd)
        {
            lock (this)
            {
                if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
                {
                    _DelayedCommand = cmd;
                    return true;
                }
                switch (cmd)
                {
                    case EUICSimpleCommands.FocusToLastItem:
                        {
                            _ChannelListModel.RequestFocus();
                            // With an empty list this passes -1 as the item to focus.
                            _ChannelListModel.SetFocusedItem(_ChannelListModel.GetItemCount() - 1, false, EEnsureVisibleMode.MakeVisible);
                            return true;
                        }
                    case EUICSimpleCommands.FocusToFirstItem:
                        {
                            _ChannelListModel.RequestFocus();
                            _ChannelListModel.SetFocusedItem(0, false, EEnsureVisibleMode.MakeVisible);
                            return true;
                        }
                    case EUICSimpleCommands.BackFocusToMenuPanel:
                        {
                            _ChannelListModel.RequestFocus();

                            // Outside EPG mode the focus on the current row is set again, with the
                            // second argument true. With no focused row only the list takes focus.
                            if (_ChannelListModel.GetFocusIndex() >= 0 &&
                                !OwnerAppWindow.ChannelListState.bEpgMode)
                            {
                                _ChannelListModel.SetFocusedItem(_ChannelListModel.GetFocusIndex(), true, EEnsureVisibleMode.MakeVisible);
                            }
                            return true;
                        }

                    case EUICSimpleCommands.OpenStrictByMaskOrFirstItem:
                        {
                            // Outside search mode the list takes focus. The focused row is then
                            // the node matching SearchStrictNode, or row 0 when there is none or
                            // it is not found. After that a short touch on the selected item is
                            // simulated through OnClick.
                            if (_ChannelListModelData.bNotSearchMode) _ChannelListModel.RequestFocus();

                            int itemCount = _ChannelListModel.GetItemCount();
                            int index = 0;
                            if (OwnerAppWindow.ChannelListState.SearchStrictNode != null)
                            {
                                for (int i = 0; i < itemCount; i++)
                                {
                                    if (_ChannelListModel.GetNode(i) == OwnerAppWindow.ChannelListState.SearchStrictNode)
                                    {
                                        index = i;
                                        break;
                                    }
                                }
                            }
                            _ChannelListModel.SetFocusedItem(index, false, EEnsureVisibleMode.MakeVisible);
                            OnClick(_ChannelListModel.ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
                            return true;
                        }

                    case EUICSimpleCommands.AdultSwitch:
                        {
                            if (_ChannelListModelData.bNotSearchMode) _ChannelListModel.RequestFocus();

                            // Returns false when no row is focused, when the row is not a channel,
                            // or when saving the flag fails. On success only that row is redrawn.
                            int index = _ChannelListModel.GetFocusIndex();
                            if (index >= 0)
                            {
                                Node item = _ChannelListModel.GetNode(index);
                                if (item.Type == Node.EType.Channel)
                                {
                                    if (!ToggleAdultFlag.SwitchAdultStateAndSave(item, false)) return false;
                                    _ChannelListModel.NotifyItemChanged(index);
                                    return true;
                                }
                            }
                        }
                        return false;

                    case EUICSimpleCommands.FavoritesSwitch:
                        {
                            if (_ChannelListModelData.bNotSearchMode) _ChannelListModel.RequestFocus();

                            int index = _ChannelListModel.GetFocusIndex();
                            if (index >= 0)
                            {
                                var item = _ChannelListModel.GetNode(index);
                                // Toggles membership in the favorites group that the options mark
                                // as current.
                                var current = ChListOptions._m.m_CurrentFavoriteBitIndex;
                                if (item.Type == Node.EType.Channel)
                                {
                                    if (!FavoriteStateSwitch.SwitchFavoriteStateAndSave(item,
                                        current)) return false;
                                    _ChannelListModel.NotifyItemChanged(index);
                                    return true;
                                }
                            }
                        }
                        return false;

                    case EUICSimpleCommands.RefreshChannelList:
                        {
                            _ChannelListModelData.RefreshList(false);
                            return true;
                        }
                    case EUICSimpleCommands.UpdateListEditMode:
                        {
                            // Brings the model's edit mode in line with the window's
                            // EditModeManager.
                            _ChannelListModel.EnableEditMode(OwnerAppWindow.EditModeManager.Enabled);
                            return true;
                        }
                }
            }
            return false;
        }

        /// <summary>
        /// Возвращает текущий выделенный узел списка каналов.
        /// </summary>
        public Node GetCurrentNodeIfChannelList()
        {
            if (_ChannelListModel._View != null)
            {
                // The index comes from the view's focus, not the model's. The result is null when
                // there is no view or no focused row.
                int index = _ChannelListModel._View.GetFocusedIndex();
                if (index >= 0)
                {
                    return _ChannelListModel.GetNode(index);
                }
            }
            return null;
        }

        /// <summary>
        /// Обновляет элемент каталога.
        /// </summary>
        /// <param name="node">Если передают канал у которого изменились атрибуты, то список обновится</param>
        public void UpdateNodeIfChannelList(Node node)
        {
            if (node == null)
            {
                // A null node rebuilds the whole list and keeps the focused index. Otherwise only
                // that node's attributes are updated, and only when the view exists.
                _ChannelListModel.RefreshList(_ChannelListModel.GetFocusIndex());
            }
            else if (_ChannelListModel._View != null)
            {
                _ChannelListModel._View.UpdateChannelAttrs(node);
            }
        }

        public bool RefreshList(bool beforeNewChannels)
        {
            // Valid only after AfterCreate has created the data helper.
            return _ChannelListModelData.RefreshList(beforeNewChannels);
        }
    }
}
