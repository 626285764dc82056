/*
 * Asks for a password and runs PopupOKEvent only when it matches. A non-null Caption in the init
 * params is the expected value itself; a null one means checking against parent control through
 * SetPassword. OK and keyboard done both run the check, close the owner popup, and keep this panel
 * open by returning NoClose.
 */
using UIC.UIElementModels;
using NoPCL;
using CPC.Loc;
using ChList;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class PopupAskPasswordDlg : BaseDlgPanel
    {
        SimpleEventHandler _EventAfterPassword;
        DlgPanelInitParams _Params;
        string _Value;
        PasswordModel _Password;

		public PopupAskPasswordDlg(ContextParams p, DlgPanelInitParams pip) : base(p)
		{
            _Params = pip;
            _EventAfterPassword = pip.PopupOKEvent;
            // Caption is used as the expected password, not as display text; GetCaption returns an
            // empty string.
            _Value = pip.Caption;

            var caption = g.GetString("Please enter parent password");
            caption = caption.Replace(". ", ".\n");

            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.ParentSingle, "", "");
            _Password.SetDoneAndNextEventFromKeybaord(DoneAndNextEvent);
        }

        public override bool IsCustomFocusElement() { return true; }

        public override string GetCaption()
        {
            return "";
        }

        public override bool IsTextBoxPresent()
        {
            return true;
        }

        public override void AfterCreateLeftPanel()
        {
            base.AfterCreateLeftPanel();
            // Unlike the parent-control panel, focus is requested right after the left panel is
            // created, with no delay.
            _Password.RequestFocusOnEditor();
        }

        void DoneAndNextEvent()
        {
            DoSelfOK(false);
        }

        public override EResult DoSelfOK(bool isHardwareKey)
		{
			bool good = true;
			if (_Value != null)
				good = _Value == _Password.GetValueFromUI();
			else
				good = ChListOptions.g_ParentControl.SetPassword(_Password.GetValueFromUI());
			
            // The owner popup is closed whether or not the password matched; on a mismatch no
            // callback runs.
            if (_Params.PopupDoCloseOnwer2 != null)
                _Params.PopupDoCloseOnwer2();

            if (good)
				if (_EventAfterPassword != null)
					_EventAfterPassword();
			
			// NoClose is returned in every case, so closing depends only on PopupDoCloseOnwer2.
			return EResult.NoClose;
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_OK");
        }
    }
}
