/*
 * Combo box model for the 3D viewing method in m_3DViewingMethod. Modes map to localized captions
 * through GetModeCaption. OpenPopupMenuHelper offers the four methods in _List. OnOK maps the
 * picked caption back to a method, stores it and returns ReopenGraph on a change, else Nothing.
 */
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.DialogPanels;

using CPC.Scheduler;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class Video3DMethod : BaseModel
  {
    public Video3DMethod(UIC.DialogPanels.BaseDlgPanel context) : base(context)
    {
      this.CreateView(context);
      this.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.Default01);
    }

    protected override string GetValue()
    {
      return GetModeCaption(CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod);
    }


    protected override string GetValueName()
    {
      return "Sch_Mode";
    }


    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Viewing method");
    }

    /// <summary>
    /// Anaglyph has a caption in GetModeCaption but is not listed here. So it can be displayed by
    /// GetValue, yet it is not offered in the menu or matched by OnOK.
    /// </summary>
    BaseEngine.E3DViewingMethod[] _List = new BaseEngine.E3DViewingMethod[]{
      BaseEngine.E3DViewingMethod.Source, BaseEngine.E3DViewingMethod.LeftImageOnly, BaseEngine.E3DViewingMethod.Interlace, BaseEngine.E3DViewingMethod.NVidia3DVision
      };

    public override EApplyDialogResult OnOK()
    {
      var s = this.GetValueFromUI();
      // Matching is by caption text, so the first method whose caption equals the selection is the
      // one stored.
      foreach (var m in _List)
        if (s == GetModeCaption(m))
        {
          if (CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod == m)
            break;
          CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod = m;
          return EApplyDialogResult.ReopenGraph;
        }
      return EApplyDialogResult.Nothing;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var m in _List)
      {
        // The index is chosen by comparing each listed method with the stored setting. With
        // Interlace stored and an empty list, current ends as 2.
        if (m == CPC.Engines.Settings.EnginesSettings.AV.m_3DViewingMethod)
          current = list.Count;
        list.Add(GetModeCaption(m));
      }
    }

    public static string GetModeCaption(BaseEngine.E3DViewingMethod m)
    {
      switch (m)
      {
        // This caption comes from a different localization source than the others in this switch.
        case BaseEngine.E3DViewingMethod.Source: return CPC.Loc.g.GetString("Source");
        case BaseEngine.E3DViewingMethod.LeftImageOnly: return IxroTor.Tools.PLoc.P.GetString("Left Image only");
        case BaseEngine.E3DViewingMethod.Anaglyph: return IxroTor.Tools.PLoc.P.GetString("Anaglyph");
        case BaseEngine.E3DViewingMethod.Interlace: return IxroTor.Tools.PLoc.P.GetString("Interlace");
        case BaseEngine.E3DViewingMethod.NVidia3DVision: return IxroTor.Tools.PLoc.P.GetString("NVIDIA 3D Vision");
        default: return "";
      }
    }
  }
}
