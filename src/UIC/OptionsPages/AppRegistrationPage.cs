/*
 * Builds the registration page from a snapshot of the engine's licence state. It shows a status
 * label, name, e-mail and key boxes filled from the last saved online-activation settings, and the
 * hardware ID. OK tries a manual activation with the entered values. The custom button either
 * opens the purchase page or deletes a stored activation key. The second custom button copies the
 * hardware ID to the clipboard. Every caption, the enabled state of the boxes and the button
 * behaviour come from _EngineState, which is read once in the constructor.
 */
using CPC.Engines.ProgEngine;
using CPC.EPG;
using CPC.Helpers;
using CPC.Loc;
using CPC.Options;
using CPC.PlatformDepended;
using CPC.UI;
using CPC.Utils;
using System;
using System.Text;
using UIC.Engines.ProgEngine;
using UIC.LeftMenuPages;
using UIC.PopupDialogs;
using UIC.UIElemetModels;


namespace UIC.OptionsPages
{
    public class AppRegistrationPage : LeftMenuPageModelContext
    {
        LabelModel _State;
        TextBoxModel _Name;
        TextBoxModel _Email;
        TextBoxModel _Key;
        LabelModel _HardwareID;
        /// <summary>
        /// This snapshot is never refreshed, so the captions and the enabled boxes reflect the
        /// licence state at the moment the page was built.
        /// </summary>
        BaseEngine.EngineRegistrationState _EngineState;
        /// <summary>
        /// Written only by GetCustomButtonCaptionOrNull and read by DoCustomButton, so the caption
        /// must have been requested before a click acts as Buy.
        /// </summary>
        bool _bBuyOnCustomButton = false;
        /// <summary>
        /// Previous hardware ID from the saved activation settings. It is passed to
        /// ManualActivation together with the current ID.
        /// </summary>
        string m_OldHid = "";

        public AppRegistrationPage(object parentView, MyBundle state, UIElemetModelsViewCreator cr)
            : base(state, cr)
        {
            // Must run before UpdateState, which reads the licence type, long state and trial days
            // from this snapshot.
            _EngineState = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2();
            _State = new LabelModel(this, Creater.RootGroup, "");

            UpdateState();

            Creater.CreateDivLiveView(Creater.RootGroup);


            PritaRio.Registration.OnlineActivation.ServerRequestParams p = new PritaRio.Registration.OnlineActivation.ServerRequestParams();
            DateTime d;
            // Fills p with the owner, e-mail, key (CDID) and old HID last stored in Options.Ini,
            // and the text boxes below are prefilled from these.
            PritaRio.Registration.OnlineActivation.LoadLastSettings(Options.Ini, ref p, out d);
            m_OldHid = p.OldHID;
            _Name = new TextBoxModel(this, Creater.RootGroup, g.GetString("ChName"), p.Owner, "Name");
            _Email = new TextBoxModel(this, Creater.RootGroup, "e-mail", p.Email, "Email");
            _Key = new TextBoxModel(this, Creater.RootGroup, g.GetString("Login_Key"), p.CDID, "Key");
            LabelModel _GoPageLabel = new LabelModel(this, Creater.RootGroup, "CDID (XXXXXX-XXXXXX-XXXXXX-XXXXXX-XXXXXX)");

            // Once the state is Registered, the name, key and e-mail boxes are all read-only, so
            // the entered data cannot be changed.
            bool noEditEmail = _EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Registered;

            _Name.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
            _Key.SetMinWidthID(ESetMinWidthIDParam.Screen08);
            _Email.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
            _Name.SetEnabled(!noEditEmail);
            _Key.SetEnabled(!noEditEmail);
            _Email.SetEnabled(!noEditEmail);

            Creater.CreateDivLiveView(Creater.RootGroup);

            _HardwareID = new LabelModel(this, Creater.RootGroup, "HID: " + _EngineState.m_HardwareID, true);
        }

        public void UpdateState()
        {
            var gipd = UIC.Engines.ProgEngine.EngineParamsCache.AboutEngineInfo ;
            string val = "";

            // When the engine info cache is not yet available, the status label is cleared to an
            // empty string instead of showing a status.
            if (gipd != null)
            {

                val = PritaRio.Registration.OnlineActivation.GetRegistrationStatusString(
                 _EngineState.m_LicenceType,
                 _EngineState.m_LongState,
                 _EngineState.m_TrialDays, gipd.m_bProgTvActived);
            }



            _State.SetText(val);
        }

        public override string GetCaption()
        {
            return g.GetString("Registration");
        }

        public override string GetOKButtomCaptionOrNull()
        {
            // A registered page hides the OK button, so activation cannot be started again.
            return _EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Registered ? NO_OK_BUTTON : g.GetString("Activation");
        }

        public override string GetSecondCustomButtomCaptionOrNull()
        {
            return g.GetString("Copy");
        }


        public override string GetCustomButtonCaptionOrNull()
        {
            // An existing key is checked first. In that case the caption offers deleting it, and
            // the Buy flag is not set by this call.
            if (PritaRio.Registration.ActivationBinKeyAccess.IsKeyExists())
                return g.GetString("Relation reset");


            // Only the Nope and Expired states offer Buy. Any other state without a stored key
            // gets no custom button caption.
            if (_EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Nope
                || _EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Expired)
            {
                _bBuyOnCustomButton = true;
                return g.GetString("Buy");
            }



            return null;
        }

        public override bool IsCancelBackButton()
        {
            return _EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Registered ? true : false;
        }

        public override bool DoCustomButton()
        {

            // In the delete branch, success shows a restart message, and a failed delete plays the
            // error sound.
            if (_bBuyOnCustomButton)
            {
                SystemFunctions.OpenURL(StartUrls.RemoveAdsPage);
            }
            else
            {
                if (PritaRio.Registration.ActivationBinKeyAccess.DeleteKey())
                    PopupDialogs.MessageBox.ShowMessageBox("", g.GetStringApp("Result_Your_must_restart"));
                else
                    CPC.PlatformDepended.UiSounds.PlayError();
            }

            PritaRio.Registration.ActivationBinKeyAccess.DeleteKey();

            return false;
        }

        public override bool DoSecondCustomButton()
        {
            // Copies the same hardware ID that the HID label shows.
            Clipboard.SetClipboardLine(_EngineState.m_HardwareID);
            return true;
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // A failed activation returns NoClose, so the page stays open with the entered values
            // for another attempt.
            if (!ProVersionRegistration.ManualActivation(_Key.GetValueFromUI(), _Email.GetValueFromUI(), _Name.GetValueFromUI(),
                _EngineState.m_HardwareID, m_OldHid))
            {
              

                return EResult.NoClose;
            }

            return EResult.Normal;
        }
    }
}
