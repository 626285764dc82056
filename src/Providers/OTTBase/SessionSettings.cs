using System.Collections.Generic;

namespace Providers.OTTBase
{
	/// <summary>The settings of a service session (bitrate, caching, server, stream standard,
	/// time zone): the values the service offers and the chosen ones.</summary>
	public class SessionSettings
	{
		public class Bitrate { public string Caption; public int m_Value; }
		public class Server { public string Caption; public string Addr; }
		public class StreamStandart { public string Caption; public string ID; }

		public List<Bitrate> m_Bitrates = new List<Bitrate>();
		public List<int> m_HttpCachingValues = new List<int>();
		public List<Server> m_SourceServerValues = new List<Server>();
		public List<StreamStandart> m_StreamStandarts = new List<StreamStandart>();
		public List<int> m_TimeZoneValues = new List<int>();

		public int m_Bitrate;
		public int m_HttpCaching;
		public string m_SourceServer = "";
		public string m_StreamStandartID = "";
		public int m_TimeZone;

		/// <summary>Takes the chosen values of another settings object.</summary>
		public void SetSettingsFrom(SessionSettings s)
		{
			m_Bitrate = s.m_Bitrate;
			m_HttpCaching = s.m_HttpCaching;
			m_SourceServer = s.m_SourceServer;
			m_StreamStandartID = s.m_StreamStandartID;
			m_TimeZone = s.m_TimeZone;
		}
	}
}
