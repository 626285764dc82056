// Stand-in for the old engine wrapper's channel id (014_MinoBex native half). Text form is the
// program's own channel id text (BaseTypes.ChannelID).
using System;

namespace MinoBex
{
	public struct CChannelID
	{
		public CDeviceID m_DevID;
		public ushort m_SID;
		public ushort m_TID;
		public ushort m_NID;
		public ushort m_LNB;
		public ushort m_SatPosition;
		public int m_Frequency;

		/// <summary> 0 when both name the same channel </summary>
		public int CompareID(CChannelID id)
		{
			int r = m_DevID.Compare2(id.m_DevID);
			if (r == 0) r = m_SatPosition.CompareTo(id.m_SatPosition);
			if (r == 0) r = m_LNB.CompareTo(id.m_LNB);
			if (r == 0) r = m_Frequency.CompareTo(id.m_Frequency);
			if (r == 0) r = m_TID.CompareTo(id.m_TID);
			if (r == 0) r = m_NID.CompareTo(id.m_NID);
			if (r == 0) r = m_SID.CompareTo(id.m_SID);
			return r;
		}

		public string GetAsString()
		{
			BaseTypes.ChannelID id = new BaseTypes.ChannelID();
			id.m_DevID.All = ((uint)m_DevID.m_DllID << 16) | (ushort)m_DevID.m_SubID;
			id.m_SID = m_SID;
			return id.GetAsString();
		}

		public bool PutFromString(string s)
		{
			BaseTypes.ChannelID id = new BaseTypes.ChannelID();
			if (s == null || !id.PutFromString(s)) return false;
			this = new CChannelID();
			m_DevID.m_DllID = (int)(id.m_DevID.All >> 16);
			m_DevID.m_SubID = (int)(id.m_DevID.All & 0xFFFF);
			m_SID = id.m_SID;
			return true;
		}
	}
}
