/*
 * Builds the playback options page. It holds an engine combo, a VOD playback mode combo, the
 * demultiplexor codec combo and several factory-made elements. The engine and VOD combos exist
 * only when libVLC is possible. Their change events drive _EnginesComboBox_ValueChanged, which
 * enables or disables the demultiplexor and the no-playback element. ApplyOptions merges the base
 * result with the engine change. It saves engine and codec settings only when some change was
 * reported.
 */
using UIC;
using UIC.UIElementModels;

using CPC.Engines;
using CPC.Engines.Settings;
using UIC.UIElementModels.ComboBox;



namespace UIC.DialogPanels.OptionsDlgPanels
{
    internal class MeldaTraPlaybackOptions : BaseDlgPanel
    {
        UIElementModels.ComboBox.Engines _EnginesComboBox;
        VodPlaybackMode _VodPlaybackMode =null;
        CodecCombobox _Demux;
        UIElementBaseModel _NoGraph;


        public MeldaTraPlaybackOptions(ContextParams cp):base(cp)
        {
            UIElementModelsViewCreator c = cp.Creator;

            // Without libVLC, both combos stay null, no events are attached, and the enable logic
            // returns early, so those elements keep their default state.
            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                _EnginesComboBox = new UIElementModels.ComboBox.Engines(this);
                _VodPlaybackMode = new VodPlaybackMode(this);
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                _EnginesComboBox.ValueChanged += _EnginesComboBox_ValueChanged2;
                _VodPlaybackMode.OnChangeEvent += _EnginesComboBox_ValueChanged;
            }

            _Demux = new CodecCombobox(this, CPC.Engines.ProgEngine.WinCodec.Demultiplexor, "Demultiplexor", "");
            _ = new LabelModel(this, c.RootGroup, Loc.g.GetString("DemuxHint"));
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _NoGraph = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.ChWithoutPlayback);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.CloseChannelWhenFile);
            UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.DualTuner);

            UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.PipWindowSize);

            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                new Helpers.LibVlcOptionsHelpler(this, true);
            }
            // Syncs the enabled state once at startup. The arguments are ignored by the handler.
            _EnginesComboBox_ValueChanged(-1, "");
        }

        /// <summary>
        /// Adapts the engine combo's event signature to the shared handler, which reads the current
        /// modes itself.
        /// </summary>
        private void _EnginesComboBox_ValueChanged2(EnginesSettings.EEngine engine)
        {
            _EnginesComboBox_ValueChanged(-1, "");
        }

        private void _EnginesComboBox_ValueChanged(int index, string value)
        {
            // _VodPlaybackMode is created in the same branch as _EnginesComboBox, so this single
            // check also guards its use below.
            if (_EnginesComboBox == null) return;

            // Enabled when either selection chooses VLC. For example, engine LibVlc with any VOD
            // mode gives true, and so does any engine with the VOD mode set to Vlc.
            bool bEnabled = _EnginesComboBox.GetCurrentMode() == EnginesSettings.EEngine.LibVlc || _VodPlaybackMode.GetCurrentMode()== BaseTypes.EPlayerWay.Vlc;

            _NoGraph.SetEnabled(bEnabled);
            _Demux.SetEnabled(bEnabled);
        }

        #region Public------------------------------------------------------------

        public override string GetCaption()
        {
            return Loc.g.GetString("Options_Playback");
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {
            _Demux.UpdateValue();
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult Ret = base.ApplyOptions();

            if (_EnginesComboBox != null)
            {
                // SetValues2 returning true marks the engine change and adds
                // ChangedNeedRefreshChannel to whatever the base panel reported.
                if (EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode())) Ret |= EApplyDialogResult.ChangedNeedRefreshChannel;
            }

            // Any non-zero flag from the base or the engine step triggers saving. The codec
            // settings are applied after both saves.
            if (Ret > 0)
            {
                EnginesSettings.Save();
                CPC.Engines.ProgEngine.WinCodec.Save();
                AppleSettingsToEngine();
            }


            return Ret;
        }

        private void AppleSettingsToEngine()
        {
            CPC.Engines.Settings.ProgDvbEngineSettings.ApplyCodecSettings();
        }

        #endregion

    }

}
