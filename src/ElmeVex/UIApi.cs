using System;
using BaseEngine;
using BaseTypes;

namespace ElmeVex
{
    /// <summary>
    /// Global access to the main window's services (set by UIApiImplementation) and the OSD manager.
    /// </summary>
    public static class UIApi
    {
        public static IUIApi _m;
        public static IOSDManager m_pOsdManager;

        public class CSetChannelParams
        {
            public ChannelID m_ChannelID;
            public ESetChildChannelMode m_Mode = ESetChildChannelMode.Normal;
            // MinValue: play live
            public DateTime m_UtcStartTime = DateTime.MinValue;

            public CSetChannelParams(ChannelID id)
            {
                m_ChannelID = id;
            }
            public CSetChannelParams(ChannelID id, ESetChildChannelMode mode)
            {
                m_ChannelID = id;
                m_Mode = mode;
            }
        }
    }
}
