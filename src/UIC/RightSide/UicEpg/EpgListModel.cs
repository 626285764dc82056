/*
 * Backs a single-channel EPG event list. It builds item models from one EPG channel's events or
 * from a list supplied by a searcher, remembers which channel-list node each EPG channel came
 * from, and drives the view, the menus and key handling. AfterCreate must run after construction:
 * it subscribes to the window's channel selection, loads the first channel, moves to the current
 * time and registers this object as the global EPG context-menu API. OnBeforeDestroy reverses the
 * subscription and the registration. Channel changes flow through ApplyCurrentChannel into
 * SetEventsList, which caches the archive bounds before CreateListAndRefreshView rebuilds the
 * items. Clicks raise OnCustomClick, open the channel (from its archive when the event lies in it)
 * or show menus, and context menus read their target through GetEpgContext.
 */
using BaseEngine;
using BaseTypes;
namespace UIC.RightSide.UicEpg
{
    using System;
    using System.Collections.Generic;
    using ChList;
    using EPG;
    using EPG.Data;
    using NoPCL;
    using CPC.Engines;
    using static CPC.Loc;
    using static CPC.PlatformDepended;
    using CPC.Customization;
    using UIC.RightSide.UicEpg;
    using UIC.Actions;
    using UIC.AppWindows;
    using UIC.ChannelList;
    using UIC.DialogPanels;
    using UIC.Helpers;
    using UIC.LeftSide;
    using UIC.MenuModels;
    using UIC.MenuModels.PageMenus;
    using UIC.OptionsElements;
    using UIC.PlatformDepended;
    using static UIC.PlatformDepended.API;
    using UIC.PopupDialogs;
    using UIC.UIElementModels;
    using UIC.UIElementModels.List;
    /// <summary>
    /// The searcher-owner interface lets its searcher read the owning window and the current EPG
    /// channel. The click-receiver interface lets item models route clicks back into Click.
    /// </summary>
    public class EpgListModel : BaseListModel, GenEpgContextMenus.IEpgUIContextMenuApi, IListItemBaseModelClickReceiver, EpgListBaseSearcher.IEpgListBaseSearcherOwner
    {
        /// <summary>
        /// Normal means the list holds real events. SetEmptyModeIfNeed sets NoEvents or Waiting
        /// when the list is empty, and GotoUtcTime refuses to move in those modes.
        /// </summary>
        public enum EEventsMode
        {
            Normal,
            NoEvents,
            Waiting
        }
        /// <summary>
        /// Only NormalGuide versus any other value matters here: the constructor tells the view
        /// factory whether the mode differs from NormalGuide.
        /// </summary>
        public enum EIntegrationMode
        {
            NormalGuide,
            InPlaceOfLeftMenu,
            RightGuide
        }
        private IEpgListView _View;
        /// <summary>
        /// Channel the list was last built from. It is null when the applied node is not a DVB
        /// channel, and GetEpgContext uses it as the fallback menu channel.
        /// </summary>
        public EPG.Data.EpgChannel CurrentEpgChannel2;
        public EEventsMode EventsMode = EEventsMode.Normal;
        private EPG.Data.EpgEvent _MenuEvent;
        private BaseTypes.Channel _MenuChannel;
        /// <summary>
        /// AfterCreate uses this node instead of the window's current node when it is non-null.
        /// ApplyCurrentChannel overwrites it with every node it applies.
        /// </summary>
        private ChList.Node _ConstructorParamNode;
        public bool bDestroying = false;
        public IUIKeyEvent UIKeyEvent = null;
        /// <summary>
        /// Archive window of the current channel, in the seconds returned by
        /// EpgEvent.DataTime2Seconds. Both stay 0 when the channel reports no archive, and
        /// IsArchive then answers false.
        /// </summary>
        public int _ArchiveBeginUtcSec;
        public int _ArchiveEndUtcSec;
        public SimpleEventHandler OnRequestFocusOnToolBar;
        public IEpgListView View
        {
            get
            {
                return this._View;
            }
        }
        /// <summary>
        /// GetEpgContext prefers this item over the selection. It is dropped when a different item
        /// becomes selected or the list is rebuilt.
        /// </summary>
        private EpgEventItemModel _LastRightTapped = null;
        private ChList.Node _LastSetEventsListNode = null;
        #region constructor and destructor
        public delegate void OnCustomClickHandler(EPG.Data.EpgChannel ch, EPG.Data.EpgEvent ev);
        public event OnCustomClickHandler OnCustomClick;
        public delegate void OnItemSelectHandler(EPG.Data.EpgEvent ev);
        public event OnItemSelectHandler OnItemSelect;
        public delegate void OnUpdateRecordIntervalsHandler();
        public event OnUpdateRecordIntervalsHandler OnUpdateRecordIntervals;
        private EIntegrationMode _IntegrationMode;
        public EpgListModel(AppWindow appWindow, IGroup group, EIntegrationMode im, ChList.Node node)
        {
            this.OwnerAppWindow = appWindow;
            this._Searcher = new EpgListSearcher_Mask(this);
            this.ListStateAndBackground.ItemSelected += new ListStateAndBackground.ItemSelectHandler(this.ListStateAndBackground_ItemSelected);
            // The Windows XP platform gets the mask searcher; every other platform gets the finder
            // searcher.
            if (CPC.Customization.ECpcPlatform.Win32_XP == GlobalCPC.CpcPlatform)
            {
                this._Searcher = new EpgListSearcher_Mask(this);
            }
            else
            {
                this._Searcher = new EpgListSearcher_Finder(this);
            }
            this._IntegrationMode = im;
            this._ConstructorParamNode = node;
            // The view is created last, after the searcher and mode are set; no channel is loaded
            // until AfterCreate.
            this._View = UIElementModelsViewCreator.Factory.CreateEpgListView(this, group, this._IntegrationMode != EIntegrationMode.NormalGuide);
        }
        private void ListStateAndBackground_ItemSelected(ListItemBaseModel ev)
        {
            // A right-tap remembered for another item is discarded so the context menu follows the
            // new selection. Items that are not event items reach OnItemSelect as null.
            if (!object.ReferenceEquals(this._LastRightTapped, ev)) this._LastRightTapped = null;
            if (this.OnItemSelect != null)
            {
                EpgEventItemModel i2 = ev as EpgEventItemModel;
                this.OnItemSelect(i2 != null ? i2.Event : null);
            }
        }
        #endregion
        #region BaseList
        internal override void OnRightTapped(ListItemBaseModel item)
        {
            // Only records the target for a later context menu; an item that is not an event item
            // stores null.
            this._LastRightTapped = item as EpgEventItemModel;
        }
        #endregion
        #region Create / Destroy
        public object GetViewObject()
        {
            return this._View.GetViewObject();
        }
        /// <summary>
        /// OnKeyPress uses these values. Until this runs, UIKeyEvent is null and the left, right
        /// and focus fallbacks are skipped.
        /// </summary>
        public void InitToolbar(IUIKeyEvent keyEvents, SimpleEventHandler focusOnToolbar)
        {
            this.UIKeyEvent = keyEvents;
            this.OnRequestFocusOnToolBar = focusOnToolbar;
        }
        public void AfterCreate()
        {
            this.OwnerAppWindow.ChannelListState.SelectedChanged += new UIC.ChannelList.AppWindowChannelListStates.ChannelListState.SelectedChangedHandler(OnSelectedChannelChanged);
            // The flag lets OnBeforeDestroy unsubscribe only when the subscription really
            // happened.
            this._bOnSelectedChannelChangedAdded = true;
            // Passing true as sameFolder keeps this first load from switching to the guide.
            ChList.Node node = (this._ConstructorParamNode == null) ? this.OwnerAppWindow.ChannelListState.CurrentNode : this._ConstructorParamNode;
            this.ApplyCurrentChannel(node, true);
            // Moving to now fails when the list holds no real events or has no timeline; focus
            // then goes back to the menu panel.
            if (!this.SendSimpleCommand(EUICSimpleCommands.Now))
            {
                this.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.BackFocusToMenuPanel);
            }
            // OnBeforeDestroy clears this registration again.
            GenEpgContextMenus.EpgUIContextMenuApi = this;
        }
        
