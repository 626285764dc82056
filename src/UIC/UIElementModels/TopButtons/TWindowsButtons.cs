/*
 * Window control buttons (close, fullscreen, minimize) that can appear in the app header, the left
 * menu caption or another owner. The base rule shows header copies only when the right side is
 * NoneNone and shows other owners unconditionally. DisableIfAppMenu then hides non-header copies
 * while the header is visible, and hides left-menu-caption copies unless the right side is
 * NoneNone or NoneExt2. Close and fullscreen replace the base starting value with platform checks
 * but still apply the same filter; minimize keeps the base rule.
 */
namespace UIC.UIElementModels.TopButtons
{
	///////////////////////////////////////////
	abstract public class TopButtonWindowBase : TopButtonBase
	{
		/// <summary>
		/// Which part of the window hosts this button; it selects the visibility rules in
		/// DisableIfAppMenu.
		/// </summary>
		protected Layouts.WindowButtonsHelper.EOwner _Owner;
		///////////////////////////////////////////
		public TopButtonWindowBase(IGroup group, TopButtonsParams prms, Layouts.WindowButtonsHelper.EOwner o) : base(group, prms)
		{
			_Owner = o;
		}

		/////////////////////////////////////////
		public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
		{
			// For example, an AppHeader button with right side Video2 is disabled, while a
			// LeftMenuCaption button starts enabled in any mode.
			_bEnabled = (_Owner != Layouts.WindowButtonsHelper.EOwner.AppHeader) || (vmp == RightSide.ERightSideMode.NoneNone);
			DisableIfAppMenu(vmp);
			ApplyVisible();
		}

		/////////////////////////////////////////
		protected void DisableIfAppMenu(RightSide.ERightSideMode vmp)
		{
			if(_Owner != Layouts.WindowButtonsHelper.EOwner.AppHeader)
			{
				// Records in the base-class flag whether the app header is visible; if it is, the
				// header has its own copies, so this one hides.
				bUsedOtherButton = _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible();
				if(bUsedOtherButton)
					_bEnabled = false;
			}
			if(_Owner == Layouts.WindowButtonsHelper.EOwner.LeftMenuCaption)
			{
				// Reads the window's current right-side mode, not the vmp argument.
				if( (_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode != RightSide.ERightSideMode.NoneNone)
				 && (_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode != RightSide.ERightSideMode.NoneExt2))
				{
					_bEnabled = false;
				}
			}
		}

	}

	///////////////////////////////////////////
	public class TopButtonWindowClose : TopButtonWindowBase
	{
		///////////////////////////////////////////
		public TopButtonWindowClose(IGroup group, TopButtonsParams prms, Layouts.WindowButtonsHelper.EOwner owner) : base(group, prms, owner)
		{
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			return "window_close";
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return "";
		}
		///////////////////////////////////////////
		public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
		{
			// On Android STB the close button shows only in fullscreen; elsewhere it starts
			// enabled. This replaces the base AppHeader rule for this button.
			bool bEnabled = true;
			if(CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPC_APP_ANDROID_STB)
			{
				if(_ButtonBaseParams.OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() != PlatformDepended.EAppMainWindowFullScreenMode.Fullscreen)
				{
					bEnabled = false;
				}
			}
			_bEnabled = bEnabled;
			DisableIfAppMenu(vmp);
			ApplyVisible();
		}

		///////////////////////////////////////////
		public override void OnClick()
		{
			// The main window goes through the close-application dialog; any other window is
			// closed asynchronously.
			if(_ButtonBaseParams.OwnerAppWindow.WindowClassID == AppWindows.MultiAppWindow.EWCID.Main)
			{
				PopupDialogs.MessageBox.CloseApplicationDialog();
			}
			else
			{
				_ButtonBaseParams.OwnerAppWindow.AsyncCloseWindow();
			}
		}
	}

	///////////////////////////////////////////
	public class TopButtonWindowFullscreen : TopButtonWindowBase
	{
		///////////////////////////////////////////
		public TopButtonWindowFullscreen(IGroup group, TopButtonsParams prms, Layouts.WindowButtonsHelper.EOwner owner) : base(group, prms, owner)
		{
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			return "window_fullscreen";
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return "";
		}
		///////////////////////////////////////////
		public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
		{
			// Always offered on the STB and TV platforms; elsewhere only when Android
			// picture-in-picture is possible for this window.
			if(CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPC_APP_ANDROID_STB || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPC_APP_ANDROID_20_KITKAT_STBOLD
				|| CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPC_APP_ANDROID_TV)
			{
				_bEnabled = true;
			}
			else
			{
				_bEnabled = Actions.Items.AndroidPip.IsPossible(_ButtonBaseParams.OwnerAppWindow);
			}
			DisableIfAppMenu(vmp);
			ApplyVisible();
		}

		///////////////////////////////////////////
		public override void OnClick()
		{
			// On phones the button triggers picture-in-picture instead of full screen.
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CPC_APP_ANDROID_PHONE)
			{
				Actions.ActionsManager._m.Execute(Actions.EAction.AndroidPiP);
			}
			else
			{
				Actions.ActionsManager._m.Execute(Actions.EAction.AppWindowFullScreen);
			}
		}
	}

	///////////////////////////////////////////
	public class TopButtonWindowMinimization : TopButtonWindowBase
	{
		///////////////////////////////////////////
		public TopButtonWindowMinimization(IGroup group, TopButtonsParams prms, Layouts.WindowButtonsHelper.EOwner owner) : base(group, prms, owner)
		{
		}

		///////////////////////////////////////////
		public override string GetImageName()
		{
			return "window_min";
		}

		///////////////////////////////////////////
		public override string GetToolTipText()
		{
			return "";
		}
		///////////////////////////////////////////
		public override void OnClick()
		{
			// Always minimizes the main window, whichever window owns this button.
			AppWindows.AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_DoMinimization();
		}
	}
}
