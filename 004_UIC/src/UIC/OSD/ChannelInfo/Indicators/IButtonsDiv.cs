/*
 * Divider between indicator button groups, which the indicators manager shows or hides, measures
 * and resizes.
 */
using UIC.ControlsDrawers;

namespace UIC.OSD.ChannelInfo.Indicators {
    public abstract class IButtonsDiv : IBaseForButtonAndDiv {
        public abstract void SetVisible(bool v);
        public abstract double GetWidth();
        public abstract void OnResize(bool smallButton, bool needDiv);
    }
}
