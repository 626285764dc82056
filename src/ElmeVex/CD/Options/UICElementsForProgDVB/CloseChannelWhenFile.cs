/*
 * Checkbox model that shows the inverse of m_bOpenFileAndChannelInSameTime. GetValue negates the
 * stored flag. OnOK negates the box value back before comparing, and stores it only on a change,
 * returning ReclickPlay.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class CloseChannelWhenFile : BaseModel
  {
    public CloseChannelWhenFile(UIC.DialogPanels.BaseDlgPanel context) : base(context)
    {}

    public override EApplyDialogResult OnOK()
    {
      // Example: the box is ticked, so new_val is false. If the stored flag is true, they differ,
      // so false is stored and ReclickPlay is returned.
      var new_val = !(bool)this.GetValueFromUI(); //Setting m_bOpenFileAndChannelInSameTime is opposite meaning
      if (CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime = new_val;
        return EApplyDialogResult.ReclickPlay;
      }
    }

    protected override bool GetValue()
    {
      return !CPC.Engines.Settings.EnginesSettings.Other.m_bOpenFileAndChannelInSameTime;
    }

    protected override string GetValueName()
    {
      return "Playback_CHF";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Close channel when file");
    }

  }
}
