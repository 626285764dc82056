/*
 * Audio options page whose controls depend on engine availability, platform value and
 * customization hide flags, so any control field may stay null. `SwitchSimpleMode` hides the
 * advanced controls and asks the left menu page to re-layout. `ApplyOptions` saves AV settings and
 * applies them to the current engine. `UpdateSettingsOnUI` does nothing here.
 */
using CPC.Engines.Main;
using CPC.Engines.Settings;
using CPC.Loc;
using System.Collections.Generic;
using System.Text;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;


namespace UIC.DialogPanels.OptionsDlgPanels
{
	public class AudioOptions : BaseDlgPanel
	{
		/// <summary>
		/// Each control field is assigned only when its condition holds, which is why
		/// `SwitchSimpleMode` null-checks every one before use.
		/// </summary>
		NotUseGlobalVolume _NotUseGlobalVolumeCheckBoxPanel;
		AudioProcessor _AudioProcessor;
		Agc _AgcCheckBoxPanel;
		AgcFirstPeriod _AgcFirstPeriodCheckBoxPanel;
		AudioAgcPeriodMS _AudioAgcPeriodMS;

		AudioDelayMS _AudioDelayMS;
		UIElementModels.UIElementBaseModel _MuteOnMinimize;

		IDivLineView _Div0, _Div1, _Div2;

		MoreOptionsButtonHelper _MoreOptionsButtonHelper;

		/// <summary>
		/// Filled only when TV options are not hidden. It then holds three language boxes, each
		/// built with its index 0, 1 or 2.
		/// </summary>
		List<PreferredAudioLng> _PreferredAudioLngBoxComboxPanels = new List<PreferredAudioLng>();

		bool _bSimpleMode = false;

		public AudioOptions(ContextParams cp)
			: base(cp)
		{
			// With no engine possible, no controls are created and the page stays empty.
			if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible)
			{
				if (CPC.Customization.GlobalUI.IsGlobalAudioVolumePossible)
				{
					_NotUseGlobalVolumeCheckBoxPanel = new NotUseGlobalVolume(this);
					_Div0 = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				}

				// The audio processor control exists only on platform values 516 and 513.
				if (((int)CPC.Customization.GlobalCPC.CpcPlatform == 516
					|| (int)CPC.Customization.GlobalCPC.CpcPlatform == 513))
				{
					_AudioProcessor = new AudioProcessor(this);
				}

				_AgcCheckBoxPanel = new Agc(this);
				_AgcFirstPeriodCheckBoxPanel = new AgcFirstPeriod(this);
				_AudioAgcPeriodMS = new AudioAgcPeriodMS(this, Creator.RootGroup);

				// The processor is linked to AGC, and AGC to its first-period and period controls,
				// only when the processor exists. On other platforms the AGC controls are created
				// without these links.
				if (_AudioProcessor != null)
				{
					_AudioProcessor.SetDepended(_AgcCheckBoxPanel);
					if(_AgcCheckBoxPanel != null)
						_AgcCheckBoxPanel.SetDepended(_AgcFirstPeriodCheckBoxPanel, _AudioAgcPeriodMS);
				}

				if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 516)
					_Div1 = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

				if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Options_Video))
				{
					_AudioDelayMS = new AudioDelayMS(this, Creator.RootGroup);
				}

				if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 516)
					_MuteOnMinimize = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.MuteMinization);

				if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OptionsForTV))
				{
					_Div2 = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

					for (int i = 0; i < 3; i++)
						_PreferredAudioLngBoxComboxPanels.Add(new PreferredAudioLng(this, i));

					// The more-options button is added only when the global volume checkbox was
					// created and the TV options are shown.
					if (_NotUseGlobalVolumeCheckBoxPanel != null)
					{
						_MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
					}
				}
			}
		}

		public override string GetCaption() { return CPC.Loc.g.GetString("Options_Audio"); }

		public override void SwitchSimpleMode(bool simple)
		{
			// Returning early on an unchanged mode avoids a redundant visibility pass and layout
			// refresh.
			if (_bSimpleMode == simple)
				return;
			_bSimpleMode = simple;

			if (_AudioProcessor != null) _AudioProcessor.SetVisible(!simple);
			if (_AgcCheckBoxPanel != null) _AgcCheckBoxPanel.SetVisible(!simple);
			if (_AgcFirstPeriodCheckBoxPanel != null) _AgcFirstPeriodCheckBoxPanel.SetVisible(!simple);
			if (_AudioAgcPeriodMS != null) _AudioAgcPeriodMS.SetVisible(!simple);

			if (_Div0 != null) _Div0.IDivLineView_SetVisible(!simple);
			if (_Div1 != null) _Div1.IDivLineView_SetVisible(!simple);
			if (_Div2 != null) _Div2.IDivLineView_SetVisible(!simple);

			if (_MuteOnMinimize != null) _MuteOnMinimize.SetVisible(!simple);

			if (_AudioDelayMS != null) _AudioDelayMS.SetVisible(!simple);

			// The first language box stays visible in simple mode, and only the second and third
			// are hidden. The count checks cover the case where the list was never filled.
			if (_PreferredAudioLngBoxComboxPanels.Count >= 2)
				_PreferredAudioLngBoxComboxPanels[1].SetVisible(!simple);
			if (_PreferredAudioLngBoxComboxPanels.Count >= 3)
				_PreferredAudioLngBoxComboxPanels[2].SetVisible(!simple);

			if (_MoreOptionsButtonHelper != null)
				_MoreOptionsButtonHelper.OnSimple(simple);

			// Tells the left menu page to recompute its layout after the visibility changes.
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
		{
		}

		public override EApplyDialogResult ApplyOptions()
		{
			EApplyDialogResult ret = base.ApplyOptions();
			// Saves when the base result is zero or above. If no engine is current, the settings
			// are saved but not applied.
			if (ret >= 0)
			{
				EnginesSettings.AV.Save();
				BaseEngine.IBaseEngine e = CPC.Engines.Main.Engines.Current;
				if (e != null)
				{
					e.Engine_ApplySettings();
				}
			}
			return ret;
		}
	}
}
