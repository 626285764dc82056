/*
 * Builds the subtitles page and toggles its rows for simple mode. Simple mode keeps only the first
 * preferred-language box visible and hides every tracked appearance row and divider.
 * UpdateSettingsOnUI here loads nothing, so this class moves no values itself. Fields for
 * appearance controls stay null unless the MeldaTra engine is possible, so each use of them checks
 * for null.
 */
using System.Collections.Generic;

using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.PlatformDepended;

using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ColorSelector;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;


namespace UIC.DialogPanels.OptionsDlgPanels
  {
  /// <summary>
  /// Subtitle options page. Three preferred-language boxes always exist; the appearance controls
  /// are built only when the MeldaTra engine is possible.
  /// </summary>
  class SubtitlesOptions : BaseDlgPanel
    {
    SubtitlesDisplayTime                _DisplayTime;
    UIElementModels.ColorSelector.BaseModel _SubtitlesColor;
    UIElementModels.ColorSelector.BaseModel _SubtitlesPerimeterColor;
    SubtitlesBackRect                   _SubtitlesBackRect;
    SubtitlesBackTransparencyScale      _SubtitlesBackTransparencyScale;
    SubtitlesScale                      _SubtitlesScale;
    SubtitlesFont                       _SubtitlesFont;
    IDivLineView                        _Div1;
    IDivLineView                        _Div2;

    /// <summary>
    /// Holds exactly three entries, indexed 0 to 2. SwitchSimpleMode relies on this when it
    /// addresses entries 1 and 2 directly.
    /// </summary>
    List<PreferredSubtitlesLng>         _PreferredLngBoxComboxPanels = new List<PreferredSubtitlesLng>();

    public SubtitlesOptions(ContextParams cp)
      : base (cp)
      {
      var creator = cp.Creator;

      // Each box receives its position i as a constructor argument.
      for (int i = 0; i < 3; i++)
        _PreferredLngBoxComboxPanels.Add(new PreferredSubtitlesLng(this, i));

      if (GlobalCPC.IsMeldaTraEnginePossible)
        _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

      if (GlobalCPC.IsMeldaTraEnginePossible)
        {
        _DisplayTime           = new SubtitlesDisplayTime          (this);
        _Div2                  = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

        _SubtitlesScale        = new SubtitlesScale                (this, creator.RootGroup);

        // The font row and the divider after the colour row appear only when the platform returns
        // a font list. When the list is null, both are skipped and _SubtitlesFont stays null.
        var fl = PlatformDeviceInfo.GetFontList();
        if (fl != null)
          _SubtitlesFont = new SubtitlesFont(this, fl);

        _SubtitlesColor        = new SubtitlesColor                (this, creator.RootGroup);
        if (fl != null)
          UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
        _SubtitlesPerimeterColor = new SubtitlesPerimeterColor (this, creator.RootGroup);
        _SubtitlesBackRect     = new SubtitlesBackRect            (this                     );
        _SubtitlesBackTransparencyScale = new SubtitlesBackTransparencyScale(this, creator.RootGroup);
        // The transparency scale starts enabled only when the back rectangle box is ticked. The
        // checkbox model is then handed the scale so it holds a reference to it.
        _SubtitlesBackTransparencyScale.Enable(_SubtitlesBackRect.GetValueFromUI());
        _SubtitlesBackRect._SubtitlesBackTransparencyScale = _SubtitlesBackTransparencyScale;
        }
      }

    public override string GetCaption() => CPC.Loc.g.GetString("Subtitles");
    bool _bSimpleMode = false;
    /// <summary>
    /// Returns at once when the mode is unchanged. The divider after the colour row is not stored
    /// in a field, so this method does not change its visibility.
    /// </summary>
    public override void SwitchSimpleMode(bool simple)
      {
      if (_bSimpleMode == simple)
        return;
      _bSimpleMode = simple;


      if (_Div1                       != null) _Div1                      .IDivLineView_SetVisible(!simple);
      if (_Div2                       != null) _Div2                      .IDivLineView_SetVisible(!simple);
      if (_DisplayTime                != null) _DisplayTime               .SetVisible(!simple);
      if (_SubtitlesColor             != null) _SubtitlesColor            .SetVisible(!simple);
      if (_SubtitlesPerimeterColor    != null) _SubtitlesPerimeterColor   .SetVisible(!simple);
      if (_SubtitlesBackRect          != null) _SubtitlesBackRect         .SetVisible(!simple);
      if (_SubtitlesScale             != null) _SubtitlesScale            .SetVisible(!simple);
      if (_SubtitlesFont              != null) _SubtitlesFont             .SetVisible(!simple);
      if (_SubtitlesBackTransparencyScale!= null)_SubtitlesBackTransparencyScale.SetVisible(!simple);

      // Box 0 stays visible in both modes.
      _PreferredLngBoxComboxPanels[1].SetVisible(!simple);
      _PreferredLngBoxComboxPanels[2].SetVisible(!simple);

      // Asks the left menu page to update after the visibility changes.
      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
      }



    public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
      {
      }
    }
  }
