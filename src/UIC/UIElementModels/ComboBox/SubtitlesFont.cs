using System;
using System.Collections.Generic;
using System.Text;
using static CPC.Loc;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
  /// <summary>
  /// Drop-down over a font list given by the caller.
  /// </summary>
  class SubtitlesFont : BaseModel
  {
    private List<string> _Fonts;

    public SubtitlesFont(BaseDlgPanel context, List<string> fonts)
      : base(context)
    {
      _Fonts = fonts;
      CreateView(context);
    }

    protected override string GetValue()
    {
      return CPC.Engines.Settings.AVSettings.SubtitlesFont;
    }

    protected override string GetValueName()
    {
      return "SubsFont";
    }

    protected override string GetCaption()
    {
      return g.GetString("Font");
    }

    public override EApplyDialogResult OnOK()
    {
      string val = GetValueFromUI();
      if (val != CPC.Engines.Settings.AVSettings.SubtitlesFont)
      {
        // Raises the helper's change flag before storing the font.
        CPC.Engines.Settings.AVSettings.g_OptionsHelperChanged = true;
        CPC.Engines.Settings.AVSettings.SubtitlesFont = val;
        return EApplyDialogResult.Changed;
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.AddRange(_Fonts);
      // A font not in the list leaves no item selected.
      current = list.IndexOf(currentValue);
    }
  }
}
