/*
 * The top-bar back button, which can also show a resize icon or the app logo. The constructor
 * picks one of two modes. In header mode the button follows orientation changes. Otherwise it
 * tracks header visibility and either becomes the window's BackButton or gives way to the header's
 * own back button. Resize begin and end events swap the image and re-run OnUpdateVisible, which
 * sets _bEnabled and calls ApplyVisible. Key presses route through OnBackButton2, which maps D-pad
 * keys to focus moves or Back.
 */
using UIC.DialogPanels;
using UIC.Helpers;
using NoPCL;
using UIC.AppWindows;
using UIC.UIElementModels.List;
using UIC.Managers;
using UIC.Actions;
using static CPC.Loc;
using CPC.Engines;
using static CPC.PlatformDepended;

namespace UIC.UIElementModels.TopButtons
{
	public class TopButtonBackButton : TopButtonBase, IBackButton
	{
		/// <summary>
		/// True when the right-menu mode option is off. Both header and non-header mode read it to
		/// decide whether this button or the header's button serves as Back.
		/// </summary>
		private bool bBackButtonOnTop
		{
		    get { return !Options.RightMenuMode; }
		}
        private bool _bResizeMode = false;
        private bool _bAppLogoMode = false;
		private bool _IsAppHeaderMode;
		/// <summary>
		/// Static, so all back buttons share it. It records whether the last DpadDown/PageDown
		/// key-down moved focus.
		/// </summary>
		private static bool _LastDpadDownResult;

		public TopButtonBackButton(IGroup group, TopButtonsParams prms, bool isAppHeaderMode)
			: base(group, prms)
		{
            _IsAppHeaderMode = isAppHeaderMode;
            _TopButtonView.ITopButtonView_SetKeyPressEvent();
            if (_IsAppHeaderMode)
            {
                // In header mode the button starts enabled only in landscape.
                _bEnabled = !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait;
            _ButtonBaseParams.OwnerAppWindow.DisplayState.OnChangeOrientation += () =>
			{
				// Re-evaluates with the window's current left and right side modes, because the
				// portrait checks in OnUpdateVisible depend on orientation.
				OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode, _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
			};
            }
            else
            {
                prms.OwnerAppWindow.AppWindowHeaderApi.AddVisibleEvent(OnVisibleChange);
                // Runs once immediately so the initial ownership and visibility match the current
                // header state.
                OnVisibleChange();
            }
			_ButtonBaseParams.OwnerAppWindow.PanelsLayout.BeginResizeEvent += OnResizeBegin;
			_ButtonBaseParams.OwnerAppWindow.PanelsLayout.EndResizeEvent += OnResizeEnd;
		}

		public override void OnDestroy()
		{
			_ButtonBaseParams.OwnerAppWindow.PanelsLayout.BeginResizeEvent -= OnResizeBegin;
			_ButtonBaseParams.OwnerAppWindow.PanelsLayout.EndResizeEvent -= OnResizeEnd;
            if(_IsAppHeaderMode)
            {
			// In header mode the button only cleared the window's BackButton slot when it sits on
			// top.
			if (bBackButtonOnTop) _ButtonBaseParams.OwnerAppWindow.BackButton = null;
            }
            else
            {
                _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.RemoveVisibleEvent(OnVisibleChange);
                // Hands the back role back to the header API once this button is gone.
                _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.ResetBackButtonApi();
            }
		}

		private void State_EditModeChanged()
		{
			UpdateBackImage(false);
		}

		public void OnResizeBegin()
		{
			UpdateBackImage(true);
			// Passing Unknow for the right side means the radio-mode checks in OnUpdateVisible
			// never disable the button during a resize.
			OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.IUIMainApi_GetMenuMode(), RightSide.ERightSideMode.Unknow);
		}

