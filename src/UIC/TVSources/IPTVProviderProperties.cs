/*
 * Builds the settings page for a custom channel-list source. It shows an M3U URL field, then
 * optional codepage, caption, archive-API, user-agent, guide-URL and extra-option controls. Which
 * of these appear depends on whether the source is the IPTV-and-radio kind and whether
 * customization hides TV mode for radio only. Edits to the URL field are passed to the caption
 * helper as the user types. On apply, the URL is written to the provider and recorded in input
 * history, then each control that was created commits its own value; controls never created stay
 * null and are skipped.
 */
using CPC.Loc;
using ProvidersEngine;
using UIC.LeftSide;
using UIC.UIElementModels;
using CPC.Engines.Storage;
using static UIC.AppWindows.AppWindow;
using Providers;
using Providers.Devices;
using UIC.AppElements;
using UIC.RightSide;
using UIC.TVSources.Helpers;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.TextBox;
using CPC.Customization;

namespace UIC.TVSources
{
    public class IPTVProviderProperties : BaseProviderProperties
    {
        /// <summary>
        /// Typed view of the base class's _Provider; it yields null when the provider is not a
        /// CustomListProvider, and every use below dereferences it directly.
        /// </summary>
        private CustomListProvider CustomListProvider { get { return _Provider as CustomListProvider; } }

        private UIC.UIElementModels.UrlPanelModel _M3uUrl;
        private ArchiveApiType _ArchiveApiType;
        private Helpers.GuideUrlsHelper _GuideUrlsHelper;

        private ProviderCaptionHelper _ProviderCaptionHelper = new ProviderCaptionHelper();
        private Codepage _CodepageComboBox;
        private AdditionIptvOptionsPanel _AdditionIptvOptionsPanel;
        private UserAgent _UserAgent;

        public IPTVProviderProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : 
            base(cp, imps)
        {
            // The mixed IPTV-and-radio source gets no codepage, caption or archive controls;
            // radio-only customization also drops the codepage, archive and guide-URL controls.
            bool isIpTvAndRadio = ( CustomListProvider.GetDeviceID().NetProviderID == ENetProvID.IptvAndRadioCustom);
            bool bOnlyRadio = CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio);

            // The current provider URL is the initial value, the M3U input history supplies
            // suggestions, and the last argument lists accepted file extensions, colon-separated.
            _M3uUrl = new UIC.UIElementModels.UrlPanelModel(this, Creator.RootGroup, Loc.g.GetString("UrlLabel"), 
                CustomListProvider.GetChannelListM3uUrl(), Loc.GetM3uLinkHint(),
                       "Options_URL", InputHistory._m.GetHistory(InputHistory.Aliases.M3uUrl), 
                       null, true, "m3u:m3u8:xspf:json");
            

            if (!isIpTvAndRadio)
            {
                if (!bOnlyRadio)
                    _CodepageComboBox = new Codepage(this, CustomListProvider);

                _ProviderCaptionHelper.Create(this, CustomListProvider.GetBaseNetProviderType());

                if (!bOnlyRadio)
                    _ArchiveApiType = new ArchiveApiType(this, CustomListProvider);
            }

            if (GlobalUI.bPossibleUserAgent)
                _UserAgent = new UserAgent(this, Creator.RootGroup, CustomListProvider);


            if (!bOnlyRadio)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                // The guide helper receives ApplyProviderParams as a callback, so it can commit
                // this page's values itself.
                _GuideUrlsHelper = new Helpers.GuideUrlsHelper(this, CustomListProvider, ApplyProviderParams);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
         
            _AdditionIptvOptionsPanel = new AdditionIptvOptionsPanel(this, CustomListProvider, isIpTvAndRadio);

            AddStatusLine();

            // Subscribed after every control exists; each edit passes the new text to the caption
            // helper with the flag set to true.
            _M3uUrl.TextChanged += (UIC.UIElementModels.UrlPanelModel sender, string text) =>
            {
                _ProviderCaptionHelper.OnUrlChanged(text, true);
            };
        }

        public override void AfterCreateLeftPanel()
        {
            _ProviderCaptionHelper.AfterCreateLeftPanel();
        }

        protected override bool ApplyProviderParams()
        {
            string url = _M3uUrl.GetValueFromUI();

            // bResult starts as whether the URL differs from the stored one; the options panel and
            // guide helper may update it, but the method returns true regardless.
            bool bResult = (CustomListProvider.GetChannelListM3uUrl() != url);

            CustomListProvider.SetUrl(url);

            _ProviderCaptionHelper.ApplyProviderParams();

            if (_ArchiveApiType != null)
                _ArchiveApiType.OnOK();

            if (_UserAgent != null)
                _UserAgent.OnOK();

            // The URL is appended to history on every apply, even when it is unchanged.
            InputHistory._m.AddHistory(InputHistory.Aliases.M3uUrl, url);

            // The panel takes bResult by reference and may update it according to its own options.
            _AdditionIptvOptionsPanel.SetParameters(CustomListProvider, ref bResult);

            if((_GuideUrlsHelper != null) && _GuideUrlsHelper.ApplyProviderParams())
                bResult = true;

            if (_CodepageComboBox!=null)
                _CodepageComboBox.OnOK();

            return true;
        }

        /// <summary>
        /// The guide helper is null in radio-only mode, so it is refreshed only when present,
        /// before the base update runs.
        /// </summary>
        protected override void DoUpdate()
        {
            if (_GuideUrlsHelper != null)
                _GuideUrlsHelper.OnUpdate();
            base.DoUpdate();
        }


        /// <summary>
        /// The custom button runs the same refresh as DoUpdate and reports success.
        /// </summary>
        public override bool DoCustomButton()
        {
            DoUpdate();

            return true;
        }
    }
}
