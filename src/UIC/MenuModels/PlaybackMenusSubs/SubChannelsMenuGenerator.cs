/*
 * Builds a menu of alternative stream URLs for the current channel and handles clicks on them.
 * InitSubChannelsMenuItem fetches the URL collection for a graph and filter, clears the menu and
 * passes the tree to the recursive helper. The helper adds items for channels from other providers
 * and flattens single-child chains. It captions, checks and enables each URL and nests children as
 * submenus. Each URL item stores the filter in m_GuiTag, which SubChannelsClick reads back to
 * decide between selecting the stream for the channel and downloading it as a clip.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BaseEngine;
using BaseTypes;
using CPC;
using CPC.Engines;
using static CPC.PlatformDepended;
using ExchangeHub;
using ElmeVex.Menu;
using static CPC.Loc;
using Providers;
using ProgDvbComponents = ChList.ChannelList; 

namespace UIC.MenuModels.PlaybackMenusSubs
{   
    public class SubChannelsMenuGenerator
    {
        /// <summary>
        /// With false, a node with exactly one child is replaced by that child, both for a lone
        /// top-level entry and for single-child chains in the loop.
        /// </summary>
        private static bool bMakeAllTree = false; //Если стоит false то при сильно ветвистом древе поток будет храниться в глубине. Это более удобно для пользователя.

        /// <summary>
        /// URLs longer than this are cut to their last 80 characters in item captions.
        /// </summary>
        private const int MAX_URL_LEN_IN_MENU = 80;

        /// <summary>
        /// Returns true only when a lone top-level URL with children was flattened into its
        /// children; the recursive calls ignore the result. isPossible is only ever set to true, so
        /// callers must initialise it.
        /// </summary>
        private static bool InitSubChannelsMenuItemHelper(
            UicMenuItemList menulist, 
            Tools.AdditionStreamUrlManager.EFilter eFilter, 
            ref bool isPossible,
            List<AdditionStreamUrl> subs2, 
            AdditionStreamUrl current, bool isCrypted, 
            List<Channel> sameChannels) 
        {
            // Channels from other providers come first, and only when a provider is found for
            // their device; the recursive calls pass null here.
            if (sameChannels != null)
            {
                foreach (var ch in sameChannels)
                {
                    var p = ProvidersManager._m.FindProviderForDeviceID(ch.m_ID.m_DevID);
                    if (p != null)
                    {
                        menulist.AddProcItem(p.GetCaption(), () => SubChannelsClick(ch));
                    }
                }
            }

            // The lone parent is not added itself, only its children.
            if (!bMakeAllTree && subs2.Count == 1)
            {
                if (subs2[0].m_Childs != null)
                {
                    InitSubChannelsMenuItemHelper(menulist, eFilter, ref isPossible, subs2[0].m_Childs, current, isCrypted, null);
                    return true;
                }
            }

            // Indexing is decided on the original order. Sort then reorders subs2 in place, so the
            // caller's list is reordered too.
            bool isNeedIndexs = Tools.SubChannelsManager._m.IsNeedIndexs(subs2, isCrypted);
            
            // now sort items
            if (Tools.SubChannelsManager._m.IsNeedSort(subs2))
            {
                subs2.Sort(Tools.SubChannelsManager._m.SortCompare);
            }
            
            bool functionIsFull = false;

            var ch2 = CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch2 != null)
            {
                Provider currentProvider2 = ProvidersManager._m.FindProviderForDeviceID(ch2.m_ID.m_DevID);
                if (currentProvider2 != null)
                {
                    // URLs are shown only when the current channel's provider reports the
                    // SupportsIfChannelChangeReleased flag.
                    functionIsFull = (currentProvider2.GetAvailableFunctions() & AvailableFunctions.EAvailableFunctions.SupportsIfChannelChangeReleased) != 0;
                }
            }

            for( int i = 0; i < subs2.Count; i++)
            {
                var sub = subs2[i];
                if (!bMakeAllTree)
                {
                    while (sub.m_Childs != null && sub.m_Childs.Count == 1)
                    {
                        sub = sub.m_Childs[0];
                    }
                }

                if ((int)sub.m_LinkType == 5) //gauth link
                {
                    continue;
                }
                if ((int)sub.m_LinkType == 6)
                {
                    continue;
                }

                string caption = Tools.SubChannelsManager.GenSubChannelCaption(sub, isCrypted);

                // The number is Count + 1, so it also counts items already in this list, e.g. two
                // provider items make the first URL "#3".
                if (isNeedIndexs) caption = String.Format("#{0} {1}", menulist.Count + 1, caption);

                var mi = menulist.AddProcItem(caption, () => SubChannelsClick(sub));

                // The downloaded-URLs view never marks the playing stream.
                mi.Checked = sub == current && eFilter != Tools.AdditionStreamUrlManager.EFilter.DownloadedUrls;
                if (!isCrypted && functionIsFull)
                {
                    string url_for_caption = sub.m_Url;
                    // E.g. a 100-character URL becomes "... " followed by its last 80 characters,
                    // shown on a second line.
                    if (url_for_caption.Length > MAX_URL_LEN_IN_MENU)
                        url_for_caption = "... " + url_for_caption.Substring(url_for_caption.Length - MAX_URL_LEN_IN_MENU);

                    mi.Text += "\r\n" + url_for_caption;
                }

                // Enabled means downloadable in the downloaded-URLs view and playable otherwise.
                mi.bEnabled = eFilter == Tools.AdditionStreamUrlManager.EFilter.DownloadedUrls ? sub.m_IsDownloadPossible : sub.m_IsSupportedForPlayback;
                if (mi.bEnabled) isPossible = true;

                // The filter is stored on the URL so SubChannelsClick can tell which view it was
                // picked from.
                sub.m_GuiTag = (int)eFilter;
                // In the downloaded-URLs view, a leaf that can't be played is disabled even when
                // downloadable.
                if (eFilter == Tools.AdditionStreamUrlManager.EFilter.DownloadedUrls && sub.m_IsSupportedForPlayback == false && sub.m_Childs == null)
                {
                    mi.bEnabled = false;
                }

                if (sub.m_Childs != null)
                {
                    UicMenuItemList childList = new UicMenuItemList(menulist.OwnerAppWindow);
                    InitSubChannelsMenuItemHelper(childList, eFilter, ref isPossible, sub.m_Childs, current, isCrypted, null);
                    // Children that produced no items leave the entry without a submenu.
                    if (childList.Count > 0)
                    {
                        mi.SubList = childList;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when at least one item was added. ClassifiedChannels always queries the
        /// manager, passing subs along, while other filters fetch only when no subs were given.
        /// </summary>
        public static bool InitSubChannelsMenuItem(Graph graph, UicMenuItemList menulist, Tools.AdditionStreamUrlManager.EFilter eFilter, ref bool isPossible, AdditionStreamUrlCollection subs = null)
        {
            Channel ch0 = CurrentChannelStore.GetLocalCopyOfCurrentChannel(graph);
            List<Channel> sameChannels = new List<Channel>();
            GraphID graphID = graph == null ? GraphID.Current() : graph.ID;
            if (eFilter == Tools.AdditionStreamUrlManager.EFilter.ClassifiedChannels)
            subs = Tools.SubChannelsManager.GetSubChannelsAndSameChannelsFromOtherProviders(ch0, graphID, subs);
            else
            {
                if (subs == null) subs = Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollection(ch0, graphID, eFilter);
            }

            // The menu is cleared before the null check, so a false result leaves it empty.
            menulist.Clear();
            if (subs == null)
            {
                return false;
            }


            // With no same channels, an empty sub-channel list ends here with false.
            if (sameChannels.Count == 0)
            {
                if (subs.m_SubChannels.Count == 0)
                {
                    return false;
                }
            }


            // Encryption is judged from the channel's URL and affects captions, numbering and
            // whether URLs are shown.
            InitSubChannelsMenuItemHelper(menulist, eFilter, ref isPossible, subs.m_SubChannels, subs.m_Current, Channel.IsCrypterUrl(ch0.m_Url), sameChannels);
            return menulist.Count > 0;
        }


        /// <summary>
        /// The tag is a Channel from another provider or an AdditionStreamUrl. Other values, or a
        /// URL with no current channel, do nothing.
        /// </summary>
        public static void SubChannelsClick(object tag)
        {
            Channel ch = tag as Channel;
            if (ch != null)
            {
                Main.SetCurrentChannel(new SetChannelParams(ch, false));
                return;
            }

            Channel ch2 = CurrentChannelStore.UI_GetCurrent_Channel();
            if (tag != null && tag is AdditionStreamUrl && ch2 != null)
            {
                AdditionStreamUrl sub = (AdditionStreamUrl)tag;
                Tools.AdditionStreamUrlManager.EFilter eFilter = (Tools.AdditionStreamUrlManager.EFilter)sub.m_GuiTag;
                // A playable URL picked from the classified view becomes the channel's selected
                // sub-channel. Any other URL is treated as a clip download.
                if (sub.m_IsSupportedForPlayback && eFilter == Tools.AdditionStreamUrlManager.EFilter.ClassifiedChannels)
                {
                    if (ch2 != null)
                    {
                        Channel chForSave = ProgDvbComponents._m.FindChannel(ch2.m_ID);
                        if (chForSave != null)
                        {
                            if (sub.m_ID != 0)
                            {
                                // A non-zero ID goes on the channel only when it has no
                                // SubStreams. With SubStreams, the ID is written there, zero
                                // included.
                                if (chForSave.SubStreams == null) chForSave.m_SubChannelID = sub.m_ID;
                            }
                            if (chForSave.SubStreams != null) chForSave.SubStreams.m_SubChannelID = sub.m_ID;

                            // The stored channel is saved before switching, so the selection is
                            // kept.
                            ProgDvbComponents._m.TrySaveSingleChannelFromBase(chForSave, ChList.Storage.ChannelsStorage.EQickSaveFields.QuickSaveFields_0Normal, true);
                            Main.SetCurrentChannel(new SetChannelParams(chForSave, false));
                        }
                        else
                        {
                            // A channel not found in the list is rebuilt from the current URL and
                            // caption, then played without saving.
                            Channel nCh = Tools.ItvFunctions.GetChannelForCustomUrl(ch2.m_Url, ch2.m_Caption);
                            if (nCh == null)
                            {
                                Dialogs.ErrorMessageBox("GetChannelForCustomUrl Error!");
                                return ;
                            }
                            if (sub.m_ID != 0)
                            {
                                if (nCh.SubStreams == null) nCh.m_SubChannelID = sub.m_ID;
                            }
                            if (nCh.SubStreams != null) nCh.SubStreams.m_SubChannelID = sub.m_ID;
                            var parms = new SetChannelParams(nCh, false);
                            Main.SetCurrentChannel(parms);
                        }
                    }
                }
                else
                {
                    // The download goes ahead only when AppBilling.CheckAndShowLimitMessage
                    // returns true.
                    if (!AppBilling.CheckAndShowLimitMessage())
                    {
                        return;
                    }
                    ExchangeHub.ClipsDownloadManager.DownloadSubChannelClip(ch2, sub);
                }
            }
        }
    }
}
