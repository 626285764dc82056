/*
 * Separator placed between groups of indicator buttons, which the indicator manager measures,
 * resizes and shows or hides.
 */
using CPC;

namespace UIC.OSD.ChannelInfo.Indicators
{
    public abstract class IButtonsDiv : IBaseForButtonAndDiv
    {
        public abstract void SetVisible(bool v);
        public abstract double GetWidth();
        public abstract void OnResize(bool smallButton, bool needDiv);
    }
}
