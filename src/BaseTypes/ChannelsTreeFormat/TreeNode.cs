/*
 * Pairs a display caption with the channel IDs grouped under it.
 */
namespace BaseTypes.ChannelsTreeFormat
{
	public struct TreeNode
	{
		public string m_Caption;
		public ChannelID[] m_IDs;
	}
}
