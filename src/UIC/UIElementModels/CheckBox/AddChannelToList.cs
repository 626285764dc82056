using static CPC.Loc;
using System.Text;
using UIC.DialogPanels;

namespace UIC.UIElementModels.CheckBox
{
  /// <summary>
  /// Check box for the channel-list flag; ticking it also shows the caption text box, if one was
  /// attached.
  /// </summary>
  class AddChannelToList : BaseModel
  {
    public TextBoxModel _CaptionTextBox;

    public AddChannelToList(BaseDlgPanel context)
      : base(context)
    {
    }

    public override EApplyDialogResult OnOK()
    {
      if (CPC.Engines.Storage.OpenUrlManager.bAddChannelToList == GetValueFromUI()) return EApplyDialogResult.NoChanged;
      CPC.Engines.Storage.OpenUrlManager.bAddChannelToList = GetValueFromUI();
      return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
      return CPC.Engines.Storage.OpenUrlManager.bAddChannelToList;
    }

    protected override string GetValueName()
    {
      return "OpenUrl_AddChannel";
    }

    protected override string GetCaption()
    {
      return g.GetString("Add channel to list");
    }

    public override void OnChanged2(bool v)
    {
      // The caption box is optional, so the null check lets this model work without it.
      base.OnChanged2(v);
      if (_CaptionTextBox != null) _CaptionTextBox.SetVisible(v);
    }
  }
}
