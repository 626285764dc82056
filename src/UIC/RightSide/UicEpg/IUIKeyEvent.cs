namespace UIC.RightSide.UicEpg
{
    /// <summary>
    /// Key moves the EPG list hands on to its toolbar.
    /// </summary>
    public interface IUIKeyEvent
    {
        void IUIKeyEvent_OnRight();
        void IUIKeyEvent_OnLeft();
        void IUIKeyEvent_OnFocus();
    }
}
