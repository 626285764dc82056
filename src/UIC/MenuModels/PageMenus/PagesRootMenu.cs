/*
 * Builds the main menu and the options root menu as lists of UicMenuItem entries. Each entry is
 * gated by engine capabilities, provider features, the Options.AdvancedMode switch and the
 * customization manager's hide flags. Most options entries go through SwitchOptions, which shows
 * the page on the right when the right side already hosts options and otherwise switches the
 * left-side mode. Both builders first let the customization manager supply its own menu and stop
 * if it does; the main-menu builder does this only for non-GUI menus. CreateResizeMenuItem2 adds a
 * resize entry only when all its checks pass, and reports whether it did.
 */
using static CPC.Loc;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.MenuModels.TopMenus;
using UIC.PopupDialogs;
using UIC.RightSide;
using Providers;
using ExchangeHub;
using static CPC.PlatformDepended;
using CPC.Engines;
using CPC.Customization;
using System.Text;
using UIC.Managers;
using NoPCL;
using ChList;
using UIC.MenuModels.ChListMenuSubs;
using BaseTypes;

namespace UIC.MenuModels.PageMenus
{
	public class PagesRootMenu
	{

		public static void CreateMainMenu(UicMenuItemList list, bool isGuiMenu)
		{
			// Only non-GUI menus can be replaced wholesale by the customization manager. A true
			// result means the list was already filled there.
			if (!isGuiMenu)
				if (Manager.Current.GetMainMenu(list))
					return;

			list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Channel list"),
				() => { MenuPanelFunctions.ShowTvChannelList(list.OwnerAppWindow); }));

