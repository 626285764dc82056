/*
 * Builds the settings panels for three kinds of TV source provider: a VOD list link, an Xtream
 * Codes login and a YouTube channel, playlist or search. Each constructor creates input models in
 * the panel's root group, filled from the provider's current values, and ApplyProviderParams reads
 * them back and writes them to the provider. The VOD list and YouTube panels also record the
 * entered text in the shared input history, which the URL boxes offer again the next time they are
 * opened.
 */
using CPC;
using CPC.Engines.Storage;
using CPC.Loc;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;
using VOD.VodSources.VODList;
using static UIC.DialogPanels.BaseDlgPanel;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
	public class VodListProperties : BaseProviderProperties
	{
		private UrlPanelModel _UrlBox;
		private TextBoxModel _CaptionTextBox;
		public VodListProperties(ContextParams cp, DlgPanelInitParams imps)
			: base(cp, imps)
		{
			VodListProvider prov = _Provider as VodListProvider;
			// The URL box draws its suggestions from this history list; when every OTT source is
			// forced on, the built-in sample links are appended to it as well.
			var history = InputHistory._m.GetHistory(InputHistory.Aliases.VodListUrl);
			if (Providers.ProvidersManager.g_bForceAllOtt)
				history.AddRange(VODList.VodListProviderType.g_LinkSamples);
			_UrlBox = new UrlPanelModel(this, Creator.RootGroup, Loc.g.GetString("UrlLabel"), prov.Url, Loc.GetVodLinkHint(), "Options_URL", history, null, true, "m3u:m3u8:xspf:json");
			_CaptionTextBox = new CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());
			UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
			var btnDisable = new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
		}

		protected override bool ApplyProviderParams()
		{
			VodListProvider prov = _Provider as VodListProvider;
			string link = _UrlBox.GetValueFromUI();

			prov.SetUrl(link);
			prov.SetUserCaption(_CaptionTextBox.GetValueFromUI());
			// Links taken from the sample list are kept out of the stored history, so only links
			// the user typed are recorded.
			if (Array.IndexOf(VODList.VodListProviderType.g_LinkSamples, link) < 0)
				InputHistory._m.AddHistory(InputHistory.Aliases.VodListUrl, link);
			return true;
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return null;
		}
	}

	/// <summary>
	/// Xtream Codes подменю
	/// </summary>
	public class XtreamCustomProperties : BaseProviderProperties
	{
		TextBoxModel _Login;
		PasswordModel _Password;

		public XtreamCustomProperties(ContextParams cp, DlgPanelInitParams imps)
						: base(cp, imps)
		{
			Providers.XtreamCodesProviderType tp = _Provider.GetProviderType() as Providers.XtreamCodesProviderType;
			_Login = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Login"),
				tp.m_Login, "Options_Login");
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single,
				tp.m_Password, "");
		}

		public override void AfterCreateLeftPanel()
		{
			if (_Password != null)
				_Password.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinusPswImage);
		}

		protected override bool ApplyProviderParams()
		{
			Providers.XtreamCodesProviderType tp = _Provider.GetProviderType() as Providers.XtreamCodesProviderType;
			// The result is true when the login or the password changed.
			bool b = (tp.m_Login != _Login.GetValueFromUI()) || (tp.m_Password != _Password.GetValueFromUI());

			tp.m_Login = _Login.GetValueFromUI();
			tp.m_Password = _Password.GetValueFromUI();
			return b;
		}
	}

	/// <summary>
	/// YouTube подменю
	/// </summary>
	public class YouTubeProviderProperties : BaseProviderProperties
	{
		UrlPanelModel _SearchListOrID;


		public YouTubeProviderProperties(ContextParams cp, DlgPanelInitParams imps)
						: base(cp, imps)
		{
			Providers.YouTubeProvider ytp = _Provider as Providers.YouTubeProvider;
			_SearchListOrID = new UrlPanelModel(this, Creator.RootGroup,
				Loc.g.GetString("Link to YouTube channel or playlist"),
				ytp.SearchLineOrURLorID, null, "Options_URL", InputHistory._m.GetHistory(InputHistory.Aliases.YoutubeUrl), null, false, "");

			// The status line must exist before AfterUpdate writes the provider caption into it.
			AddStatusLine();
		}

		public override void AfterCreateLeftPanel()
		{
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return null;
		}

		/// <summary>
		/// Passed as the completion callback to the provider's update calls, so the status line
		/// shows the caption once the update finishes.
		/// </summary>
		private void AfterUpdate()
		{
			SetNormalStatus(_Provider.GetCaption());
		}

		protected override bool ApplyProviderParams()
		{
			string currentData = _SearchListOrID.GetValueFromUI();

			Providers.YouTubeProvider ytp = _Provider as Providers.YouTubeProvider;
			// Unchanged text skips both the history entry and the provider update, and the apply
			// still succeeds.
			if (ytp.SearchLineOrURLorID != currentData)
			{
				InputHistory._m.AddHistory(InputHistory.Aliases.YoutubeUrl, currentData);
				// Text that parses strictly as a URL is handled as a channel or playlist link. Any
				// other text goes to the search path.
				if (Tools.MyUrl.IsUrlStrict(currentData))
				{
					// When the provider does not accept the link, an error box is shown and the
					// apply returns false.
					if (!ytp.ProvTryYoutubeList(currentData, new NoPCL.SimpleEventHandler(AfterUpdate)))
					{
						CPC.PlatformDepended.Dialogs.ErrorMessageBox(@"This is URL format not supported in current version.");
						return false;
					}
				}
				else
				{
					// Plain text, such as a search phrase, becomes the provider's search
					// parameters.
					ytp.UpdateToSearchParams(currentData, new NoPCL.SimpleEventHandler(AfterUpdate));
				}
			}
			return true;
		}
	}
}
