using System;
using BaseTypes;

namespace ProvidersEngine.Scheduler
{
	/// <summary>A reminder of a programme: channel, start and text.</summary>
	public struct SReminderParams
	{
		public ChannelID m_ChannelID;
		public DateTime m_UtcStartTime;
		public string m_Text;
	}
}
