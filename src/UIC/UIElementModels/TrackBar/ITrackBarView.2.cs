/*
 * Declares one method that passes an integer value to a track bar view.
 */
namespace UIC.UIElementModels.TrackBar;

public interface ITrackBarView
{
    void ITrackBarView_SetValue(int v);
}
