/*
 * Edits the host of a TricolorTVProvider through a URL panel. ApplyProviderParams copies the panel
 * text to the provider's m_Host. The second custom button applies that value first, registers the
 * provider type and then switches the left side to channel searching for this provider.
 */
using System.Text;
using UIC.LeftSide;
using UIC.TVSources;

namespace UIC.TVSources
{
    using UIC.Creation;
    using UIC.UIElementModels;

    public class TricolorReceiverProperties : BaseProviderProperties
    {
        UrlPanelModel _UrlBox;

        public TricolorReceiverProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp, imps)
        {
            var p = _Provider as Providers.TricolorTVProvider;

            _UrlBox = new UrlPanelModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Host"), 
                string.IsNullOrEmpty(p.m_Host) ? "192.168.0.100" : p.m_Host, "", "Options_URL", acceptedFileExtensions: "m3u:m3u8:xspf:json");

            AddStatusLine();
        }

        public override string GetCaption()
        {
            return _Provider.GetCaption();
        }

        protected override bool ApplyProviderParams()
        {
            string url = _UrlBox.GetValueFromUI();
            (_Provider as Providers.TricolorTVProvider).m_Host = url;
            return true;
        }

        public override bool DoSecondCustomButton()
        {
            // Applying first makes the channel search use the host currently typed, not the
            // previously stored one.
            ApplyProviderParams();
             
            LeftSideInitParams imps = new LeftSideInitParams();
            // The search mode receives this same provider object, with its host already updated.
            imps.Provider = _Provider;

            Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());
            OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelSearching, RightSide.ERightSideMode.NoneNone, imps);
            return true;
        }
    }
}
