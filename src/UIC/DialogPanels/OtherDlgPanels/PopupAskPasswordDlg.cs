/*
 * Password popup with two modes, chosen by DlgPanelInitParams.Caption. When Caption is non-null,
 * the typed text is compared with it. Otherwise the text is passed to the global parent-control
 * SetPassword. In both modes the owner popup is closed first, and the OK callback runs only on a
 * match or a true result. The panel's own caption is empty, and focus goes to the password editor
 * as soon as the left panel is created.
 */
using System;
using System.Text;

using UIC;
using UIC.Actions;
using UIC.PlatformDepended;
using UIC.UIElementModels;

using ChList;


using NoPCL;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class PopupAskPasswordDlg : BaseDlgPanel
    {
        SimpleEventHandler _EventAfterPassword;
        DlgPanelInitParams _Params;
        string _Value;

        PasswordModel _Password;

        public PopupAskPasswordDlg(BaseDlgPanel.ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
            _Params = pip;
            _EventAfterPassword = pip.PopupOKEvent;
            _Value = pip.Caption;
          

			string caption = Loc.g.GetString("Please enter parent password");
			caption = caption.Replace(". ", ".\n");

            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.ParentSingle, "", "");
			_Password.SetDoneAndNextEventFromKeyboard(new SimpleEventHandler(DoneAndNextEvent));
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

        public override void AfterCreateLeftPanel()
        {
            base.AfterCreateLeftPanel();
            // Focus is requested right away here, with no delay.
            _Password.RequestFocusOnEditor();
        }

        void DoneAndNextEvent()
        {
            DoSelfOK(false);
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            bool hz = true;

            // The string comparison is ordinal and case-sensitive. With Caption "1234", typing
            // "1234" runs the callback, while "123" or an empty entry only closes the popup.
            if (_Value != null)
            {
                hz = _Value == _Password.GetValueFromUI();
            }
            else
            {
                // With no expected value given, the result of the global parent-control check
                // decides.
                hz = ChListOptions.g_ParentControl.SetPassword(_Password.GetValueFromUI());
            }

            if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();

            if (hz)
            {
                if (_EventAfterPassword != null) _EventAfterPassword();
            }

            // Returns NoClose; closing relies on the PopupDoCloseOwner2 callback, and a wrong
            // password only closes, with no callback.
            return EResult.NoClose;
        }

        public override string GetOKButtonCaptionOrNull()
        {
			return Loc.g.GetString("Button_OK");
        }

    }

}
