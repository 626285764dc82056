/*
 * Checkbox model for the DVB engine flag m_bLockTunerEveryChannelChange. GetValue shows the stored
 * flag. OnOK stores the box value only when it differs, returning ReclickPlay rather than a graph
 * reopen; an unchanged box yields Nothing.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
	class LockTunerEveryCh : BaseModel
	{
		#region Constructor

		public LockTunerEveryCh(UIC.DialogPanels.BaseDlgPanel context): base(context)
		{
		}

    #endregion

    public override EApplyDialogResult OnOK()
    {
      var new_val = (bool)this.GetValueFromUI();
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange = new_val;
        return EApplyDialogResult.ReclickPlay;
      }
    }

    
    protected override bool GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange;
    }

    protected override string GetValueName()
    {
      // Value name "Debug_TunerEvery" and caption key "Tuner in every channel" are independent
      // strings.
      return "Debug_TunerEvery";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Tuner in every channel");
    }


  }
}
