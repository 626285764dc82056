/*
 * Represents one programme read from XMLTV: start and stop times in local time, plus a
 * per-language title and description. The nested comparer orders programmes by start so the parser
 * can keep channel lists sorted, and CreateEpgTelecast converts the programme into EPG telecast
 * data.
 */
using System;
using System.Collections;


namespace ElmeVex {
    public class XmlTVProgramme {
        public class IXmlTVProgrammeComparer: IComparer {
            virtual public int Compare(object x, object y) {
                return(((XmlTVProgramme)x).m_start.CompareTo( ((XmlTVProgramme)y).m_start ));
            }
        }

        public DateTime m_start;
        public DateTime m_stop;
        public MultiLanguageString m_title;
        public MultiLanguageString m_description;

        
        public EpgTelecastData CreateEpgTelecast() {
            EpgTelecastData tc = new EpgTelecastData();
            tc.m_Time       = m_start;
            // After the parser's fix-up, stop is later than start unless two programmes share a
            // start, in which case the duration is zero.
            tc.m_Duration   = m_stop - m_start;
            tc.m_Content    = 0;
            tc.m_Crypted    = false;
            tc.m_ParentControl = 0;

            // Creates one text entry per title language; the description uses the same language,
            // or its first-enumerated language when that one is missing.
            foreach (string lang in m_title.Keys) {
                LanguageInfo language = new LanguageInfo();
                language.Set(lang);
                EpgTelecastData.EpgTelecastText text = new EpgTelecastData.EpgTelecastText();
                text.m_Caption = m_title.GetValue(lang);
                text.m_Description = m_description.GetValue(lang);

                tc.m_Text[ language ] = text;
            }
            
            return tc;
        }
    }
}
