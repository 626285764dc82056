/*
 * Loads Internet TV channel lists from text files, one file per list ID in ItvVirtualList2, turns
 * them into engine Channel objects and pushes them into the channel trees.
 * CreateDynamicListWithOnlineTvIfNeed drives this. It checks StaticDevices, then decides from MD5
 * hashes stored in the INI whether any file changed. On a change, Load2 parses every file into the
 * cached m_SortedChannels, GetNormalChannels converts them, and a tree is found or created for
 * each new list before ChannelList updates its channels. The cache stays sorted by channel ID so
 * GetOnlineChannel can binary-search it, and UpdateChannel re-sorts after edits and rewrites
 * custom list files.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using BaseTypes;
using ChFormat;
using System.Windows.Forms;
using System.Text;
using MeldaTraEngine;
using ElmeVex.ChList;
using ElmeVex.Diseq;
using ElmeVex.Actions;

namespace ElmeVex.bc
{
    public class OnlineTV
    {
        public static OnlineTV _m = new OnlineTV();
        /// <summary>
        /// One channel record from a list file; m_Url stays null until a "url" key is read, and the
        /// parser uses that to decide whether a record is complete.
        /// </summary>
        public class COnlineTvChannel
        {
            public string m_Name = "";
            public string m_Url;
            public string m_WebSite = "";
            public string m_Description = "";
            public int m_Bitrate;
            public string m_Region = "";
            public string m_Genre = "";
            public bool m_bAdult;
            public EChannelType m_Type;
            public ChannelID m_ID;
            public string m_ListID;
            public bool m_bWebBrowserMode = false;
            // ------------------------------------------
            public bool IsCustom()
            {
                // Channels from the "user" list are the ones UpdateChannel writes back to disk.
                return m_ListID == "user";
            }
            /// <summary>
            /// The ID is built from region, name and the TV/radio type, so renaming a channel
            /// changes the key used for sorting and lookup.
            /// </summary>
            public void MakeID(DeviceID devID)
            {
                m_ID.SetItvID(m_Region,m_Name,m_Type == EChannelType.tSatellite);
                m_ID.m_DevID = devID;
            }
            /// <summary>
            /// The channel is given one PCM audio stream at PID 101, video PID 100 for TV or 0 for
            /// radio, and its bitrate in m_SymbolRate. This channel's own m_ID.m_DevID is also
            /// overwritten with the per-list virtual device ID before being copied to dest.
            /// </summary>
            public Channel GetAsEngineChannel(Channel dest, DeviceID devID)
            {
                dest.m_NetworkName = m_Region;
                dest.m_Caption = m_Name;
                dest.m_ProviderName = m_Genre;
                dest.m_Url = m_Url;
                dest.m_LngStreams = new ChannelLngStream[1];
                dest.m_LngStreams[0].m_StreamType = EStreamTypes.tAudio;
                dest.m_LngStreams[0].m_SubType = (byte)EPidAudioSubType.epasPcm; // PCM/WAV
                dest.m_LngStreams[0].m_Pid = 101;
                dest.SetAudioIndex(0);

                dest.m_VideoPID = m_Type == EChannelType.tSatellite ? (ushort)100 : (ushort)0;
                dest.m_SymbolRate = m_Bitrate;
                dest.m_VideoFormat = EVideoFormatType.Mpeg4;
                dest.SetFlag(EChFlags.ADULT, m_bAdult);
                if (m_bWebBrowserMode)
                    dest.SetFlag(EChFlags.WebBrowserMode, true);
                m_ID.m_DevID = ItvVirtualList2.GetVirtualDeviceID(m_ListID, devID);
                dest.m_ID = m_ID;
                return dest;
            }
            public bool Compare(COnlineTvChannel ch)
            {
                // Genre, adult flag, list ID and web-browser mode are not part of this comparison.
                return
                    m_Url == ch.m_Url && m_Name == ch.m_Name && m_WebSite == ch.m_WebSite &&
                    m_Description == ch.m_Description && m_Region == ch.m_Region && m_Type == ch.m_Type &&
                    m_Bitrate == ch.m_Bitrate;
            }

            /// <summary>
            /// Both URL checks only need "://" after at least one character, so "://x" fails
            /// because the match is at index 0.
            /// </summary>
            public static bool IsWebUrl(string s)
            {
                return s.IndexOf("://") > 0;
            }
            public static bool IsUrl(string s)
            {
                return s.IndexOf("://") > 0;
            }
            public static bool IsIptvUrl(string s)
            {
                s = s.ToLower();
                return (s.Length > 6 && s.Substring(0, 6) == "rtp://") ||
                       (s.Length >= 6 && s.Substring(0, 6) == "udp://") ||
                       (s.Length > 12 && s.Substring(0, 12) == "multicast://");
            }
            public static Channel GetChannelForUrl(string url, string caption)
            {
                int ind = url.IndexOf("://");
                if (ind < 0) return null;
                if (url.Length < ind + 4) return null;
                // http, mms, (rstp, udp, multicast)
                bool bIptv = IsIptvUrl(url);

                Channel dst = new Channel();

                dst.m_Url = url;
                if (bIptv)
                {
                    // The remembered IPTV device is used with its type forced to Iptv, so the ID
                    // gets an Iptv type even if RefreshDeviceList found no such device.
                    dst.m_ID.m_DevID = StaticDevices._m.m_IPTVDevice;
                    dst.m_ID.m_DevID.m_Type = ETunerTypes.Iptv;
                    dst.m_ID.SetIptvID(url, 0);
                }
                else
                {
                    // Non-IPTV URLs get the same fixed audio/video stream layout as
                    // GetAsEngineChannel and an Inet-typed ID built from the caption and URL.
                    dst.m_LngStreams = new ChannelLngStream[1];
                    dst.m_LngStreams[0].m_StreamType = EStreamTypes.tAudio;
                    dst.m_LngStreams[0].m_SubType = (byte)EPidAudioSubType.epasPcm; // PCM/WAV
                    dst.m_LngStreams[0].m_Pid = 101;
                    dst.SetAudioIndex(0);

                    dst.m_VideoPID = 100;

                    dst.m_ID.m_DevID = StaticDevices._m.m_InternetTvDevice;
                    dst.m_ID.m_DevID.m_Type = ETunerTypes.Inet;

                    dst.m_ID.SetItvID(caption, url, true);
                }
                dst.m_Caption = caption;
                return dst;
            }
            // -------
            public List<string> GetAsText()
            {
                List<string> list = new List<string>();
                if (m_Name.Length > 0) list.Add("name:" + m_Name);
                list.Add("url:" + Channel.GetIfNotCrypt(m_Url));
                // The bitrate is written in units of 1024 and multiplied back when read: 131072
                // becomes "br:128".
                if (m_Bitrate > 0) list.Add("br:" + (m_Bitrate / 1024).ToString());
                if (m_bAdult) list.Add("adult:1");
                if (m_Description.Length > 0) list.Add("desrc:" + OnlineTV.HideSpecialCharsToText(m_Description));
                if (m_WebSite.Length > 0) list.Add("web:" + m_WebSite);
                if (m_Region.Length > 0) list.Add("region:" + m_Region);
                if (m_Genre.Length > 0) list.Add("genre:" + m_Genre);
                list.Add("type:" + (m_Type == EChannelType.tSatellite ? "tv" : "radio"));
                list.Add("");
                return list;
            }
        }
        /// <summary>
        /// This is the inverse of HideSpecialCharsToText, so multi-line descriptions can be kept on
        /// one "desrc:" line.
        /// </summary>
        public static string ReturnSpecialCharsToText(string s)
        {
            string s1 = s.Replace("<BR>", "\r\n");
            return s1;
        }
        public static string HideSpecialCharsToText(string s)
        {
            string s1 = s.Replace("\r\n", "<BR>");
            return s1;
        }
        /// <summary>
        /// Records are separated by blank lines, and each other line is "key:value". A record is
        /// added only once it has a url, and every added record gets the list ID and an ID built
        /// against the current Internet TV device.
        /// </summary>
        private void AddChannelsFromText(string id, List<COnlineTvChannel> Channels, string[] lines)
        {
            COnlineTvChannel ch = new COnlineTvChannel();
            bool bChanShowed = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string s = lines[i].Trim();
                if (s.Length == 0)
                {
                    if (ch.m_Url != null)
                    {
                        ch.m_ListID = id;
                        ch.MakeID(StaticDevices._m.m_InternetTvDevice);
                        Channels.Add(ch);
                    }
                    // A fresh object is made only if a key was read since the previous blank line,
                    // so consecutive blank lines reuse the same empty record.
                    if (bChanShowed)
                    {
                        ch = new COnlineTvChannel();
                    }
                    bChanShowed = false;
                    continue;
                }

                int ind = s.IndexOf(':');
                // Lines with no colon, or a colon in the first position, are ignored, and empty
                // values neither set a field nor start a record.
                if (ind <= 0) continue;
                string key = s.Substring(0, ind).Trim().ToLower();
                string val = s.Substring(ind + 1, s.Length - ind - 1).Trim();
                if (val.Length == 0) continue;
                if (val.Length > 1)
                {
                    // If either end is a quote, the first and last characters are both removed, so
                    // "\"Abc\"" becomes Abc.
                    if (val[0] == '\"' || val[val.Length - 1] == '\"')
                        val = val.Substring(1, val.Length - 2);
                }
                bChanShowed = true;
                switch (key)
                {
                    case "name":
                        ch.m_Name = val;
                        break;
                    case "url":
                        ch.m_Url = val;
                        // Without a name so far, the URL becomes the name, or "no name" for an
                        // encrypted URL; a later "name" line still overrides it.
                        if (ch.m_Name == "")
                        {
                            if (Channel.IsCryptUrl(ch.m_Url))
                            {
                                ch.m_Name = "no name";
                            }
                            else
                            {
                                ch.m_Name = val;
                            }
                        }
                        break;
                    case "desrc":
                        ch.m_Description = OnlineTV.ReturnSpecialCharsToText(val);
                        break;
                    case "br":
                        ch.m_Bitrate = GlobalResources.SafeToInt(val) * 1024;
                        break;
                    case "web":
                        ch.m_WebSite = val;
                        break;
                    case "adult":
                        // Any value other than "0" marks the channel as adult.
                        ch.m_bAdult = val != "0";
                        break;
                    case "region":
                        ch.m_Region = val;
                        break;
                    case "genre":
                        ch.m_Genre = val;
                        break;
                    case "type":
                        // Only a value starting with R or r means radio; anything else is TV.
                        ch.m_Type = val.Length > 0 && (val[0] == 'R' || val[0] == 'r') ?
                                        EChannelType.tRadio : EChannelType.tSatellite;
                        break;
                    case "webbr":
                        ch.m_bWebBrowserMode = true;
                        break;
                }
            }
            // The last record is still added when the file has no trailing blank line.
            if (ch.m_Url != null)
            {
                ch.MakeID(StaticDevices._m.m_InternetTvDevice);
                ch.m_ListID = id;
                Channels.Add(ch);
            }
        }
        // -------
        public static ItvVirtualList ItvVirtualList2 = new ItvVirtualList();

        private const string MainInternetTVChannelList2 = "InternetTV.tree";
        private const string MainInternetRadioChannelList = "InternetRadio.tree";

        // ---- последние загруженные каналы
        private List<COnlineTvChannel> m_SortedChannels = null;
        /// <summary>
        /// This one comparer must order both the cache sort and the BinarySearch in
        /// GetOnlineChannel, otherwise lookups miss.
        /// </summary>
        private ICOnlineTvChannelComparer m_pComparer = new ICOnlineTvChannelComparer();

        private class ICOnlineTvChannelComparer : IComparer<COnlineTvChannel>
        {
            public virtual int Compare(OnlineTV.COnlineTvChannel a, OnlineTV.COnlineTvChannel b)
            {
                return a.m_ID.CompareID(b.m_ID);
            }
        }

        private string GetListFileName(string id)
        {
            return CMyOptions.GetMyRootPath() + "Transponders\\InternetTV\\" + id + ".itv";
        }
        /// <summary>
        /// With the stored hashes emptied, the next hash check counts every existing list file as
        /// changed.
        /// </summary>
        private void DeleteHashRecords()
        {
            foreach (string s in ItvVirtualList2.m_ListIDArray)
            {
                StaticDevices._m.Config.WriteString("InternetTV", "List_" + s, "");
            }
        }
        /// <summary>
        /// Each list file is hashed and compared with the lowercase hex hash stored in the INI, and
        /// the new hash is written back either way. Calling this therefore consumes the change, and
        /// a second call returns false unless the files change again. A missing file stores an
        /// empty hash and does not count as a change, and an exception skips that list without
        /// marking it changed.
        /// </summary>
        private bool IsUpdateMd5AndDetectIfChanged()
        {
            bool bChanged = false;
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

            foreach (string s in ItvVirtualList2.m_ListIDArray)
            {
                try
                {
                    string strHash = "";
                    string strHashIni = StaticDevices._m.Config.ReadString("InternetTV", "List_" + s, "");
                    string strFname = GetListFileName(s);

                    if (File.Exists(strFname))
                    {
                        byte[] buff = File.ReadAllBytes(strFname);
                        if (buff != null)
                        {
                            byte[] bHash = md5.ComputeHash(buff);
                            StringBuilder sb = new StringBuilder();

                            for (int i = 0; i < bHash.Length; i++)
                                sb.Append(bHash[i].ToString("x2"));
                            strHash = sb.ToString();
                            if (strHash != strHashIni)
                                bChanged = true;
                        }
                    }
                    StaticDevices._m.Config.WriteString("InternetTV", "List_" + s, strHash);
                }
                catch
                {
                }
            }
            return bChanged;
        }
        /// <summary>
        /// A list that is passed in is sorted instead of the cache; the cache is sorted only when
        /// null is passed.
        /// </summary>
        private void SortOnlineChannels(List<COnlineTvChannel> SortedChannels)
        {
            if (SortedChannels != null)
            {
                SortedChannels.Sort(m_pComparer);
                return;
            }
            if (m_SortedChannels != null)
            {
                m_SortedChannels.Sort(m_pComparer);
            }
        }
        /// <summary>
        /// The cache is rebuilt only on the first call or when forced; missing files are skipped.
        /// The returned list is the cache itself, so changes made by callers affect later lookups.
        /// </summary>
        public List<COnlineTvChannel> Load2(bool force)
        {
            if (m_SortedChannels == null || force)
            {
                m_SortedChannels = new List<COnlineTvChannel>();
                foreach (string s in ItvVirtualList2.m_ListIDArray)
                {
                    string strFname = GetListFileName(s);
                    if (File.Exists(strFname))
                    {
                        string[] strLines = File.ReadAllLines(strFname);
                        if (strLines != null)
                            AddChannelsFromText(s, m_SortedChannels, strLines);
                    }
                }
                SortOnlineChannels(null);
            }

            return m_SortedChannels;
        }
        /// <summary>
        /// A debugging aid that shows the length of the longest URL in a message box.
        /// </summary>
        private static void DebugCheckList(List<COnlineTvChannel> list)
        {
            int n = 0;
            foreach (COnlineTvChannel ch in list)
            {
                if (ch.m_Url.Length > n)
                    n = ch.m_Url.Length;
            }
            if (n > 0)
                System.Windows.Forms.MessageBox.Show(CActionList._m.m_pInterfaceApi.ActionList_GetDialogParent(), "Max url lenght = " + n.ToString());
        }
        /// <summary>
        /// A debugging aid that compares every pair of channels, O(n²), and shows a message box for
        /// each duplicate ID.
        /// </summary>
        private static void DebugCheckNormalList(List<Channel> list)
        {
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if (list[j].m_ID.CompareID(list[i].m_ID) == 0)
                        System.Windows.Forms.MessageBox.Show(CActionList._m.m_pInterfaceApi.ActionList_GetDialogParent(), "ID conflict " + Channel.GetIfNotCrypt(list[i].m_Url) + " and " + Channel.GetIfNotCrypt(list[j].m_Url));
        }

        /// <summary>
        /// A null list gives an empty result. The virtual device ID is looked up once per list ID,
        /// kept in the dictionary, and passed as the base device for every channel of that list.
        /// </summary>
        public static List<Channel> GetNormalChannels(List<COnlineTvChannel> list)
        {
            List<Channel> dest = new List<Channel>();
            if (list != null)
            {
                SortedDictionary<string, DeviceID> m_VirtualDeviceIDs = new SortedDictionary<string, DeviceID>();
                foreach (COnlineTvChannel ch in list)
                {
                    Channel new_ch = new Channel();
                    DeviceID id;
                    if (!m_VirtualDeviceIDs.TryGetValue(ch.m_ListID, out id))
                    {
                        id = ItvVirtualList2.GetVirtualDeviceID(
                            ch.m_ListID,
                            StaticDevices._m.m_InternetTvDevice
                            );
                        m_VirtualDeviceIDs.Add(ch.m_ListID, id);
                    }
                    ch.GetAsEngineChannel(new_ch, id);
                    dest.Add(new_ch);
                }
            }
            return dest;
        }
        public void CreateDynamicListWithOnlineTvIfNeed(IWin32Window parent,bool IsForceReload)
        {
            // With no Internet TV device present, the stored hashes are cleared, so when a device
            // reappears the lists count as changed and are reloaded.
            if (!StaticDevices._m.IsIternetTvPressent)
            {
                DeleteHashRecords();
            }
            if (IsForceReload)
            {
                // Forcing sets the INI switch and the InternetTV state flag, but bEnabled below
                // still needs a remembered Inet device.
                StaticDevices._m.EnabledInternetTV = true;
            }
            bool bEnabled = StaticDevices._m.EnabledInternetTV;
            if (bEnabled && StaticDevices._m.IsIternetTvPressent)
            {
                // On a forced reload the short-circuit skips the hash check, so the stored hashes
                // are not refreshed on that path.
                if (IsForceReload || IsUpdateMd5AndDetectIfChanged())
                {
                    List<CDynamicListFilterItem> items = new List<CDynamicListFilterItem>();
                    DateTime loadTime = DateTime.Now;

                    List<COnlineTvChannel> ChList = Load2(true);
                    List<string> new_lists = ItvVirtualList2.GetNewListIDList(ChList);
                    List<Channel> normalChannels = GetNormalChannels(ChList);

                    TimeSpan loadTimeTaken = DateTime.Now - loadTime;

                    // Each channel's adult flag is reported to the parent control, which is saved
                    // once after the loop.
                    foreach (Channel ch in normalChannels)
                    {
                        CMyOptions._m.m_ParentControl.UpdateChannelState2(ch.m_ID, ch.IsFlag(EChFlags.ADULT), false);
                    }
                    CMyOptions._m.m_ParentControl.Save();

                    foreach (string id in new_lists)
                    {
                        DeviceID devID = ItvVirtualList2.GetVirtualDeviceID(id, StaticDevices._m.m_InternetTvDevice);
                        // For each new list, a tree whose dynamic filter already holds this
                        // virtual device is reused. Otherwise a channel-group tree named
                        // "<id>.tree" is created, with a single filter item (LNB 0, position 0)
                        // and the list's default group. In both cases a filter item for the device
                        // is collected for UpdateChannels2.
                        ChannelTree tree = FindTreeForDevice(devID);

                        if (tree == null)
                        {
                            tree = new ChannelTree();
                            tree.New(ItvVirtualList2.GetVirtualScanPosition(devID), ETreeType.tChannelGroup,
                                        devID.m_Type, id + ".tree");
                            tree.m_Parameters.m_DynamicListFilterItems = new CDynamicListFilterItem[1];
                            tree.m_Parameters.m_DynamicListFilterItems[0].m_DeviceID = devID;
                            tree.m_Parameters.m_DynamicListFilterItems[0].m_Lnb = 0;
                            tree.m_Parameters.m_DynamicListFilterItems[0].m_Position = 0;

                            tree.m_Parameters.m_GroupType = ItvVirtualList2.GetDefaultGroupForList(id, tree.m_Parameters.m_GroupType);

                            ChannelList._m.AddNewTree(tree, tree.m_Parameters.m_Caption, true);
                            items.Add(tree.m_Parameters.m_DynamicListFilterItems[0]);
                        }
                        else
                        {
                            CDynamicListFilterItem item = new CDynamicListFilterItem();
                            item.m_Lnb = 0;
                            item.m_Position = 0;
                            item.m_DeviceID = devID;
                            items.Add(item);
                        }
                    }
                    // --- а здесь обновляем каналы 
                    ChannelList._m.UpdateChannels2(
                        parent, normalChannels,
                        items, ChannelList.EUpdateChannelsMode.UpdateWithoutDialog);
                    ChannelList._m.Save();
                }
            }
        }
        /// <summary>
        /// Returns the first tree with a dynamic filter item whose device ID compares equal, or
        /// null if there is none.
        /// </summary>
        private ChannelTree FindTreeForDevice(DeviceID devID)
        {
            foreach (ChannelTree tree in ChannelList._m.m_TreeList)
            {
                if (tree.m_Parameters.m_DynamicListFilterItems != null)
                {
                    foreach (CDynamicListFilterItem li in tree.m_Parameters.m_DynamicListFilterItems)
                    {
                        DeviceID devID2 = li.m_DeviceID;
                        if (devID2.Compare(devID) == 0)
                            return tree;
                    }
                }
            }
            return null;
        }
        public List<ChannelTree> GetInternetTvChannelTrees() 
        {
            List<ChannelTree> arr = new List<ChannelTree>();
            foreach (ChannelTree tree in ChannelList._m.m_TreeList)
            {
                // File names are compared case-insensitively against the Internet TV and Internet
                // Radio tree names.
                if (tree.m_Parameters.m_FileName.ToLower() == MainInternetTVChannelList2.ToLower() ||
                    tree.m_Parameters.m_FileName.ToLower() == MainInternetRadioChannelList.ToLower())
                {
                    arr.Add(tree);
                }
            }
            return arr;
        }

        public COnlineTvChannel GetOnlineChannel(ChannelID id, Channel ch)
        {
            // Returns null while the device state is still Unknow. Otherwise it loads the cache if
            // needed and binary-searches it with a probe channel that has only m_ID set.
            if (StaticDevices._m.m_DevicesState == StaticDevices.EDevicesStateFlags.Unknow)
                return null;
            Load2(false);
            if (m_SortedChannels == null) return null;

            COnlineTvChannel olch = new COnlineTvChannel();
            olch.m_ID = id;
            int ind = m_SortedChannels.BinarySearch(olch, m_pComparer);
            if (ind >= 0)
            {
                return (COnlineTvChannel)m_SortedChannels[ind];
            }
            return null;
        }
        /// <summary>
        /// The cache must already be filled by Load2. The old channel is removed by reference, the
        /// new one is added and the cache re-sorted, and only custom-list channels are written back
        /// to disk.
        /// </summary>
        public bool UpdateChannel(COnlineTvChannel old_ch,COnlineTvChannel new_ch)
        {
            if (old_ch != null)             
                m_SortedChannels.Remove(old_ch);
            m_SortedChannels.Add(new_ch);
            SortOnlineChannels(null);
            if (new_ch.IsCustom())
                Save(new_ch.m_ListID);
            return true;
        }
        /// <summary>
        /// Every cached channel with this list ID is written. GetAsText already ends each record
        /// with a blank line, and the extra one only adds a second, which the parser treats the
        /// same. No file is written when no channel matches.
        /// </summary>
        private void Save(string id)
        {
            List<string> arr = null;
            
            foreach (COnlineTvChannel ch in m_SortedChannels)
            {
                if (ch.m_ListID == id)
                {
                    if (arr == null)
                        arr = new List<string>();
                    arr.AddRange(ch.GetAsText());
                    arr.Add("");
                }
            }
            if (arr != null)
            {
                File.WriteAllLines(GetListFileName(id), arr.ToArray());
                // The stored hash is refreshed after writing, so the next change check does not
                // treat this save as a new change.
                IsUpdateMd5AndDetectIfChanged();
            }
        }
    }
}
