/*
 * Shows one checkbox per URL of an M3U template. When no URL carries a guide URL, it also adds a
 * button to the global guide links. The panel caption comes from the provider type rather than the
 * provider. ApplyProviderParams lets every checkbox apply and returns true if any of them returned
 * Stop.
 */
using System;
using System.Collections.Generic;

using UIC.UIElementModels;
using Providers;
using Providers.TvSourcesTemplates;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class M3uTemplateProperties : BaseProviderProperties
    {
        List<CheckBox.M3uTemplateUrl> _CheckBoxs = new List<CheckBox.M3uTemplateUrl>();
        ButtonModel _GuideButton;

        public M3uTemplateProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            var type = _Provider.GetProviderType() as TemplateM3uListProviderType;
            bool bAreGuides = false;
            foreach (var url in type.Template.Urls)
            {
                // Once true, the flag stays true for the rest of the loop.
                bAreGuides = bAreGuides || !string.IsNullOrEmpty(url.GuideUrl1) || !string.IsNullOrEmpty(url.GuideUrl1);
                var c = new CheckBox.M3uTemplateUrl(this, url);
                _CheckBoxs.Add(c);
            }
            if (!bAreGuides)
            {
                _GuideButton = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Global Guide links"), "", GlobalLinks);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            new OptionsUrl(this, type.WebSite);
            AddStatusLine();
        }
        public override string GetCaption()
        {
            return _Provider.GetProviderType().GetCaption();
        }
        void GlobalLinks(object sender, EventArgs ev)
        {
            var type = _Provider.GetProviderType() as TemplateM3uListProviderType;
            // Opens the links view for the first user-channel provider of the template type.
            OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.GlobalGuideLinks, RightSide.ERightSideMode.NoneExtOrRadio, new DlgPanelInitParams(type.GetProvidersOfTuner(EGetProvidersType.OnlyMyUserChannels)[0]));
        }
        protected override bool ApplyProviderParams()
        {
            bool bRetValUnchanged = false;
            // There is no early exit: every checkbox's OnOK runs, even after one returns Stop.
            foreach (var c in _CheckBoxs)
            {
                if (c.OnOK() == UIC.DialogPanels.OptionsPanels.OptionsTextAndMediaPanel.OptionsCheckOKResult.Stop)
                {
                    bRetValUnchanged = true;
                }
            }

            return bRetValUnchanged;
        }
    }
}
