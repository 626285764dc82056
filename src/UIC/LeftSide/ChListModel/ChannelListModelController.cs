/*
 * Connects a channel list view model to the application window's channel-list state and turns
 * clicks, key commands and outside events into list changes. The order is CreateView, then
 * AfterCreate, then BeforeDestroy. CreateView builds the ChannelListModel. AfterCreate builds the
 * ChannelListModelData that fills the list, the key handler and a refresh timer. Until the data
 * object exists, selection changes and simple commands are stored and replayed later. Event
 * handlers, timer ticks, commands and teardown all lock this instance and check bIsWorking, so
 * none of them runs against a list that is half torn down.
 */
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.PlatformDepended;
using CPC.Providers;
using CPC.UI.UIChList;
using NoPCL;
using System;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide.MenuPage;
using UIC.Managers;
using UIC.MenuModels;
using UIC.MenuModels.PageMenus;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using UIC.UIElementModels.LongList;

namespace UIC.LeftSide.ChListModel
{
    public class ChannelListModelController : BaseListKeyImp.IBaseListKeyImpOwner, IChannelListModelOwner
    {
        /// <summary>
        /// Signature for a click interceptor. Setting needSelectItem to true makes OnClick select
        /// the clicked row after the handler returns.
        /// </summary>
        public delegate void CustomClickHandler(ChList.Node node, bool byTouch, ref bool needSelectItem);

        public NoPCL.SimpleEventHandler OnChangeFolder;

        /// <summary>
        /// When this is set, OnClick hands short touches and keyboard OK to it and drops every
        /// other click source, so default folder, channel and long-press handling never runs.
        /// </summary>
        public CustomClickHandler CustomClick;

        /// <summary>
        /// Static, so setting it turns off the long-press context menu for every controller
        /// instance at once.
        /// </summary>
        public static bool bDisableContextMenuOfChannelList = false;

        protected ChannelListModel _ChannelListModel;

        private BaseListKeyImp _BaseListKeyImp;

        private ChannelListModelData _ChannelListModelData;

        /// <summary>
        /// Holds the last command that arrived before the data object was ready. Only one is kept,
        /// so a later early command overwrites an earlier one.
        /// </summary>
        private EUICSimpleCommands _DelayedCommand;

        /// <summary>
        /// Set when a selection change arrives before the data object is working. AfterCreate
        /// replays it as a same-folder change.
        /// </summary>
        private bool _bDelayedRefreshAfterWorking;

        /// <summary>
        /// Apart from driving guide refreshes, a non-null timer marks that AfterCreate's one-time
        /// setup has already run.
        /// </summary>
        private NoPCL.Timer _Timer;

        private AppWindow OwnerAppWindow;

        /// <summary>
        /// Records whether the constructor subscribed, so BeforeDestroy unsubscribes only when
        /// there is something to remove.
        /// </summary>
        private bool _bSetEvents;

        /// <summary>
        /// Optional node provider passed to ChannelListModelData. When it is null, the data object
        /// supplies its own items.
        /// </summary>
        private IChNodesSource _Source;

        public ChannelListModel ChannelListModel
        {
            get
            {
                return _ChannelListModel;
            }
        }

        internal object RootMauiView
        {
            get
            {
                return _ChannelListModel._ViewBeforeCreate.GetRootMauiView();
            }
        }

        /// <summary>
        /// Row index a long press last opened the context menu for. It stays -1 until the first
        /// long press.
        /// </summary>
        private int _PopupContextMenu_Index = -1;

        public ChannelListModelController(AppWindow appWindow, IChNodesSource source = null)
        {
            _Source = source;
            OwnerAppWindow = appWindow;
            // The three subscriptions are made only under this condition, and _bSetEvents
            // remembers the outcome for teardown.
            if (CPC.UI.UIChList.UiChannelList._AL2 != null)
            {
                ExchangeHub.LogosDownloader.OnUpdateChLogoEvent += new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(this.LogosDownloader_OnUpdateChLogoEvent);
                OwnerAppWindow.UIChListState.SelectedChanged += new CPC.UI.UIChList.State.SelectedChangedHandler(this.OnSelectedChannelChanged);
                MultiChannel.ProgTVMultiChannelManager._m.OnUpdateCurrentGraph += new MultiChannel.MultiChannelManagerBase.OnUpdateCurrentGraphHandler(this.OnUpdateCurrentGraph);
                _bSetEvents = true;
            }
        }

