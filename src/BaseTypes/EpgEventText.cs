/*
 * Stores an EPG event's caption, description and additional description as one string plus two
 * lengths, and cuts out each part on demand with Substring. Constructors either join the parts and
 * record their lengths, or take a ready string with given lengths. Dispose drops the string, and
 * after that the three properties throw.
 */
using System;

namespace BaseTypes
{
    public class EpgEventText : IDisposable
    {
        internal String m_Text;
        internal Int32 m_CaptionLen;
        internal Int32 m_DescriptionLen;

        public String Caption
        {
            get
            {
                return m_Text.Substring(0, m_CaptionLen);
            }
        }

        public String Description
        {
            get
            {
                return m_Text.Substring(m_CaptionLen, m_DescriptionLen);
            }
        }

        public String AdditionDescription
        {
            get
            {
                // The additional part is everything past the caption and description, so it is
                // empty whenever those two lengths cover the whole string.
                return m_Text.Substring(m_DescriptionLen + m_CaptionLen);
            }
        }

        public EpgEventText(String aCaption, String aDescription, String aAdditionDescription)
        {
            m_Text = aCaption + aDescription + aAdditionDescription;

            m_CaptionLen = aCaption.Length;
            m_DescriptionLen = aDescription.Length;
        }

        /// <summary>
        /// Treats everything after the caption as the description and leaves the additional part
        /// empty. For example, "Newsweather" with 4 gives "News" and "weather".
        /// </summary>
        public EpgEventText(String aText, Int32 aCaptionLen)
        {
            m_Text = aText;
            m_CaptionLen = aCaptionLen;
            m_DescriptionLen = aText.Length - aCaptionLen;
        }

        public EpgEventText(String aText, Int32 aCaptionLen, Int32 aDescrLen)
        {
            m_Text = aText;
            m_CaptionLen = aCaptionLen;
            m_DescriptionLen = aDescrLen;
        }

        public EpgEventText(String aCaption, String aDescription)
        {
            m_Text = aCaption + aDescription;

            m_CaptionLen = aCaption.Length;
            m_DescriptionLen = aDescription.Length;
        }

        public EpgEventText()
        {
            m_Text = string.Empty;
            m_CaptionLen = 0;
            m_DescriptionLen = 0;
        }

        private void ReleaseText()
        {
            m_Text = null;
        }

        protected virtual void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                m_Text = null;
            }
        }

        public void Dispose() // Дабавлен только для предолежения создания управляемых объектов через библиотеку шаблонов .NET. Для управляемых объектов деструктор считается эквивалентом Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }


    }
}
