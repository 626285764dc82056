/*
 * Checkbox model that shows the negation of m_bEnableCI, so a ticked box means CI is off. OnOK
 * detects a change by comparing the box with the raw flag. When they match, the box has moved, so
 * the flag is set to the box's negation and ReopenGraph is returned.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class DisableCAM : BaseModel
  {
    #region Constructor

    public DisableCAM(UIC.DialogPanels.BaseDlgPanel context) : base(context){ }

    #endregion

    public override EApplyDialogResult OnOK()
    {
      var new_val = (bool)this.GetValueFromUI();
      // Example: with the flag true, the box shows false. When the user ticks it, new_val is true,
      // which equals the flag, so the flag becomes false.
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bEnableCI == new_val)
      {
        CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bEnableCI = !new_val;
        return EApplyDialogResult.ReopenGraph;
      }
      else
        return EApplyDialogResult.Nothing;
    }
 
    protected override bool GetValue()
    {
      return
        !CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bEnableCI;
    }

    protected override string GetValueName()
    {
      return "Debug_CI";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Disable CAM");
    }


  }
}
