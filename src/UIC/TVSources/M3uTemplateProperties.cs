/*
 * Settings page for a source built from an M3U template. It shows one checkbox per URL in the
 * template and a link to the template's web site. A global guide links button is added only when
 * no template URL carries a guide URL. Applying commits each checkbox and reports whether any of
 * them changed.
 */
using System;
using System.Collections.Generic;
using CPC.Loc;
using UIC.LeftSide;
using UIC.UIElementModels;
using static UIC.AppWindows.AppWindow;
using Providers;
using Providers.TvSourcesTemplates;
using UIC.RightSide;
using UIC.UIElementModels.CheckBox;

namespace UIC.TVSources
{
    public class M3uTemplateProperties : BaseProviderProperties
    {
        UIC.UIElementModels.ButtonModel _GuideButton;

        private List<M3uTemplateUrl> _CheckBoxs = new List<M3uTemplateUrl>();
        public M3uTemplateProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
        {
            TemplateM3uListProviderType type = _Provider.GetProviderType() as TemplateM3uListProviderType;

            bool isThereUrlGuides = false;
            // isThereUrlGuides turns true at the first URL with a non-empty guide URL and then
            // stays true; every URL still gets its checkbox.
            foreach (var u in type.Template.Urls)
            {
                isThereUrlGuides = (isThereUrlGuides || !string.IsNullOrEmpty(u.GuideUrl1) || !string.IsNullOrEmpty(u.GuideUrl1));

                var cb = new UIC.UIElementModels.CheckBox.M3uTemplateUrl(this, u);
                _CheckBoxs.Add(cb);
            }


            if (!isThereUrlGuides)
            {
                _GuideButton = new UIC.UIElementModels.ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Global Guide links"), "", new EventHandler(GlobalLinks), false, false);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            new UIC.UIElementModels.OptionsUrl(this, type.WebSite);

            AddStatusLine();
        }

        /// <summary>
        /// Asks the type for the providers meant for global guide links and opens that mode for the
        /// first of them.
        /// </summary>
        void GlobalLinks(object sender, EventArgs ev)
        {
            TemplateM3uListProviderType type = _Provider.GetProviderType() as TemplateM3uListProviderType;
            List<Providers.Provider> provs = type.GetProvidersOfTuner(EGetProvidersType.OnlyForGlobalGuideLinks);

            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.GlobalGuideLinks, ERightSideMode.NoneExtOrRadio, new LeftSideInitParams(provs[0]));
        }

        protected override bool ApplyProviderParams()
        {
            bool bRes = false;
            // Every checkbox commits even after one has reported a change; for example, two
            // unchanged and one changed gives true.
            foreach (var v in _CheckBoxs)
            {
                if (v.OnOK() == EModify.Changed)
                    bRes = true;
            }

            return bRes;
        }
    }
}
