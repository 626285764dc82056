/*
 * Edits a receiver provider's host and can start a channel search with it. The constructor shows
 * the stored host, or a fixed default when none is stored. ApplyProviderParams saves the typed
 * host. The second custom button saves it, registers the provider type and switches the main
 * window to channel search.
 */
using CPC;
using UIC;
using UIC.UIElementModels;
using Providers;
using Providers.ProviderExtApi;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
	public class TricolorReceiverProperties : BaseProviderProperties
	{
		private UrlPanelModel _UrlBox;

		public TricolorReceiverProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
		{
			TricolorTVProvider cur = _Provider as TricolorTVProvider;
			string host = string.IsNullOrEmpty(cur.m_Host) ? "192.168.0.100" : cur.m_Host;
			_UrlBox = new UrlPanelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Host"), host, "", "Options_URL", null, null, true, @"m3u:m3u8:xspf:json");
			AddStatusLine();
		}
		/// <summary>
		/// The caption comes straight from the provider.
		/// </summary>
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
		/// The host is written first, so the search uses the value currently in the box, and the
		/// provider travels in the init parameters.
		/// </summary>
		public override bool DoSecondCustomButton()
		{
			ApplyProviderParams();
			
			DlgPanelInitParams ip = new DlgPanelInitParams();
			ip.Provider = _Provider;
			ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());
			OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelSearching, RightSide.ERightSideMode.NoneNone, ip);
			return true;
		}
	}
}
