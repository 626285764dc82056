/*
 * Builds the audio options panel: global volume, audio processor, AGC settings, audio delay, mute
 * on minimize and up to three preferred audio languages. Which controls exist depends on the
 * platform and customization flags, so any field may stay null; without the engine flag, the panel
 * has no controls at all. Simple mode hides the advanced controls and then asks the page owner to
 * lay out again. `ApplyOptions` saves audio/video settings and pushes them to the current engine.
 */
using CPC;
using CPC.Customization;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using CPC.Engines.Settings;
using System.Collections.Generic;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class AudioOptions : BaseDlgPanel
    {
        #region LA 
        private NotUseGlobalVolume _NotUseGlobalVolumeCheckBoxPanel;
        private AudioProcessor _AudioProcessor;
        private Agc _AgcCheckBoxPanel;
        private AgcFirstPeriod _AgcFirstPeriodCheckBoxPanel;
        private AudioAgcPeriodMS _AudioAgcPeriodMS;
        private AudioDelayMS _AudioDelayMS;
        /// <summary>
        /// Holds zero or three language combos; the first stays visible in simple mode, and the
        /// second and third are hidden.
        /// </summary>
        private List<PreferredAudioLng> _PreferredAudioLngBoxComboxPanels = new List<PreferredAudioLng>();
        private UIElementBaseModel _MuteOnMinimize;
        IDivLineView _Div0, _Div1, _Div2;
        MoreOptionsButtonHelper _MoreOptionsButtonHelper;
        #endregion
        /// <summary>
        /// Starts false, so a first call with `false` returns early and a first call with `true`
        /// hides the advanced controls.
        /// </summary>
        bool _bSimpleMode = false;
        public AudioOptions(ContextParams cp) : base(cp)
        {
            if (GlobalCPC.IsProgDVBEnginePossible)
            {
                if (GlobalUI.IsGlobalAudioVolumePossible)
                {
                    _NotUseGlobalVolumeCheckBoxPanel = new NotUseGlobalVolume(this);
                    _Div0 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
                if (GlobalCPC.CpcPlatform == ECpcPlatform.win_2000 || GlobalCPC.CpcPlatform == ECpcPlatform.win_old)
                {
                    _AudioProcessor = new AudioProcessor(this);
                }
                _AgcCheckBoxPanel = new Agc(this);
                _AgcFirstPeriodCheckBoxPanel = new AgcFirstPeriod(this);
                _AudioAgcPeriodMS = new AudioAgcPeriodMS(this, Creator.RootGroup);
                // The dependency chain, processor to AGC to the two AGC period controls, is wired
                // only on win_2000 and win_old, where the audio processor exists.
                if (_AudioProcessor != null)
                {
                    _AudioProcessor.SetDepended(_AgcCheckBoxPanel);
                    if (_AgcCheckBoxPanel != null)
                        _AgcCheckBoxPanel.SetDepended(_AgcFirstPeriodCheckBoxPanel, _AudioAgcPeriodMS);
                }
                if (GlobalCPC.CpcPlatform == ECpcPlatform.win_2000)
                {
                    this._Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Options_Video))
                    _AudioDelayMS = new AudioDelayMS(this, Creator.RootGroup);
                if (GlobalCPC.CpcPlatform == ECpcPlatform.win_2000)
                {
                    this._MuteOnMinimize = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.MuteMinization);
                }
                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                {
                    this._Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                    // Creates the combos with indices 0, 1 and 2, so `SwitchSimpleMode` can count
                    // on their positions.
                    for (int i = 0; i < 3; i++)
                        _PreferredAudioLngBoxComboxPanels.Add(new PreferredAudioLng(this, i));
                    // The more-options button is added only when the global volume checkbox exists
                    // and TV options are not hidden.
                    if (this._NotUseGlobalVolumeCheckBoxPanel != null)
                    {
                        _MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
                    }
                }
            }
        }
        public override string GetCaption()
        {
            return Loc.g.GetString("Options_Audio");
        }
        public override void SwitchSimpleMode(bool simple)
        {
            // Repeating the current mode does nothing, so the relayout below runs only on a real
            // change.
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
            if ((_PreferredAudioLngBoxComboxPanels.Count >= 2))
                _PreferredAudioLngBoxComboxPanels[1].SetVisible(!simple);
            if (_PreferredAudioLngBoxComboxPanels.Count >= 3)
                _PreferredAudioLngBoxComboxPanels[2].SetVisible(!simple);
            if (_MoreOptionsButtonHelper != null)
                _MoreOptionsButtonHelper.OnSimple(simple);
            // Runs after every visibility change, so the owner can lay the page out again for the
            // controls just shown or hidden.
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }
        public override void UpdateSettingsOnUI(AllSettings s)
        {
        }
        public override EApplyDialogResult ApplyOptions()
        {
            var res = base.ApplyOptions();
            // Saving and applying happen for any non-negative base result; with no current engine,
            // settings are only saved.
            if (res >= 0)
            {
                EnginesSettings.AV.Save();
                BaseEngine.IBaseEngine eng = CPC.Engines.Main.Engines.Current;
                if (eng != null)
                    eng.Engine_ApplySettings();

            }
            return res;
        }
    }
}