        public IChannelListViewBeforeCreate CreateView(UIElementModelsViewCreator creator)
        {
            // EPG mode always wins. For example, with bEpgMode false and bForceOneColumnList true
            // the result is Vertical1, and with both false it is Vertical2.
            var columnMode = OwnerAppWindow.UIChListState.bEpgMode
                                    ? ChannelListModel.EColumnMode.Horizontal
                                    : Options.bForceOneColumnList
                                        ? ChannelListModel.EColumnMode.Vertical1
                                        : ChannelListModel.EColumnMode.Vertical2;

            ChannelListModel.ChannelListModelParams modelParams = new ChannelListModel.ChannelListModelParams();
            modelParams.OwnerAppWindow          = OwnerAppWindow;
            modelParams.Group                   = creator.RootGroup;
            modelParams.Owner                   = this;
            modelParams.ColumnMode              = columnMode;

            // AfterCreate and nearly every handler dereference this model, so CreateView must run
            // first.
            _ChannelListModel = new ChannelListModel(modelParams, creator);

            return _ChannelListModel._ViewBeforeCreate;
        }

        public void AfterCreate(bool IsNeedFocusAfterCreate, bool isBackPresent)
        {
            // The null timer guards the setup, so a second AfterCreate call skips it and only
            // replays a pending refresh.
            if (_Timer == null)
            {
                _ChannelListModel.AfterCreate();

                // Until this object exists, handlers treat the list as not ready and defer their
                // work.
                _ChannelListModelData = new ChannelListModelData(_ChannelListModel, OwnerAppWindow, _Source);
                _ChannelListModelData.RefreshList(false);

                _BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, isBackPresent, !OwnerAppWindow.UIChListState.bEpgMode);
                // Calls RefreshGuideTimer periodically with 2000 as the interval argument. It is
                // destroyed in BeforeDestroy.
                _Timer = API.Owner.Timer_Create(2000, RefreshGuideTimer, 0);

                if (IsNeedFocusAfterCreate)
                {
                    // The deferred selection change is applied before focus is requested, so focus
                    // lands on the updated list.
                    if (_bDelayedRefreshAfterWorking)
                    {
                        _bDelayedRefreshAfterWorking = false;
                        OnSelectedChannelChanged(false);
                    }

                    _ChannelListModel.RequestFocus();

                    // Queued so the stored command runs after the focus request. It is skipped if
                    // the list was torn down in the meantime.
                    Sync.UIRunAsync(() =>
                    {
                        if (_ChannelListModelData.bIsWorking)
                        {
                            if (IsNeedFocusAfterCreate)
                            {
                                _ChannelListModel.RequestFocus();
                            }

                            SendSimpleCommand(_DelayedCommand);
                        }
                    });
                }
            }

            // Covers calls that don't request focus and repeat calls, where the setup block above
            // did not run.
            if (_bDelayedRefreshAfterWorking)
            {
                _bDelayedRefreshAfterWorking = false;
                OnSelectedChannelChanged(false);
            }
        }

