/*
 * Shows one check box for each Internet TV provider on this source's tuner, plus a button that
 * opens the global guide links view. The constructor asks the provider type for its ForceList
 * providers and skips any that are not Internet TV providers. The button handler asks the same
 * type for providers that pass the global guide filter and opens the view for the first one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.Customization;
using UIC.UIElementModels;
using static CPC.Loc;
using CheckBox = UIC.UIElementModels.CheckBox;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class InternetTVProperties : BaseProviderProperties
    {
        private List<CheckBox.ItvProvider> _ItvChannels;
        ButtonModel _GuideButton;

        private Providers.InternetTVProviderType InternetTVProviderType
        {
            get
            {
                // Direct cast, so a provider type of another kind throws InvalidCastException.
                return (Providers.InternetTVProviderType)_Provider.GetProviderType();
            }
        }

        public InternetTVProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            _ItvChannels = new List<CheckBox.ItvProvider>();
            // Only InternetTVProvider entries get a check box; other kinds in the list are left
            // out without notice.
            List<Providers.Provider> prs = _Provider.GetProviderType().GetProvidersOfTuner(Providers.EGetProvidersType.ForceList);
            foreach (Providers.Provider pr in prs)
            {
                if (pr is Providers.InternetTVProvider)
                {
                    _ItvChannels.Add(new CheckBox.ItvProvider(this, pr as Providers.InternetTVProvider));
                }
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _GuideButton = new ButtonModel(this, Creator.RootGroup, g.GetString("Global Guide links"), "", new EventHandler(GlobalLinks), false, false);

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            // The disable-source button is added only when the caller asks for it; with no
            // provider, null device info is passed.
            if (imps.bShowDisableTvSource) new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }

        private void GlobalLinks(object sender, EventArgs ev)
        {
            // Takes the first provider from the global guide filter; an empty result does nothing.
            List<Providers.Provider> prs = InternetTVProviderType.GetProvidersOfTuner(Providers.EGetProvidersType.FilterGlobalGuide);
            if (prs.Count == 0) return;
            OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.GlobalGuideLinks, RightSide.ERightSideMode.NoneExtOrRadio,
              new DlgPanelInitParams(prs[0]));
        }

    }
}