        public void OnBeforeDestroy()
        {
            // The flag is set before anything is torn down, and the view is destroyed last.
            this.bDestroying = true;
            GenEpgContextMenus.EpgUIContextMenuApi = null;
            if (this._bOnSelectedChannelChangedAdded)
                this.OwnerAppWindow.ChannelListState.SelectedChanged -= new UIC.ChannelList.AppWindowChannelListStates.ChannelListState.SelectedChangedHandler(OnSelectedChannelChanged);
            this._View.OnBeforeDestroyView();
        }
        #endregion
        #region what to show and update
        public void Update(BaseTypes.Channel ch, EPG.Data.EpgChannel epgChannel, ChList.Node node)
        {
            // Only epgChannel and node are used; ch is ignored and the rebuild runs outside search
            // mode.
            this.SetEventsList(epgChannel, false, node);
        }
        /// <summary>
        /// для отображения в гиде передачи epgChannel
        /// </summary>
        /// <param name="epgChannel"></param>
        public void SetEventsList(EPG.Data.EpgChannel epgChannel, bool isSearch, ChList.Node node)
        {
            if (node == null) node = this._LastSetEventsListNode;
            this.CurrentEpgChannel2 = epgChannel;
            this._LastRightTapped = null;
            // The map is reset to this one channel, so OpenArchiveChannel and GetEpgContext
            // resolve only it. With a null channel the map stays empty, and opening an event plays
            // the error sound.
            this._NodesMap.Clear();
            if (epgChannel != null) this._NodesMap[epgChannel] = node;
            // The bounds are reset before probing so a channel without an archive leaves both at
            // 0. They are kept only when the probe moved begin away from DateTime.MinValue.
            this._ArchiveBeginUtcSec = 0;
            this._ArchiveEndUtcSec = 0;
            if (epgChannel != null) {
                DateTime probeBegin = DateTime.MinValue, probeEnd = DateTime.MinValue;
                HybridTimeShift.GetArchiveBounds(epgChannel.OrigenalChannel, ref probeBegin, ref probeEnd);
                if (probeBegin != DateTime.MinValue) {
                    this._ArchiveBeginUtcSec = EpgEvent.DataTime2Seconds(probeBegin);
                    this._ArchiveEndUtcSec = EpgEvent.DataTime2Seconds(probeEnd);
                }
            }
            this.CreateListAndRefreshView(isSearch);
        }
        public void CreateListAndRefreshView(bool isSearch)
        {
            // While a filtered search is active the searcher's item list is left untouched and
            // only the view is refreshed. Otherwise the items are rebuilt from CurrentEpgChannel2
            // and the empty mode is checked again.
            if (!this.IsSearchInFilterMode)
            {
                EpgEventItemModel.EpgEventItemModelParams epgEventItemModelParams = new EpgEventItemModel.EpgEventItemModelParams(this.ListStateAndBackground, this, 
                   this.LanguageID, this);
                this.ItemsList.CreateList(this.CurrentEpgChannel2, epgEventItemModelParams);
                this.SetEmptyModeIfNeed();
            }
            this._View.RefreshList(isSearch);
        }
        private void SetEmptyModeIfNeed()
        {
            if (this.ItemsList.Count == 0)
            {
                // The EpgList_ShowWaiting customization flag chooses between the Waiting and
                // NoEvents modes.
                this.EventsMode = CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.EpgList_ShowWaiting) ? EEventsMode.Waiting : EEventsMode.NoEvents;
                // A view that cannot show an empty state gets one fake day-header item carrying
                // the localized text. Count is then 1 while the mode stays non-Normal, which still
                // blocks GotoUtcTime.
                if (!this._View.IsSupportEmptyNode()) {
                    EpgEventItemModel.EpgEventItemModelParams epgEventItemModelParams = new EpgEventItemModel.EpgEventItemModelParams(this.ListStateAndBackground, this, this.LanguageID, this);
                    this.ItemsList.Add(this.ItemsList.ItemFactory.CreateItem(epgEventItemModelParams, EpgEvent.CreateFakeEventForDayHeader(g.GetString(
                        this.EventsMode == EEventsMode.Waiting ? "Waiting" : "No EPG events" ))));
                }
            }
            else
            {
                this.EventsMode = EEventsMode.Normal;
            }

        }
        public void ApplyList(List<EpgEventItemModel> items, Dictionary<EPG.Data.EpgChannel, ChList.Node> nodesMap)
        {
            // Shows a prebuilt list that can span several channels. The caller's map replaces the
            // node map so each item's channel can still be opened.
            this._NodesMap = nodesMap;
            this._ItemsList.ApplyList(items);
            // Both cached bounds become the converted DateTime.MinValue; IsArchive uses cached
            // bounds only when begin is positive.
            this._ArchiveBeginUtcSec = this._ArchiveEndUtcSec = EpgEvent.DataTime2Seconds(DateTime.MinValue);
            this.SetEmptyModeIfNeed();
            this._View.RefreshList(false);
        }
        #endregion
        #region My public properties: _ItemsList, LanguageID, EventsMode, Searcher, IsSearchMode, IsFilterMode, IsSearchInFilterMode
        private EpgListItemModelsList _ItemsList = new EpgListItemModelsList();
        public BaseTypes.LanguageID LanguageID
        {
            get
            {
                // Read from the main storage on each access, so a language change takes effect on
                // the next rebuild.
                return EpgInstance.MainStorage.MainBaseDefaultLanguage;
            }
        }
        /// <summary>
        /// Links each shown EPG channel to the channel-list node it was opened from; lookups use
        /// the EpgChannel's equality.
        /// </summary>
        private Dictionary<EPG.Data.EpgChannel, ChList.Node> _NodesMap = new Dictionary<EPG.Data.EpgChannel, ChList.Node>();

        public bool IsSearchMode
        {
            get
            {
                return this._Searcher._bSearchMode;
            }
        }
        public EpgListBaseSearcher Searcher { get { return this._Searcher; } }
        public bool IsFilterMode
        {
            get { 
                return this._Searcher.IsFilterMode;
            }
        }

        public bool IsSearchInFilterMode
        {
            get
            {
                // True only when filter mode and search mode are both on. The searcher then owns
                // the item list, and IsArchive probes the bounds for each channel.
                return this._Searcher.IsFilterMode && this._Searcher._bSearchMode;
            }
        }
        EpgListBaseSearcher _Searcher;
        public EpgListItemModelsList ItemsList
        {
            get
            {
                return this._ItemsList;
            }
        }
        #endregion
        #region Archive
        private bool _bOnSelectedChannelChangedAdded = false;
        /// <summary>
        /// A DVB channel node takes its EPG channel from the screenshot sample or from global
        /// storage, or gets a new EpgChannel with a null second argument when storage has none. Any
        /// other node type leaves the channel null, so the list comes out empty. The list then
        /// moves to the current UTC time, centred.
        /// </summary>
        private void ApplyCurrentChannel(ChList.Node node, bool sameFolder)
        {
            EPG.Data.EpgChannel epgChannel = null;
            this._Searcher.OnSetChannel(node);
            this._ConstructorParamNode = node;
            bool hasEvents = false;
            if (node != null && node.Type == ChList.Node.EType.DVB_Channel)
            {
                if (GlobalCPC.bScreenShortModeHideCaptions)
                {
                    epgChannel = ScreenShotSamples.MyEpgChannel;
                }
                else
                {
                    epgChannel = EpgInstance.MainStorage.FindGlobal(node.Channel.m_ID);
                    if (epgChannel == null)
                    {
                        epgChannel = new EPG.Data.EpgChannel(node.Channel, null);
                    }
                }
                hasEvents = epgChannel != null && epgChannel.GetEventsOrArchiveTimeline().Events.Count > 0;
            }
            // A node without events opens the guide only when the selection left the folder;
            // same-folder changes stay in this list.
            if (!hasEvents && !sameFolder)
            {
                UIC.Actions.Items.SwitchToGuide.ShowGuide(true);
            }
            this.SetEventsList(epgChannel, this.IsSearchMode, node);
            this.GotoUtcTime(DateTime.UtcNow, true, true, EEnsureVisibleMode.Center);
        }
        /// <summary>
        /// Handler for the window's channel selection. Errors are logged and swallowed so they do
        /// not propagate into the selection event.
        /// </summary>
        private void OnSelectedChannelChanged(bool sameFolder)
        {
            try
            {
                ChList.Node node = this.OwnerAppWindow.ChannelListState.CurrentNode;
                this.ApplyCurrentChannel(node, sameFolder);
            }
            catch (Exception exception) { CPC.UILog.Log("EpgList on select Error! " + exception.ToString()); }
        }
        public void MMTVRefresh()
        {
            // Reloads the window's current node with sameFolder true, so it never switches to the
            // guide.
            this.OnSelectedChannelChanged(true);
        }
        #endregion
        #region Click
        public override void Click(ListItemBaseModel item, EClickSource eClickSource)
        {
            EpgEventItemModel sel = item as EpgEventItemModel;
            // Items that are not event items, or that have no EPG channel, are ignored.
            if (sel == null) return;
            EPG.Data.EpgChannel ch = sel.EpgChannel;
            if (ch == null) return;
            this._MenuChannel = ch.OrigenalChannel;
            this._MenuEvent = sel != null ? sel.Event : null;
            // A custom handler receives every click, day headers included. Without one, day
            // headers do nothing.
            if (this.OnCustomClick != null)
            {
                
                this.OnCustomClick(ch, this._MenuEvent);
            }
            else if (!this._MenuEvent.IsFakeEventForDayHeader)
            {
                switch (eClickSource)
                {
                    case EClickSource.KeyboardShortOK:
                    case EClickSource.ShortTouch:
                        BaseTypes.EpgEventText text = this._MenuEvent.GetDefaultEpgText(this.LanguageID);
                        string str = EpgFunctions.GetEventFullDescriptionForList(this._MenuEvent, text).Trim();
                        // An event that has already started opens directly when it has neither a
                        // caption nor a description. Otherwise its description is shown first and
                        // the channel opens from the message box callback. A future event shows
                        // the short action list instead.
                        if (this._MenuEvent.UtcTimeAsDT <= DateTime.UtcNow)
                        {
                            if (string.IsNullOrEmpty(str) && string.IsNullOrEmpty(text.Caption)) this.OpenArchiveChannel(ch, this._MenuEvent);

                            else
                            {
                                MessageBox.ShowMessageBox(text.Caption, str, delegate() {
                                    this.OpenArchiveChannel(ch, this._MenuEvent);
                                }, this.OwnerAppWindow);
                            }
                        }
                        else
                        {
                            this.ShowDialogMenu(this._MenuEvent);
                        }
                        break;
                    case EClickSource.KeyboardLongOK:
                        // A long OK opens the EPG tools menu in the left panel.
                        this.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.EpgToolsMenu_List));
                        break;
                    case EClickSource.LongTouch2:
                    case EClickSource.RightKey:
                        if (eClickSource == EClickSource.KeyboardLongOK && GlobalCPC.IsWin32WindowsCpcPlatform) return;
                        // A right key or second long touch opens the full context menu for the
                        // clicked event.
                        this.ShowContextMenu(false, _MenuEvent);
                        break;
                }
            }
        }


        #endregion
        #region show dialog menu
        private void ShowContextMenu(bool onlyContextMenuOfEvent, EPG.Data.EpgEvent ev)
        {
            // Built asynchronously on the UI thread. The event travels in
            // TagForResultOrSecondParam so the menu generators act on it, and the menu is anchored
            // to the view object.
            Sync.UIRunAsync(delegate()
            {
                DlgPanelInitParams initParams = new DlgPanelInitParams();
                initParams.TagForResultOrSecondParam = ev;
                UicMenuItemList menuList = new UicMenuItemList(this.OwnerAppWindow);
                if (onlyContextMenuOfEvent) GenEpgContextMenus.CreateEpgShortListMenu(initParams, menuList, true);
                else GenEpgContextMenus.CreateEpgListMenu(initParams, menuList, true);
                Menus.ShowContextMenu(menuList, this.OwnerAppWindow, BaseEngine.GraphID.Current(), this._View.GetViewObject(), null);
            });
        }

        private void ShowDialogMenu(EPG.Data.EpgEvent ev)
        {
           
            Sync.UIRunAsync(delegate()
            {
                DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams();
                dlgPanelInitParams.TagForResultOrSecondParam = ev;
                UicMenuItemList list = new UicMenuItemList(this.OwnerAppWindow);
                GenEpgContextMenus.CreateEpgShortListMenu(dlgPanelInitParams, list, true);
                // The item texts are copied in menu order, and picking index n raises the action
                // of the n-th menu item. Both lists must therefore keep the same order.
                List<string> items = new List<string>();
                foreach (UicMenuItem item in list)
                {
                    items.Add(item.Text);            

                }
                PlatformDialogs.ShowCustomListDlg(items, -1, "", new IPlatformDialogs.SelectItemEventHandler((n)=> {
                    list[n].RaiseAction(n);
                   }), false);
            });
        }

        public void OpenArchiveChannel(EPG.Data.EpgChannel epgChannel, EPG.Data.EpgEvent ev)
        {
            // Leaves EPG mode and hides the side panels before switching channel.
            this.OwnerAppWindow.ChannelListState.SetEpgMode(false);
            this.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoneExtOrRadio, new DlgPanelInitParams());
            ChList.Node node;
            if (this._NodesMap.TryGetValue(epgChannel, out node)) 
            {
                // When the event ends inside the archive window, playback is requested from the
                // event's start time. Otherwise the node is set without a start time.
                if (this.IsArchive(epgChannel.OrigenalChannel, ev)) 
                {
                    SetChannelParams setChannelParams = new SetChannelParams(node, false);
                    setChannelParams.utcTime = ev.UtcTimeAsDT;
                    CPC.Engines.Main.SetCurrentChannel(setChannelParams);
                }
                else
                {
                    CPC.Engines.Main.SetCurrentChannel(new SetChannelParams(node, false));
                }
            }
            else
            {
                // Channels missing from the node map play only the error sound.
                UiSounds.PlayError();
            }
        }


        #endregion
        #region Command

        public void DoSearch(string text, bool fromBegin)
        {
            this._Searcher.DoSearch(text, fromBegin);
        }
        /// <summary>
        /// Returns true for handled commands. The last four listed commands, and any other value,
        /// fall through to false. Now returns whether the list could move to the current time.
        /// </summary>
        public bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            switch (cmd)
            {
                case EUICSimpleCommands.DisableSearchMode:
                    _Searcher._bSearchMode = false;
                    return true;
                case EUICSimpleCommands.SearchMode:
                    _Searcher._bSearchMode = true;
                    return true;
                case EUICSimpleCommands.Now:
                    return this.GotoUtcTime(CrossPlatformCpp.ChannelTime.UtcNow(), true, true, EEnsureVisibleMode.Center);
                case EUICSimpleCommands.Focus:
                    this.DoRequestFocus();
                    return true;
                case EUICSimpleCommands.UpdateEpgAfterSetLanguage:
                    this.CreateListAndRefreshView(false);
                    return true;
                case EUICSimpleCommands.UpdateSchedulerList:
                    this.ItemsList.UpdateRecordInterval(this.CurrentEpgChannel2);
                    if (this.OnUpdateRecordIntervals != null) this.OnUpdateRecordIntervals();
                    return true;
                case EUICSimpleCommands.Epg_UpdateDescription:
                    // Runs on the UI thread under a lock on this instance. The description flag is
                    // shared by all event items, and the list is rebuilt only while real events
                    // are shown.
                    Sync.UIRunAsync(delegate()
                    {
                        lock (this)
                        {
                            EpgEventItemModel.g_bNeedDescription = EpgGridSettings.ShowDescription;
                            if (this.EventsMode == EEventsMode.Normal)
                            {
                                this._View.UpdateShowDescription2(EpgEventItemModel.g_bNeedDescription);
                                
                                this.CreateListAndRefreshView(false);
                            }
                        }
                    });
                    return true;

                case EUICSimpleCommands.NowWithoutBeep:;
                    break;
                case EUICSimpleCommands.Equalizer:
                    break;

                case EUICSimpleCommands.ApplyVisualization:
                    break;
                
                case EUICSimpleCommands.Timeshift:
                    break;
            }
            return false;
        }
        public void DoRequestFocus()
        {
            this._View.DoRequestFocus();
        }

        /// <summary>
        /// Outside filtered search it ignores channel and uses the cached bounds, answering false
        /// when begin is 0. In filtered search the items may come from several channels, so the
        /// bounds are probed for the given channel. The test is inclusive on the event's end
        /// second: with bounds 1000..5000, an end at 5000 counts as archive and an end at 5001 does
        /// not.
        /// </summary>
        public bool IsArchive(BaseTypes.Channel channel, EPG.Data.EpgEvent ev)
        {
            if (!this.IsSearchInFilterMode)
            {
                if (this._ArchiveBeginUtcSec > 0)
                {
                    int end = ev.UtcEndTimeSec;
                    return end >= _ArchiveBeginUtcSec && end <= _ArchiveEndUtcSec;
                }
            }
            else
            {
                if (channel != null)
                {
                    DateTime probeBegin = DateTime.MinValue, probeEnd = DateTime.MinValue;
                    HybridTimeShift.GetArchiveBounds(channel, ref probeBegin, ref probeEnd);
                    if (probeBegin != DateTime.MinValue)
                    {
                        int _ArchiveBeginUtcSec = EpgEvent.DataTime2Seconds(probeBegin);
                        int _ArchiveEndUtcSec = EpgEvent.DataTime2Seconds(probeEnd);
                        int end = ev.UtcEndTimeSec;
                        return end >= _ArchiveBeginUtcSec && end <= _ArchiveEndUtcSec;
                    }
                }
            }
            return false;
        }
        #endregion
        #region Context Menu API
        public GenEpgContextMenus.EpgContextMenuParams GetEpgContext()
        {
            // The right-tapped item wins over the selection. With no selected event item, the
            // channel falls back to CurrentEpgChannel2 and the event is null.
            GenEpgContextMenus.EpgContextMenuParams NTT = new GenEpgContextMenus.EpgContextMenuParams();
            // The item list's record intervals are passed through to the menu.
            NTT.SchedulerTimeIntervals = this.ItemsList._RecordInterval;
            if (this._LastRightTapped != null)
            {
                NTT.EpgChannel2 = this._LastRightTapped.EpgChannel;
                NTT.EpgEvent = this._LastRightTapped.Event;
            }
            else
            {
                EpgEventItemModel current = (this.ListStateAndBackground.SelectedItem as EpgEventItemModel);
                NTT.EpgChannel2 = (current == null) ? this.CurrentEpgChannel2 : current.EpgChannel;
                NTT.EpgEvent = this.GetCurrentEvent();
            }
            // The channel node stays null when there is no channel or it is not in the map.
            if (NTT.EpgChannel2 != null) this._NodesMap.TryGetValue(NTT.EpgChannel2, out NTT.ChannelNode);
            NTT.LanguageID = this.LanguageID;
            return NTT;
        }
        /// <summary>
        /// Always reports success, even when the channel is unmapped and only the error sound
        /// plays.
        /// </summary>
        public bool OpenChannel(EPG.Data.EpgChannel epgCh, EPG.Data.EpgEvent ev)
        {
            this.OpenArchiveChannel(epgCh, ev); return true;
        }
        private EPG.Data.EpgEvent GetCurrentEvent()
        {
            EpgEventItemModel current = (this.ListStateAndBackground.SelectedItem as EpgEventItemModel);
            if (current == null) return null;
            return current.Event;
        }
        #endregion
        #region Key Action
        /// <summary>
        /// Created on the first key press for which the view supplies an owner, then kept.
        /// </summary>
        private BaseListKeyImp _BaseListKeyImp = null;
        public override bool OnKeyPress(UICKeyEventArgs args)
        {
            // Order: base handling, then the toolbar key, then list navigation, then the toolbar
            // key sink.
            if (base.OnKeyPress(args))
                return true;
            BaseListKeyImp.IBaseListKeyImpOwner owner = this._View.GetBaseListKeyImpOwnerOrNull();
            if (this._BaseListKeyImp == null && owner != null)
            {
                this._BaseListKeyImp = new BaseListKeyImp(this.OwnerAppWindow, owner, false, false);
            }
            // The toolbar key is Left when Options.RightMenuMode is set and Right otherwise. It is
            // consumed on both press and release, but only the press requests focus.
            if (args.Key == (Options.RightMenuMode ? MyKeycode.DpadLeft : MyKeycode.DpadRight))
            {
                if (args.bIsDown)
                {
                    if (this.OnRequestFocusOnToolBar != null) this.OnRequestFocusOnToolBar();
                }
                return true;
            }

            // The list keys are handled only when the view supplies an owner.
            if (this._BaseListKeyImp != null && owner != null && this._BaseListKeyImp.OnKeyPress(args, owner.IBaseListKeyImpOwner_GetCurrentItemIndex(), owner.IBaseListKeyImpOwner_GetItemCount()))
                return true;

            // Fallback for the arrows and the focus key. All three are consumed on press and
            // release but act only on press. The arrow reserved for the toolbar never reaches this
            // point.
            if (this.UIKeyEvent != null)
            {
                switch (args.Key)
                {
                    case MyKeycode.DpadRight:
                        if (args.bIsDown) this.UIKeyEvent.IUIKeyEvent_OnRight(); return true;
                    case MyKeycode.DpadLeft:
                        if (args.bIsDown) this.UIKeyEvent.IUIKeyEvent_OnLeft(); return true;
                    case MyKeycode.Focus:
                        if (args.bIsDown) this.UIKeyEvent.IUIKeyEvent_OnFocus(); return true;
                }
            }
            return false;
        }
        #endregion
        #region GotoCurrentDateAndTime

        public DateTime GetMarkerUtcTimeOrMin()
        {
            // DateTime.MinValue means no item is marked.
            EpgEventItemModel item = this.ListStateAndBackground.MarkedItem as EpgEventItemModel;
            if (item != null)
            {
                return item.Event.UtcTimeAsDT;
            }
            return DateTime.MinValue;
        }
        public bool GotoUtcTime(DateTime utc, bool nearIsGood, bool setMark, EEnsureVisibleMode evm = EEnsureVisibleMode.MakeVisible)
        {
            // Fails when the list shows no real events or has no view. Outside filtered search it
            // also fails when the current channel has no timeline.
            if (this.EventsMode != EEventsMode.Normal) return false;
            if (this._View == null) return false;
            if (!this.IsSearchInFilterMode)
            {
                EPG.Data.EpgChannel epgCh = this.CurrentEpgChannel2;
                if (epgCh == null || epgCh.GetEventsOrArchiveTimeline() == null) return false;
            }
            EpgEventItemModel item;
            // With nearIsGood the closest event is accepted when none covers utc exactly.
            int index = this.ItemsList.FindItemByTime(utc, out item, nearIsGood);
            // The second argument tells whether no item was found.
            if (setMark) this.ListStateAndBackground.OnMarkedItem(item, item == null);
            this.ListStateAndBackground.OnSelect(item, true);
            // The result is whatever the view returns for selecting that index.
            return this._View.SetSelectedItem(index, evm);
        }
        #endregion
        #region --- IEpgListBaseSearcherOwner ---
        /// <summary>
        /// Explicit interface member that forwards item clicks into Click.
        /// </summary>
        void IListItemBaseModelClickReceiver.OnItemClickFromItem(ListItemBaseModel p, EClickSource eClickSource) { this.Click(p, eClickSource); }
        
        public UIC.AppWindows.AppWindow IEpgListBaseSearcherOwner_OwnerAppWindow
        {
            get { return this.OwnerAppWindow; }
        }

        public EpgChannel IEpgListBaseSearcherOwner_CurrentEpgChannel
        {
            get { return this.CurrentEpgChannel2; }
        }

        #endregion
        #region GotoUtcTime
        public DateTime GetCurrentUtcTime() {
            // Returns the selected event's start time, or DateTime.MinValue when no event item is
            // selected.
            EpgEventItemModel item = this.ListStateAndBackground.SelectedItem as EpgEventItemModel;
            if (item != null) return item.Event.UtcTimeAsDT;
            return DateTime.MinValue;
        }
        public bool GotoUtcTime(ChList.Node current, List<ChList.Node> nodes, BaseTypes.ChannelID resultChannelID, DateTime utc) {

            BaseTypes.Channel b = this.IEpgListBaseSearcherOwner_CurrentEpgChannel != null ? this.IEpgListBaseSearcherOwner_CurrentEpgChannel.OrigenalChannel : null;
            // A search result on another channel, or a missing current channel, switches the
            // window to the first DVB node in nodes with that ID. The current node is used when
            // none matches.
            if (b == null || resultChannelID.CompareIDes(b.m_ID) != 0) {  // изменилась запись epg!
                foreach (ChList.Node node in nodes) {
                    if (node.Type == ChList.Node.EType.DVB_Channel) {
                        if (node.Channel.m_ID.CompareIDes(resultChannelID) == 0) {
                            current = node;
                            break;
                        }
                    }
                }
                this.OwnerAppWindow.ChannelListState.Set2(current, false, false);
            }
            // Moves to the exact time (nearIsGood false) and marks the found item.
            return GotoUtcTime(utc, false, true);
        }
        #endregion
    }
}
