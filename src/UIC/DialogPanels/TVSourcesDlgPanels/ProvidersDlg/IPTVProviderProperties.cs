/*
 * Builds the property panel for an M3U-list IPTV source and copies its edits back into the
 * provider. The URL box is always created. The codepage, caption, archive API, guide URL and
 * user-agent controls appear or not depending on whether the source is Xtream-based, on the
 * radio-only hide flag and on a global user-agent switch, so every later use of an optional
 * control checks it for null. URL edits reach the caption helper as the user types, and
 * ApplyProviderParams pushes URL, caption, options, guide URLs and codepage into the provider in
 * one pass.
 */
using System;
using System.Text;
using static CPC.Loc;
using UIC.UIElementModels;
using System.IO;
using CPC.Engines.Storage;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class IPTVProviderProperties : BaseProviderProperties
    {
        UrlPanelModel _M3uUrl;

        ProviderCaptionHelper _ProviderCaptionHelper = new ProviderCaptionHelper();
        UIElementModels.ComboBox.Codepage _CodepageComboBox = null;

        UIElementModels.ComboBox.ArchiveApiType _ArchiveApiType;

        GuideUrlsHelper _GuideUrlsHelper;

        AdditionIptvOptionsPanel _AdditionIptvOptionsPanel;

        UIElementModels.TextBox.UserAgent _UserAgent;

        Providers.CustomListProvider CustomListProvider
        {
            get
            {
                return _Provider as Providers.CustomListProvider;
            }
        }

        public IPTVProviderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            // Xtream-based sources get no codepage, caption or archive API controls.
            bool bXstream = CustomListProvider.GetDeviceID().NetProviderID == Providers.Devices.ENetProvID.XStrm;
            // The same flag also removes the guide URL section further down.
            bool hide = CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio);

            _M3uUrl = new UrlPanelModel(this, Creator.RootGroup, g.GetString("UrlLabel"), CustomListProvider.GetChannelListM3uUrl(), Loc.GetM3uLinkHint(), "Options_URL",
              InputHistory._m.GetHistory(InputHistory.Aliases.M3uUrl), null, true, "m3u:m3u8:xspf:json");
            if (!bXstream)
            {
                if (!hide)
                {
                    _CodepageComboBox = new UIElementModels.ComboBox.Codepage(this, CustomListProvider);
                }

                _ProviderCaptionHelper.Create(this, CustomListProvider.GetBaseNetProviderType());

                if (!hide)
                {
                    _ArchiveApiType = new UIElementModels.ComboBox.ArchiveApiType(this, CustomListProvider);
                }
            }
            if (CPC.Customization.GlobalUI.bPossibleUserAgent)
            {
                _UserAgent = new UIElementModels.TextBox.UserAgent(this, Creator.RootGroup, CustomListProvider);
            }
            // Only on screens wider than 400 device-independent pixels do the optional controls
            // take the caption helper's minimum width; narrower screens keep their default widths.
            if (OwnerAppWindow.DisplayState.ScreenWidthDip > 400)
            {
                ESetMinWidthIDParam w = _ProviderCaptionHelper.GetMinWidthValue();
                if (_CodepageComboBox != null) _CodepageComboBox.SetMinWidthID(w);
                if (_ArchiveApiType != null) _ArchiveApiType.SetMinWidthID(w);
                if (_UserAgent != null) _UserAgent.SetMinWidthID(w);
            }

            if (!hide)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                // The guide helper receives ApplyProviderParams as a callback, so it can apply the
                // panel's current edits itself.
                _GuideUrlsHelper = new GuideUrlsHelper(this, CustomListProvider, ApplyProviderParams);
            }
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _AdditionIptvOptionsPanel = new AdditionIptvOptionsPanel(this, CustomListProvider, bXstream);

            AddStatusLine();

            // Each URL edit updates the caption helper at once, before anything is applied to the
            // provider.
            _M3uUrl.TextChanged += delegate(UrlPanelModel sender, String text)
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
            string s = _M3uUrl.GetValueFromUI();
            // True when the field differs from the stored URL; it is read before SetUrl overwrites
            // that URL, and the options panel or the guide helper may set it later.
            Boolean bEqualCapt = CustomListProvider.GetChannelListM3uUrl() != s;
            CustomListProvider.SetUrl(s);

            _ProviderCaptionHelper.ApplyProviderParams();

            if (_ArchiveApiType != null) _ArchiveApiType.OnOK();
            if (_UserAgent != null) _UserAgent.OnOK();
            InputHistory._m.AddHistory(InputHistory.Aliases.M3uUrl, s);

            // The flag goes by reference, so the options panel can set it.
            _AdditionIptvOptionsPanel.SetParameters(CustomListProvider, ref bEqualCapt);

            if (_GuideUrlsHelper != null && _GuideUrlsHelper.ApplyProviderParams()) bEqualCapt = true;

            if (_CodepageComboBox != null) _CodepageComboBox.OnOK();

            return true;
        }

        /// <summary>
        /// Refreshes the guide URLs before the base update; the custom button runs this same
        /// update.
        /// </summary>
        protected override void DoUpdate()
        {
            if (_GuideUrlsHelper != null) _GuideUrlsHelper.OnUpdate();
            base.DoUpdate();
        }

        public override bool DoCustomButton()
        {
            DoUpdate();
            return true;
        }
    }
}
