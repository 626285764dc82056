/*
 * Speech input service that defaults to unavailable: Request and IsPossible return false, and Stop
 * does nothing.
 */
namespace UIC.PlatformDepended
{
    public class IVoiceToText
    {
        public virtual bool Request()
        {
            return false;
        }
        public virtual void Stop()
        {
        }
        public virtual bool IsPossible()
        {
            return false;
        }
    }
}
