/*
 * Builds the data for the channel-alternatives menu. It collects other channels with the current
 * channel's name, each labelled by its provider caption, and adds the current channel's extra
 * stream links when the playback engine is running. IsMultiLink2 tells whether such a menu has
 * anything to offer: it checks same-name channels first, then the engine's last playback info.
 * GetListForMenu fills one dictionary whose keys are either Channel objects or sub-channel IDs,
 * and reports through currentID which sub-channel is active, or 0.
 */
using System.Collections.Generic;
using BaseTypes;
using ChList.Storage;
using BaseEngine;
using CPC.Engines;
using ChList;
using ChList.Editor;
using Tools;
using CPC.UI.UIChList;
using PritaRio;
using CPC.Helpers;


namespace CPC.Engines
{
    public class MultiLink
    {
        #region GetList For Menu

        public static bool IsMultiLink2(Channel currentChannel)
        {
            bool bmulti = false;
            // detect another channel for same ch
            var lst = new List<Channel>();
            ((ChannelsStorage)ChannelList._m).GetAllChannelsWithSameName(currentChannel, lst);
            // Any same-name match settles the answer without consulting the engine.
            if (lst.Count > 0)
            {
              return true;
            }
            // Stream information only exists while the engine runs, so with it stopped only
            // same-name channels count.
            if (Engines.Main.IsProgEngineWorking)
            {
                var nfo = GraphPlaybackInfoCPC.LastVaule;
                if (nfo != null)
                {
                    bmulti = nfo.IsMoreOneStream;
                    if (bmulti)
                        return true;
                }
            }
            return bmulti;
        }

        /// <summary>
        /// Keys added here are sub-channel IDs, so the shared dictionary can hold both Channel keys
        /// and ID keys and callers must tell them apart by type.
        /// </summary>
        public static void GetMenuItems(Dictionary<object, string> result, out ushort currentID)
        {
            currentID = 0;
            var ch = CurrentChannelStore.Engine_GetCurrentChannel();
            var addchannnel = Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollecttion(ch, BaseEngine.GraphID.Current(), Tools.AdditionStreamUrlManager.EFilter.None);
            if (addchannnel != null)
            {
                // currentID stays 0 both when no stream collection exists and when it has no
                // current entry.
                currentID = addchannnel.m_Current == null ? (ushort)0 : addchannnel.m_Current.m_ID;
                // ishttpchannel is true when the channel URL is not readable by
                // Channel.IsReadableUrl; it steers both numbering and captions.
                bool ishttpchannel = !Channel.IsReadableUrl(ch.m_Url);
                bool isindex = Tools.SubChannelsManager._m.IsNeedIndexs(addchannnel.m_SubChannels, ishttpchannel);
                int index = 1;
                for (int i = 0; i < addchannnel.m_SubChannels.Count; i++)
                {
                    // Only playable links are listed, and PlaybackDsp and Weak links are left out
                    // even when playable.
                    if (addchannnel.m_SubChannels[i].m_IsSupportedForPlayback && (addchannnel.m_SubChannels[i].m_LinkType != BaseEngine.EAdditionStreamUrlType.PlaybackDsp && addchannnel.m_SubChannels[i].m_LinkType != BaseEngine.EAdditionStreamUrlType.Weak))
                    {
                        string caption = Tools.SubChannelsManager.GenSubChannelCaption(addchannnel.m_SubChannels[i], ishttpchannel);
                        if (isindex)
                        {
                            // The counter advances only for listed items, so with three
                            // sub-channels where the second is filtered out the captions read "#1
                            // …" and "#2 …".
                            caption = string.Format("#{0} {1}", index++, caption);
                        }
                        result[addchannnel.m_SubChannels[i].m_ID] = caption;
                    }
                }
            }
        }

        public static Dictionary<object, string> GetListForMenu(out ushort currentID)
        {
            var result = new Dictionary<object, string>();
            var lst = new List<Channel>();
            ((ChannelsStorage)ChannelList._m).GetAllChannelsWithSameName(CurrentChannelStore.UI_GetCurrent_Channel(), lst);
            foreach (var ch in lst)
            {
                var p = Providers.ProvidersManager._m.FindProviderForDeviceID(ch.m_ID.m_DevID);
                // Same-name channels whose device has no provider are left out of the menu.
                if (p != null)
                {
                    result[ch] = p.GetCaption();
                }
            }
            if (Engines.Main.IsProgEngineWorking)
            {
                GetMenuItems(result, out currentID);
            }
            else
            {
                currentID = 0;
            }
            return result;
        }

        #endregion

    }
}
