/*
 * Builds the collapsible extra-options block of an IPTV list provider's settings page. The
 * constructor creates every control hidden except an "Addition options" button. Pressing that
 * button calls ShowAdditionOptions, which reveals the controls, shows the proxy and login
 * sub-panels as their entry buttons, asks the page owner to relayout and focuses the first option.
 * SetParameters later commits each control through OnOK and passes the provider to the sub-panels
 * so they copy their fields onto it.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using Providers;
using Providers.Devices;
using BaseTypes;
using ProvidersEngine;
using UIC.UIElemetModels.DigitText;
using UIC.UIElemetModels.NumberUpDownPanel;
using UIC.UIElemetModels.TextBox;
using UIC.UIElemetModels.TextUpDownPanel;
using UIC.UIElemetModels.RadioButtons;
using UIC.UIElemetModels.ComboBox;
using UIC.UIElemetModels.CheckBox;
using UIC.Colors.Comboboxes;

namespace UIC.TVSources
{
	class
		AdditionIptvOptionsPanel
	{
		/// <summary>
		/// This is the only control visible after construction; it hides itself once pressed.
		/// </summary>
		ButtonModel
			_AdditionOptionsButton;
		ProviderEpgShift
			_ProviderEpgShift;
		IntervalOfUpdates
			_IntervalOfUpdates;
		MergeChannelsWithSameName
			_MergeChannelsWithSameName;
		ImportChannelsAsRadio
			_ImportChannelsAsRadio;
		ImportGuidUrlFromM3u
			_ImportGuidUrlFromM3u;
		ImportGuidFromStream
			_ImportGuidFromStream;
		NetworkInterface
			_NetworkInterface;
		ProviderLogoSourceType
			_ProviderLogoSourceType;

		DivLiveModel
			_DivView1;
		DivLiveModel
			_DivView3;
		DivLiveModel
			_DivView4;
		LoginSubPanel
			_LoginSubPanel;
		UDPProxySubPanel
			_IPTVProxySubPanel;
		CustomListProvider
			_CustomListProvider;
		UIElemetModelsViewCreator
			_Creator;
		bool
			_bEdemMode;

		public AdditionIptvOptionsPanel(LeftMenuPageModelContext c, CustomListProvider CustomListProvider, bool bEdemMode)
		{
			_CustomListProvider = CustomListProvider;
			_Creator = c.Creater;
			_bEdemMode = bEdemMode;
			_AdditionOptionsButton = new ButtonModel(c, c.Creater.RootGroup, CPC.Loc.g.GetString("Addition options"), null, ShowAdditionOptions);
			_ProviderEpgShift = new ProviderEpgShift(c, CustomListProvider.GetBaseNetProviderType());
			_ProviderEpgShift.SetVisible(false);
			
			_ImportGuidUrlFromM3u = new ImportGuidUrlFromM3u(c, CustomListProvider);
            _ImportGuidUrlFromM3u.SetVisible(false);

			_ImportGuidFromStream = new ImportGuidFromStream(c, CustomListProvider);
            _ImportGuidFromStream.SetVisible(false);

			_DivView1 = new DivLiveModel(c, c.Creater.RootGroup);
			_DivView1.SetVisible(false);
			_MergeChannelsWithSameName = new MergeChannelsWithSameName(c, CustomListProvider);
			_MergeChannelsWithSameName.SetVisible(false);

			_ImportChannelsAsRadio = new ImportChannelsAsRadio(c, CustomListProvider);
			_ImportChannelsAsRadio.SetVisible(false);

			_IntervalOfUpdates = new IntervalOfUpdates(c, CustomListProvider, c.Creater.RootGroup);
			_IntervalOfUpdates.SetVisible(false);

			_DivView3 = new DivLiveModel(c, c.Creater.RootGroup);
			_DivView3.SetVisible(false);

			// The network interface, login, proxy and fourth divider exist only when
			// GlobalUI.bPossibleUserAgent is set. Otherwise these fields stay null, and every
			// later use checks for null.
			if (CPC.Customization.GlobalUI.bPossibleUserAgent)
			{
				_NetworkInterface = new NetworkInterface(c, CustomListProvider);
				_NetworkInterface.SetVisible(false);
				// In Edem mode no proxy sub-panel is created, so its settings are neither shown
				// nor written back by SetParameters.
				if (!bEdemMode)
				{
					_IPTVProxySubPanel = new UDPProxySubPanel(c, CustomListProvider);
				}
				_LoginSubPanel = new LoginSubPanel(c, CustomListProvider);

				_DivView4 = new DivLiveModel(c, c.Creater.RootGroup);
				_DivView4.SetVisible(false);
			}
			_ProviderLogoSourceType = new ProviderLogoSourceType(c, CustomListProvider);
			_ProviderLogoSourceType.SetVisible(false);
		}

		internal void ShowAdditionOptions(object sender, System.EventArgs ev)
		{
			_AdditionOptionsButton.SetVisible(false);
			DeviceID deviceID = _CustomListProvider.GetDeviceID();

			// This Edem check compares the provider's device ID with EdemTv's base device instead
			// of using the constructor flag. For Edem devices the radio-import and
			// network-interface options stay hidden.
			bool bNotForEdem = !deviceID.IsSameNetBase(NetProviders.g_EdemTv.m_BaseDeviceID.m_ID);
			bool bForIptvClient = bNotForEdem;
			
			_MergeChannelsWithSameName.SetVisible(true);
			_IntervalOfUpdates.SetVisible(true);

			if (bNotForEdem)
			{
				_ImportChannelsAsRadio.SetVisible(true);
			}	

			_DivView1.SetVisible(true);
			_DivView3.SetVisible(true);
			if (_DivView4 != null)
			{
				_DivView4.SetVisible(true);
			}
			if (bForIptvClient && _NetworkInterface != null)
			{
				_NetworkInterface.SetVisible(true);
			}
			
			_ProviderEpgShift.SetVisible(true);
			_ImportGuidUrlFromM3u.SetVisible(true);
			_ImportGuidFromStream.SetVisible(true);

			_ProviderLogoSourceType.SetVisible(true);

			if (_IPTVProxySubPanel != null)
			{
				_IPTVProxySubPanel.ShowOneButton();
			}

			if (_LoginSubPanel != null)
			{
				_LoginSubPanel.ShowOneButton();
			}

			// The owner must be told after visibility changes so the page layout includes the
			// newly shown controls.
			_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			_MergeChannelsWithSameName.RequestFocus();
			
		}

		/// <summary>
		/// Each control's OnOK runs whether or not the options were ever expanded. The sub-panels
		/// receive the provider explicitly so they can write login, password and proxy settings
		/// onto it.
		/// </summary>
		public void SetParameters(CustomListProvider CustomListProvider)
		{
			_IntervalOfUpdates.OnOK();
			_MergeChannelsWithSameName.OnOK();
			_ImportChannelsAsRadio.OnOK();
			_ProviderEpgShift.OnOK();
			_ImportGuidUrlFromM3u.OnOK();
			_ImportGuidFromStream.OnOK();
			if (_NetworkInterface != null)
			{
				_NetworkInterface.OnOK();
			}
			_ProviderLogoSourceType.OnOK();
			
if (_IPTVProxySubPanel!=null)
{
			_IPTVProxySubPanel.SetParameters(CustomListProvider);
}
if (_LoginSubPanel!=null)
{
			_LoginSubPanel.SetParameters(CustomListProvider);
}	
		}
	}
}
