/*
 * Number up-down model for m_MinSymbolRate, shown in units of one thousandth of the stored value.
 * GetValue divides by 1000 and OnOK multiplies by 1000 when storing. The UI range is 0 to 80000 in
 * steps of 100.
 */
using System.Text;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class MinSymbolRate : BaseModel
  {
    public MinSymbolRate(UIC.DialogPanels.BaseDlgPanel context) : base(context, context.Creator.RootGroup)
    {
      this.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.Default04);
    }

    public override EApplyDialogResult OnOK()
    {
      var new_val = (int)this.GetValueFromUI();
      // The comparison uses the truncated quotient. So a stored 27500400 reads as 27500, and
      // confirming 27500 leaves it untouched and returns Nothing.
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_MinSymbolRate / 1000 == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        // At the maximum, 80000 × 1000 = 80,000,000, which stays within int range.
        CPC.Engines.Settings.EnginesSettings.DVBEngine.m_MinSymbolRate = new_val * 1000;
        return EApplyDialogResult.ReopenGraph;
      }
    }

    protected override int GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_MinSymbolRate / 1000;
    }

    protected override int GetMaxValue()
    {
      return 80000;
    }

    protected override int GetMinValue()
    {
      return 0;
    }

    protected override int GetStepValue()
    {
      return 100;
    }

    protected override string GetValueName()
    {
      return "Debug_MSR";
    }

    protected override string GetCaption(int p)
    {
      return IxroTor.Tools.PLoc.P.GetString("Min sybolrate");
    }

  }
}
