/*
 * Check box view contract extending IBaseUIElemetView. It covers caption, checked state, enabled
 * state, tooltip and focus requests.
 */
namespace UIC.UIElementModels.CheckBox
{
    public interface ICheckPanelView : IBaseUIElemetView
    {
        void ICheckPanelView_SetText(string caption);
        void ICheckPanelView_SetValue(bool v);
        void ICheckPanelView_Enable(bool v);
        bool ICheckPanelView_GetValue();

        void ICheckPanelView_SetToolTip(string s);
        void ICheckPanelView_RequestFocus();
    }
}
