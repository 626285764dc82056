/*
 * View contract for one item of the TV sources menu panel, with setters for caption, description,
 * checked state and an error-or-normal text color.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    public interface ITvSourcesMenuPanelItemView
    {
        void ITvSourcesMenuPanelItemView_SetCaption(string s);
        void ITvSourcesMenuPanelItemView_SetDesription(string s);
        void ITvSourcesMenuPanelItemView_SetChecked(bool v);
        void ITvSourcesMenuPanelItemView_SetTextColor(bool isError);
    }
}
