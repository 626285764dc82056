/*
 * Connects a channel-list model and its view to the owning app window's channel-list state, and
 * routes clicks, key navigation and commands into that state. CreateView builds the model;
 * AfterCreate then builds the node data, the key handler and a refresh timer. BeforeDestroy tears
 * all of these down under the same lock that the timer and event handlers take. The constructor
 * subscribes to logo, selection and current-graph events only when CpcOwner.UiChannelList._AL2 is
 * non-null. Until the node data exists, or after it stops working, selection changes are
 * remembered in a flag and simple commands in a field, and AfterCreate replays them.
 */
using CPC.Customization;
using CPC.Loc;
using System;
using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using CPC.Engines;
using BaseTypes;
using BaseEngine;
using UIC.DialogPanels;
using UIC.MenuModels;
using UIC.LeftSide;
using UIC.UIElementModels.KeyPad;
using UIC.RightSide;
using NoPCL;

namespace UIC.ChannelList
{
	/// <summary>
	/// Implements both owner interfaces, so BaseListKeyImp can ask it for item counts and focus,
	/// and ChannelListModel can call back into it.
	/// </summary>
	public class ChannelListModelController : BaseListKeyImp.IBaseListKeyImpOwner, IChannelListModelOwner
	{
		protected ChannelListModel _ChannelListModel;
		private BaseListKeyImp _BaseListKeyImp;
		private ChannelListModelData _ChannelListModelData;
		/// <summary>
		/// Holds the last command that SendSimpleCommand received before the data was working; a
		/// later deferred command overwrites an earlier one. AfterCreate's queued callback replays
		/// it.
		/// </summary>
		EUICSimpleCommands _DelayedCommand;
		/// <summary>
		/// Set by OnSelectedChannelChanged when it arrives too early; AfterCreate clears it and
		/// reruns the handler.
		/// </summary>
		bool _bDelayedRefreshAfterWorking;
		public ChannelListModel ChannelListModel
		{ get
			{ return _ChannelListModel;
			}
		}

		/// <summary>
		/// Needs CreateView to have run first, because it reads the model's pre-creation view.
		/// </summary>
		internal object RootMauiView
		{ get
			{ return _ChannelListModel._ViewBeforeCreate.GetRootMauiView();
			}
		}
		/// <summary>
		/// Apart from driving RefreshGuideTimer, a non-null timer tells AfterCreate that
		/// initialization has already happened.
		/// </summary>
		private Timer _Timer;
		AppWindow OwnerAppWindow;
		/// <summary>
		/// Records whether the constructor subscribed, so BeforeDestroy unsubscribes only in that
		/// case.
		/// </summary>
		bool _bSetEvents;
		/// <summary>
		/// Optional node source; when it is null, ChannelListModelData serves as its own source.
		/// </summary>
		private IChNodesSource _Source;

		public ChannelListModelController(AppWindow appWindow, IChNodesSource source = null) 
			: base()
		{
			_Source = source;
			OwnerAppWindow = appWindow;
			// When _AL2 is null, none of the three handlers are attached, so logo, selection and
			// graph updates never reach this list.
			if(CpcOwner.UiChannelList._AL2 != null)
			{
				ExchangeHub.LogosDownloader.OnUpdateChLogoEvent += LogosDownloader_OnUpdateChLogoEvent;
				OwnerAppWindow.ChannelListState.SelectedChanged += OnSelectedChannelChanged;
				MultiChannel.ProgTVMultiChannelManager._m.OnUpdateCurrentGraph1 += OnUpdateCurrentGraph;
				_bSetEvents = true;
			}
		}

		public IChannelListViewBeforeCreate CreateView(UIC.UIElementModels.UIElementModelsViewCreator creator)
		{
			// The column mode comes from an integer cast: EPG mode gives 0, a forced one-column
			// list gives 1, and anything else gives 2.
			ChannelListModel.EColumnMode cm = (ChannelListModel.EColumnMode)(OwnerAppWindow.ChannelListState.bEpgMode ? 0 : (Options.bForceOneColumnList ? 1 : 2));
			var init = new ChannelListModel.ChannelListModelParams();
			init.OwnerAppWindow = OwnerAppWindow;
			init.Group = creator.RootGroup;
			init.Owner = this;
			init.ColumnMode = cm;
			init.ChannelListModelController = this;
			_ChannelListModel = new ChannelListModel(init, creator);
			return _ChannelListModel._ViewBeforeCreate;
		}

