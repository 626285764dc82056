/*
 * Abstract UI sound service: PlayError is the one sound each platform must implement, and the
 * navigation and click sounds default to silence.
 */
namespace UIC.PlatformDepended
{
    /// <summary>
    /// В мобильных это пусто
    /// </summary>
    public abstract class IUiSounds
    {
        public abstract void PlayError();
        public virtual void OnAppPause() { }
        public virtual void PlayLeft() { }
        public virtual void PlayRight() { }
        public virtual void PlayUp() { }
        public virtual void PlayDown() { }
        public virtual void PlayClick() { }
        public virtual void ImpossibleMove() { }
    }
}
