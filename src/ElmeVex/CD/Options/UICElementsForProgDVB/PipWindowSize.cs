/*
 * Number up-down model for the multichannel small-window size as a percentage. It allows 10 to 100
 * in steps of 1. OnOK stores a changed value and returns ReclickPlay, or returns Nothing when it
 * is unchanged.
 */
using System.Text;
using UIC.UIElementModels.NumberUpDownPanel;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class PipWindowSize : BaseModel
  {
    public PipWindowSize(UIC.DialogPanels.BaseDlgPanel context)
      : base(context, context.Creator.RootGroup)
    {
    }

    public override UIC.DialogPanels.EApplyDialogResult OnOK()
    {
      int new_val = (int)this.GetValueFromUI();
      // No range check here; the value comes from the control, whose bounds come from GetMinValue
      // and GetMaxValue.
      if (ProgDVBOptions._m.MultiChannel.SmallWindowPercentSize == new_val)
        return UIC.DialogPanels.EApplyDialogResult.Nothing;
      else
      {
        ProgDVBOptions._m.MultiChannel.SmallWindowPercentSize = new_val;
        return UIC.DialogPanels.EApplyDialogResult.ReclickPlay;
      }
    }

    protected override int GetStepValue()
    {
      return 1;
    }

    protected override int GetValue()
    {
      return ProgDVBOptions._m.MultiChannel.SmallWindowPercentSize;
    }

    protected override int GetMaxValue()
    {
      return 100;
    }

    protected override int GetMinValue()
    {
      // The lower bound of 10 keeps the small window from being set below a tenth.
      return 10;
    }

    protected override string GetValueName()
    {
      return "PipSize";
    }

    protected override string GetCaption(int p)
    {
      return IxroTor.Tools.PLoc.P.GetString("Small windows size");
    }
  }
}
