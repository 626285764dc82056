/*
 * A report line holds a type, a caption and a text, with null caption or text stored as empty;
 * GetText joins them with ": " only when a caption is present, so an empty caption gives the text
 * alone.
 */
namespace ExchangeHub
{
    /// <summary>One line of the report shown after an update round.</summary>
    public class TaskReport
    {
        public enum EType { Information, Error, EndDetail }

        public EType m_Type;
        public string m_Caption;
        public string m_Text;

        public TaskReport(bool bError, string caption, string text)
            : this(bError ? EType.Error : EType.Information, caption, text)
        {
        }
        public TaskReport(EType type, string caption, string text)
        {
            m_Type = type;
            m_Caption = caption ?? "";
            m_Text = text ?? "";
        }

        public string GetText()
        {
            return string.IsNullOrEmpty(m_Caption) ? m_Text : m_Caption + ": " + m_Text;
        }
    }
}
