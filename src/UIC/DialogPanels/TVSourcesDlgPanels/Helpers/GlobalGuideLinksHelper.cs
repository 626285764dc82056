/*
 * Builds the guide-URL rows, a relations button and a status line, and writes edited URLs back
 * into the stored settings. The constructor pads the stored source list to at least three entries
 * and makes one URL row per entry; each row keeps its source object for later comparison.
 * SetParameters reads every row, keeps unchanged sources, replaces edited ones and saves the list.
 * The relations button and DoUpdate both call SetParameters first, so they act on what is on
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.AppWindows;
using static CPC.Loc;
using CPC.Managers;
using CPC.Engines.Storage;
using ExchangeHub;



namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
    class GlobalGuideLinksHelper
    {
        ButtonModel _RelationButton;
        public StatusLineModel _StatusLine;
        BaseDlgPanel _Context;
        /// <summary>
        /// Set by the owning panel after construction. When it is null, the relations view opens
        /// without a preselected provider.
        /// </summary>
        public Providers.ProviderType _ProviderTypeForRelation = null;

        List<UrlPanelModel> _GuideUrls = new List<UrlPanelModel>();
        public GlobalGuideLinksHelper(BaseDlgPanel context, UIElementModelsViewCreator Creator, string caption)
        {
            _Context = context;

            List<ElmeVex.ExchangeHub.XmlTvSource> list = TaskManager._m.Settings.m_EpgLinks;
            // Padding changes the stored settings list itself, so at least three rows are shown;
            // more stored entries give more rows.
            while (list.Count < 3)
                list.Add(new ElmeVex.ExchangeHub.XmlTvSource());

            for (int x = 0; x < list.Count; x++)
            {
                // Only the first row carries the caption. Each row gets an option key ending in
                // its index, such as Options_Guide0 and Options_Guide1, and keeps list[x] as its
                // old value.
                UrlPanelModel lTvProgramUrl = new UrlPanelModel(context, Creator.RootGroup, x == 0 ? caption : "", list[x].Url, "",
                    "Options_Guide" + x.ToString(), InputHistory._m.GetHistory(InputHistory.Aliases.GuideUrl), list[x], true, "xml:xmltv:zip:gz");


                _GuideUrls.Add(lTvProgramUrl);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _RelationButton = new ButtonModel(context, Creator.RootGroup, g.GetString("Relations channels with guide channels"), "", RelationsButton_Click, false, true);

            _StatusLine = new StatusLineModel(context, Creator.RootGroup);
        }

        public void OnDestroy()
        {
            _StatusLine.OnDestroy();
        }

        void RelationsButton_Click(object sender, EventArgs e)
        {
            SetParameters();

            DlgPanelInitParams dpip = new DlgPanelInitParams();
            if (_ProviderTypeForRelation != null)
                dpip.Provider = _ProviderTypeForRelation.GetProvidersOfTuner(Providers.EGetProvidersType.OnlyFronts)[0];


            _Context.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChannelsRelationsCommandMenu, UIC.RightSide.ERightSideMode.ChannelsRelations, dpip);
        }

        public void DoUpdate()
        {
            SetParameters();
            _StatusLine.UpdateGuideLinks(true);
        }


        public bool SetParameters()
        {
            List<ElmeVex.ExchangeHub.XmlTvSource> epgParams = new List<ElmeVex.ExchangeHub.XmlTvSource>();
            bool bNeedUpdateEpg = false;
            foreach (UrlPanelModel guideUrl in _GuideUrls)
            {
                ElmeVex.ExchangeHub.XmlTvSource epgParamOld = guideUrl._EpgAlias;
                string sUrl = guideUrl.GetValueFromUI();

                string epgAliasValueOrNull = guideUrl.GetEpgAliasValueOrNull();
                // When the row returns no alias, the old alias is used for the comparison, so the
                // row counts as unchanged if its URL matches.
                if (epgAliasValueOrNull == null)
                    epgAliasValueOrNull = epgParamOld.Alias;

                if (epgParamOld.Url == sUrl && epgParamOld.Alias == epgAliasValueOrNull)
                {
                    epgParams.Add(epgParamOld);
                }
                else
                {
                    // An edited row whose URL is now empty is left out of the new list, so
                    // clearing a field removes that source.
                    if (!string.IsNullOrEmpty(sUrl))
                    {
                        ElmeVex.ExchangeHub.XmlTvSource epgNew = new ElmeVex.ExchangeHub.XmlTvSource();

                        string sAlias = guideUrl.GetEpgAliasValueOrNull();

                        // Without an alias, the file name minus its last extension is used: a URL
                        // ending in /guide.xml.gz gives guide.xml.
                        epgNew.Alias = string.IsNullOrEmpty(sAlias) ? System.IO.Path.GetFileNameWithoutExtension(sUrl) : sAlias;
                        epgNew.Url = sUrl;

                        InputHistory._m.AddHistory(InputHistory.Aliases.GuideUrl, sUrl);

                        epgParams.Add(epgNew);
                        bNeedUpdateEpg = true;
                    }
                }
            }

            // The whole list is replaced and saved on every call, even when nothing changed. The
            // return value only tells whether any source was added or edited.
            TaskManager._m.Settings.m_EpgLinks = epgParams;
            TaskManager._m.Settings.SaveSettings();
            return bNeedUpdateEpg;
        }
    }
}
