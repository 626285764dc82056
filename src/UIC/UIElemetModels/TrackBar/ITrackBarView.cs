/*
 * Track bar view contract with a single integer value setter.
 */
using NoPCL;

namespace UIC.UIElemetModels.TrackBar
{
    public interface ITrackBarView
    {
        void ITrackBarView_SetValue(int v);
    }
}
