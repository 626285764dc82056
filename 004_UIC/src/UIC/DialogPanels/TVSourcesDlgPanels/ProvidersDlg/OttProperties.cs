/*
 * Builds and runs the settings panel for an OTT provider. The constructor adds account fields, a
 * host editor or server list, session combo boxes, EPG shift, user agent, guide URL and HLS
 * toggle, each only when the provider type supports it. AfterCreateLeftPanel sizes the controls,
 * then either asks the provider's extension API for session settings or replays the cached ones,
 * and OnReceiveSettings fills the combo boxes from them. ApplyOptions writes the UI back, logs out
 * when account data changed, pushes the session settings, saves the source tree and runs the
 * pending result action. The session settings are static, so a reopened panel can reuse them, and
 * _SkipNextApplyResults stops late callbacks after OK or destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CPC;
using UIC;
using UIC.Helpers;
using UIC.UIElementModels;
using Providers;
using Providers.ProviderExtApi;
using Providers.OTTBase;
using Providers.Stalker;


namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
	/// <summary>
	/// The provider type is fetched again as OTTBaseProviderType on each use, and it is marked busy
	/// while this panel is open.
	/// </summary>
	public class OttProperties : BaseProviderProperties
	{
		/// <summary>
		/// Last settings received from the extension API. Being static, they outlive the panel, and
		/// the constructor clears them only when there is neither a returned result nor a saved
		/// state.
		/// </summary>
		static SessionSettings m_SessionSettings;
		private TextBoxModel _Login;

		private TextBoxBaseModel _Password;

		private PasswordModel _ParentPassword;

		private TextBoxModel _MAC;

		private TextBoxModel _Device1;

		private TextBoxModel _Device2;

		private TextBoxModel _Sn;

		private TextBoxModel _HostBaseUrl;

		/// <summary>
		/// Read from the current customization on each use. When set, the API server list, host
		/// editor, user caption and Update button are left out.
		/// </summary>
		bool bSingleProviderMode { get { return CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.SingleProviderMode); } }

		/// <summary>
		/// Creates the user caption editor, and the host editor or API server list tells it about
		/// URL changes.
		/// </summary>
		UIC.DialogPanels.TVSourcesDlgPanels.Helpers.ProviderCaptionHelper _ProviderCaptionHelper = new UIC.DialogPanels.TVSourcesDlgPanels.Helpers.ProviderCaptionHelper();

		private UIC.UIElementModels.ComboBox.OttApiServers _ApiServersCombobox;

		private UIC.UIElementModels.ComboBox.OttStreamStandart _StreamStandartComboBox;

		private UIC.UIElementModels.ComboBox.OttServer _ServerCombobox;

		private UIC.UIElementModels.ComboBox.OttBitrate _BitrateCombobox;

		private UIC.UIElementModels.ComboBox.OttHttpCache _HttpCachingCombobox;
		
		private UIC.UIElementModels.ComboBox.OttTimeZone _TimeZoneCombobox;
		
		private UIC.UIElementModels.ComboBox.ProviderEpgShift _ProviderEpgShift;
		
		private UIC.UIElementModels.TextBox.UserAgent _UserAgent;

		private UIC.UIElementModels.UrlPanelModel _GuideUrl1;
		
		private UIC.UIElementModels.CheckBox.UseHLS2 _UseHLSCheckBoxPanel;
		
		/// <summary>
		/// The constructor reassigns this field several times. The last instance is created hidden
		/// before the session combo boxes, and it is the one that UpdateOptionsDivVisible and
		/// DoLogin show or hide.
		/// </summary>
		UIC.UIElementModels.DivLineModel _OptionsDivLine;

		/// <summary>
		/// Result returned from a child menu. Together with State, it tells a fresh open apart from
		/// a return to the panel.
		/// </summary>
		LeftSide.MenuPanelResult _Result;
		/// <summary>
		/// True when the extension API reports the NeedLogin capability. It turns the custom button
		/// into Login and delays the first settings request until a login is typed.
		/// </summary>
		bool _bNeedLogin;
		/// <summary>
		/// Error text from the init parameters. It is shown once after the first settings request
		/// on providers without login, then cleared.
		/// </summary>
		string _InitErrorMessage;
		/// <summary>
		/// Set after OK and before destroy, so that later settings callbacks and ApplyOptions calls
		/// do nothing.
		/// </summary>
		bool _SkipNextApplyResults;
		
		public OttProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
			: base(cp, imps)
		{
			_Result = imps.Result;
			_InitErrorMessage = imps.ErrorText2;
			//проверить историю нужно ли сбрасывать настройки сессии
			if ((_Result == null) && (cp.State == null))
				m_SessionSettings = null;
			
			if ((_Result != null) && (_Result.PrevStateBundle != null))
				_Result.PrevStateBundle = null;
			
			// Starts from the panel's own provider. When the init parameters carry a provider,
			// that provider's type is used instead and its result action is adopted.
			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;
			if (imps.Provider != null)
			{
				if (imps.Provider != null)
					cur = (imps.Provider.GetProviderType() as OTTBaseProviderType);
				_ResultAction = imps.ResultAction;
			}
			
			if (cur != null)
			{
				// BeforeDestroy clears this flag again.
				cur.IsBusyByDialog = true;
			}
			
			// The password field is visible, and the caption says plain "Login", only when the
			// extension API asks for a password. Otherwise the login is captioned as a key.
			bool bNeedPassword = cur.GetProviderExtApi() != null && cur.GetProviderExtApi().ProviderExtApi_IsNeedPassword();
			
			_Login = new TextBoxModel(this, Creator.RootGroup, bNeedPassword ? CPC.Loc.g.GetString("Login") : CPC.Loc.g.GetString("Login_Key"), cur.m_Login, "Options_Login");

			// When this customization check returns true, the password is edited in an ordinary
			// text box. Otherwise a masked password model is used.
			if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.AlwaysShowAccountPassword))
				_Password = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Password"), cur.m_Password, "Options_Psw");
			else
			{
				_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, cur.m_Password);
			}
			_ParentPassword = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.ParentSingle, cur.m_ParentPassword);
			if (!bNeedPassword)
				_Password.SetVisible(false);
			if (!cur.IsRequestParentPassword())
				_ParentPassword.SetVisible(false);

			IStalkerDeviceIDProperties curStalkerDeviceIDProperties = cur as IStalkerDeviceIDProperties;
			IMacProperties curMacProperties = cur as IMacProperties;

			// A divider goes before the MAC field when device ID fields follow it, or after it
			// when none follow, so one divider ends the block. Example: a provider with both gets
			// divider, MAC, Device ID, Device ID 2, SN, divider.
			if (curMacProperties != null)
			{
				if (curStalkerDeviceIDProperties != null)
					_OptionsDivLine = new UIC.UIElementModels.DivLineModel(this, Creator.RootGroup);

				_MAC = new TextBoxModel(this, Creator.RootGroup, "MAC", curMacProperties.IMacProperties_Get(), "Options_MAC");

				if (curStalkerDeviceIDProperties == null)
					_OptionsDivLine = new UIC.UIElementModels.DivLineModel(this, Creator.RootGroup);
			}
			
			if (curStalkerDeviceIDProperties != null)
			{
				_Device1 = new TextBoxModel(this, Creator.RootGroup, "Device ID", curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_GetDevice1(), "Options_DevID1");
				_Device2 = new TextBoxModel(this, Creator.RootGroup, "Device ID 2", curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_GetDevice2(), "Options_DevID2");
				_Sn = new TextBoxModel(this, Creator.RootGroup, "SN", curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_GetSn(), "Options_SN");
				_OptionsDivLine = new UIC.UIElementModels.DivLineModel(this, Creator.RootGroup);
			}

			// Without an API server URL there is no host editing. A strict server list gets an API
			// server combo box. Otherwise the user gets a free host editor, or a host list when
			// the provider offers URL cases. Single-provider mode skips both.
			if (cur.GetApiServerUrlOrNull() == null)
			{
				_HostBaseUrl = null;
			}
			else
			{
				bool bStrictServerList = cur.IsStrictServerList();
				if (bStrictServerList)
				{
					if (!bSingleProviderMode)
					{
						_ApiServersCombobox = new UIC.UIElementModels.ComboBox.OttApiServers(this, cur);
						// A server choice updates the caption helper only when a default root host
						// list is configured.
						if (!string.IsNullOrEmpty(XtreamCodesProviderType.g_DefaultRootHostList))
						{
							_ApiServersCombobox.OnChangeEvent += delegate(int index, string val)
							{
								_ProviderCaptionHelper.OnUrlChanged(val, false);
							};
						}
					}
				}
				else if (!bSingleProviderMode)
				{
					if (cur.GetApiServerUrlCasesOrNull() == null)
						_HostBaseUrl = new UIC.UIElementModels.TextBox.SimpleHostEditor(this, Creator.RootGroup, cur);
					else
						_HostBaseUrl = new UIC.UIElementModels.TextBox.SourceHostList(this, Creator.RootGroup, cur);
					_HostBaseUrl.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
					_HostBaseUrl.TextChanged += delegate(TextBoxModel sender)
					{
						_ProviderCaptionHelper.OnUrlChanged(sender.GetValueFromUI(), true);
					};

					_HostBaseUrl.EnabledChangedEvent();
				}
			}

			if (cur.IsPossibleRequestAccountInformation())
			{
				new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Information"), "", OnInformation);
			}

			// This divider before the session options starts hidden, and UpdateOptionsDivVisible
			// shows it once some option below exists or is visible.
			_OptionsDivLine = new UIC.UIElementModels.DivLineModel(this, Creator.RootGroup);
			_OptionsDivLine.SetVisible(false);

			// The combo boxes are built from the cached session settings, which are null after a
			// fresh open. OnReceiveSettings refreshes them later.
			_ServerCombobox = new UIC.UIElementModels.ComboBox.OttServer(this, m_SessionSettings);
			_StreamStandartComboBox = new UIC.UIElementModels.ComboBox.OttStreamStandart(this, m_SessionSettings);
			_BitrateCombobox = new UIC.UIElementModels.ComboBox.OttBitrate(this, m_SessionSettings);
			_HttpCachingCombobox = new UIC.UIElementModels.ComboBox.OttHttpCache(this, m_SessionSettings);
			_TimeZoneCombobox = new UIC.UIElementModels.ComboBox.OttTimeZone(this, m_SessionSettings);

			_ProviderEpgShift = new UIC.UIElementModels.ComboBox.ProviderEpgShift(this, cur);
			
			// The user agent field appears only when the device ID matches one of these two
			// network provider base IDs and a TV provider exists.
			if ((cur.GetDeviceID().IsSameNetBase2(Providers.Devices.NetProviders.g_Stalker.m_BaseDeviceID.m_ID)) || (cur.GetDeviceID().IsSameNetBase2(Providers.Devices.NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID)))
			{
				if (cur.GetTvProvider() != null)
				{
					_UserAgent = new UIC.UIElementModels.TextBox.UserAgent(this, Creator.RootGroup, cur);
				}
			}

			// Records that a guide URL box was added, so that a divider separates it from the
			// caption editor created below.
			bool bGuideBoxInSecondGroup = false;
			IXmltvUrlProperties xmltvUrlProperties = cur as IXmltvUrlProperties;
			if (xmltvUrlProperties != null)
			{
				// The guide URL box offers earlier entries from input history, and ApplyOptions
				// adds the chosen URL back to that history.
				List<string> list = CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl);
				_GuideUrl1 = new UrlPanelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("GuideUrlLabel"), xmltvUrlProperties.IXmltvUrlProperties_Get(), "", "Options_Guide1", list, null, true, @"xml:xmltv:zip:gz");
				
				bGuideBoxInSecondGroup = true;
			}
			
			if (cur.IsUserCaption() && !bSingleProviderMode)
			{
				if (bGuideBoxInSecondGroup)
					UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				_ProviderCaptionHelper.Create(this, cur);
				// Passes the host editor's current value to the caption helper so the caption
				// starts in step with it.
				if (_HostBaseUrl != null)
					_ProviderCaptionHelper.OnUrlChanged(_HostBaseUrl.GetValueFromUI(), false);
			}
			
			bool bNeedLogin = cur.GetProviderExtApi() != null && (cur.GetProviderExtApi().ProviderExtApi_GetNeedLogin() & ECapabilitiesFlags.NeedLogin) != 0;

			// EPG shift is hidden for providers that need a login.
			_ProviderEpgShift.SetVisible(!bNeedLogin);
			
			if (cur.IsNeedUseHLS())
			{
				_UseHLSCheckBoxPanel = new UIC.UIElementModels.CheckBox.UseHLS2(this, cur.m_bUseHLS);
			}

			UpdateOptionsDivVisible();

			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			string SiteUrl = cur.GetSiteUrl();
			if (!string.IsNullOrEmpty(SiteUrl))
				new UIC.UIElementModels.OptionsUrl(this, SiteUrl);
			
			AddStatusLine();

			// Stored last. GetCustomButtonCaptionOrNull and AfterCreateLeftPanel read it after
			// construction.
			_bNeedLogin = bNeedLogin;
		}

		/// <summary>
		/// A null caption means no custom button. Login providers get a Login button, and pressing
		/// it runs DoLogin.
		/// </summary>
		public override string GetCustomButtonCaptionOrNull()
		{
			if (!_bNeedLogin)
				return null;
			return CPC.Loc.g.GetString("Button_Login");
		}

		/// <summary>
		/// The second button, Update, runs DoUpdate and is offered except in single-provider mode.
		/// </summary>
		public override string GetSecondCustomButtonCaptionOrNull()
		{
			if (!bSingleProviderMode)
				return CPC.Loc.g.GetString("Update");
			return null;
		}

		public override void AfterCreateLeftPanel()
		{
			if (_Login != null)
				_Login.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			
			if (_Password != null)
				_Password.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			
			if (_ParentPassword != null)
				_ParentPassword.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

			if (_MAC != null)
				_MAC.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

			if (_Device1 != null)
				_Device1.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

			if (_Device2 != null)
				_Device2.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);

			if (_Sn != null)
				_Sn.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			
			if (_HostBaseUrl != null)
				_HostBaseUrl.SetMinWidthID(ESetMinWidthIDParam.TextBoxExtraLongWidth);
			
			_ProviderCaptionHelper.AfterCreateLeftPanel();

			if (_ServerCombobox != null)
				_ServerCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
			
			if (_StreamStandartComboBox != null)
				_StreamStandartComboBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

			if (_BitrateCombobox != null)
				_BitrateCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
			
			if (_HttpCachingCombobox != null)
				_HttpCachingCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
			
			if (_TimeZoneCombobox != null)
				_TimeZoneCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
			
			if (_ProviderEpgShift != null)
				_ProviderEpgShift.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

			if (_ApiServersCombobox != null)
				_ApiServersCombobox.SetMinWidthID(ESetMinWidthIDParam.TextBoxExtraLongWidth);

			// On a fresh open (no state, no result), settings are requested from the extension
			// API. Login providers wait for a non-empty typed login; other providers request at
			// once and then show the init error. A return without state but with cached settings
			// replays those settings instead of sending a new request.
			if ((State == null) && (_Result == null))
			{
				if ((_Provider.GetProviderType() as OTTBaseProviderType).GetProviderExtApi() != null)
				{
					if (_bNeedLogin)
					{
						if (!String.IsNullOrEmpty(GetUILogin()))
							RequestSettings();
					}
					else
					{
						RequestSettings();
						SetErrorStatus(_InitErrorMessage);
						_InitErrorMessage = null;
					}
				}
			}
			else if ((m_SessionSettings != null) && (State == null))
			{
				OnReceiveSettings(m_SessionSettings);
			}
		}

		void OnInformation(object sender, EventArgs e)
		{
			(_Provider.GetProviderType() as OTTBaseProviderType).RequestAccountInformation(InformationReceiver);
		}
		
		/// <summary>
		/// On success, shows the account details in a message box. A non-empty error goes to the
		/// status line instead.
		/// </summary>
		void InformationReceiver(AccountInformation ai, string error)
		{
			if (String.IsNullOrEmpty(error))
			{
				StringBuilder sb = new StringBuilder();
				
				sb.AppendFormat("Account: {0}\r\n", ai.AccountNumber);
				sb.AppendFormat("Active: {0}\r\n", ai.IsActive);
				sb.AppendFormat("Balance: {0}{1}\r\n", ai.Balance, ai.Currency);
				sb.AppendFormat("Paid up to: {0}\r\n", ai.PaidUpTo);
				sb.AppendFormat("Tariff : {0}\r\n", ai.TariffName);
				sb.AppendFormat("Price : {0}{1} per {2}", ai.Balance, ai.Currency, ai.Period);
				
				ShortFunctions.MessageBox_Dlg("", sb.ToString(), null, OwnerAppWindow);
			}
			else
			{
				SetErrorStatus(error);
			}
		}

		/// <summary>
		/// Existence counts for the HLS checkbox and guide URL, and visibility counts for the combo
		/// boxes and EPG shift. Any one of them shows the divider.
		/// </summary>
		void UpdateOptionsDivVisible()
		{
			bool bIsOptionsVisible = _UseHLSCheckBoxPanel != null || _StreamStandartComboBox.IsVisible() || _ServerCombobox.IsVisible() || _BitrateCombobox.IsVisible()
			                         || _TimeZoneCombobox.IsVisible() || _HttpCachingCombobox.IsVisible() || _ProviderEpgShift.IsVisible() || _GuideUrl1 != null;
			_OptionsDivLine.SetVisible(bIsOptionsVisible);
		}

		/// <summary>
		/// Callback passed to ProviderExtApi_RequestSettings. After OK or destroy it does nothing.
		/// Otherwise it caches the settings statically, reports Connected and refreshes each combo
		/// box. It then asks the page owner to lay out again, since visibility may have changed.
		/// </summary>
		void OnReceiveSettings(SessionSettings ss)
		{
			if (_SkipNextApplyResults)
				return;
			m_SessionSettings = ss;
			SetNormalStatus(CPC.Loc.g.GetString("state_Connected"));
			_ServerCombobox.UpdateSettings(ss);
			_StreamStandartComboBox.UpdateSettings(ss);
			_BitrateCombobox.UpdateSettings(ss);
			_HttpCachingCombobox.UpdateSettings(ss);
			_TimeZoneCombobox.UpdateSettings(ss);
			
			UpdateOptionsDivVisible();

			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		/// <summary>
		/// Ignores updates without a provider. A different result action is adopted when none is
		/// pending, or chained onto the pending one.
		/// </summary>
		public override void OnUpdateOfParameter(DlgPanelInitParams imps)
		{
			if (imps.Provider == null)
				return;
			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;
			OTTBaseProviderType other = imps.Provider.GetProviderType() as OTTBaseProviderType;
			
			if (imps.ResultAction != _ResultAction)
			{
				if (_ResultAction == null)
					_ResultAction = imps.ResultAction;
				else
					_ResultAction.ApplyActionChain(imps.ResultAction);
			}
			
			SetErrorStatus(imps.ErrorText2);
		}

		/// <summary>
		/// Writes the typed credentials to the provider and hides the host editor and three session
		/// combo boxes. The divider is hidden too unless an HLS checkbox exists. It then logs out
		/// and requests settings again.
		/// </summary>
		void DoLogin()
		{
			ApplyProviderParams();
			
			SetNormalStatus(CPC.Loc.g.GetString("state_Connecting"));

			if (_HostBaseUrl != null)
				_HostBaseUrl.SetVisible(false);
			_BitrateCombobox.SetVisible(false);
			_TimeZoneCombobox.SetVisible(false);
			_HttpCachingCombobox.SetVisible(false);
			
			if (_UseHLSCheckBoxPanel == null)
				_OptionsDivLine.SetVisible(false);

			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;
			if (cur.GetProviderExtApi() != null)
			{
				cur.GetProviderExtApi().ProviderExtApi_Logout();
				RequestSettings();
			}
		}

		/// <summary>
		/// Logs out of the extension API before the base update runs.
		/// </summary>
		protected override void DoUpdate()
		{
			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;
			if (cur.GetProviderExtApi() != null)
				cur.GetProviderExtApi().ProviderExtApi_Logout();
			base.DoUpdate();
		}

		/// <summary>
		/// Callers check that the extension API exists. When the request call returns false, the
		/// Connecting status is cleared at once.
		/// </summary>
		void RequestSettings()
		{
			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;
			
			SetNormalStatus(CPC.Loc.g.GetString("state_Connecting"));
			if (!cur.GetProviderExtApi().ProviderExtApi_RequestSettings(OnReceiveSettings))
				SetNormalStatus("");
		}

		/// <summary>
		/// Values are trimmed, and ApplyProviderParams compares the trimmed values with the stored
		/// ones.
		/// </summary>
		string GetUILogin()
		{
			return _Login.GetValueFromUI().Trim();
		}

		string GetUIPassword()
		{
			return _Password.GetValueFromUI().Trim();
		}

		string GetUIParentPassword()
		{
			string val = _ParentPassword.GetValueFromUI().Trim();
			return val;
		}

		/// <summary>
		/// Returns true when any account, MAC, device ID, SN, HLS, host or API server value
		/// changed. Stored values are compared before they are overwritten, and all of them are
		/// written whatever the result. The host editor's and API server list's OnOK run whenever
		/// those controls exist. Example: only the SN differs, so the earlier checks are false, the
		/// SN check sets true, and the method returns true.
		/// </summary>
		protected override bool ApplyProviderParams()
		{
			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;

			IMacProperties curMac = cur as IMacProperties;
			IStalkerDeviceIDProperties curStalkerDeviceIDProperties = cur as IStalkerDeviceIDProperties;

			bool bApplyDetected = cur.m_Login != GetUILogin() || cur.m_Password != GetUIPassword() || cur.m_ParentPassword != GetUIParentPassword();
			
			if (!bApplyDetected && _MAC != null && curMac.IMacProperties_Get() != _MAC.GetValueFromUI())
				bApplyDetected = true;
			
			if (!bApplyDetected && _Device1 != null && curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_GetDevice1() != _Device1.GetValueFromUI())
				bApplyDetected = true;
			
			if (!bApplyDetected && _Device2 != null && curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_GetDevice2() != _Device2.GetValueFromUI())
				bApplyDetected = true;
			
			if (!bApplyDetected && _Sn != null && curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_GetSn() != _Sn.GetValueFromUI())
				bApplyDetected = true;

			cur.m_Login = GetUILogin();
			cur.m_Password = GetUIPassword();
			cur.m_ParentPassword = GetUIParentPassword();
			
			if (_MAC != null)
				curMac.IMacProperties_Set(_MAC.GetValueFromUI());

			if (_Device1 != null)
				curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_SetDevice1(_Device1.GetValueFromUI());

			if (_Device2 != null)
				curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_SetDevice2(_Device2.GetValueFromUI());

			if (_Sn != null)
				curStalkerDeviceIDProperties.IStalkerDeviceIDProperties_SetSn(_Sn.GetValueFromUI());
			
			if (_UseHLSCheckBoxPanel != null)
			{
				if (cur.m_bUseHLS != _UseHLSCheckBoxPanel.GetValueFromUI())
				{
					cur.m_bUseHLS = _UseHLSCheckBoxPanel.GetValueFromUI();
					bApplyDetected = true;
				}
			}
			
			if (_HostBaseUrl != null && _HostBaseUrl.OnOK() != EApplyDialogResult.NoChanged)
				bApplyDetected = true;
			
			if (_ApiServersCombobox != null && _ApiServersCombobox.OnOK() != EApplyDialogResult.NoChanged)
				bApplyDetected = true;
			
			return bApplyDetected;
		}

		/// <summary>
		/// Logs out when provider params changed. It then copies the cached session settings, lets
		/// each visible combo box write into the copy, and hands the copy to the API. After that it
		/// commits caption, EPG shift, user agent and guide URL, saves the source tree and runs the
		/// result action. It returns Changed unless skipped.
		/// </summary>
		public override EApplyDialogResult ApplyOptions()
		{
			if (_SkipNextApplyResults)
				return EApplyDialogResult.NoChanged;

			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;
			if (ApplyProviderParams() && cur.GetProviderExtApi() != null)
				cur.GetProviderExtApi().ProviderExtApi_Logout();

			// Session settings are pushed only when some were received and at least one session
			// combo box is visible.
			if (m_SessionSettings != null)
			{
				if (_StreamStandartComboBox.IsVisible() || _ServerCombobox.IsVisible() || _BitrateCombobox.IsVisible() || _TimeZoneCombobox.IsVisible() || _HttpCachingCombobox.IsVisible())
				{
					SessionSettings newss = new SessionSettings();
					newss.SetSettingsFrom(m_SessionSettings);

					if (_TimeZoneCombobox.IsVisible())
						_TimeZoneCombobox.OnOK(newss);
					if (_BitrateCombobox.IsVisible())
						_BitrateCombobox.OnOK(newss);
					if (_ServerCombobox.IsVisible())
						_ServerCombobox.OnOK(newss);
					// The stream standard box commits without the new settings object.
					if (_StreamStandartComboBox.IsVisible())
						_StreamStandartComboBox.OnOK();
					if (_HttpCachingCombobox.IsVisible())
						_HttpCachingCombobox.OnOK(newss);

					if (cur.GetProviderExtApi() != null)
						cur.GetProviderExtApi().ProviderExtApi_ChangeServerSettingsIfNeed(newss);
				}
			}

			_ProviderCaptionHelper.ApplyProviderParams();
			
			if (_ProviderEpgShift.IsVisible())
				_ProviderEpgShift.OnOK();
			
			if (_UserAgent != null)
				_UserAgent.OnOK();

			if (_GuideUrl1 != null)
			{
				IXmltvUrlProperties xmltvUrlProperties = cur as IXmltvUrlProperties;
				xmltvUrlProperties.IXmltvUrlProperties_Set(_GuideUrl1.GetValueFromUI());
				CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl, _GuideUrl1.GetValueFromUI());
			}
			
			TvSourcesManager._m.SaveTree(null, null);
			
			// Runs the action once and clears it, so a later apply does not repeat it.
			if (_ResultAction != null)
			{
				_ResultAction.Action(true);
				_ResultAction = null;
			}
			
			return EApplyDialogResult.Changed;
		}

		public override bool DoCustomButton()
		{
			DoLogin();
			return true;
		}

		/// <summary>
		/// An Error result keeps the dialog open. Otherwise the skip flag makes any later callback
		/// or apply do nothing.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (ApplyOptions() == EApplyDialogResult.Error)
				return EResult.NoClose;

			_SkipNextApplyResults = true;
			
			return EResult.Normal;
		}

		/// <summary>
		/// Blocks late settings callbacks and releases the busy flag set in the constructor, before
		/// the base cleanup runs.
		/// </summary>
		public override void BeforeDestroy()
		{
			_SkipNextApplyResults = true;
			
			OTTBaseProviderType cur = _Provider.GetProviderType() as OTTBaseProviderType;
			if (cur != null)
			{
				cur.IsBusyByDialog = false;
			}
			
			base.BeforeDestroy();
		}
	}
}
