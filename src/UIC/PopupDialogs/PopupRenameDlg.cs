/*
 * Asks for a new name in one text box prefilled from the dialog parameters and passes the entered
 * text, with the caller's tag, to the rename callback.
 */
using BaseTypes;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.UIElementModels;

namespace UIC.PopupDialogs
{
  class PopupRenameDlg : PopupLeftSideBasePage
  {
    public delegate void OKEventHandler(string newText, object tag);
    PlatformDepended.IPlatformDialogs.RenameEventHandler _EventAfterText;

    TextBoxModel _Text;
    string _Value;
    object _Tag;

    public PopupRenameDlg(DialogParams p) : base(p.OwnerAppWindow)
    {
      _Value = p.Text;
      _EventAfterText = p.RenameEvent;
      _Tag = p.Tag;
    }

    public override string GetCaption()
    {
      return "";
    }

    public override bool IsTextBoxPresent()
    {
      return true;
    }

    public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
    {
      base.InitElements(state, cr, owner);
      _Text = new TextBoxModel(this, this.Creator.RootGroup, CPC.Loc.g.GetString("Rename"), _Value, "Text", null);
      // Pressing Done on the keyboard confirms the same way as OK.
      _Text.SetDoneAndNextEventFromKeyboard(DoneAndNextEvent);
    }

    void DoneAndNextEvent()
    {
      DoSelfOK(false);
    }

    public override EResult DoSelfOK(bool isHardwareKey)
    {
      string s = _Text.GetValueFromUI();
      // The text is read before the popup closes itself; the callback runs after closing, only if
      // one was given, and NoClose is returned.
      _PopupOwner.IPopupLeftSideBasePageOwner_Close();

      if (_EventAfterText != null)
        _EventAfterText(s, _Tag);
      return EResult.NoClose;
    }
  }
}
