/*
 * Text box view contract extending IBaseUIElemetView. It covers caption, string value, tooltip,
 * enabled state, minimum width, change events, a done-and-next keyboard callback, and focus.
 */
using NoPCL;

namespace UIC.UIElementModels
{
    public interface ITextBoxBaseView : IBaseUIElemetView
    {
        void SetCaption(string s);
        void SetValue(string s);
        string GetValue();
        void SetTooltip(string s);
        void SetEnabled(bool en);
        void SetMinWidthID(ESetMinWidthIDParam param);
        void ITextBox_EnableChangedEvent();
        void ITextBox_SetDoneAndNextEventFromKeybaord(SimpleEventHandler ev);
        void ITextBox_RequestFocusOnEditor();
        void ITextBox_RequestFocusInMainLayout();
    }
}
