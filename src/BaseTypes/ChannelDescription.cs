using System;

namespace BaseTypes
{
    /// <summary>
    /// Text fields of a channel that most channels do not have; kept apart to save memory.
    /// </summary>
    public class ChannelDescription
    {
        public String m_Description;
        public String m_IptvUserAgent;
        public String m_IptvReferer;
        public String m_WebSite;
        public String m_FormatPack;
        public UInt64 m_CW;
        /// <summary> catchup url template of the M3U list </summary>
        public String m_CatchupSource;

        public ChannelDescription()
        {
        }

        public ChannelDescription(ChannelDescription d)
        {
            m_Description = d.m_Description;
            m_IptvUserAgent = d.m_IptvUserAgent;
            m_IptvReferer = d.m_IptvReferer;
            m_WebSite = d.m_WebSite;
            m_FormatPack = d.m_FormatPack;
            m_CW = d.m_CW;
            m_CatchupSource = d.m_CatchupSource;
        }
    }
}
