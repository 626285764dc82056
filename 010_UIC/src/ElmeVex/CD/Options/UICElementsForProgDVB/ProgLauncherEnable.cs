/*
 * Checkbox model for the m_StartupTreyTool flag of a RemoteControlOptions object. GetValue fills
 * the box from the flag. OnOK writes the box back only when it differs from the flag, then calls
 * Set() on the options and returns ReclickPlay.
 */
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

using CommonWin32.ProgDvbExtAPI;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class ProgLauncherEnable : BaseModel
  {
    #region Fields & Properties
    
    /// <summary>
    /// Fetched once by the field initializer, before the constructor body runs. If it is null, the
    /// box reads false and OnOK returns Nothing.
    /// </summary>
    RemoteControlOptions _RCS = RemoteControlOptions.Get(false);
    
    #endregion

   
    #region Constructor

    public ProgLauncherEnable(UIC.DialogPanels.BaseDlgPanel context): base(context)
		{}

    #endregion

    public override EApplyDialogResult OnOK()
    {
      if (_RCS == null)
        return EApplyDialogResult.Nothing;
      var new_val = (bool)this.GetValueFromUI();
      if (_RCS.m_StartupTreyTool == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        _RCS.m_StartupTreyTool = new_val;
        _RCS.Set();
        return EApplyDialogResult.ReclickPlay;
      }
    }
  
    protected override bool GetValue()
    {
      return (_RCS != null) && _RCS.m_StartupTreyTool;
    }

    protected override string GetValueName()
    {
      return "ProgLauncherEnable";
    }

    protected override string GetCaption()
    {
      // Returned as a literal, not passed through a localization lookup.
      return "ProgLauncher";
    }


  }
}
