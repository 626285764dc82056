/*
 * Builds and drives the channel list shown in a left menu page, sitting between the app window's
 * channel-list state and a ChannelListModel plus its ChannelListModelData. The expected order of
 * calls is the constructor, then CreateView to build the model, then AfterCreate to fill it, start
 * the refresh timer and create the key handler, and finally BeforeDestroy. Window events for the
 * selected channel, the current graph and channel logos reach the model through handlers that lock
 * on the controller and first check that the data object is still working. Commands and selection
 * changes that arrive while it is not working are stored in _DelayedCommand and
 * _bDelayedRefreshAfterWorking, and are replayed later. Clicks, long clicks and simple commands
 * are turned into state changes, channel switches, guide display or context menus.
 */
using System;
using BaseTypes;
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.PlatformDepended;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftMenuPages.MenuPage;
using UIC.Managers;
using UIC.MenuModels;
using UIC.MenuModels.PageMenus;
using UIC.MultiChannel;
using UIC.TopMenu;
using UIC.UIChList;
using UIC.UIElementModels;
using static UIC.UIElementModels.BaseListKeyImp;
using UIC.UIElementModels.LongList;
using BaseEngine;
using NoPCL;

namespace UIC.LeftMenuPages.ChListModel
{
	public class ChannelListModelController : IBaseListKeyImpOwner, IChannelListModelOwner
	{
		/// <summary>
		/// When set, a click on a list row is passed here with that row's node instead of using the
		/// built-in handling, and long clicks are ignored.
		/// </summary>
		public delegate void CustomClickHandler(Node node);

		public ChannelListModel ChannelListModel => _ChannelListModel;

		internal object RootObject => _RootObject;

		public SimpleEventHandler OnChangeFolder;

		public CustomClickHandler CustomClick;

		protected ChannelListModel _ChannelListModel;

		private BaseListKeyImp _BaseListKeyImp;

		private ChannelListModelData _ChannelListModelData;

		/// <summary>
		/// Last command received by SendSimpleCommand while the data object was missing or not
		/// working; AfterCreate sends it again once the list is ready.
		/// </summary>
		private AppWindows.EUICSimpleCommands _DelayedCommand;
		/// <summary>
		/// Set when the selected channel changes before the list can react; AfterCreate reads it
		/// and replays OnSelectedChannelChanged(false).
		/// </summary>
		private bool _bDelayedRefreshAfterWorking;

		private object _RootObject;

		private Timer _Timer;

		private AppWindows.AppWindow OwnerAppWindow;

		/// <summary>
		/// Row index recorded by OnLongClick for the context menu; stays -1 until the first long
		/// click.
		/// </summary>
		private int _PopupContextMenu_Index = -1;

		/// <summary>
		/// Records whether the constructor subscribed to the three events, so BeforeDestroy
		/// unsubscribes only in that case and only once.
		/// </summary>
		private bool _bSetEvents;
		private IChNodesSource _Source;

		public ChannelListModelController(AppWindows.AppWindow appWindow, IChNodesSource source = null)
		{
			_Source = source;
			OwnerAppWindow = appWindow;
			// The logo, selection and graph handlers are attached only when this static is
			// non-null.
			if (CPC.UI.UIChList.UiChannelList._AL2 != null)
			{
				ExchangeHub.LogosDownloader.OnUpdateChLogoEvent += new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(LogosDownloader_OnUpdateChLogoEvent);
				OwnerAppWindow.UIChListState.SelectedChanged += new CPC.UI.UIChList.State.SelectedChangedHandler(OnSelectedChannelChanged);
				UIC.MultiChannel.ProgTVMultiChannelManager._m.OnUpdateCurrentGraph += new UIC.MultiChannel.MultiChannelManagerBase.OnUpdateCurrentGraphHandler(OnUpdateCurrentGraph);
				_bSetEvents = true;
			}
		}

