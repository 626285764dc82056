/*
 * Builds the audio page of the options dialog and keeps it in step with the simple/advanced
 * switch. The constructor creates each control model only when the engine, the platform and the
 * hide flags allow it, so every later use checks its field for null. SwitchSimpleMode hides or
 * shows the advanced controls and then asks the page owner to re-lay out. ApplyOptions runs the
 * base apply, then saves the audio-video engine settings and pushes them to the running engine.
 */
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Loc;
using System.Collections.Generic;
using UIC.LeftSide;
using UIC.OptionsPages.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.OptionsPages
{
	/// <summary>
	/// Options page for audio settings. Most controls exist only when the MeldaTra engine is
	/// possible, so any of the model fields may stay null.
	/// </summary>
	public class AudioOptions : LeftSide.LeftSideBasePage
	{
		#region Models

		NotUseGlobalVolume _NotUseGlobalVolumeCheckBoxPanel = null;
		AudioProcessor _AudioProcessor = null;
		Agc _AgcCheckBoxPanel = null;
		AgcFirstPeriod _AgcFirstPeriodCheckBoxPanel = null;
		AudioAgcPeriodMS _AudioAgcPeriodMS = null;

		AudioDelayMS _AudioDelayMS = null;

		UIElementBaseModel _MuteOnMinimize = null;
		/// <summary>
		/// Starts as an empty list, not null, so the Count checks in SwitchSimpleMode work when the
		/// TV options block is skipped. When filled it holds exactly three combos, for indices 0 to
		/// 2.
		/// </summary>
		List<PreferredAudioLng> _PreferredAudioLngBoxComboxPanels = new List<PreferredAudioLng>();

		IDivLineView _Div0 = null;
		IDivLineView _Div1 = null;
		IDivLineView _Div2 = null;
		#endregion

		MoreOptionsButtonHelper _MoreOptionsButtonHelper = null;

		/// <summary>
		/// Starts false, so a first call of SwitchSimpleMode(false) returns at once and every
		/// created control stays visible.
		/// </summary>
		bool _bSimpleMode = false;

		public AudioOptions(object parentView, ContextParams cp) : base(cp)
		{
			if (GlobalCPC.IsMeldaTraEnginePossible)
			{
				if (GlobalUI.IsGlobalAudioVolumePossible)
				{
					_NotUseGlobalVolumeCheckBoxPanel = new NotUseGlobalVolume(this);
					_Div0 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				}

				if (GlobalCPC.CpcPlatform == ECpcPlatform.WindowsWPF || GlobalCPC.CpcPlatform == ECpcPlatform.UniversalWindows)
				{
					_AudioProcessor = new AudioProcessor(this);
				}

				_AgcCheckBoxPanel = new Agc(this);
				_AgcFirstPeriodCheckBoxPanel = new AgcFirstPeriod(this);
				_AudioAgcPeriodMS = new AudioAgcPeriodMS(this, Creator.RootGroup);

				if (_AudioProcessor != null)
				{
					// The Agc panels depend on the audio processor checkbox only on the two
					// Windows platforms that create it; elsewhere they get no dependency wiring.
					_AudioProcessor.SetDepended(_AgcCheckBoxPanel);

					if (_AgcCheckBoxPanel != null)
						_AgcCheckBoxPanel.SetDepended(_AgcFirstPeriodCheckBoxPanel, _AudioAgcPeriodMS);
				}

				if (GlobalCPC.CpcPlatform == ECpcPlatform.WindowsWPF)
				{
					_Div1 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				}

				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.Options_Video))
				{
					_AudioDelayMS = new AudioDelayMS(this, Creator.RootGroup);
				}

				if (GlobalCPC.CpcPlatform == ECpcPlatform.WindowsWPF)
				{
					_MuteOnMinimize = UIElementModels.UIElementModelsViewCreator.Factory.CreateMeldaTraElement(
						this, UIElementModels.EMeldaTraElements.MuteMinization);
				}

				if (!Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
				{
					_Div2 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

					for (int i = 0; i < 3; i++)
						_PreferredAudioLngBoxComboxPanels.Add(new PreferredAudioLng(this, i));

					// The more-options helper is created only when the global-volume checkbox was
					// created too; otherwise the field stays null and SwitchSimpleMode skips it.
					if (_NotUseGlobalVolumeCheckBoxPanel != null)
						_MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
				}

			}
		}
		
		public override string GetCaption()
		{			
			return CPC.Loc.g.GetString("Options_Audio");
		}

		public override void SwitchSimpleMode(bool simple)
		{
			// Repeated calls with the same mode return early, so the owner's relayout below runs
			// only on a real change.
			if (_bSimpleMode == simple)
				return;

			_bSimpleMode = simple;


			if (_AudioProcessor != null)
				_AudioProcessor.SetVisible(!simple);
			if (_AgcCheckBoxPanel != null)
				_AgcCheckBoxPanel.SetVisible(!simple);
			if (_AgcFirstPeriodCheckBoxPanel != null)
				_AgcFirstPeriodCheckBoxPanel.SetVisible(!simple);
			if (_AudioAgcPeriodMS != null)
				_AudioAgcPeriodMS.SetVisible(!simple);


			if (_Div0 != null)
				_Div0.IDivLineView_SetVisible(!simple);
			if (_Div1 != null)
				_Div1.IDivLineView_SetVisible(!simple);
			if (_Div2 != null)
				_Div2.IDivLineView_SetVisible(!simple);


			if (_MuteOnMinimize != null)
				_MuteOnMinimize.SetVisible(!simple);
			if (_AudioDelayMS != null)
				_AudioDelayMS.SetVisible(!simple);
			// The first preferred-language combo stays visible in both modes; only the second and
			// third follow the simple switch.
			if (_PreferredAudioLngBoxComboxPanels.Count >= 1)
				_PreferredAudioLngBoxComboxPanels[1].SetVisible(!simple);

			if (_PreferredAudioLngBoxComboxPanels.Count >= 2)
				_PreferredAudioLngBoxComboxPanels[2].SetVisible(!simple);


			if (_MoreOptionsButtonHelper != null)
				_MoreOptionsButtonHelper.OnSimple(simple);

			// Runs after all visibility changes so the owner lays out the page once, for the final
			// state.
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override void UpdateSettingsOnUI(AllSettings s)
		{
		}

		public override EApplyDialogResult ApplyOptions()
		{
			var result = base.ApplyOptions();

			// Settings are saved and applied only when the base apply returns a non-negative
			// result. The engine call is skipped when no engine is current.
			if (result >= 0)
			{
				EnginesSettings.AV.Save();
				var engine = CPC.Engines.Main.Engines.Current;
				if (engine != null)
					engine.Engine_ApplySettings();
			}
			return result;
		}
	}
}
