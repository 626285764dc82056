/*
 * Builds the user-interface options page. On the WinPhone platform most controls come from the
 * ProgDVB element factory; on other platforms the page's own model classes are used instead. The
 * OptionsForTV hide flag removes the TV-oriented channel-info, OSD and auto-hide controls. The
 * skin control is given the colour scheme, focus and transparency controls, and the
 * always-show-time checkbox drives the visibility of the time-position control. Simple mode hides
 * the advanced controls, and each switch ends with a relayout request to the page owner.
 */
using CPC.Customization;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using static CPC.PlatformDepended;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	public class UiPageOptions : BaseDlgPanel
	{
		Localization ?_LocalizationComboxPanel;
		UIElementBaseModel? _ProgDVBSkinComboxBox = null;
		UIElementBaseModel? _DarkModeComboxBox = null;
		UIElementBaseModel? _ProgDVBLocalizationComboxBox = null;
		SkinComboBox? _Skin = null;
		/// <summary>
		/// Assigned in both platform branches, so BeforeDestroy can call it without a null check.
		/// </summary>
		ColorScheme _ColorScheme;
		RightMenuOptions _RightMenuOptionsCheckBoxPanel;
		ExitDialog? _ExitDialog = null;
		Is24HTimeFormatOptions _Is24HTimeFormatOptions;
		HiContrastFocusOptions? _HiContrastFocusOptions = null;
		OsdTransparency? _OsdTransparency = null;
		FontSize? _FontSizeNumberUpDownPanel;
		FontSize2? _FontSizeNumberUpDownPanel2;
		TimeshiftBarInChannelInfo? _TimeshiftBarInChannelInfo;
		AnimationOptions? _AnimationOptions;
		ChannelInfoAutoHideDelay? _ChannelInfoAutoHideDelay;
		MenuAutoHideDelay? _MenuAutoHideDelay;
		ShowChannelInfoAfterSelectFromList? _ShowChannelInfoAfterSelectFromListCheckBoxPanel;
		AlwaysToShowTime? _AlwaysToShowTime;
		TimeHorizontalPosition? _TimeHorizontalPosition;
		ChannelFormatInChannelInfo? _ChannelFormatInChannelInfo;
		UIElementBaseModel? _TraybarCheck;
		UIElementBaseModel? _TaskBarCheck;
		UIElementBaseModel? _SnapToDesktop;
		TopmostOptions? _TopmostOptions = null;
		IDivLineView? _Div0 = null;
		IDivLineView? _Div1 = null;
		IDivLineView? _Div2 = null;
		bool _bSimpleMode = false;
		/// <summary>
		/// Built last in the constructor, after every option control has been added to the page.
		/// </summary>
		MoreOptionsButtonHelper _MoreOptionsButtonHelper;

		public UiPageOptions(ContextParams cp)
			: base(cp)
		{
			var creator = cp.Creator;
			// On WinPhone the language selector is a factory element; elsewhere the local combo
			// box applies the language as soon as it changes.
			if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				_ProgDVBLocalizationComboxBox = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.Localization);
			}
			else
			{
				_LocalizationComboxPanel = new Localization(this);
				_LocalizationComboxPanel.OnChangeEvent += _LocalizationComboxPanel_ValueChanged;
			}
			// This separator is added on every platform between the language and appearance
			// sections.
			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				_ProgDVBSkinComboxBox = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.Skin);
				// The second argument is true only on the WinPhone branch.
				_ColorScheme = new ColorScheme(this, true);
				UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.FontSize);
				_DarkModeComboxBox = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.DarkModeToggle);
			}
			else
			{
				_Skin = new SkinComboBox(this);
				_ColorScheme = new ColorScheme(this, false);
				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
				{
					_HiContrastFocusOptions = new HiContrastFocusOptions(this);
					_OsdTransparency = new OsdTransparency(this, Creator.RootGroup);
				}
				// When the OptionsForTV flag is set, the transparency control was never created,
				// so the colour scheme receives null here.
				_ColorScheme.SetOsdTransparency(_OsdTransparency);
				_FontSizeNumberUpDownPanel = new FontSize(this, Creator.RootGroup);
			}
			if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				_AnimationOptions = new AnimationOptions(this);

				// _Skin is null on WinPhone; elsewhere the skin control gets the colour scheme,
				// focus and transparency controls, of which the last two may be null.
				if(_Skin != null)
					_Skin.SetControls(_ColorScheme, _HiContrastFocusOptions, _OsdTransparency);
				UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			}
			_RightMenuOptionsCheckBoxPanel = new RightMenuOptions(this);
			_Is24HTimeFormatOptions = new Is24HTimeFormatOptions(this);
			if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				if (GlobalUI.bPossibleExitDialog)
				{
					_ExitDialog = new ExitDialog(this);
				}
				_Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
				{
					_ShowChannelInfoAfterSelectFromListCheckBoxPanel = new ShowChannelInfoAfterSelectFromList(this);
					_TimeshiftBarInChannelInfo = new TimeshiftBarInChannelInfo(this);
					_ChannelFormatInChannelInfo = new ChannelFormatInChannelInfo(this);
					_AlwaysToShowTime = new AlwaysToShowTime(this);
					// Subscribes before the time-position control is created; the handler shows
					// that control only while this checkbox is on.
					_AlwaysToShowTime.Changed += UpdateTimeHorizontalPositionVisible;
					_TimeHorizontalPosition = new TimeHorizontalPosition(this, Creator.RootGroup);
				}
			}
			else
			{
				_Div0 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			}
			if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
				{
					_ChannelInfoAutoHideDelay = new ChannelInfoAutoHideDelay(this, Creator.RootGroup);
					_MenuAutoHideDelay = new MenuAutoHideDelay(this, Creator.RootGroup);
				}
				// The separator and topmost option are added only on the WinPc platform.
				if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ProgDVB_WinPc)
				{
					_Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

					_TopmostOptions = new TopmostOptions(this);
				}
			}
			else
			{
				_TraybarCheck = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.TraybarCheck);
				_TaskBarCheck = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.TaskBarCheck);
				_SnapToDesktop = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.SnapToDesktop);
			}
			_MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
		}

		public override void BeforeDestroy()
		{
			// The colour scheme is torn down before the base panel's own destroy logic runs.
			_ColorScheme.OnDestroy();
			base.BeforeDestroy();
		}

		public override void SwitchSimpleMode(bool simple)
		{
			// Repeated calls with the same mode return early without touching visibility or asking
			// for a relayout.
			if (_bSimpleMode == simple) return;
			_bSimpleMode = simple;
			if (_AnimationOptions				!= null) _AnimationOptions.SetVisible(!simple);
			if (_TimeshiftBarInChannelInfo		!= null) _TimeshiftBarInChannelInfo.SetVisible(!simple);
			if (_ChannelFormatInChannelInfo		!= null) _ChannelFormatInChannelInfo.SetVisible(!simple);
			if (_AlwaysToShowTime				!= null)
			{
				_AlwaysToShowTime.SetVisible(!simple);
				// _bSimpleMode is already updated at this point, so the time-position visibility
				// is recomputed from the new mode and the checkbox's current UI value.
				UpdateTimeHorizontalPositionVisible(_AlwaysToShowTime.GetValueFromUI());
			}
			if (_ShowChannelInfoAfterSelectFromListCheckBoxPanel != null) _ShowChannelInfoAfterSelectFromListCheckBoxPanel.SetVisible(!simple);
			if (Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
			{
				if (_HiContrastFocusOptions != null) _HiContrastFocusOptions.SetVisible(!simple);
			}
			// These factory elements are typed as the base model, so they are cast to the checkbox
			// model to call SetVisible.
			if (_TraybarCheck					!= null) ((UIC.UIElementModels.CheckBox.BaseModel)_TraybarCheck)	.SetVisible(!simple);
			if (_TaskBarCheck					!= null) ((UIC.UIElementModels.CheckBox.BaseModel)_TaskBarCheck)	.SetVisible(!simple);
			if (_SnapToDesktop					!= null) ((UIC.UIElementModels.CheckBox.BaseModel)_SnapToDesktop)	.SetVisible(!simple);
			if (_Is24HTimeFormatOptions			!= null) _Is24HTimeFormatOptions		.SetVisible(!simple);
			if (_ExitDialog						!= null) _ExitDialog					.SetVisible(!simple);
			if (_ChannelInfoAutoHideDelay		!= null) _ChannelInfoAutoHideDelay	.SetVisible(!simple);
			if (_MenuAutoHideDelay				!= null) _MenuAutoHideDelay			.SetVisible(!simple);
			if (_TopmostOptions					!= null) _TopmostOptions			.SetVisible(!simple);
			if (_Div1							!= null) _Div1.IDivLineView_SetVisible(!simple);
			if (_Div0							!= null) _Div0.IDivLineView_SetVisible(!simple);
			if (_Div2							!= null) _Div2.IDivLineView_SetVisible(!simple);
			// The helper is told about simple mode after all the controls above have been hidden
			// or shown.
			if(_MoreOptionsButtonHelper != null) _MoreOptionsButtonHelper.OnSimple(simple);
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		private void UpdateTimeHorizontalPositionVisible(bool v)
		{
			if (_AlwaysToShowTime == null || _ChannelFormatInChannelInfo == null) return;
			// The time position is shown only when the page is not in simple mode and
			// always-show-time is checked; for example, simple mode off with the box checked gives
			// true & true, so it is visible.
			_TimeHorizontalPosition.SetVisible(!_bSimpleMode & v);
		}

		public override void SwitchToThisPage()
		{
			// On WinPhone, entering the page makes the skin combo box and right-menu option
			// visible.
			if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ProgDVB_WinPhone)
			{
				_ProgDVBSkinComboxBox.SetVisible(true);
				_RightMenuOptionsCheckBoxPanel.SetVisible(true);
			}
		}

		public override void UpdateSettingsOnUI(AllSettings s)
		{}

		void _LocalizationComboxPanel_ValueChanged(int index, string name)
		{
			// The newly chosen language name is applied at once, without waiting for ApplyOptions.
			Loc.Set(name);
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Options_UserInterface");
		}
	}
	
}
