/*
 * Abstract clipboard service whose defaults report no clipboard and return empty text; a platform
 * overrides what it supports.
 */
namespace UIC.PlatformDepended
{
    public abstract class IClipboard
    {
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
        /// <summary>
        /// Delegates to GetText, so overriding GetText also changes this.
        /// </summary>
        public virtual string GetClipboardLine()
        {
            return GetText();
        }
        public virtual void SetClipboardLine(string s)
        {
        }
        // Hands files to the platform's share dialog.
        public virtual void ShareUris(System.Collections.Generic.List<string> uris)
        {
        }
    }

}
