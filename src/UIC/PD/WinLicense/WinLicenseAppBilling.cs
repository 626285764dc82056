/*
 * Windows license billing backend. It answers license queries from the engine's registration state
 * and AboutEngineInfo, opens the registration dialog or the upgrade page, and runs online
 * activation through OnlineActivation. ManualActivation serves the registration page with values
 * the user entered. TryAutoupdateKey sends an update request for the stored owner and previous
 * hardware ID without user input. Both install the returned key with Reg_Set and report the
 * outcome in a message box.
 */
using System;
using System.Text;

using UIC.Engines.ProgEngine;
using static CPC.PlatformDepended;
using static CPC.Loc;
using UIC.AppWindows;
using BaseEngine;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.PopupDialogs;
using UIC.DialogPanels;
using CPC.Engines.ProgEngine;
using NoPCL;
using UIC.Helpers;


namespace UIC.PD.WinLicense
{
	public class WinLicenseAppBilling : CPC.PlatformDepended.IAppBilling
	{
		public override void Start()
		{

		}
		/// <summary>
		/// Allows the function only for a non-freeware, registered copy whose state is not
		/// InvalidKey. Freeware offers the upgrade page, and other licenses show an error whose
		/// handler opens the registration dialog. Returns false whenever the function is blocked.
		/// </summary>
		public override bool CheckAndShowLimitMessage()
		{
			AboutEngineInfo aei = EngineParamsCache.AboutEngineInfo;
			bool bRegistered = aei.m_LicenseType != ELicenseType.AllFreeware && EngineParamsCache.IsAppRegistred();
			if (!bRegistered || aei.m_RegistrationState == ERegistrationState.InvalidKey)
			{
				if (aei.m_LicenseType == ELicenseType.AllFreeware )
				{
					string msg = g.GetString("ThisFunctionNotSupportedInThisVersion") + "\n" + g.GetString("DoYouWantInstallProgTVProfessional");
					MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), msg, new SimpleEventHandler(() =>
					   {
						   SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
					   }), AppWindowsManager.DefaultDialogWindow);					
				}
				else
				{					
					MessageBox.ShowMessageBox(g.GetString("Caption_Error"), g.GetString("Registration_Invalid_or_expired_license"), ShowRegistrationDialog, AppWindowsManager.DefaultDialogWindow);					
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// A null state or freeware maps to Expired and registered maps to paid. Every other state
		/// depends only on trial days; for example, 0 days gives ETrialExpired even for a
		/// deactivated license.
		/// </summary>
		public override IAppBilling.ERegState GetRegState(ref int trialdays)
		{
			EngineRegistrationState ers = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2();
			if (ers != null)
			{
				trialdays = ers.m_TrialDays;
				if (ers.m_LicenceType == ELicenseType.AllFreeware) return IAppBilling.ERegState.Expired;
				if (ers.m_LongState == EngineRegistrationState.ELongRegistrationState.ERegistered) return IAppBilling.ERegState.ERegisterPayed;
				return trialdays > 0 ? IAppBilling.ERegState.ETrial : IAppBilling.ERegState.ETrialExpired;
			}
			return IAppBilling.ERegState.Expired;
		}

		public override String GetRegistrationCaption()
		{
			AboutEngineInfo aei = EngineParamsCache.AboutEngineInfo;
			if (aei.m_LicenseType != ELicenseType.AllFreeware) 
			{
				return g.GetString("Registration");
			}
			else
			{
				return g.GetUpgradeToProfessional();
			}
		}

        public override bool IsNeedMenuForUpgrateToPro()
        {
            return true;
        }

        public override void RaiseUpgrateToPro()
        {
            var aei = EngineParamsCache.AboutEngineInfo;
            if (aei.m_LicenseType != ELicenseType.AllFreeware)
            {
                ShowRegistrationDialog();
            }
            else
            {
                CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
            }
        }

        private void ShowRegistrationDialog()
		{
			AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode(ELeftSideMode.AppRegistration, ERightSideMode.NoneNone, new DlgPanelInitParams());
		}

		/// <summary>
		/// States other than registered, trial and invalid key yield an empty string.
		/// </summary>
		public override String GetRegistrationTextStatus()
		{
			AboutEngineInfo aei = EngineParamsCache.AboutEngineInfo;

			if (aei == null)
				return "";

			if (aei.m_LicenseType == ELicenseType.AllFreeware)
			{
				return "";
			}

			String str = "";

			switch (aei.m_RegistrationState)
			{
				case ERegistrationState.Registred:
					if (aei.m_bProgTvActived == true)
					{
						str = g.GetString("Registration_Registered");
					}
					else
					{
						str = g.GetString("Registration_InvalidLicense");
					}

					break;
				case ERegistrationState.Trial:
					str = String.Format(g.GetString("Registration_Trial"), aei.m_TrialDays);
					break;
				case ERegistrationState.InvalidKey:
					str = g.GetString("Registration_InvalidLicense");
					break;
			}

			return str;
		}


		/// <summary>
		/// Runs only for a licensed copy that is not registered, not in trial and not
		/// ProgTVNoLicenceManager. It also needs a stored previous hardware ID and owner, and the
		/// last request must be at least two hours old. With no stored time, lastTime is
		/// DateTime.MinValue and the gate passes.
		/// </summary>
		public bool TryAutoupdateKey()
		{

			EngineRegistrationState s = 
				CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2();
			if (s == null) return false;

			bool bTryAuto = s.m_LicenceType != ELicenseType.AllFreeware
				&& EngineRegistrationState.ELongRegistrationState.ERegistered != s.m_LongState
				&& s.m_LicenceType != ELicenseType.ProgTVNoLicenceManager
				&& s.m_LongState != EngineRegistrationState.ELongRegistrationState.ETrial;

			if (!bTryAuto) return false;

			DateTime lastTime = DateTime.Now;

			OnlineActivation.ServerRequestParams p = new OnlineActivation.ServerRequestParams();
			p.IsFirstActivation = false;
			p.HID = s.m_HardwareID;
			// HID is set before loading, and LoadLastSettings does not overwrite it, so the
			// request pairs the current hardware ID with the stored one.
			OnlineActivation.LoadLastSettings(ref p, out lastTime );


			if (string.IsNullOrEmpty(p.OldHID) || string.IsNullOrEmpty(p.Owner)) return false;
			if (DateTime.Now - lastTime < TimeSpan.FromHours(2 )) return false;

			string server_answer = UiServerRequest(p);

			// An empty key means the server gave no usable answer, whatever the error was.
			if (string.IsNullOrEmpty(p.ResultKey)) return false;

			EngineRegistrationParams r = new EngineRegistrationParams();
			r.m_Key = p.ResultKey;
			r.m_Name = s.m_Name;
			var res = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set(r);
			if (res == CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult.ParamsNotCorrect)
			{
				// On failure LastHID is left unchanged, so a later attempt updates from the same
				// old hardware ID; on success the new hardware ID becomes LastHID.
				OnlineActivation.SaveLastSettings(p, false);
				MessageBox.ShowMessageBox(g.GetString("Caption_Error"), g.GetString("Registration_InvalidLicense"), null, AppWindowsManager.DefaultDialogWindow);
            }
			else
			{
				OnlineActivation.SaveLastSettings(p, true);
				MessageBox.ShowMessageBox("", Registration_Key_is_correct(), null, AppWindowsManager.DefaultDialogWindow);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Chooses the product id from the license type. A null AboutEngineInfo or an unlisted type
		/// keeps the first enum member.
		/// </summary>
		public static string UiServerRequest(OnlineActivation.ServerRequestParams requestParams)
		{
			OnlineActivation.EProductIDs pid = OnlineActivation.EProductIDs.MeldaTra;

			var aei = EngineParamsCache.AboutEngineInfo;
			if (aei != null)
			{
				switch (aei.m_LicenseType)
				{
					case ELicenseType.MeldaTra_ProgFile:
						pid = OnlineActivation.EProductIDs.ElmeVex;
						break;
					case ELicenseType.MeldaTraStandard:
						pid = OnlineActivation.EProductIDs.MeldaTra;
						break;
					case ELicenseType.NDI:
						pid = OnlineActivation.EProductIDs.NDI;
						break;
				}
			}

			string result = OnlineActivation._m.ServerRequest(requestParams, pid);

            return result;
		}


		public string Registration_Key_is_correct() { return g.GetStringApp("Registration_Key_is_correct"); }



		/// <summary>
		/// Accepts a key only in IsCDID or IsShareit format, trims every value and sends a register
		/// request. Returns true only when the engine accepts the returned key; the success message
		/// is then posted asynchronously.
		/// </summary>
		public bool ManualActivation(string key, string email, string name, string hid, string oldHid)
		{
			if (!OnlineActivation.IsCDID(key) && !OnlineActivation.IsShareit(key))
			{
				MessageBox.ShowErrorMessageBox(g.GetString("Registration_Invalid_Key"), AppWindowsManager.DefaultDialogWindow);
				return false;
			}

			OnlineActivation.ServerRequestParams p = new OnlineActivation.ServerRequestParams();
			p.CDID = key.Trim();
			p.Email = email.Trim();
			p.Owner = name.Trim();
			p.HID = hid.Trim();
			p.OldHID = oldHid.Trim();
			p.IsFirstActivation = true;

			{
				string server_answer = UiServerRequest(p);
				if (p.ResultCode == OnlineActivation.EActivationResult.OK)
				{
					EngineRegistrationParams r = new EngineRegistrationParams();
					r.m_Name = name;
					r.m_Key = p.ResultKey;
					var res = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set(r);
					if (res == CPC.Engines.ProgEngine.IEnginePlatformApi.EDialogResult.ParamsNotCorrect)
					{
						MessageBox.ShowErrorMessageBox(g.GetString("Registration_Invalid_Key"), AppWindowsManager.DefaultDialogWindow);
					}
					else
					{						
						CPC.PlatformDepended.Sync.UIRunAsync(() =>
						{
							MessageBox.ShowMessageBox("", Registration_Key_is_correct(), null, AppWindowsManager.DefaultDialogWindow);
						});
						return true;
					}
				}
				else
				{
					if (p.ResultCode == OnlineActivation.EActivationResult.Blocked)
					{
						// For a blocked hardware ID, confirming opens a mail link whose subject
						// carries the hardware ID; errors from opening it are ignored.
						MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), g.GetString("Activation_HID_Is_Blocked_Mail"), new SimpleEventHandler(() =>
						{
							try
							{
								CPC.PlatformDepended.SystemFunctions.OpenURL("mailto://reg@licensing.example?subject=Unblock HID=" + hid);
							}
							catch
							{

							}
						}), AppWindowsManager.DefaultDialogWindow);
					}
					else
					{
						// Shows the text returned by ServerRequest, for example the server's error
						// message or an exception message.
						MessageBox.ShowErrorMessageBox(server_answer, AppWindowsManager.DefaultDialogWindow);
					}
				}
			}
			return false;
		}
	}
}
