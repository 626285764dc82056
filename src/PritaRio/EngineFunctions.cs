using BaseEngine;
using BaseTypes;
using CPC.Engines;

namespace PritaRio
{
    /// <summary>
    /// What the engine learns from a stream (PMT, text info) applied to the channel it plays.
    /// </summary>
    public static class EngineFunctions
    {
        /// <summary> the UI side told about such channel updates </summary>
        public interface IChannelInformationFromStreamOwner
        {
            void IChannelInformationFromStreamOwner_UpdateChannelParameters(GraphID grID, Channel ch);
            void IChannelInformationFromStreamOwner_UpdateAppCaptionIfSameGraph(GraphID gr, Channel ch);
            void IChannelInformationFromStreamOwner_ShowDialog(Channel channel);
            void IChannelInformationFromStreamOwner_UploadClipIfNeed(Channel channel);
        }

        public delegate string GetStringHandler(string s);

        /// <summary> localisation hook, set by the UI </summary>
        public static GetStringHandler GetString;

        /// <summary> set by the host program </summary>
        public static IChannelInformationFromStreamOwner Owner;

        /// <summary>
        /// The stored channel with id oldID takes the streams of the newly parsed PMT; returns it,
        /// or newPmt when the channel is not in the list.
        /// </summary>
        public static Channel UpdateOldChannelAfterPmtScan(Channel newPmt, ChannelID oldID)
        {
            Channel old = ((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).FindChannel(oldID);
            if (old == null)
                return newPmt;
            old.UpdateParametersFromScannedChannel(newPmt, false);
            return old;
        }

        /// <summary>
        /// Name, genre, web site and description sent in the stream fill the playing channel's
        /// empty fields.
        /// </summary>
        public static void OnChannelInformationFromStream(ChannelTextInfo info)
        {
            Channel ch = info.m_Channel ?? CurrentChannelStore.UI_GetCurrent_Channel(info.m_GraphID);
            if (ch == null)
                return;
            if (!string.IsNullOrEmpty(info.m_Name) && Channel.IsEmptyName(ch.m_Caption))
                ch.m_Caption = info.m_Name;
            if (!string.IsNullOrEmpty(info.m_Genre) && string.IsNullOrEmpty(ch.m_Genre))
                ch.m_Genre = info.m_Genre;
            if (!string.IsNullOrEmpty(info.m_WebSite) && string.IsNullOrEmpty(ch.m_WebSite))
                ch.m_WebSite = info.m_WebSite;
            if (!string.IsNullOrEmpty(info.m_Description) && string.IsNullOrEmpty(ch.m_Description))
                ch.m_Description = info.m_Description;

            IChannelInformationFromStreamOwner o = Owner;
            if (o == null)
                return;
            o.IChannelInformationFromStreamOwner_UpdateChannelParameters(info.m_GraphID, ch);
            o.IChannelInformationFromStreamOwner_UpdateAppCaptionIfSameGraph(info.m_GraphID, ch);
            if (info.m_bFirstMarkOnChannel)
                o.IChannelInformationFromStreamOwner_ShowDialog(ch);
            if (info.IsClip())
                o.IChannelInformationFromStreamOwner_UploadClipIfNeed(ch);
        }
    }
}
