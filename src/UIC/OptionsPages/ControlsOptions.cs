/*
 * Builds the controls options page, creating each input, volume, startup and app-window option
 * model only when the platform, the touch-only UI flag and the TV-options hide flag allow it, with
 * divider views between groups. Many of these fields can stay null, which is why most calls on
 * them use null-conditionals. Visibility depends on simple mode and on two checkboxes together.
 * SwitchSimpleMode toggles whole groups, then reruns OnRemoteControlChanged and OnTouchChanged,
 * which also read the remote-control and touch checkboxes, and then asks the page owner to
 * relayout. UpdateSettingsOnUI refreshes the setting-backed combo and step controls.
 */
using System;
using System.Text;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Controls;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using CPC.Loc;
using static UIC.OptionsPages.Helpers.Helpers2;

using UIC.LeftSide;
using UIC.PlatformDepended;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.EditBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.RadioButtonBoolPanel;
using UIC.RightSide;
using UIC.TopMenu;
using UIC.OptionsPages.Helpers;

namespace UIC.OptionsPages
{
	public class ControlsOptions : LeftSideBasePage
	{
		#region UI Elements

		/// <summary>
		/// Option models; each one is created in the constructor only under its own platform or
		/// flag condition, so any of them may be null for the page's lifetime.
		/// </summary>
		private ShortClick _ShortClick;
		private LongPressInTvModeControl _LongPressInTvModeControl;
		private LeftRightControl _LeftRightControl;
		private CyclicMoving _CyclicMovingCheckBoxPanel;
		private NextChannelByUpKey _NextChannelByUpKeyCheckBoxPanel;
		private LeftKeyForBack _LeftKeyForBack;
		private RightKeyForGuide _RightKeyForGuide;
		private VolumeStep _VolumeStep;
		private TimeshiftStep _TimeShift;
		private StartAppAfterBoot _StartAppAfterBootCheckBoxPanel;
		private SetLastChannelMode _SetLastChannelComboBox;
		private StartupWindowPosition _StartupWindowPosition;
		private StopEngineInBackground _StopEngineInBackground;
		private SleepTimerDelay _SleepTimerDelay;
		private RemoteControlOptions _RemoteControlOptionsCheckBoxPanel;
		private TouchControlOptions _TouchControlOptionsCheckBoxPanel;
		private DoubleClickVolumeButtonsToSwitch _DoubleClickVolumeButtonsToSwitch;
		private InputTextType _InputTextType;
		private RcModulesCombobox _RcModulesCombobox;
		private IDivLineView _Div1;
		private IDivLineView _Div2;
		private IDivLineView _Div3;
		private IDivLineView _Div4;
		private IDivLineView _DivRc;
		private IDivLineView _DivApp;
		private MultiWindow _MultiWindow;
		private AppHeaderMainMenu _AppHeaderMainMenu;
		private LockOrientation _LockOrientation;
		private MoreOptionsButtonHelper _MoreOptionsButtonHelper;
		#endregion

		/// <summary>
		/// Shared by SwitchSimpleMode and both visibility handlers, so the handlers can combine
		/// simple mode with the checkbox states.
		/// </summary>
		bool _bSimpleMode = false;

		/// <summary>
		/// The argument is ignored; the checkbox is read back from the UI. ShortClick shows only
		/// outside simple mode and when the touch checkbox is either absent or checked. For
		/// example, with simple mode off and touch unchecked it stays hidden.
		/// </summary>
		void OnTouchChanged(bool v)
		{
			bool bv = _bSimpleMode==false && (_TouchControlOptionsCheckBoxPanel == null || _TouchControlOptionsCheckBoxPanel.GetValueFromUI());
			_ShortClick?.SetVisible(bv);
		}

