/*
 * Builds the registration panel. The constructor reads the engine's registration state once and
 * shows a status label. It then shows name, e-mail and key boxes filled from the last saved
 * activation settings, followed by the hardware ID. OK either applies a long hex activation key
 * straight to the engine or hands the key to WinLicenseAppBilling.ManualActivation for online
 * activation. The custom buttons open the buy page or reset the stored binary key, and copy the
 * hardware ID. _EngineState is assigned only in the constructor, so captions and enabled states
 * reflect the state at the time the panel was built.
 */
using System;
using System.Text;

using NoPCL;
using static CPC.Loc;
using static CPC.PlatformDepended;
using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.Engines.ProgEngine;
using BaseEngine;
using UIC.PopupDialogs;
using CPC.Engines.ProgEngine;
using static UIC.PlatformDepended.API;
using UIC.Helpers;
using UIC.AppWindows;

using UIC.LeftSide;
using UIC.RightSide;



namespace UIC.PD.WinLicense
{
	public class AppRegistrationPage : BaseDlgPanel
	{
		public AppRegistrationPage(ContextParams cp) : base(cp)
			
		{
			// Must run before UpdateState and the caption overrides, which all read _EngineState;
			// _State is created next for the same reason.
			_EngineState = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2();			
			
			this._State = new LabelModel(this, this.Creator.RootGroup, "", false, false, false);
			UpdateState();

			UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			OnlineActivation.ServerRequestParams p = new OnlineActivation.ServerRequestParams();
			DateTime lastTime;
			// Fills p from the shared ini, or from Options.OsIni when the shared file has no name;
			// this prefills the three text boxes.
			OnlineActivation.LoadLastSettings(ref p, out lastTime);
			// Kept so that manual activation can send the hardware ID stored by the last
			// successful activation.
			this.m_OldHid = p.OldHID;


			this._Name = new TextBoxModel(this, this.Creator.RootGroup, g.GetString("ChName"), p.Owner, "Name", null);
			this._Email = new TextBoxModel(this, this.Creator.RootGroup, "e-mail", p.Email, "Email", null);
			this._Key = new TextBoxModel(this, this.Creator.RootGroup, g.GetString("Login_Key"), p.CDID, "Key", null);

			
			// Hint for the format IsCDID accepts: 34 characters, five groups of six separated by
			// dashes.
			new LabelModel(this, this.Creator.RootGroup, "CDID (XXXXXX-XXXXXX-XXXXXX-XXXXXX-XXXXXX)", false, false, false);
			bool bIsRegOk = _EngineState.m_LongState == EngineRegistrationState.ELongRegistrationState.ERegistered;

			this._Name.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			this._Key.SetMinWidthID(ESetMinWidthIDParam.Screen08);
			this._Email.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

			// Once registered, the inputs are read-only; the OK button is hidden as well (see
			// GetOKButtonCaptionOrNull).
			this._Name.SetEnabled(!bIsRegOk);
			this._Key.SetEnabled(!bIsRegOk);
			this._Email.SetEnabled(!bIsRegOk);



			
			UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			this._HardwareID = new LabelModel(this, this.Creator.RootGroup, "HID: " + this._EngineState.m_HardwareID, true, false, false);

		}

		/// <summary>
		/// Leaves the label empty while AboutEngineInfo is not yet cached, because the status text
		/// needs its activation flag.
		/// </summary>
		public void UpdateState()
		{
			AboutEngineInfo aei = EngineParamsCache.AboutEngineInfo;
			String stat = "";
			if (aei != null)
			{
				stat = OnlineActivation.GetRegistrationStatusString(_EngineState.m_LicenceType, _EngineState.m_LongState, _EngineState.m_TrialDays, aei.m_bProgTvActived);			
			}


			_State.SetText(stat);
		}

		public override String GetCaption()
		{
			return g.GetString("Registration");
		}
		public override String GetOKButtonCaptionOrNull()
		{
			// Returning NO_OK_BUTTON hides OK for a registered copy; any other state offers
			// activation.
			return _EngineState.m_LongState == EngineRegistrationState.ELongRegistrationState.ERegistered ? NO_OK_BUTTON : g.GetString("Activation");
		}
		public override String GetSecondCustomButtonCaptionOrNull()
		{
			return g.GetString("Copy");
		}

