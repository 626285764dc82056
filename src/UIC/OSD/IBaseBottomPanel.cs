namespace UIC.OSD
{
    // The bottom OSD panel: channel/guide information and the timeshift bar.
    public interface IBaseBottomPanel : IBaseOSDPanel
    {
        void UpdateInformation(object param);
        bool IsPossibleForAutoHide();
        bool IsTimeShiftVisible();
        bool OsdOnKeypress(Helpers.UICKeyEventArgs args, ref bool ProcessByGui);
    }
}