		void OnRemoteControlChanged(bool v)
		{
			// Win32 Windows never gets a remote-control checkbox, so there the remote-key options
			// depend only on simple mode. On other platforms they also need that checkbox to be
			// absent or checked.
			bool bv = (_bSimpleMode==false && (GlobalCPC.IsWin32WindowsCpcPlatform || _RemoteControlOptionsCheckBoxPanel == null || _RemoteControlOptionsCheckBoxPanel.GetValueFromUI()));
			_LeftKeyForBack?.SetVisible(bv);
			_LeftRightControl?.SetVisible(bv);
			_RightKeyForGuide?.SetVisible(bv);
			_InputTextType?.SetVisible(bv);
			_DivRc?.IDivLineView_SetVisible(false);
		}

		public ControlsOptions(object parentView, ContextParams cp) : base(cp)
		{
			UIElementModelsViewCreator category = cp.Creator;

			// Records whether any input-related control was added, so the _Div2 divider below only
			// separates a group that actually exists.
			bool bWereInput = false;
			if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
			{

				// On Android with ProgDVB, the video-click behaviour comes from a ProgDVB-provided
				// element instead of the ShortClick and LongPress combos.
				if (GlobalCPC.CpcPlatform == ECpcPlatform.AndroidWithProgDVB)
				{
					UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.VideoClick);
				}
				else
				{
					_ShortClick = new UIC.UIElementModels.ComboBox.ShortClick(this);
					_LongPressInTvModeControl = new UIC.UIElementModels.ComboBox.LongPressInTvModeControl(this);
					if (!GlobalUI.IsOnlyTouchUI)
						_LeftRightControl = new UIElementModels.ComboBox.LeftRightControl(this);
				}

				_Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

				if (!GlobalUI.IsOnlyTouchUI)
				{
					_CyclicMovingCheckBoxPanel = new UIElementModels.CheckBox.CyclicMoving(this);
				}
				if (!GlobalUI.IsOnlyTouchUI)
				_NextChannelByUpKeyCheckBoxPanel = new NextChannelByUpKey(this);
				if (GlobalCPC.CpcPlatform != ECpcPlatform.AndroidWithProgDVB)
				{
					if (!GlobalUI.IsOnlyTouchUI)
						_LeftKeyForBack = new LeftKeyForBack(this);
					if (!GlobalUI.IsOnlyTouchUI && !Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
					{
						_RightKeyForGuide = new RightKeyForGuide(this);
						// The right key can only open the guide when the channel list is not
						// forced onto the whole screen, either by the user option or by the
						// small-screen display state.
						_RightKeyForGuide.SetEnabled(!Options.GetChListOnAllScreen(OwnerAppWindow) && !OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen);
					}
				}

				bWereInput = true;

			}

			// When TV options are hidden, the first block adds nothing. This volume-button option
			// then becomes the only input control, and it still triggers _Div2.
			if (Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
			{
				_DoubleClickVolumeButtonsToSwitch = new DoubleClickVolumeButtonsToSwitch(this);
				bWereInput = true;
			}

			if (bWereInput)
			{
				_Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			}

			// Volume
			if (CPC.Engines.Audio.ControlType == CPC.Engines.Audio.EControlType.NativeSetMixer)
			{
				_VolumeStep = new VolumeStep(this, category.RootGroup);
			}

			_TimeShift = new TimeshiftStep(this, category.RootGroup);

			_Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			if (CPC.Customization.GlobalUI.bPossibleStartAfterBoot)
			{
				_StartAppAfterBootCheckBoxPanel = new StartAppAfterBoot(this);
			}

			_SetLastChannelComboBox = new SetLastChannelMode(this);
			if (GlobalCPC.CpcPlatform == ECpcPlatform.AndroidWithProgDVB)
				_SetLastChannelComboBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

			// Startup window position is offered only on ProgDVB Android, Win32 Windows native and
			// Linux native.
			if (GlobalCPC.CpcPlatform == ECpcPlatform.AndroidWithProgDVB || GlobalCPC.CpcPlatform == ECpcPlatform.Win32WindowsNative || GlobalCPC.CpcPlatform == ECpcPlatform.LinuxNative)
			{
				_StartupWindowPosition = new StartupWindowPosition(this);
				_StartupWindowPosition.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			}

			if (CPC.Customization.GlobalUI.bPossibleSleep)
			{
				_SleepTimerDelay = new SleepTimerDelay(this);
			}

			if (GlobalCPC.CpcPlatform == ECpcPlatform.AndroidWithProgDVB)
				UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.DisableScreenSaver);
			if (
				GlobalCPC.CpcPlatform != ECpcPlatform.AndroidWithProgDVB
				)
			{
				// On the listed desktop platforms, the stop-engine-in-background option is
				// replaced by a divider.
				if (GlobalCPC.CpcPlatform != ECpcPlatform.WindowsNative && GlobalCPC.CpcPlatform != ECpcPlatform.Win32Portable &&
					GlobalCPC.CpcPlatform != ECpcPlatform.Win32WindowsNative && GlobalCPC.CpcPlatform != ECpcPlatform.LinuxNative)
				{
					if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
					{
						_StopEngineInBackground = new StopEngineInBackground(this);
					}
				} else
				{
					_Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				}


				if (!GlobalUI.IsOnlyTouchUI)
				{
					if (!GlobalCPC.IsWin32WindowsCpcPlatform)
					{
						_RemoteControlOptionsCheckBoxPanel = new RemoteControlOptions(this);
						// Subscribed so that unchecking remote control immediately hides the
						// dependent key options.
						_RemoteControlOptionsCheckBoxPanel.Changed += OnRemoteControlChanged;
					}

					if (_Div3 == null)
						_Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
					if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
					{
						_InputTextType = new InputTextType(this);
					}
				}

				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
				{
					_TouchControlOptionsCheckBoxPanel = new TouchControlOptions(this);
					// Subscribed so that toggling touch control immediately shows or hides
					// ShortClick.
					_TouchControlOptionsCheckBoxPanel.Changed += OnTouchChanged;
				}
			}

			// Rc Module
			if (GlobalCPC.IsProgDVBEnginePossible)
			{
				// The RC module combo and its options button are built together, so OnRcModuleShow
				// can only be reached when _RcModulesCombobox exists.
				if (GlobalCPC.CpcPlatform == ECpcPlatform.Win32WindowsNative || GlobalCPC.CpcPlatform == ECpcPlatform.AndroidWithProgDVB)
				{
					UIElementModels.IDivLineView div1 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
					UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.ProgLauncherEnable);
					_RcModulesCombobox = new RcModulesCombobox(this);
					if (GlobalCPC.CpcPlatform == ECpcPlatform.AndroidWithProgDVB)
						_RcModulesCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
					ButtonModel b1 = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("UI Options"), "", OnRcModuleShow, false, true);
					_RcModulesCombobox.SetOptionsButton(b1);
				}
			}

