/*
 * Asks for an SMB login and password for the server given in Params and reports the outcome once,
 * through OnOk or OnCancel. The bProcessed flag lets only the first of OK, cancel or destroy
 * invoke a callback, so closing after OK never also reports cancel. Without Params the fields
 * start empty and no callback runs.
 */
using CPC;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using UIC.UIElementModels;

namespace UIC.DialogPanels.Scanner
{
    public class SmbCredentialsDlgPanel : BaseDlgPanel
    {
        public class Params
        {
            public string Server;
            public string Login;
            public string Password;
            public Action<string, string> OnOk;
            public Action OnCancel;
        }

        Params _Params;
        TextBoxModel _Login;
        PasswordModel _Password;
        public SmbCredentialsDlgPanel(ContextParams cr, DlgPanelInitParams pip)
            : base(cr)
        {
            // A null argument or an ObjectParam of another type leaves _Params null.
            _Params = pip == null ? null : pip.ObjectParam as Params;

            var s = _Params != null ? (_Params.Server ?? "") : "";
            var l = _Params == null ? "" : _Params.Login;
            var p = _Params == null ? "" : _Params.Password;

            new LabelModel(this, cr.Creator.RootGroup, "SMB " + CPC.Loc.g.GetString("Server") + ": " + s, true, false, false);

            _Login = new TextBoxModel(this, cr.Creator.RootGroup, CPC.Loc.g.GetString("Login"), l ?? "", "login", null);
            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, p ?? "");

            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.Creator.RootGroup);

            cr.Creator.bLastControlInBottom = true;

            _Password.SetDoneAndNextEventFromKeyboard(DoneAndNextEvent);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Login");
        }

        public override bool IsCustomFocusElement()
        {
            return true;
        }

        public override bool IsTextBoxPresent()
        {
            return true;
        }

        public override void AfterFinishAnimation()
        {
            // Waits 200 ms on a thread-pool thread, then focuses the password editor on the UI
            // thread.
            Task.Delay(200).ContinueWith((t) =>
            {
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    _Password.RequestFocusOnEditor();
                }
                );

            }
                );
        }

        /// <summary>
        /// The keyboard's Done/Next on the password field submits the dialog like OK.
        /// </summary>
        private void DoneAndNextEvent()
        {
            DoSelfOK(false);
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            if(!bProcessed)
            {
                bProcessed = true;
                if(_Params != null && _Params.OnOk != null)
                {
                    _Params.OnOk(_Login.GetValueFromUI(), _Password.GetValueFromUI());
                    // After OnOk the panel stays open on every platform but Android_v3; Normal is
                    // returned there, and also when already processed or when no OK callback is
                    // set.
                    if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Android_v3)
                        return EResult.NoClose;
                }               
            }            
            return EResult.Normal;
        }

        private bool bProcessed;
        public override bool OnCancel()
        {
            if(!bProcessed)
            {
                bProcessed = true;
                if (_Params != null && _Params.OnCancel != null)
                {
                    _Params.OnCancel();
                }
            }
            return base.OnCancel();
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Button_OK");
        }

        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Button_Cancel");
        }

        /// <summary>
        /// Destroying the dialog before OK or Cancel is reported to the caller as a cancel.
        /// </summary>
        public override void BeforeDestroy()
        {
            if (!bProcessed)
            {
                bProcessed = true;
                if (_Params != null && _Params.OnCancel != null)
                {
                    _Params.OnCancel();
                }
            }
            base.BeforeDestroy();
        }
    }
}