        public void BeforeDestroy()
        {
            UILog.Log("ChannelListModelController. OnDestroy");

            // Takes the same lock as the handlers, so no event or timer tick can run between these
            // teardown steps.
            lock (this)
            {
                if (_Timer != null)
                {
                    API.Owner.Timer_Destroy(_Timer);
                    _Timer = null;
                }

                // The right-hand description panel is hidden before the list goes away.
                OwnerAppWindow.ChRightDescriptionPanelManager.Hide(false);

                // Removes exactly the handlers the constructor added, and only if it added them.
                if (_bSetEvents)
                {
                    MultiChannel.ProgTVMultiChannelManager._m.OnUpdateCurrentGraph -= new MultiChannel.MultiChannelManagerBase.OnUpdateCurrentGraphHandler(this.OnUpdateCurrentGraph);
                    OwnerAppWindow.UIChListState.SelectedChanged -= new CPC.UI.UIChList.State.SelectedChangedHandler(this.OnSelectedChannelChanged);
                    ExchangeHub.LogosDownloader.OnUpdateChLogoEvent -= new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(this.LogosDownloader_OnUpdateChLogoEvent);
                    _bSetEvents = false;
                }

                OwnerAppWindow.UIChListState.SetEditMode(false);

                if (_ChannelListModel != null)
                {
                    _ChannelListModel.BeforeDestroy();
                }
                if (_ChannelListModelData != null)
                {
                    // Clears bIsWorking, so any handler or command that arrives later returns
                    // early or stores its work as delayed.
                    _ChannelListModelData.BeforeDestroy();
                }
            }
        }

        private void RefreshGuideTimer()
        {
            lock (this)
            {
                // The timer is created only after the data object, so the data object is non-null
                // on every tick.
                if (_ChannelListModelData.bIsWorking)
                {
                    _ChannelListModel.RefreshGuideTimer();
                }
            }
        }

        private void OnUpdateCurrentGraph(BaseEngine.GraphDescription graphDescr)
        {
            lock (this)
            {
                if (_ChannelListModelData == null || _ChannelListModelData.bIsWorking == false)
                {
                    return;
                }

                // Marks the row of the channel now playing in the current graph.
                BaseTypes.ChannelID id = CurrentChannelStore.UI_GetCurrent_ChannelID(BaseEngine.GraphID.Current());
                if (id.IsEmpty())
                {
                    // With no current channel, -1 clears the mark.
                    _ChannelListModel.SetSpecialItemMark(-1);
                    return;
                }
                int index = _ChannelListModel.Find(id);
                // A channel that is not in the list leaves the existing mark unchanged.
                if (index >= 0)
                {
                    _ChannelListModel.SetSpecialItemMark(index);
                }
            }
        }

        private void LogosDownloader_OnUpdateChLogoEvent(BaseTypes.ChannelID id, object tag, string fnameOrNull)
        {
            UILog.Log("ChListPanel. LogosDownloader_OnUpdateChLogoEvent");

            lock (this)
            {
                if (_ChannelListModelData == null || _ChannelListModelData.bIsWorking == false)
                {
                    UILog.Log("OnUpdateChLogoEvent - No _Adapter!");
                    return;
                }

                // Any exception from the logo update is swallowed, so it never propagates back
                // into the downloader's event.
                try
                {
                    _ChannelListModel.UpdateChannelLogo(id);
                }
                catch
                {
                }
            }
        }

        private void OnSelectedChannelChanged(bool sameFolder)
        {
            UILog.Log("ChListPanel. OnSelectedChannelChanged");

            lock (this)
            {
                if (_ChannelListModelData == null || _ChannelListModelData.bIsWorking == false)
                {
                    // The change is not lost. AfterCreate replays it once the data object exists.
                    _bDelayedRefreshAfterWorking = true;
                    return;
                }

                // A folder change rebuilds the whole list. A same-folder change only moves the
                // special mark.
                if (sameFolder == false)
                {
                    if (OnChangeFolder != null)
                    {
                        OnChangeFolder();
                    }

                    // The rebuild is queued, and AfterRefreshChannelList runs after the list is
                    // refilled.
                    Sync.UIRunAsync(() =>
                    {
                        _ChannelListModelData.RefreshList(false);
                        OwnerAppWindow.LeftSideManager.AfterRefreshChannelList();
                    });
                }
                else if (_ChannelListModel != null)
                {
                    // -1 means no match, and the mark is left as it was.
                    int i = -1;
                    // The two branches differ only in that the non-EPG branch skips empty channel
                    // IDs before searching.
                    if (OwnerAppWindow.UIChListState.bEpgMode)
                    {
                        ChList.Node n = OwnerAppWindow.UIChListState.CurrentNode;
                        if (n != null && n.Type == ChList.Node.EType.Channel)
                        {
                            i = _ChannelListModel.Find(n.Channel.m_ID);
                        }
                    }
                    else
                    {
                        ChList.Node n = OwnerAppWindow.UIChListState.CurrentNode;
                        if (n != null && n.Type == ChList.Node.EType.Channel)
                        {
                            BaseTypes.ChannelID id = n.Channel.m_ID;
                            if (!id.IsEmpty())
                            {
                                i = _ChannelListModel.Find(id);
                            }
                        }
                    }

                    if (i >= 0)
                    {
                        _ChannelListModel.SetSpecialItemMark(i);
                    }
                }
            }
        }

