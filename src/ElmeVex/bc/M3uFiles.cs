/*
 * Reads IPTV channel lists into entry records and writes channel trees back out as M3U. A list is
 * either an .m3u/.m3u8 file or a block of list.txt in the Internet transponders folder; ids
 * starting with '~' name such a block. LoadM3uChannelInfo picks the source and fills
 * CM3uChannelInfo records. LoadM3uTransponders turns these into CTransponderInfo entries, and
 * AddM3uChannelList turns them into Channel objects merged into a dynamic channel tree.
 * LoadTranspondersListInfoLists builds the list of available lists, and ExportToM3u writes the
 * form that LoadM3uChannelInfoFromFile reads.
 */
namespace ElmeVex.bc
{
    using BaseTypes;
    using ChFormat;
    using MinoBex;
    using ElmeVex.ChList;
    using ElmeVex.Diseq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using TransponderList;

    public class M3uFiles
    {
        /// <summary>
        /// Loads the list behind the node's local file name and converts each entry to a Channel
        /// for the node's device. The channels are merged into the dynamic tree that filters on
        /// that device, and the tree is created if none exists. Returns false when loading fails or
        /// yields no entries; the channel list is then left untouched.
        /// </summary>
        public static bool AddM3uChannelList(IWin32Window parent, TvSourceNode node, bool force_origenal, M3uFileInfo fileInfo)
        {
            List<CM3uChannelInfo> list = new List<CM3uChannelInfo>();
            string xmltvlink = "";
            string iD = M3uManager._m.GetLocalFileName(node.TranponderListID);
            if (!LoadM3uChannelInfo(list, iD, force_origenal, node.CodePage, out xmltvlink) || (list.Count < 1))
            {
                return false;
            }
            List<Channel> list2 = new List<Channel>();
            foreach (CM3uChannelInfo info2 in list)
            {
                Channel item = new Channel();
                info2.GetAsEngineChannel(item, node.DiseqTreeItem.m_DeviceID);
                list2.Add(item);
            }
            ChannelList._m.UpdateIDforIptvChannels(list2);
            string caption = node.Caption;
            CDynamicListFilterItem filterItem = new CDynamicListFilterItem();
            ChannelTree second = null;
            // Searches every dynamic tree for a filter on this device. The break only leaves the
            // inner loop, so when several trees match, the last one found is used.
            foreach (ChannelTree tree2 in ChannelList._m.m_TreeList)
            {
                if ((tree2.m_Parameters.m_TreeType2 == ETreeType.Dynamic) && (tree2.m_Parameters.m_DynamicListFilterItems != null))
                {
                    foreach (CDynamicListFilterItem item2 in tree2.m_Parameters.m_DynamicListFilterItems)
                    {
                        DeviceID m_DeviceID = item2.m_DeviceID;
                        if (m_DeviceID.Compare(node.DiseqTreeItem.m_DeviceID) == 0)
                        {
                            filterItem = item2;
                            second = tree2;
                            break;
                        }
                    }
                }
            }
            // No tree matched, so an Internet dynamic tree named after the node is created. It has
            // one filter for the device at LNB and position 0 and no sorting.
            if (second == null)
            {
                second = new ChannelTree();
                second.New(caption, ETreeType.Dynamic, ETunerTypes.Internet, null);
                second.m_Parameters.m_DynamicListFilterItems = new CDynamicListFilterItem[1];
                second.m_Parameters.m_DynamicListFilterItems[0].m_DeviceID = node.DiseqTreeItem.m_DeviceID;
                second.m_Parameters.m_DynamicListFilterItems[0].m_Lnb = 0;
                second.m_Parameters.m_DynamicListFilterItems[0].m_Position = 0;
                second.m_Parameters.m_SortType = ESortType.None;
                filterItem = second.m_Parameters.m_DynamicListFilterItems[0];
                ChannelList._m.AddNewTree(second, second.m_Parameters.m_Caption, true);
            }
            List<CDynamicListFilterItem> filters = new List<CDynamicListFilterItem>();
            filters.Add(filterItem);
            // Only the filter for this device is passed. The merge runs without a dialog and is
            // saved right after.
            ChannelList._m.UpdateChannels2(parent, list2, filters, ChannelList.EUpdateChannelsMode.UpdateWithoutDialog);
            ChannelList._m.Save();
            // The extra list data is handed back only when the file named a guide link and the
            // caller supplied a holder.
            if (!string.IsNullOrEmpty(xmltvlink) && (fileInfo != null))
            {
                fileInfo.XmlTVLink = xmltvlink;
                fileInfo.Links = list;
                fileInfo.ResultList = list2;
            }
            return true;
        }

