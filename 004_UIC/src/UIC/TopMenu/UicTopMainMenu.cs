/*
 * Shared base for the top menu header. It tracks the owner window's display case and whether a
 * channel list is shown, and asks the concrete menu to rebuild when either changes. Static
 * properties decide, from platform and options, whether a header and a self-drawn context menu are
 * possible. The constructor subscribes to the window's mode switch and to a static recording
 * event. OnDestroy must be called to remove both handlers, or the static event keeps this object
 * alive and refreshing.
 */
using BaseEngine;
using CPC;
using CPC.Customization;
using CPC.Engines;
using UIC.AppWindows;
using UIC.Managers;
using UIC.MenuModels.TopMenus;
using UIC.PlatformDepended;

namespace UIC.TopMenu
{
	public abstract class UicTopMainMenu : ITopMainMenu
	{
		protected AppWindow OwnerAppWindow;

		protected MainMenuVisibleController _MainMenuVisibleController;

		protected RootTopMainMenu.ECase _Case;

		protected bool IsChannelListPresent;

		/// <summary>
		/// True on the .NET Core GUI, .NET Core Windows and Android platforms and on any iOS
		/// platform, and false elsewhere.
		/// </summary>
		public static bool IsGoodOS4AppHeader
		{
			get
			{
				if ((CPC.Customization.GlobalCPC.CpcPlatform != CPCPlatformIDEnum.p_NetCoreGUI) && (CPC.Customization.GlobalCPC.CpcPlatform != CPCPlatformIDEnum.p_NetCoreWindows) && (CPC.Customization.GlobalCPC.CpcPlatform != CPCPlatformIDEnum.p_Android))
				{
					return GlobalCPC.IsAnyIOSPlatform;
				}
				return true;
			}
		}

		public static bool IsGoodForContextMenuOverSelfMaui
		{
			get
			{
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPCPlatformIDEnum.p_NetCoreGUI)
				{
					return true;
				}
				if (CPC.Customization.GlobalCPC.CpcPlatform != CPCPlatformIDEnum.p_Android && !GlobalCPC.IsAnyIOSPlatform)
				{
					return false;
				}
				// On Android and iOS the answer depends on the main window's header being one of
				// these menus and on its visibility controller judging the size large enough.
				UicTopMainMenu uicTopMainMenu = AppWindowsManager.MainWindow.AppWindowHeaderApi as UicTopMainMenu;
				if (uicTopMainMenu == null)
				{
					return false;
				}
				return uicTopMainMenu._MainMenuVisibleController.IsGoodSizeForContextMenu;
			}
		}

		public static bool IsAppHeaderPossible(AppWindow OwnerAppWindow)
		{
			if (!IsGoodOS4AppHeader)
			{
				return false;
			}
			// Windows other than the main one need only the platform check. The main window also
			// needs the header option, and without touch input it is refused on Android.
			if (OwnerAppWindow.WindowClassID != AppWindow.EWindowClass.Main)
			{
				return true;
			}
			if (!Options.bShowAppMenuHeader)
			{
				return false;
			}
			if (!InputTypeManager.bTouchPressent)
			{
				return CPC.Customization.GlobalCPC.CpcPlatform != CPCPlatformIDEnum.p_Android;
			}
			return true;
		}

		public UicTopMainMenu(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
			_MainMenuVisibleController = new MainMenuVisibleController(wnd);
			OwnerAppWindow.ModeSwitched += SwitchedMode;
			StaticEngineEvents.FirstUpdateRecordState += StaticEngineEvents_FirstUpdateRecordState;
		}

		private void StaticEngineEvents_FirstUpdateRecordState(RecordProcessID graphid, ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishComand)
		{
			// Queues the rebuild through the UI sync helper instead of running it inside the event
			// handler.
			CPC.PlatformDepended.Sync.UIRunAsync(RefreshMainMenu);
		}

		private void SwitchedMode(UIC.LeftSide.ELeftSideMode panelmode, UIC.RightSide.ERightSideMode vmode)
		{
			RootTopMainMenu.ECase cAse = RootTopMainMenu.GetCase(panelmode, vmode, OwnerAppWindow);
			bool flag = UIC.LeftSide.LeftSideMode.IsChannelList(panelmode);
			// Rebuilds only when the case or the channel-list presence actually changes, so
			// repeated switches into the same layout do nothing.
			if (cAse != _Case || flag != IsChannelListPresent)
			{
				_Case = cAse;
				IsChannelListPresent = flag;
				RefreshMainMenu();
			}
		}

		public virtual void OnDestroy()
		{
			StaticEngineEvents.FirstUpdateRecordState -= StaticEngineEvents_FirstUpdateRecordState;
			OwnerAppWindow.ModeSwitched -= SwitchedMode;
			_MainMenuVisibleController.OnDestroy();
		}

		public void OnMainMenuSubMenuClick()
		{
			_MainMenuVisibleController.OnMainMenuSubMenuClick();
		}

		public virtual bool IsSomeSubMenusOpened()
		{
			return false;
		}

		public void ClickInMiddlePanel()
		{
			_MainMenuVisibleController.ClickInMiddlePanel();
		}

		public abstract void OnMouseMove(double y);

		public abstract void RefreshMainMenu();

		public abstract void SetVisible(bool visible);
	}
}
