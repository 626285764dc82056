/*
 * Checkbox model for ProgDVBOptions._m.bConfigNoGraphMode2, with a localized tooltip. GetValue
 * shows the stored flag. OnOK stores a changed value and returns ReopenGraphOnPlayback, or returns
 * Nothing when the box matches the stored flag.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class ChWithoutPlayback: BaseModel
  {
    public ChWithoutPlayback(UIC.DialogPanels.BaseDlgPanel context)
      : base(context)
    {
    }

    #region Functions

    public override EApplyDialogResult OnOK()
    {
      var new_val = (bool)this.GetValueFromUI();
      if (ProgDVBOptions._m.bConfigNoGraphMode2 == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        ProgDVBOptions._m.bConfigNoGraphMode2 = new_val;
        return EApplyDialogResult.ReopenGraphOnPlayback;
      }
    }
  
    protected override bool GetValue()
    {
      return ProgDVBOptions._m.bConfigNoGraphMode2;
    }

    protected override string GetValueName()
    {
      return "Playback_CHWP";
    }

    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("Open channels without playback");
    }

    /// <summary>
    /// Supplies a localized hint as the checkbox tooltip, alongside the caption.
    /// </summary>
    protected override string GetToolTip()
    {
      return IxroTor.Tools.PLoc.P.GetString("NoGraph hint");
    }

    #endregion

  }
}
