/*
 * Checkbox model for the 3D left/right swap flag m_b3DSwappedLR. GetValue shows the stored flag.
 * OnOK stores a changed value and returns ReopenGraph; an unchanged box yields Nothing.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class Video3DSwap: BaseModel
  {
    #region Constructor

    public Video3DSwap(UIC.DialogPanels.BaseDlgPanel context): base(context)
    {
    }

    #endregion

    public override EApplyDialogResult OnOK()
    {
      var new_val = (bool)this.GetValueFromUI();
      if (CPC.Engines.Settings.EnginesSettings.AV.m_b3DSwappedLR == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        CPC.Engines.Settings.EnginesSettings.AV.m_b3DSwappedLR = new_val;
        return EApplyDialogResult.ReopenGraph;
      }
    }
  
    protected override bool GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.AV.m_b3DSwappedLR;
    }

    protected override string GetValueName()
    {
      // The value name "3D_Swap" differs from the caption key "Action3DSwapLR".
      return "3D_Swap";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Action3DSwapLR");
    }

  }
}
