using static CPC.Loc;
using Providers.LocalFiles;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// Check box bound to a given folder provider; OnOK assumes the provider is not null.
  /// </summary>
  class MyMediaHideExt : BaseModel
  {
    MyMusicFolderProvider _Prov;

    public MyMediaHideExt(BaseDlgPanel context, MyMusicFolderProvider prov)
      : base(context)
    {
      _Prov = prov;
      // Called again after the provider is set, because the base constructor ran before it
      // existed.
      UpdateValue();
    }

    public override EApplyDialogResult OnOK()
    {
      if (_Prov.m_bHideExt == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      _Prov.m_bHideExt = GetValueFromUI();
      return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
      return _Prov != null && _Prov.m_bHideExt;
    }

    protected override string GetValueName()
    {
      return "HideExt";
    }

    protected override string GetCaption()
    {
      return g.GetString("Hide file ext");
    }
  }
}
