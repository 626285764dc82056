/*
 * Asks for the parent-control password. OK, or done on the password keyboard, passes the typed
 * text to SetPassword and marks the panel processed. It then closes the owner popup and runs
 * either the success callback or the control-password callback, depending on the result.
 * Destroying the panel before OK also runs the control-password callback, so every close without a
 * good password reaches it.
 */
using UIC.UIElementModels;
using NoPCL;
using CPC.Loc;
using ChList;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class ParentControlDlgPanel : BaseDlgPanel
    {
        SimpleEventHandler _EventAfterPassword;
        DlgPanelInitParams _Params;
        PasswordModel _Password;
        string m_Caption;

        bool _bProcessed = false;

		public ParentControlDlgPanel(ContextParams p, DlgPanelInitParams pip) : base(p)
		{
            _EventAfterPassword = pip.PopupOKEvent;
            _Params = pip;

            m_Caption = g.GetString("Please enter parent password");
            // Puts each sentence of the prompt on its own line, e.g. "A. B" becomes "A.\nB".
            m_Caption = m_Caption.Replace(". ", ".\n");
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.ParentSingle, "", "");
            _Password.SetDoneAndNextEventFromKeybaord(DoneAndNextEvent);
        }

        public override string GetCaption()
        {
            return m_Caption;
        }

        public override bool IsCustomFocusElement() { return true; }

        public override bool IsTextBoxPresent()
        {
            return true;
        }

        public override void AfterCreateLeftPanel()
        {
            base.AfterCreateLeftPanel();
        }
        public override void AfterFinishAnimation()
        {
            // Focus on the password editor is requested 500 ms after the animation ends, posted to
            // the UI thread.
            System.Threading.Tasks.Task.Delay(500)
            .ContinueWith(_ => {
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    _Password.RequestFocusOnEditor();
                });
            });
        }

        void DoneAndNextEvent()
        {
            DoSelfOK(false);
        }

        public override EResult DoSelfOK(bool isHardwareKey)
		{
			var good = ChListOptions.g_ParentControl.SetPassword(_Password.GetValueFromUI());
            // Set before the callbacks so that BeforeDestroy, which may run when the owner closes,
            // does not fire the failure callback a second time.
            _bProcessed = true;

            // The owner popup is closed before either callback runs.
            if (_Params.PopupDoCloseOnwer2 != null)
                _Params.PopupDoCloseOnwer2();

            if (good)
            {
                if (_EventAfterPassword != null)
                    _EventAfterPassword();
            }
            else
            {
                if (_Params.OKCancelForControlPassword != null)
                    _Params.OKCancelForControlPassword();
            }

			return EResult.Normal;
		}

        public override void BeforeDestroy()
        {
            // Reached when the panel goes away without OK: counts as a failed password.
            if (!_bProcessed && _Params.OKCancelForControlPassword != null)
                _Params.OKCancelForControlPassword();

            base.BeforeDestroy();
        }
    }
}
