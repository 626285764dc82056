/*
 * Builds the settings page for an internet TV source type. It adds one ItvProvider row for each
 * InternetTVProvider among the type's TV-category providers, then a button that opens the global
 * guide links view. Unless disabling sources is hidden, a disable-source button is added as well.
 * The page supplies no custom button caption.
 */
using System;
using System.Collections.Generic;
using CPC.Loc;
using ProvidersEngine;
using UIC.LeftSide;
using UIC.UIElementModels;
using CPC.Engines.Storage;
using static UIC.AppWindows.AppWindow;
using Providers;
using UIC.AppElements;
using UIC.RightSide;
using Providers.OTTBase;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.TVSources
{
    public class InternetTVProperties : BaseProviderProperties
    {

        /// <summary>
        /// The cast throws InvalidCastException when the provider's type is some other class.
        /// </summary>
        private InternetTVProviderType InternetTVProviderType
        {
            get
            {
                return (InternetTVProviderType)_Provider.GetProviderType();
            }
        }

        private List<ItvProvider> _ItvChannels;

        UIC.UIElementModels.ButtonModel _GuideButton;

        public InternetTVProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : 
            base(cp, imps)
        {

            _ItvChannels = new List<ItvProvider>();
            // Providers of other classes in the TV category get no row.
            foreach (Provider prov in _Provider.GetProviderType().GetProvidersOfTuner(EGetProvidersType.OnlyTvCategory))
            {
                if (prov is InternetTVProvider)
                    _ItvChannels.Add(new ItvProvider(this, prov as InternetTVProvider));
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _GuideButton = new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Global Guide links"), "", new EventHandler(GlobalLinks), false, false);

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            if (!bHideDisableSource)
                new UIC.UIElementModels.OptionsDisableTvSourceButton2(this, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }

        /// <summary>
        /// Asks the type for the providers meant for global guide links and switches the left side
        /// to the global guide links mode for the first of them, with the right side set to
        /// NoneExtOrRadio.
        /// </summary>
        void GlobalLinks(object sender, EventArgs ev)
        {
            List<Providers.Provider> provs = InternetTVProviderType.GetProvidersOfTuner(EGetProvidersType.OnlyForGlobalGuideLinks);

            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.GlobalGuideLinks, ERightSideMode.NoneExtOrRadio, new LeftSideInitParams(provs[0]));
        }
    }
}
