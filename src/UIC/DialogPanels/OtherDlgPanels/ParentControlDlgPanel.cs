/*
 * Asks for the parent-control password and passes it to the global parent-control object via
 * SetPassword. OK always closes the owner popup. A true result then runs the OK callback, and a
 * false result runs the control-password callback. If the panel is destroyed before any OK,
 * BeforeDestroy runs the control-password callback, so closing without OK is handled like a wrong
 * password.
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
    class ParentControlDlgPanel : BaseDlgPanel
    {
        SimpleEventHandler _EventAfterPassword;
        DlgPanelInitParams _Params;

        PasswordModel _Password;

		string m_Caption;

        bool _bProcessed = false;

        public ParentControlDlgPanel(BaseDlgPanel.ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
			_EventAfterPassword = pip.PopupOKEvent;
			_Params = pip;

			m_Caption = Loc.g.GetString("Please enter parent password");
			// Each ". " in the localised text becomes a line break. For example, "A. B" is shown
			// as "A." on one line and "B" on the next.
			m_Caption = m_Caption.Replace(". ", ".\n");

			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.ParentSingle, "", "");
			_Password.SetDoneAndNextEventFromKeyboard(new SimpleEventHandler(DoneAndNextEvent));
        }

        public override string GetCaption()
        {
            return m_Caption;
        }
        
        public override bool IsCustomFocusElement()
        {
            return true;
        }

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
			// Focus is requested 500 ms after the animation ends. The pool-thread continuation
			// sends the request to the UI thread.
			System.Threading.Tasks.Task.Delay(500).ContinueWith(delegate (System.Threading.Tasks.Task tt)
			{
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
			bool hz = ChListOptions.g_ParentControl.SetPassword(_Password.GetValueFromUI());
			// The flag is set before the owner popup is closed. If that close destroys the panel,
			// BeforeDestroy then does not fire the control-password callback a second time.
			_bProcessed = true;

			if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();

			if (hz)
			{
				if (_EventAfterPassword != null) _EventAfterPassword();
			}
			else
			{
				if(_Params.OKCancelForControlPassword!=null) _Params.OKCancelForControlPassword();
			}
				
			return  EResult.Normal;
		}


        public override void BeforeDestroy()
        {
            if (!_bProcessed)
                if (_Params.OKCancelForControlPassword != null) _Params.OKCancelForControlPassword();

            base.BeforeDestroy();
        }



    }
}