			if (GlobalCPC.bVODPossible)
			{
				// VOD appears when at least one VOD source exists or YouTube is supported, and
				// only if VOD is possible at all.
				if (ProvidersManager._m.GetVodSourceList(false).Count > 0 || GlobalCPC.bYoutubeSupported)
				{
					list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Vod);
				}
			}

			// Requires the Event bit among the functions the providers make available, and the
			// guide must not be hidden.
			if ((ProvidersManager._m.GetAllAvailableFunctions() & Providers.AvailableFunctions.EFlags.Event) == Providers.AvailableFunctions.EFlags.Event &&
				!Manager.Current.IsHide(BaseCustom.EHideFlags.Guide))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, Manager.Current.GetStringValue(BaseCustom.EString.GuideMenu),
					() =>
					{
						// With a current channel, the guide opens normally. Without one, it opens
						// without a video panel, passing true only when the right side is not
						// already an EPG panel.
						Channel channel = CurrentChannelStore.UI_GetCurrent_Channel();
						if (channel != null)
						{
							SwitchToGuide.ShowGuide(false);
						}
						else
						{
							ERightSideMode rsm = list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
							bool b = !RightSideMode.IsEpgPanel(rsm);
							SwitchToGuide.ShowGuideWithoutVideoPanel(list.OwnerAppWindow, b);
						}
					}));
			}

			if (GlobalCPC.IsProgDVBEnginePossible && !Manager.Current.IsHide(BaseCustom.EHideFlags.Scheduler))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Scheduler"),
					() =>
					{
						list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.SchedulerCommandsMenu, ERightSideMode.Scheduler, new DlgPanelInitParams());
					}));
			}

			// Separator marks split the menu into groups: navigation; sources and options; update,
			// upgrade and about; and exit.
			list.AddSeparatorMark();
			
			AddTvSourcesOverParentControl(list);

			if (!Manager.Current.IsHide(BaseCustom.EHideFlags.AllOptions))
			{
				
				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("UI Options"),
					Actions.MenuHotKeysActions.UicOptionsMenuHotKeyAction.ShowOptionsDialog));
				
			}
			list.AddSeparatorMark();

			if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Update))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Update"),
					() => 
					{
						ShortFunctions.Update();
						list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.UpdatingStatus, ERightSideMode.NoChange, new DlgPanelInitParams());
					}));
			}

			// The site-version entry appears only if notifications aren't disabled and the
			// notifier already knows of a newer version. Clicking it passes that last site version
			// to the customization manager.
			if (GlobalCPC.NewVersionNotification != GlobalCPC.ENewVersionNotification.Diasble)
			{
				if (TaskManager._m.NewVersionNotificator.IsNewVersionAvailable())
				{
					list.Add (new UicMenuItem(list.OwnerAppWindow, g.GetString ("Update") + " " + Manager.OriginalAppName,
						() => { Manager.Current.OnVersionFromSiteEvent(TaskManager._m.NewVersionNotificator.GetLastVersionOnSite());}));
				}
			}
			
			ProgTVAppMenu.AddUpgradeToProfessionalIfNeed(list);

			list.AddProcItem(g.GetString("AboutMe"),
				() => { list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe,ERightSideMode.NoChange, new DlgPanelInitParams()); });

			list.AddSeparatorMark();

			list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Exit"),
				() => { MessageBox.CloseApplicationDialog(); }));
		}

		/// <summary>
		/// Adds the TV-sources hotkey action unless the customization manager hides it.
		/// </summary>
		public static void AddTvSourcesOverParentControl(UicMenuItemList list, string caption = null)
		{
			if (caption == null)
				Manager.Current.GetStringValue(BaseCustom.EString.TvSources);

			if (!Manager.Current.IsHide(BaseCustom.EHideFlags.TvSources))
			{
				list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.SettingsTVSources);
			}
		}

		public static void CreateOptionsRoot(UicMenuItemList list, bool isGuiMenu)
		{
			// A true result means the customization manager filled the list itself.
			if (Manager.Current.GetOptionsRoot(list, isGuiMenu))
				return;

			// This hide flag removes a whole block at once: interface, controls, channel list,
			// playback, timeshift, record, video, audio, subtitles and network entries.
			if (!Manager.Current.IsHide(BaseCustom.EHideFlags.MeldaTraEngine))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Options_UserInterface"),
					() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_UI); }));

				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Options_Controls"),
					() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Controls); }));

				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Channel list"),
					() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ChannelList); }));

				// Playback, timeshift and record pages need the ProgDVB engine or libVLC. Playback
				// opens the codecs page in Windows codecs mode and the player page otherwise.
				if (GlobalCPC.IsProgDVBEnginePossible || GlobalCPC.IsLibVlcPossible)
				{
					if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Options_Player))
					{
						if (GlobalCPC.IsWinCodecsMode)
						{
							list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Options_Playback"),
								() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Codecs); }));
						}
						else
						{
							list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Options_Playback"),
								() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Player); }));
						}
					}
					
					if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Options_Video))
					{
						list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Timeshift"),
							() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Timeshift); }));
					}
					
					if (GlobalCPC.bRecordPossible)
					{
						list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Options_Record"),
							() => SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Record)));
					}
				}

				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Options_Video))
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Options_Video"),
						() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_VideoGeo); }));
				}

				if (GlobalCPC.IsFFMpegPossible || GlobalCPC.IsProgDVBEnginePossible)
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Options_Audio"),
						() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_AudioParams); }));
				}

				// Subtitles and network appear only with the ProgDVB engine, and only when
				// advanced mode is on or this is the GUI menu.
				if (GlobalCPC.IsProgDVBEnginePossible && (Options.AdvancedMode || isGuiMenu))
				{
					if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Options_Subtitles))
					{
						list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Subtitles"),
							() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Subtitles); }));
					}
					
					if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Options_Network))
					{
						list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Network"),
							() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Network); }));
					}
				}
			}

			if ((Options.AdvancedMode || isGuiMenu) && !Manager.Current.IsHide(BaseCustom.EHideFlags.Guide))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("GuideUrlLabel"), () => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ProgDvbGuide); }));

				// The scheduler options page also requires new-version notification to be set to
				// the Scheduler mode.
				if (GlobalCPC.NewVersionNotification == GlobalCPC.ENewVersionNotification.Scheduler &&
					!Manager.Current.IsHide(BaseCustom.EHideFlags.Scheduler))
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Scheduler"),
						() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Scheduler); }));
				}
			}

			if (!Manager.Current.IsHide(BaseCustom.EHideFlags.ParentControlOptions))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Parent control"),
					() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ParentControl); }));
			}

			// In advanced mode or the GUI menu, with file operations allowed, the data and debug
			// pages appear, plus a "Simple mode" switch outside the GUI menu. Otherwise a single
			// "More options" entry takes their place. Both switches flip AdvancedMode and reopen
			// the menu as OptionsRoot2, so the list is rebuilt under the new mode.
			if ((Options.AdvancedMode || isGuiMenu) && GlobalCPC.IsAllowedFileOperation)
			{
				if (!GlobalUI.bFixedLogsAndNoExportImport && !Manager.Current.IsHide(BaseCustom.EHideFlags.ImportExport))
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("App data"),
						() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_AppData); }));
				}

				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.DebugOptions) && GlobalCPC.IsAllowedFileOperation)
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Debug and repair"),
						() => { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Debug); }));
				}

				// The GUI menu shows the advanced entries whatever the mode, so it gets no mode
				// switch.
				if (!isGuiMenu)
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Simple mode"),
						() =>
						{
							Options.AdvancedMode = !Options.AdvancedMode;
							list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.OptionsRoot2));
						}));
				}
			}
			else
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("More options"),
					() =>
					{
						Options.AdvancedMode = !Options.AdvancedMode;
						list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.OptionsRoot2));
					}));
			}
		}

		/// <summary>
		/// When the right-side options host is showing, the page opens inside it, so that layout is
		/// kept. Otherwise the left side switches mode and the right side stays as it is.
		/// </summary>
		public static void SwitchOptions(AppWindow wnd, ELeftSideMode m)
		{
			if (wnd.RightSideManager.RightSideMode == ERightSideMode.RightOptions2)
			{
				wnd.RightSideManager.LeftSideShowOnRight(m, new DlgPanelInitParams());
			}
			else
			{
				wnd.IUIMainApi_SwitchMode(m, ERightSideMode.NoChange, new DlgPanelInitParams());
			}
		}

		/// <summary>
		/// Each guard returns false without adding anything: hidden by customization, no panel
		/// layout, layout not resizable, no remote control present, or the radio-on-top right-side
		/// mode. On success, the item sends the Resize command and the method returns true.
		/// </summary>
		public static bool CreateResizeMenuItem2(UicMenuItemList list, bool force)
		{
			if (Manager.Current.IsHide(BaseCustom.EHideFlags.ResizeMenu))
				return false;

			if (list.OwnerAppWindow.PanelsLayout == null)
				return false;
				
			if (!list.OwnerAppWindow.PanelsLayout.IsResizePossible())
				return false;

			if (!InputTypeManager.bRcPresent)
				return false;
				
			if (list.OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.RadioOnTop2)
				return false;
			
				
			UicMenuItem m = new UicMenuItem(list.OwnerAppWindow, g.GetString("Menu Resize"),
				() => { list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.Resize); });
				
			list.Add(m);
			return true;
		}

	}
}
