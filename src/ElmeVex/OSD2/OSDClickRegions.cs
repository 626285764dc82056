using System.Collections.Generic;
using System.Drawing;

namespace ElmeVex.OSD2
{
    /// <summary>
    /// Clickable areas an OSD window registers while it draws.
    /// </summary>
    public class OSDClickRegions
    {
        public delegate void RegionClickHandler(int x, int y);

        readonly List<KeyValuePair<RectangleF, RegionClickHandler>> _Regions = new List<KeyValuePair<RectangleF, RegionClickHandler>>();

        public void AddRegion(RectangleF r, RegionClickHandler h)
        {
            _Regions.Add(new KeyValuePair<RectangleF, RegionClickHandler>(r, h));
        }
    }
}
