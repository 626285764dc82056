/*
 * Edits a DVB-over-IP source through a channel-list URL with input history, a caption box and a
 * Scan button. ApplyProviderParams writes the URL and caption to the provider and records the URL
 * in history. The Scan button runs it, then switches the main window to channel searching with the
 * provider in the init params.
 */
using UIC.UIElementModels;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class DvbOverIpProperties : BaseProviderProperties
    {
        UrlPanelModel _UrlBox;
        TextBoxModel _CaptionTextBox;

        public DvbOverIpProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            var dvbOverIp = _Provider as DvbOverIPProvider;
            // The last argument lists the accepted list extensions, separated by colons, and the
            // history comes from the store kept under the M3uUrl alias.
            _UrlBox = new UrlPanelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("UrlLabel"), dvbOverIp.GetChannelListM3uUrl(), Loc.GetM3uLinkHint(), "Options_URL", 
                CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.M3uUrl), null, true, "m3u:m3u8:xspf:json");

            _CaptionTextBox = new TextBox.CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());
            // Even when hidden, the caption box is still read in ApplyProviderParams, so its text
            // is written back as the user caption.
            if (dvbOverIp.IsOnlyOneProviderTypeWithSameNetBase())
            {
                _CaptionTextBox.SetVisible(false);
            }
            AddStatusLine();
        }
        public override string GetSecondCustomButtonCaptionOrNull()
        {
            return CPC.Loc.g.GetString("Button_Scan");
        }
        /// <summary>
        /// Always returns true, and the URL is added to history on every apply, changed or not.
        /// </summary>
        protected override bool ApplyProviderParams()
        {
            string sUrl = _UrlBox.GetValueFromUI();

            var provider = _Provider as DvbOverIPProvider;
            provider.SetUrl(sUrl);
            provider.SetUserCaption(_CaptionTextBox.GetValueFromUI());
            CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.M3uUrl, sUrl);

            return true;
        }
        public override bool DoSecondCustomButton()
        {
            ApplyProviderParams();
            var imps = new DlgPanelInitParams();
            imps.Provider = _Provider;

            ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());

            UIC.AppWindows.AppWindowsManager.MainWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelSearching, RightSide.ERightSideMode.NoneNone, imps);
            return true;
        }
    }
}
