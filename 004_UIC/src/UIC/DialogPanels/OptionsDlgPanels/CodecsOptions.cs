/*
 * Builds two options pages of the settings dialog: a playback page with engine, codec and
 * demultiplexer choices, and a controls page with input, startup and window behaviour. Each page
 * is a BaseDlgPanel whose constructor creates its UI element models against itself and its
 * creator's root group. It decides which elements exist from the platform, the UI kind and the
 * customization hide flags, and puts divider lines between groups. Elements that don't apply stay
 * null, so later methods check for null before touching them. The playback page writes its engine
 * choice in ApplyOptions, saves, and pushes codec settings to the engine again. The controls page
 * ties element visibility to simple mode and to its remote-control and touch checkboxes.
 */
using System;
using System.Text;

using CPC.Loc;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using CPC.Engines.Settings;
using CPC.Engines.ProgEngine;
using UIC.AppWindows;
using CPC.Engines.Codecs;
using CPC.Customization;
using UIC.LeftSide;
using UIC.RightSide;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    /// <summary>
    /// Playback options page. The engine and VoD playback mode combos are built only on Android ARM
    /// and ATV builds where LibVlc is possible, so elsewhere those fields stay null.
    /// </summary>
    class CodecsOptions : BaseDlgPanel
    {
        Engines _EnginesComboBox;
        VodPlaybackMode _VodPlaybackMode;

        AudioCodecsHelper _AudioCodecsHelper;
        VideoCodecsHelper _VideoCodecsHelper;
        CodecCombobox _Demux;

        public CodecsOptions(ContextParams cp) : base(cp)
        {
            // Codec settings are pushed to the engine before any element is built, and again after
            // every apply that reports a change.
            AppleSettingsToEngine();

            if (GlobalCPC.IsLibVlcPossible)
            {
                if (GlobalCPC.CpcPlatform == EPlatformType.Android_ARM || GlobalCPC.CpcPlatform == EPlatformType.Android_ATV)
                {
                    _EnginesComboBox = new Engines(this);
                    _VodPlaybackMode = new VodPlaybackMode(this);
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
            }

            // The video and audio codec helpers each add their own group of elements, with a
            // divider between the two groups.
            _VideoCodecsHelper = new VideoCodecsHelper(this, Creator);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioCodecsHelper = new AudioCodecsHelper(this, Creator);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            // The demultiplexor choice is bound to WinCodec.Demultiplexor, and ApplyOptions saves
            // WinCodec when anything changed.
            _Demux = new CodecCombobox(this, CPC.Engines.ProgEngine.WinCodec.Demultiplexor, "Demultiplexor", CPC.Loc.g.GetString("DemuxHint"));

            if (GlobalCPC.IsLibVlcPossible)
            {
                // The LibVlc helper is built only for its effect on this panel; no field keeps a
                // reference to it.
                new LibVlcOptionsHelpler(this, true);
            }
        }

        /// <summary>
        /// The caption is the localized string for the Options_Playback key.
        /// </summary>
        public override string GetCaption()
        {
            return g.GetString("Options_Playback");
        }

        /// <summary>
        /// Combines the base result with the engine change. When EnginesSettings.SetValues2 returns
        /// true, ChangedNeedRefreshChannel is OR-ed into the flags so the caller knows the channel
        /// must be refreshed.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult res = base.ApplyOptions();
            // The combo is null on platforms that never built it, and then the engine setting is
            // left alone.
            if (_EnginesComboBox != null)
            {
                if (CPC.Engines.Settings.EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode()))
                    res |= EApplyDialogResult.ChangedNeedRefreshChannel;
            }

            // Any nonzero flag means something changed: engine settings and WinCodec are both
            // saved, and then codec settings are applied to the engine again. If nothing changed,
            // nothing is written.
            if (res > 0)
            {
                CPC.Engines.Settings.EnginesSettings.Save();
                CPC.Engines.ProgEngine.WinCodec.Save();
                AppleSettingsToEngine();
            }

            return res;
        }

        private void AppleSettingsToEngine()
        {
            CPC.Engines.Settings.MeldaTraEngineSettings.ApplyCodecSettings();
        }
    }

    /// <summary>
    /// Controls options page. Which elements exist depends on the platform, on touch-only UI and on
    /// the OptionsForTV hide flag, and absent ones stay null. Their visibility is recomputed from
    /// simple mode plus the remote-control and touch checkboxes.
    /// </summary>
    public class ControlsOptions : BaseDlgPanel
    {
        ShortClick _ShortClick;
        LongPressInTvModeControl _LongPressInTvModeControl;
        LeftRightControl _LeftRightControl;

        UIElementModels.CheckBox.CyclicMoving _CyclicMovingCheckBoxPanel;
        UIElementModels.CheckBox.NextChannelByUpKey _NextChannelByUpKeyCheckBoxPanel;
        UIElementModels.CheckBox.LeftKeyForBack _LeftKeyForBack;
        UIElementModels.CheckBox.RightKeyForGuide _RightKeyForGuide;

        UIElementModels.NumberUpDownPanel.VolumeStep _VolumeStep;
        UIElementModels.NumberUpDownPanel.TimeshiftStep _TimeShift;
        UIElementModels.CheckBox.StartAppAfterBoot _StartAppAfterBootCheckBoxPanel;

        SetLastChannelMode _SetLastChannelComboBox;
        StartupWindowPosition _StartupWindowPosition;
        UIElementModels.CheckBox.StopEngineInBackground _StopEngineInBackground;
        SleepTimerDelay _SleepTimerDelay;

        UIElementModels.CheckBox.RemoteControlOptions _RemoteControlOptionsCheckBoxPanel;
        UIElementModels.CheckBox.TouchControlOptions _TouchControlOptionsCheckBoxPanel;

        UIElementModels.CheckBox.DoubleClickVolumeButtonsToSwitch _DoubleClickVolumeButtonsToSwitch;
        InputTextType _InputTextType;
        RcModulesCombobox _RcModulesCombobox;

        IDivLineView _Div1;
        IDivLineView _Div2;
        IDivLineView _Div3;
        IDivLineView _Div4;
        IDivLineView _DivRc;
        IDivLineView _DivApp;

        UIElementModels.CheckBox.MultiWindow _MultiWindow;
        UIElementModels.CheckBox.AppHeaderMainMenu _AppHeaderMainMenu;
        LockOrientation _LockOrientation;

        UIC.DialogPanels.OptionsDlgPanels.Helpers.MoreOptionsButtonHelper _MoreOptionsButtonHelper;

        /// <summary>
        /// Holds the last value passed to SwitchSimpleMode. The two Changed handlers read it, so
        /// they never show an element that simple mode has hidden.
        /// </summary>
        bool _bSimpleMode = false;

        public ControlsOptions(ContextParams cp) : base(cp)
        {
            var cr = cp.Creator;

            // Set when either TV branch below adds elements, so the divider after them appears
            // only when there is something above it to separate.
            bool bAddDiv = false;
            // When TV options are not hidden, the click, long-press and key-navigation controls
            // are built; UWP gets a single video-click element instead of the separate click
            // controls.
            if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
            {
                if (GlobalCPC.CpcPlatform == EPlatformType.UWP)
                {
                    UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.VideoClick);
                }
                else
                {
                    _ShortClick = new ShortClick(this);
                    _LongPressInTvModeControl = new LongPressInTvModeControl(this);

                    // Not created on touch-only UI, so OnRemoteControlChanged and SwitchSimpleMode
                    // may find it null.
                    if (!GlobalUI.IsOnlyTouchUI)
                       _LeftRightControl = new LeftRightControl(this);
                }
                _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);


                if (GlobalCPC.CpcPlatform != EPlatformType.UWP && !GlobalUI.IsOnlyTouchUI)
                   _CyclicMovingCheckBoxPanel = new UIElementModels.CheckBox.CyclicMoving(this);
                if (!GlobalUI.IsOnlyTouchUI)
                _NextChannelByUpKeyCheckBoxPanel = new UIElementModels.CheckBox.NextChannelByUpKey(this);


                if (GlobalCPC.CpcPlatform != EPlatformType.UWP)
                {
                    if (!GlobalUI.IsOnlyTouchUI)
                       _LeftKeyForBack = new UIElementModels.CheckBox.LeftKeyForBack(this);
                    if (!GlobalUI.IsOnlyTouchUI && !Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
                    {
                        _RightKeyForGuide = new UIElementModels.CheckBox.RightKeyForGuide(this);
                        // Guide by right key is greyed out whenever the channel list takes the
                        // whole screen, either through the option or because the window forces
                        // all-screen on small screens.
                        _RightKeyForGuide.SetEnabled(!Options.GetChListOnAllScreen(OwnerAppWindow) && !OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen);
                    }
                }

                bAddDiv = true;
            }

            // With TV options hidden, the volume-button double-click switch is shown in their
            // place.
            if (Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
            {
                _DoubleClickVolumeButtonsToSwitch = new UIElementModels.CheckBox.DoubleClickVolumeButtonsToSwitch(this);
                bAddDiv = true;
            }

            if (bAddDiv)
                _Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);


            // The volume step is offered only when audio uses the default control type; otherwise
            // _VolumeStep stays null and UpdateSettingsOnUI and SwitchSimpleMode skip it.
            if (CPC.Engines.Audio.ControlType == CPC.Engines.Audio.EControlType.Default)
                _VolumeStep = new UIElementModels.NumberUpDownPanel.VolumeStep(this, cr.RootGroup);

            // Always created, which is why UpdateSettingsOnUI calls it without a null check.
            _TimeShift = new UIElementModels.NumberUpDownPanel.TimeshiftStep(this, cr.RootGroup);

            _Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            if (GlobalUI.bPossibleStartAfterBoot)
                _StartAppAfterBootCheckBoxPanel = new UIElementModels.CheckBox.StartAppAfterBoot(this);

            // Win32 only: a button that creates a desktop shortcut when pressed; no field keeps
            // it.
            if (GlobalCPC.IsWin32WindowsCpcPlatform)
                new ButtonModel(this, Creator.RootGroup, g.GetString("Create shortcut on desktop"), "",
                    delegate
                    {
                        CPC.PlatformDepended.SystemFunctions.CreateShortcut();
                    },
                    false, true
                    );

            // Always created, so UpdateSettingsOnUI calls it without a null check.
            _SetLastChannelComboBox = new SetLastChannelMode(this);
            if (GlobalCPC.CpcPlatform == EPlatformType.UWP)
                _SetLastChannelComboBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

            if (GlobalCPC.CpcPlatform == EPlatformType.UWP || GlobalCPC.CpcPlatform == EPlatformType.Android_ARM || GlobalCPC.CpcPlatform == EPlatformType.Android_ATV)
            {
                _StartupWindowPosition = new StartupWindowPosition(this);
                _StartupWindowPosition.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
            }

            if (GlobalUI.bPossibleSleep)
                _SleepTimerDelay = new SleepTimerDelay(this);

            if (GlobalCPC.CpcPlatform == EPlatformType.UWP)
                UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.DisableScreenSaver);

            if (GlobalCPC.CpcPlatform != EPlatformType.UWP)
            {
                // Stop-engine-in-background is offered on the other non-UWP platforms when TV
                // options are shown; the listed Android and NoDVB platforms get a divider instead.
                if (GlobalCPC.CpcPlatform != EPlatformType.NoDVB_RUS_Android_ARM && GlobalCPC.CpcPlatform != EPlatformType.NoDVB_RUS_Win32 && GlobalCPC.CpcPlatform != EPlatformType.Android_ARM && GlobalCPC.CpcPlatform != EPlatformType.Android_ATV)
                {
                    if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
                        _StopEngineInBackground = new UIElementModels.CheckBox.StopEngineInBackground(this);
                }
                else
                {
                    _Div3 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }

                if (!GlobalUI.IsOnlyTouchUI)
                {
                    if (!GlobalCPC.IsWin32WindowsCpcPlatform)
                    {
                        // Not created on Win32, where OnRemoteControlChanged treats the
                        // remote-control options as always on.
                        _RemoteControlOptionsCheckBoxPanel = new UIElementModels.CheckBox.RemoteControlOptions(this);
                        _RemoteControlOptionsCheckBoxPanel.Changed += OnRemoteControlChanged;
                    }

                    if (_Div3 == null)
                        _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                    if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
                    {
                        _InputTextType = new InputTextType(this);
                    }
                }

                if (!Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
                {
                    // Its Changed event drives OnTouchChanged, which shows or hides the
                    // short-click control.
                    _TouchControlOptionsCheckBoxPanel = new UIElementModels.CheckBox.TouchControlOptions(this);
                    _TouchControlOptionsCheckBoxPanel.Changed += OnTouchChanged;
                }
            }

            // The RC module combo and its UI Options button appear only on Android ARM and UWP,
            // and only when the MeldaTra engine is possible. The button is handed to the combo
            // through SetOptionsButton and opens the module dialog through OnRcModuleShow.
            if (GlobalCPC.IsMeldaTraEnginePossible)
            {
                if (GlobalCPC.CpcPlatform == EPlatformType.Android_ARM || GlobalCPC.CpcPlatform == EPlatformType.UWP)
                {
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                    UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.ProgLauncherEnable);

                    _RcModulesCombobox = new RcModulesCombobox(this);
                    if (GlobalCPC.CpcPlatform == EPlatformType.UWP)
                        _RcModulesCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

                    ButtonModel bm = new ButtonModel(this, Creator.RootGroup, g.GetString("UI Options"), "", OnRcModuleShow, false, true);

                    _RcModulesCombobox.SetOptionsButton(bm);
                }
            }

            // Orientation lock needs a non-UWP platform, a display format other than TV2 or PC,
            // and UI support for locking.
            bool IsOrientationPossible = GlobalCPC.CpcPlatform != EPlatformType.UWP && DisplayState.DisplayFormat2 != EDisplayFormat.TV2 && DisplayState.DisplayFormat2 != EDisplayFormat.PC && GlobalUI.bPossibleLockOrientation;
            // This divider is added exactly when at least one of the three following elements will
            // be: MultiWindow on ATV, the app header menu on other platforms with a suitable OS,
            // or the orientation lock.
            if (GlobalCPC.CpcPlatform == EPlatformType.Android_ATV || UIC.TopMenu.UicTopMainMenu.IsGoodOS4AppHeader || IsOrientationPossible)
                _DivApp = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            if (GlobalCPC.CpcPlatform == EPlatformType.Android_ATV)
            {
                _MultiWindow = new UIElementModels.CheckBox.MultiWindow(this);
                // Multi-window can't be changed while the main window forces all-screen on small
                // screens.
                if (AppWindowsManager.MainWindow.DisplayState.bForceAllScreenOnSmallScreen)
                    _MultiWindow.SetEnabled(false);

                bAddDiv = true;
            }

            if (GlobalCPC.CpcPlatform != EPlatformType.Android_ATV && UIC.TopMenu.UicTopMainMenu.IsGoodOS4AppHeader)
            {
                _AppHeaderMainMenu = new UIElementModels.CheckBox.AppHeaderMainMenu(this);
                bAddDiv = true;
            }

            if (IsOrientationPossible)
            {
                _LockOrientation = new LockOrientation(this);
            }

            if (!GlobalUI.IsOnlyTouchUI)
            {
                _Div4 = UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);
                new UIElementModels.ButtonModel(this, cr.RootGroup, g.GetString("Options_Bind_Keys"), "",
                    delegate (object o, EventArgs ev)
                    {
                        // Opens the key binding page on the left side and clears the right side.
                        OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Options_Controls_Bind, ERightSideMode.NoneNone, new DlgPanelInitParams());
                    },
                    false, false);
            }

            _MoreOptionsButtonHelper = new UIC.DialogPanels.OptionsDlgPanels.Helpers.MoreOptionsButtonHelper(this);


            // Both handlers run once so that dependent elements start with visibility matching the
            // initial checkbox values; neither handler reads its bool argument.
            OnRemoteControlChanged(false);
            OnTouchChanged(false);
        }

        /// <summary>
        /// Shows the short-click control only outside simple mode, and only when the touch checkbox
        /// is absent or checked. For example, with simple mode off and the checkbox present but
        /// unchecked, value is false and the control is hidden.
        /// </summary>
        private void OnTouchChanged(bool v)
        {
            bool value = !_bSimpleMode && (_TouchControlOptionsCheckBoxPanel == null || _TouchControlOptionsCheckBoxPanel.GetValueFromUI());

            if (_ShortClick != null)
                _ShortClick.SetVisible(value);
        }

        /// <summary>
        /// Computes one visibility for the key-navigation elements and the input text type. It is
        /// false in simple mode; otherwise it is true on Win32 or when the checkbox is absent, and
        /// the checkbox value in every other case.
        /// </summary>
        private void OnRemoteControlChanged(bool v)
        {
            bool value = !_bSimpleMode && (GlobalCPC.IsWin32WindowsCpcPlatform || _RemoteControlOptionsCheckBoxPanel == null || _RemoteControlOptionsCheckBoxPanel.GetValueFromUI());

            if (_LeftKeyForBack != null)
                _LeftKeyForBack.SetVisible(value);
            if (_LeftRightControl != null)
                _LeftRightControl.SetVisible(value);
            if (_RightKeyForGuide != null)
                _RightKeyForGuide.SetVisible(value);

            if (_InputTextType != null)
                _InputTextType.SetVisible(value);
            if (_DivRc != null)
                _DivRc.IDivLineView_SetVisible(false);
        }

        /// <summary>
        /// Hides or shows the advanced elements together. The early return makes a repeated call
        /// with the same value do nothing.
        /// </summary>
        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;

            _bSimpleMode = simple;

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

            // The handlers must run after the blanket SetVisible calls. Leaving simple mode shows
            // _InputTextType above, and OnRemoteControlChanged then hides it again if the
            // remote-control checkbox is unchecked. After that, the left menu page is told that
            // visibility changed.
            OnRemoteControlChanged(false);
            OnTouchChanged(false);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        /// <summary>
        /// Reloads the stored value of each value-bearing element; the settings argument is not
        /// read here.
        /// </summary>
        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _SetLastChannelComboBox.UpdateValue();
            if (_VolumeStep != null)
                _VolumeStep.UpdateValue();
            _TimeShift.UpdateValue();
            if (_RcModulesCombobox != null)
                _RcModulesCombobox.UpdateValue();
        }

        /// <summary>
        /// Wired only to the button built together with _RcModulesCombobox, so the combo is
        /// non-null whenever this runs.
        /// </summary>
        private void OnRcModuleShow(object sender, EventArgs e)
        {
            _RcModulesCombobox.ShowDialog();
        }

        public override string GetCaption()
        {
            return g.GetString("Options_Controls");
        }

        /// <summary>
        /// Returns the base result unchanged; this page adds no apply steps of its own.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult res = base.ApplyOptions();

            return res;
        }
    }
}
