/*
 * Queries and one command that the left-side caption panel sends to its owner: search mode, main
 * menu, main activity, and entering search mode.
 */
using UIC.AppWindows;
using UIC.MainActivityApi;

namespace UIC.LeftSide.Caption
{
    public interface ILeftSideCaptionPanelOwner
    {
        bool ILeftSideCaptionPanelOwner_IsSearchMode();
        bool ILeftSideCaptionPanelOwner_IsMainMenuNow();
        void ILeftSideCaptionPanelOwner_DoSearchMode();

        bool ILeftSideCaptionPanelOwner_IsMainActivity();
    }
}
