/*
 * Checkbox model for the DVB engine flag m_bDualTunerEnabled. GetValue shows the stored flag. OnOK
 * stores the box value only when it differs, returning ReopenGraph; an unchanged box yields
 * Nothing.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
	class DualTuner: BaseModel
	{
		#region Constructor

		public DualTuner(UIC.DialogPanels.BaseDlgPanel context): base(context)
		{
		}

		#endregion

    public override EApplyDialogResult OnOK()
    {
      var new_val = (bool)this.GetValueFromUI();
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bDualTunerEnabled == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        // Only the shared settings field is written here. No save or reload call is made by this
        // model.
        CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bDualTunerEnabled = new_val;
        return EApplyDialogResult.ReopenGraph;
      }
    }
 
    protected override bool GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bDualTunerEnabled;
    }

    protected override string GetValueName()
    {
      return "Playback_DT";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Dual tuner");
    }


  }
}
