/*
 * Number up-down model for the 3D parallax setting m_3DParallax. It takes whole values from -1 to
 * 10 in steps of 1. OnOK stores a changed value and returns ReopenGraph, or returns Nothing when
 * it is unchanged.
 */
using System.Text;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class Video3DParallax: BaseModel
  {
    public Video3DParallax(UIC.DialogPanels.BaseDlgPanel context) : base(context, context.Creator.RootGroup)
    {
      this.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.Default04);
    }

    public override EApplyDialogResult OnOK()
    {
      var new_val = (int)this.GetValueFromUI();
      // The value is stored as shown, with no scaling, unlike MinSymbolRate.
      if (CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax = new_val;
        return EApplyDialogResult.ReopenGraph;
      }
    }

    protected override int GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.AV.m_3DParallax;
    }

    protected override int GetMaxValue()
    {
      return 10;
    }

    protected override int GetMinValue()
    {
      // The range includes -1, so negative parallax down to -1 is accepted.
      return -1;
    }

    protected override int GetStepValue()
    {
      return 1;
    }

    protected override string GetValueName()
    {
      return "3d_Parallax";
    }

    protected override string GetCaption(int p)
    {
      return IxroTor.Tools.PLoc.P.GetString("Parallax");
    }

  }
}
