/*
 * Builds and applies the account settings panel for an OTT television provider. The constructor
 * adds login, password, device-identity, server, stream option and guide URL controls according to
 * the interfaces and capabilities the provider reports. After the left panel exists,
 * AfterCreateLeftPanel sizes the controls and, on a fresh open, asks the provider's extended API
 * for session settings; OnReceiveSettings then fills the server, stream, bitrate, caching and time
 * zone combo boxes and caches the settings in a static field shared by every instance.
 * ApplyOptions writes UI values back into the provider, logs out when they changed, pushes edited
 * session settings, saves the source tree and runs the pending result action, while DoSelfOK and
 * BeforeDestroy set _SkipNextApplyResults so later applies and settings callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UIC.UIElementModels.TextBox;
using UIC.UIElementModels.ComboBox;

using UIC.DialogPanels.TVSourcesDlgPanels;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using UIC.UIElementModels;
using UIC.LeftSide;
using UIC.RightSide;

using Providers;
using Providers.Devices;
using Providers.OTTBase;
using Providers.ProviderExtApi;
using CPC.Customization;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{

public class OttProperties : BaseProviderProperties
{
	TextBoxModel			_Login = null;
	TextBoxBaseModel		_Password = null;
	PasswordModel			_ParentPassword = null;
	TextBoxModel			_HostBaseUrl = null;
	TextBoxModel			_MAC = null;
	TextBoxModel			_Device1 = null;
	TextBoxModel			_Device2 = null;
	TextBoxModel			_Sn = null;
	OttStreamStandart		_StreamStandartComboBox = null;
	OttServer				_ServerCombobox = null;
	OttBitrate				_BitrateCombobox = null;
	OttHttpCache			_HttpCachingCombobox = null;
	OttTimeZone				_TimeZoneCombobox = null;
	OttApiServers			_ApiServersCombobox    = null;

	/// <summary>
	/// Static, so the last received session settings outlive one dialog instance; the constructor
	/// clears it only on a fresh open with no result and no state, and AfterCreateLeftPanel replays
	/// it when returning with a result.
	/// </summary>
	private static SessionSettings						m_SessionSettings = null;
	UserAgent					_UserAgent = null;

	UIC.UIElementModels.ComboBox.ProviderEpgShift	_ProviderEpgShift = null;

	UIC.UIElementModels.UrlPanelModel				_GuideUrl1 = null;
	ProviderCaptionHelper							_ProviderCaptionHelper = new ProviderCaptionHelper();

	UIC.UIElementModels.CheckBox.UseHLS2			_UseHLSCheckBoxPanel = null;
	DivLineModel									_OptionsDivLine = null;

	MenuPanelResult				_Result;
	/// <summary>
	/// True when the extended API says a login is needed; it turns the first custom button into a
	/// Login button and hides the EPG shift combo box.
	/// </summary>
	bool						_bNeedLogin = false;
	/// <summary>
	/// Error text passed in at construction, shown once after the first settings request in
	/// AfterCreateLeftPanel and then cleared.
	/// </summary>
	string						_InitErrorMessage = null;


	/// <summary>
	/// Read on each access rather than cached; in single-provider mode the server editors, the
	/// caption helper and the Update button are left out.
	/// </summary>
	private bool bSingleProviderMode { get { return Manager.Current.IsUicFlag( BaseCustom.EUicFlag.SingleProviderMode); } }
	public OttProperties(ContextParams cp, DlgPanelInitParams imps):base(cp, imps)
	{
		_Result = imps.Result;
		_InitErrorMessage = imps.ErrorText2;

		// A fresh open drops settings cached by an earlier dialog, so the combo boxes start empty
		// instead of replaying them.
		if( _Result == null && cp.State == null)
			m_SessionSettings = null;
		if( _Result != null && _Result.PrevStateBundle != null)
			_Result.PrevStateBundle = null;

		// The provider type comes from the base class's _Provider unless the init parameters carry
		// a provider, which then also supplies the result action.
		OTTBaseProviderType provider = _Provider.GetProviderType() as OTTBaseProviderType;
		if( imps.Provider != null)
		{
			if( imps.Provider != null)
				provider = (OTTBaseProviderType)imps.Provider.GetProviderType();
			_ResultAction = imps.ResultAction;
		}
		// Marks the provider busy while the dialog is open; BeforeDestroy clears the flag again.
		if( provider != null)
			provider.IsBusyByDialog = true;
		

		#region Login and password

		#region Variables
		// The password field is shown only when the extended API asks for one; otherwise the first
		// box is labelled as a login key.
		bool IsRequestLoginPassword = provider.GetProviderExtApi() != null && provider.GetProviderExtApi().ProviderExtApi_IsNeedPassword();	
		#endregion //Variables

		_Login	= 		new TextBoxModel(this, Creator.RootGroup,	IsRequestLoginPassword ? CPC.Loc.g.GetString("Login") : CPC.Loc.g.GetString("Login_Key"),	provider.m_Login, "Options_Login", null);
		// With the AlwaysShowAccountPassword hide flag set, the password is a plain text box
		// instead of a masked password model.
		if( Manager.Current.IsHide( BaseCustom.EHideFlags.AlwaysShowAccountPassword))
			_Password = new TextBoxModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Password"), provider.m_Password, "Options_Psw", null);
		else
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, provider.m_Password, "");
		_ParentPassword = new PasswordModel(this,	Creator.RootGroup, PasswordModel.EType.ParentSingle, provider.m_ParentPassword, "");
		if( ! IsRequestLoginPassword)
			_Password.SetVisible( false);
		if( !provider.IsRequestParentPassword())
			_ParentPassword.SetVisible( false);
		#endregion //Login and password

		#region StalkerMacDeviceID - MAC DeviceID
		IStalkerDeviceIDProperties servprovd = provider as IStalkerDeviceIDProperties;
		IMacProperties macprovd = provider as IMacProperties;
		// Divider placement depends on which device interfaces exist: with both, a line goes above
		// the MAC field and another after the device ID block; with only MAC, one line follows the
		// MAC field.
		if( macprovd != null)
		{
			if( servprovd != null)
				_OptionsDivLine = new DivLineModel(this, Creator.RootGroup);
			_MAC = new TextBoxModel(this, Creator.RootGroup,	"MAC",		macprovd.IMacProperties_Get(),	"Options_MAC", null);
			if( servprovd == null)
				_OptionsDivLine = new DivLineModel(this, Creator.RootGroup);
		}
		if( servprovd != null)
		{
			_Device1 = new TextBoxModel(this, Creator.RootGroup,		"Device ID", servprovd.IStalkerDeviceIDProperties_GetDevice1(), "Options_DevID1", null);
			_Device2 = new TextBoxModel(this, Creator.RootGroup,		"Device ID 2", servprovd.IStalkerDeviceIDProperties_GetDevice2(), "Options_DevID2", null);
			_Sn = new TextBoxModel(this, Creator.RootGroup,		"SN", servprovd.IStalkerDeviceIDProperties_GetSn(), "Options_SN", null);
			_OptionsDivLine = new DivLineModel(this, Creator.RootGroup);
		}
		#endregion //StalkerMacDeviceID - MAC DeviceID				

		// A null API server URL means the provider has no editable host, so neither a host editor
		// nor a server combo box is created.
		string baseApiUrl = provider.GetApiServerUrlOrNull();

		if( baseApiUrl == null)
		{
			_HostBaseUrl = null;
		}
		else
		{
			bool bStrictServerList = provider.IsStrictServerList();
			// Strict providers pick from a fixed server combo box; the others get a free text
			// editor, or a list editor when the provider offers URL cases.
			if( provider.IsStrictServerList())
			{
				if( ! bSingleProviderMode)
				{
					_ApiServersCombobox = new OttApiServers(this, provider);
					if( !string.IsNullOrEmpty( XtreamCodesProviderType.g_DefaultRootHostList))
					{				
						// Server combo changes feed the caption helper with false, while host text
						// edits below pass true.
						_ApiServersCombobox.OnChangeEvent += delegate(int index, string value)
						{
							_ProviderCaptionHelper.OnUrlChanged( value, false);
						};
					}
				}
			}
			else
			{
				if( ! bSingleProviderMode)
				{
					string [] aServerCases = provider.GetApiServerUrlCasesOrNull();
					if( aServerCases == null)
					{
						_HostBaseUrl = new SimpleHostEditor(this, Creator.RootGroup, provider);
					}
					else
					{
						_HostBaseUrl = new SourceHostList( this, Creator.RootGroup, provider);
					}
					_HostBaseUrl.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);
					// Each edit of the host text regenerates the provider caption through the
					// caption helper.
					_HostBaseUrl.TextChanged += delegate( UIC.UIElementModels.TextBoxModel sender)
					{
						_ProviderCaptionHelper.OnUrlChanged( sender.GetValueFromUI(), true);
					};
					_HostBaseUrl.EnabledChangedEvent( );
				}
			}
		}

		if( provider.IsPossibleRequestAccountInformation())
		{
			new ButtonModel(this, Creator.RootGroup,  CPC.Loc.g.GetString("Information"), "", new EventHandler(OnInformation), false, false);
		}
		
		// From here on the field refers to this hidden divider above the option controls;
		// UpdateOptionsDivVisible shows it only when something beneath it is present or visible.
		_OptionsDivLine = new DivLineModel(this, Creator.RootGroup);
		_OptionsDivLine.SetVisible(false);

		// The combo boxes are built from the cached session settings, which are null on a fresh
		// open until OnReceiveSettings supplies them.
		_ServerCombobox = new OttServer( this, m_SessionSettings);
		_StreamStandartComboBox = new OttStreamStandart( this, m_SessionSettings);
		_BitrateCombobox = new OttBitrate( this, m_SessionSettings);
		_HttpCachingCombobox = new OttHttpCache( this, m_SessionSettings);
		_TimeZoneCombobox = new OttTimeZone( this, m_SessionSettings);
		_ProviderEpgShift = new UIC.UIElementModels.ComboBox.ProviderEpgShift( this, provider);

		// The user agent editor appears only for providers whose device ID shares the Stalker or
		// Xtream Codes network base and that already have a live TV provider instance.
		if( provider.GetDeviceID().IsSameNetBase2( NetProviders.g_Stalker.m_BaseDeviceID.m_ID) || provider.GetDeviceID().IsSameNetBase2( NetProviders.g_XtreamCodes.m_BaseDeviceID.m_ID))
		{
			OTTBaseProvider ottprov = provider.GetTvProvider();
			if( ottprov != null)
			{
				_UserAgent = new UserAgent( this, Creator.RootGroup, provider);
			}
		}

		#region Guide Url
		bool bXmltv = false;
		IXmltvUrlProperties xmltvurlprop = provider as IXmltvUrlProperties;
		if( xmltvurlprop != null)
		{
			// The guide URL box offers previously entered guide URLs from input history;
			// ApplyOptions adds the saved value back to that history.
			List<string> lstOldEpg1 = CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl);
			_GuideUrl1 = new UrlPanelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("GuideUrlLabel"), xmltvurlprop.IXmltvUrlProperties_Get(), "", 							"Options_Guide1", lstOldEpg1, null, true, "xml:xmltv:zip:gz");
			bXmltv = true;
		}
		#endregion //GuideUrl

		if( provider.IsUserCaption() && ! bSingleProviderMode)
		{
			if( bXmltv) UIElementModelsViewCreator.Factory.CreateDivLiveView( Creator.RootGroup);
			_ProviderCaptionHelper.Create( this, provider);
			// Runs the caption helper once with the initial host so a caption can be generated
			// before any edit.
			if( _HostBaseUrl != null) _ProviderCaptionHelper.OnUrlChanged( _HostBaseUrl.GetValueFromUI(), false);//generate caption if need
		}

		_bNeedLogin = provider.GetProviderExtApi() != null && provider.GetProviderExtApi().ProviderExtApi_IsNeedLogin();

		_ProviderEpgShift.SetVisible( ! _bNeedLogin);
		

		if( provider.IsNeedUseHLS())
		{
			_UseHLSCheckBoxPanel = new UIC.UIElementModels.CheckBox.UseHLS2(this, provider.m_bUseHLS);
		}

		UpdateOptionsDivVisible();

		UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

		string urlSiteText = provider.GetSiteUrl();
		if( ! string.IsNullOrEmpty( urlSiteText))
			new OptionsUrl(this, urlSiteText);

		AddStatusLine();
		_bNeedLogin = provider.GetProviderExtApi() != null && provider.GetProviderExtApi().ProviderExtApi_IsNeedLogin();
	}

	/// <summary>
	/// A non-null caption shows a Login button, which runs DoLogin through DoCustomButton.
	/// </summary>
	public override string GetCustomButtonCaptionOrNull()
	{
		return _bNeedLogin ? CPC.Loc.g.GetString("Button_Login") : null;
	}


	public override string GetSecondCustomButtonCaptionOrNull()
	{
		return bSingleProviderMode ? null : CPC.Loc.g.GetString("Update");
	}


	/// <summary>
	/// Sizes the controls once their views exist, then starts loading session settings: on a fresh
	/// open it requests them at once when no login is needed, or only when a login is already
	/// filled in; otherwise it replays the cached static settings.
	/// </summary>
	public override void AfterCreateLeftPanel()
	{
		if( _Login != null) _Login.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);                            
	    	if( _Password != null) _Password.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);         
	    	if( _ParentPassword != null) _ParentPassword.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);              
	    	if( _MAC != null) _MAC.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);                        
	    	if( _Device1 != null) _Device1.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);
	    	if( _Device2 != null) _Device2.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);
	    	if( _Sn != null) _Sn.SetMinWidthID( ESetMinWidthIDParam.TextBoxLongWidth);
	    	if( _HostBaseUrl != null) _HostBaseUrl.SetMinWidthID( ESetMinWidthIDParam.TextBoxExtraLongWidth);
			_ProviderCaptionHelper.AfterCreateLeftPanel();
			
	    	if( _ServerCombobox != null) _ServerCombobox.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
			if( _StreamStandartComboBox != null) _StreamStandartComboBox.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
			if( _BitrateCombobox != null) _BitrateCombobox.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
			if( _HttpCachingCombobox != null) _HttpCachingCombobox.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
			if( _TimeZoneCombobox != null) _TimeZoneCombobox.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
			if( _ProviderEpgShift != null) _ProviderEpgShift.SetMinWidthID( ESetMinWidthIDParam.TextBoxWidth);
			if( _ApiServersCombobox != null) _ApiServersCombobox.SetMinWidthID( ESetMinWidthIDParam.TextBoxExtraLongWidth);

		if( State == null && _Result == null)
		{
			OTTBaseProviderType provider = _Provider.GetProviderType() as OTTBaseProviderType;

			if( provider.GetProviderExtApi() != null)
			{	
				if( _bNeedLogin)
				{
					if( !string.IsNullOrEmpty( GetUILogin()))
					{
						RequestSettings();
					}		
				}
				else
				{
					RequestSettings();
					// The init error is set after RequestSettings so the Connecting status that
					// RequestSettings sets does not replace it.
					SetErrorStatus( _InitErrorMessage);
					_InitErrorMessage = null;
				}
			}
		}
		else
		{
			// Returning with a result but without a saved State reuses the cached settings instead
			// of requesting them again.
			if( m_SessionSettings != null && State == null)
			{
				OnReceiveSettings( m_SessionSettings);
			}
		}
	}

	void OnInformation(object sender, EventArgs e)
	{
		OTTBaseProviderType baseProvider = _Provider.GetProviderType() as OTTBaseProviderType;
		baseProvider.RequestAccountInformation( InformationReceiver);
	}

	/// <summary>
	/// Callback from RequestAccountInformation: with an empty error it formats the account fields
	/// into a message box, otherwise it shows the error in the status line.
	/// </summary>
	void InformationReceiver(AccountInformation ai, string error)
	{
	  	if( string.IsNullOrEmpty( error))
		{
			var str = new System.Text.StringBuilder();
		
			str.AppendFormat("Account: {0}\r\n", ai.AccountNumber);
			str.AppendFormat("Active: {0}\r\n", ai.IsActive);
			str.AppendFormat("Balance: {0}{1}\r\n", ai.Balance, ai.Currency);
			str.AppendFormat("Paid up to: {0}\r\n", ai.PaidUpTo);
			str.AppendFormat("Tariff : {0}\r\n", ai.TariffName);
			str.AppendFormat("Price : {0}{1} per {2}", ai.Balance, ai.Currency, ai.Period);

			UIC.Helpers.ShortFunctions.MessageBox_Dlg("", str.ToString(), null, OwnerAppWindow);
		}
		else
		{
			SetErrorStatus( error);
		}
	}

	/// <summary>
	/// The divider shows when the HLS checkbox or guide URL box exists or any option combo box is
	/// visible; the combo boxes must already be constructed, as they are used without null checks.
	/// </summary>
	void UpdateOptionsDivVisible()
	{
		bool bIsOptionsVisible = 
				 _UseHLSCheckBoxPanel != null
				|| _StreamStandartComboBox.IsVisible()
				|| _ServerCombobox.IsVisible()
				|| _BitrateCombobox.IsVisible()
				|| _TimeZoneCombobox.IsVisible()
				|| _HttpCachingCombobox.IsVisible()
				|| _ProviderEpgShift.IsVisible()
				|| _GuideUrl1 != null

			;

		_OptionsDivLine.SetVisible( bIsOptionsVisible);
	}

	/// <summary>
	/// Settings callback from ProviderExtApi_RequestSettings; ignored once the dialog is closing,
	/// otherwise cached in the static field, pushed into each combo box, and the left menu is
	/// relaid out because visibility may have changed.
	/// </summary>
	void OnReceiveSettings(SessionSettings ss)
	{
		if( _SkipNextApplyResults) return;
		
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
	/// Takes new init parameters while the panel is open; a different result action is chained onto
	/// the existing one instead of replacing it, and the new error text is shown.
	/// </summary>
	public override void OnUpdateOfParameter(DlgPanelInitParams imps)
	{
		if( imps.Provider == null) return;
		OTTBaseProviderType baseProvider = _Provider.GetProviderType() as OTTBaseProviderType;

		baseProvider = (OTTBaseProviderType)imps.Provider.GetProviderType();
		if( imps.ResultAction != _ResultAction)
		{
			if( _ResultAction == null) _ResultAction = imps.ResultAction;
			else _ResultAction.ApplyActionChain( imps.ResultAction);
		}

		SetErrorStatus( imps.ErrorText2);
	}

	/// <summary>
	/// Saves the typed credentials into the provider, hides the host and option controls until
	/// fresh settings arrive, then logs out and requests settings again so the new credentials are
	/// used.
	/// </summary>
	void DoLogin()
	{
		ApplyProviderParams();
		SetNormalStatus(CPC.Loc.g.GetString("state_Connecting"));

		if( _HostBaseUrl != null) _HostBaseUrl.SetVisible(false);
		_BitrateCombobox.SetVisible(false);
		_TimeZoneCombobox.SetVisible(false);
		_HttpCachingCombobox.SetVisible( false);
		// The divider stays visible only while the HLS checkbox still sits beneath it.
		if( _UseHLSCheckBoxPanel == null)
		{
			_OptionsDivLine.SetVisible(false);
		}
		
		OTTBaseProviderType baseProvider = _Provider.GetProviderType() as OTTBaseProviderType;

		if( baseProvider.GetProviderExtApi() != null)
		{
 			baseProvider.GetProviderExtApi().ProviderExtApi_Logout();
			RequestSettings();
		}
	}


	/// <summary>
	/// Logs the extended API out before the base update, so the next settings request starts a new
	/// session.
	/// </summary>
	protected override void  DoUpdate()
	{
		OTTBaseProviderType baseProvider = _Provider.GetProviderType() as OTTBaseProviderType;
		IProviderExtApi extapi = baseProvider.GetProviderExtApi();
		if( extapi != null)		extapi.ProviderExtApi_Logout();
		base.DoUpdate();
	}

	/// <summary>
	/// Shows Connecting while waiting; when the API returns false for the request, the status is
	/// cleared at once.
	/// </summary>
	void RequestSettings()
	{
		OTTBaseProviderType baseProvider = _Provider.GetProviderType() as OTTBaseProviderType;

		SetNormalStatus(CPC.Loc.g.GetString("state_Connecting"));
		if( ! baseProvider.GetProviderExtApi().ProviderExtApi_RequestSettings( OnReceiveSettings))
		{
			SetNormalStatus("");
		}
	}

	/// <summary>
	/// Login and passwords are trimmed, so "  abc " is compared and stored as "abc" and surrounding
	/// spaces never count as a change.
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
		return _ParentPassword.GetValueFromUI().Trim();
	}

	/// <summary>
	/// Copies credentials, device IDs, the HLS flag and the server choice into the provider and
	/// returns true when any of them differed; the comparison runs before the writes so it sees the
	/// old values, and since &amp;&amp; binds tighter than || each device check applies only when
	/// its field exists.
	/// </summary>
	protected override bool ApplyProviderParams()
	{
		OTTBaseProviderType provider = _Provider.GetProviderType() as OTTBaseProviderType;

		IMacProperties mac = provider as IMacProperties;
		IStalkerDeviceIDProperties deviceid = provider as IStalkerDeviceIDProperties;

		bool bRes = 
					   provider.m_Login != GetUILogin()
					|| provider.m_Password != GetUIPassword()
					|| provider.m_ParentPassword != GetUIParentPassword()
					|| _MAC != null && mac.IMacProperties_Get() != _MAC.GetValueFromUI()
					|| _Device1 != null && deviceid.IStalkerDeviceIDProperties_GetDevice1() != _Device1.GetValueFromUI()
					|| _Device2 != null && deviceid.IStalkerDeviceIDProperties_GetDevice2() != _Device2.GetValueFromUI()
					|| _Sn != null && deviceid.IStalkerDeviceIDProperties_GetSn() != _Sn.GetValueFromUI()
			;
		provider.m_Login = GetUILogin();
		provider.m_Password = GetUIPassword();
		provider.m_ParentPassword = GetUIParentPassword();
		if( _MAC != null)					mac.IMacProperties_Set(_MAC.GetValueFromUI());
		if( _Device1 != null)					deviceid.IStalkerDeviceIDProperties_SetDevice1( _Device1.GetValueFromUI());
		if( _Device2 != null)					deviceid.IStalkerDeviceIDProperties_SetDevice2( _Device2.GetValueFromUI());
		if( _Sn != null)					deviceid.IStalkerDeviceIDProperties_SetSn( _Sn.GetValueFromUI());

		if( _UseHLSCheckBoxPanel != null && provider.m_bUseHLS != _UseHLSCheckBoxPanel.GetValueFromUI())
		{
			provider.m_bUseHLS = _UseHLSCheckBoxPanel.GetValueFromUI();
			bRes = true;
		}

		// The host editor and server combo box commit their own values in OnOK and report whether
		// anything changed.
		if( _HostBaseUrl != null &&  _HostBaseUrl.OnOK() != EApplyDialogResult.NoChanged)						bRes = true;
		if( _ApiServersCombobox != null && _ApiServersCombobox.OnOK() != EApplyDialogResult.NoChanged)				bRes = true;

		return bRes;
	}

	/// <summary>
	/// Returns NoChanged only when closing has already started; otherwise Changed, even when no
	/// value differed.
	/// </summary>
	public override EApplyDialogResult ApplyOptions()
	{
		if( _SkipNextApplyResults) return EApplyDialogResult.NoChanged;
		
		OTTBaseProviderType provider = _Provider.GetProviderType() as OTTBaseProviderType;

		// A logout happens only when provider parameters changed and an extended API exists, so
		// the next request authenticates with the new values.
		bool bTurnResultEvent = ApplyProviderParams() && provider.GetProviderExtApi() != null;
		if( bTurnResultEvent)
		{
			provider.GetProviderExtApi().ProviderExtApi_Logout();
		}

		{
			// Session settings are sent only when some were received and at least one option combo
			// box is visible; a copy is edited, so the cached settings are not modified here.
			if( m_SessionSettings != null)
			{
				bool bIsOptionsVisible = 
						_StreamStandartComboBox.IsVisible()
						|| _ServerCombobox.IsVisible()
						|| _BitrateCombobox.IsVisible()
						|| _TimeZoneCombobox.IsVisible()
						|| _HttpCachingCombobox.IsVisible()
					;

				if(  bIsOptionsVisible)
				{
					SessionSettings ss = new SessionSettings();
					ss.SetSettingsFrom( m_SessionSettings);

					if(_TimeZoneCombobox.IsVisible())	_TimeZoneCombobox.OnOK( ss);
					if(_BitrateCombobox.IsVisible())	_BitrateCombobox.OnOK( ss);
					if(_ServerCombobox.IsVisible())		_ServerCombobox.OnOK( ss);
					if(_StreamStandartComboBox.IsVisible())	_StreamStandartComboBox.OnOK();
					if( _HttpCachingCombobox.IsVisible())	_HttpCachingCombobox.OnOK( ss);
					if( provider.GetProviderExtApi() != null)
					{
						provider.GetProviderExtApi().ProviderExtApi_ChangeServerSettingsIfNeed( ss);
					}
				}
			}

			_ProviderCaptionHelper.ApplyProviderParams();
			
			if( _ProviderEpgShift.IsVisible())						_ProviderEpgShift.OnOK();

			if( _UserAgent != null) _UserAgent.OnOK();
			if( _GuideUrl1 != null)
			{
				IXmltvUrlProperties xmltv = provider as IXmltvUrlProperties;
				xmltv.IXmltvUrlProperties_Set( _GuideUrl1.GetValueFromUI());
				CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl, _GuideUrl1.GetValueFromUI());
			}
		}

		{
			// The TV source tree is saved on every apply that gets past the skip check, so
			// provider changes persist.
			TvSourcesManager._m.SaveTree(null, null);
		}

		// The pending result action runs once with true and is then dropped.
		if( _ResultAction != null)
		{
			_ResultAction.Action(true);
			_ResultAction = null;
		}
		return EApplyDialogResult.Changed;
	}

	public override bool DoCustomButton()
	{
		DoLogin( );
		return true;
	}

	/// <summary>
	/// An Error result keeps the dialog open; otherwise later applies and settings callbacks are
	/// suppressed because the options were already applied.
	/// </summary>
	public override EResult DoSelfOK( bool isHardwareKey) 
	{
		if( ApplyOptions() == EApplyDialogResult.Error) return EResult.NoClose;

		_SkipNextApplyResults = true;
		return EResult.Normal;	
	}

	/// <summary>
	/// Set by DoSelfOK and BeforeDestroy; makes ApplyOptions and OnReceiveSettings return early.
	/// </summary>
	bool _SkipNextApplyResults = false;

	/// <summary>
	/// Stops callbacks from applying, and clears the busy flag set in the constructor before the
	/// base teardown.
	/// </summary>
	public override void BeforeDestroy()
	{
		_SkipNextApplyResults = true;

		OTTBaseProviderType provider = _Provider.GetProviderType() as OTTBaseProviderType;
		if( provider != null)
			provider.IsBusyByDialog = false;
		base.BeforeDestroy();
	}
}

}
