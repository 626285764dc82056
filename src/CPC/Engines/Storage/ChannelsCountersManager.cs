using System.Collections.Generic;
using BaseTypes;
using CPC.Engines.Settings;

namespace CPC.Engines.Storage
{
    /// <summary>
    /// Per-channel marks the user sets; now the "dislike" mark, kept in the ini by channel id.
    /// </summary>
    public class ChannelsCountersManager
    {
        public delegate List<ChList.Node> GetNodesInCurrentFolderHandler(Channel playbackChannel);

        /// <summary> set by the channel list UI: channels next to the playing one </summary>
        public static GetNodesInCurrentFolderHandler GetChannelNodesInCurrentFolderExcludeChannel;

        const string SECTION = "DislikedChannels";

        public static bool IsDislikeChannel(Channel ch)
        {
            if (ch == null || CpcEnginesOptions.Ini == null)
                return false;
            return CpcEnginesOptions.Ini.ReadBool(SECTION, ch.m_ID.GetAsString(), false);
        }

        /// <summary> toggles the mark; false when it could not be stored </summary>
        public static bool SwitchDislikeChannel(Channel ch)
        {
            if (ch == null || CpcEnginesOptions.Ini == null)
                return false;
            CpcEnginesOptions.Ini.WriteBool(SECTION, ch.m_ID.GetAsString(), !IsDislikeChannel(ch));
            return true;
        }
    }
}
