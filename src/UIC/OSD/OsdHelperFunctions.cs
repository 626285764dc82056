/*
 * Small OSD helpers that map a zoom value to a pixel position, compute the OSD rectangle, and
 * check for recording and background updates.
 */
namespace UIC.OSD
{
    public class OsdHelperFunctions
    {
        public static int ZoomCalcPosition(float l, float r, float value)
        {
            // Linear mapping where ZoomMin gives l, ZoomMax gives r and a value halfway between
            // gives the midpoint, truncated to int.
            float p = (value - Actions.Items.ZoomIn.ZoomMin) / (Actions.Items.ZoomIn.ZoomMax - Actions.Items.ZoomIn.ZoomMin);
            return (int)(l + (r - l) * p);
        }

        public static void CalcRect(float width, float height, out float l, out float t, out float r, out float b)
        {
            int inLeftRightOffset = 0;
            // For width 1920 and height 1080 the offset is 154, so t is 154, b is 925, l is 0 and
            // r is 1919.
            int inBottomOffset = (int)(height / 7);
            float outWidth = width - inLeftRightOffset * 2;
            float outHeight = height - inBottomOffset * 2;

            t = inBottomOffset;
            l = inLeftRightOffset;

            b = outHeight - 1.0f + t;
            r = outWidth - 1.0f + l;
        }

        public static bool IsRecording()
        {
            BaseEngine.Graph g = CPC.Engines.Main.GetCurrentGraph();
            return g != null && g.IsAnyRecordingInGraph() != null;
        }

        public static bool IsUpdating(UIC.AppWindows.AppWindow wnd)
        {
            // Background tasks only count while no left-side panel is shown and the header is
            // hidden.
            return ExchangeHub.TaskManager._m.bAnyProcessesPresent && 
                (wnd.LeftSideManager == null || wnd.LeftSideManager.LeftSideMode == LeftSide.ELeftSideMode.None) &&
                !wnd.AppWindowHeaderApi.IsVisible()                
                ;
        }
    }
}
