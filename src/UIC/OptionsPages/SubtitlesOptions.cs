/*
 * Builds the subtitles options page. It always adds three preferred-language combo boxes. Only
 * when the ProgDVB engine is possible does it also add dividers and the display time, scale, font,
 * color, perimeter color, background rectangle and background transparency controls. The
 * constructor hands the transparency panel to the background-rectangle checkbox and sets the
 * panel's initial enable state from that checkbox. SwitchSimpleMode hides or shows the stored
 * optional controls together and then asks the page owner to update after the visibility change.
 */
using CPC.Customization;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using System.Collections.Generic;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

namespace UIC.OptionsPages
{
  class SubtitlesOptions : UIC.LeftSide.LeftSideBasePage
  {
    /// <summary>
    /// Holds one combo box per preference slot; the constructor fills indices 0 to 2, and
    /// SwitchSimpleMode indexes entries 1 and 2 directly, so those entries must exist.
    /// </summary>
    List<UIC.UIElementModels.ComboBox.PreferredSubtitlesLng> _PreferredLngBoxComboxPanels = new List<UIC.UIElementModels.ComboBox.PreferredSubtitlesLng>();

    private UIC.UIElementModels.NumberUpDownPanel.SubtitlesDisplayTime _DisplayTime;
    private UIC.UIElementModels.ColorSelector.BaseModel _SubtitlesColor;
    private UIC.UIElementModels.ColorSelector.BaseModel _SubtitlesPerimeterColor;
    private UIC.UIElementModels.CheckBox.SubtitlesBackRect _SubtitlesBackRect;
    private UIC.UIElementModels.NumberUpDownPanel.SubtitlesBackTransparencyScale _SubtitlesBackTransparencyScale;
    private UIC.UIElementModels.NumberUpDownPanel.SubtitlesScale _SubtitlesScale;
    private UIC.UIElementModels.ComboBox.SubtitlesFont _SubtitlesFont;
    private UIC.UIElementModels.IDivLineView _Div1;
    private UIC.UIElementModels.IDivLineView _Div2;

    public SubtitlesOptions(object parentView, UIC.LeftSide.LeftSideBasePage.ContextParams cp)
      : base(cp)
    {
      UIC.UIElementModels.UIElementModelsViewCreator creator = cp.Creator;

      // Each combo box receives its slot index i; slot 0 stays visible in simple mode, while slots
      // 1 and 2 are hidden.
      for (int i = 0; i < 3; i++)
      {
        _PreferredLngBoxComboxPanels.Add(new UIC.UIElementModels.ComboBox.PreferredSubtitlesLng(this, i));
      }

      // When the ProgDVB engine is not possible, the engine-specific controls below stay null,
      // which is why SwitchSimpleMode null-checks each of them.
      if (GlobalCPC.IsProgDVBEnginePossible)
      {
        _Div1 = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
      }

      if (GlobalCPC.IsProgDVBEnginePossible)
      {
        _DisplayTime = new UIC.UIElementModels.NumberUpDownPanel.SubtitlesDisplayTime(this);
        // Add Divider
        _Div2 = UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
        _SubtitlesScale = new UIC.UIElementModels.NumberUpDownPanel.SubtitlesScale(this, creator.RootGroup);
        List<string> fonts = CPC.PlatformDepended.PlatformDeviceInfo.GetFontList();
        // The font combo box is created only if the platform returned a font list; with null,
        // _SubtitlesFont stays null and the divider after the color selector is skipped as well.
        if (fonts != null)
        {
          _SubtitlesFont = new UIC.UIElementModels.ComboBox.SubtitlesFont(this, fonts);
        }
        _SubtitlesColor = new UIC.UIElementModels.ColorSelector.SubtitlesColor(this, creator.RootGroup);
        if (fonts != null)
        {
          // Add Divider
          UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
        }
        _SubtitlesPerimeterColor = new UIC.UIElementModels.ColorSelector.SubtitlesPerimeterColor(this, creator.RootGroup);
        _SubtitlesBackRect = new SubtitlesBackRect(this);
        _SubtitlesBackTransparencyScale = new UIC.UIElementModels.NumberUpDownPanel.SubtitlesBackTransparencyScale(this, creator.RootGroup);
        // The transparency panel starts enabled or disabled to match the checkbox's current UI
        // value, and the panel is then assigned to the checkbox's field, giving the checkbox a
        // reference to it.
        _SubtitlesBackTransparencyScale.Enable(_SubtitlesBackRect.GetValueFromUI());
        _SubtitlesBackRect._SubtitlesBackTransparencyScale = _SubtitlesBackTransparencyScale;
      }
    }

    public override string GetCaption()
    {
      return CPC.Loc.g.GetString("Subtitles");
    }

    private bool _bSimpleMode;

    /// <summary>
    /// Returns early when the mode is unchanged, so the owner update runs only on an actual switch;
    /// _bSimpleMode starts false, so a first call with false does nothing.
    /// </summary>
    public override void SwitchSimpleMode(bool simple)
    {
      if (_bSimpleMode == simple)
      {
        return;
      }
      _bSimpleMode = simple;
      if (_Div1 != null)
        _Div1.IDivLineView_SetVisible(simple == false);

      if (_Div2 != null)
        _Div2.IDivLineView_SetVisible(simple == false);
      if (_DisplayTime != null)
        _DisplayTime.SetVisible(simple == false);
      if (_SubtitlesColor != null)
        _SubtitlesColor.SetVisible(simple == false);
      if (_SubtitlesPerimeterColor != null)
        _SubtitlesPerimeterColor.SetVisible(simple == false);
      if (_SubtitlesBackRect != null)
        _SubtitlesBackRect.SetVisible(simple == false);
      if (_SubtitlesScale != null)
        _SubtitlesScale.SetVisible(simple == false);
      if (_SubtitlesFont != null)
        _SubtitlesFont.SetVisible(simple == false);
      if (_SubtitlesBackTransparencyScale != null)
        _SubtitlesBackTransparencyScale.SetVisible(simple == false);
      // In simple mode only the first preferred-language combo box remains visible.
      _PreferredLngBoxComboxPanels[1].SetVisible(simple == false);
      _PreferredLngBoxComboxPanels[2].SetVisible(simple == false);

      // Called after all visibility changes so the owner processes the final visible set.
      Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }

    public override void UpdateSettingsOnUI(AllSettings s)
    {
    }
  }
}
