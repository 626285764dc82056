/*
 * Mobile fullscreen switch whose default reports fullscreen and ignores requests; safe-area
 * padding follows IsFullscreen unless overridden.
 */
namespace UIC.PlatformDepended
{
    public class IMobileFullscreenMode
    {
        public virtual bool IsFullscreen()
        {
            return true;
        }
        public virtual bool IsRequestSafeAreaPadding()
        {
            return IsFullscreen();
        }

        public virtual void Set(bool isFullscreen)
        {
        }

        public virtual void ReApply()
        {
        }

    }
}
