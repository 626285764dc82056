/*
 * Registration dialog panel that shows the license state, name, e-mail, key and hardware ID, and
 * starts activation. The constructor reads the engine registration state once and fills the fields
 * from the last saved activation settings. Every later caption and button action reads that
 * snapshot, so none of them reflects a state change until a new panel is created. OK either
 * applies a long hex activation key locally through the engine or passes the entered values to the
 * online billing path. The custom button either buys or resets the stored key, and the second
 * custom button copies the hardware ID.
 */
using System;

using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.Helpers;
using CPC.Loc;
using UIC.AppWindows;
using UIC.PlatformDepended.API;
using CPC.Engines.ProgEngine;


namespace UIC.PD.WinLicense
{
    public class AppRegistrationPage : BaseDlgPanel
    {
        UIC.UIElementModels.LabelModel _State;
        UIC.UIElementModels.TextBoxModel _Name;
        UIC.UIElementModels.TextBoxModel _Email;
        UIC.UIElementModels.TextBoxModel _Key;
        UIC.UIElementModels.LabelModel _HardwareID;
        /// <summary>
        /// Snapshot taken once in the constructor. Captions, enabled fields and button behavior are
        /// all derived from it.
        /// </summary>
        BaseEngine.EngineRegistrationState _EngineState;
        /// <summary>
        /// Set to true by GetCustomButtonCaptionOrNull when it returns "Buy", and read by
        /// DoCustomButton, so the caption must be requested before the button action runs.
        /// </summary>
        bool _bBuyOnCustomButton = false;

		/// <summary>
		/// Hardware ID from the last saved settings; it is sent as the old ID during online
		/// activation.
		/// </summary>
		string m_OldHid = "";

        public AppRegistrationPage(BaseDlgPanel.ContextParams cp) : base(cp)
        {
            _EngineState = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2();

            _State = new LabelModel(this, Creator.RootGroup, "", false, false, false);
            // _State must be created first because UpdateState writes its text into it.
            UpdateState();

            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			UIC.PD.WinLicense.OnlineActivation.ServerRequestParams rp = new PD.WinLicense.OnlineActivation.ServerRequestParams();
			DateTime last;
			// Fills rp from the saved settings. The last-activation time it returns is not used
			// here.
			OnlineActivation.LoadLastSettings(ref rp, out last);
			m_OldHid = rp.OldHID;

			_Name = new TextBoxModel(this, Creator.RootGroup, g.GetString("ChName"), rp.Owner, "Name", null);
			_Email = new TextBoxModel(this, Creator.RootGroup, "e-mail", rp.Email, "Email", null);
			_Key = new TextBoxModel(this, Creator.RootGroup, g.GetString("Login_Key"), rp.CDID, "Key", null);

            new LabelModel(this, Creator.RootGroup, "CDID (XXXXXX-XXXXXX-XXXXXX-XXXXXX-XXXXXX)", false, false, false);

            // When the license is already registered, the name, key and e-mail fields are
            // disabled.
            bool GoldBox = _EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Registered;

            _Name.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
            _Key.SetMinWidthID(ESetMinWidthIDParam.Screen08);
            _Email.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

            _Name.SetEnabled(!GoldBox);
            _Key.SetEnabled(!GoldBox);
            _Email.SetEnabled(!GoldBox);

            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _HardwareID = new LabelModel(this, Creator.RootGroup, "HID: " + _EngineState.m_HardwareID, true, false, false);
        }

        public void UpdateState()
        {
            BaseEngine.AboutEngineInfo i = Engines.ProgEngine.EngineParamsCache.AboutEngineInfo;
            string str = "";
            // The status text stays empty while the engine info cache is still null.
            if (i != null)
            {
                str = OnlineActivation.GetRegistrationStatusString(_EngineState.m_LicenceType, _EngineState.m_LongState, _EngineState.m_TrialDays, i.m_bProgTvActived);
            }
            _State.SetText(str);
        }
        public override string GetCaption()
        {
            return g.GetString("Registration");
        }

