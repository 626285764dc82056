/*
 * Options button view contract for caption, tooltip, visibility, enabled state and focus. Each
 * member is prefixed with the interface name.
 */
namespace UIC.UIElementModels
{
    public interface IOptionsButtonView
    {
        void IOptionsButtonView_SetCaption(string c);
        void IOptionsButtonView_SetTooltip(string tt);
        void IOptionsButtonView_SetVisible(bool v);
        void IOptionsButtonView_SetEnabled(bool v);
        void IOptionsButtonView_RequestFocus();
    }
}
