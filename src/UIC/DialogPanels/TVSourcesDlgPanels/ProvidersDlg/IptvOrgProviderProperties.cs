/*
 * Edits an iptv-org M3U source with group mode and archive API combos, an optional user-agent box,
 * guide URLs and a link to the project page. ApplyProviderParams commits each control in turn
 * through its OnOK or ApplyProviderParams. The guide helper also receives that method as a
 * callback, and DoUpdate refreshes the guide URLs before the base update.
 */
using static CPC.Loc;
using UIC.UIElementModels;
using CPC.Engines.Storage;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class IptvOrgProviderProperties : BaseProviderProperties
    {
        UIElementModels.ComboBox.IptvOrgMode _GroupMode;

        GuideUrlsHelper _GuideUrlsHelper;
        UIElementModels.ComboBox.ArchiveApiType _ArchiveApiType;
        UIElementModels.TextBox.UserAgent _UserAgent;

        Providers.IptvOrgM3uProvider CustomListProvider
        {
            get
            {
                return _Provider as Providers.IptvOrgM3uProvider;
            }
        }

        public IptvOrgProviderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
          : base(cp, imps)
        {
            _GroupMode = new UIElementModels.ComboBox.IptvOrgMode(this, CustomListProvider);
            _ArchiveApiType = new UIElementModels.ComboBox.ArchiveApiType(this, CustomListProvider);
            // The user-agent box exists only under the global switch, so ApplyProviderParams
            // checks it for null.
            if (CPC.Customization.GlobalUI.bPossibleUserAgent)
            {
                _UserAgent = new UIElementModels.TextBox.UserAgent(this, Creator.RootGroup, CustomListProvider);
            }
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _GuideUrlsHelper = new GuideUrlsHelper(this, CustomListProvider, ApplyProviderParams);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            new OptionsUrl(this, "https://github.com/iptv-org/iptv");

            AddStatusLine();
        }

        /// <summary>
        /// Nothing is done once the left panel exists.
        /// </summary>
        public override void AfterCreateLeftPanel()
        {
        }

        protected override bool ApplyProviderParams()
        {
            bool bRet = _GroupMode.OnOK() != EApplyDialogResult.NoChanged;

            if (_ArchiveApiType != null) _ArchiveApiType.OnOK();
            if (_UserAgent != null) _UserAgent.OnOK();
            if (_GuideUrlsHelper.ApplyProviderParams()) bRet = true;

            return true;
        }

        protected override void DoUpdate()
        {
            _GuideUrlsHelper.OnUpdate();
            base.DoUpdate();
        }

        /// <summary>
        /// The custom button runs the same refresh as DoUpdate, guide URLs first.
        /// </summary>
        public override bool DoCustomButton()
        {
            DoUpdate();
            return true;
        }
    }
}
