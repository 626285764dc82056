using static CPC.Loc;
using Providers.LocalFiles;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// Hides the leading number in captions; bound to a provider passed in, which OnOK dereferences
  /// without a null check.
  /// </summary>
  class MyMediaHideNumber : BaseModel
  {
    MyMusicFolderProvider _Prov;

    public MyMediaHideNumber(BaseDlgPanel context, MyMusicFolderProvider prov)
      : base(context)
    {
      _Prov = prov;
      // Refreshes the box now that the provider is known.
      UpdateValue();
    }

    public override EApplyDialogResult OnOK()
    {
      if (_Prov.m_bHideFirstNumberInCaption == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      _Prov.m_bHideFirstNumberInCaption = GetValueFromUI();
      return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
      return _Prov != null && _Prov.m_bHideFirstNumberInCaption;
    }

    protected override string GetValueName()
    {
      return "HideNumber";
    }

    protected override string GetCaption()
    {
      return g.GetString("Hide caption number");
    }
  }
}
