/*
 * Asks for the parent password, then runs the caller's callback if the check passes. The check
 * works in one of two ways. If an expected text was passed in, the entry is compared with it.
 * Otherwise the entry goes to the parent-control password check. The password field is created in
 * InitElements and focused in AfterCreateLeftPanel. The keyboard's done key sends the entry
 * through the same path as the OK button.
 */
using ChList;
using CPC.Loc;
using Layout;
using LayoutHelpers;
using NoPCL;
using UIC.LeftSide;
using UIC.UIElementModels;
namespace UIC.PopupDialogs
{
	internal class PopupAskPasswordDlg : PopupLeftSideBasePage
	{
		private SimpleEventHandler _EventAfterPassword;

		private string _Value;

		private PasswordModel _Password;

		public PopupAskPasswordDlg(DialogParams p)
			: base(p.OwnerAppWindow)
		{
			_EventAfterPassword = p.OKEvent;
			// When this is null, DoSelfOK asks the parent-control object to accept the entry
			// instead of comparing strings.
			_Value = p.Text;
			Loc.g.GetString("Please enter parent password").Replace(". ", ".\n");
		}

		public override bool IsCustomFocusElement()
		{
			return true;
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
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.ParentSingle, "", "");
			_Password.SetDoneAndNextEventFromKeybaord(DoneAndNextEvent);
		}

		public override void AfterCreateLeftPanel()
		{
			base.AfterCreateLeftPanel();
			_Password.RequestFocusOnEditor();
		}

		private void DoneAndNextEvent()
		{
			DoSelfOK(isHardwareKey: false);
		}

		/// <summary>
		/// The popup is closed through its owner before the callback runs, and NoClose is returned.
		/// Nothing is invoked on a failed check.
		/// </summary>
		public override LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
		{
			bool flag = true;
			if (_Value != null)
			{
				// This is an exact, case-sensitive string comparison with the text supplied in the
				// dialog params.
				flag = _Value == _Password.GetValueFromUI();
			}
			else
			{
				flag = ChListOptions.g_ParentControl.SetPassword(_Password.GetValueFromUI());
			}
			_PopupOwner.IPopupLeftSideBasePageOwner_Close();
			if (flag && _EventAfterPassword != null)
			{
				_EventAfterPassword();
			}
			return LeftSideBasePage.EResult.NoClose;
		}
	}
}
