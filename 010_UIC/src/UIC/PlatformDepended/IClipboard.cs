namespace UIC.PlatformDepended
{
    public abstract class IClipboard
    {
        /// <summary>
        /// Default says no clipboard: nothing reported, and GetText returns an empty string.
        /// </summary>
        public virtual bool IsPossible()
        {
            return false;
        }
        public virtual bool ContainsText()
        {
            return false;
        }
        public virtual string GetText()
        {
            return "";
        }
    }

}