		/// <summary>
		/// Index of the item that the latest long press opened a context menu for; it stays -1
		/// until then.
		/// </summary>
		int _PopupContextMenu_Index = -1;

		/// <summary>
		/// Only the first call, while the timer is still null, builds the data and the key handler,
		/// loads the nodes and starts the timer. Every call ends by replaying a deferred selection
		/// change.
		/// </summary>
		public void AfterCreate(bool IsNeedFocusAfterCreate, bool isBackPresent)
		{
			if(_Timer == null)
			{
				_ChannelListModel.AfterCreate();
				_ChannelListModelData = new ChannelListModelData(_ChannelListModel, OwnerAppWindow, _Source);
				_ChannelListModelData.RefreshList(false);
				// The last argument is true only outside EPG mode.
				_BaseListKeyImp = new BaseListKeyImp(OwnerAppWindow, this, isBackPresent, !OwnerAppWindow.ChannelListState.bEpgMode);

				// RefreshGuideTimer runs on this timer, created with an interval of 2000 and tag
				// 0.
				_Timer = API.Owner.Timer_Create(2000, RefreshGuideTimer, 0);

				
				if (IsNeedFocusAfterCreate)
				{
					// The flag is cleared before the handler runs. The data was just created with
					// its working flag true, so the handler proceeds and does not set the flag
					// again.
					if (_bDelayedRefreshAfterWorking)
					{
						_bDelayedRefreshAfterWorking = false;
						OnSelectedChannelChanged(false);
					}

					_ChannelListModel.RequestFocus();

					// Queued on the UI thread so that focus is requested again, and the deferred
					// command is replayed, after the current UI work has finished.
					CPC.PlatformDepended.Sync.UIRunAsync(
						() =>
						{
							if (_ChannelListModelData.bIsWorking)
							{
								if (IsNeedFocusAfterCreate)
								{
									_ChannelListModel.RequestFocus();
								}

								SendSimpleCommand(_DelayedCommand);
							}
						}
					);
				}
			}

			// Covers calls made after initialization and calls without a focus request, where the
			// block above did not consume the flag.
			if (_bDelayedRefreshAfterWorking)
			{
				_bDelayedRefreshAfterWorking = false;
				OnSelectedChannelChanged(false);
			}
		}


