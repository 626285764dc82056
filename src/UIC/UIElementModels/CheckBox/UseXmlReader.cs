using static CPC.Loc;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// Check box for the XmlReader flag; OnOK writes it only when the box differs from the stored
  /// value.
  /// </summary>
  class UseXmlReader : BaseModel
  {
    public UseXmlReader(BaseDlgPanel context)
      : base(context)
    {
    }

    public override EApplyDialogResult OnOK()
    {
      if (Options.bUseXmlReader == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      Options.bUseXmlReader = GetValueFromUI();
      return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
      return Options.bUseXmlReader;
    }

    protected override string GetValueName()
    {
      return "Debug_UseXmlReader";
    }

    protected override string GetCaption()
    {
      return g.GetString("Use XmlReader for all xmltv");
    }
  }
}
