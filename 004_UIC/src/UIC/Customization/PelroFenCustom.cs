#if __CFG_MOD_PELROFEN
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UIC.Managers;
using CPC.Customization;
using UIC.MenuModels;

using UIC.Helpers;
using UIC.AppWindows;
using L = CPC.Loc;

namespace UIC.Customization
{
	public class PelroFenCustom : CPC.Customization.BaseCustom
	{
		private bool _bImportChannelsInited;

		public static Providers.Devices.NetProviders.MetaProvider ProviderMetaID => Providers.Devices.NetProviders.g_FendeVel;

		public PelroFenCustom()
		{
			ResetToStdVersion();


			Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
			Providers.Devices.NetProviders.g_YouTube.m_bEnabled = false;
			GlobalCPC.bYoutubeVOD = false;

			ChList.ParentControlStorage.g_DefParentPassword = "0000";
			ChList.ParentControlStorage.g_AskPasswordEveryTime = true;

			GlobalUI.IsAdsVersion2 = false;
			GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.Disabled;
			Options.ProVersionRegistred = Options.EProVersionRegistredState.CustomPro;

			CpcEnginesCustomManager.EngineCustomMode = EEngineCustomMode.AndroidTvStore;
			CpcEnginesCustomManager.g_DefaultProviderParams = new CpcEnginesCustomManager.DefaultProviderParams
			{
				DeviceID = ProviderMetaID.m_BaseDeviceID.m_ID,
				Caption ="GalnoTor.tv",
				Host = "http://stb.tv-operator.example"
			};
		}

		public override void OnAfterEngineInit()
		{
		}

		public override string GetDefault_Localization(string s) => "ru";

		#region Update

		public override string GetDefault_Update_HistoryUrlOrNull() => "";

		#endregion Update

		private void PelroFenCustom_OnFinishEvent()
		{
			if (AppWindowsManager.WindowForCustom.IUIMainApi_GetMenuMode() ==
				LeftSide.ELeftSideMode.WaitingUpdateOfList)
			{
				CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{

					AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None,
						RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
					AppWindowsManager.WindowForCustom.MenuHistory.Clear();
					UIC.LifeCycle.MainLifeCycle._m.PauseResumeUiStateManager.TrySetLastChannel(UIC.LifeCycle.PauseResumeUiStateManager.
						ETrySetLastChannelMode.AfterOptionsChanges);
				});
			}
		}

		private void OnAsyncImportChannel(ChList.ImportChannelsParams _params)
		{
			if(_params == null)
				return;

			if (_params.m_ScanPoint.m_DeviceID.IsSameNetBase2(ProviderMetaID.m_BaseDeviceID.m_ID))
			{
				var l = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;
				if (l != null && l.Channel != null && l.Channel.m_ID.m_DevID.IsSameNetBase2(ProviderMetaID.m_BaseDeviceID.m_ID))
				{
					l.Channel = ChList.ChannelList._m.FindChannel(l.Channel.m_ID);
					if (l.Channel != null)
					{
						var isTimeShift = l.Channel.ArchiveRecordTime != TimeSpan.Zero;
						if (isTimeShift && CrossPlatformCpp.ChannelTime.UtcNow() - DateTime.UtcNow > TimeSpan.FromSeconds(5))
						{
							l.utcTime = CrossPlatformCpp.ChannelTime.UtcNow();
						}
						else
						{
							l.utcTime = DateTime.MinValue;
						}
						CPC.PlatformDepended.Sync.UIRunAsync(() => CPC.Engines.Main.SetCurrentChannel(l));
					}
				}
			}
		}

		public override string GetAppEdition() => " pelroFen";

		public override List<BaseTypes.DeviceIDWT> GetCustomDeviceListOrNull() => new List<BaseTypes.DeviceIDWT>
		{
			ProviderMetaID.m_BaseDeviceID
		};

		#region SetDefTV

