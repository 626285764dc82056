/*
 * Edits the host address of a receiver provider and can start a channel search for it.
 */
using System.Text;
using System.Windows.Forms;

using Providers;

using UIC.UIElementModels;
using UIC.RightSide;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
public class TricolorReceiverProperties : BaseProviderProperties
{
	UrlPanelModel			_UrlBox = null;

	public TricolorReceiverProperties(ContextParams cp, DlgPanelInitParams imps):base(cp, imps)
	{
		TricolorTVProvider provider = _Provider as TricolorTVProvider;

		// An empty stored host is shown as the default address 192.168.0.100.
		_UrlBox =		new UrlPanelModel( this, Creator.RootGroup, CPC.Loc.g.GetString("Host"), string.IsNullOrEmpty( provider.m_Host) ? "192.168.0.100" : provider.m_Host, "", "Options_URL", null, null, true, "m3u:m3u8:xspf:json");

		AddStatusLine();

	}

	public override string GetCaption()
	{
		return _Provider.GetCaption();
	}

	protected override bool ApplyProviderParams()
	{
		string host = _UrlBox.GetValueFromUI();
		(_Provider as TricolorTVProvider).m_Host = host;
		return true;
	}

	/// <summary>
	/// Stores the host, registers the provider type, then switches the main window to channel
	/// searching with this provider in the init parameters.
	/// </summary>
	public override bool DoSecondCustomButton()
	{
		ApplyProviderParams();

		

		DlgPanelInitParams imps = new DlgPanelInitParams();
		imps.Provider = _Provider;
		Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());


		OwnerAppWindow.IUIMainApi_SwitchMode( UIC.LeftSide.ELeftSideMode.ChannelSearching, ERightSideMode.NoneNone,  imps);
		return true;
	}

}

}
