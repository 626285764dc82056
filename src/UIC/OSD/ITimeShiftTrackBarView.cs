/*
 * Contract for a time-shift track bar view: redraw from model, then teardown.
 */
using CPC;
using CPC.Engines;
using CPC.UI;

namespace UIC.OSD
{
    public interface ITimeShiftTrackBarView
    {
        void InvalidateFromModel();
        void OnDestroy();
    }
}
