/*
 * Property page for a DVB-over-IP provider that takes its channels from a playlist URL (m3u, m3u8,
 * xspf or json). The caption box is hidden when this is the only provider type with the same net
 * base. Applying the page stores the URL and caption and records the URL in input history. The
 * second custom button applies the changes and switches the left side to channel searching for
 * this provider.
 */
using CPC.Engines.Storage;
using CPC.Loc;
using Providers;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;
using static UIC.LeftSide.LeftSideBasePage;

namespace UIC.TVSources
{
	/*
	Создание страницы свойств провайдера типа DVB-IP/rtp (local) указанного в лис m3u и m3u8 плейлистах
	*/
	public class DvbOverIpProperties : BaseProviderProperties
	{
		private UrlPanelModel _UrlBox;
		private TextBoxModel _CaptionTextBox;

		public DvbOverIpProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
		{
			DvbOverIPProvider lP = _Provider as DvbOverIPProvider;

			// The URL field offers earlier M3U URLs from input history.
			_UrlBox = new UrlPanelModel(this, Creator.RootGroup, g.GetString("UrlLabel"), lP.GetChannelListM3uUrl(), Loc.GetM3uLinkHint(), "Options_URL",
				InputHistory._m.GetHistory(InputHistory.Aliases.M3uUrl), null, true, "m3u:m3u8:xspf:json");
			_CaptionTextBox = new CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());

			if (lP.IsOnlyOneProviderTypeWithSameNetBase())
			{
				_CaptionTextBox.SetVisible(false);
			}

			AddStatusLine();
		}

		public override string GetSecondCustomButtonCaptionOrNull()
		{
			return g.GetString("Button_Scan");
		}
		/*
		Запись введенных в настройках параметров (из полей ввода) в объект провайдера
		*/
		protected override bool ApplyProviderParams()
		{
			string lNewURL = _UrlBox.GetValueFromUI();

			DvbOverIPProvider lP = _Provider as DvbOverIPProvider;
			lP.SetUrl(lNewURL);
			lP.SetUserCaption(_CaptionTextBox.GetValueFromUI(), true);

			// The URL is added to history on every apply, even when it has not changed.
			InputHistory._m.AddHistory(InputHistory.Aliases.M3uUrl, lNewURL);

			return true;
		}

		public override bool DoSecondCustomButton()
		{
			ApplyProviderParams();

			LeftSideInitParams lAP = new LeftSideInitParams();
			lAP.Provider = _Provider;
			Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());

			// The provider is handed to the channel-searching page through the init params.
			OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelSearching, ERightSideMode.NoneNone, lAP);

			return true;
		}
	}
}
