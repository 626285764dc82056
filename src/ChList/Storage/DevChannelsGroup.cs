using System.Collections.Generic;
using BaseTypes;

namespace ChList.Storage
{
    /// <summary>The channels of the list that belong to one device.</summary>
    public class DevChannelsGroup
    {
        readonly List<Channel> _Channels = new List<Channel>();

        public DevChannelsGroup(uint devID)
        {
            if (ChannelList._m != null)
                _Channels = ChannelList._m.m_Storage.GetAll().FindAll(c => c.m_ID.m_DevID.All == devID);
        }

        public Channel FindChannel(ChannelID id)
        {
            return _Channels.Find(c => c.m_ID.CompareIDes(id) == 0);
        }
    }
}
