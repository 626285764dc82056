/*
 * Builds the playback options panel and saves its choices. When libVLC is possible, the
 * constructor adds an engine picker and a VOD playback-mode control. Both feed one handler that
 * enables the no-playback element and the demultiplexer combobox only for the prog engine or for
 * the primary-engine VOD mode. The constructor runs that handler once so the first state matches
 * the settings. ApplyOptions adds an engine-change flag to the base result. On any change it saves
 * engine and codec settings and pushes codec settings to the engine.
 */
using System;
using UIC.DialogPanels;
using UIC.UIElementModels;
using CPC;
using CPC.Customization;
using CPC.Loc;
using CPC.Paths;
using CPC.Engines.ProgEngine;
using BaseTypes;
using CPC.Engines.Settings;

using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;

namespace UIC.DialogPanels.OptionsDlgPanels
{
  class MeldaTraPlaybackOptions : BaseDlgPanel
  {
    private Engines _EnginesComboBox;
    private VodPlaybackMode _VodPlaybackMode;
    private CodecCombobox _Demux;

    private UIElementBaseModel _NoGraph;


    public MeldaTraPlaybackOptions(ContextParams cp)
      : base(cp)
    {
      UIElementModelsViewCreator c = cp.Creator;

      if (GlobalCPC.IsLibVlcPossible)
      {
        _EnginesComboBox = new Engines(this);


        _VodPlaybackMode = new VodPlaybackMode(this);

        UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

        // The engine picker reports an EEngine while the VOD control reports an index and value,
        // so the first goes through an adapter to the shared handler.
        _EnginesComboBox.ValueChanged += _EnginesComboBox_ValueChanged2;
        _VodPlaybackMode.OnChangeEvent += _EnginesComboBox_ValueChanged;
      }

      _Demux = new CodecCombobox(this, WinCodec.Demultiplexor, "Demultiplexor", "");
      new LabelModel(this, c.RootGroup, g.GetString("DemuxHint"), false, false, false);
      UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);


      _NoGraph = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.ChWithoutPlayback);
      UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
      UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.CloseChannelWhenFile);

      UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.DualTuner);
      UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.PipWindowSize);

      if (GlobalCPC.IsLibVlcPossible)
      {
        LibVlcOptionsHelpler libVlcOptionsHelpler = new LibVlcOptionsHelpler(this, true);
      }


      // Placeholder arguments are fine because the handler reads the current modes from the
      // controls, not from its parameters.
      _EnginesComboBox_ValueChanged(-1, "");
    }

    private void _EnginesComboBox_ValueChanged2(EnginesSettings.EEngine engine)
    {
      _EnginesComboBox_ValueChanged(-1, "");
    }

    private void _EnginesComboBox_ValueChanged(int index, String value)
    {


      // The engine picker and the VOD control are created together, so this check also keeps
      // _VodPlaybackMode from being null below; without libVLC nothing is toggled.
      if (_EnginesComboBox == null)
        return;

      bool b_enable = _EnginesComboBox.GetCurrentMode() == CPC.Engines.Settings.EnginesSettings.EEngine.ProgEngine ||
                      _VodPlaybackMode.GetCurrentMode() == BaseTypes.EPlayerWay.PrimaryEngineWillBePlaybackMedia;

      _NoGraph.SetEnabled(b_enable);
      _Demux.SetEnabled(b_enable);
    }

    public override string GetCaption()
    {
      return g.GetString("Options_Playback");
    }

    public override void UpdateSettingsOnUI(AllSettings s)
    {
      _Demux.UpdateValue();
    }

    public override EApplyDialogResult ApplyOptions()
    {
      EApplyDialogResult r = base.ApplyOptions();


      if (_EnginesComboBox != null)
      {
        if (EnginesSettings.SetValues2(_EnginesComboBox.GetCurrentMode()))
        {
          // SetValues2 returns true when the engine changes, which needs the channel reopened.
          r |= EApplyDialogResult.ChangedNeedRefreshChannel;

        }
      }


      // Any non-zero result counts as a change and triggers the saves and the push to the engine.
      if (r > 0)
      {

        EnginesSettings.Save();

        WinCodec.Save();


        AppleSettingsToEngine();

      }

      return r;
    }

    private void AppleSettingsToEngine()
    {
      CPC.Engines.Settings.MeldaTraEngineSettings.ApplyCodecSettings();
    }

  }
}
