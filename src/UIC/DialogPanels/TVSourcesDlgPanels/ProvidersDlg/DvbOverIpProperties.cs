/*
 * Edits a DVB-over-IP source through a channel-list URL field and a caption box, and its second
 * custom button switches the main window into channel searching for this provider.
 * ApplyProviderParams stores the URL and caption in the provider and adds the URL to the shared
 * M3U input history. The scan button runs it first, so the search uses the URL now in the field.
 */
using System.Text;
using static CPC.Loc;
using CPC.Scanner;
using UIC.UIElementModels;
using CPC.Engines.Storage;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class DvbOverIpProperties : BaseProviderProperties
    {
        UrlPanelModel _UrlBox;
        UIElementModels.TextBoxModel _CaptionTextBox;

        public DvbOverIpProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            var provider = _Provider as Providers.DvbOverIPProvider;

            // The URL box offers the M3U history entries and takes the colon-separated list of
            // playlist formats.
            _UrlBox = new UrlPanelModel(this, Creator.RootGroup, g.GetString("UrlLabel"), provider.GetChannelListM3uUrl(), Loc.GetM3uLinkHint(), "Options_URL",
              InputHistory._m.GetHistory(InputHistory.Aliases.M3uUrl), null, true, "m3u:m3u8:xspf:json");
            _CaptionTextBox = new UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());
            // When this is the only provider type on its network base, the caption box is hidden,
            // but ApplyProviderParams still writes its value to the provider.
            if (provider.IsOnlyOneProviderTypeWithSameNetBase())
            {
                _CaptionTextBox.SetVisible(false);
            }
            AddStatusLine();
        }

        public override string GetSecondCustomButtonCaptionOrNull()
        {
            return g.GetString("Button_Scan");
        }

        protected override bool ApplyProviderParams()
        {
            var s = _UrlBox.GetValueFromUI();
            var provider = _Provider as Providers.DvbOverIPProvider;
            provider.SetUrl(s);
            provider.SetUserCaption(_CaptionTextBox.GetValueFromUI(), true);
            InputHistory._m.AddHistory(InputHistory.Aliases.M3uUrl, s);
            // Returns true whatever the URL field holds.
            return true;
        }

        public override bool DoSecondCustomButton()
        {
            ApplyProviderParams();
            DlgPanelInitParams imps = new DlgPanelInitParams();
            imps.Provider = _Provider;
            Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());

            // The init params carry the provider, so the searching mode works on this source.
            AppWindows.AppWindowsManager.MainWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelSearching,
              RightSide.ERightSideMode.NoneNone, imps);
            return true;
        }
    }
}
