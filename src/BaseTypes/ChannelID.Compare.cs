namespace BaseTypes
{
    public partial struct ChannelID
    {
        /// <summary>
        /// Orders ids by device, transponder, then service id; 0 = the same channel.
        /// </summary>
        public int CompareIDes(ChannelID id)
        {
            int r = m_DevID.All.CompareTo(id.m_DevID.All);
            if (r == 0)
                r = m_TransponderID.CompareTo(id.m_TransponderID);
            if (r == 0)
                r = m_SID.CompareTo(id.m_SID);
            return r;
        }

        public int CompareID(ChannelID id)
        {
            return CompareIDes(id);
        }
    }
}
