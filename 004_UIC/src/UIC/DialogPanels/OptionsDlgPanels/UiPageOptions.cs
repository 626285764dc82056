/*
 * Builds the user interface page of the options dialog, with different controls on Smp than on
 * other platforms. On Smp most controls are generic factory elements: localization, skin, font
 * size, dark mode, tray, task bar and snap. Other platforms create typed models instead, such as
 * the skin combo box, color scheme, transparency and channel info options, some only when the TV
 * options are not hidden. SwitchSimpleMode hides whichever advanced controls exist. The time
 * position control is also shown only while always-show-time is checked. A language choice takes
 * effect at once through Loc.Set, and UpdateSettingsOnUI does nothing here.
 */
using System;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Main;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.TrackBar;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class UiPageOptions : BaseDlgPanel
    {
        /// <summary>
        /// These three generic elements are created only on Smp and stay null on other platforms.
        /// </summary>
        UIElementBaseModel _MeldaTraSkinComboxBox;
        UIElementBaseModel _DarkModeComboxBox;
        UIElementBaseModel _MeldaTraLocalizationComboxBox;
        /// <summary>
        /// Created only off Smp, where its change event switches the language immediately.
        /// </summary>
        UIC.UIElementModels.ComboBox.Localization _LocalizationComboxPanel;
        UIElementModels.CheckBox.RightMenuOptions _RightMenuOptionsCheckBoxPanel;
        UIElementModels.CheckBox.Is24HTimeFormatOptions _Is24HTimeFormatOptions;
        
        ColorScheme _ColorScheme;
        SkinComboBox _Skin;
        HiContrastFocusOptions _HiContrastFocusOptions;
        OsdTransparency _OsdTransparency;
        FontSize _FontSizeNumberUpDownPanel;
        FontSize2 _FontSizeNumberUpDownPanel2;
        TimeshiftBarInChannelInfo _TimeshiftBarInChannelInfo;
        AnimationOptions _AnimationOptions;
        ChannelInfoAutoHideDelay _ChannelInfoAutoHideDelay;
        MenuAutoHideDelay _MenuAutoHideDelay;
        ShowChannelInfoAfterSelectFromList _ShowChannelInfoAfterSelectFromListCheckBoxPanel;
        AlwaysToShowTime _AlwaysToShowTime;
        TimeHorizontalPosition _TimeHorizontalPosition;
        ChannelFormatInChannelInfo _ChannelFormatInChannelInfo;
        ExitDialog _ExitDialog;
        TopmostOptions _TopmostOptions;

        /// <summary>
        /// Created only on Smp. SwitchSimpleMode casts them through object to the check box base
        /// model to reach SetVisible.
        /// </summary>
        UIElementBaseModel _TraybarCheck;
        UIElementBaseModel _TaskBarCheck;
        UIElementBaseModel _SnapToDesktop;

        IDivLineView _Div0;
        IDivLineView _Div1;
        IDivLineView _Div2;

        Helpers.MoreOptionsButtonHelper _MoreOptionsButtonHelper;
        /// <summary>
        /// Last applied simple mode flag, also read by UpdateTimeHorizontalPositionVisible when it
        /// decides visibility.
        /// </summary>
        bool _bSimpleMode;    

        public UiPageOptions(ContextParams cp)
            : base(cp)
        {
            IDialogPanel dlg = cp.Creator;

            if (GlobalCPC.CpcPlatform == ECpcPlatform.Smp)
                _MeldaTraLocalizationComboxBox = UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.Localization);
            else
            {
                _LocalizationComboxPanel = new Localization(this);
                _LocalizationComboxPanel.OnChangeEvent += new UIElementModels.ComboBox.BaseModel.OnChangeEventHandler(_LocalizationComboxPanel_ValueChanged);
            }
            // This divider is not kept in a field, so simple mode never hides it.
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            if (GlobalCPC.CpcPlatform == ECpcPlatform.Smp)
            {
                _MeldaTraSkinComboxBox = UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.Skin);
                _ColorScheme = new ColorScheme(this, true);

                // The font size element is created but not stored, so simple mode never touches
                // it.
                UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.FontSize);
                _DarkModeComboxBox = UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.DarkModeToggle);
            }
            else
            {
                _Skin = new SkinComboBox(this);
                
                _ColorScheme = new ColorScheme(this, false);
                // High contrast and transparency exist only when the TV options are not hidden;
                // otherwise _OsdTransparency stays null and null is what the color scheme
                // receives.
                if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                {
                    _HiContrastFocusOptions = new HiContrastFocusOptions(this);
                    _OsdTransparency = new OsdTransparency(this, Creator.RootGroup);
                }

                _ColorScheme.SetOsdTransparency(_OsdTransparency);
                _FontSizeNumberUpDownPanel = new FontSize(this, Creator.RootGroup);
            }
            if (GlobalCPC.CpcPlatform != ECpcPlatform.Smp)
            {
                _AnimationOptions = new AnimationOptions(this);
                // Hands the skin combo box the controls it works with, any of which besides the
                // color scheme may be null.
                if (_Skin != null)
                    _Skin.SetControls(_ColorScheme, _HiContrastFocusOptions, _OsdTransparency);
                UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }

            _RightMenuOptionsCheckBoxPanel = new RightMenuOptions(this);
            _Is24HTimeFormatOptions = new Is24HTimeFormatOptions(this);

            if (GlobalCPC.CpcPlatform != ECpcPlatform.Smp)
            {
                if (GlobalUI.bPossibleExitDialog)
                    _ExitDialog = new ExitDialog(this);
                _Div2 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                {
                    _ShowChannelInfoAfterSelectFromListCheckBoxPanel = new ShowChannelInfoAfterSelectFromList(this);
                    _TimeshiftBarInChannelInfo = new TimeshiftBarInChannelInfo(this);
                    _ChannelFormatInChannelInfo = new ChannelFormatInChannelInfo(this);
                    _AlwaysToShowTime = new AlwaysToShowTime(this);
                    // Toggling always-show-time reruns the visibility rule for the time position
                    // control with the new value.
                    _AlwaysToShowTime.Changed +=UpdateTimeHorizontalPositionVisible;
                    _TimeHorizontalPosition = new TimeHorizontalPosition(this, Creator.RootGroup);
                }
            }
            else
                _Div0 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            if (GlobalCPC.CpcPlatform != ECpcPlatform.Smp)
            {
                if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                {
                    _ChannelInfoAutoHideDelay = new ChannelInfoAutoHideDelay(this, Creator.RootGroup);
                    _MenuAutoHideDelay = new MenuAutoHideDelay(this, Creator.RootGroup);
                }
                // The topmost option and its divider exist only on the JustForFun platform.
                if (GlobalCPC.CpcPlatform == ECpcPlatform.JustForFun)
                {
                    _Div1 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                    _TopmostOptions = new TopmostOptions(this);
                }
            }
            else
            {
                // On Smp the window behaviour check boxes come from the factory and are hidden in
                // simple mode.
                _TraybarCheck = UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.TraybarCheck);
                _TaskBarCheck = UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.TaskBarCheck);
                _SnapToDesktop = UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.SnapToDesktop);
            }

            _MoreOptionsButtonHelper = new Helpers.MoreOptionsButtonHelper(this);
        }

        #region Global

        override public void BeforeDestroy()
        {
            // The color scheme gets its OnDestroy call before the base teardown. It is created on
            // every platform, so no null check is needed.
            _ColorScheme.OnDestroy();
            base.BeforeDestroy();
        }

        override public void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;
            if (_AnimationOptions != null)
                _AnimationOptions.SetVisible(!simple);

            if (_TimeshiftBarInChannelInfo != null)
                _TimeshiftBarInChannelInfo.SetVisible(!simple);

            if (_ChannelFormatInChannelInfo != null)
                _ChannelFormatInChannelInfo.SetVisible(!simple);

            if (_AlwaysToShowTime != null)
            {
                _AlwaysToShowTime.SetVisible(!simple);
                // Reapplies the time position visibility so it follows both the new mode and the
                // current check box value.
                UpdateTimeHorizontalPositionVisible(_AlwaysToShowTime.GetValueFromUI());
            }

            if (_ShowChannelInfoAfterSelectFromListCheckBoxPanel != null)
                _ShowChannelInfoAfterSelectFromListCheckBoxPanel.SetVisible(!simple);

            // High contrast focus follows simple mode only when the TV options hide flag is set.
            if (Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
            {
                if (_HiContrastFocusOptions != null)
                    _HiContrastFocusOptions.SetVisible(!simple);
            }

            if (_TraybarCheck != null)
                ((UIElementModels.CheckBox.BaseModel)(object)_TraybarCheck).SetVisible(!simple);

            if (_TaskBarCheck != null)
                ((UIElementModels.CheckBox.BaseModel)(object)_TaskBarCheck).SetVisible(!simple);

            if (_SnapToDesktop != null)
                ((UIElementModels.CheckBox.BaseModel)(object)_SnapToDesktop).SetVisible(!simple);

            if (_Is24HTimeFormatOptions != null)
                _Is24HTimeFormatOptions.SetVisible(!simple);
            if (_ExitDialog != null)
                _ExitDialog.SetVisible(!simple);

            if (_ChannelInfoAutoHideDelay != null)
                _ChannelInfoAutoHideDelay.SetVisible(!simple);
            if (_MenuAutoHideDelay != null)
                _MenuAutoHideDelay.SetVisible(!simple);

            if (_TopmostOptions != null)
                _TopmostOptions.SetVisible(!simple);

            if(_Div1!=null)
                _Div1.IDivLineView_SetVisible(!simple);
            if(_Div0!=null)
                _Div0.IDivLineView_SetVisible(!simple);
            if(_Div2!=null)
                _Div2.IDivLineView_SetVisible(!simple);

            if (_MoreOptionsButtonHelper != null)
                _MoreOptionsButtonHelper.OnSimple(simple);

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }
        /// <summary>
        /// Shows the time position control only outside simple mode while v is true. For example,
        /// with simple mode off and v true it is shown, and with simple mode on it is hidden
        /// whatever v is. Returns early where the channel info controls were not created.
        /// </summary>
        void UpdateTimeHorizontalPositionVisible(bool v)
        {
            if (_AlwaysToShowTime == null || _ChannelFormatInChannelInfo == null)
                return;
            _TimeHorizontalPosition.SetVisible(!_bSimpleMode && v);
        }

        /// <summary>
        /// On Smp, each visit to the page forces the skin element and the right menu check box
        /// visible.
        /// </summary>
        override public void SwitchToThisPage()
        {
            if (GlobalCPC.CpcPlatform == ECpcPlatform.Smp)
            {
                _MeldaTraSkinComboxBox.SetVisible(true);
                if (_RightMenuOptionsCheckBoxPanel != null)
                    _RightMenuOptionsCheckBoxPanel.SetVisible(true);
            }
        }

        override public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }

        #endregion Global

        #region Action

        /// <summary>
        /// Switches the localization to the chosen name as soon as the selection changes, not when
        /// the dialog is applied.
        /// </summary>
        void _LocalizationComboxPanel_ValueChanged(int index, string name)
        {
            Loc.Set(name);
        }

        override public string GetCaption()
        {
            return Loc.g.GetString("Options_UserInterface");
        }

        #endregion Action
    }
}
