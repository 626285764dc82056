/*
 * Checkbox model for SimpleOSDMode on bc.MyCrashManager._m. GetValue shows the stored flag. OnOK
 * stores a changed box value and returns ReopenGraphOnPlayback, or returns Nothing when it is
 * unchanged.
 */
using System.Text;
using UIC.UIElementModels.CheckBox;
using UIC.DialogPanels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class SimpleOSDMode : BaseModel
  {

    #region Constructor

    public SimpleOSDMode(global::UIC.DialogPanels.BaseDlgPanel context): base(context)
    {
    }

    #endregion

    public override EApplyDialogResult OnOK()
    {
      // The UI value is used without a bool cast here, unlike the other checkbox models.
      var new_val = this.GetValueFromUI();
      if (bc.MyCrashManager._m.SimpleOSDMode == new_val)
        return EApplyDialogResult.Nothing;
      else
      {
        bc.MyCrashManager._m.SimpleOSDMode = new_val;
        return EApplyDialogResult.ReopenGraphOnPlayback;
      }
    }

    protected override bool GetValue()
    {
      return bc.MyCrashManager._m.SimpleOSDMode;
    }

    protected override string GetValueName()
    {
      return "Debug_SOSD";
    }

    protected override string GetCaption()
    {
      return ElmeVex.PLoc.P.GetString("Simple OSD mode");
    }


  }
}
