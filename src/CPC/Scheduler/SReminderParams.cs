/*
 * Carries a due reminder's channel, text and UTC start time to the owner's reminder handler.
 */
using System;
using BaseTypes;

namespace CPC.Scheduler
{
    public class SReminderParams
    {
        public ChannelID m_ChannelID;
        public Channel m_pChannel;
        public string m_Text;
        public DateTime m_UtcStartTime;
    }
}
