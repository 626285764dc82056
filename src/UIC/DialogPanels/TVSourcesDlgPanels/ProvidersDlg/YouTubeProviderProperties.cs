/*
 * Edits the channel, playlist or search text of a YouTube source. ApplyProviderParams decides
 * whether the text is a strict URL or a search line and starts the matching update on the
 * provider; AfterUpdate then shows the provider's caption in the status line.
 */
using CPC.Engines;
using static CPC.Loc;
using static CPC.PlatformDepended;
using NoPCL;
using Providers;
using ProvidersEngine;
using static UIC.PlatformDepended.API;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    public class YouTubeProviderProperties : BaseProviderProperties
    {
        private UIElementModels.UrlPanelModel _SearchListOrID;

        public YouTubeProviderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp, imps)
        {
            YouTubeProvider prov = _Provider as YouTubeProvider;
            // Suggestions come from the saved YouTube input history.
            _SearchListOrID = new UIElementModels.UrlPanelModel(this, Creator.RootGroup, g.GetString("Link to YouTube channel or playlist"), prov.SearchLineOrURLorID, null, "Options_URL",
                CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.YoutubeUrl), null, false, "");
            AddStatusLine();
        }

        public override void AfterCreateLeftPanel()
        {
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return null;
        }

        /// <summary>
        /// Runs as the completion callback of the provider update and shows the resulting caption
        /// as the status.
        /// </summary>
        private void AfterUpdate()
        {
            SetNormalStatus(_Provider.GetCaption());
        }
        /// <summary>
        /// Does nothing unless the text changed. A strict URL must be accepted as a list by the
        /// provider, or an error is shown and false is returned; any other text is treated as
        /// search parameters.
        /// </summary>
        protected override bool ApplyProviderParams()
        {
            string new_url_line = _SearchListOrID.GetValueFromUI();
            YouTubeProvider prov = _Provider as YouTubeProvider;
            if (prov.SearchLineOrURLorID != new_url_line)
            {
                // The new text is recorded in history before it is validated, so rejected URLs are
                // saved too.
                CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.YoutubeUrl, new_url_line);
                if (Tools.MyUrl.IsUrlStrict(new_url_line))
                {
                   if(!prov.ProvTryYoutubeList(new_url_line, AfterUpdate))
                    {
                        Dialogs.ErrorMessageBox("This is URL format not supported in current version.");
                        return false;
                    }
                }
                else
                {
                    prov.UpdateToSearchParams(new_url_line, AfterUpdate);
                }

            }
            return true;
        }


    }
}
