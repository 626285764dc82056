namespace ElmeVex
{
	using System;
	using System.IO;

	// Summary:
	//		Channel id and the binary store of EpgChannelData (EpgStorage Save/LoadEx).
	//
	public partial class EpgChannelData
	{
		// Summary:	Channel the telecasts belong to.
		public MinoBex.CChannelID m_ChannelID;

		// Summary:
		//		Write channel and its telecasts; false on a write error.
		//
		public bool Save(BinaryWriter bw)
		{
			try
			{
				bw.Write(m_ChannelID.GetAsString());
				bw.Write(m_Caption == null ? "" : m_Caption);
				bw.Write(m_Provider == null ? "" : m_Provider);
				bw.Write(m_ImageIndex);
				bw.Write(m_Telecasts.Count);
				foreach (EpgTelecastData t in m_Telecasts)
				{
					if (!t.Save(bw))
						return false;
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		// Summary:
		//		Read what Save wrote; telecasts ended before fromTime (UTC) are dropped.
		//
		public bool Load(BinaryReader br, DateTime fromTime)
		{
			try
			{
				m_ChannelID.PutFromString(br.ReadString());
				m_Caption = br.ReadString();
				m_Provider = br.ReadString();
				m_ImageIndex = br.ReadInt32();
				int n = br.ReadInt32();
				m_Telecasts.Clear();
				for (int i = 0; i < n; i++)
				{
					EpgTelecastData t = new EpgTelecastData();
					if (!t.Load(br, fromTime))
						return false;
					if (t.m_UtcTime + t.m_Duration >= fromTime)
						m_Telecasts.Add(t);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
	}
}
