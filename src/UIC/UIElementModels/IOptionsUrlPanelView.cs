/*
 * URL entry panel view contract extending IBaseUIElemetView. It covers the text value, caption,
 * description, enabled state, minimum width, starting text entry, and an editor object handed out
 * for a virtual keyboard.
 */
namespace UIC.UIElementModels
{
    public interface IOptionsUrlPanelView : IBaseUIElemetView
    {
        void IOptionsUrlPanelView_SetValue(string s);
        string IOptionsUrlPanelView_GetValue();
        string IOptionsUrlPanelView_GetEpgAliasValueOrNull();


        void IOptionsUrlPanelView_SetCaption(string s);
        void IOptionsUrlPanelView_SetDescription(string s);
        void IOptionsUrlPanelView_SetEnabled(bool en);
        void IOptionsUrlPanelView_DoEnterText();
        /// <summary>
        /// Returned as object, so callers receive the editor control untyped.
        /// </summary>
        object IOptionsUrlPanelView_GetEditorObjectForVirtKeyboard();

        void IOptionsUrlPanelView_SetMinWidthID(ESetMinWidthIDParam param);

    }
}
