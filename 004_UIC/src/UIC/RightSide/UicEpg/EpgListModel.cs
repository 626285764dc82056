/*
 * Model behind a single-channel EPG event list: it follows the channel selected in the owner
 * window, builds item models for that channel's events, works out the channel's archive window,
 * and turns clicks and keys into popups, menus and channel switches. The constructor creates the
 * searcher and view, AfterCreate subscribes to channel selection and registers the model as the
 * context-menu API, and OnBeforeDestroy undoes both. A selection change runs
 * OnSelectedChannelChanged, ApplyCurrentChannel, SetEventsList and CreateListAndRefreshView, then
 * jumps to the current time. In search-in-filter mode the items arrive through ApplyList instead,
 * and _NodesMap links each listed EpgChannel to its channel-list node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIC.UIElementModels.List;
using CPC.Loc;
using UIC.Actions;
using UIC.AppWindows;
using UIC.PlatformDepended;
using CPC;
using CPC.Engines;
using CPC.Customization;
using CPC.PlatformDepended;
using BaseEngine;
using UIC.DialogPanels;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels;
using UIC.ChannelList;
using EPG.Data;
using NoPCL;

namespace UIC.RightSide.UicEpg
{
	/// <summary>
	/// Implements the context-menu, click-receiver and searcher-owner interfaces so those parts
	/// call back into this model.
	/// </summary>
	public class EpgListModel : BaseListModel, GenEpgContextMenus.IEpgUIContextMenuApi, 
				IListItemBaseModelClickReceiver,
				EpgListBaseSearcher.IEpgListBaseSearcherOwner
	{
		#region Public API
		public IEpgListView View { get { return _View; } }
		public EpgListItemModelsList ItemsList { get { return _ItemsList; } }

		public enum EIntegrationMode { NormalGuide, InPlaceOfLeftMenu, RightGuide }
		public event OnItemSelectHandler OnItemSelect;
		public delegate void OnItemSelectHandler(EpgEvent ev);
		public event OnCustomClickHandler OnCustomClick;
		public delegate void OnCustomClickHandler(EpgChannel ch, EpgEvent ev);
		public event OnUpdateRecordIntervalsHandler OnUpdateRecordIntervals;
		public delegate void OnUpdateRecordIntervalsHandler();
		public enum EEventsMode { Normal, NoEvents, Waiting }

		public BaseTypes.LanguageID LanguageID { get { return EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage; } }
		public bool IsSearchMode { get { return _Searcher._bSearchMode; } }
		public EpgListBaseSearcher Searcher { get { return _Searcher; } }
		public bool IsFilterMode { get { return _Searcher.IsFilterMode; } }
		/// <summary>
		/// True only when filter and search are both on; in that state the items come from
		/// ApplyList and CreateListAndRefreshView does not rebuild them.
		/// </summary>
		public bool IsSearchInFilterMode { get { return _Searcher.IsFilterMode && _Searcher._bSearchMode; } }
		#endregion

		#region Fields
		private IEpgListView _View;
		public EpgChannel CurrentEpgChannel2;
		private EpgEvent _MenuEvent;
		private BaseTypes.Channel _MenuChannel;
		private EpgListItemModelsList _ItemsList = new EpgListItemModelsList();
		/// <summary>
		/// After SetEventsList it holds at most the current channel; ApplyList replaces it with the
		/// caller's whole map. A missing channel makes OpenArchiveChannel play an error sound.
		/// </summary>
		private Dictionary<EpgChannel, ChList.Node> _NodesMap = new Dictionary<EpgChannel, ChList.Node>();
		private ChList.Node _ConstructorParamNode;
		private EIntegrationMode _IntegrationMode;
		private EpgListBaseSearcher _Searcher;
		/// <summary>
		/// Archive window of the current channel, in DataTime2Seconds units; 0 means no archive was
		/// found, and IsArchive only trusts these when the begin value is above 0.
		/// </summary>
		public int _ArchiveBeginUtcSec;
		public int _ArchiveEndUtcSec;
		public EEventsMode EventsMode;
		public bool bDestroing = false;
		/// <summary>
		/// Takes priority over the selected item in GetEpgContext; cleared when selection moves to
		/// another item and whenever the list is rebuilt.
		/// </summary>
		EpgEventItemModel _LastRightTapped = null;
		public SimpleEventHandler OnRequestFocusOnToolBar;
		public IUIKeyEvent UIKeyEvent;
		private UIC.UIElementModels.BaseListKeyImp _BaseListKeyImp;
		#endregion

		#region Construction и destruction
		public EpgListModel(AppWindow appWindow, UIElementModels.IGroup group, EIntegrationMode im, ChList.Node node)
		{
			this.OwnerAppWindow = appWindow;
			_Searcher = new EpgListSearcher_Mask(this);

			ListStateAndBackground.ItemSelected += new ListStateAndBackground.ItemSelectHandler(ListStateAndBackground_ItemSelected);

			// The searcher type depends on the platform; the one assigned here is the one the rest
			// of the model uses.
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcProject.MyMedia)
				_Searcher = new EpgListSearcher_Mask(this);
			else
				_Searcher = new EpgListSearcher_Finder(this);

			_IntegrationMode = im;
			_ConstructorParamNode = node;
			// The view is told whether it is embedded, meaning any integration mode other than
			// NormalGuide.
			_View = UIElementModels.UIElementModelsViewCreator.Factory.CreateEpgListView(this, group, _IntegrationMode != EIntegrationMode.NormalGuide);
		}
		
		/// <summary>
		/// Forwards the selected event to OnItemSelect, or null when the selected item is not an
		/// event item.
		/// </summary>
		void ListStateAndBackground_ItemSelected(ListItemBaseModel ev)
		{
			//Если мы перешли на другой элемент, то даже если меню было открыто - его надо закрыть, тк 
			//не означают какой элемент вибран. Тк после закрытия меню, элемент остается не выбранным.
			if(_LastRightTapped != ev)
				_LastRightTapped = null;
			
			if(OnItemSelect != null)
				OnItemSelect.Invoke(ev is EpgEventItemModel ? (ev as EpgEventItemModel).Event : null);
		}
		
		/// <summary>
		/// Stores null for items that are not event items, which makes GetEpgContext fall back to
		/// the selection.
		/// </summary>
		internal override void OnRightTapped(ListItemBaseModel item)
		{
			_LastRightTapped = item as EpgEventItemModel;
		}

		public object GetViewObject() 
		{
			return _View.GetViewObject(); 
		}

		public void InitToolbar(IUIKeyEvent keyEvents, SimpleEventHandler focusOnToolbar)
		{
			this.UIKeyEvent = keyEvents;
			this.OnRequestFocusOnToolBar = focusOnToolbar;
		}

		bool _bOnSelectedChannelChangedAdded;
		/// <summary>
		/// Must run after construction; the flag lets OnBeforeDestroy unsubscribe only when the
		/// subscription was actually made.
		/// </summary>
		public void AfterCreate()
		{
			OwnerAppWindow.ChannelListState.SelectedChanged +=
				new AppWindowChannelListStates.ChannelListState.SelectedChangedHandler(OnSelectedChannelChanged);
			_bOnSelectedChannelChangedAdded = true;
			// A node passed to the constructor wins over the window's current node.
			ChList.Node defCurrentNode = _ConstructorParamNode != null ? _ConstructorParamNode :
				OwnerAppWindow.ChannelListState.CurrentNode;
			ApplyCurrentChannel(defCurrentNode, true); 

			//На случай если клавиатурный фокус установлен на окно 
			//(через интеграцию с левой панелью, например):
			if (!SendSimpleCommand(EUICSimpleCommands.Now))
				OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.BackFocusToMenuPanel);

			// Only one list can be registered as the context-menu API at a time; OnBeforeDestroy
			// clears it.
			GenEpgContextMenus.EpgUIContextMenuApi = this;
                        
		}

        public void OnBeforeDestroy()
		{
			bDestroing = true;
			GenEpgContextMenus.EpgUIContextMenuApi = null;
			if (_bOnSelectedChannelChangedAdded)
				OwnerAppWindow.ChannelListState.SelectedChanged -=
					new AppWindowChannelListStates.ChannelListState.SelectedChangedHandler(OnSelectedChannelChanged);
			// The view is notified last, after the model has detached itself from global and
			// window events.
			_View.OnBeforeDestroyView();
		}
		#endregion

		/// <summary>
		/// Only the EPG channel and node are used; ch is ignored.
		/// </summary>
		public void Update(BaseTypes.Channel ch, EpgChannel epgChannel, ChList.Node node)
		{
			SetEventsList(epgChannel, false, node);
		}

		#region Methods
		/// <summary>
		/// A null node falls back to the last stored node. The map, right-tap and archive bounds
		/// are reset first so nothing from the previous channel survives the rebuild.
		/// </summary>
		public void SetEventsList(EpgChannel epgChannel, bool isSearch, ChList.Node node)
		{
			if (node == null)
				node = _LastSetEventsListNode;
			CurrentEpgChannel2 = epgChannel;
			_LastRightTapped = null;
			_NodesMap.Clear();

			if (epgChannel != null)
				_NodesMap[epgChannel] = node;
			
			_ArchiveBeginUtcSec = 0;
			_ArchiveEndUtcSec = 0;
			if (epgChannel != null)
			{
				DateTime archStart = DateTime.MinValue;
				DateTime archEnd = DateTime.MinValue;
				// If the start bound comes back still MinValue, both bounds stay 0 and no event of
				// this channel counts as archive.
				CPC.Engines.HybridTimeShift.GetArchiveBounds(epgChannel.OrigenalChannel, ref archStart, ref archEnd);
				if (archStart != DateTime.MinValue)
				{
					_ArchiveBeginUtcSec = EpgEvent.DataTime2Seconds(archStart);
					_ArchiveEndUtcSec = EpgEvent.DataTime2Seconds(archEnd);
				}
			}

			CreateListAndRefreshView(isSearch);
		}

		/// <summary>
		/// In search-in-filter mode only the view is refreshed, keeping the items supplied by
		/// ApplyList.
		/// </summary>
		public void CreateListAndRefreshView(bool isSearch)
		{
			if (!IsSearchInFilterMode)
			{
				EpgEventItemModel.EpgEventItemModelParams p = new EpgEventItemModel.EpgEventItemModelParams(
					ListStateAndBackground, this, LanguageID, this);
				_ItemsList.CreateList(CurrentEpgChannel2, p);
				SetEmptyModeIfNeed();
			}
			_View.RefreshList(isSearch);
		}

		/// <summary>
		/// An empty list picks Waiting or NoEvents from a customization flag. Views without
		/// empty-node support get one fake day-header item carrying the message, so Count becomes 1
		/// while EventsMode stays non-Normal and GotoUtcTime refuses to move.
		/// </summary>
		private void SetEmptyModeIfNeed()
		{
			if (_ItemsList.Count == 0)
			{
				EventsMode = CpcEnginesCustomManager.Current.GetDefault_BoolValue(CPC.Customization.ECpcBool.EpgList_Waitning) ?
					EEventsMode.Waiting : EEventsMode.NoEvents;
				if (!_View.IsSupportEmptyNode())
				{
					EpgEventItemModel.EpgEventItemModelParams p = new EpgEventItemModel.EpgEventItemModelParams(
						ListStateAndBackground, this, LanguageID, this);
					_ItemsList.Add(_ItemsList.ItemFactory.CreateItem(p,
						EpgEvent.CreateFakeEventForDayHeader(g.GetString((EventsMode == EEventsMode.Waiting ?
						"Waiting" : "No EPG events")))));
				}
			}
			else
				EventsMode = EEventsMode.Normal;
		}

		/// <summary>
		/// Archive bounds are reset here; in search-in-filter mode IsArchive looks up each
		/// channel's own bounds instead.
		/// </summary>
		public void ApplyList(List<EpgEventItemModel> items, Dictionary<EpgChannel, ChList.Node> nodesMap)
		{
			_NodesMap = nodesMap;
			_ItemsList.ApplyList(items);
			_ArchiveBeginUtcSec = _ArchiveEndUtcSec = EpgEvent.DataTime2Seconds(DateTime.MinValue);
			SetEmptyModeIfNeed();

			_View.RefreshList(false);
		}

		/// <summary>
		/// Only Channel-type nodes produce an EpgChannel; any other node leads to a null channel
		/// and an empty or waiting list. A channel unknown to storage gets a fresh EpgChannel so
		/// the list can still be built.
		/// </summary>
		private void ApplyCurrentChannel(ChList.Node node, bool sameFolder)
		{
			EpgChannel epgChannel = null;
			_Searcher.OnSetChannel(node);
			_ConstructorParamNode = node;
			bool bIsFilled = false;
			if (node != null && node.Type == ChList.Node.EType.Channel)
			{
				if (CPC.Customization.GlobalCPC.bScreenShortModeHideCaptions)
				{
					epgChannel = ScreenShotSamples.MyEpgChannel;
				}
				else
				{
					epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(node.Channel.m_ID);

					if (epgChannel == null)
					{
                        epgChannel = new EpgChannel(node.Channel, null);
					}


				}
				bIsFilled = epgChannel != null && epgChannel.GetEventsOrArchiveTimeline().Events.Count > 0;
			}

			// The guide is shown only when the new channel has no events and the change came from
			// another folder; a same-folder change never triggers it.
			if (!bIsFilled && !sameFolder)
			{
				Actions.Items.SwitchToGuide.ShowGuide(true);
			}
			SetEventsList(epgChannel, IsSearchMode, node);
			// After every rebuild the list jumps to the event at the current time, centered.
			GotoUtcTime(DateTime.UtcNow, true, true, UIC.Helpers.EEnsureVisibleMode.Center);
		}

		/// <summary>
		/// Exceptions are logged and swallowed, so a failure here never propagates back into the
		/// channel-list selection code.
		/// </summary>
		void OnSelectedChannelChanged(bool sameFolder)
		{
			try
			{
				ChList.Node node = OwnerAppWindow.ChannelListState.CurrentNode;
				ApplyCurrentChannel(node, sameFolder);
			}
			catch (Exception ex) { CPC.UILog.Log("EpgList on select Error! " + ex.ToString()); }
		}

		/// <summary>
		/// Treated as a same-folder change so the refresh never switches to the guide.
		/// </summary>
		public void MMTVRefresh()
		{
			OnSelectedChannelChanged(true);
		}

		#region IListItemBaseModelClickReceiver Members

		/// <summary>
		/// Non-event items and events without a channel are ignored; otherwise the channel and
		/// event are stored for menu actions before dispatching on the click source.
		/// </summary>
		public override void Click(ListItemBaseModel item, EClickSource eClickSource)
		{
			EpgEventItemModel pim = item as EpgEventItemModel;
			if (pim == null)
				return;
			EpgChannel ch = pim.EpgChannel;
			if (ch == null)
				return;
            _MenuChannel = ch.OrigenalChannel;			
            
			_MenuEvent = pim != null ? pim.Event : null;

			// A custom click handler replaces all default handling, including for day-header
			// items.
			if (OnCustomClick != null)
			{
				OnCustomClick(ch, _MenuEvent);
				return;
			}

            if (_MenuEvent.IsFakeEventForDayHeader)
                return;

			//Мышь, Dpad-Center:
            switch(eClickSource)
			{
                case EClickSource.KeyboardShortOK:
                case EClickSource.ShortTouch:
				{
                    // Events that start at or before now get a popup whose OK opens the archive,
                    // or open directly when both description and caption are empty; later events
                    // show the short action list.
                    EpgEventText eventText = _MenuEvent.GetDefaultEpgText(LanguageID);
                    string desc = "";
                    desc = EpgFunctions.GetEventFullDesriptionForList(_MenuEvent, eventText).Trim();
					//Если событие в прошлом - показать его описание:
					if (_MenuEvent.UtcTimeAsDT <= DateTime.UtcNow)
					{
						if (string.IsNullOrEmpty(desc) && string.IsNullOrEmpty(eventText.Caption))	
							OpenArchiveChannel(ch, _MenuEvent);
						else
							PopupDialogs.MessageBox.ShowMessageBox(eventText.Caption, desc, 
								() => OpenArchiveChannel(ch, _MenuEvent), OwnerAppWindow);
						return;
					}

					//Если событие в будущем - показать меню:
					ShowDialogMenu(_MenuEvent);
					return;
				}

				//Пункт "Дополнительные действия":
				case EClickSource.KeyboardLongOK:
                    {
                        // A long OK press opens the EPG tools menu in the left panel instead of a
                        // context menu.
                        OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, ERightSideMode.NoChange, 
                            new DlgPanelInitParams(LeftSide.EMenuMode.EpgToolsMenu_List));
						return;
                    }

				// Long touch and the right key leave the switch and get the full context menu.
				case EClickSource.LongTouch2:
				case EClickSource.RightKey:
					break;

				default:
					return;
			}
			//Долгое касание или правая кнопка - сразу показать контекстное меню:
			if (eClickSource == EClickSource.KeyboardLongOK && 
				CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
				return;
			ShowContextMenu(false, _MenuEvent);
		}

		/// <summary>
		/// Built asynchronously on the UI thread; the event travels to menu actions as
		/// TagForResultOrSecondParam.
		/// </summary>
		private void ShowContextMenu(bool onlyContextMenuOfEvent, EpgEvent ev)
		{
			Sync.UIRunAsync(() =>
			{
				DlgPanelInitParams p = new DlgPanelInitParams();
				p.TagForResultOrSecondParam = ev;
				UicMenuItemList menuList = new UicMenuItemList(OwnerAppWindow);
				if(onlyContextMenuOfEvent)
					GenEpgContextMenus.CreateEpgShortListMenu(p, menuList, true);
				else
					GenEpgContextMenus.CreateEpgListMenu(p, menuList, true);
				API.Menus.ShowContextMenu(menuList, OwnerAppWindow, GraphID.Current(), GetViewObject(), null, 0, 0);
			});
		}
		
		/// <summary>
		/// The short event menu is shown as a plain text list, and the chosen index n raises the
		/// action of the same menu item.
		/// </summary>
		private void ShowDialogMenu(EpgEvent ev)
    {
       Sync.UIRunAsync(() =>
       {
          DlgPanelInitParams p = new DlgPanelInitParams();
          p.TagForResultOrSecondParam = ev;
          UicMenuItemList menuList = new UicMenuItemList(OwnerAppWindow);
          GenEpgContextMenus.CreateEpgShortListMenu(p, menuList, true);

          List<string> l = new List<string>();
          foreach (UicMenuItem item in menuList)
             l.Add(item.Text);
          API.PlatformDialogs.ShowCustomListDlg(l, -1, "", (n) => menuList[n].RaiseAction(n), false);
       });
    }

    #endregion
		
		/// <summary>
		/// Leaves EPG mode and clears the side panels before switching channel, so playback appears
		/// in the content area.
		/// </summary>
		public void OpenArchiveChannel(EpgChannel epgChannel, EpgEvent ev)
		{
			OwnerAppWindow.ChannelListState.SetEpgMode(false);
			OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, 
				ERightSideMode.NoneExtOrRadio, new DlgPanelInitParams());

			ChList.Node node;
			if (_NodesMap.TryGetValue(epgChannel, out node))
			{
				ChList.Node nd = node;
				// Archive events start playback at the event start time; other events switch to
				// the channel live.
				if (IsArchive(epgChannel.OrigenalChannel, ev))
				{
						CPC.Engines.Main.SetCurrentChannel(new SetChannelParams(nd, false) { utcTime = ev.UtcTimeAsDT });
				}
				else
					CPC.Engines.Main.SetCurrentChannel(new SetChannelParams(nd, false));
			}
			else
				API.UiSounds.PlayError();
		}
		#endregion
		#region Search methods
		public void DoSearch(string text, bool fromBegin)
		{
			_Searcher.DoSearch(text, fromBegin);
		}
		#region IUIMainApi Members
		/// <summary>
		/// Returns true when the command was handled; Now returns GotoUtcTime's result, so it is
		/// false on an empty list, which AfterCreate uses to send focus back to the menu panel.
		/// </summary>
		public bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			switch (cmd)
			{
				case EUICSimpleCommands.DisableSearchMode: _Searcher._bSearchMode = false; return true;
				case EUICSimpleCommands.SearchMode: _Searcher._bSearchMode = true; return true;
				case EUICSimpleCommands.Now: return GotoUtcTime(CrossPlatformCpp.ChannelTime.UtcNow(), true, true, UIC.Helpers.EEnsureVisibleMode.Center);
				case EUICSimpleCommands.Focus: DoRequestFocus(); return true;
				case EUICSimpleCommands.UpdateEpgAfterSetLanguage: CreateListAndRefreshView(false); return true;
				case EUICSimpleCommands.UpdateSchedulerList: 
					ItemsList.UpdateRecordInterval(CurrentEpgChannel2);
					// Recomputes record intervals for the current channel, then notifies listeners
					// so marks can be redrawn.
					if (OnUpdateRecordIntervals != null) OnUpdateRecordIntervals(); return true;
                case EUICSimpleCommands.Epg_UpdateDescription:
                    // Runs later on the UI thread under a lock on this model; the list is rebuilt
                    // only when it shows real events.
                    Sync.UIRunAsync(() =>
                    {
                            lock (this)
                            {
                                EpgEventItemModel.g_bNeedDescription = OptionsElements.EpgGridSettings.ShowDescription;
                                if (EventsMode == EEventsMode.Normal)
                                {
                                    View.UpdateShowDescription2(EpgEventItemModel.g_bNeedDescription);
                                    CreateListAndRefreshView(false);
                                }
                            }
                    });
                    return true;
			}
			return false;
		}
        


		public void DoRequestFocus()
		{
			_View.DoRequestFocus();
		}
		/// <summary>
		/// An event counts as archive when its end second lies inside the inclusive window; with
		/// begin 1000 and end 5000, an end of 5000 is archive and 5001 is not. Normal mode uses the
		/// cached bounds, while filter search queries each event's channel.
		/// </summary>
		public bool IsArchive(BaseTypes.Channel channel, EpgEvent ev)
		{
			if (!IsSearchInFilterMode)
			{
				if (_ArchiveBeginUtcSec > 0)
				{
					int evTimeEnd = ev.UtcEndTimeSec;
					return (evTimeEnd >= _ArchiveBeginUtcSec && evTimeEnd <= _ArchiveEndUtcSec);
				}
			}
			else if (channel != null)
			{
				DateTime archStart = DateTime.MinValue;
				DateTime archEnd = DateTime.MinValue;
				CPC.Engines.HybridTimeShift.GetArchiveBounds(channel, ref archStart, ref archEnd);
				if (archStart != DateTime.MinValue)
				{
					int archiveBeginUtcSec = EpgEvent.DataTime2Seconds(archStart);
					int archiveEndUtcSec = EpgEvent.DataTime2Seconds(archEnd);
					int evTimeEnd = ev.UtcEndTimeSec;
					return (evTimeEnd >= archiveBeginUtcSec && evTimeEnd <= archiveEndUtcSec);
				}
			}
			return false;
		}

		#endregion
		#endregion
		
		#region Implementation of method interfaces, available from tree and within
		/// <summary>
		/// The right-tapped item wins; otherwise the selected item's channel is used, or the
		/// current channel when nothing is selected. An unmapped channel leaves ChannelNode at its
		/// default.
		/// </summary>
		public GenEpgContextMenus.EpgContextMenuParams GetEpgContext()
		{
			GenEpgContextMenus.EpgContextMenuParams p = new GenEpgContextMenus.EpgContextMenuParams();

			p.SchedulerTimeIntervals = ItemsList._RecordInterval;

			if (_LastRightTapped != null)
			{
				p.EpgChannel2 = _LastRightTapped.EpgChannel;
				p.EpgEvent = _LastRightTapped.Event;
			}
			else
			{
				EpgEventItemModel cur = ListStateAndBackground.SelectedItem as EpgEventItemModel;
				p.EpgChannel2  = cur == null ? CurrentEpgChannel2 : cur.EpgChannel;
				p.EpgEvent = GetCurrentEvent();
			}

			if (p.EpgChannel2 != null)
				_NodesMap.TryGetValue(p.EpgChannel2, out p.ChannelNode);

			p.LanguageID = LanguageID;
		
			return p;
		}
		public bool OpenChannel(EpgChannel epgCh, EpgEvent ev)
		{
			OpenArchiveChannel(epgCh, ev);
			return true;
		}
		#endregion

		#region Other
		private EpgEvent GetCurrentEvent()
		{
			EpgEventItemModel cur = ListStateAndBackground.SelectedItem as EpgEventItemModel;
			if (cur == null)
				return null;
			return cur.Event;
		}


		private ChList.Node _LastSetEventsListNode;
		

		/// <summary>
		/// Keys are tried in order: base list handling, the toolbar key, list navigation, then
		/// arrow and focus forwarding; the first one that handles the key stops the chain.
		/// </summary>
		public override bool OnKeyPress(UIC.Helpers.UICKeyEventArgs args)
		{
			if (base.OnKeyPress(args))
				return true;

			UIC.UIElementModels.BaseListKeyImp.IBaseListKeyImpOwner baseListKeyImpOwner = _View.GetBaseListKeyImpOwnerOrNull();
			// The navigation helper is created lazily, once the view can provide an owner for it.
			if (_BaseListKeyImp == null)
			{
				if (baseListKeyImpOwner != null)
					_BaseListKeyImp = new UIC.UIElementModels.BaseListKeyImp(OwnerAppWindow, 
						baseListKeyImpOwner, false, false);
			}

			// With the menu on the right, the key toward the toolbar is left instead of right; it
			// is consumed on both press and release, but the callback fires only on press.
			MyKeycode RightInMenu = Options.RightMenuMode ? MyKeycode.DpadLeft : MyKeycode.DpadRight;
            if (args.Key == RightInMenu)
			{
				if (args.bIsDown && OnRequestFocusOnToolBar != null)
					OnRequestFocusOnToolBar();
				return true;
			}

			if (_BaseListKeyImp != null && baseListKeyImpOwner != null &&
				_BaseListKeyImp.OnKeyPress(args, baseListKeyImpOwner.IBaseListKeyImpOwner_GetCurrentItemIndex(),
				baseListKeyImpOwner.IBaseListKeyImpOwner_GetItemCount()))
			{
				return true;
			}

			// Left, right and focus are consumed on press and release, but only a press fires the
			// callback.
			if (UIKeyEvent != null)
			{
				switch (args.Key)
				{
					case MyKeycode.DpadRight:
						if (args.bIsDown) UIKeyEvent.IUIKeyEvent_OnRight();
						return true;
					case MyKeycode.DpadLeft:
						if (args.bIsDown) UIKeyEvent.IUIKeyEvent_OnLeft();
						return true;
					case MyKeycode.Focus:
						if (args.bIsDown) UIKeyEvent.IUIKeyEvent_OnFocus();
						return true;
				}
			}

			return false;
		}
		public DateTime GetMarkerUtcTimeOrMin()
		{
			EpgEventItemModel cur = ListStateAndBackground.MarkedItem as EpgEventItemModel;
			if (cur != null)
				return cur.Event.UtcTimeAsDT;
			else
				return DateTime.MinValue;
		}
		/// <summary>
		/// Fails when the list is not in Normal mode, has no view, or, outside filter search, has
		/// no channel timeline. Otherwise it finds the item for the time, optionally marks it,
		/// selects it and lets the view scroll.
		/// </summary>
		public bool GotoUtcTime(DateTime utc, bool nearIsGood, bool setMark,
			UIC.Helpers.EEnsureVisibleMode evm = UIC.Helpers.EEnsureVisibleMode.MakeVisible)
		{
			if (EventsMode != EEventsMode.Normal)
				return false;
			if (_View == null)
				return false;
			EpgEventItemModel pItem;
			int i;
			//Если список формирует программу фильтра:
			if (!IsSearchInFilterMode)
			{
				EpgChannel chan = CurrentEpgChannel2;
				if (chan == null || chan.GetEventsOrArchiveTimeline() == null)
					return false;
			}
			i = _ItemsList.FindItemByTime(utc, out pItem, nearIsGood);
			if (setMark)
				ListStateAndBackground.OnMarkedItem(pItem, pItem == null);
      
			ListStateAndBackground.OnSelect(pItem, true);
			return _View.SetSelectedItem(i, evm);
		}

		void IListItemBaseModelClickReceiver.OnItemClickFromItem(ListItemBaseModel p, EClickSource eClickSource)
		{
			this.Click(p, eClickSource);
		}
		#endregion

		
		public AppWindow IEpgListBaseSearcherOwner_OwnerAppWindow
		{
			get { return OwnerAppWindow; }
		}
		public EpgChannel IEpgListBaseSearcherOwner_CurrentEpgChannel
		{
			get { return CurrentEpgChannel2; }
		}
		public DateTime GetCurrentUtcTime()
		{
			EpgEventItemModel cur = ListStateAndBackground.SelectedItem as EpgEventItemModel;
			if (cur != null)
				return cur.Event.UtcTimeAsDT;
			else
				return DateTime.MinValue;
		}
		/// <summary>
		/// Used by the searcher: if the result belongs to another channel, the first Channel node
		/// with a matching ID becomes current (or current stays as passed) and is set in the
		/// channel list before the jump. The jump needs an exact time match.
		/// </summary>
		public bool GotoUtcTime(ChList.Node current, List<ChList.Node> nodes,
			BaseTypes.ChannelID resultChannelID, DateTime utc)
		{
			// A missing current channel always forces the node lookup.
			var sch = IEpgListBaseSearcherOwner_CurrentEpgChannel != null ? IEpgListBaseSearcherOwner_CurrentEpgChannel.OrigenalChannel : null;
			if (sch == null ||
					resultChannelID.CompareIDstrict(sch.m_ID) != 0)
			{
				foreach (ChList.Node nd in nodes)
				{
					BaseTypes.Channel ch = nd.Channel;
					if (nd.Type == ChList.Node.EType.Channel && ch.m_ID.CompareIDstrict(resultChannelID) == 0)
					{ current = nd; break; }
				}

				OwnerAppWindow.ChannelListState.Set2(current, false, false);
			}
			return GotoUtcTime(utc, false, true, UIC.Helpers.EEnsureVisibleMode.MakeVisible);
		}
	}
}
