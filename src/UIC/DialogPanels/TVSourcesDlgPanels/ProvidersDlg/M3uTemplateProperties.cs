/*
 * Builds a settings panel for a template playlist provider type. It shows one checkbox per URL in
 * the type's template, an optional global guide button, a website link and a status line. The
 * guide button is created only when no template URL has a first guide link. Pressing it switches
 * the owner window to global guide links for the first provider the global guide filter returns.
 * On apply, each checkbox stores its own state, and the method reports whether any changed. The
 * panel caption comes from the provider type rather than the provider.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using static CPC.Loc;
using CPC.Customization;
using CheckBox = UIC.UIElementModels.CheckBox;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    /// <summary>
    /// Settings panel for a template playlist: one checkbox per template URL.
    /// </summary>
    public class M3uTemplateProperties : BaseProviderProperties
    {
        /// <summary>
        /// Stays null when any template URL has its own first guide link.
        /// </summary>
        ButtonModel _GuideButton;
        
        /// <summary>
        /// One checkbox per template URL, in template order; all are applied on OK.
        /// </summary>
        List<CheckBox.M3uTemplateUrl> _CheckBoxs = new List<CheckBox.M3uTemplateUrl>();

        public M3uTemplateProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            // The template URLs, website and guide providers all come from this provider type.
            Providers.TemplateM3uListProviderType p = _Provider.GetProviderType() as Providers.TemplateM3uListProviderType;

            // Example: URLs with first guide links empty, set, empty give false, true, true, so no
            // guide button is created.
            bool bHasGuide = false;
            foreach (var ui in p.Template.Urls)
            {
                // The expression becomes true once any URL has a first guide link, and stays true
                // after that.
                bHasGuide = !(bHasGuide == false && String.IsNullOrEmpty(ui.GuideUrl1)) || !String.IsNullOrEmpty(ui.GuideUrl1);
                CheckBox.M3uTemplateUrl c = new CheckBox.M3uTemplateUrl(this, ui);
                _CheckBoxs.Add(c);
            }

            // The global guide button is offered only when no template URL has its own guide link.
            if (!bHasGuide)
            {
                _GuideButton = new ButtonModel(this, Creator.RootGroup, g.GetString("Global Guide links"), "", new EventHandler(GlobalLinks), false, false);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            new OptionsUrl(this, p.WebSite);

            AddStatusLine();
        }

        /// <summary>
        /// Uses the provider type's caption rather than the provider's own.
        /// </summary>
        public override String GetCaption()
        {
            return _Provider.GetProviderType().GetCaption();
        }

        /// <summary>
        /// Reachable only through the button created when no template URL had a guide link.
        /// </summary>
        private void GlobalLinks(object sender, EventArgs ev)
        {
            Providers.TemplateM3uListProviderType p = _Provider.GetProviderType() as Providers.TemplateM3uListProviderType;
            OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.GlobalGuideLinks, RightSide.ERightSideMode.NoneExtOrRadio,
              new DlgPanelInitParams(p.GetProvidersOfTuner(Providers.EGetProvidersType.FilterGlobalGuide)[0]));
        }

        /// <summary>
        /// Every checkbox's OnOK runs; the result is true if any returns other than NoChanged, and
        /// false for an empty template.
        /// </summary>
        protected override bool ApplyProviderParams()
        {
            bool bRet = false;
            foreach (var ci in _CheckBoxs)
            {
                if (ci.OnOK() != EApplyDialogResult.NoChanged) bRet = true;
            }

            return bRet;
        }
    }
}
