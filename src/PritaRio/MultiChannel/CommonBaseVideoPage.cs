/*
 * Declares an abstract video page base whose caption, removal and selection hooks default to
 * false, while subclasses must implement IsBackgroundRecord.
 */
namespace PritaRio.MultiChannel
{
    public abstract class CommonBaseVideoPage
    {

        /// <summary>
        /// These defaults ignore their arguments and change nothing.
        /// </summary>
        public virtual bool UpdateCaptionIfPresent(BaseEngine.GraphID current, string page_text)
        {
            return false;
        }
        public virtual bool RemoveGraphIfNeed(BaseEngine.GraphID gr)
        {
            return false;
        }
        public virtual bool SelectGraphOnPage(BaseEngine.GraphID current)
        {
            return false;
        }

        public abstract bool IsBackgroundRecord();
    }
}