        #region IBaseListKeyImpOwner
        void BaseListKeyImp.IBaseListKeyImpOwner.SelectItem(int index, EEnsureVisibleMode evm)
        {
            if (_ChannelListModel != null)
            {
                _ChannelListModel.SelectItem(index, false, evm);
            }
        }

        bool BaseListKeyImp.IBaseListKeyImpOwner.IsEnabled(int index)
        {
            // Every row counts as enabled for keyboard navigation.
            return true;
        }

        bool BaseListKeyImp.IBaseListKeyImpOwner.IsBackButtonEnabled()
        {
            return true;
        }

        void BaseListKeyImp.IBaseListKeyImpOwner.ToBackButton()
        {
            if (OwnerAppWindow.BackButton != null)
            {
                OwnerAppWindow.BackButton.FocusToBackButton();
            }
        }

        int BaseListKeyImp.IBaseListKeyImpOwner.GetItemCount()
        {
            // With no model, navigation sees an empty list, no focused row (-1) and a page step of
            // 1.
            if (_ChannelListModel == null)
            {
                return 0;
            }

            return _ChannelListModel.GetItemCount();
        }

        int BaseListKeyImp.IBaseListKeyImpOwner.GetCurrentItemIndex()
        {
            if (_ChannelListModel != null)
            {
                return _ChannelListModel.GetFocusIndex();
            }
            return -1;
        }

        int BaseListKeyImp.IBaseListKeyImpOwner.GetPageUpDownCount()
        {
            if (_ChannelListModel != null)
            {
                return _ChannelListModel.GetPageUpDownCount();
            }
            return 1;
        }
        #endregion

        public BaseListKeyImp GetBaseListKeyImp()
        {
            return _BaseListKeyImp;
        }