			// Lock orientation is offered outside ProgDVB Android, when the display format is
			// neither TV2 nor PC and the customization allows it.
			bool bLockOrientationAndroid = GlobalCPC.CpcPlatform != ECpcPlatform.AndroidWithProgDVB && !(DisplayState.DisplayFormat2 == EDisplayFormat.TV2 || DisplayState.DisplayFormat2 == EDisplayFormat.PC) && GlobalUI.bPossibleLockOrientation;
			// Same conditions that later create MultiWindow, AppHeaderMainMenu or LockOrientation,
			// so the divider appears only if at least one of them follows.
			if ((GlobalCPC.CpcPlatform == ECpcPlatform.LinuxNative || UicTopMainMenu.IsGoodOS4AppHeader) || (bLockOrientationAndroid))
			{
				_DivApp = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			}

			if (CPC.Customization.GlobalCPC.CpcPlatform == ECpcPlatform.LinuxNative)
			{
				_MultiWindow = new MultiWindow(this);
				// Multi-window is disabled while the main window forces all-screen mode on a small
				// screen.
				if (UIC.AppWindows.AppWindowsManager.MainWindow.DisplayState.bForceAllScreenOnSmallScreen)
				{
					_MultiWindow.SetEnabled(false);
				}

				bWereInput = true;
			}

