/*
 * Builds a collapsible block of extra IPTV provider options on an options page: at first only an
 * "Addition options" button is visible, and every other control is created hidden. Clicking the
 * button hides it, reveals the controls that were created, and asks the page owner to lay the page
 * out again. Which controls exist depends on customization flags and on bEdemMode, so fields left
 * null are skipped both when showing and when saving. SetParameters copies the UI values back into
 * the CustomListProvider through each control's OnOK or the sub-panels' own SetParameters, and may
 * raise needUpdate.
 */
using BaseTypes;
using CPC.Loc;
using Providers;
using Providers.Devices;
using System;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.TVSources.Helpers
{

    // UDP Proxy logic
    class UDPProxySubPanel
    {
        M3uEnableProxy _EnabledProxyCheckBox;
        TextBoxModel _ProxyHost;
        TextBoxModel _ProxyPort;

        /// <summary>
        /// All three controls start hidden; ShowOneButton later reveals only the checkbox, and
        /// nothing in this class shows the host and port boxes.
        /// </summary>
        public UDPProxySubPanel(LeftSideBasePage c, CustomListProvider CustomListProvider)
        {
            _EnabledProxyCheckBox = new M3uEnableProxy(c, CustomListProvider);

            _ProxyHost = new TextBoxModel(c, c.Creator.RootGroup, g.GetString("Host"), CustomListProvider.m_ProxyHost, "Options_Host");
            _ProxyHost.SetVisible(false);

            // The port is edited as text, so it is turned into a string here and parsed back with
            // SafeToInt in SetParameters.
            _ProxyPort = new TextBoxModel(c, c.Creator.RootGroup, g.GetString("Port"), CustomListProvider.m_ProxyPort.ToString(), "Options_Port");
            _ProxyPort.SetVisible(false);
            _ProxyPort.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

            // The checkbox is given the host and port models, so both must already be constructed
            // at this point.
            _EnabledProxyCheckBox.SetHostPort(_ProxyHost, _ProxyPort);

            _EnabledProxyCheckBox.SetVisible(false);
        }

		internal void ShowOneButton()
		{
            _EnabledProxyCheckBox.SetVisible(true);
		}

		public void SetParameters(CustomListProvider CustomListProvider)
        {
            // Host and port are read from the UI and written to the provider even when the
            // checkbox is off.
            CustomListProvider.m_bProxyEnable = _EnabledProxyCheckBox.GetValueFromUI();
            CustomListProvider.m_ProxyHost = _ProxyHost.GetValueFromUI();
            CustomListProvider.m_ProxyPort = Tools.MyStrings.SafeToInt(_ProxyPort.GetValueFromUI());
        }
    }

    class LoginSubPanel
    {
        ButtonModel _LoginButton;
        TextBoxModel _Login;
        PasswordModel _Password;
        UIElementModelsViewCreator _Creator;

        /// <summary>
        /// Starts with the login button and both credential fields hidden; the creator is kept so
        /// ShowLogin can ask the page owner to refresh the layout.
        /// </summary>
        public LoginSubPanel(LeftSideBasePage c, CustomListProvider CustomListProvider)
        {
            _Creator = c.Creator;
            _LoginButton = new ButtonModel(c, c.Creator.RootGroup, g.GetString("Login"), null, ShowLogin);
            _LoginButton.SetVisible(false);

            _Login = new TextBoxModel(c, c.Creator.RootGroup, g.GetString("Login"), CustomListProvider.ProviderParams.m_Login, "Options_Login");
            _Login.SetVisible(false);

            _Password = new PasswordModel(c, c.Creator.RootGroup, PasswordModel.EType.Single, CustomListProvider.ProviderParams.m_Password);
            _Password.SetVisible(false);
        }

        public void SetParameters(CustomListProvider CustomListProvider)
        {
            CustomListProvider.ProviderParams.m_Login = _Login.GetValueFromUI();
            CustomListProvider.ProviderParams.m_Password = _Password.GetValueFromUI();
        }

		internal void ShowOneButton()
		{
			_LoginButton.SetVisible(true);

			// If a login is already filled in, for example one loaded from the provider in the
			// constructor, the fields open at once so the saved value is not hidden behind the
			// button.
			if (_Login.GetValueFromUI() != "")
			{
				ShowLogin(null, null);
			}
		}

		/// <summary>
		/// Swaps the button for the login and password fields; it is also the button's click
		/// handler, hence the sender and event arguments, which it ignores.
		/// </summary>
		internal void ShowLogin(object sender, EventArgs ev)
		{
			_LoginButton.SetVisible(false);
			_Login.SetVisible(true);
			_Password.SetVisible(true);

			// Visibility changed after layout, so the page owner must be told to refresh it.
			_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}
	}

	class AdditionIptvOptionsPanel
	{
        ButtonModel _AdditionOptionsButton;
        ProviderEpgShift _ProviderEpgShift;
		IntervalOfUpdates _IntervalOfUpdates;
		ProviderChannelsFilter _ProviderChannelsFilter;
        MergeChannelsWithSameName _MergeChannelsWithSameName;
        ImportChannelsAsRadio _ImportChannelsAsRadio;
        ImportGuidUrlFromM3u _ImportGuidUrlFromM3u;
        ImportGuidFromStream _ImportGuidFromStream;
        NetworkInterface _NetworkInterface;
        ProviderLogoSourceType _ProviderLogoSourceType;
        DivLineModel _DivView1;
        DivLineModel _DivView3;
        DivLineModel _DivView4;
        LoginSubPanel _LoginSubPanel;
        UDPProxySubPanel _IPTVProxySubPanel;
        CustomListProvider _CustomListProvider;
        UIElementModelsViewCreator _Creator;
        bool _bEdemMode;

        public AdditionIptvOptionsPanel(LeftSideBasePage c, CustomListProvider CustomListProvider, bool bEdemMode)
		{
            // When this flag is set, the EPG shift, both GUID import controls, the first divider,
            // radio import, channel filter and logo source controls are never created and stay
            // null.
            bool hideTvModeOnlyRadio = CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio);

            _CustomListProvider = CustomListProvider;
			_Creator = c.Creator;
			_bEdemMode = bEdemMode;

			// The only control visible from the start; clicking it runs ShowAdditionOptions.
			_AdditionOptionsButton = new ButtonModel(c, c.Creator.RootGroup, g.GetString("Addition options"), null, ShowAdditionOptions);

            if (!hideTvModeOnlyRadio)
            {
				_ProviderEpgShift = new ProviderEpgShift(c, CustomListProvider.GetBaseNetProviderType());
				_ProviderEpgShift.SetVisible(false);

				_ImportGuidUrlFromM3u = new ImportGuidUrlFromM3u(c, CustomListProvider);
				_ImportGuidUrlFromM3u.SetVisible(false);

				_ImportGuidFromStream = new ImportGuidFromStream(c, CustomListProvider);
				_ImportGuidFromStream.SetVisible(false);

                _DivView1 = new DivLineModel(c, c.Creator.RootGroup);
				_DivView1.SetVisible(false);
			}

            _MergeChannelsWithSameName = new MergeChannelsWithSameName(c, CustomListProvider);
			_MergeChannelsWithSameName.SetVisible(false);

            if (!hideTvModeOnlyRadio)
            {
				_ImportChannelsAsRadio = new ImportChannelsAsRadio(c, CustomListProvider);
				_ImportChannelsAsRadio.SetVisible(false);

				_ProviderChannelsFilter = new ProviderChannelsFilter(c, CustomListProvider);
				_ProviderChannelsFilter.SetVisible(false);
			}

			_IntervalOfUpdates = new IntervalOfUpdates(c, CustomListProvider, c.Creator.RootGroup);
			_IntervalOfUpdates.SetVisible(false);

			_DivView3 = new DivLineModel(c, c.Creator.RootGroup);
			_DivView3.SetVisible(false);

			// Network interface, login panel and fourth divider exist only when this flag is set;
			// the proxy panel also needs bEdemMode to be false.
			if (CPC.Customization.GlobalUI.bPossibleUserAgent)
            {
                _NetworkInterface = new NetworkInterface(c, CustomListProvider);
                _NetworkInterface.SetVisible(false);

                if (!bEdemMode)
                    _IPTVProxySubPanel = new UDPProxySubPanel(c, CustomListProvider);

				_LoginSubPanel = new LoginSubPanel(c, CustomListProvider);

				_DivView4 = new DivLineModel(c, c.Creator.RootGroup);
				_DivView4.SetVisible(false);
			}

            if (!hideTvModeOnlyRadio)
            {
				_ProviderLogoSourceType = new ProviderLogoSourceType(c, CustomListProvider);
				_ProviderLogoSourceType.SetVisible(false);
			}
		}

        internal void ShowAdditionOptions(object sender, EventArgs ev)
        {
            // The button hides itself, so the block stays expanded after one click.
            _AdditionOptionsButton.SetVisible(false);

            DeviceID deviceID = _CustomListProvider.GetDeviceID();
            // True when the device's net base differs from g_EdemTv's base device ID; isM3U
            // repeats this value and gates the network interface.
            bool bIPTV_EDEM = !deviceID.IsSameNetBase(NetProviders.g_EdemTv.m_BaseDeviceID.m_ID);
            bool isM3U = bIPTV_EDEM;

            _MergeChannelsWithSameName.SetVisible(true);
			_IntervalOfUpdates.SetVisible(true);

            if (bIPTV_EDEM && _ImportChannelsAsRadio != null)
            {
                _ImportChannelsAsRadio.SetVisible(true);
            }

            if (_DivView1 != null)
			    _DivView1.SetVisible(true);

			_DivView3.SetVisible(true);

			if (_DivView4 != null)
                _DivView4.SetVisible(true);

            if (isM3U && _NetworkInterface != null)
                _NetworkInterface.SetVisible(true);

            if (_ProviderEpgShift != null)
				_ProviderEpgShift.SetVisible(true);

			if (_ImportGuidUrlFromM3u != null)
                _ImportGuidUrlFromM3u.SetVisible(true);

            if (_ImportGuidFromStream != null)
                _ImportGuidFromStream.SetVisible(true);

            if (_ProviderChannelsFilter != null)
                _ProviderChannelsFilter.SetVisible(true);

            if (_ProviderLogoSourceType != null)
                _ProviderLogoSourceType.SetVisible(true);

            // The sub-panels reveal only their entry controls here; the login panel also opens its
            // fields when a login is already set.
            if (_IPTVProxySubPanel != null)
			    _IPTVProxySubPanel.ShowOneButton();

            if (_LoginSubPanel != null)
                _LoginSubPanel.ShowOneButton();

			// The relayout has to follow all visibility changes; focus then moves to a control
			// that is always created.
			_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            _MergeChannelsWithSameName.RequestFocus();
        }


        /// <summary>
        /// Called whether or not the block was ever expanded; controls skipped at construction are
        /// left out, apart from radio import, which then gets a fixed value.
        /// </summary>
        public void SetParameters(CustomListProvider CustomListProvider, ref bool needUpdate)
        {
            _IntervalOfUpdates.OnOK();
            _MergeChannelsWithSameName.OnOK();

            if (_ImportChannelsAsRadio != null)
                _ImportChannelsAsRadio.OnOK();
            else
                CustomListProvider.m_bImportChannelsAsRadio = true;

            if (_ProviderEpgShift != null)
                _ProviderEpgShift.OnOK();

            if (_ImportGuidUrlFromM3u != null)
                _ImportGuidUrlFromM3u.OnOK();

            if (_ImportGuidFromStream != null)
                _ImportGuidFromStream.OnOK();

            if (_ProviderChannelsFilter != null)
                if (_ProviderChannelsFilter.OnOK() != EChannelFilter.AS_IS)
                    needUpdate = true;

            if (_NetworkInterface != null)
                _NetworkInterface.OnOK();

            if (_ProviderLogoSourceType != null)
                _ProviderLogoSourceType.OnOK();

            // Null when bEdemMode was set or the customization flag was off, so the provider's
            // proxy settings are then left unchanged.
            if (_IPTVProxySubPanel != null)
                 _IPTVProxySubPanel.SetParameters(CustomListProvider);

            if (_LoginSubPanel != null)
                _LoginSubPanel.SetParameters(CustomListProvider);
        }
    }
}