        public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
        {
            if (item == null)
            {
                return;
            }

            // The clicked model's node is looked up again in the list. A negative index means the
            // node is no longer shown, and the click is ignored.
            ChList.Node node = (item as ChannelItemBaseModel).Node;
            int index = _ChannelListModel.GetNodeIndex(node);
            if (index < 0)
            {
                return;
            }

            // The custom handler takes precedence over long clicks, node-level clicks and the type
            // switch below.
            if (CustomClick != null)
            {
                if (eClickSource == EClickSource.ShortTouch || eClickSource == EClickSource.KeyboardOK)
                {
                    bool bSelectItem = false;
                    CustomClick(node, eClickSource == EClickSource.ShortTouch, ref bSelectItem);
                    if (bSelectItem)
                    {
                        ((BaseListKeyImp.IBaseListKeyImpOwner)this).SelectItem(index, EEnsureVisibleMode.MakeVisible);
                    }
                }
                return;
            }

            // Long touch and long OK go to OnLongClick whether or not the node handles clicks
            // itself.
            if (eClickSource == EClickSource.LongTouch2 || eClickSource == EClickSource.KeyboardLongOK)
            {
                OnLongClick(node, eClickSource, index);
                return;
            }

            // A node that reports it handled the click itself stops further processing.
            if (node.OnCustomClick())
            {
                return;
            }

            switch (node.Type)
            {
                case ChList.Node.EType.RootFolder:
                case ChList.Node.EType.InnerFolder:
                    // Opening an empty folder does nothing.
                    if (node.Nodes.Count > 0)
                    {
                        // Moves into the folder by choosing which of its nodes becomes current.
                        node = UIChList.UiChListDetectderCurrentNodeInFolder.FindCurrentNode(node.Nodes, OwnerAppWindow.UIChListState.bEpgMode);
                        OwnerAppWindow.UIChListState.Set2(node, true, false);

                        // In EPG mode, when the chosen node is a channel and the right side is not
                        // an EPG panel, the guide is shown instead.
                        if (OwnerAppWindow.UIChListState.bEpgMode)
                        {
                            if (node.Type == ChList.Node.EType.Channel)
                            {
                                if (RightSideMode.IsEpgPanel(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()) == false)
                                {
                                    UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
                                    return;
                                }
                            }
                        }
                    }
                    break;

                case ChList.Node.EType.Channel:

                    // In EPG mode a channel click only opens the guide when the right side is not
                    // already an EPG panel.
                    if (OwnerAppWindow.UIChListState.bEpgMode)
                    {
                        if (RightSideMode.IsEpgPanel(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()) == false)
                        {
                            UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
                            return;
                        }
                    }

                    if (_ChannelListModelData.bIsWorking)
                    {
                        // A displayed node can carry another node in SourceNodeOrTag. That node is
                        // used for state and switching.
                        ChList.Node n = node.SourceNodeOrTag as ChList.Node;
                        if (n != null)
                        {
                            node = n;
                        }


                        bool bSameNode = OwnerAppWindow.UIChListState.CurrentNode == node;
                        bool bEpgMode = OwnerAppWindow.UIChListState.bEpgMode;
                        bool bEpgDescriptionPanelOnly = OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible();

                        // Three outcomes. With SecondOK, a second OK on the playing node in Video2
                        // mode closes the left side. Outside EPG mode, or on the same node, the
                        // channel is switched. In EPG mode on a different node, selection and
                        // focus move without switching, so the first OK selects and the second OK
                        // on that node leaves EPG mode and plays it.
                        if (Options.CloseListAfterSetChannel == Options.ECloseListAfterSetChannelMode.SecondOK && bSameNode && OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2)
                        {
                            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, null);
                        }
                        else if (!bEpgMode || bSameNode)
                        {
                            if (bSameNode)
                            {
                                // A repeat click on the current node leaves EPG mode before the
                                // channel is switched.
                                OwnerAppWindow.UIChListState.SetEpgMode(false);
                            }
                            OwnerAppWindow.UIChListState.Set2(node, true, true);

                            _ChannelListModel.intSetFocusIndex(index, EEnsureVisibleMode.MakeVisible);
                            // The channel switch is queued rather than run inside the click
                            // handler.
                            Sync.UIRunAsync(() => CPC.Engines.Main.SetCurrentChannel(new SetChannelParams(node, false)));
                        }
                        else
                        {
                            // This is the EPG first-click case: only focus and the current node
                            // change.
                            _ChannelListModel.intSetFocusIndex(index, EEnsureVisibleMode.MakeVisible);
                            OwnerAppWindow.UIChListState.Set2(node, true, true);
                        }

                    }
                    break;
            }
        }

        private void OnLongClick(ChList.Node node, EClickSource eClickSource, int position)
        {
            // A long keyboard OK is reported to LongPressManager2 first.
            if (eClickSource == EClickSource.KeyboardLongOK)
            {
                LongPressManager2.OnLongPressProcess();
            }

            _ChannelListModel.intSetFocusIndex(position, EEnsureVisibleMode.MakeVisible);
            // The row is focused, recorded and selected before the menu opens, so the menu acts on
            // the pressed row.
            _PopupContextMenu_Index = position;
            _ChannelListModel.SelectItem(_PopupContextMenu_Index, true, EEnsureVisibleMode.MakeVisible);
            OwnerAppWindow.UIChListState.Set2(node, true, false);

            if (!bDisableContextMenuOfChannelList)
            {
                // The menu is shown here only when GlobalUI.bPossibleContextMenu is false or the
                // platform is UWP.
                if (!GlobalUI.bPossibleContextMenu || GlobalCPC.CpcPlatform == API.EPlatform.uwp)
                {
                    ShowContextMenu(node, eClickSource == EClickSource.KeyboardLongOK);
                }
            }
        }

        public void ShowContextMenu(ChList.Node node, bool byKey)
        {
            // Nodes whose type gives EMenuMode.None get no menu.
            EMenuMode eMenuMode = GenChannelContextMenu.SelectMenuForNode(node);
            if (eMenuMode != EMenuMode.None)
            {
                // Key presses, or a top menu that cannot pop over the view, open the menu as a
                // left-side page. Otherwise a popup anchored to the list's root view is built.
                if (byKey || UIC.TopMenu.UicTopMainMenu.IsGoodForContextMenuOverSelfMaui == false)
                {
                    OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new LeftSideInitParams(eMenuMode, node));
                }
                else
                {
                    var modelList = new UicMenuItemList(OwnerAppWindow);
                    int focusIndex = -1;
                    // Fills modelList with the menu items for the chosen mode and node.
                    GenMenuItems.CreateMenus2(eMenuMode, new LeftSideInitParams(eMenuMode, node), modelList, ref focusIndex, true);

                    UIC.PlatformDepended.API.Menus.ShowContextMenu(modelList,
                                                               OwnerAppWindow,
                                                               BaseEngine.GraphID.Current(),
                                                               _ChannelListModel._ViewBeforeCreate.GetRootMauiView(), _ChannelListModel,
                                                               0, 0);
                }
            }
        }

        /// <summary>
        /// Returns true when the command was applied or stored for later. It returns false for
        /// commands it does not know and for toggles that did not change anything.
        /// </summary>
        public bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            lock (this)
            {
                if (_ChannelListModelData == null || _ChannelListModelData.bIsWorking == false)
                {
                    // A command that arrives before the list is ready reports success and is
                    // replayed from AfterCreate.
                    _DelayedCommand = cmd;
                    return true;
                }

                switch (cmd)
                {
                    case EUICSimpleCommands.FocusToLastItem:
                        {
                            _ChannelListModel.RequestFocus();
                            // The last row is at count - 1, so with 10 items this focuses index 9.
                            _ChannelListModel.SetFocusedItem(_ChannelListModel.GetItemCount() - 1, false, EEnsureVisibleMode.MakeVisible);
                        }
                        return true;

                    case EUICSimpleCommands.FocusToFirstItem:
                        {
                            _ChannelListModel.RequestFocus();
                            _ChannelListModel.SetFocusedItem(0, false, EEnsureVisibleMode.MakeVisible);
                        }
                        return true;

                    case EUICSimpleCommands.BackFocusToMenuPanel:
                        {
                            _ChannelListModel.RequestFocus();
                            // Outside EPG mode the focused row is set again with the second
                            // argument true. A negative focus index is skipped.
                            if (_ChannelListModel.GetFocusIndex() >= 0)
                            {
                                if (!OwnerAppWindow.UIChListState.bEpgMode)
                                {
                                    _ChannelListModel.SetFocusedItem(_ChannelListModel.GetFocusIndex(), true, EEnsureVisibleMode.MakeVisible);
                                }
                            }
                            return true;
                        }

                    case EUICSimpleCommands.OpenStrictByMaskOrFirstItem:
                        {
                            if (_ChannelListModelData.bNotSearchMode)
                            {
                                _ChannelListModel.RequestFocus();
                            }

                            // Falls back to the first row when there is no strict search node or
                            // it is not in the list.
                            int index = 0;
                            if (OwnerAppWindow.UIChListState.SearchStrictNode != null)
                            {
                                int itemCounter = _ChannelListModel.GetItemCount();
                                // Linear scan comparing nodes by reference.
                                for (int i = 0; i < itemCounter; i++)
                                {
                                    if (_ChannelListModel.GetNode(i) == OwnerAppWindow.UIChListState.SearchStrictNode)
                                    {
                                        index = i;
                                        break;
                                    }
                                }
                            }

                            _ChannelListModel.SetFocusedItem(index, false, EEnsureVisibleMode.MakeVisible);

                            // Simulates a short touch on the item reported as selected after the
                            // focus change, so the same click rules apply as for a tap.
                            OnClick(_ChannelListModel.ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
                        }
                        return true;

                    case EUICSimpleCommands.AdultSwitch:
                        {
                            if (_ChannelListModelData.bNotSearchMode)
                            {
                                _ChannelListModel.RequestFocus();
                            }
                            // The adult and favorite toggles act only on the focused row and only
                            // when that row is a channel.
                            int index = _ChannelListModel.GetFocusIndex();
                            if (index >= 0)
                            {
                                ChList.Node n = _ChannelListModel.GetNode(index);
                                if (n.Type == ChList.Node.EType.Channel)
                                {
                                    if (Actions.Items.ToggleAdultFlag.SwitchAdultStateAndSave(n, false))
                                    {
                                        // The row is redrawn only when the switch reports success.
                                        _ChannelListModel.NotifyItemChanged(index);
                                        return true;
                                    }
                                }
                            }
                        }
                        return false;

                    case EUICSimpleCommands.FavoritesSwitch:
                        {
                            if (_ChannelListModelData.bNotSearchMode)
                            {
                                _ChannelListModel.RequestFocus();
                            }
                            int index = _ChannelListModel.GetFocusIndex();
                            if (index >= 0)
                            {
                                ChList.Node n = _ChannelListModel.GetNode(index);
                                if (n.Type == ChList.Node.EType.Channel)
                                {
                                    // The current favorite bit index from the channel list options
                                    // decides which favorite flag is toggled.
                                    if (Actions.Items.FavoriteStateSwitch.SwitchFavoriteStateAndSave(n, ChList.ChListOptions._m.m_CurrentFavoriteBitIndex))
                                    {
                                        _ChannelListModel.NotifyItemChanged(index);
                                        return true;
                                    }
                                }
                            }
                        }
                        return false;

                    case EUICSimpleCommands.RefreshChannelList:
                        _ChannelListModelData.RefreshList(false);
                        return true;

                    case EUICSimpleCommands.UpdateListEditMode:
                        // Applies the state's edit flag to the model, resets the model's
                        // remote-control edit mode, then updates the list's edit display.
                        _ChannelListModel.EnableEditMode(OwnerAppWindow.UIChListState.bEditMode);
                        _ChannelListModel.ResetRcEditMode();
                        _ChannelListModel.UpdateListEditMode();
                        return true;
                }
            }

            // Reached only by commands that none of the cases handle.
            return false;
        }

        #region IChannelListModelOwner
        public ChList.Node GetCurrentNodeIfChannelList()
        {
            // Returns null when there is no view or no row is focused.
            if (_ChannelListModel._View != null)
            {
                int i = _ChannelListModel._View.GetFocusedIndex();
                if (i >= 0)
                {
                    return _ChannelListModel.GetNode(i);
                }
            }

            return null;
        }

        public void UpdateNodeIfChannelList(ChList.Node node)
        {
            // A null node means refresh every row, keeping the current focus index.
            if (node == null)
            {
                _ChannelListModel.RefreshList(_ChannelListModel.GetFocusIndex());
                return;
            }
            else if (_ChannelListModel._View != null)
            {
                _ChannelListModel._View.UpdateChannelAttrs(node);
            }
        }

        public bool RefreshList(bool beforeNewChannels)
        {
            // Before AfterCreate the data object is null, so this needs AfterCreate to have run.
            return _ChannelListModelData.RefreshList(beforeNewChannels);
        }
        #endregion
    }
}