        public override string GetOKButtonCaptionOrNull()
        {
            // Once registered, the panel shows no OK button; otherwise OK is captioned
            // "Activation".
            return 
                (_EngineState.m_LongState != BaseEngine.EngineRegistrationState.ELongRegistrationState.Registered) 
                ? g.GetString("Activation") 
                : BaseDlgPanel.NO_OK_BUTTON;
        }

        public override string GetSecondCustomButtonCaptionOrNull()
        {
            return g.GetString("Copy");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            // Reset takes priority over Buy whenever a key file exists. Buy appears only for the
            // unregistered and expired states, and any other state gets no custom button (null).
            if (ActivationBinKeyAccess.IsKeyExists())
                return g.GetString("Relation reset");

            if (_EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.NonRegistred 
                || _EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Expired)
            {
                _bBuyOnCustomButton = true;
                return g.GetString("Buy");
            }

            return null;
        }

        public override bool IsCancelBackButton()
        {
            return _EngineState.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.Registered;
        }

        public override bool DoCustomButton()
        {
            // Buy opens the purchase page. Otherwise the stored key is deleted, with a restart
            // notice on success or an error sound when nothing was deleted.
            if (_bBuyOnCustomButton)
            {
			    CPC.PlatformDepended.SystemFunctions.OpenURL(Helpers.StartUrls.RemoveAdsPage);
            }
            else
            {
                if (ActivationBinKeyAccess.DeleteKey())
                {
					UIC.PopupDialogs.MessageBox.ShowMessageBox("", g.GetStringApp("Result_Your_must_restart"), null, OwnerAppWindow);
                }
                else
                {
					UiSounds.PlayError();
                }
            }

            ActivationBinKeyAccess.DeleteKey();

            return false;
        }

        public override bool DoSecondCustomButton()
        {
            UIC.PlatformDepended.API.Clipboard.SetClipboardLine(_EngineState.m_HardwareID);
            // Copies the hardware ID from the snapshot and returns true.
            return true;
        }

		public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
		{
            // The key text decides the path: long hex blocks are applied locally, and anything
            // else goes to online activation.
            string key = _Key.GetValueFromUI();
			if (IsActivationKey(key))
			{
				SetActivationKey(key, _Name.GetValueFromUI());
				// The panel stays open; SetActivationKey shows its own result box.
				return EResult.NoClose;
			}
			else // Онлайновая активация
			{
				// The online path runs only when the platform billing object is of this
				// namespace's billing type. Otherwise the call does nothing and the panel stays
				// open.
				PD.WinLicense.WinLicenseAppBilling co = CPC.PlatformDepended.AppBilling as PD.WinLicense.WinLicenseAppBilling;
				if (co != null)
				{
					co.ManualActivation(key, _Email.GetValueFromUI(), _Name.GetValueFromUI(), _EngineState.m_HardwareID, m_OldHid);
					return EResult.NoClose;
				}

				return EResult.NoClose;
			}
		}

        bool SetActivationKey(string key, string name)
        {
            BaseEngine.EngineRegistrationParams i = new BaseEngine.EngineRegistrationParams();
            i.m_Name = name;
            i.m_Key = key;
            CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult dr = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set(i);
            // Only a Cancel result from Reg_Set counts as an invalid key; any other result is
            // reported as correct.
            if (dr == CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult.Cancel)
            {
				UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(g.GetString("Registration_Invalid_Key"), OwnerAppWindow);
                return false;
            }
			UIC.PopupDialogs.MessageBox.ShowMessageBox(g.GetString("Information"), g.GetStringApp("Registration_Key_is_correct"), null, OwnerAppWindow);
            return true;
        }

        /// <summary>
        /// After upper-casing and trimming, the key needs at least 500 characters, made only of hex
        /// digits, spaces and line breaks. A 34-character key fails on length, and a 600-character
        /// block containing 'G' fails on content.
        /// </summary>
        public static bool IsActivationKey(string key)
        {
            key = key.ToUpper().Trim();
            if (key.Length < 500)
                return false;
            foreach (char ch in key)
            {
                if (!(ch >= '0' && ch <= '9'))
                    if (!(ch >= 'A' && ch <= 'F'))
                        if (!(ch == ' ' || ch == '\r' || ch == '\n'))
                            return false;
            }

            return true;
        }

    }
}
