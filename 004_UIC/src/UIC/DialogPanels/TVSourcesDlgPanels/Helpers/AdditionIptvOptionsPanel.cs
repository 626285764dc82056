/*
 * Builds a collapsed block of extra IPTV source options in which every control starts hidden and
 * only an "Addition options" button shows. Pressing the button runs ShowAdditionOptions, which
 * hides the button, reveals the controls that were created and asks the page to redo its layout.
 * Which controls exist depends on a customization hide flag, a global user-agent flag and the mode
 * flag passed to the constructor. Controls that were not created stay null, so the show and save
 * paths check each optional one first. SetParameters writes every existing control back to the
 * provider and raises the caller's update flag when the channel filter changed.
 */
using System;
using System.Text;
using UIC.UIElementModels;
using CPC.Loc;
using CPC.Customization;
using Providers.Devices;
using BaseTypes;

namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
	class AdditionIptvOptionsPanel
	{
		private ButtonModel			_AdditionOptionsButton;
		private ComboBox.ProviderEpgShift		    _ProviderEpgShift;
		private NumberUpDownPanel.IntervalOfUpdates	_IntervalOfUpdates;
		private ComboBox.ProviderChannelsFilter		_ProviderChannelsFilter;
		private CheckBox.UseOriginalChannelNames	_UseOriginalChannelNames;
		private CheckBox.MergeChannelsWithSameName	_MergeChannelsWithSameName;
		private CheckBox.ImportChannelsAsRadio		_ImportChannelsAsRadio;
		private CheckBox.ImportGuidUrlFromM3u		_ImportGuidUrlFromM3u;
		private CheckBox.ImportGuidFromStream		_ImportGuidFromStream;
		private ComboBox.NetworkInterface			_NetworkInterface;
		private ComboBox.ProviderLogoSourceType		_ProviderLogoSourceType;

		private DivLineModel			_DivView1;
		private DivLineModel			_DivView3;
		private DivLineModel			_DivView4;


		private LoginSubPanel			_LoginSubPanel;
		private UDPProxySubPanel				_IPTVProxySubPanel;

		private Providers.CustomListProvider		_CustomListProvider;
		private UIElementModelsViewCreator		_Creator;
		private bool							_bEdemMode;


		public AdditionIptvOptionsPanel(BaseDlgPanel c, Providers.CustomListProvider CustomListProvider, bool bEdemMode)
		{
			// When this customization flag is set, the EPG shift, guide import, first divider,
			// radio import, channel filter and logo source controls are never created.
			bool bHideRadio = Manager.Current.IsHide(BaseCustom.EHideFlags.HideTvModeOnlyRadio);
			_CustomListProvider = CustomListProvider;
			_Creator = c.Creator;
			_bEdemMode = bEdemMode;

			// This button is the only element left visible after construction, and clicking it
			// calls ShowAdditionOptions.
			_AdditionOptionsButton = new ButtonModel(c, c.Creator.RootGroup, g.GetString("Addition options"), null, ShowAdditionOptions, false, false);

			if (!bHideRadio)
			{
				_ProviderEpgShift = new ComboBox.ProviderEpgShift(c, CustomListProvider.GetBaseNetProviderType());
				_ProviderEpgShift.SetVisible(false);

				_ImportGuidUrlFromM3u = new CheckBox.ImportGuidUrlFromM3u(c, CustomListProvider);
				_ImportGuidUrlFromM3u.SetVisible(false);

				_ImportGuidFromStream = new CheckBox.ImportGuidFromStream(c, CustomListProvider);
				_ImportGuidFromStream.SetVisible(false);

				_DivView1 = new DivLineModel(c, c.Creator.RootGroup);
				_DivView1.SetVisible(false);
			}

			_UseOriginalChannelNames = new CheckBox.UseOriginalChannelNames(c, CustomListProvider);
			_UseOriginalChannelNames.SetVisible(false);

			_MergeChannelsWithSameName = new CheckBox.MergeChannelsWithSameName(c, CustomListProvider);
			_MergeChannelsWithSameName.SetVisible(false);

			if (!bHideRadio)
			{
				_ImportChannelsAsRadio = new CheckBox.ImportChannelsAsRadio(c, CustomListProvider);
				_ImportChannelsAsRadio.SetVisible(false);

				_ProviderChannelsFilter = new ComboBox.ProviderChannelsFilter(c, CustomListProvider);
				_ProviderChannelsFilter.SetVisible(false);
			}

			// The interval, original-name and merge controls are always created, which is why
			// later code uses them without null checks.
			_IntervalOfUpdates = new NumberUpDownPanel.IntervalOfUpdates(c, CustomListProvider, c.Creator.RootGroup);
			_IntervalOfUpdates.SetVisible(false);

			_DivView3 = new DivLineModel(c, c.Creator.RootGroup);
			_DivView3.SetVisible(false);

			// The network interface, login and fourth divider exist only when this global flag is
			// set, and the proxy sub-panel also needs the mode flag to be false.
			if (GlobalUI.bPossibleUserAgent)
			{
				_NetworkInterface = new ComboBox.NetworkInterface(c, CustomListProvider);
				_NetworkInterface.SetVisible(false);

				// The proxy and login sub-panels hide their own controls in their constructors, so
				// they need no SetVisible call here.
				if(!bEdemMode)
					_IPTVProxySubPanel = new UDPProxySubPanel(c, CustomListProvider);

				_LoginSubPanel = new LoginSubPanel(c, CustomListProvider);

				_DivView4 = new DivLineModel(c, c.Creator.RootGroup);
				_DivView4.SetVisible(false);
			}

			if (!bHideRadio)
			{
				_ProviderLogoSourceType = new ComboBox.ProviderLogoSourceType(c, CustomListProvider);
				_ProviderLogoSourceType.SetVisible(false);
			}
		}


		internal void ShowAdditionOptions(object sender, EventArgs ev)
		{
			_AdditionOptionsButton.SetVisible(false);

			DeviceID did = _CustomListProvider.GetDeviceID();

			// When the provider's device shares a net base with the provider named in
			// NetProviders, this is false, and both radio import and the network interface stay
			// hidden.
			bool bShowM3u = !did.IsSameNetBase2(NetProviders.g_EdemTv.m_BaseDeviceID.m_ID);
			bool bShowNeth = bShowM3u;

			_UseOriginalChannelNames.SetVisible(true);
			_MergeChannelsWithSameName.SetVisible(true);
			_IntervalOfUpdates.SetVisible(true);

			if (bShowM3u && _ImportChannelsAsRadio != null)
				_ImportChannelsAsRadio.SetVisible(true);

			if (_DivView1 != null)
				_DivView1.SetVisible(true);
			
			_DivView3.SetVisible(true);

			if (_DivView4 != null)
				_DivView4.SetVisible(true);

			if (bShowNeth && _NetworkInterface != null)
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

			// Each sub-panel reveals only its entry control; the login panel expands on its own if
			// a login is already filled in.
			if(_IPTVProxySubPanel!=null)
				_IPTVProxySubPanel.ShowOneButton();
			
			if( _LoginSubPanel != null)
				_LoginSubPanel.ShowOneButton();

			// The layout must be refreshed after the visibility changes, before focus moves to the
			// first checkbox.
			_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			_UseOriginalChannelNames.RequestFocus();
		}


		/// <summary>
		/// Reads each control through OnOK, skipping any control that was not created, and finishes
		/// with the proxy and login values.
		/// </summary>
		public void SetParameters(Providers.CustomListProvider CustomListProvider, ref bool needUpdate)
		{
			_IntervalOfUpdates.OnOK();
			_UseOriginalChannelNames.OnOK();
			_MergeChannelsWithSameName.OnOK();

			// Without a radio import control, the provider is always set to import channels as
			// radio.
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
			{
				// needUpdate is only ever set to true here, never cleared, so a true value from
				// the caller survives.
				if (_ProviderChannelsFilter.OnOK() != ComboBox.ProviderChannelsFilter.EChangeStatus.Unchanged)
					needUpdate = true;
			}
			if (_NetworkInterface != null)
				_NetworkInterface.OnOK();

			if (_ProviderLogoSourceType != null)
				_ProviderLogoSourceType.OnOK();

			if (_IPTVProxySubPanel != null)
			{
				_IPTVProxySubPanel.SetParameters(CustomListProvider);
			}

			if (_LoginSubPanel != null)
			{
				_LoginSubPanel.SetParameters(CustomListProvider);
			}
		}

	}
}