		public override String GetCustomButtonCaptionOrNull()
		{				
			// An existing binary key takes precedence, so the button resets it even during a
			// trial; only trial and expired-trial states turn it into Buy.
			if (ActivationBinKeyAccess.IsKeyExists()) return g.GetString("Relation reset");			
						
			if (_EngineState.m_LongState == EngineRegistrationState.ELongRegistrationState.ETrial 
				|| _EngineState.m_LongState == EngineRegistrationState.ELongRegistrationState.ETrialExpired )
			{
				// This flag decides what DoCustomButton does; it is set here and never cleared.
				_bBuyOnCustomButton = true;
				return g.GetString("Buy");
			}

			return null;
		}
		/// <summary>
		/// For a registered copy, Cancel acts as a Back button.
		/// </summary>
		public override bool IsCancelBackButton() { return _EngineState.m_LongState == EngineRegistrationState.ELongRegistrationState.ERegistered; }

		/// <summary>
		/// The Buy branch opens the purchase page; otherwise it deletes the binary key and asks for
		/// a restart, or plays an error sound if deletion fails. DeleteKey then runs once more
		/// after every branch. Returning false keeps the panel open.
		/// </summary>
		public override bool DoCustomButton()
		{
			if (_bBuyOnCustomButton)
			{
				CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.RemoveAdsPage);
			}
			else if (ActivationBinKeyAccess.DeleteKey())
			{
				MessageBox.ShowMessageBox("", g.GetStringApp("Result_Your_must_restart"), null, OwnerAppWindow);
			}
			else
			{
				UiSounds.PlayError();
			}
			
			ActivationBinKeyAccess.DeleteKey();
			return false;
		}
		public override bool DoSecondCustomButton()
		{
			// Returning true reports the copy as handled.
			Clipboard.SetClipboardLine(_EngineState.m_HardwareID);
			return true;
		}

		/// <summary>
		/// Every path returns NoClose, so the panel stays open and the result is shown through
		/// message boxes. Keys of 500 or more hex characters go to the engine directly; anything
		/// else is sent for online activation, but only when AppBilling is a WinLicenseAppBilling.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			String key = _Key.GetValueFromUI();
			
			if (IsActivationKey(key))
			{
				if (!SetActivationKey(key, _Name.GetValueFromUI())) return EResult.NoClose;
				return EResult.NoClose;
			}

			WinLicenseAppBilling lic = CPC.PlatformDepended.AppBilling as WinLicenseAppBilling;
			if (lic != null)
			{
				if (!lic.ManualActivation(key, _Email.GetValueFromUI(), _Name.GetValueFromUI(), _EngineState.m_HardwareID, m_OldHid)) return EResult.NoClose;
			}			
			
			return EResult.NoClose;
		}

		/// <summary>
		/// Only ParamsNotCorrect counts as failure; any other engine result shows the success
		/// message and returns true.
		/// </summary>
		private Boolean SetActivationKey(String key, String name)
		{
			EngineRegistrationParams p = new EngineRegistrationParams();
			p.m_Name = name;
			p.m_Key = key;
			var ret = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set(p);
			
			if (ret == IEnginePlatformApi.EDialogResult.ParamsNotCorrect)
			{
				MessageBox.ShowErrorMessageBox(g.GetString("Registration_Invalid_Key"), OwnerAppWindow);
				return false;
			}

			MessageBox.ShowMessageBox(g.GetString("Information"), g.GetStringApp("Registration_Key_is_correct"), null, OwnerAppWindow);
			return true;
		}

		/// <summary>
		/// Accepts only text of at least 500 characters after trimming, made of hex digits, spaces,
		/// CR or LF. Uppercasing lets a-f pass. Example: a 34-character CDID fails the length test
		/// and is therefore activated online.
		/// </summary>
		public static bool IsActivationKey(String key)
		{
			key = key.ToUpper().Trim();
			if (key.Length < 500) return false;
			foreach (char c in key)
			{
				if (c >= '0' && c <= '9') continue;
				if (c >= 'A' && c <= 'F') continue;
				if (c == ' ' || c == '\r' || c == '\n') continue;
				return false;
			}
			return true;
		}
	
		private LabelModel _State;
		private TextBoxModel _Name;
		private TextBoxModel _Email;
		private TextBoxModel _Key;
		private LabelModel _HardwareID;

		private String m_OldHid = "";

		private EngineRegistrationState _EngineState = null;

		private bool _bBuyOnCustomButton = false;
	}
}
