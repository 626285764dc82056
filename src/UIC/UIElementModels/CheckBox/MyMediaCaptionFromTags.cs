using static CPC.Loc;
using Providers.LocalFiles;
using System.Linq;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// Makes captions come from file tags; a null provider reads as unticked, but OnOK needs it set.
  /// </summary>
  class MyMediaCaptionFromTags : BaseModel
  {
    MyMusicFolderProvider _Prov;

    public MyMediaCaptionFromTags(BaseDlgPanel context, MyMusicFolderProvider prov)
      : base(context)
    {
      _Prov = prov;
      // Refreshes the box now that the provider is known.
      UpdateValue();
    }

    public override EApplyDialogResult OnOK()
    {
      if (_Prov.m_bUseCaptionFromTags == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      _Prov.m_bUseCaptionFromTags = GetValueFromUI();
      return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
      return _Prov != null && _Prov.m_bUseCaptionFromTags;
    }

    protected override string GetValueName()
    {
      return "TagsCaption";
    }

    protected override string GetCaption()
    {
      return g.GetString("Use caption from tags");
    }
  }
}