			if (UicTopMainMenu.IsGoodOS4AppHeader)
			{
				_AppHeaderMainMenu = new AppHeaderMainMenu(this);
				bWereInput = true;
			}

			if (bLockOrientationAndroid)
				_LockOrientation = new LockOrientation(this);

			if (!GlobalUI.IsOnlyTouchUI)
			{
				_Div4 = UIElementModelsViewCreator.Factory.CreateDivLiveView(category.RootGroup);

				ButtonModel btn = new ButtonModel(this, category.RootGroup, CPC.Loc.g.GetString("Options_Bind_Keys"), "", delegate(object o, EventArgs ev)
				{
					// Opens the key-binding page in the left side and clears the right side.
					OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Controls_Bind, RightSide.ERightSideMode.NoneNone, new LeftSideInitParams());
				}, false, false);
			}

			_MoreOptionsButtonHelper = new UIC.OptionsPages.Helpers.MoreOptionsButtonHelper(this);

			// Applies the combined visibility rules once, from the current checkbox values, before
			// any Changed event has fired.
			OnRemoteControlChanged(false);
			OnTouchChanged(false);

		}

		public override void SwitchSimpleMode(bool simple)
		{
			// Returns early when the mode is unchanged, which avoids a needless relayout.
			if (this._bSimpleMode == simple)
				return;
			this._bSimpleMode = simple;
			_ShortClick?.SetVisible(!simple);
			_VolumeStep?.SetVisible(!simple);
			_TimeShift?.SetVisible(!simple);
			_StopEngineInBackground?.SetVisible(!simple);
			_SetLastChannelComboBox?.SetVisible(!simple);
			_StartupWindowPosition?.SetVisible(!simple);

			_Div1?.IDivLineView_SetVisible(!simple);
			_Div2?.IDivLineView_SetVisible(!simple);
			_Div3?.IDivLineView_SetVisible(!simple);
			_Div4?.IDivLineView_SetVisible(!simple);
			_DivApp?.IDivLineView_SetVisible(!simple);
			_TouchControlOptionsCheckBoxPanel?.SetVisible(!simple);
			_RemoteControlOptionsCheckBoxPanel?.SetVisible(!simple);
			_InputTextType?.SetVisible(!simple);
			_MultiWindow?.SetVisible(!simple);
			_AppHeaderMainMenu?.SetVisible(!simple);

			_MoreOptionsButtonHelper?.OnSimple(simple);

			// Must run after the blanket toggles above. Otherwise, for example, leaving simple
			// mode would show ShortClick even with the touch checkbox unchecked.
			OnRemoteControlChanged(false);
			OnTouchChanged(false);
			// Visibility changes alter the page height, so the owner recomputes its layout.
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		/// <summary>
		/// The settings argument is not used; each control reloads its own value.
		/// _SetLastChannelComboBox and _TimeShift are always created, so they are called without
		/// null checks.
		/// </summary>
		public override void UpdateSettingsOnUI(AllSettings s)
		{
			_SetLastChannelComboBox.UpdateValue();

			_VolumeStep?.UpdateValue();
			_TimeShift.UpdateValue();
			_RcModulesCombobox?.UpdateValue();
		}

		void OnRcModuleShow(object sender, EventArgs e)
		{
			_RcModulesCombobox.ShowDialog();
		}



		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Options_Controls");
		}

		/// <summary>
		/// Adds nothing to the base apply; the option models handle their own values.
		/// </summary>
		public override EApplyDialogResult ApplyOptions()
		{
			return base.ApplyOptions();
		}


	}
}
