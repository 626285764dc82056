/*
 * Combo box model for the DVB engine NIT mode m_NitMode. Modes are matched through their localized
 * captions. GetValue shows the caption of the stored mode. OpenPopupMenuHelper lists the captions
 * of the four modes in _List. OnOK maps the picked caption back to a mode, stores it and returns
 * ReclickPlay if it changed.
 */
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.DialogPanels;

using CPC.Scanner;
using System.Windows.Forms;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class UsingNIT: BaseModel
  {
    public UsingNIT(UIC.DialogPanels.BaseDlgPanel context)
      : base(context)
    {
      this.CreateView(context);
      this.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.Default02);
    }

    protected override string GetValue()
    {
      return GetModeCaption(CPC.Engines.Settings.EnginesSettings.DVBEngine.m_NitMode);
    }


    protected override string GetValueName()
    {
      return "Scan_NIT";
    }


    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Using NIT");
    }

    /// <summary>
    /// The order here is the menu order, and only these modes can be matched by OnOK.
    /// </summary>
    ENitMode[] _List = new ENitMode[]{
      ENitMode.NotUse,  ENitMode.AddToList,  ENitMode.UseOnlyNIT,  ENitMode.UseOnlyNIToneSpecial
      };

    public override EApplyDialogResult OnOK()
    {
      var s = this.GetValueFromUI();
      // The first mode whose caption matches wins. Reaching the end without a match, or hitting
      // the break for an unchanged mode, returns Nothing.
      foreach (var m in _List)
        if (s == GetModeCaption(m))
        {
          if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_NitMode == m)
            break;
          CPC.Engines.Settings.EnginesSettings.DVBEngine.m_NitMode = m;
          return EApplyDialogResult.ReclickPlay;
        }
      return EApplyDialogResult.Nothing;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var m in _List)
      {
        // The selected index follows the caption the box currently shows, not the stored mode. If
        // no caption matches, current keeps the value passed in.
        if (GetModeCaption(m) == currentValue)
          current = list.Count;
        list.Add(GetModeCaption(m));
      }
    }

    public static string GetModeCaption(ENitMode m)
    {
      switch (m)
      {
        case ENitMode.NotUse: return IxroTor.Tools.PLoc.P.GetString("Options_Scanner_NIT_NotUse");
        case ENitMode.AddToList: return IxroTor.Tools.PLoc.P.GetString("Options_Scanner_NIT_AddToList");
        case ENitMode.UseOnlyNIT: return IxroTor.Tools.PLoc.P.GetString("Options_Scanner_NIT_UseOnlyNIT");
        case ENitMode.UseOnlyNIToneSpecial: return IxroTor.Tools.PLoc.P.GetString("Options_Scanner_NIT_UseOnlyNITInSpecial");
        // An unknown mode gets an empty caption. The combo then shows nothing, and OnOK never
        // matches it.
        default: return "";
      }
    }
  }
}