		public override bool GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool v)
		{
			switch (v)
			{
				case EBool.LeftKeyForBack:
					return false;
				case EBool.DefaultCyclicMoving:
					return true;
				case EBool.StartApplicationAfterBoot:
					return true;
				case EBool.NextChannelByUpKey:
					return false;
				case EBool.StoreArchive2Weeks:
					return true;
				default:
					return base.GetDefault_BoolValue(v);
			}
		}

		public override BaseTypes.ELetterBox GetDefault_LetterBox() => BaseTypes.ELetterBox.Fill;

		public override Managers.InputTypeManager.ETextInputType GetDefault_RcKeyboardMode() =>
			Managers.InputTypeManager.ETextInputType.OnlyNumbers;
		public override Options.EEnabledOrAuto GetDefault_ShowTimeshiftForTV() => Options.EEnabledOrAuto.Disabled;

		#endregion SetDefTV

		#region Hide

		public override bool IsHide(EHideFlags f)
		{
			switch (f)
			{
				case EHideFlags.ChListManual_PAM:
				case EHideFlags.UrlsInReport:
				case EHideFlags.OpenURL:
				case EHideFlags.SearchChannels:
				case EHideFlags.ChannelNumberSettings:
				case EHideFlags.ChannelListOnFirstStartInPlaceOfMainMenu:
				case EHideFlags.ListOfTrees:
				case EHideFlags.LongPressOnChannel:
				case EHideFlags.HideChannelListsOption:
				case EHideFlags.DebugOptions:
				case EHideFlags.NotAskParentControlPswForTvSources:
				case EHideFlags.HideSplashProVersionBanner:
					return true;
				default:
					return false;
			}
		}

		public override bool IsHideThisDevice(BaseTypes.DeviceID devID) => !(devID.NetProviderID ==
			ProviderMetaID.m_BaseDeviceID.m_ID.NetProviderID);

		#endregion Hide

		#region Source

		public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
		{
			var provider = Providers.ProvidersManager._m.FindProviderForDeviceID(ProviderMetaID.m_BaseDeviceID.m_ID);
			if (provider == null)
				return base.OnShowTvSources(deviceID);
			else
			{
				provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new
				CPC.PEWrapper.DialogOwner(null), new GalnoTorMyAfterTVSourceResultAction(provider)));
				return true;
			}
		}


		protected class GalnoTorMyAfterTVSourceResultAction : ProvidersEngine.DialogResultAction
		{
			private Providers.Provider _Provider;

			public GalnoTorMyAfterTVSourceResultAction(Providers.Provider p)
			:base(null)
			{
				_Provider = p;
			}

			public override void Action(bool result)
			{
				if(result)
				{
					var l = new ExchangeHub.UpdateProviderRequestParams(ExchangeHub.Task.EForceMode
						.AlwaysStart);
					l.bNeedChannelList = true;
					l.bNeedEpg = true;
					_Provider.GetTaskListForProviderUpdate(l);
					ExchangeHub.TaskManager._m.AddTasks(l.Result);
					AppWindowsManager.WindowForCustom.MenuHistory.Clear();
					AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.UpdatingStatus,
						RightSide.ERightSideMode.NoneExt2,
						new DialogPanels.DlgPanelInitParams() { BoolParam = true });
					AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.AboutMe,
						RightSide.ERightSideMode.NoneExt2,
						new DialogPanels.DlgPanelInitParams());
				}
				else
				{
					AppWindowsManager.WindowForCustom.MenuHistory.Clear();
					AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.None,
						RightSide.ERightSideMode.NoneExt2,
						new DialogPanels.DlgPanelInitParams());
					AppWindowsManager.WindowForCustom.MenuHistory.PushCurrentSate(LeftSide.ELeftSideMode.AboutMe,
						RightSide.ERightSideMode.NoneExt2,
						new DialogPanels.DlgPanelInitParams());
					CPC.Engines.Main.SetCurrentChannel(CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams);
				}
				base.Action(result);
			}
		}
			#endregion Source


			#region Actions

		public override UIC.LeftSide.ELeftSideMode GetDevicePropertiesPanelID() =>
			UIC.LeftSide.ELeftSideMode.OTTProperties;

		public override bool IsForcedVisibleOfBackButton()
		{
			if (AppWindowsManager.WindowForCustom.ChannelListState.IsInFolder)
				return true;
			else
				return AppWindowsManager.WindowForCustom.ChannelListState.IsRecordOrFavorites;
		}

		public override void OnBackPressed(AppWindows.MenuHistory.Item prev, RightSide.ERightSideMode currentVPM,
			LeftSide.ELeftSideMode menuPanelMode)
		{
			if (AppWindowsManager.WindowForCustom.IUIMainApi_GetMenuMode() == LeftSide.ELeftSideMode.ChannelList_TvRadio
			&& AppWindowsManager.WindowForCustom.ChannelListState.IsRecordOrFavorites)
			{
				prev.MenuPanelMode = LeftSide.ELeftSideMode.ChannelList_TvRadio;
				prev.RightSideMode = RightSide.ERightSideMode.NoChange;
				prev.DlgPanelInitParams = new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu2);
				AppWindowsManager.WindowForCustom.ChannelListState.SetChannelListByProvider(ProviderMetaID.m_BaseDeviceID.m_ID);
			}
		}
		public override bool GetChannelContextMenu(UicMenuItemList list, BaseTypes.Channel ch)
		{
			var api = list.OwnerAppWindow;

			if (ch != null)
			{
				if (GlobalCPC.bVODPossible && Providers.ProvidersManager._m.GetVodSourceList(false).Count > 0)
				{
					list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Vod);
				}
				list.AddSeparatorMark();

				MenuModels.PageMenus.GenChannelContextMenu.AddTimeShiftIfNeed(list, true);
				MenuModels.PageMenus.GenChannelContextMenu.AddGuideIfNeed(ch, list);
				if(ChList.ChannelList._m.GetTreesList().Any(v => v is ChList.FavoritesTree))
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("ChannelListCaption_Favorites"),
						() => Actions.Items.SwitchToFavorites.DoSelectList()));
				}
				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Start recording"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange,
							new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu1));
					}));
				list.AddSeparatorMark();

				MenuModels.PageMenus.GenChannelContextMenu.AddVideoIfNeed(list, ch);
				MenuModels.PageMenus.GenChannelContextMenu.AddAudioIfNeed(list, ch, false);
				list.Add(new UicMenuItem(list.OwnerAppWindow, GetCustomMenuCaption(LeftSide.EMenuMode.CustomSubMenu2),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange,
							new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu2));
					}));
				list.Add(new UicMenuItem(list.OwnerAppWindow, GetCustomMenuCaption(LeftSide.EMenuMode.CustomSubMenu3),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange,
							new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.CustomSubMenu3));
					}));
				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("VOD"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VOD, RightSide.ERightSideMode.NoneNone,
							new DialogPanels.DlgPanelInitParams());
					}));
				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Main menu"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange,
							new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.MainMenu));
					}));

			}
			return true;
		}

		public override bool GetMainMenu(UicMenuItemList list)
		{
			AppWindow api = list.OwnerAppWindow;

			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Channel list"), () =>
			{
				MenuModels.MenuPanelFunctions.ShowTvChannelList(AppWindowsManager.WindowForCustom);
			}));
			if (GlobalCPC.bVODPossible && Providers.ProvidersManager._m.GetVodSourceList(false).Count > 0)
			{
				list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Vod);
			}
			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("UI Options"), () =>
				{
					api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange,
					 new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.OptionsRoot2));
				}));
			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Update"), () =>
				{
					Helpers.ShortFunctions.Update();
					api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange,
						 null);
				}));
			MenuModels.PageMenus.PagesRootMenu.AddTvSourcesOverParentControl(list, "Cервера");
			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Parent control"), () =>
				{
					api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_ParentControl, RightSide.ERightSideMode.NoChange,
						 new DialogPanels.DlgPanelInitParams());
				}));
			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("AboutMe"), () =>
				api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.AboutMe, RightSide.ERightSideMode.NoChange, null)));
			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Exit"),
				() => PopupDialogs.MessageBox.CloseApplicationDialog()));

			return true;
		}

		public override bool GetOptionsRoot(UicMenuItemList list, bool isGuiMenu)
		{
			var api = list.OwnerAppWindow;
			if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.MeldaTraEngine))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Options_UserInterface"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_UI, RightSide.ERightSideMode.NoneExt2,
							new DialogPanels.DlgPanelInitParams());
					}));

				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Options_Controls"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Controls, RightSide.ERightSideMode.NoneExt2,
							new DialogPanels.DlgPanelInitParams());
					}));


				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Options_Video"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_VideoGeo, RightSide.ERightSideMode.NoneExt2,
							new DialogPanels.DlgPanelInitParams());
					}));

				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Options_Audio"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_AudioParams,
							RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
					}));
				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Options_Playback"),
					() =>
					{
						api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Player,
							RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
					}));

			}

			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Debug and repair"),
				() =>
				{
					api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Debug, RightSide.ERightSideMode.NoneExt2,
						new DialogPanels.DlgPanelInitParams());
				}));

			return true;
		}

		public override string GetCustomMenuCaption(UIC.LeftSide.EMenuMode mode)
		{
			switch (mode)
			{
				case UIC.LeftSide.EMenuMode.CustomSubMenu1:
					return L.g.GetString("Start recording");
				case UIC.LeftSide.EMenuMode.CustomSubMenu2:
					return L.g.GetString("Properties");
				case UIC.LeftSide.EMenuMode.CustomSubMenu3:
					return "Вид";
			}
			return mode.ToString();
		}

		public override void CreateCustomMenu(UIC.MenuModels.UicMenuItemList list, UIC.LeftSide.EMenuMode mode)
		{
			switch (mode)
			{
				case UIC.LeftSide.EMenuMode.CustomSubMenu1:
					CreatorecordMenu(list);
					break;
				case UIC.LeftSide.EMenuMode.CustomSubMenu2:
					CreateChannelProperties(list, false);
					break;
				case UIC.LeftSide.EMenuMode.CustomSubMenu3:
					CreateView(list);
					break;
			}
		}

		void CreatorecordMenu(UIC.MenuModels.UicMenuItemList list)
		{
			MenuModels.PageMenus.GenChannelContextMenu.AddStartStopRecord(list, BaseEngine.GraphID.Current());
			list.Add(new UicMenuItem(list.OwnerAppWindow, "Посмотреть записи", () =>
			{
				if (Providers.LocalFiles.RecordedFilesProvider.SelectRecordedList())
				{
					AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelList_TvRadio,
						RightSide.ERightSideMode.NoChange, null);
				}
				else
				{
					PlatformDepended.API.UiSounds.PlayError();
				}
			}));

			list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Scheduler"), () =>
			{
				AppWindowsManager.WindowForCustom.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.SchedulerCommandsMenu,
					RightSide.ERightSideMode.Scheduler, new DialogPanels.DlgPanelInitParams());
			}));
		}

		private void CreateChannelProperties(UIC.MenuModels.UicMenuItemList list, bool guimenu)
		{
			var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
			if (ch != null)
			{
				MenuModels.PageMenus.GenChannelContextMenu.AddFavoritesMenu(list, null, guimenu);
				list.AddProcItem(L.g.GetString("Adult channel"), () =>
				{
					MenuModels.ChListMenuSubs.ChMenuAdult.OnAdultChannelClick(list.OwnerAppWindow);
				}).SetChecked(ch.IsFlag(BaseTypes.EChFlags.Adult));
				MenuModels.PageMenus.GenChannelContextMenu.AddinGraphCodecsIfPossible(list);
				CPC.Engines.SetChannelParams p = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;
				if(p != null)
				{
					MenuModels.PageMenus.GenChannelContextMenu.AddPlayBackMode(p, list);
				}

				list.Add(new UicMenuItem(list.OwnerAppWindow, L.g.GetString("Stop"), () =>
				{
					Actions.ActionsManager._m.Execute(Actions.EAction.Stop, BaseEngine.GraphID.Current());
					AppWindowsManager.WindowForCustom.MenuHistory.OnManualChannelStop();
					MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(AppWindowsManager.WindowForCustom);
				}));

				var capt = L.g.GetString("Ratio");
				if (ch.m_Ratio.Value != BaseTypes.Ratio.Unknow().Value &&
					ch.m_Ratio.Value != new BaseTypes.Ratio(4, 3).Value)
					capt += " " + MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.GetRationCaption(ch.m_Ratio,
						true);
				capt = L.g.GetString("LetterBox");
				if (ch.m_LetterBox != BaseTypes.ELetterBox.None)
					capt += " " + CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(ch.m_LetterBox);
			}
		}

		private void CreateView(UIC.MenuModels.UicMenuItemList list)
		{
			var api = AppWindowsManager.WindowForCustom;
			MenuModels.PageMenus.PagesRootMenu.CreateResizeMenuItem2(list, true);

			if (ChList.ChannelList._m.GetCurrentTree() != null)
			{
				var b = new UicMenuItem(list.OwnerAppWindow, L.g.GetString("GroupBy"),
					() => api.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelList_GroupBy2,
							RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams(LeftSide.EMenuMode.ChannelList_GroupBy2)
							{ ObjectParam = new[] { ChList.Tree.EGroupType.Category, ChList.Tree.EGroupType.City }
							}));

				list.Add(b);
			}
		}

		#endregion Actions
	}
}

#endif
