namespace UIC.UIElementModels.NumberUpDownPanel
{
    /// <summary>
    /// Integer up-down field view contract extending IBaseUIElemetView. It is notified when the
    /// maximum value or the active state changes.
    /// </summary>
    public interface INumberUpDownPanelView : IBaseUIElemetView
    {
        void SetCaption(string s);
        void SetToolTip(string s);
        void SetValue(int v);
        int GetValue();


        void SetEnabled(bool en);
        void SetMinWidthID(ESetMinWidthIDParam param);
        void RequestFocus();

        void OnChangeMaxValue();

        void OnChangeActive(bool active);
    }
}