		public void OnResizeEnd()
		{
			UpdateBackImage(false);
			OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.IUIMainApi_GetMenuMode(), RightSide.ERightSideMode.Unknow);
		}

		private void OnVisibleChange()
		{
            if (_IsAppHeaderMode)
            {
			// Header mode yields only when the back button is not on top. Non-header mode yields
			// only when it is. Both also need the header visible and landscape. When the condition
			// is false, bUsedOtherButton keeps its previous value.
			if (!bBackButtonOnTop) bUsedOtherButton = _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible() && !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait;
            }
            else
            {
                if (bBackButtonOnTop) bUsedOtherButton = _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible() && !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait;
            }
			// When another button serves as Back, the header's back-button API is reset. Otherwise
			// this button registers itself as the window's BackButton.
			if (bUsedOtherButton)
			{
				_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.ResetBackButtonApi();
			}
			else
			{
				_ButtonBaseParams.OwnerAppWindow.BackButton = this;
			}
			ApplyVisible();
		}

		protected override bool IsForceVisible()
		{
			return true;
		}

		public override string GetImageName()
		{
            // Logo mode takes priority over resize mode, and resize mode over the plain back icon.
            // The resize icon is vertical in portrait and horizontal in landscape.
            if (_bAppLogoMode) return "icon";
            else if (_bResizeMode)
            {
                return _ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait ? "menu_resize_vertical" : "menu_resize_horizontal";
            }
            else
            {
                return "menu_back";
            }
			
		}

		public override string GetToolTipText()
		{
			return "";
		}

		public override bool IsNeedLongClick()
		{
			return true;
		}

		public override void OnUpdateVisible(LeftSide.ELeftSideMode leftpanel, RightSide.ERightSideMode vmp)
		{
			if (_ButtonBaseParams.OwnerAppWindow.WindowClassID != 0)
			{
				// Secondary windows (nonzero class ID) skip the rules below. They are enabled, and
				// shown as the logo, exactly when MultiAppWindow says they need a back button.
				_bAppLogoMode = _bEnabled = MultiAppWindow.IsNeedBackButton(_ButtonBaseParams.OwnerAppWindow.WindowClassID);
				ApplyVisible();
				return;
			}
			if (_IsAppHeaderMode && _ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait)
			{
				_bEnabled = false;
			}
			else
			{
				// ret is false in the two radio modes. On the main menu it also needs a channel
				// that is playing, taken from the current playback params or else the last
				// not-stopped ones.
				bool ret = vmp != RightSide.ERightSideMode.RadioOnRight && vmp != RightSide.ERightSideMode.RadioOnTop2;
				if (ret && _ButtonBaseParams.OwnerAppWindow.IsMainMenuNow())
				{
					SetChannelParams scp = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;
					if (scp == null) scp = CurrentChannelStore.GetLastNotStoppedPlaybackParams();
					if (scp == null || !scp.IsPlayback) ret = false;
				}
				// Off the main menu, the button is shown unless the left panel hides it. On the
				// main menu it also needs ret or the customization flag.
				_bEnabled = !BaseDlgPanel.IsHideBackButton(leftpanel) && (!_ButtonBaseParams.OwnerAppWindow.IsMainMenuNow() || ret || CPC.Customization.Manager.Current.IsForcedVisibleOfBackButton());
			}
			// In header landscape, a disabled button turns into an enabled logo instead of
			// disappearing. For example, with RightMenuMode on, bBackButtonOnTop is false, so
			// _bEnabled is forced false and the logo appears. The image is refreshed only when
			// logo mode actually flips.
			if(_IsAppHeaderMode && !_ButtonBaseParams.OwnerAppWindow.DisplayState.IsPortrait)
            {
				if (!bBackButtonOnTop) _bEnabled = false;
				if (!_bEnabled)
				{
					if (!_bAppLogoMode)
					{
						_bEnabled = true;
						_bAppLogoMode = true;
						_TopButtonView.ITopButtonView_UpdateImage(false);
					}
				}
				else
				{
					if(_bAppLogoMode)
                    {
						_bAppLogoMode = false;
						_TopButtonView.ITopButtonView_UpdateImage(false);
					}
				}
			}
			ApplyVisible();
		}

		public override void OnKeyPress(object sender, UICKeyEventArgs args, ref bool handled)
		{
			if (OnBackButton2(args)) handled = true;
		}

		public void UpdateBackImage(bool resize)
		{
            _bResizeMode = resize;
            _TopButtonView.ITopButtonView_UpdateImage(false);
        }

		public override void OnClick()
		{
			// The back step is posted to the UI thread rather than run inside the click handler.
			Sync.UIRunAsync(() =>
			{
				var owner = _ButtonBaseParams.OwnerAppWindow;
				owner.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
            });
		}

		public override void OnLongClick(EClickSource eClickSource)
		{
			Sync.UIRunAsync(() =>
			{
				// A long press opens the close-application dialog.
				PopupDialogs.MessageBox.CloseApplicationDialog();
			});
		}

		public bool OnBackButton2(UICKeyEventArgs args)
		{
			switch (args.UpdatedKey)
			{
				case MyKeycode.DpadUp:
					// DpadUp is always consumed. With cyclic moving on, its key-down plays a sound
					// and jumps focus to the last item.
					if (Options.bCyclicMoving)
					{
						if (args.bIsDown)
						{
							PlatformDepended.API.UiSounds.PlayUp();
							_ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.FocusToLastItem);
						}
					}
					return true;
				case MyKeycode.DpadDown:
				case MyKeycode.PageDown:
					// Swallows the key-up that pairs with a DpadDown key-down that moved focus,
					// then clears the flag. A key-down returns whether FocusToFirstItem succeeded.
					// A key-up without a prior success returns false.
					if (_LastDpadDownResult && args.bIsDown == false)
					{
						_LastDpadDownResult = false;
						return true;
					} //иначе будет двойное срабатывание
					if (args.bIsDown)
					{
						PlatformDepended.API.UiSounds.PlayDown();
						_LastDpadDownResult = _ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.FocusToFirstItem);
					}
					return _LastDpadDownResult;
				case MyKeycode.DpadLeft:
					if (args.bIsDown)
					{
						PlatformDepended.API.UiSounds.PlayLeft();
						// DpadLeft acts as Back on key-down only, but both its down and up events
						// are consumed.
						_ButtonBaseParams.OwnerAppWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                    }
					return true;
			}
			// Any other key is left unhandled.
			return false;
		}



		public bool FocusToBackButton()
		{
			// Focuses the view only while the button is enabled, and reports whether it did.
			return ITopPanelItem_RequestFocusIfVisible();
		}

		public bool IsBackButtonPresent()
		{
			return IsVisible;
		}
    }
}
