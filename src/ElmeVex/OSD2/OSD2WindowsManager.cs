using System.Drawing;

namespace ElmeVex.OSD2
{
    /// <summary>
    /// The OSD2 overlays shown over the video of the main form.
    /// </summary>
    public class OSD2WindowsManager
    {
        public static OSD2WindowsManager _m = new OSD2WindowsManager();

        public OSD2BaseWindow TopWindow;
        public OSD2BaseWindow SubtitlesWindow;

        /// <summary>
        /// The point (main form client) is over the top overlay, which takes the mouse.
        /// </summary>
        public bool IsUsedForMouse(Point p)
        {
            return TopWindow != null && TopWindow.GetLastBonds().Contains(p);
        }
    }
}
