/*
 * Carries the state shared between an EPG renderer and its owner: the data storage, the channel
 * filter, channel numbering, and the channels of the current folder.
 */
using System.Collections.Generic;
using BaseTypes;
using EPG.Data;
using static BaseTypes.Channel0;

namespace ElmeVex.UiEpg.EpgRenderers
{
	public class EPGChannelListHelperParams
	{
		public class Folder
		{
			public string Caption;
			public List<Channel> Channels = new List<Channel>();
		}

		public EpgDataStorage Storage;
		public object Tag = null;
		public EChannelNumberMode ChannelNumberMode = EChannelNumberMode.None;
		public List<ChannelID> ChannelsInCurrentFolder = new List<ChannelID>();
		public List<object> Nodes = new List<object>();
		/// <summary>
		/// AfterSetFilter overwrites this default before the channel list is rebuilt.
		/// </summary>
		public EChannelsFilter ChannelsFilter = EChannelsFilter.CurrentChannelList;
	}
}
