/*
 * Implements IAppBilling on top of engine registration data. The limit check, state, caption and
 * status text read either the cached engine info or the live engine status, and two activation
 * paths contact the activation server. TryAutoupdateKey renews a key from saved settings and
 * ManualActivation uses user input. Both go through UiServerRequest, which fills the request's
 * result fields, and then hand the result key to Reg_Set. Feedback goes through message boxes on
 * the default dialog window, and the registration dialog opens in the modal dialog window.
 */
using UIC.Engines;
using UIC.NdiEngine;
using UIC.Engines.ProgEngine;
using UIC.LeftSide;
using UIC.DialogPanels;
using UIC.Helpers;
using UIC.AppWindows;
using UIC.PopupDialogs;
using CPC.PlatformDepended;
using CPC.Loc;
using BaseEngine;
using OnlineActivation;

namespace UIC.PD.WinLicense
{
	public class WinLicenseAppBilling : IAppBilling
	{
		/// <summary>
		/// This billing mode needs no startup work.
		/// </summary>
		public override void Start ()
		{
		}

		/// <summary>
		/// Returns true when the function may proceed; when it returns false, a message has already
		/// been shown.
		/// </summary>
		public override bool CheckAndShowLimitMessage ()
		{
			AboutEngineInfo info = EngineParamsCache.AboutEngineInfo;

			// A MeldaTra license is blocked even when registered; other licenses are blocked when
			// unregistered or when the key is invalid.
			if (info.m_LicenseType == ELicenseType.MeldaTra || (!EngineParamsCache.IsAppRegistered () || info.m_RegistrationState == ERegistrationState.InvalidKey)) {
				// show message and return false
				if (info.m_LicenseType == ELicenseType.MeldaTra) {
					string s = g.GetString ("ThisFunctionNotSupportedInThisVersion") + "\n" + g.GetString ("DoYouWantInstallProgTVProfessional");

					// Confirming this box opens the update page; in the other branch, confirming
					// opens the registration dialog.
					UIC.PopupDialogs.MessageBox.ShowMessageBox (g.GetString ("Caption_Confirmation"), s, delegate() {
						SystemFunctions.OpenURL (UIC.Helpers.StartUrls.MeldaTra_Com_Update);
					}, AppWindowsManager.DefaultDialogWindow);

				} else {
					string s = g.GetString ("Registration_Invalid_or_expired_license");
					UIC.PopupDialogs.MessageBox.ShowMessageBox (g.GetString ("Caption_Error"), s, ShowRegistrationDialog, AppWindowsManager.DefaultDialogWindow);
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Order matters: MeldaTra wins over Registered, and Registered wins over the trial day
		/// count. trialdays is written only when a status is returned.
		/// </summary>
		public override IAppBilling.ERegState GetRegState (ref int trialdays)
		{
			// Reads the live engine status rather than EngineParamsCache, so the result can differ
			// from the cached info the other methods use.
			var reg = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2 ();
			if (reg != null) {
				trialdays = reg.m_TrialDays;
				if (reg.m_LicenceType == ELicenseType.MeldaTra) {
					return IAppBilling.ERegState.MeldaTra;
				}
				if (reg.m_LongState == EngineRegistrationState.ELongRegistrationState.Registered) {
					return IAppBilling.ERegState.Registered;
				}
				// For example, an unregistered license of another type with trialdays 0 or -3
				// gives ExpiredTrial, and with 5 gives Trial.
				if (trialdays <= 0) {
					return IAppBilling.ERegState.ExpiredTrial;
				}
				return IAppBilling.ERegState.Trial;
			}

			// With no engine status the method falls back to MeldaTra, the most limited state
			// here.
			return IAppBilling.ERegState.MeldaTra;
		}

		public override string GetRegistrationCaption ()
		{
			if (EngineParamsCache.AboutEngineInfo.m_LicenseType == ELicenseType.MeldaTra) { // to ProTV
				return g.GetUpgradeToProfessional ();
			} else {
				return g.GetString ("Registration");
			}
		}

		#region Upgrade to Pro

		/// <summary>
		/// This implementation always offers the upgrade menu entry.
		/// </summary>
		public override bool IsNeedMenuForUpgrateToPro ()
		{
			return true;
		}

		/// <summary>
		/// Uses the same split as GetRegistrationCaption: the MeldaTra type goes to the update page
		/// and every other type to the registration dialog.
		/// </summary>
		public override void RaiseUpgrateToPro ()
		{
			if (EngineParamsCache.AboutEngineInfo.m_LicenseType == ELicenseType.MeldaTra) { // to ProTV
				SystemFunctions.OpenURL (UIC.Helpers.StartUrls.MeldaTra_Com_Update);
			} else {
				ShowRegistrationDialog ();
			}	
		}

		void ShowRegistrationDialog ()
		{
			// Opens registration on the left side, with no right-side panel and default init
			// params.
			UIC.AppWindows.AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode (ELeftSideMode.AppRegistration, UIC.RightSide.ERightSideMode.NoneNone, new DlgPanelInitParams ());
		}
		#endregion

		public override string GetRegistrationTextStatus ()
		{
			AboutEngineInfo info = EngineParamsCache.AboutEngineInfo;
			// Returns an empty string when there is no engine info or for MeldaTra, so callers
			// must handle "" as "show no status".
			if (info == null) {
				return "";
			}

			if (info.m_LicenseType == ELicenseType.MeldaTra) {
				return "";
			}

			string s = "";
			// Any state not listed here leaves s empty, so the method returns "" in that case too.
			switch (info.m_RegistrationState) {
			case ERegistrationState.EmptyKey:
				// With an empty key, the result depends on the activation flag alone.
				if (info.m_bProgTvActived) {
					s = g.GetString ("Registration_Registered");
				} else {
					s = g.GetString ("Registration_InvalidLicense");
				}
				break;
			case ERegistrationState.Trial:
				// The localized template receives the trial day count as its format argument.
				s = string.Format (g.GetString ("Registration_Trial"), info.m_TrialDays);
				break;
			case ERegistrationState.InvalidKey:
				s = g.GetString ("Registration_InvalidLicense");
				break;
			}

			return s;
		}

		public bool TryAutoupdateKey ()
		{
			var reg = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2 ();
			if (reg == null) {
				return false;
			}

			// Only licenses in a long state other than Registered or Unregistered are renewed;
			// MeldaTra and MeldaTra_Lite never are.
			if (reg.m_LicenceType == ELicenseType.MeldaTra || EngineRegistrationState.ELongRegistrationState.Registered == reg.m_LongState ||
			    reg.m_LicenceType == ELicenseType.MeldaTra_Lite || EngineRegistrationState.ELongRegistrationState.Unregistered == reg.m_LongState) {
				return false;
			}

			// LoadLastSettings overwrites this initial value through its out parameter.
			System.DateTime lastCheck = System.DateTime.Now;
			var requestParams = new ServerRequestParams ();
			requestParams.IsFirstActivation = false;
			requestParams.HID = reg.m_HardwareID;

			OnlineActivation.OnlineActivation.LoadLastSettings (ref requestParams, out lastCheck);
			// Proceeds only with a saved OldHID and Owner and at least two hours since the last
			// check. A check 90 minutes ago returns false without contacting the server.
			if (string.IsNullOrEmpty (requestParams.OldHID) || string.IsNullOrEmpty (requestParams.Owner) || ((System.DateTime.Now - lastCheck) < System.TimeSpan.FromHours (2))) {
				return false;
			}

			// Fills requestParams.ResultKey; the returned string is not used here.
			UiServerRequest (requestParams);
			// An empty result key means there is nothing to install.
			if (string.IsNullOrEmpty (requestParams.ResultKey)) {
				return false;
			}

			var p = new EngineRegistrationParams ();
			p.m_Key = requestParams.ResultKey;
			// Keeps the name the engine already has, so only the key changes.
			p.m_Name = reg.m_Name;
			if (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set (p) == CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult.InvalidRegistrationKey) {
				// Settings are saved on both outcomes, passing false when the engine rejects the
				// key and true when it accepts it.
				OnlineActivation.OnlineActivation.SaveLastSettings (requestParams, false);
				PopupDialogs.MessageBox.ShowMessageBox (g.GetString ("Caption_Error"), g.GetString ("Registration_InvalidLicense"), null, AppWindowsManager.DefaultDialogWindow);
			} else {
				OnlineActivation.OnlineActivation.SaveLastSettings (requestParams, true);
				PopupDialogs.MessageBox.ShowMessageBox ("", Registration_Key_is_correct (), null, AppWindowsManager.DefaultDialogWindow);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Picks the product ID from the local license type and defaults to MeldaTra when there is
		/// no engine info or the type is not listed. Results are written back into requestParams.
		/// </summary>
		public static string UiServerRequest (ServerRequestParams requestParams)
		{
			// MeldaTra_Pro maps to the same ID as this default, so only MeldaTra_NET and
			// MeldaTra_NDI change it.
			var id = OnlineActivation.OnlineActivation.EProductIDs.MeldaTra;
			var info = EngineParamsCache.AboutEngineInfo;
			if (info != null) {
				switch (info.m_LicenseType) {
				case ELicenseType.MeldaTra_NET:
					id = OnlineActivation.OnlineActivation.EProductIDs.ElmeVex;
					break;
				case ELicenseType.MeldaTra_Pro:
					id = OnlineActivation.OnlineActivation.EProductIDs.MeldaTra;
					break;
				case ELicenseType.MeldaTra_NDI:
					id = OnlineActivation.OnlineActivation.EProductIDs.NDI;
					break;
				}
			}
			// The returned string is the server's response text, which ManualActivation shows when
			// the result code is neither OK nor Blocked.
			return OnlineActivation.OnlineActivation._m.ServerRequest (requestParams, id);
		}

		public string Registration_Key_is_correct ()
		{
			// Uses GetStringApp rather than GetString.
			return g.GetStringApp ("Registration_Key_is_correct");
		}

		public bool ManualActivation (string key, string email, string name, string hid, string oldHid)
		{
			// The key must match one of the two accepted formats before any server call is made.
			if (!OnlineActivation.OnlineActivation.IsCDID (key) && !OnlineActivation.OnlineActivation.IsShareit (key)) {
				PopupDialogs.MessageBox.ShowErrorMessageBox (g.GetString ("Registration_Invalid_Key"), AppWindowsManager.DefaultDialogWindow);
				return false;
			}
			var requestParams = new ServerRequestParams ();
			// Every string argument is trimmed, so none of them may be null.
			requestParams.CDID = key.Trim ();
			requestParams.Email = email.Trim ();
			requestParams.Owner = name.Trim ();
			requestParams.HID = hid.Trim ();
			requestParams.OldHID = oldHid.Trim ();
			// Marks this as a first activation, unlike the renewal path in TryAutoupdateKey.
			requestParams.IsFirstActivation = true;

			string serverResponse = UiServerRequest (requestParams);

			if (requestParams.ResultCode == OnlineActivation.OnlineActivation.EActivationResult.OK) {
				// register
				var p = new EngineRegistrationParams ();
				p.m_Name = name;
				p.m_Key = requestParams.ResultKey;
				if (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set (p) == CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult.InvalidRegistrationKey) {
					PopupDialogs.MessageBox.ShowErrorMessageBox (g.GetString ("Registration_Key_is_correct"), AppWindowsManager.DefaultDialogWindow);
				} else {
					// ok
					Sync.UIRunAsync (delegate {
						PopupDialogs.MessageBox.ShowMessageBox ("", Registration_Key_is_correct (), null, AppWindowsManager.DefaultDialogWindow);
					});
					return true;
				}
			} else if (requestParams.ResultCode == OnlineActivation.OnlineActivation.EActivationResult.Blocked) {
				// A blocked hardware ID offers to start a mail message that carries the HID in its
				// subject. Any failure to open it is ignored.
				PopupDialogs.MessageBox.ShowMessageBox (g.GetString ("Caption_Confirmation"), g.GetString ("Activation_HID_Is_Blocked_Mail"), delegate() {
					try {
						SystemFunctions.OpenURL ("mailto://reg@licensing.example?subject=Unblock HID=" + hid);
					} catch {
					}
				}, AppWindowsManager.DefaultDialogWindow);
			} else {
				// Any other result code shows the server response as the error text.
				PopupDialogs.MessageBox.ShowErrorMessageBox (serverResponse, AppWindowsManager.DefaultDialogWindow);
			}
			return false;
		}
	}
}
