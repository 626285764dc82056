/*
 * Lists each internet TV provider of the tuner as a checkbox and offers a button that opens the
 * global guide links. Providers of the tuner that are not InternetTVProvider are left out of the
 * list. The guide button opens the links view for the first user-channel provider. The disable
 * button appears only when the init params ask for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UIC.UIElementModels;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class InternetTVProperties : BaseProviderProperties
    {
        List<CheckBox.ItvProvider> _ItvChannels;
        ButtonModel _GuideButton;

        /// <summary>
        /// Read afresh from the provider on each access rather than cached.
        /// </summary>
        InternetTVProviderType InternetTVProviderType
        {
            get { return _Provider.GetProviderType() as InternetTVProviderType; }
        }

        public InternetTVProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            _ItvChannels = new List<CheckBox.ItvProvider>();

            // AllItv selects the providers shown as checkboxes, while GlobalLinks uses the
            // narrower OnlyMyUserChannels set.
            var proivders = _Provider.GetProviderType().GetProvidersOfTuner(EGetProvidersType.AllItv);
            foreach (var pr in proivders)
            {
                var ip = pr as InternetTVProvider;
                if (ip != null)
                {
                    _ItvChannels.Add(new CheckBox.ItvProvider(this, ip));
                }
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _GuideButton = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Global Guide links"), "", GlobalLinks);

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
            if (imps.bShowDisableTvSource)
            {
                new OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
            }
        }
        /// <summary>
        /// This panel gives no caption for a custom button.
        /// </summary>
        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }
        /// <summary>
        /// Opens the guide links view for the first user channel provider; an empty list does
        /// nothing.
        /// </summary>
        void GlobalLinks(object sender, EventArgs ev)
        {
            var first = InternetTVProviderType.GetProvidersOfTuner(EGetProvidersType.OnlyMyUserChannels).FirstOrDefault();
            if (first == null)
                return;
            OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.GlobalGuideLinks, RightSide.ERightSideMode.NoneExtOrRadio, new DlgPanelInitParams(first));
        }
    }
}
