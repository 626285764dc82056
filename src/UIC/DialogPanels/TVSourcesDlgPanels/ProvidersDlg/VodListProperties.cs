/*
 * Edits a VOD list source: a URL with input history and file-type filter, plus a user caption. The
 * constructor fills the controls from the provider, and ApplyProviderParams writes both back and
 * records the URL in history.
 */
using CPC.Engines;
using static CPC.Loc;
using static CPC.PlatformDepended;
using NoPCL;
using Providers;
using ProvidersEngine;
using System;
using System.Collections.Generic;
using Tools;
using static UIC.PlatformDepended.API;
using VOD.VodSources.VODList;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class VodListProperties:BaseProviderProperties
    {
        private UIElementModels.UrlPanelModel _UrlBox;
        private UIElementModels.TextBoxModel _CaptionTextBox;
        
        public VodListProperties(ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            var prov = _Provider as VOD.VodSources.VODList.VodListProvider;
            // Suggestions come from the saved VOD URL history; when g_bForceAllOtt is set, the
            // built-in sample links are appended to them.
            var vod_list = CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.VodListUrl);
            if (ProvidersManager.g_bForceAllOtt)
            {
                vod_list.AddRange(VodListProviderType.g_LinkSamples);                
            }
            // The last argument restricts picked files to the m3u, m3u8, xspf and json extensions.
            _UrlBox = new UIElementModels.UrlPanelModel(this, Creator.RootGroup, g.GetString("UrlLabel"), prov.Url, Loc.GetVodLinkHint(), "Options_URL", vod_list, null, true, "m3u:m3u8:xspf:json");

            _CaptionTextBox = new UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());

            UIElementModels.UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            new UIElementModels.OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
            
        }

        /// <summary>
        /// Always returns true, whether or not anything changed.
        /// </summary>
        protected override bool ApplyProviderParams()
        {
            var prov = _Provider as VOD.VodSources.VODList.VodListProvider;

            var url = _UrlBox.GetValueFromUI();
            prov.SetUrl(url);
            prov.SetUserCaption(_CaptionTextBox.GetValueFromUI(), true);
            // The sample links are kept out of the history, so they are not listed twice the next
            // time the panel opens.
            if (Array.IndexOf(VodListProviderType.g_LinkSamples, url) < 0)
            {
                CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.VodListUrl, url);
            }
            return true;
        }

        /// <summary>
        /// Null means this panel shows no custom button.
        /// </summary>
        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }
    }
}
