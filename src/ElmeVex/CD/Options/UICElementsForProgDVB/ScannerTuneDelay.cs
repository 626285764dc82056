/*
 * Number up-down model for the extra delay after setting a transponder, shown in milliseconds. It
 * allows 0 to 10000 in steps of 100. OnOK converts the control's int into a TimeSpan only on a
 * change and returns ReopenGraph.
 */
using System;
using System.Text;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
	class ScannerTuneDelay: BaseModel
	{
		public ScannerTuneDelay(UIC.DialogPanels.BaseDlgPanel context) : base(context, context.Creator.RootGroup)
		{
      this.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.Default04);
		}

    public override EApplyDialogResult OnOK()
    {
      var new_val = (int)this.GetValueFromUI();
     
      // This compares the double TotalMilliseconds with the int from the UI. A stored 150.5 ms
      // does not equal the displayed 150, so OnOK stores 150 ms and returns ReopenGraph.
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder.TotalMilliseconds == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        CPC.Engines.Settings.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder = TimeSpan.FromMilliseconds(new_val);
        return EApplyDialogResult.ReopenGraph;
      }
    }

    protected override int GetValue()
    {
      // The cast truncates any fractional millisecond, so 150.9 ms is shown as 150.
      return (int)CPC.Engines.Settings.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder.TotalMilliseconds;
    }

    protected override int GetMaxValue()
    {
      return 10000;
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
      return "Scan_delay";
    }

    protected override string GetCaption(int p)
    {
      return IxroTor.Tools.PLoc.P.GetString("Delay after setting transponder");
    }

  }
}
