/*
 * Lets the user enter a YouTube channel or playlist link, or plain search text, for a YouTube
 * provider. On apply, changed text is saved to input history and then handed to the provider. A
 * strict URL is handed over as a list link; any other text is handed over as search parameters.
 * AfterUpdate is the callback that later shows the provider's caption in the status line.
 */
using CPC.Engines.Storage;
using CPC.Loc;
using CPC.PlatformDepended;
using CPC.Types;
using Providers;
using System.Runtime.CompilerServices;
using Tools;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;

public class YouTubeProviderProperties : BaseProviderProperties
{
    private UrlPanelModel _SearchListOrID;

    public YouTubeProviderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
        : base(cp, imps)
    {
        YouTubeProvider youTubeProvider = _Provider as YouTubeProvider;
        // The text box is prefilled from the provider's current SearchLineOrURLorID and offers the
        // saved YoutubeUrl history.
        _SearchListOrID = new UrlPanelModel(this, Creator.RootGroup, g.GetString("Link to YouTube channel or playlist"), youTubeProvider.SearchLineOrURLorID, null, "Options_URL", InputHistory._m.GetHistory(InputHistory.Aliases.YoutubeUrl));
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
    /// Callback passed to the provider's update calls. It writes the provider's caption into the
    /// status line added by AddStatusLine in the constructor.
    /// </summary>
    private void AfterUpdate()
    {
        SetNormalStatus(_Provider.GetCaption());
    }

    protected override bool ApplyProviderParams()
    {
        string valueFromUI = _SearchListOrID.GetValueFromUI();
        YouTubeProvider youTubeProvider = _Provider as YouTubeProvider;
        // Unchanged text returns true without touching history or the provider.
        if (youTubeProvider.SearchLineOrURLorID != valueFromUI)
        {
            InputHistory._m.AddHistory(InputHistory.Aliases.YoutubeUrl, valueFromUI);
            // Text that passes the strict URL check is tried as a channel or playlist link.
            // Anything else, for example "news", becomes search parameters.
            if (MyUrl.IsUrlStrict(valueFromUI))
            {
                if (!youTubeProvider.ProvTryYoutubeList(valueFromUI, AfterUpdate))
                {
                    Dialogs.ErrorMessageBox("This is URL format not supported in current version.");
                    // The text has already been added to history at this point, even though the
                    // dialog reports failure.
                    return false;
                }
            }
            else
            {
                youTubeProvider.UpdateToSearchParams(valueFromUI, AfterUpdate);
            }
        }

        return true;
    }
}
