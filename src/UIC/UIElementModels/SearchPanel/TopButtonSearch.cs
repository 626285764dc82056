/*
 * Search button that is enabled only outside search mode. When clicked, it hands a Search key
 * event to the controller's current searching implementation, just as a key press would.
 */
using UIC.UIElementModels.TopButtons;

namespace UIC.UIElementModels.SearchPanel
{
    // Opens search mode (as the Search key does).
    public class TopButtonSearch : TopButtonBase
    {
        private SearchTextPanelModel2 _Panel;

        public TopButtonSearch(IGroup group, TopButtonsParams prms, SearchTextPanelModel2 panel)
            : base(group, prms)
        {
            _Panel = panel;
        }

        public override string GetImageName()
        {
            return "menu_search";
        }

        public override string GetToolTipText()
        {
            return CPC.Loc.g.GetString("Search");
        }

        public override void OnClick()
        {
            var impl = _Panel.SearchController.SearchingImplementation;
            // With no searching implementation set, the click does nothing.
            if (impl != null) impl.ISearchingImplementation_OnSearchButton(new Helpers.UICKeyEventArgs(Actions.MyKeycode.Search, true));
        }

        public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
        {
            // The menu and video panel modes are ignored; only the search mode matters.
            _bEnabled = !_Panel.IsSearchMode;
        }
    }
}