		public IChannelListViewBeforeCreate CreateView(UIElementModelsViewCreator creator)
		{
			// EPG mode always uses GuideMode; otherwise Options.bForceOneColumnList chooses
			// between SimpleList and TwoColumnsList.
			ChannelListModel.EColumnMode column = 
				(!OwnerAppWindow.UIChListState.bEpgMode) 
				? (Options.bForceOneColumnList ? ChannelListModel.EColumnMode.SimpleList : ChannelListModel.EColumnMode.TwoColumnsList) 
				: ChannelListModel.EColumnMode.GuideMode;
			ChannelListModel.ChannelListModelParams node = new ChannelListModel.ChannelListModelParams();
			node.OwnerAppWindow = OwnerAppWindow;
			node.Group = creator.RootGroup;
			node.Owner = this;
			node.ColumnMode = column;
			_ChannelListModel = new ChannelListModel(node, creator);
			// AfterCreate relies on _ChannelListModel, so this method must run first.
			return _ChannelListModel._ViewBeforeCreate;
		}

		public void AfterCreate(bool IsNeedFocusAfterCreate)
		{
			// The null timer marks the first call: the data object, the first list fill, the key
			// handler and the timer are built only once, while a later call only replays a pending
			// selection change.
			if (_Timer == null)
			{
				_ChannelListModel.AfterCreate();
				_ChannelListModelData = new ChannelListModelData(_ChannelListModel, OwnerAppWindow, _Source);
				_ChannelListModelData.RefreshList(beforeNewChannels: false);
				_BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, true, !OwnerAppWindow.UIChListState.bEpgMode);
				// The timer runs RefreshGuideTimer and is created after _ChannelListModelData
				// exists, because that handler reads it without a null check.
				_Timer = API.Owner.Timer_Create(2000, new SimpleEventHandler(RefreshGuideTimer), 0);
				if (IsNeedFocusAfterCreate)
				{
					if (_bDelayedRefreshAfterWorking)
					{
						_bDelayedRefreshAfterWorking = false;
						OnSelectedChannelChanged(false);
					}
					_ChannelListModel.RequestFocus();
					// The posted callback runs only if the list is still working. It sends
					// _DelayedCommand again, so a command queued before creation takes effect
					// after focus is set.
					Sync.UIRunAsync(delegate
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
			if (_bDelayedRefreshAfterWorking)
			{
				_bDelayedRefreshAfterWorking = false;
				OnSelectedChannelChanged(false);
			}
		}

		public void BeforeDestroy()
		{
			UILog.Log("ChannelListModelController. OnDestroy");
			// Teardown runs under the same lock as the event handlers, so no handler can be
			// halfway through while the model and data are torn down. The data object's
			// BeforeDestroy clears bIsWorking, and the queued refreshes and later handlers check
			// that flag before doing anything.
			lock (this)
			{
				if (_Timer != null)
				{
					API.Owner.Timer_Destroy(_Timer);
					_Timer = null;
				}
				OwnerAppWindow.ChRightDescriptionPanelManager.Hide(immediately: false);
				if (_bSetEvents)
				{
					ProgTVMultiChannelManager._m.OnUpdateCurrentGraph -= OnUpdateCurrentGraph;
					OwnerAppWindow.UIChListState.SelectedChanged -= OnSelectedChannelChanged;
					ExchangeHub.LogosDownloader.OnUpdateChLogoEvent -= LogosDownloader_OnUpdateChLogoEvent;
					_bSetEvents = false;
				}
				OwnerAppWindow.UIChListState.SetEditMode(bEditMode: false);
				if (_ChannelListModel != null)
				{
					_ChannelListModel.BeforeDestroy();
				}
				if (_ChannelListModelData != null)
				{
					_ChannelListModelData.BeforeDestroy();
				}
			}
		}

		private void RefreshGuideTimer()
		{
			lock (this)
			{
				if (_ChannelListModelData.bIsWorking)
				{
					_ChannelListModel.RefreshGuideTimer();
				}
			}
		}

		/// <summary>
		/// Marks the channel now playing in the current graph. An empty ID clears the mark with -1.
		/// A channel missing from the list leaves the old mark in place.
		/// </summary>
		private void OnUpdateCurrentGraph(GraphDescription graphDescr)
		{
			lock (this)
			{
				if (_ChannelListModelData != null && _ChannelListModelData.bIsWorking)
				{
					ChannelID id = CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current());
					if (id.IsEmpty())
					{
						_ChannelListModel.SetSpecialItemMark(-1);
						return;
					}
					int num = _ChannelListModel.Find(id);
					if (num >= 0)
					{
						_ChannelListModel.SetSpecialItemMark(num);
					}
				}
			}
		}

		/// <summary>
		/// Handler for a downloaded channel logo. It does nothing once the list stops working, and
		/// any exception from redrawing the logo is swallowed.
		/// </summary>
		private void LogosDownloader_OnUpdateChLogoEvent(ChannelID id, object tag, string fnameOrNull)
		{
			UILog.Log("ChListPanel. LogosDownloader_OnUpdateChLogoEvent");
			lock (this)
			{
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
		/// There are three cases. If the list is not ready, a replay is flagged for AfterCreate. If
		/// the folder changed, OnChangeFolder is raised and a full refresh is queued on the UI
		/// thread. If the folder is the same, only the special mark is moved to the current
		/// channel.
		/// </summary>
		private void OnSelectedChannelChanged(bool sameFolder)
		{
			UILog.Log("ChListPanel. OnSelectedChannelChanged");
			lock (this)
			{
				if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
				{
					_bDelayedRefreshAfterWorking = true;
				}
				else if (!sameFolder)
				{
					if (OnChangeFolder != null)
					{
						OnChangeFolder();
					}
					Sync.UIRunAsync(delegate
					{
						_ChannelListModelData.RefreshList(beforeNewChannels: false);
					});
					OwnerAppWindow.LeftMenuPanelManager.AfterRefreshChannelList();
				}
				else if (_ChannelListModel != null)
				{
					int num = -1;
					// In EPG mode the channel ID is looked up even when it is empty; outside EPG
					// mode an empty ID is skipped, so no mark is set.
					if (OwnerAppWindow.UIChListState.bEpgMode)
					{
						Node currentNode = OwnerAppWindow.UIChListState.CurrentNode;
						if (currentNode != null && currentNode.Type == Node.EType.TVChannel)
						{
							num = _ChannelListModel.Find(((Channel0)currentNode.Channel).m_ID);
						}
					}
					else
					{
						Node currentNode2 = OwnerAppWindow.UIChListState.CurrentNode;
						if (currentNode2 != null && currentNode2.Type == Node.EType.TVChannel)
						{
							ChannelID id = ((Channel0)currentNode2.Channel).m_ID;
							if (!id.IsEmpty())
							{
								num = _ChannelListModel.Find(id);
							}
						}
					}
					if (num >= 0)
					{
						_ChannelListModel.SetSpecialItemMark(num);
					}
				}
			}
		}

		void IBaseListKeyImpOwner.SelectItem(int index, EEnsureVisibleMode evm)
		{
			if (_ChannelListModel != null)
			{
				_ChannelListModel.SelectItem(index, focus: false, evm);
			}
		}

		/// <summary>
		/// Every row counts as enabled for key navigation, and the back button is always reported
		/// as enabled.
		/// </summary>
		bool IBaseListKeyImpOwner.IsEnabled(int index)
		{
			return true;
		}

		bool IBaseListKeyImpOwner.IsBackButtonEnabled()
		{
			return true;
		}

		void IBaseListKeyImpOwner.ToBackButton()
		{
			if (OwnerAppWindow.BackButton != null)
			{
				OwnerAppWindow.BackButton.FocusToBackButton();
			}
		}

		int IBaseListKeyImpOwner.GetItemCount()
		{
			if (_ChannelListModel == null)
			{
				return 0;
			}
			return _ChannelListModel.GetItemCount();
		}

		int IBaseListKeyImpOwner.GetCurrentItemIndex()
		{
			if (_ChannelListModel != null)
			{
				return _ChannelListModel.GetFocusIndex();
			}
			return -1;
		}

		int IBaseListKeyImpOwner.GetPageUpDownCount()
		{
			if (_ChannelListModel != null)
			{
				return _ChannelListModel.GetPageUpDownCount();
			}
			// With no model, paging moves one item at a time.
			return 1;
		}

		public BaseListKeyImp GetBaseListKeyImp()
		{
			return _BaseListKeyImp;
		}

		/// <summary>
		/// The bounds check reads _ChannelListModel, so clicks must only arrive after CreateView.
		/// The order of priority is CustomClick, then the node's own OnCustomClick, then handling
		/// by node type.
		/// </summary>
		public void OnClick(int position)
		{
			if (position < 0 || position >= _ChannelListModel.GetItemCount())
			{
				return;
			}
			Node node = _ChannelListModel.GetNode(position);
			if (CustomClick != null)
			{
				CustomClick(node);
				return;
			}
			if (node.OnCustomClick())
			{
				return;
			}
			switch (node.Type)
			{
			case Node.EType.ChannelFolder:
			case Node.EType.Root:
				// An empty folder or root does nothing. Otherwise the node to select inside the
				// folder is chosen and made current.
				if (node.Nodes.Count > 0)
				{
					node = UiChListDetectderCurrentNodeInFolder.FindCurrentNode(node.Nodes, OwnerAppWindow.UIChListState.bEpgMode);
					OwnerAppWindow.UIChListState.Set2(node, changeCurrentChannel: true);
					if (OwnerAppWindow.UIChListState.bEpgMode && node.Type == Node.EType.TVChannel && !VideoPanelMode.IsEpgPanel(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()))
					{
						SwitchToGuide.ShowGuide(bTvNotVideo: false);
					}
				}
				break;
			case Node.EType.TVChannel:
				// In EPG mode, when the video panel is not an EPG panel, the first OK on a channel
				// opens the guide instead of selecting the channel.
				if (OwnerAppWindow.UIChListState.bEpgMode && !VideoPanelMode.IsEpgPanel(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()))
				{
					SwitchToGuide.ShowGuide(bTvNotVideo: false);
				}
				else if (_ChannelListModelData.bIsWorking)
				{
					// Rows may wrap another node in SourceNodeOrTag, and the wrapped node is the
					// one made current and played.
					Node node2 = node.SourceNodeOrTag as Node;
					if (node2 != null)
					{
						node = node2;
					}
					bool flag = OwnerAppWindow.UIChListState.CurrentNode == node;
					bool bEpgMode = OwnerAppWindow.UIChListState.bEpgMode;
					OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible();
					// Example: with the SecondOK option, in non-EPG mode, the first OK on channel
					// X makes X current and starts playback. A second OK on X, while the video
					// panel is in Video2 mode, closes the left panel instead.
					if (Options.CloseListAfterSetChannel == Options.ECloseListAfterSetChannelMode.SecondOK & flag && OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == EVideoPanelMode.Video2)
					{
						OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.None);
						return;
					}
					// Playback switches only outside EPG mode, or on a repeated click on the
					// current channel; that repeated click in EPG mode also leaves EPG mode.
					if (!bEpgMode || flag)
					{
						if (flag)
						{
							OwnerAppWindow.UIChListState.SetEpgMode(enabled: false);
						}
						OwnerAppWindow.UIChListState.Set2(node, changeCurrentChannel: true, changeProgChannel: true);
						_ChannelListModel.intSetFocusIndex(position);
						Sync.UIRunAsync(delegate
						{
							Main.SetCurrentChannel(new SetChannelParams(node));
						});
					}
					else
					{
						// In EPG mode, clicking a different channel only focuses it and updates
						// the state, without calling Main.SetCurrentChannel.
						_ChannelListModel.intSetFocusIndex(position);
						OwnerAppWindow.UIChListState.Set2(node, changeCurrentChannel: true, changeProgChannel: true);
					}
				}
				break;
			}
		}

		/// <summary>
		/// Focuses and selects the pressed row and makes its node current. The menu is then shown
		/// here only when GlobalUI.bPossibleContextMenu is false or the platform is WpfWindozeTest;
		/// in every other case the method returns without showing it.
		/// </summary>
		public void OnLongClick(int position, bool byKey)
		{
			if (CustomClick != null)
			{
				return;
			}
			LongPressManager.OnLongPressProcess();
			_ChannelListModel.intSetFocusIndex(position);
			Node node = _ChannelListModel.GetNode(position);
			if (node == null)
			{
				return;
			}
			_PopupContextMenu_Index = position;
			_ChannelListModel.SelectItem(_PopupContextMenu_Index, focus: true, EEnsureVisibleMode.MakeVisible);
			OwnerAppWindow.UIChListState.Set2(node, changeCurrentChannel: true);
			if (GlobalUI.bPossibleContextMenu && GlobalCPC.CpcPlatform != EPlatform.WpfWindozeTest)
			{
				return;
			}
			ShowContextMenu(node, byKey);
		}

		/// <summary>
		/// A zero menu mode means the node has no context menu. Key presses, or a platform where
		/// IsGoodForContextMenuOverSelfMaui is false, open the menu as a left-panel page; otherwise
		/// the items are built with floating submenus and shown as a popup over the list.
		/// </summary>
		public void ShowContextMenu(Node node, bool byKey)
		{
			AppWindows.EMenuMode eMenuMode = GenChannelContextMenu.SelectMenuForNode(node);
			if (eMenuMode != 0)
			{
				if (byKey || !UicTopMainMenu.IsGoodForContextMenuOverSelfMaui)
				{
					OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.Menu, EVideoPanelMode.NoChange, new MenuPanelInitParams(eMenuMode, node));
					return;
				}
				UicMenuItemList uicMenuItemList = new UicMenuItemList(OwnerAppWindow);
				int curIndex = -1;
				GenMenuItems.CreateMenus2(eMenuMode, new MenuPanelInitParams(eMenuMode, node), uicMenuItemList, ref curIndex, floatSubMenu: true);
				PlatformDepended.API.Menus.ShowContextMenu(uicMenuItemList, OwnerAppWindow, GraphID.Current(), _ChannelListModel, 0.0, 0.0);
			}
		}

		/// <summary>
		/// Returns true when the command was handled or queued, and false when it does not apply. A
		/// command that arrives while the list is not working is saved in _DelayedCommand and still
		/// reports true; only the last such command is kept.
		/// </summary>
		public bool SendSimpleCommand(AppWindows.EUICSimpleCommands cmd)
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
				case AppWindows.EUICSimpleCommands.FocusToLastItem:
					_ChannelListModel.RequestFocus();
					_ChannelListModel.SetFocusedItem(_ChannelListModel.GetItemCount() - 1, focus: false, EEnsureVisibleMode.MakeVisible);
					return true;
				case AppWindows.EUICSimpleCommands.FocusToFirstItem:
					_ChannelListModel.RequestFocus();
					_ChannelListModel.SetFocusedItem(0, focus: false, EEnsureVisibleMode.MakeVisible);
					return true;
				case AppWindows.EUICSimpleCommands.BackFocusToMenuPanel:
					_ChannelListModel.RequestFocus();
					if (_ChannelListModel.GetFocusIndex() >= 0)
					{
						_ChannelListModel.SetFocusedItem(_ChannelListModel.GetFocusIndex(), focus: true, EEnsureVisibleMode.MakeVisible);
					}
					return true;
				case AppWindows.EUICSimpleCommands.OpenFirstItem:
					_ChannelListModel.RequestFocus();
					_ChannelListModel.SetFocusedItem(0, focus: false, EEnsureVisibleMode.MakeVisible);
					OnClick(0);
					return true;
				case AppWindows.EUICSimpleCommands.OpenStrictByMaskOrFirstItem:
					// While the search panel is visible, focus is not requested, so it stays with
					// the search input.
					if (_ChannelListModelData.bNotSearchMode)
					{
						_ChannelListModel.RequestFocus();
					}
					int num = 0;
					// Looks for SearchStrictNode by reference among the rows and clicks it,
					// falling back to row 0 when it is absent or unset.
					if (OwnerAppWindow.UIChListState.SearchStrictNode != null)
					{
						int itemCount = _ChannelListModel.GetItemCount();
						for (int i = 0; i < itemCount; i++)
						{
							if (_ChannelListModel.GetNode(i) == OwnerAppWindow.UIChListState.SearchStrictNode)
							{
								num = i;
								break;
							}
						}
					}
					_ChannelListModel.SetFocusedItem(num, focus: false, EEnsureVisibleMode.MakeVisible);
					OnClick(num);
					return true;
				case AppWindows.EUICSimpleCommands.AdultSwitch:
					{
						if (_ChannelListModelData.bNotSearchMode)
						{
							_ChannelListModel.RequestFocus();
						}
						// Toggles the adult flag on the focused row and redraws that row. The
						// result is false if nothing is focused, the row is not a TV channel, or
						// saving fails.
						int focusIndex4 = _ChannelListModel.GetFocusIndex();
						if (focusIndex4 >= 0)
						{
							Node node3 = _ChannelListModel.GetNode(focusIndex4);
							if (node3.Type == Node.EType.TVChannel)
							{
								if (!ToggleAdultFlag.SwitchAdultStateAndSave(node3, false))
								{
									return false;
								}
								_ChannelListModel.NotifyItemChanged(focusIndex4);
								return true;
							}
						}
						return false;
					}
				case AppWindows.EUICSimpleCommands.FavoritesSwitch:
					{
						if (_ChannelListModelData.bNotSearchMode)
						{
							_ChannelListModel.RequestFocus();
						}
						int focusIndex3 = _ChannelListModel.GetFocusIndex();
						if (focusIndex3 >= 0)
						{
							Node node4 = _ChannelListModel.GetNode(focusIndex3);
							if (node4.Type == Node.EType.TVChannel)
							{
								// Toggles the channel in the favorites group selected by
								// m_CurrentFavoriteBitIndex and redraws that row only if the save
								// succeeds.
								if (!FavoriteStateSwitch.SwitchFavoriteStateAndSave(node4, ChListOptions._m.m_CurrentFavoriteBitIndex))
								{
									return false;
								}
								_ChannelListModel.NotifyItemChanged(focusIndex3);
								return true;
							}
						}
						return false;
					}
				case AppWindows.EUICSimpleCommands.RefreshChannelList:
					_ChannelListModelData.RefreshList(beforeNewChannels: false);
					return true;
				case AppWindows.EUICSimpleCommands.UpdateListEditMode:
					_ChannelListModel.EnableEditMode(OwnerAppWindow.UIChListState.bEditMode);
					_ChannelListModel.ResetRcEditMode();
					_ChannelListModel.UpdateListEditMode();
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Uses the view's focused index rather than the model's; returns null when there is no
		/// view or no focused row.
		/// </summary>
		public Node GetCurrentNodeIfChannelList()
		{
			if (_ChannelListModel._View != null)
			{
				int num = _ChannelListModel._View.GetFocusedIndex();
				if (num >= 0)
				{
					return _ChannelListModel.GetNode(num);
				}
			}
			return null;
		}

		/// <summary>
		/// A null node forces a full model refresh that keeps the current focus index; otherwise
		/// only that node's attributes are redrawn in the view.
		/// </summary>
		public void UpdateNodeIfChannelList(Node node)
		{
			if (node == null)
			{
				_ChannelListModel.RefreshList(_ChannelListModel.GetFocusIndex());
			}
			else if (_ChannelListModel._View != null)
			{
				_ChannelListModel._View.UpdateChannelAttrs(node);
			}
		}

		/// <summary>
		/// Valid only after AfterCreate has created _ChannelListModelData.
		/// </summary>
		public bool RefreshList(bool beforeNewChannels)
		{
			return _ChannelListModelData.RefreshList(beforeNewChannels);
		}
	}
}
