/*
 * Proxy settings block for a list provider: an enable check box tied to host and port text boxes.
 * All three start hidden until ShowOneButton reveals the check box. SetParameters writes the three
 * values back onto the provider.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using Providers;
using UIC.UIElemetModels.CheckBox;
using UIC.UIElemetModels.ComboBox;
using UIC.UIElemetModels.DigitText;
using UIC.UIElemetModels.NumberUpDownPanel;
using UIC.UIElemetModels.RadioButtons;
using UIC.UIElemetModels.TextBox;
using UIC.UIElemetModels.TextUpDownPanel;

namespace UIC.TVSources
{
	class UDPProxySubPanel
	{
		M3uEnableProxy
			_EnabledProxyCheckBox;
		TextBoxModel
			_ProxyHost;
		TextBoxModel
			_ProxyPort;

		public UDPProxySubPanel(LeftMenuPageModelContext c, CustomListProvider CustomListProvider)
		{
			_EnabledProxyCheckBox = new M3uEnableProxy(c, CustomListProvider);
			_ProxyHost = new TextBoxModel(c, c.Creater.RootGroup
				, CPC.Loc.g.GetString("Host"), CustomListProvider.m_ProxyHost, "Options_Host");
			_ProxyHost.SetVisible(false);

			_ProxyPort = new TextBoxModel(c, c.Creater.RootGroup
				, CPC.Loc.g.GetString("Port"), CustomListProvider.m_ProxyPort.ToString(), "Options_Port");
			_ProxyPort.SetVisible(false);
			_ProxyPort.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
			// The check box is linked only after both boxes exist, because it receives the two
			// instances.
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
			// The port is edited as text but stored as an int, with the conversion done by
			// Tools.MyStrings.SafeToInt.
			CustomListProvider.m_ProxyPort = Tools.MyStrings.SafeToInt(_ProxyPort.GetValueFromUI());
		}
	}
}
