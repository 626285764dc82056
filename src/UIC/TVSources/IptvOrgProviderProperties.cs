/*
 * Settings page for a source of type IptvOrgM3uProvider. It shows a group-mode combo, the archive
 * API type, an optional user agent, guide URLs and a project link, followed by a status line. Each
 * control holds its own value and commits it in OnOK when ApplyProviderParams runs. The guide
 * helper is given ApplyProviderParams as a callback.
 */
using CPC.Loc;
using ProvidersEngine;
using UIC.LeftSide;
using UIC.UIElementModels;
using CPC.Engines.Storage;
using static UIC.AppWindows.AppWindow;
using Providers;
using UIC.AppElements;
using UIC.RightSide;
using UIC.TVSources.Helpers;
using UIC.UIElementModels.ComboBox;
using System.Net.Http;
using CPC.Engines;
using CPC.PlatformDepended;
using UIC.UIElementModels.TextBox;
using CPC.Customization;

namespace UIC.TVSources
{
    public class IptvOrgProviderProperties : BaseProviderProperties
    {
        /// <summary>
        /// Typed view of _Provider; it is null when the provider is some other class.
        /// </summary>
        private IptvOrgM3uProvider CustomListProvider { get { return _Provider as IptvOrgM3uProvider; } }

        private IptvOrgMode _GroupMode;
        private GuideUrlsHelper _GuideUrlsHelper;
        private ArchiveApiType _ArchiveApiType;

        private UserAgent _UserAgent;
        

        public IptvOrgProviderProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
        {
            _GroupMode = new UIC.UIElementModels.ComboBox.IptvOrgMode(this, CustomListProvider);

            _ArchiveApiType = new ArchiveApiType(this, CustomListProvider);

            if (GlobalUI.bPossibleUserAgent)
                _UserAgent = new UserAgent(this, Creator.RootGroup, CustomListProvider);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _GuideUrlsHelper = new Helpers.GuideUrlsHelper(this, CustomListProvider, ApplyProviderParams);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            new UIC.UIElementModels.OptionsUrl(this, "https://github.com/iptv-org/iptv");

            AddStatusLine();
        }

        public override void AfterCreateLeftPanel()
        {

        }

        protected override bool ApplyProviderParams()
        {
            // Group mode and the guide helper are always created, so they are used without null
            // checks; the method returns true whether or not anything changed.
            _GroupMode.OnOK();

            if (_ArchiveApiType!=null)
                _ArchiveApiType.OnOK();

            if (_UserAgent != null)
                _UserAgent.OnOK();

            _GuideUrlsHelper.ApplyProviderParams();

            return true;
        }

        /// <summary>
        /// Refreshes the guide URLs first, then runs the base update.
        /// </summary>
        protected override void DoUpdate()
        {
            _GuideUrlsHelper.OnUpdate();
            base.DoUpdate();
        }

        /// <summary>
        /// The custom button runs the same refresh as DoUpdate and reports success.
        /// </summary>
        public override bool DoCustomButton()
        {
            DoUpdate();

            return true;
        }
    }
}
