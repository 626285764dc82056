/*
 * Builds the controls options page and picks which controls exist from the platform, touch-only UI
 * and the OptionsForTV hide flag. Controls that are not created stay null, and later methods check
 * for null before using them. OnRemoteControlChanged and OnTouchChanged set the visibility of the
 * key-related controls and the short-click control from their check boxes combined with simple
 * mode. The constructor calls both handlers at the end, and SwitchSimpleMode calls them again
 * after it has hidden or shown its own controls. SwitchSimpleMode then asks the page owner to
 * relayout. UpdateSettingsOnUI refreshes the value controls from stored settings.
 */
using System;
using System.Net.Sockets;
using System.Text;

using BaseTypes;

using CPC;
using CPC.Customization;
using CPC.Engines;
using static CPC.PlatformDepended;

using NoPCL;
using NoPCL.API;

using Tools;

using UIC.AppWindows;
using static UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.RightSide;
using UIC.TopMenu;


namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class ControlsOptions : BaseDlgPanel
    {
        ShortClick _ShortClick;
        LongPressInTvModeControl _LongPressInTvModeControl;
        LeftRightControl _LeftRightControl;
        CyclicMoving _CyclicMovingCheckBoxPanel;
        NextChannelByUpKey _NextChannelByUpKeyCheckBoxPanel;
        LeftKeyForBack _LeftKeyForBack;
        RightKeyForGuide _RightKeyForGuide;
        VolumeStep _VolumeStep;
        TimeshiftStep _TimeShift;
        StartAppAfterBoot _StartAppAfterBootCheckBoxPanel;
        SetLastChannelMode _SetLastChannelComboBox;
        StartupWindowPosition _StartupWindowPosition;
        StopEngineInBackground _StopEngineInBackground;
        SleepTimerDelay _SleepTimerDelay;
        /// <summary>
        /// Created only when the ProgDVB engine is possible on BlackBerry10 or WinPhone. Its "UI
        /// Options" button, which calls OnRcModuleShow, is created in the same block.
        /// </summary>
        RcModulesCombobox _RcModulesCombobox = null;
        RemoteControlOptions _RemoteControlOptionsCheckBoxPanel;
        TouchControlOptions _TouchControlOptionsCheckBoxPanel;
        DoubleClickVolumeButtonsToSwitch _DoubleClickVolumeButtonsToSwitch;
        InputTextType _InputTextType;

        /// <summary>
        /// Lets SwitchSimpleMode ignore repeated requests, and is read by both change handlers so
        /// they keep controls hidden while in simple mode.
        /// </summary>
        bool _bSimpleMode = false;

        /// <summary>
        /// Divider lines are kept as fields so simple mode can hide them.
        /// </summary>
        IDivLineView _Div1, _Div2, _Div3, _Div4, _DivRc, _DivApp;
        private MultiWindow _MultiWindow;
        AppHeaderMainMenu _AppHeaderMainMenu;

        LockOrientation _LockOrientation;

        Helpers.MoreOptionsButtonHelper _MoreOptionsButtonHelper;



        public ControlsOptions(ContextParams cp)
            : base(cp)
        {
            var creator = cp.Creator;
			// Set when either control block below added something, so that a single divider
			// follows them.
			bool wasControlSettings = false;

            //Player controls
            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
            {
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone)
                {
                    // WinPhone gets a ProgDVB video-click element instead of the short-click,
                    // long-press and left/right models.
                    UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.VideoClick);
                }
                else
                {
                    _ShortClick = new ShortClick(this);

                    _LongPressInTvModeControl = new LongPressInTvModeControl(this);

                    if (!GlobalUI.IsOnlyTouchUI)
                        _LeftRightControl = new LeftRightControl(this);
                }

                _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinPhone)
                {
                    if (!GlobalUI.IsOnlyTouchUI)
                        _CyclicMovingCheckBoxPanel = new CyclicMoving(this);
                }

                if (!GlobalUI.IsOnlyTouchUI)
                    _NextChannelByUpKeyCheckBoxPanel = new NextChannelByUpKey(this);

                if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinPhone)
                {
                    if (!GlobalUI.IsOnlyTouchUI)
                        _LeftKeyForBack = new LeftKeyForBack(this);

                    if (!GlobalUI.IsOnlyTouchUI)
                    {
						if(!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
						{
							_RightKeyForGuide = new RightKeyForGuide(this);
							// The control is enabled only while the channel list is not shown on
							// all screens and the window does not force all-screen mode on a small
							// screen.
							_RightKeyForGuide.SetEnabled(!Options.GetChListOnAllScreen(OwnerAppWindow) && !OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen);
						}
                    }
                }

                wasControlSettings = true;
            }

            if (CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
            {
                _DoubleClickVolumeButtonsToSwitch = new DoubleClickVolumeButtonsToSwitch(this);
                wasControlSettings = true;
            }

            if(wasControlSettings)
                _Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            // The volume step control appears only when audio is controlled in steps, which is why
            // UpdateSettingsOnUI null-checks it.
            if(Audio.ControlType == Audio.EControlType.VolumeStep)
            {
                _VolumeStep = new VolumeStep(this, creator.RootGroup);
            }

            _TimeShift = new TimeshiftStep(this, creator.RootGroup);

            _Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            if (GlobalUI.bPossibleStartAfterBoot)
            {
                _StartAppAfterBootCheckBoxPanel = new StartAppAfterBoot(this);
            }

            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Create shortcut on desktop"), "", (s, e) => SystemFunctions.CreateShortcut(), false, true);
            }

            _SetLastChannelComboBox = new SetLastChannelMode(this);
            if(GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone)
                _SetLastChannelComboBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.BlackBerry10 || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.UWP)
            {
                _StartupWindowPosition = new StartupWindowPosition(this);
                _StartupWindowPosition.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
            }

            if (GlobalUI.bPossibleSleep)
            {
                _SleepTimerDelay = new SleepTimerDelay(this);
            }

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone)
            {
                UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.DisableScreenSaver);
            }

            if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinPhone)
            {
                // Outside WinPhone, UWP, BlackBerry10, WindowsForms and WindowsFormsARM, the
                // stop-engine-in-background option is offered. On the last four of these, a new
                // divider is stored in _Div3 in its place.
                if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.UWP && GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.BlackBerry10 && GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WindowsForms && GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WindowsFormsARM)
                {
                    if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                    {
                        _StopEngineInBackground = new StopEngineInBackground(this);
                    }
                }
                else
                {
                    _Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }

                if (!GlobalUI.IsOnlyTouchUI)
                {
                    if (!GlobalCPC.IsWin32WindowsCpcPlatform)
                    {
                        _RemoteControlOptionsCheckBoxPanel = new RemoteControlOptions(this);
                        // Toggling this box re-runs OnRemoteControlChanged, so the key controls
                        // appear or disappear immediately.
                        _RemoteControlOptionsCheckBoxPanel.Changed += OnRemoteControlChanged;
                    }

                    if (_Div3 == null)
                        _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                    if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                    {
                        _InputTextType = new InputTextType(this);
                    }
                }

                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                {
                    _TouchControlOptionsCheckBoxPanel = new TouchControlOptions(this);
                    // Toggling this box re-runs OnTouchChanged, which shows or hides the
                    // short-click control.
                    _TouchControlOptionsCheckBoxPanel.Changed += OnTouchChanged;
                }
            }

            if (GlobalCPC.IsProgDVBEnginePossible && (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.BlackBerry10 || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone))
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.ProgLauncherEnable);
                _RcModulesCombobox = new RcModulesCombobox(this);
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone)
                    _RcModulesCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
                ButtonModel bm = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("UI Options"), "", OnRcModuleShow, false, true);
                _RcModulesCombobox.SetOptionsButton(bm);
            }

            // Lock orientation is hidden on WinPhone, on TV2 or PC display formats, or when the
            // platform cannot lock orientation.
            bool bHideLockOrientation = GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone || DisplayState.DisplayFormat2 == EDisplayFormat.TV2 || DisplayState.DisplayFormat2 == EDisplayFormat.PC || !GlobalUI.bPossibleLockOrientation;

            // Each case that passes this test creates at least one of the controls below. UWP
            // creates MultiWindow, other platforms with a good app header create
            // AppHeaderMainMenu, and otherwise visible lock orientation creates LockOrientation.
            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.UWP || UicTopMainMenu.IsGoodOS4AppHeader || !bHideLockOrientation)
            {
                _DivApp = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.UWP)
            {
                _MultiWindow = new MultiWindow(this);

                // Multi-window is disabled while the main window forces all-screen mode on a small
                // screen.
                if (AppWindowsManager.MainWindow.DisplayState.bForceAllScreenOnSmallScreen)
                    _MultiWindow.SetEnabled(false);
            }

            if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.UWP && UicTopMainMenu.IsGoodOS4AppHeader)
            {
                _AppHeaderMainMenu = new AppHeaderMainMenu(this);
            }

            if (!bHideLockOrientation)
            {
                _LockOrientation = new LockOrientation(this);
            }

            if (!GlobalUI.IsOnlyTouchUI)
            {
                _Div4 = UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
                new ButtonModel(this, creator.RootGroup, CPC.Loc.g.GetString("Options_Bind_Keys"), "", (object o, EventArgs ev) =>
                {
                    // Opens the key binding page on the left side and sets the right side mode to
                    // NoneNone.
                    OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Options_Controls_Bind, ERightSideMode.NoneNone, new DlgPanelInitParams());
                }, false, false);
            }

            _MoreOptionsButtonHelper = new Helpers.MoreOptionsButtonHelper(this);

            // Running both handlers once makes the initial visibility match the check boxes'
            // current values.
            OnRemoteControlChanged(false);
            OnTouchChanged(false);
        }

        private void OnTouchChanged(bool v)
        {
            // Example: outside simple mode, with the touch box present and unchecked, bEnabled is
            // false and ShortClick is hidden. Without a touch box, ShortClick stays visible.
            bool bEnabled = !_bSimpleMode && (_TouchControlOptionsCheckBoxPanel == null || _TouchControlOptionsCheckBoxPanel.GetValueFromUI());

            if (_ShortClick != null)
                _ShortClick.SetVisible(bEnabled);
        }
        private void OnRemoteControlChanged(bool v)

        {
            // Outside simple mode, the key controls are visible on Win32, when there is no
            // remote-control box, or when that box is checked. Example: on Android with the box
            // unchecked, LeftKeyForBack, LeftRightControl, RightKeyForGuide and InputTextType are
            // hidden.
            bool bEnabled = !_bSimpleMode && ((GlobalCPC.IsWin32WindowsCpcPlatform || _RemoteControlOptionsCheckBoxPanel == null) || _RemoteControlOptionsCheckBoxPanel.GetValueFromUI());

            if (_LeftKeyForBack != null)
                _LeftKeyForBack.SetVisible(bEnabled);

            if (_LeftRightControl != null)
                _LeftRightControl.SetVisible(bEnabled);

            if (_RightKeyForGuide != null)
                _RightKeyForGuide.SetVisible(bEnabled);

            if (_InputTextType != null)
                _InputTextType.SetVisible(bEnabled);

            if (_DivRc != null)
                _DivRc.IDivLineView_SetVisible(false);
        }


        public override void SwitchSimpleMode(bool simple)
        {
            // Returning early for an unchanged mode avoids a redundant relayout.
            if (_bSimpleMode == simple)
                return;

            _bSimpleMode = simple;

            // ShortClick and InputTextType are set here and set again by the handlers called
            // below. The handlers run last, so their result decides.
            if (_ShortClick != null)
                _ShortClick.SetVisible(!simple);

            if (_VolumeStep != null)
                _VolumeStep.SetVisible(!simple);

            if (_TimeShift != null)
                _TimeShift.SetVisible(!simple);

            if (_StopEngineInBackground != null)
                _StopEngineInBackground.SetVisible(!simple);

            if (_SetLastChannelComboBox != null)
                _SetLastChannelComboBox.SetVisible(!simple);

            if (_StartupWindowPosition != null)
                _StartupWindowPosition.SetVisible(!simple);

            if (_Div1 != null)
                _Div1.IDivLineView_SetVisible(!simple);

            if (_Div2 != null)
                _Div2.IDivLineView_SetVisible(!simple);

            if (_Div3 != null)
                _Div3.IDivLineView_SetVisible(!simple);

            if (_Div4 != null)
                _Div4.IDivLineView_SetVisible(!simple);

            if (_DivApp != null)
                _DivApp.IDivLineView_SetVisible(!simple);

            if (_TouchControlOptionsCheckBoxPanel != null)
                _TouchControlOptionsCheckBoxPanel.SetVisible(!simple);

            if (_RemoteControlOptionsCheckBoxPanel != null)
                _RemoteControlOptionsCheckBoxPanel.SetVisible(!simple);

            if (_InputTextType != null)
                _InputTextType.SetVisible(!simple);

            if (_AppHeaderMainMenu != null)
                _AppHeaderMainMenu.SetVisible(!simple);

            if (_MoreOptionsButtonHelper != null)
                _MoreOptionsButtonHelper.OnSimple(simple);

            // The handlers fold _bSimpleMode into their checks, so they must run after the field
            // has been updated.
            OnRemoteControlChanged(false);
            OnTouchChanged(false);

            // The owner relayouts the page after visibility has changed.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            // _SetLastChannelComboBox and _TimeShift are always created by the constructor, so
            // they are used without a null check.
            _SetLastChannelComboBox.UpdateValue();
            if (_VolumeStep != null)
                _VolumeStep.UpdateValue();
            _TimeShift.UpdateValue();
            if (_RcModulesCombobox != null)
                _RcModulesCombobox.UpdateValue();
        }

        private void OnRcModuleShow(object sender, EventArgs e)
        {
            // Reachable only from the "UI Options" button, which is created together with
            // _RcModulesCombobox.
            _RcModulesCombobox.ShowDialog();
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Options_Controls");
        }

        public override EApplyDialogResult ApplyOptions()
        {
            // The page adds nothing beyond what the base panel applies for its elements.
            EApplyDialogResult retVal = base.ApplyOptions();

            return retVal;
        }
    }
}
