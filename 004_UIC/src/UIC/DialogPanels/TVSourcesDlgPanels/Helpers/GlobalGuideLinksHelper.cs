/*
 * Edits and saves the list of XMLTV guide source URLs held in the application settings. The
 * constructor pads the settings list to at least three entries and creates one URL row per entry,
 * followed by a relations button and a status line. SetParameters reads each row back. It keeps
 * unchanged sources as they are, creates new source objects for rows edited to a non-empty URL,
 * drops rows whose URL was changed to empty, and saves the result. Both the relations button and
 * DoUpdate call SetParameters first, so they act on the saved links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.DialogPanels.UpdateDlgPanels;
using Tools;
using UIC.LeftSide;
using UIC.UIElementModels;
using Providers;
using ExchangeHub;
using UIC.PopupDialogs;
using CPC.Loc;
using PercentDownloadCalculator = Tools.PercentDownloadCalculator;

namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
    class GlobalGuideLinksHelper
    {
        ButtonModel _RelationButton;
        public StatusLineModel _StatusLine;
        public ProviderType _ProviderTypeForRelation;
        List<UrlPanelModel> _GuideUrls = new List<UrlPanelModel>();

        BaseDlgPanel _Context;

        public GlobalGuideLinksHelper(BaseDlgPanel context, UIElementModelsViewCreator Creator, string caption)
        {
            _Context = context;
            List<ExchangeHub.XmlTvSource> Sources = TaskManager._m.Settings.m_EpgLinks;
            // Padding changes the settings list itself. At least three rows are therefore always
            // shown, with the extra ones empty.
            while (Sources.Count < 3)
            {
                Sources.Add(new ExchangeHub.XmlTvSource());
            }
            for (int i = 0; i < Sources.Count; i++)
            {
                // Only the first row carries the caption. The row is tied to its source object and
                // to the guide URL input history.
                UrlPanelModel r0 = new UrlPanelModel(context, Creator.RootGroup, i == 0 ? caption : "", Sources[i].Url, "", "Options_Guide"+i.ToString(), CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl), Sources[i], true, "xml:xmltv:zip:gz");
                _GuideUrls.Add(r0);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _RelationButton = new ButtonModel(context, Creator.RootGroup, g.GetString("Relations channels with guide channels"), "", RelationsButton_Click, false, true);
            _StatusLine = new StatusLineModel(context, Creator.RootGroup);
        }
        public void OnDestroy()
        {
            _StatusLine.OnDestroy();
        }
        void RelationsButton_Click(Object sender, EventArgs e)
        {
            SetParameters();
            
            DlgPanelInitParams pip = new DlgPanelInitParams();
            if (_ProviderTypeForRelation != null)
            {
                // Only the first provider returned for guide use is passed on to the relations
                // view.
                pip.Provider =_ProviderTypeForRelation.GetProvidersOfTuner(Providers.EGetProvidersType.ForGuide)[0];
            }
            _Context.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelsRelationsCommandMenu, ERightSideMode.ChannelsRelations, pip);
        }
        public void DoUpdate()
        {
            SetParameters();
            // The status line starts its guide link update only after the edited links have been
            // saved.
            _StatusLine.UpdateGuideLinks(true);
        }

        public bool SetParameters()
        {
            List<ExchangeHub.XmlTvSource> ls = new List<ExchangeHub.XmlTvSource>();
            bool isSourceChanged = false;
            foreach (UrlPanelModel r in _GuideUrls)
            {
                ExchangeHub.XmlTvSource s = r._EpgAlias;
                string newUrl = r.GetValueFromUI();
                string newAlias = r.GetEpgAliasValueOrNull();
                // A null alias from the row means the alias was not edited, so the stored alias is
                // used in the comparison.
                if (newAlias == null) newAlias = s.Alias;
                if (s.Url == newUrl && s.Alias == newAlias)
                {
                    ls.Add(s);
                }
                else if (!string.IsNullOrEmpty(newUrl))
                {
                    ExchangeHub.XmlTvSource ss = new ExchangeHub.XmlTvSource();
                    string newAlias1 = r.GetEpgAliasValueOrNull();
                    // If no alias is given, the URL's file name without its last extension becomes
                    // the alias. For example, a URL ending in guide.xml.gz yields guide.xml.
                    ss.Alias = string.IsNullOrEmpty(newAlias1)? System.IO.Path.GetFileNameWithoutExtension(newUrl):newAlias1;
                    ss.Url = newUrl;
                    // Only new or edited URLs are added to the input history.
                    CPC.Engines.Storage.InputHistory._m.AddHistory (CPC.Engines.Storage.InputHistory.Aliases.GuideUrl,newUrl);
                    ls.Add(ss);
                    isSourceChanged = true;
                }
            }
            // The whole list is replaced and saved. The method returns true when at least one row
            // produced a new source object.
            TaskManager._m.Settings.m_EpgLinks = ls;
            TaskManager._m.Settings.SaveSettings();
            return isSourceChanged;
        }
    }
}
