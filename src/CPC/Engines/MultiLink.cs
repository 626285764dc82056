/*
 * Decides whether the current channel has alternative sources and builds menu entries for them.
 * IsMultiLink2 returns true when the channel list holds other channels with the same name, or when
 * the playback engine is running and the last playback info reports more than one stream.
 * GetListForMenu first adds one entry for each same-name channel whose device maps to a provider,
 * keyed by the Channel object. Only while the engine runs does it then call GetMenuItems, which
 * adds the playable sub-stream entries keyed by their ID and reports the ID of the current stream.
 */
using System;
using System.Collections.Generic;

using BaseEngine;
using BaseTypes;
using Tools;

namespace CPC.Engines
{
    public class MultiLink
    {
        public static bool IsMultiLink2(Channel currentChannel)
        {
            bool bIsMultiLink = false;

            System.Collections.Generic.List<Channel> listOfSameNameChannels = new System.Collections.Generic.List<Channel>();
            ChList.ChannelList._m.GetAllChannelsWithSameName(currentChannel, listOfSameNameChannels);
            // Any same-name channel already makes this a multi-link; the stream check below runs
            // only when there is none.
            if (listOfSameNameChannels.Count > 0)
                return true;

            if (Main.IsProgEngineWorking)
            {
                // LastValue can be null, and then the result stays false.
                GraphPlaybackInfo audioInfo = GraphPlaybackInfo.LastValue;
                if (audioInfo != null)
                {
                    bIsMultiLink = audioInfo.IsMoreOneStream;
                    if (bIsMultiLink)
                        bIsMultiLink = true;
                }
            }
            return bIsMultiLink;
        }

        public static void GetMenuItems(System.Collections.Generic.Dictionary<Object, String> result, out ushort currentID)
        {
            // Stays 0 when no stream collection is found or none of its streams is current.
            currentID = 0;

            Channel currentChannel = CurrentChannelStore.Engine_GetCurrentChannel();

            Tools.AdditionStreamUrlManager.EFilter filter = Tools.AdditionStreamUrlManager.EFilter.All;

            {
                AdditionStreamUrlCollection urlColl = Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollection(currentChannel,
                    BaseEngine.GraphID.Current(), filter);
                if (urlColl != null)
                {
                    currentID = urlColl.m_Current == null ? (ushort)0 : urlColl.m_Current.m_ID;

                    // Whether the channel URL is readable decides the caption mode passed to both
                    // the numbering decision and the caption generator.
                    bool bUseUserCaption = !Channel.IsReadableUrl(currentChannel.m_Url);
                    bool bIsNeedIndexs = Tools.SubChannelsManager._m.IsNeedIndexs(urlColl.m_SubChannels, bUseUserCaption);
                    int autoIndex = 1;
                    for (int i = 0; i < urlColl.m_SubChannels.Count; ++i)
                    {
                        // Unsupported streams and HLS audio and subtitle tracks get no entry and
                        // use no index number.
                        if (!urlColl.m_SubChannels[i].m_IsSupportedForPlayback ||
                            urlColl.m_SubChannels[i].m_LinkType == BaseEngine.EAdditionStreamUrlType.HlsStreamAudio ||
                            urlColl.m_SubChannels[i].m_LinkType == BaseEngine.EAdditionStreamUrlType.HlsStreamSubtitles)
                            continue;

                        string caption = Tools.SubChannelsManager.GenSubChannelCaption(urlColl.m_SubChannels[i], bUseUserCaption);
                        // autoIndex counts only shown entries: with three sub-streams where the
                        // second is an HLS audio track, the captions become "#1 …" and "#2 …".
                        if (bIsNeedIndexs)
                            caption = String.Format("#{0} {1}", autoIndex++, caption);

                        // Keyed by sub-stream ID, so a repeated ID overwrites the earlier caption.
                        result[urlColl.m_SubChannels[i].m_ID] = caption;
                    }
                }
            }
        }

        public static Dictionary<object, string> GetListForMenu(out UInt16 currentID)
        {
            Dictionary<object, string> result = new Dictionary<object, string>();

            System.Collections.Generic.List<Channel> listOfSameNameChannels = new System.Collections.Generic.List<Channel>();
            ChList.ChannelList._m.GetAllChannelsWithSameName(CurrentChannelStore.UI_GetCurrent_Channel(), listOfSameNameChannels);

            foreach (Channel ch in listOfSameNameChannels)
            {
                // Channels whose device has no provider are left out of the menu.
                Providers.Provider p = Providers.ProvidersManager._m.FindProviderForDeviceID(ch.m_ID.m_DevID);
                if (p != null)
                    result[ch] = p.GetCaption();
            }

            // Without a running engine only the same-name channels are listed, and currentID is
            // set to 0 because an out parameter must be assigned on every path.
            if (Main.IsProgEngineWorking)
            {
                GetMenuItems(result, out currentID);
            }
            else
                currentID = 0;

            return result;
        }
    }
}
