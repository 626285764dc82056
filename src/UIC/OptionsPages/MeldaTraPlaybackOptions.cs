/*
 * Builds an options page of playback settings and keeps two of its controls, the no-playback
 * channel element and the demultiplexor codec choice, enabled only while the LibVLC engine or the
 * internal LibVLC VOD mode is selected. When LibVLC is possible, the engine and VOD-mode combo
 * boxes are created and both send their change events to one handler, which the constructor also
 * calls at the end to set the first enabled state. On apply, the chosen engine goes through
 * EnginesSettings, and a positive result saves engine and codec settings and then applies codec
 * settings.
 */
using CPC.Engines.Settings;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages
{
    internal class MeldaTraPlaybackOptions : LeftSideBasePage
    {
        /// <summary>
        /// Null when LibVLC is not possible; the change handler and ApplyOptions check it before
        /// use.
        /// </summary>
        private UIC.UIElementModels.ComboBox.Engines _EnginesComboBox;
        private VodPlaybackMode _VodPlaybackMode;
        private CodecCombobox _Demux;
        private UIElementBaseModel _NoGraph;



        public MeldaTraPlaybackOptions(object parentView, ContextParams cp) : base(cp)
        {
            UIC.UIElementModels.UIElementModelsViewCreator creator = cp.Creator;

            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                _EnginesComboBox = new UIC.UIElementModels.ComboBox.Engines(this);
                _VodPlaybackMode = new VodPlaybackMode(this);

                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                _EnginesComboBox.ValueChanged += _EnginesComboBox_ValueChanged2;
                _VodPlaybackMode.OnChangeEvent += _EnginesComboBox_ValueChanged;
            }

            _Demux = new CodecCombobox(this, CPC.Engines.ProgEngine.WinCodec.Demultiplexor, "Demultiplexor", "");

            new LabelModel(this, creator.RootGroup, CPC.Loc.g.GetString("DemuxHint"), false, false, false);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _NoGraph = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.ChWithoutPlayback);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.CloseChannelWhenFile);
            UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.DualTuner);
            UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.PipWindowSize);
            if (CPC.Customization.GlobalCPC.IsLibVlcPossible)
            {
                new Helpers.LibVlcOptionsHelpler(this, true);
            }

            // Sets the first enabled state; the handler ignores both arguments.
            _EnginesComboBox_ValueChanged(-1, "");
        }

        /// <summary>
        /// Adapts the engine combo box event signature; the engine is read back from the combo box,
        /// not from the argument.
        /// </summary>
        private void _EnginesComboBox_ValueChanged2(EnginesSettings.EEngine engine)
        {
            _EnginesComboBox_ValueChanged(-1, "");
        }

        private void _EnginesComboBox_ValueChanged(int index, string value)
        {
            if (_EnginesComboBox == null)
            {
                return;
            }

            // Either selection being LibVLC enables both controls, e.g. an engine other than
            // LibVLC with VOD mode Internal_LibVLC still gives true.
            bool bIsOk = _EnginesComboBox.GetCurrentMode() == EnginesSettings.EEngine.LibVlc ||
                         _VodPlaybackMode.GetCurrentMode() == BaseTypes.EPlayerWay.Internal_LibVLC;


            _NoGraph.SetEnabled(bIsOk );
            _Demux.SetEnabled(bIsOk);
       }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Options_Playback");
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _Demux.UpdateValue();
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult iResult = base.ApplyOptions();

            // SetValues2 runs only when the combo box exists; a true result adds the
            // refresh-channel flag to the base result.
            if( _EnginesComboBox != null && EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode()) )
            {
                iResult |= EApplyDialogResult.ChangedNeedRefreshChannel;
            }

            // Saving happens only when the result is positive, whether set by the base page or by
            // the flag added above.
            if ((int)iResult > 0)
            {
                EnginesSettings.Save();
                CPC.Engines.ProgEngine.WinCodec.Save();
                AppleSettingsToEngine();
            }
            return iResult;
        }
        void AppleSettingsToEngine()
        {
            MeldaTraEngineSettings.ApplyCodecSettings();
        }
    }

}
