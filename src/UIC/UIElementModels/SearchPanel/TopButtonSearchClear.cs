/*
 * Clear/Close button that is enabled only in search mode. A click empties the text box, or asks
 * the search controller to go back when the box is already empty.
 */
using UIC.UIElementModels.TopButtons;

namespace UIC.UIElementModels.SearchPanel
{
    // Clears the search text, or leaves search mode when it is empty.
    public class TopButtonSearchClear : TopButtonBase
    {
        private SearchTextPanelModel2 _Panel;

        public TopButtonSearchClear(IGroup group, TopButtonsParams prms, SearchTextPanelModel2 panel)
            : base(group, prms)
        {
            _Panel = panel;
        }

        public override string GetImageName()
        {
            return "menu_clear";
        }

        public override string GetToolTipText()
        {
            return CPC.Loc.g.GetString("Clear");
        }

        public override void OnClick()
        {
            // With text "abc", the first click only empties the box; a second click then reaches
            // BackPressed.
            if (_Panel.SearchText.Text.Length > 0) _Panel.SearchText.Text = ""; else _Panel.SearchController.BackPressed();
        }

        public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
        {
            _bEnabled = _Panel.IsSearchMode;
        }
    }
}
