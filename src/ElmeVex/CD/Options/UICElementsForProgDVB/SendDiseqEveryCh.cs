/*
 * Checkbox model for the DVB engine flag m_bSendDiseqCommandEveryLock. GetValue shows the stored
 * flag. OnOK stores the box value only when it differs, returning ReclickPlay; otherwise it
 * returns Nothing.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class SendDiseqEveryCh : UIC.UIElementModels.CheckBox.BaseModel
  {

    #region Constructor

    public SendDiseqEveryCh(UIC.DialogPanels.BaseDlgPanel context)
      : base(context)
    {  
    }

    #endregion

    public override EApplyDialogResult OnOK()
    {
      var new_val = (bool)this.GetValueFromUI();
      if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        // Only the shared settings field changes here; the result value tells the dialog what
        // follow-up it requested.
        CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock = new_val;
        return EApplyDialogResult.ReclickPlay;
      }
    }

    protected override bool GetValue()
    {
      return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock;
    
    }

    protected override string GetValueName()
    {
      return "Debug_DiseqEvery";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Send DiSEq in every lock");
    }

    
  }
}
