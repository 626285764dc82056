/*
 * Keeps a set of extra IPTV provider options hidden behind one button and later saves them back to
 * the provider. The constructor creates each option model hidden, and three settings decide which
 * ones exist at all: the radio-only hide flag, GlobalUI.bPossibleUserAgent and bEdemMode.
 * ShowAdditionOptions hides the button, reveals the options that were created and refreshes the
 * page layout. SetParameters writes each created option back to the provider, with the same null
 * checks, so options that were never built are skipped.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers;

using System;
using CPC;
using CPC.Engines.Storage;
using CPC.Customization;
using Providers;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.CheckBox;
//addition
internal class AdditionIptvOptionsPanel
{
    ButtonModel _AdditionOptionsButton;

    ProviderEpgShift _ProviderEpgShift;
    IntervalOfUpdates _IntervalOfUpdates;
    ProviderChannelsFilter _ProviderChannelsFilter;
    UseOriginalChannelNames _UseOriginalChannelNames;
    MergeChannelsWithSameName _MergeChannelsWithSameName;
    ImportChannelsAsRadio _ImportChannelsAsRadio;
    ImportGuidUrlFromM3u _ImportGuidUrlFromM3u;
    ImportGuidFromStream _ImportGuidFromStream;
    /// <summary>
    /// Stays null unless GlobalUI.bPossibleUserAgent was true when the panel was built.
    /// </summary>
    NetworkInterface? _NetworkInterface;
    ProviderLogoSourceType _ProviderLogoSourceType;

    DivLineModel _DivView1;
    DivLineModel _DivView3;
    DivLineModel _DivView4;

    /// <summary>
    /// Null unless a user agent is possible and the panel was not built in bEdemMode.
    /// </summary>
    UDPProxySubPanel? _IPTVProxySubPanel = null;
    LoginSubPanel? _LoginSubPanel;

    CustomListProvider _CustomListProvider;
    UIElementModelsViewCreator _Creator;
    bool _bEdemMode = false;

    /// <summary>
    /// Creates every option hidden behind the "Addition options" button. When radio-only mode is
    /// hidden, the EPG, guide import, radio, filter and logo options are never created and stay
    /// null.
    /// </summary>
    public AdditionIptvOptionsPanel(BaseDlgPanel c, CustomListProvider CustomListProvider, bool bEdemMode)
    {
        // Read once here, so the set of created options is fixed for the panel's lifetime even if
        // the flag changes later.
        bool bHideRadio = Manager.Current.IsHide(BaseCustom.EHideFlags.HideTvModeOnlyRadio);

        _CustomListProvider = CustomListProvider;
        _Creator = c.Creator;
        _bEdemMode = bEdemMode;
        //addition
        _AdditionOptionsButton = new ButtonModel(c, c.Creator.RootGroup, Loc.g.GetString("Addition options"), null, ShowAdditionOptions);

        if (!bHideRadio)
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

        _UseOriginalChannelNames = new UseOriginalChannelNames(c, CustomListProvider);
        _UseOriginalChannelNames.SetVisible(false);

        _MergeChannelsWithSameName = new MergeChannelsWithSameName(c, CustomListProvider);
        _MergeChannelsWithSameName.SetVisible(false);

        if (!bHideRadio)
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


        // The network interface, proxy and login options exist only when a user agent is possible.
        // Proxy is also left out in bEdemMode.
        if (GlobalUI.bPossibleUserAgent)
        {
            _NetworkInterface = new NetworkInterface(c, CustomListProvider);
            _NetworkInterface.SetVisible(false);
            if (!bEdemMode)
            {
                _IPTVProxySubPanel = new UDPProxySubPanel(c, CustomListProvider);
            }
            _LoginSubPanel = new LoginSubPanel(c, CustomListProvider);
            _DivView4 = new DivLineModel(c, c.Creator.RootGroup);
            _DivView4.SetVisible(false);
        }

        if (!bHideRadio)
        {
            _ProviderLogoSourceType = new ProviderLogoSourceType(c, CustomListProvider);
            _ProviderLogoSourceType.SetVisible(false);
        }
    }

    internal void ShowAdditionOptions(object? sender, EventArgs ev)
    {
        _AdditionOptionsButton.SetVisible(false);

        // The device check is made on each click, not at construction, so it uses the provider's
        // current device.
        var bd = _CustomListProvider.GetDeviceID();
        // Despite its name, bEdem is true when the device is not based on the g_EdemTv device.
        bool bEdem = !bd.IsSameNetBase2(Providers.Devices.NetProviders.g_EdemTv.m_BaseDeviceID.m_ID);

        // bIPTV is the same value as bEdem, so the network interface is shown only for devices not
        // based on g_EdemTv.
        bool bIPTV = bEdem;
        _UseOriginalChannelNames.SetVisible(true);
        _MergeChannelsWithSameName.SetVisible(true);
        _IntervalOfUpdates.SetVisible(true);
        // On a device based on g_EdemTv the radio option stays hidden even when it was created,
        // but SetParameters still calls its OnOK.
        if (bEdem && _ImportChannelsAsRadio != null)
            _ImportChannelsAsRadio.SetVisible(true);

        if (_DivView1 != null) _DivView1.SetVisible(true);

        // _DivView3 is always created in the constructor.
        _DivView3!.SetVisible(true);
        if (_DivView4 != null) _DivView4.SetVisible(true);
        if (bIPTV)
        {
            if (_NetworkInterface != null) _NetworkInterface.SetVisible(true);
        }
        if (_ProviderEpgShift != null) _ProviderEpgShift.SetVisible(true);
        if (_ImportGuidUrlFromM3u != null) _ImportGuidUrlFromM3u.SetVisible(true);
        if (_ImportGuidFromStream != null) _ImportGuidFromStream.SetVisible(true);
        if (_ProviderChannelsFilter != null) _ProviderChannelsFilter.SetVisible(true);
        if (_ProviderLogoSourceType != null) _ProviderLogoSourceType.SetVisible(true);

        // The proxy and login sub-panels are not switched visible here; each one reveals only its
        // own entry button.
        if (_IPTVProxySubPanel != null) _IPTVProxySubPanel.ShowOneButton();
        if (_LoginSubPanel != null) _LoginSubPanel.ShowOneButton();


        // Runs after every visibility change so the page recomputes its layout once, then focus
        // moves to the first option that is always present.
        _Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        _UseOriginalChannelNames.RequestFocus();
    }
    /// <summary>
    /// Saves each created option to the provider. needUpdate is only ever set to true here, never
    /// cleared, so the caller's earlier value survives.
    /// </summary>
    public void SetParameters(CustomListProvider CustomListProvider, ref bool needUpdate)
    {
        // These three options are always created in the constructor, so they are saved without
        // null checks.
        _IntervalOfUpdates.OnOK();
        _UseOriginalChannelNames.OnOK();
        _MergeChannelsWithSameName.OnOK();

        // When radio-only mode is hidden the radio option is never built, and the provider is
        // forced to import channels as radio. With bHideRadio true the value stored is true
        // whatever it was before.
        if (_ImportChannelsAsRadio != null)
            _ImportChannelsAsRadio!.OnOK();
        else
            CustomListProvider.m_bImportChannelsAsRadio = true;

        if (_ProviderEpgShift != null) _ProviderEpgShift.OnOK();
        if (_ImportGuidUrlFromM3u != null) _ImportGuidUrlFromM3u.OnOK();
        if (_ImportGuidFromStream != null) _ImportGuidFromStream.OnOK();

        if (_ProviderChannelsFilter != null)
        {
            // Of all the options here, only the channel filter result can request an update. Any
            // result other than NoChanged sets needUpdate.
            var bHDvsHD_changed = _ProviderChannelsFilter.OnOK();
            if (bHDvsHD_changed != EApplyDialogResult.NoChanged)
                needUpdate = true;
        }

        // The network interface is saved whenever it was created, even on a g_EdemTv-based device
        // where ShowAdditionOptions never showed it.
        if (_NetworkInterface != null) _NetworkInterface.OnOK();

        if (_ProviderLogoSourceType != null) _ProviderLogoSourceType.OnOK();

        // The sub-panels receive the provider that was passed in, not the one kept in
        // _CustomListProvider.
        if (_IPTVProxySubPanel! != null) _IPTVProxySubPanel.SetParameters(CustomListProvider);

        if (_LoginSubPanel != null) _LoginSubPanel.SetParameters(CustomListProvider);
    }
}
