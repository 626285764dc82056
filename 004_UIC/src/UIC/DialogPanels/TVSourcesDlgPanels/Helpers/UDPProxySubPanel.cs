/*
 * Shows a proxy checkbox that controls host and port text boxes; all three are created hidden, and
 * the checkbox receives the boxes through SetHostPort. ShowOneButton reveals only the checkbox.
 * SetParameters writes the enabled flag, the host text and the port, converted from text with
 * MyStrings.SafeToInt, back to the provider.
 */
using System.Text;
using UIC.UIElementModels;
using Tools;

namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
	class UDPProxySubPanel
	{
		private CheckBox.M3uEnableProxy _EnabledProxyCheckBox;
		private TextBoxModel _ProxyHost;
		private TextBoxModel _ProxyPort;


		public UDPProxySubPanel(BaseDlgPanel c, Providers.CustomListProvider CustomListProvider)
		{
			_EnabledProxyCheckBox = new CheckBox.M3uEnableProxy(c, CustomListProvider);

			_ProxyHost = new TextBoxModel(c, c.Creator.RootGroup, CPC.Loc.g.GetString("Host"), CustomListProvider.m_ProxyHost, "Options_Host", null);
			_ProxyHost.SetVisible(false);
			_ProxyPort = new TextBoxModel(c, c.Creator.RootGroup, CPC.Loc.g.GetString("Port"), CustomListProvider.m_ProxyPort.ToString(), "Options_Port", null);
			_ProxyPort.SetVisible(false);
			_ProxyPort.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

			// The checkbox is given the host and port boxes before it is hidden, so it holds both
			// from the start.
			_EnabledProxyCheckBox.SetHostPort(_ProxyHost, _ProxyPort);
			_EnabledProxyCheckBox.SetVisible(false);
		}


		internal void ShowOneButton()
		{
			_EnabledProxyCheckBox.SetVisible(true);
		}

		public void SetParameters(Providers.CustomListProvider CustomListProvider)
		{
			CustomListProvider.m_bProxyEnable = _EnabledProxyCheckBox.GetValueFromUI();
			CustomListProvider.m_ProxyHost = _ProxyHost.GetValueFromUI();
			CustomListProvider.m_ProxyPort = MyStrings.SafeToInt(_ProxyPort.GetValueFromUI());
		}

	}
}