        /// <summary>
        /// Writes an #EXTM3U header, then two lines for each Internet channel of the tree: an
        /// #EXTINF line and the channel URL, in UTF-8. Any exception gives false. Example: alias
        /// News HD and a 3-hour shift give #EXTINF:-1 tvg-name="News HD" tvg-shift=3 ,Caption.
        /// </summary>
        public static bool ExportToM3u(ChannelTree tree, string fname)
        {
            try
            {
                List<string> lines = new List<string>();
                lines.Add("#EXTM3U");
                foreach (Node node in tree)
                {
                    if (IsGoodForExport(node))
                    {
                        string str = "#EXTINF:-1 ";
                        Channel channel = node.Channel;
                        if (!string.IsNullOrEmpty(channel.m_EpgAlias))
                        {
                            string source;
                            // Only the alias part of the full EPG alias is exported; the source
                            // part is discarded.
                            string alias = ChannelList._m.m_EpgChannelsRelations.SplitFullAlias(channel.m_EpgAlias, out source);
                            str = str + "tvg-name=" + GetStringForM3u(alias) + " ";
                        }
                        if (channel.m_EpgShift.Ticks != 0L)
                        {
                            // The shift is written in whole hours, cut toward zero, so 90 minutes
                            // becomes 1.
                            str = str + "tvg-shift=" + ((int) channel.m_EpgShift.TotalHours) + " ";
                        }
                        // The caption follows the comma, which is where the loader takes the name
                        // from.
                        str = str + "," + channel.m_Caption;
                        lines.Add(str);
                        lines.Add(channel.m_Url);
                    }
                }
                File.WriteAllLines(fname, lines.ToArray(), Encoding.UTF8);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps the value in double quotes when it contains a space, so TakeStrParameter reads it
        /// back whole instead of stopping at the space.
        /// </summary>
        private static string GetStringForM3u(string s)
        {
            if (s.IndexOf(' ') >= 0)
            {
                string[] textArray1 = new string[] { "\"", s, "\"" };
                return string.Concat(textArray1);
            }
            return s;
        }

        /// <summary>
        /// True when at least one node passes the test ExportToM3u uses, so an export would write
        /// at least one channel.
        /// </summary>
        public static bool IsGoodForExportToM3u(ChannelTree tree)
        {
            foreach (Node node in tree)
            {
                if (IsGoodForExport(node))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only channel nodes whose device type is Internet qualify.
        /// </summary>
        private static bool IsGoodForExport(Node n)
        {
            return ((n.Type == Node.EType.Channel) && (n.Channel.m_ID.m_DevID.m_Type == ETunerTypes.Internet));
        }

        /// <summary>
        /// Checks for the .m3u and .m3u8 extensions ignoring case; null or empty input gives false.
        /// </summary>
        public static bool IsM3uFileName(string fname)
        {
            if (string.IsNullOrEmpty(fname))
            {
                return false;
            }
            string str = Path.GetExtension(fname).ToLower();
            return ((str == ".m3u") || (str == ".m3u8"));
        }

        /// <summary>
        /// Returns the value of name=value in an M3U attribute line, or an empty string when it is
        /// absent; a key at position 0 is not found. A quoted value runs to the next quote, and an
        /// unquoted one stops at the first space or comma. Example: in #EXTINF:-1 tvg-name="News
        /// HD" group-title=Info,News, tvg-name gives News HD and group-title gives Info.
        /// </summary>
        private static string TakeStrParameter(string line, string param_name)
        {
            string str = "";
            string key = param_name + "=";
            int index = line.IndexOf(key);
            if (index > 0)
            {
                str = line.Substring(index + key.Length);
                if (str.Length < 1)
                {
                    return "";
                }
                if (str[0] == '"')
                {
                    // Without a closing quote, the rest of the line is returned with the opening
                    // quote kept.
                    index = str.IndexOf('"', 1);
                    if (index >= 0)
                    {
                        str = str.Substring(1, index - 1);
                    }
                }
                else
                {
                    index = str.IndexOf(' ');
                    if (index < 0)
                    {
                        index = str.Length;
                    }
                    int comma = str.IndexOf(',');
                    if (comma < 0)
                    {
                        comma = str.Length;
                    }
                    index = Math.Min(index, comma);
                    str = str.Substring(0, index);
                }
            }
            return str;
        }

        /// <summary>
        /// Chooses where a list comes from. An id starting with '~' names a list.txt block, but
        /// unless force_origenal is set, a file registered for the id without the '~' is used
        /// instead. Everything else is read as a file, and only the file path can set xmltvlink.
        /// </summary>
        private static bool LoadM3uChannelInfo(List<CM3uChannelInfo> list, string id, bool force_origenal, int codepage, out string xmltvlink)
        {
            xmltvlink = "";
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            bool flag = id[0] == '~';
            if (flag && !force_origenal)
            {
                string str = CManager._m.m_TransponderList.GetFileNameForID(id.Substring(1));
                if (!string.IsNullOrEmpty(str))
                {
                    id = str;
                    flag = false;
                }
            }
            if (flag)
            {
                return LoadM3uChannelInfoFromBase(list, id);
            }
            return LoadM3uChannelInfoFromFile(list, id, codepage, out xmltvlink);
        }

        /// <summary>
        /// Reads list.txt block by block. Region:, City: and Provider: lines set the header of the
        /// next block, and the block's first data line computes its caption from them. Data lines
        /// of the block whose caption equals id become entries. A blank line ends a block and stops
        /// the search once the wanted block has been read. Returns true whenever the file was read,
        /// even if no block matched.
        /// </summary>
        private static bool LoadM3uChannelInfoFromBase(List<CM3uChannelInfo> list, string id)
        {
            list.Clear();
            string texttranspondersPath = CManager._m.m_TransponderList.GetTranspondersPath(ETunerTypes.Internet);
            texttranspondersPath = texttranspondersPath + "list.txt";
            if (!File.Exists(texttranspondersPath))
            {
                return false;
            }
            try
            {
                TextReader reader = new StreamReader(texttranspondersPath);
                string str = "";
                string str2 = "";
                string str3 = "";
                string str5 = null;
                while (true)
                {
                    string str4 = reader.ReadLine();
                    if (str4 == null)
                    {
                        break;
                    }
                    str4 = str4.Trim();
                    if ((str4.Length > 7) && (str4.Substring(0, 7).ToLower() == "region:"))
                    {
                        str = str4.Substring(7);
                    }
                    else if ((str4.Length > 5) && (str4.Substring(0, 5).ToLower() == "city:"))
                    {
                        str2 = str4.Substring(5);
                    }
                    else if ((str4.Length > 9) && (str4.Substring(0, 9).ToLower() == "provider:"))
                    {
                        str3 = str4.Substring(9);
                    }
                    else if ((str4.Length > 1) && ((str4[0] != '#') && (str4[0] != ';')))
                    {
                        if (str5 == null)
                        {
                            // A data line with no Region: header before it belongs to no block and
                            // is skipped.
                            if (string.IsNullOrEmpty(str))
                            {
                                continue;
                            }
                            ListInfo info = new ListInfo {
                                m_Region = "~" + str,
                                m_City = str2,
                                m_Provider = str3
                            };
                            str5 = info.Caption;
                        }
                        // Header values are reset once the caption is fixed, so they apply only to
                        // the next block.
                        str = "";
                        str3 = "";
                        str2 = "";
                        if (str5 == id)
                        {
                            char[] separator = new char[] { '~' };
                            // Data lines have the form url~name; without a '~', the URL doubles as
                            // the name.
                            string[] strArray = str4.Split(separator);
                            if (strArray.Length > 0)
                            {
                                CM3uChannelInfo item = new CM3uChannelInfo {
                                    Name = (strArray.Length > 1) ? strArray[1] : strArray[0],
                                    Url = strArray[0]
                                };
                                if ((str4.Substring(0, 7).ToLower() == "udp://@") && (str4.IndexOf(':', 8) < 0))
                                {
                                    item.Url = item.Url + ":1234";
                                }
                                list.Add(item);
                            }
                        }
                    }
                    else if (str4 == "")
                    {
                        if ((str5 != null) && (str5 == id))
                        {
                            break;
                        }
                        str5 = null;
                    }
                }
                reader.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads an M3U file; a path that does not exist is first looked up as a list id. Lines
        /// before the #EXTM3U header are ignored. After it, each #EXTINF line fills the pending
        /// entry, and the next URL line completes it and adds it to list. An exception on any line
        /// makes the whole call return false.
        /// </summary>
        private static bool LoadM3uChannelInfoFromFile(List<CM3uChannelInfo> list, string fname, int codepage, out string xmltvlink)
        {
            xmltvlink = "";
            list.Clear();
            if (!File.Exists(fname))
            {
                fname = CManager._m.m_TransponderList.GetFileNameForID(fname);
            }
            if (!File.Exists(fname))
            {
                return false;
            }
            Encoding encoding;
            // An explicit code page wins, then UTF-8 for .m3u8; otherwise CodepageAutodetection
            // chooses the encoding.
            if (codepage > 0)
            {
                encoding = Encoding.GetEncoding(codepage);
            }
            else if (Path.GetExtension(fname).ToLower() == ".m3u8")
            {
                encoding = Encoding.UTF8;
            }
            else
            {
                encoding = Win.CodepageAutodetection.GetTextFileEncoding(fname);
            }
            string[] strArray = File.ReadAllLines(fname, encoding);
            if (list == null)
            {
                return false;
            }
            CM3uChannelInfo item = new CM3uChannelInfo();
            bool flag = false;
            int xmltvshift = 0;
            foreach (string str2 in strArray)
            {
                try
                {
                    string str;
                    if (!flag)
                    {
                        if ((str2.Length >= 7) && (str2.Substring(0, 7).ToUpper() == "#EXTM3U"))
                        {
                            flag = true;
                            // The header can carry the guide URL and a default tvg-shift, which
                            // applies to entries that have none of their own.
                            xmltvlink = TakeStrParameter(str2, "url-tvg");
                            str = TakeStrParameter(str2, "tvg-shift");
                            if (!string.IsNullOrEmpty(str))
                            {
                                xmltvshift = GlobalResources.SafeToInt(str);
                            }
                            try
                            {
                                str = Path.GetExtension(xmltvlink).ToLower();
                                // The guide link is kept only if it ends in .zip, .gz, .xml or
                                // .xmltv. Other links, and ones Path cannot parse, are dropped.
                                if (((str != ".zip") && (str != ".gz")) && ((str != ".xml") && (str != ".xmltv")))
                                {
                                    xmltvlink = "";
                                }
                            }
                            catch
                            {
                                xmltvlink = "";
                            }
                        }
                        continue;
                    }
                    if ((str2.Length >= 8) && (str2.Substring(0, 8).ToUpper() == "#EXTINF:"))
                    {
                        int index = str2.IndexOf(",");
                        // The name is all text after the first comma; without a comma, it is
                        // everything after #EXTINF:.
                        item.Name = (index > 0) ? str2.Substring(index + 1, str2.Length - (index + 1)) : str2.Substring(8, str2.Length - 8);
                        item.Group = TakeStrParameter(str2, "group-title");
                        item.EpgAlias = TakeStrParameter(str2, "tvg-name");
                        str = TakeStrParameter(str2, "tvg-shift");
                        int num2 = 0;
                        if (string.IsNullOrEmpty(str))
                        {
                            num2 = xmltvshift;
                        }
                        else
                        {
                            num2 = GlobalResources.SafeToInt(str);
                        }
                        // The shift is in whole hours, taken from the line's own tvg-shift or else
                        // from the header default.
                        item.EpgShift = TimeSpan.FromHours((double) num2);
                        item.LogoName = TakeStrParameter(str2, "tvg-logo");
                    }
                    if (str2.Length >= 7)
                    {
                        str = str2.Substring(0, 7).ToLower();
                        if (((str == "udp://@") || (str == "rtp://@")) || (str == "http://") || ((str2.IndexOf("://") > 0) && Uri.CheckSchemeName(str2.Substring(0, str2.IndexOf("://")))))
                        {
                            item.Url = str2;
                            // Anything after the first space is cut off the URL.
                            int num3 = item.Url.IndexOf(' ');
                            if (num3 > 0)
                            {
                                item.Url = item.Url.Substring(0, num3);
                            }
                            item.Url = item.Url.Trim();
                            if ((str == "udp://@") && (str2.IndexOf(':', 8) < 0))
                            {
                                item.Url = item.Url.Trim() + ":1234";
                            }
                            // The entry is added even if no #EXTINF line came before it, in which
                            // case its name is empty. A fresh entry then collects the next
                            // channel.
                            list.Add(item);
                            item = new CM3uChannelInfo();
                        }
                    }
                    continue;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Loads a list and turns each entry into an Internet transponder with its name, group and
        /// URL. m3uInfo must not be null, because its XmlTVLink receives the guide link and its
        /// Links receives the parsed entries.
        /// </summary>
        public static bool LoadM3uTransponders(List<CTransponderInfo> list, string fname, bool force_origenal, int codepage, M3uFileInfo m3uInfo)
        {
            List<CM3uChannelInfo> list2 = new List<CM3uChannelInfo>();
            if (!LoadM3uChannelInfo(list2, fname, force_origenal, codepage, out m3uInfo.XmlTVLink))
            {
                return false;
            }
            m3uInfo.Links = list2;
            foreach (CM3uChannelInfo info in list2)
            {
                CTransponderInfo item = new CTransponderInfo {
                    m_ChName = info.Name,
                    m_GroupName = info.Group,
                    m_DeviceID = { m_Type = ETunerTypes.Internet },
                    m_Url = info.Url
                };
                list.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Fills list with the lists in the Internet transponders folder: first each .m3u* file
        /// that is not a local copy, then each block of list.txt.
        /// </summary>
        public static void LoadTranspondersListInfoLists(List<ListInfo> list)
        {
            list.Clear();
            string folder_name = CManager._m.m_TransponderList.GetTranspondersPath(ETunerTypes.Internet);
            DirectoryInfo info = new DirectoryInfo(folder_name);
            if (info.Exists)
            {
                foreach (FileInfo info2 in info.GetFiles("*.m3u*"))
                {
                    if (!M3uManager._m.IsLocalCopy(info2.Name))
                    {
                        ListInfo item = new ListInfo();
                        string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(info2.Name);
                        // A file named A - B gives region A and city B; any other name is used as
                        // the caption as it stands.
                        int index = fileNameWithoutExtension.IndexOf(" - ");
                        if (index > 0)
                        {
                            item.m_Region = fileNameWithoutExtension.Substring(0, index).Trim();
                            item.m_City = fileNameWithoutExtension.Substring(index + 2).Trim();
                        }
                        else
                        {
                            item.Caption = fileNameWithoutExtension;
                        }
                        // The id is the file name without its extension.
                        item.m_ID = new CTransponderListID(ETunerTypes.Internet, Path.GetFileNameWithoutExtension(info2.Name));
                        list.Add(item);
                    }
                }
                try
                {
                    string path = folder_name + "list.txt";
                    if (File.Exists(path))
                    {
                        string strB = "";
                        string str3 = "";
                        string str4 = "";
                        TextReader reader = new StreamReader(path);
                        while (true)
                        {
                            string str5 = reader.ReadLine();
                            if (str5 == null)
                            {
                                break;
                            }
                            str5 = str5.Trim();
                            // The text after Region:, City: or Provider: is kept without trimming,
                            // so Region: X gives " X".
                            if ((str5.Length > 7) && (str5.Substring(0, 7).ToLower() == "region:"))
                            {
                                strB = str5.Substring(7);
                                continue;
                            }
                            if ((str5.Length > 5) && (str5.Substring(0, 5).ToLower() == "city:"))
                            {
                                str3 = str5.Substring(5);
                                continue;
                            }
                            if ((str5.Length > 9) && (str5.Substring(0, 9).ToLower() == "provider:"))
                            {
                                str4 = str5.Substring(9);
                                continue;
                            }
                            // Only a blank line adds a block, and only if that block had a region.
                            // A final block with no blank line after it is not listed, and data
                            // lines are ignored here.
                            if (str5 == "")
                            {
                                if (strB != "")
                                {
                                    ListInfo info4 = new ListInfo {
                                        m_Region = "~" + strB,
                                        m_City = str3,
                                        m_Provider = str4
                                    };
                                    // The id has the form ~region##city##provider.
                                    info4.m_ID = new CTransponderListID(ETunerTypes.Internet, string.Format("~{0}##{1}##{2}", strB, str3, str4));
                                    list.Add(info4);
                                }
                                strB = "";
                                str4 = "";
                                str3 = "";
                            }
                        }
                        reader.Dispose();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Carries extra results of loading a list back to the caller: the guide link, the parsed
        /// entries and, from AddM3uChannelList, the built channels.
        /// </summary>
        public class M3uFileInfo
        {
            public string XmlTVLink;
            public List<CM3uChannelInfo> Links;
            public List<Channel> ResultList;
            public string M3uFileName;
        }

        public class CM3uChannelInfo
        {
            public TimeSpan EpgShift;
            public EChannelType Type;
            public string Name = "";
            public string Url = "";
            public string Group = "";
            public string LogoName = "";
            public string EpgAlias = "";

            /// <summary>
            /// Fills dest from this entry and returns it. The caption falls back to the URL when
            /// there is no name, the group serves as both network and provider, and one audio
            /// stream with PID 101 is added. The video PID is 100 only for TV entries; neither
            /// loader here sets Type, so it keeps its default value. The channel id is built from
            /// the URL with an empty service id and the given device.
            /// </summary>
            public Channel GetAsEngineChannel(Channel dest, DeviceID devID)
            {
                dest.m_NetworkName = this.Group;
                dest.m_Caption = string.IsNullOrEmpty(this.Name) ? this.Url : this.Name;
                dest.m_ProviderName = this.Group;
                dest.m_Url = this.Url;
                dest.m_LngStreams = new ChannelLngStream[1];
                dest.m_LngStreams[0].m_StreamType = EStreamTypes.Audio;
                dest.m_LngStreams[0].m_SubType = -1;
                dest.m_LngStreams[0].m_Pid = 101;
                dest.SetAudioIndex(0);
                dest.m_VideoPID = (ushort) ((this.Type == EChannelType.TV) ? 100 : 0);
                dest.m_VideoFormat = EVideoFormatType.Mpeg2;
                dest.m_EpgAlias = this.EpgAlias;
                dest.m_EpgShift = this.EpgShift;
                dest.m_ID.SetIptvID(this.Url, Channel.EMPTY_SID_VALUE);
                dest.m_ID.m_DevID = devID;
                return dest;
            }
        }
    }
}
