/*
 * Checkbox model for the DVB engine flag m_bPlayTimePmtParser in the shared engine settings.
 * GetValue shows the stored flag. OnOK stores the box value only when it differs and then returns
 * ReopenGraph; otherwise it returns Nothing.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
	class AutoUpdateChParams: BaseModel
	{
		#region Constructor

		public AutoUpdateChParams(UIC.DialogPanels.BaseDlgPanel context): base(context)
		{
		}

    #endregion

    public override EApplyDialogResult OnOK()
    {
      var new_val = (bool)this.GetValueFromUI();
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePmtParser == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePmtParser = new_val;
        return EApplyDialogResult.ReopenGraph;
      }
    }
  
    protected override bool GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bPlayTimePmtParser;
    }

    protected override string GetValueName()
    {
      // The same "Scanner_PMT" text is the value name and the localization key used by GetCaption.
      return "Scanner_PMT";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Scanner_PMT");
    }


  }
}