		/// <summary>
		/// Everything runs under lock(this), so it cannot interleave with the timer, graph, logo or
		/// selection handlers. Once the data's BeforeDestroy has run, those handlers see bIsWorking
		/// as false and return early.
		/// </summary>
		public void BeforeDestroy()
		{
			CPC.UILog.Log("ChannelListModelController. OnDestroy");
			lock (this)
			{
				if (_Timer != null)
				{
					API.Owner.Timer_Destroy(_Timer);
					_Timer = null;
				}
				OwnerAppWindow.ChRightDescriptionPanelManager.Hide(false);
				if(_bSetEvents)
				{
					MultiChannel.ProgTVMultiChannelManager._m.OnUpdateCurrentGraph1 -= OnUpdateCurrentGraph;
					OwnerAppWindow.ChannelListState.SelectedChanged -= OnSelectedChannelChanged;
					ExchangeHub.LogosDownloader.OnUpdateChLogoEvent -= LogosDownloader_OnUpdateChLogoEvent;
					_bSetEvents = false;
				}
				OwnerAppWindow.EditModeManager.Enable(false, null);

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

		/// <summary>
		/// No null check is needed here: AfterCreate creates the timer only after
		/// _ChannelListModelData exists, and BeforeDestroy destroys the timer before the data is
		/// torn down.
		/// </summary>
		void RefreshGuideTimer()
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
		/// Marks the list row of the channel that is current in the current graph. An empty channel
		/// ID clears the mark with -1. A channel not found in the list leaves the previous mark in
		/// place.
		/// </summary>
		void OnUpdateCurrentGraph(GraphDescription graphDescr)
		{
			lock (this)
			{
				if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
				{
					return;
				}
				ChannelID newChannelID = CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current());
				if(newChannelID.IsEmpty())
				{
					_ChannelListModel.SetSpecialItemMark(-1);
					return;
				}
				int index = _ChannelListModel.Find(newChannelID);
				if (index >= 0)
				{
					_ChannelListModel.SetSpecialItemMark(index);
				}
			}
		}

		void LogosDownloader_OnUpdateChLogoEvent(ChannelID id, object tag, string? fnameOrNull)
		{
			CPC.UILog.Log("ChListPanel. LogosDownloader_OnUpdateChLogoEvent");
			lock (this)
			{
				if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
				{
					CPC.UILog.Log("OnUpdateChLogoEvent - No _Adapter!");
					return;
				}
				// Exceptions from the logo update are swallowed, so they never reach the logo
				// downloader that raised the event.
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
		/// A change of folder reloads the whole list. A change within the same folder only moves
		/// the special mark to the new current channel.
		/// </summary>
		private void OnSelectedChannelChanged(bool sameFolder)
		{
			CPC.UILog.Log("ChListPanel. OnSelectedChannelChanged");
			lock (this)
			{
				if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
				{
					// Deferred until AfterCreate, which clears this flag and calls the handler
					// again.
					_bDelayedRefreshAfterWorking = true;
					return;
				}
				if (!sameFolder)
				{
					OnChangeFolder?.Invoke();

					// The reload is queued on the UI thread, while AfterRefreshChannelList below
					// is called straight away.
					CPC.PlatformDepended.Sync.UIRunAsync(
						() =>
						{
							_ChannelListModelData.RefreshList(false);
						}
					);

					OwnerAppWindow.LeftSideManager.AfterRefreshChannelList();
				}
				else
				{
					if (_ChannelListModel != null)
					{
						int newIndex = -1;
						// In EPG mode any channel ID is searched. Otherwise an empty ID is
						// skipped, and newIndex stays -1, which leaves the mark unchanged.
						if (OwnerAppWindow.ChannelListState.bEpgMode)
						{
							ChList.Node node = OwnerAppWindow.ChannelListState.CurrentNode;
							if (node != null && node.Type == ChList.Node.EType.Channel)
							{
								newIndex = _ChannelListModel.Find(((Channel0)node.Channel).m_ID);
							}
						}
						else
						{
							ChList.Node node = OwnerAppWindow.ChannelListState.CurrentNode;
							if (node != null && node.Type == ChList.Node.EType.Channel)
							{
								ChannelID cid = ((Channel0)node.Channel).m_ID;
								if (!cid.IsEmpty())
								{
									newIndex = _ChannelListModel.Find(cid);
								}
							}
						}
						if (newIndex >= 0)
						{
							_ChannelListModel.SetSpecialItemMark(newIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Raised on a folder change, before the list reload is queued.
		/// </summary>
		public SimpleEventHandler? OnChangeFolder;

		void BaseListKeyImp.IBaseListKeyImpOwner.SelectItem(int index, Helpers.EEnsureVisibleMode evm)
		{
			if(_ChannelListModel != null)
			{
				// Passes false as the second argument, whereas OnLongClick passes true when it
				// selects an item.
				_ChannelListModel.SelectItem(index, false, evm);
			}
		}

		bool BaseListKeyImp.IBaseListKeyImpOwner.IsEnabled(int index)
		{
			return true;
		}

		bool BaseListKeyImp.IBaseListKeyImpOwner.IsBackButtonEnabled()
		{
			return true;
		}

		void BaseListKeyImp.IBaseListKeyImpOwner.ToBackButton()
		{
			if(OwnerAppWindow.BackButton != null)
			{
				OwnerAppWindow.BackButton.FocusToBackButton();
			}
		}

		int BaseListKeyImp.IBaseListKeyImpOwner.GetItemCount()
		{
			if(_ChannelListModel == null)
			{
				// Before CreateView there is no model, so the key handler sees an empty list.
				return 0;
			}
			return _ChannelListModel.GetItemCount();
		}

		int BaseListKeyImp.IBaseListKeyImpOwner.GetCurrentItemIndex()
		{
			if(_ChannelListModel != null)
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
			// Falls back to 1 so that paging without a model still reports a step of one item.
			return 1;
		}

		public BaseListKeyImp GetBaseListKeyImp()
		{
			return _BaseListKeyImp;
		}

		/// <summary>
		/// The cases are checked in order: a null item or an unknown node is ignored; a CustomClick
		/// handler takes over every click; long presses open the context menu; the node's own click
		/// handler comes next; edit mode toggles the item; and only then does the node type decide
		/// what happens.
		/// </summary>
		public void OnClick(ListItemBaseModel item, EClickSource eClickSource)
		{ // if eClickSource==LongTouch2 - Long Touch process
			if (item == null)
			{
				return;
			}
			ChList.Node node = (item as ChannelItemBaseModel).Node;
			int index = _ChannelListModel.GetNodeIndex(node);
			if (index < 0)
			{
				return;
			}

			if(CustomClick != null)
			{
				// With CustomClick set, only short touches and keyboard clicks reach it. Long
				// presses are dropped.
				if(eClickSource == EClickSource.ShortTouch || eClickSource == EClickSource.Keyboard)
				{
					bool needSelectItem = false;
					// byTouch is true only for ShortTouch. The handler sets needSelectItem to ask
					// for the row to be selected and scrolled into view.
					CustomClick(node, eClickSource == EClickSource.ShortTouch, ref needSelectItem);
					if (needSelectItem)
						((BaseListKeyImp.IBaseListKeyImpOwner)this).SelectItem(index, Helpers.EEnsureVisibleMode.MakeVisible);
				}
				return;
			}

			if (eClickSource == EClickSource.LongTouch2 || eClickSource == EClickSource.KeyboardLongOK)
			{
				OnLongClick(node, eClickSource, index);
				return;
			}

			

			if (node.OnCustomClick())
			{
				return;
			}

			if(OwnerAppWindow.EditModeManager.Enabled)
			{
				OwnerAppWindow.EditModeManager.ToggleItem(item as ChannelItemBaseModel);
				return;
			}

			switch(node.Type)
			{
				case ChList.Node.EType.Tree:
				case ChList.Node.EType.Folder:
					// An empty folder does nothing. Otherwise the current node inside the folder
					// becomes the state's node.
					if(node.Nodes.Count > 0)
					{
						node = AppWindowChannelListStates.UiChListDetectorCurrentNodeInFolder.FindCurrentNode(node.Nodes, OwnerAppWindow.ChannelListState.bEpgMode);
						OwnerAppWindow.ChannelListState.Set2(node, true, false);

						// In EPG mode, landing on a channel shows the guide when the right side is
						// not already an EPG panel.
						if(OwnerAppWindow.ChannelListState.bEpgMode &&
							node.Type == ChList.Node.EType.Channel &&
							!RightSideMode.IsEpgPanel(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()))
						{
							UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
						}
					}
				break;
				case ChList.Node.EType.Channel:
					// In EPG mode with a non-EPG right side, clicking a channel only opens the
					// guide.
					if(OwnerAppWindow.ChannelListState.bEpgMode &&
							!RightSideMode.IsEpgPanel(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode()))
					{
						UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
						break;
					}
					if (_ChannelListModelData.bIsWorking)
					{
						// The source node replaces the list node, so the current-node comparison
						// and the channel switch both use it.
						ChList.Node sourceNode = node.SourceNode;
						if (sourceNode != null)
						{
							node = sourceNode;
						}
						bool sameCurrentChannel = OwnerAppWindow.ChannelListState.CurrentNode == node;
						bool epgState = OwnerAppWindow.ChannelListState.bEpgMode;
						OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible();
						// In SecondOK mode, clicking the channel that is already current while the
						// right side shows Video2 closes the left side instead of switching.
						if (Options.CloseListAfterSetChannel == Options.ECloseListAfterSetChannelMode.SecondOK && sameCurrentChannel && 
							OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() ==  ERightSideMode.Video2)
						{
							OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, null);
						}
						else
						{
							// Outside EPG mode, or when the clicked channel is already current,
							// the channel is switched. In the second case EPG mode is turned off
							// first. The actual switch is queued on the UI thread.
							if(epgState == false || sameCurrentChannel)
							{
								if (sameCurrentChannel)
								{
									OwnerAppWindow.ChannelListState.SetEpgMode(false);
								}
								OwnerAppWindow.ChannelListState.Set2(node, true, true);
								_ChannelListModel.intSetFocusIndex2(index, Helpers.EEnsureVisibleMode.MakeVisible);

								CPC.PlatformDepended.Sync.UIRunAsync(
									() =>
									{
										CPC.Engines.Main.SetCurrentChannel(new SetChannelParams(node,false));
									}
								);
							}
							else
							{
								// In EPG mode, clicking a different channel only moves the focus
								// and the OSD and updates the state; it does not switch the
								// channel.
								_ChannelListModel.intSetFocusIndex2(index, Helpers.EEnsureVisibleMode.MakeVisible);
								_ChannelListModel.UpdateOsdCurrentNode(index);
								OwnerAppWindow.ChannelListState.Set2(node, true, true);

							}
						}
					}
					break;
			}
		}

		public delegate void CustomClickHandler(ChList.Node node, bool byTouch, ref bool needSelectItem);

		/// <summary>
		/// When set, it replaces all of OnClick's default handling.
		/// </summary>
		public CustomClickHandler? CustomClick;

		private void OnLongClick(ChList.Node node, EClickSource eClickSource, int position)
		{
			// Only keyboard long-OK presses notify LongPressManager2.
			if(eClickSource == EClickSource.KeyboardLongOK)
			{
				UIC.Managers.LongPressManager2.OnLongPressProcess();
			}

			_ChannelListModel.intSetFocusIndex2(position, Helpers.EEnsureVisibleMode.MakeVisible);
			_PopupContextMenu_Index = position;
			_ChannelListModel.SelectItem(_PopupContextMenu_Index, true, Helpers.EEnsureVisibleMode.MakeVisible);
			// Passes false as the third argument to Set2, whereas a normal channel click passes
			// true.
			OwnerAppWindow.ChannelListState.Set2(node, true, false);

			// The static flag suppresses the menu. Otherwise it opens when
			// GlobalUI.bPossibleContextMenu is false, or when the platform is UwpPad.
			if(!bDisableContextMenuOfChannelList && (!GlobalUI.bPossibleContextMenu || GlobalCPC.CpcPlatform == ECpcPlatform.UwpPad))
			{
				ShowContextMenu(node, eClickSource == EClickSource.KeyboardLongOK);
			}
		}

		/// <summary>
		/// The menu mode depends on the node, and None shows nothing. Key presses, or
		/// IsGoodForContextMenuOverSelfMaui being false, open the menu as a left-side panel.
		/// Otherwise the items are built and shown as a popup anchored at the list's root view with
		/// offsets 0,0.
		/// </summary>
		public void ShowContextMenu(ChList.Node node, bool byKey)
		{
			EMenuMode menuMode = MenuModels.PageMenus.GenChannelContextMenu.SelectMenuForNode(node);

			if(menuMode != EMenuMode.None)
			{
				if (byKey || !UIC.TopMenu.UicTopMainMenu.IsGoodForContextMenuOverSelfMaui)
				{
					OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new DlgPanelInitParams(menuMode, node));
				}
				else
				{
					UicMenuItemList itemList = new UicMenuItemList(OwnerAppWindow);
					int firstSelectableItemIndex = -1;
					MenuModels.MenuModelsFactory.CreateMenus2(menuMode, new DlgPanelInitParams(menuMode, node), itemList, ref firstSelectableItemIndex, true);

					UIC.PlatformDepended.API.Menus.ShowContextMenu(itemList, OwnerAppWindow, GraphID.Current(), _ChannelListModel._ViewBeforeCreate.GetRootMauiView(), _ChannelListModel, 0d, 0d);
				}
			}
		}

		/// <summary>
		/// Returns true when a command is deferred because the data is not working. Commands
		/// without a case return false.
		/// </summary>
		public bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			lock(this)
			{
				if (_ChannelListModelData == null || !_ChannelListModelData.bIsWorking)
				{
					_DelayedCommand = cmd;
					return true;
				}

				switch(cmd)
				{
					case EUICSimpleCommands.FocusToLastItem:
						{
							_ChannelListModel.RequestFocus();
							_ChannelListModel.SetFocusedItem(_ChannelListModel.GetItemCount()-1, 
									false, Helpers.EEnsureVisibleMode.MakeVisible);
							return true;
						}
					case EUICSimpleCommands.FocusToFirstItem:
						{
							_ChannelListModel.RequestFocus();
							_ChannelListModel.SetFocusedItem(0,
								false, Helpers.EEnsureVisibleMode.MakeVisible);
							return true;
						}
					case EUICSimpleCommands.BackFocusToMenuPanel:
						{
							_ChannelListModel.RequestFocus();
							// Re-focuses the current item, passing true, only when a row is
							// focused and EPG mode is off.
							if(_ChannelListModel.GetFocusIndex() >= 0 && !OwnerAppWindow.ChannelListState.bEpgMode)
								_ChannelListModel.SetFocusedItem(_ChannelListModel.GetFocusIndex(), true, 
								Helpers.EEnsureVisibleMode.MakeVisible);
							return true;
						}
					// Searches for SearchStrictNode by reference; for example, if it sits at row
					// 3, row 3 is focused. If it is absent or null, row 0 is used. The focused row
					// is then clicked as a short touch, taking whatever the model reports as its
					// selected item.
					case EUICSimpleCommands.OpenStrictByMaskOrFirstItem:
						{
							// Leaves focus alone while the search panel is visible.
							if (_ChannelListModelData.bNotSearchMode)
							{
								_ChannelListModel.RequestFocus();
							}
							int foundIndex = 0;
							if (OwnerAppWindow.ChannelListState.SearchStrictNode != null)
							{
								int count = _ChannelListModel.GetItemCount();
								for (int i = 0; i < count; i++)
								{
									if (_ChannelListModel.GetNode(i) == OwnerAppWindow.ChannelListState.SearchStrictNode)
									{
										foundIndex = i;
										break;
									}
								}
							}

							_ChannelListModel.SetFocusedItem(foundIndex, false, Helpers.EEnsureVisibleMode.MakeVisible);
							OnClick(_ChannelListModel.ListStateAndBackground.SelectedItem, EClickSource.ShortTouch);
						}
						return true;

					// Returns false when nothing is focused, when the row is not a channel, or
					// when saving fails. On success, the row is redrawn.
					case EUICSimpleCommands.AdultSwitch:
						{
							if (_ChannelListModelData.bNotSearchMode)
							{
								_ChannelListModel.RequestFocus();
							}
							int index = _ChannelListModel.GetFocusIndex();
							if (index >= 0)
							{
								ChList.Node it = _ChannelListModel.GetNode(index);
								if (it.Type == ChList.Node.EType.Channel)
								{
									if(!Actions.Items.ToggleAdultFlag.SwitchAdultStateAndSave(it, false))
									{
										return false;
									}
									_ChannelListModel.NotifyItemChanged(index);
									return true;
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
								ChList.Node it = _ChannelListModel.GetNode(index);
								if (it.Type == ChList.Node.EType.Channel)
								{
									// Toggles the favourite bit selected by the current favourite
									// bit index in the channel-list options.
									if (!Actions.Items.FavoriteStateSwitch.SwitchFavoriteStateAndSave(it, 
										ChList.ChListOptions._m.m_CurrentFavoriteBitIndex))
									{
										return false;
									}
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
							_ChannelListModel.EnableEditMode(OwnerAppWindow.EditModeManager.Enabled);

							return true;
						}
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the focus from the view rather than from the model. Returns null before the view
		/// exists or when no row is focused.
		/// </summary>
		public ChList.Node? GetCurrentNodeIfChannelList()
		{
			if(_ChannelListModel._View != null)
			{
				int index = _ChannelListModel._View.GetFocusedIndex();
				if (index >= 0)
				{
					return _ChannelListModel.GetNode(index);
				}
			}
			return null;
		}

		public void UpdateNodeIfChannelList(ChList.Node? node)
		{
			// A null node refreshes the whole model while keeping the focused index. A non-null
			// node updates only that node's attributes in the view.
			if(node == null)
			{
				_ChannelListModel.RefreshList(_ChannelListModel.GetFocusIndex());
				return;
			}
			if (_ChannelListModel._View != null)
			{
				_ChannelListModel._View.UpdateChannelAttrs(node);
			}
		}

		public bool RefreshList(bool beforeNewChannels)
		{
			return _ChannelListModelData.RefreshList(beforeNewChannels);
		}


		/// <summary>
		/// Static, so setting it disables long-press context menus in every channel list.
		/// </summary>
		public static bool bDisableContextMenuOfChannelList;
	}

	/// <summary>
	/// RefreshList reads both counters before and after SetNodes to log how many views were created
	/// and bound. g_bInitTime is true while SetNodes runs.
	/// </summary>
	public class DebugChannelList
	{
		public static int g_ViewCounter;
		public static int g_BindCounter;
		public static bool g_bInitTime;
	}
}
