using static CPC.Loc;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  class ExitDialog : BaseModel
  {
    public ExitDialog(BaseDlgPanel context)
      : base(context)
    {
    }

    public override EApplyDialogResult OnOK()
    {
      // The stored flag is written only when the box differs from it, so an unchanged box reports
      // NoChanged and nothing is written.
      if (Options.ExitDialog == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      Options.ExitDialog = GetValueFromUI();
      return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
      return Options.ExitDialog;
    }

    protected override string GetValueName()
    {
      return "Options_ExitDialog";
    }

    protected override string GetCaption()
    {
      return g.GetString("Show confirmation dialog on exit");
    }
  }
}
