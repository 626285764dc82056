/*
 * Builds the settings panel for a custom-list IPTV source: the list URL, optional codepage,
 * caption, archive API and user-agent controls, guide URLs and extra IPTV options. Which controls
 * exist depends on two switches read once in the constructor: whether the network provider is
 * MySat, and a customization flag. Any optional field may therefore stay null, and every later use
 * checks for that. URL edits go live to the caption helper. Values reach the provider only in
 * ApplyProviderParams, which the guide URL helper can also call through the delegate it receives.
 */
using UIC.UIElementModels;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class IPTVProviderProperties : BaseProviderProperties
    {
        private CustomListProvider CustomListProvider => _Provider as CustomListProvider;

        UIC.DialogPanels.TVSourcesDlgPanels.Helpers.ProviderCaptionHelper _ProviderCaptionHelper = new UIC.DialogPanels.TVSourcesDlgPanels.Helpers.ProviderCaptionHelper();

        UrlPanelModel _M3uUrl;
        ComboBox.ArchiveApiType _ArchiveApiType;
        Helpers.GuideUrlsHelper _GuideUrlsHelper;
        ComboBox.Codepage _CodepageComboBox;
        Helpers.AdditionIptvOptionsPanel _AdditionIptvOptionsPanel;
        TextBox.UserAgent _UserAgent;


        public IPTVProviderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            // MySat sources skip the codepage, caption and archive API controls.
            var isMySat = CustomListProvider.GetDeviceID().NetProviderID == Providers.Devices.ENetProvID.MySat;
            // When set, the codepage, archive API and guide URL controls are not built.
            bool bHideRadio = CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio);

            _M3uUrl = new UrlPanelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("UrlLabel"), CustomListProvider.GetChannelListM3uUrl(), Loc.GetM3uLinkHint()
                , "Options_URL", CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.M3uUrl)
                , null, true, "m3u:m3u8:xspf:json");
            if(!isMySat)
            {
                if (!bHideRadio)
                {
                    _CodepageComboBox = new ComboBox.Codepage(this, CustomListProvider);
                }
                _ProviderCaptionHelper.Create(this, CustomListProvider.GetBaseNetProviderType());
                if (!bHideRadio)
                {
                    _ArchiveApiType = new ComboBox.ArchiveApiType(this, CustomListProvider);
                }
            }
            if (CPC.Customization.GlobalUI.bPossibleUserAgent)
            {
                _UserAgent = new TextBox.UserAgent(this, Creator.RootGroup, CustomListProvider);
            }
            // On screens wider than 400 device-independent pixels, the optional controls take the
            // caption helper's minimum width.
            if (OwnerAppWindow.DisplayState.ScreenWidthDip > 400f)
            {
                var esw = _ProviderCaptionHelper.GetMinWidthValue();
                if (_CodepageComboBox != null)
                {
                    _CodepageComboBox.SetMinWidthID(esw);
                }
                if (_ArchiveApiType != null)
                {
                    _ArchiveApiType.SetMinWidthID(esw);
                }
                if (_UserAgent != null)
                {
                    _UserAgent.SetMinWidthID(esw);
                }
            }

            if (!bHideRadio)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                _GuideUrlsHelper = new Helpers.GuideUrlsHelper(this, CustomListProvider, ApplyProviderParams);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AdditionIptvOptionsPanel = new Helpers.AdditionIptvOptionsPanel(this, CustomListProvider, isMySat);

            AddStatusLine();


            // Each URL edit is passed to the caption helper with the new text, before anything is
            // applied.
            _M3uUrl.TextChanged += (UrlPanelModel sender, string text) =>
            {
                _ProviderCaptionHelper.OnUrlChanged(text, true);
            };
        }
        public override void AfterCreateLeftPanel()
        {
            _ProviderCaptionHelper.AfterCreateLeftPanel();
        }
        /// <summary>
        /// The URL is set on the provider before the caption helper applies, and it goes into
        /// history on every apply. Returns true in every case; the change flag is only passed by
        /// reference to the extra options panel.
        /// </summary>
        protected override bool ApplyProviderParams()
        {
            string sUrl = _M3uUrl.GetValueFromUI();
            bool bRetValUnchanged = CustomListProvider.GetChannelListM3uUrl() != sUrl;

            CustomListProvider.SetUrl(sUrl);
            _ProviderCaptionHelper.ApplyProviderParams();
            
            if (_ArchiveApiType != null)
            {
                _ArchiveApiType.OnOK();
            }
            if (_UserAgent != null)
            {
                _UserAgent.OnOK();
            }

            CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.M3uUrl, sUrl);

            _AdditionIptvOptionsPanel.SetParameters(CustomListProvider, ref bRetValUnchanged);
            if (_GuideUrlsHelper != null && _GuideUrlsHelper.ApplyProviderParams())
            {
                bRetValUnchanged = true;
            }
            if (_CodepageComboBox != null)
            {
                _CodepageComboBox.OnOK();
            }

            return true;
        }
        /// <summary>
        /// Guide URLs are refreshed before the base update runs.
        /// </summary>
        protected override void DoUpdate()
        {
            if (_GuideUrlsHelper != null)
            {
                _GuideUrlsHelper.OnUpdate();
            }
            
            base.DoUpdate();
        }
        /// <summary>
        /// The custom button only runs the update and returns true.
        /// </summary>
        public override bool DoCustomButton()
        {
            DoUpdate();

            return true;
        }
    }
}
