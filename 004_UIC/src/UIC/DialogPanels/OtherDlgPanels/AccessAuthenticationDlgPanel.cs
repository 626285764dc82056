/*
 * Asks for a login and password for a channel whose URL needs credentials. The constructor splits
 * the channel URL into a bare URL plus the stored login and password, and fills in the fields with
 * them. On OK, the typed values are packed back into a URL and the program switches to a clone of
 * the channel that carries it. If Save is checked, the same URL is also written to the matching
 * stored channel. Pressing done on the password keyboard runs the same OK path, and the password
 * editor takes focus shortly after the opening animation.
 */
using CPC.Customization;
using CPC.Loc;
using NoPCL;
using Providers.Satellite.TranspondersBase;
using System;
using System.Threading.Tasks;
using Tools;
using UIC.PlatformDepended;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class AccessAuthenticationDlgPanel : BaseDlgPanel
    {
        SimpleEventHandler _EventAfterPassword;
        /// <summary>
        /// Callback run from BeforeDestroy when it is set and _bProcessed is false.
        /// </summary>
        SimpleEventHandler _OKCancelForControlPassword;
        BaseTypes.Channel _Channel;
        string _RealmLabel;

        /// <summary>
        /// Credential-free URL from UnpackUri; it is shown as the bottom label and is the base that
        /// PackUri rebuilds on OK.
        /// </summary>
        string m_Url;

        TextBoxModel _Login;
        PasswordModel _Password;
        CheckBox.BaseModel2 _Save;
        bool _bProcessed = false;

        public AccessAuthenticationDlgPanel(ContextParams cr, DlgPanelInitParams pip) : base(cr)
        {
            _EventAfterPassword = pip.PopupOKEvent;
            _OKCancelForControlPassword = pip.OKCancelForControlPassword;
            _Channel = pip.ObjectParam as BaseTypes.Channel;
            _RealmLabel = pip.ErrorText2;

            string login = "", password = "";
            // The stored login and password only prefill the editors; the values written back on
            // OK come from the UI.
            Tools.MyUrl.UnpackUri(_Channel.m_Url, out m_Url, out login, out password);

            // The realm line is added only when it is non-empty, so it does not leave an empty
            // label.
            if (!String.IsNullOrEmpty(_RealmLabel))
                new LabelModel(this, cr.Creator.RootGroup, _RealmLabel, true, false, false);

            _Login = new TextBoxModel(this, cr.Creator.RootGroup, Loc.g.GetString("Login"), login, "login");

            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, password, "");

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.Creator.RootGroup);

            _Save = new CheckBox.BaseModel2(this, Loc.g.GetString("Save"), true);
            new LabelModel(this, cr.Creator.RootGroup, m_Url, false, false, false);
            cr.Creator.bLastControlInBottom = true;

            // Pressing done on the password keyboard goes through DoneAndNextEvent to
            // DoSelfOK(false), the same as the OK button.
            _Password.SetDoneAndNextEventFromKeybaord(DoneAndNextEvent);
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Access authentication");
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
            // The focus request waits 200 ms and is then posted to the UI thread, because the
            // ContinueWith body does not run on the UI thread.
            Task.Delay(200)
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
            try
            {
                string url = Tools.MyUrl.PackUri(m_Url, _Login.GetValueFromUI(), _Password.GetValueFromUI());

                // The new URL goes into the object returned by CloneMe, and the switch uses that
                // object, not _Channel.
                var newChannel = _Channel.CloneMe();
                newChannel.m_Url = url;

                // If the switch is invalid, an error sound plays and NoClose keeps the dialog open
                // so the user can correct the credentials; nothing is saved.
                if (CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(newChannel, false)).IsInvalid)
                {
                    UIC.PlatformDepended.API.UiSounds.PlayError();
                    return EResult.NoClose;
                }

                // Save defaults to checked. The stored entry is looked up by the original
                // channel's ID, and if no entry is found nothing is persisted.
                if (_Save.GetValueFromUI())
                {
                    //находим канал в текущей базе
                    BaseTypes.Channel found = ChList.ChannelList._m.FindChannel(_Channel.m_ID);
                    if (found != null)
                    {
                        found.m_Url = url;
                        ChList.ChannelList._m.TrySaveSingleChannelFromBase(found, 0, true);
                    }
                }
            }
            catch { };

            // Returned after a successful switch, and also when anything above throws.
            return EResult.Normal;
        }

        public override void BeforeDestroy()
        {
            // Closing with _bProcessed still false runs the control-password callback.
            if (!_bProcessed && _OKCancelForControlPassword != null)
                _OKCancelForControlPassword();

            base.BeforeDestroy();
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_OK");
        }
    }
}
