/*
 * Adds a proxy enable checkbox and host and port boxes for a custom list provider. All three start
 * hidden and are filled from the provider's proxy fields. The checkbox receives both boxes through
 * SetHostPort. ShowOneButton reveals only the checkbox. SetParameters writes all three values
 * back.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers;

using CPC;
using CPC.Engines.Storage;
using Providers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;


internal class UDPProxySubPanel
{
    M3uEnableProxy _EnabledProxyCheckBox;
    TextBoxModel _ProxyHost;
    TextBoxModel _ProxyPort;
    public UDPProxySubPanel(BaseDlgPanel c, CustomListProvider CustomListProvider)
    {
        _EnabledProxyCheckBox = new M3uEnableProxy(c, CustomListProvider);

        _ProxyHost = new TextBoxModel(c, c.Creator.RootGroup, Loc.g.GetString("Host"), CustomListProvider.m_ProxyHost, "Options_Host");
        _ProxyHost.SetVisible(false);

        // The port is stored as a number and shown as text in a short box.
        _ProxyPort = new TextBoxModel(c, c.Creator.RootGroup, Loc.g.GetString("Port"), CustomListProvider.m_ProxyPort.ToString(), "Options_Port");
        _ProxyPort.SetVisible(false);
        _ProxyPort.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

        _EnabledProxyCheckBox.SetHostPort(_ProxyHost, _ProxyPort);
        _EnabledProxyCheckBox.SetVisible(false);
    }
    internal void ShowOneButton()
    {
        _EnabledProxyCheckBox.SetVisible(true);
    }

    public void SetParameters(CustomListProvider CustomListProvider)
    {
        CustomListProvider.m_bProxyEnable = _EnabledProxyCheckBox.GetValueFromUI();
        CustomListProvider.m_ProxyHost = _ProxyHost.GetValueFromUI();
        // The port text is converted back to a number with SafeToInt.
        CustomListProvider.m_ProxyPort = Tools.MyStrings.SafeToInt(_ProxyPort.GetValueFromUI());
    }
}
