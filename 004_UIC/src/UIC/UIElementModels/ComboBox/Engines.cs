/*
 * Combobox for choosing the playback engine. The constructor builds the engine list from platform
 * capability flags and starts from the engine stored in settings. Each UI change re-resolves the
 * engine from the displayed caption, refreshes the tooltip, and raises `ValueChanged` so other
 * controls can react. No OnOK override appears here, so this model itself does not write the
 * choice back to the settings.
 */
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Loc;
using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
  public class Engines : UIC.UIElementModels.BaseModel
  {
    /// <summary>
    /// Fixed at construction; the order here is the popup order, and it is the set of engines
    /// GetCurrentModeFromText can return by caption match.
    /// </summary>
    private EnginesSettings.EEngine[] _Engines;
    private EnginesSettings.EEngine _Current;

    /// <summary>
    /// Raised on every UI change with the newly resolved engine, even when it equals the previous
    /// one.
    /// </summary>
    public event Engines.OnValueChangedHandler ValueChanged;

    public Engines(BaseDlgPanel context)
      : base(context)
    {
      List<EnginesSettings.EEngine> eengineList = new List<EnginesSettings.EEngine>();
      if (GlobalCPC.IsProgDVBEnginePossible)
        eengineList.Add(EnginesSettings.EEngine.cProgDVBEngine);
      if (GlobalCPC.IsLibVlcPossible)
        eengineList.Add(EnginesSettings.EEngine.cVLCEngine);
      if (GlobalCPC.IsExoplayerPossible)
        eengineList.Add(EnginesSettings.EEngine.cExoplayer);
      if (GlobalCPC.IsMediaPlayerPossible)
        eengineList.Add(EnginesSettings.EEngine.cMediaPlayer);
      if (GlobalCPC.IsExternalPossible)
        eengineList.Add(EnginesSettings.EEngine.cExternal);
      this._Engines = eengineList.ToArray();
      // The stored engine is taken as is, even if it is not among the engines listed for this
      // platform.
      this._Current = EnginesSettings.UsedEngine;
      this.CreateView((DialogPanels.BaseDlgPanel) context);
      this.SetMinWidthID(UIC.UIElementModels.BaseModel.ESetMinWidthIDParam.TextBoxWidth);
    }

    public EnginesSettings.EEngine GetCurrentMode()
    {
      return this._Current;
    }

    /// <summary>
    /// Text that matches no engine caption resolves to the settings' fallback engine rather than
    /// keeping the previous selection.
    /// </summary>
    private EnginesSettings.EEngine GetCurrentModeFromText()
    {
      string ui = this.GetValueFromUI();
      foreach (EnginesSettings.EEngine engine in this._Engines)
      {
        if (PlaybackModesConsts.GetEngineCaption(engine) == ui)
          return engine;
      }
      return EnginesSettings.GetDefaultEngineIfProgDVBEngineNotPossible();
    }

    public override void OnChanged(string v)
    {
      this._Current = this.GetCurrentModeFromText();
      // The tooltip depends on _Current, so it is refreshed after _Current has been updated.
      this.UpdateTooltip();
      if (this.ValueChanged == null)
        return;
      this.ValueChanged(this.GetCurrentMode());
    }

    protected override string GetValue()
    {
      return PlaybackModesConsts.GetEngineCaption(this._Current);
    }

    protected override string GetValueName()
    {
      return "Options_Engine";
    }

    protected override string GetCaption()
    {
      return g.GetString("Engine");
    }

    protected override string GetToolTip()
    {
      // The VLC engine and any other unlisted engine get an empty tooltip.
      switch (this._Current)
      {
        case EnginesSettings.EEngine.cMediaPlayer:
          return g.GetString("MediaPlayer tooltip");
        case EnginesSettings.EEngine.cProgDVBEngine:
          return g.GetString("ProgEngine tooltipn1");
        case EnginesSettings.EEngine.cExoplayer:
          return g.GetString("ExoPlayer tooltip");
        case EnginesSettings.EEngine.cExternal:
          return g.GetString("ExternalPlayer tooltip");
        default:
          return "";
      }
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (EnginesSettings.EEngine engine in this._Engines)
      {
        string engineCaption = PlaybackModesConsts.GetEngineCaption(engine);
        if (engineCaption == currentValue)
          current = list.Count;
        list.Add(engineCaption);
      }
    }

    public delegate void OnValueChangedHandler(EnginesSettings.EEngine engine);
  }
}
