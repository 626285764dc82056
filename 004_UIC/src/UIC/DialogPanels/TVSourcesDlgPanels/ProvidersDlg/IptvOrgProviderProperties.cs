/*
 * Settings panel for an iptv-org list source, with a grouping mode, archive API, optional user
 * agent, guide URLs and a link to the project's site. ApplyProviderParams pushes each control's
 * value to the provider and always returns true. The custom button refreshes the guide URLs and
 * then runs the base update.
 */
using UIC.UIElementModels;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class IptvOrgProviderProperties : BaseProviderProperties
    {
        ComboBox.IptvOrgMode _GroupMode;
        Helpers.GuideUrlsHelper _GuideUrlsHelper;
        ComboBox.ArchiveApiType _ArchiveApiType;
        TextBox.UserAgent _UserAgent;

        IptvOrgM3uProvider CustomListProvider => _Provider as IptvOrgM3uProvider;       

        public IptvOrgProviderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            _GroupMode = new ComboBox.IptvOrgMode(this, CustomListProvider);
            _ArchiveApiType = new ComboBox.ArchiveApiType(this, CustomListProvider);
            if (CPC.Customization.GlobalUI.bPossibleUserAgent)
            {
                _UserAgent = new TextBox.UserAgent(this, Creator.RootGroup, CustomListProvider);
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            // The helper gets ApplyProviderParams as a delegate, so it can run this panel's apply
            // itself.
            _GuideUrlsHelper = new Helpers.GuideUrlsHelper(this, CustomListProvider, ApplyProviderParams);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            new OptionsUrl(this, "https://github.com/iptv-org/iptv");

            AddStatusLine();
        }
        /// <summary>
        /// Empty override, so this panel does no base work at this point.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
        }
        protected override bool ApplyProviderParams()
        {
            _GroupMode.OnOK();
            if (_ArchiveApiType != null)
            {
                _ArchiveApiType.OnOK();
            }
            if (_UserAgent != null)
            {
                _UserAgent.OnOK();
            }

            // The helper's result is ignored; the method returns true either way.
            _GuideUrlsHelper.ApplyProviderParams();

            return true;
        }
        protected override void DoUpdate()
        {
            _GuideUrlsHelper.OnUpdate();
            
            base.DoUpdate();
        }
        public override bool DoCustomButton()
        {
            DoUpdate();

            return true;
        }

    }

}
