/*
 * Keeps the stored links between channels in ChannelList and EPG aliases from XMLTV sources, where
 * each entry pairs a channel ID with an alias and a source ID taken from the XMLTV file name.
 * Entries live in one list ordered by lowercase alias, then source ID, through the shared static
 * probe g_FindItem, and m_bSorted records whether that order still holds. Methods that append or
 * rekey entries clear the flag, and alias lookups re-sort on demand before binary searching. Load
 * and Save move the list to and from a versioned UTF-16 text file in the application data folder,
 * while Add, AddUnknowImportedChannelIfNeed, the M3U update hook and Set2 grow or re-link it.
 */
namespace ElmeVex.ChList {
    using MinoBex;
    using ElmeVex.bc;
    using ElmeVex.bc.M3uFiles;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class EpgImportChannelRelations
    {
        /// <summary>
        /// True while m_Items is in the order g_FindItem defines; BinarySearch in FindItemForAlies
        /// gives correct results only while this holds.
        /// </summary>
        private bool m_bSorted;
        private List<Item> m_Items = new List<Item>();
        private static string FILE_NAME = "XmlTvRelations.dat";
        /// <summary>
        /// Shared probe item: its alias and source are overwritten before each binary search and in
        /// Set2, and it also serves as the IComparer for sorting and searching.
        /// </summary>
        private static EpgImportChannelRelations.Item g_FindItem = new Item();
        public static EpgImportChannelRelations _m = new EpgImportChannelRelations();
        /// <summary>
        /// Header line the data file must start with; Load rejects a file whose first trimmed line
        /// differs.
        /// </summary>
        private static string VERSION_STRING = "version:1";

        private bool IsNameLinkForThisChannel(CChannel ch)
        {
            return false;
        }

        /// <summary>
        /// Scans in list order for the first entry whose channel ID equals ch's ID or the variant
        /// built below, so the result does not depend on m_bSorted; returns null when nothing
        /// matches.
        /// </summary>
        private Item FindItemForChannel(CChannel ch)
        {
            CChannelID otherID = ch.m_ID;
            // The variant gets SID 0 when ch's SID is positive and SID 1 when it is zero, so an
            // entry stored with the other SID form still matches; for example SID 7 is also tried
            // as 0.
            otherID.m_SID = (ushort) ((otherID.m_SID > 0) ? 0 : 1);
            Item found = null;
            if (this.IsNameLinkForThisChannel(ch))
            {
                string caption = ch.m_Caption.ToLower();
                foreach (Item item in this.m_Items)
                {
                    if ((item.m_ChannelID.m_DevID.Compare2(ch.m_ID.m_DevID) == 0) && (item.m_ChannelName.ToLower() == caption))
                    {
                        found = item;
                        break;
                    }
                }
            }
            else
            {
                foreach (Item item in this.m_Items)
                {
                    if ((item.m_ChannelID.CompareID(ch.m_ID) == 0) || (item.m_ChannelID.CompareID(otherID) == 0))
                    {
                        found = item;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Enumerates entries whose lowercase alias and source equal the given ones, with
        /// nextItemIndex as a cursor: int.MinValue starts a new search, a non-negative value is the
        /// next entry to return, and any other negative value means the run is exhausted and null
        /// comes back. Example with sorted keys a, b, b, b, c searching b: the first call returns
        /// index 1 and sets the cursor to 2, the next calls return 2 and then 3 (cursor -1), and
        /// the fourth returns null.
        /// </summary>
        private Item FindItemForAlies(XmlID xml, string aliesname, ref int nextItemIndex)
        {
            if (!this.m_bSorted)
            {
                // Sorting reorders the list, so any earlier cursor is meaningless; forcing
                // int.MinValue restarts with a fresh search.
                this.Sort();
                nextItemIndex = int.MinValue;
            }
            if (nextItemIndex >= 0)
            {
                Item item = this.m_Items[nextItemIndex];
                if ((nextItemIndex + 1) < this.m_Items.Count)
                {
                    // Continuing a run compares neighbouring entries rather than the probe, so
                    // changing g_FindItem between calls does not alter an enumeration in progress.
                    nextItemIndex = (g_FindItem.Compare(this.m_Items[nextItemIndex], this.m_Items[nextItemIndex + 1]) == 0) ? (nextItemIndex + 1) : -1;
                }
                else
                {
                    nextItemIndex = -1;
                }
                return item;
            }
            if (nextItemIndex != int.MinValue)
            {
                return null;
            }
            nextItemIndex = -1;
            g_FindItem.m_XmlID = xml;
            g_FindItem.EpgAlias = aliesname;
            // BinarySearch may land anywhere inside a run of equal keys, so the loop below walks
            // back to the run's first entry before the cursor is set to the following one.
            int index = this.m_Items.BinarySearch(g_FindItem, g_FindItem);
            if (index < 0)
            {
                return null;
            }
            while ((index > 0) && (g_FindItem.Compare(g_FindItem, this.m_Items[index - 1]) == 0))
            {
                index--;
            }
            if (((index + 1) < this.m_Items.Count) && (g_FindItem.Compare(g_FindItem, this.m_Items[index + 1]) == 0))
            {
                nextItemIndex = index + 1;
            }
            return this.m_Items[index];
        }

        /// <summary>
        /// Registers an alias seen in an imported XMLTV source when no entry with that alias and
        /// source exists yet. The new entry gets a channel only if ChannelList._m.FindBy with -1
        /// and the alias returns one; otherwise its channel ID stays unset.
        /// </summary>
        public void AddUnknowImportedChannelIfNeed(XmlID xml, string aliesname)
        {
            int nextItemIndex = -2147483648;
            if (this.FindItemForAlies(xml, aliesname, ref nextItemIndex) == null)
            {
                Item item = new Item();
                item.EpgAlias = aliesname;
                item.m_XmlID = xml;
                item.m_ChannelName = "";
                CChannel channel = ElmeVex.ChList.ChannelList._m.FindBy(-1, aliesname);
                if (channel != null)
                {
                    item.m_ChannelID = channel.m_ID;
                }
                this.m_Items.Add(item);
                // Appending breaks the sort order; the next alias lookup re-sorts.
                this.m_bSorted = false;
            }
        }

        /// <summary>
        /// Merges another relation list into this one. For each incoming entry it walks existing
        /// entries with the same alias and source and takes the first where either side has no
        /// channel (DllID 0) or CompareChannels matches; an incoming channel is copied onto that
        /// entry, and an entry with no match is appended. Incoming entries are matched only against
        /// existing ones, not against each other. Returns true in every case.
        /// </summary>
        public bool Add(EpgImportChannelRelations list)
        {
            if (!this.m_bSorted)
            {
                this.Sort();
            }
            // New entries are collected and appended after the loop because appending inside it
            // would break the order the binary searches rely on.
            List<Item> list2 = new List<Item>();
            foreach (Item item in list.m_Items)
            {
                int index = int.MinValue;
                Item item2 = null;
                for (Item item3 = this.FindItemForAlies(item.m_XmlID, item.EpgAlias, ref index); item3 != null; item3 = this.FindItemForAlies(item.m_XmlID, item.EpgAlias, ref index))
                {
                    // An incoming entry with no channel merges into any entry with its key, so it
                    // adds nothing.
                    if ((item.m_ChannelID.m_DevID.m_DllID == 0L) || ((item3.m_ChannelID.m_DevID.m_DllID == 0L) || item3.CompareChannels(item)))
                    {
                        item2 = item3;
                        break;
                    }
                }
                if (item2 == null)
                {
                    list2.Add(item);
                }
                else if (item.m_ChannelID.m_DevID.m_DllID != 0L)
                {
                    item2.AssignChannel(item.m_ChannelID, item.m_ChannelName);
                }
            }
            this.m_Items.AddRange(list2.ToArray());
            this.m_bSorted = false;
            return true;
        }

        /// <summary>
        /// Returns the channel of the next entry for the alias and source, following
        /// FindItemForAlies' cursor rules; start NextItemIndex at int.MinValue and call again for
        /// more. Null can also come from an entry whose channel is not in ChannelList, so a
        /// non-negative NextItemIndex after the call is what shows more entries remain.
        /// </summary>
        public CChannel GetChannelForAlies(XmlID xml, string aliesname, ref int NextItemIndex)
        {
            Item item = this.FindItemForAlies(xml, aliesname, ref NextItemIndex);
            if (item != null)
            {
                return item.Channel;
            }
            return null;
        }

        /// <summary>
        /// Returns ch's alias, qualified as source::alias only when the same lowercase alias also
        /// appears under another source. For example, with ch's entry (guide_a, News) and another
        /// entry (guide_b, news) the result is guide_a::News, otherwise News. Returns null when ch
        /// has no entry.
        /// </summary>
        public string GetAliasForChannel(CChannel ch)
        {
            Item item = this.FindItemForChannel(ch);
            if (item == null)
            {
                return null;
            }
            bool flag = false;
            foreach (Item item2 in this.m_Items)
            {
                if (((item2.m_EpgAliasLow == item.m_EpgAliasLow) && (item2.m_XmlID.TextID != item.m_XmlID.TextID)) && (item2 != item))
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                return item.EpgAlias;
            }
            return item.GetLongEpgAlias();
        }

        /// <summary>
        /// Builds the display list with one element per distinct alias and source pair, plain when
        /// the alias has one source and qualified as source::alias when its lowercase form occurs
        /// under several; full_list is cleared and gets the qualified form of every pair. Both
        /// depend on the sort placing equal keys side by side. Example with sorted entries (news,
        /// a), (news, a), (news, b), (sport, a): the result is a::news, b::news, sport and
        /// full_list is a::news, b::news, a::sport.
        /// </summary>
        public List<string> GetEpgAliasList(List<string> full_list)
        {
            if (!this.m_bSorted)
            {
                this.Sort();
            }
            full_list.Clear();
            List<string> list = new List<string>();
            // item is the previous entry seen, used to skip repeats of a pair; item2 is the last
            // entry that produced an output element, used to spot an alias shared by two sources.
            Item item = null;
            Item item2 = null;
            foreach (Item item3 in this.m_Items)
            {
                if (((item == null) || (item.m_EpgAliasLow != item3.m_EpgAliasLow)) || (item.m_XmlID.TextID != item3.m_XmlID.TextID))
                {
                    list.Add(item3.EpgAlias);
                    full_list.Add(item3.m_XmlID.AddXmlID(item3.EpgAlias));
                    if ((item2 != null) && (item2.m_EpgAliasLow == item3.m_EpgAliasLow))
                    {
                        // When the previous output element has the same alias under another
                        // source, both it and the new one are rewritten in qualified form; with
                        // three sources the middle element is rewritten twice to the same text.
                        list[list.Count - 2] = item2.m_XmlID.AddXmlID(item2.EpgAlias);
                        list[list.Count - 1] = item3.m_XmlID.AddXmlID(item3.EpgAlias);
                    }
                    item2 = item3;
                }
                item = item3;
            }
            return list;
        }

        /// <summary>
        /// Applies logo and alias hints from an imported M3U file that has an XMLTV link. Each link
        /// with a logo or alias is matched to a resulting channel by exact URL, and links with no
        /// match are skipped. Logos go to ChannelLogosManager, saved once at the end if any was
        /// set; aliases become new entries under the source from the link's file name unless an
        /// entry with that alias and source already has the channel. The relation list is only
        /// changed in memory here.
        /// </summary>
        public void IUpdateXmlTvAfterM3uImport_Update(ElmeVex.bc.M3uFiles.M3uFileInfo M3uFileInfo)
        {
            if ((M3uFileInfo != null) && !string.IsNullOrEmpty(M3uFileInfo.XmlTVLink))
            {
                List<Item> list = new List<Item>();
                bool flag = false;
                // A link ending in Guide.xml gives the source ID guide.
                XmlID xmlId = new XmlID(M3uFileInfo.XmlTVLink);
                foreach (CM3uChannelInfo info in M3uFileInfo.Links)
                {
                    if (!string.IsNullOrEmpty(info.LogoName) || !string.IsNullOrEmpty(info.EpgAlias))
                    {
                        CChannel channel = null;
                        foreach (CChannel channel2 in M3uFileInfo.ResultList)
                        {
                            if (channel2.m_Url == info.Url)
                            {
                                channel = channel2;
                                break;
                            }
                        }
                        if (channel != null)
                        {
                            if (!string.IsNullOrEmpty(info.LogoName))
                            {
                                ChannelLogosManager._m.Set(channel, info.LogoName);
                                flag = true;
                            }
                            if (!string.IsNullOrEmpty(info.EpgAlias))
                            {
                                int nextItemIndex = int.MinValue;
                                Item newItem = new Item {
                                    m_ChannelID = channel.m_ID,
                                    m_ChannelName = "",
                                    EpgAlias = info.EpgAlias,
                                    m_XmlID = xmlId
                                };
                                bool linked = false;
                                for (Item item = this.FindItemForAlies(xmlId, info.EpgAlias, ref nextItemIndex); item != null; item = this.FindItemForAlies(xmlId, info.EpgAlias, ref nextItemIndex))
                                {
                                    if (item.CompareChannels(newItem))
                                    {
                                        linked = true;
                                        break;
                                    }
                                }
                                if (!linked)
                                {
                                    list.Add(newItem);
                                }
                            }
                        }
                    }
                }
                // Entries are appended after the loop so the binary searches inside it still see a
                // sorted list.
                if (list.Count > 0)
                {
                    this.m_Items.AddRange(list.ToArray());
                    this.m_bSorted = false;
                }
                if (flag)
                {
                    ChannelLogosManager._m.Save();
                }
            }
        }

        /// <summary>
        /// Replaces the list with the data file's contents. The list is cleared first, so a missing
        /// file, empty file or wrong header leaves it empty and returns false. Each other line goes
        /// through Item.PutFromString and lines that fail to parse are dropped; any exception is
        /// caught and reported only as false.
        /// </summary>
        public bool Load()
        {
            try
            {
                this.m_Items.Clear();
                string path = CMyOptions.GetApplicationDataPath() + FILE_NAME;
                if (!File.Exists(path))
                {
                    return false;
                }
                string[] strArray = File.ReadAllLines(path, Encoding.Unicode);
                if ((strArray == null) || (strArray.Length < 1))
                {
                    return false;
                }
                if (strArray[0].Trim() != VERSION_STRING)
                {
                    return false;
                }
                foreach (string str2 in strArray)
                {
                    if (str2 != VERSION_STRING)
                    {
                        Item item = new Item();
                        if (item.PutFromString(str2))
                        {
                            this.m_Items.Add(item);
                        }
                    }
                }
                this.Sort();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the header and one line per entry in UTF-16, replacing the file; any exception is
        /// caught and ignored, so the caller gets no sign of failure.
        /// </summary>
        public void Save()
        {
            try
            {
                string path = CMyOptions.GetApplicationDataPath() + FILE_NAME;
                List<string> list = new List<string>();
                list.Add(VERSION_STRING);
                foreach (Item item in this.m_Items)
                {
                    list.Add(item.GetAsString());
                }
                File.WriteAllLines(path, list.ToArray(), Encoding.Unicode);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets or clears the alias of one channel from user input. An empty alias detaches the
        /// channel from its entry by giving that entry a blank ID, keeping the alias itself.
        /// Otherwise the input, plain or source::alias, is looked up by lowercase alias, in any
        /// source when none is given or in the named one, and the first match in list order is
        /// used.
        /// </summary>
        public void Set2(CChannel ch, string EpgAlies)
        {
            Item item = this.FindItemForChannel(ch);
            if (string.IsNullOrEmpty(EpgAlies))
            {
                if (item != null)
                {
                    CChannelID chID = new CChannelID();
                    chID.m_SID = 0;
                    // A DllID of 0 is what the merge and re-link code treat as an entry with no
                    // channel.
                    chID.m_DevID.m_DllID = 0L;
                    item.AssignChannel(chID, "");
                }
            }
            else
            {
                g_FindItem.m_XmlID = new XmlID("");
                // SplitXmlIdAndAlias sets the probe's source to the text before :: or to an empty
                // string, so the source test below accepts any source when none was typed.
                g_FindItem.EpgAlias = g_FindItem.m_XmlID.SplitXmlIdAndAlias(EpgAlies);
                Item item2 = null;
                foreach (Item item3 in this.m_Items)
                {
                    if (item3.m_EpgAliasLow == g_FindItem.m_EpgAliasLow)
                    {
                        if (string.IsNullOrEmpty(g_FindItem.m_XmlID.TextID) || (g_FindItem.m_XmlID.TextID == item3.m_XmlID.TextID))
                        {
                            item2 = item3;
                            break;
                        }
                    }
                }
                if (item2 == null)
                {
                    MessageBox.Show("Error! XmlTV channel not founded!");
                }
                else if (item != null)
                {
                    // The channel already has an entry, which is rekeyed to the new alias and
                    // takes the matched entry's source, so the list must be re-sorted.
                    item.AssignAlias(EpgAlies);
                    item.m_XmlID.TextID = item2.m_XmlID.TextID;
                    this.m_bSorted = false;
                }
                else if (item2.m_ChannelID.m_DevID.m_DllID == 0L)
                {
                    // The matched entry has no channel yet, so this channel is attached to it in
                    // place.
                    item2.AssignChannel(ch.m_ID, ch.m_Caption);
                }
                else
                {
                    // The matched entry already has a channel, so a second entry with the same
                    // alias and source is added for this one.
                    Item item4 = new Item();
                    item4.AssignChannel(ch.m_ID, ch.m_Caption);
                    item4.EpgAlias = g_FindItem.EpgAlias;
                    item4.m_XmlID = new XmlID("");
                    item4.m_XmlID.TextID = item2.m_XmlID.TextID;
                    this.m_Items.Add(item4);
                    this.m_bSorted = false;
                }
            }
        }

        /// <summary>
        /// Orders entries by lowercase alias, then source ID, the key FindItemForAlies binary
        /// searches on.
        /// </summary>
        public void Sort()
        {
            this.m_Items.Sort(g_FindItem);
            this.m_bSorted = true;
        }

        public int Count
        {
            get
            {
                return this.m_Items.Count;
            }
        }

        /// <summary>
        /// Source identifier of an XMLTV file: the file name lowercased, without directory or last
        /// extension, so Guide.xml.gz gives guide.xml; an empty or null name gives a null ID.
        /// </summary>
        public class XmlID
        {
            private string ID;

            public XmlID(string fname)
            {
                this.TextID = string.IsNullOrEmpty(fname) ? null : Path.GetFileNameWithoutExtension(fname).ToLower();
            }

            /// <summary>
            /// Culture-sensitive comparison of the raw IDs; a null ID sorts before any non-null
            /// one.
            /// </summary>
            internal int Compare(XmlID id2)
            {
                return string.Compare(this.ID, id2.ID);
            }

            public string AddXmlID(string alias)
            {
                return string.Format("{0}::{1}", this.TextID, alias);
            }

            /// <summary>
            /// Splits user text at the first ::, storing the part before it as this ID and
            /// returning the rest, so guide::News sets guide and returns News. Without :: the ID
            /// becomes an empty string and the whole line is returned.
            /// </summary>
            public string SplitXmlIdAndAlias(string line)
            {
                int index = line.IndexOf("::");
                if (index < 0)
                {
                    this.TextID = "";
                    return line;
                }
                this.TextID = line.Substring(0, index);
                return line.Substring(index + 2);
            }

            public string TextID
            {
                get
                {
                    return this.ID;
                }
                set
                {
                    this.ID = value;
                }
            }
        }

        /// <summary>
        /// One relation entry, pairing a channel ID and name with an alias and source. It also
        /// implements IComparer so the shared g_FindItem can order entries; Compare uses only its
        /// two arguments.
        /// </summary>
        private class Item : IComparer<EpgImportChannelRelations.Item>
        {
            internal string m_ChannelName = "";
            internal CChannelID m_ChannelID;
            /// <summary>
            /// Lowercase alias kept in step by the EpgAlias setter; it is the sort key and the form
            /// used in equality tests.
            /// </summary>
            internal string m_EpgAliasLow = "";
            private string m_EpgAliasNormal = "";
            internal EpgImportChannelRelations.XmlID m_XmlID;

            /// <summary>
            /// Takes text in plain or source::alias form and replaces both the alias and the source
            /// with the parsed parts.
            /// </summary>
            public void AssignAlias(string s)
            {
                EpgImportChannelRelations.XmlID xmlId = new EpgImportChannelRelations.XmlID("");
                this.EpgAlias = xmlId.SplitXmlIdAndAlias(s);
                this.m_XmlID = xmlId;
            }

            public void AssignChannel(CChannelID chID, string name)
            {
                this.m_ChannelID = chID;
                this.m_ChannelName = name;
            }

            /// <summary>
            /// Treats two channel IDs as the same if they are equal, or, when either SID is zero,
            /// if they are equal once a's SID is replaced by this entry's SID. So SID 0 on either
            /// side matches any SID when the rest of the ID agrees, while SIDs 3 and 5 never match.
            /// </summary>
            public bool CompareChannels(EpgImportChannelRelations.Item a)
            {
                if (a.m_ChannelID.CompareID(this.m_ChannelID) == 0)
                {
                    return true;
                }
                if ((a.m_ChannelID.m_SID == 0) || (this.m_ChannelID.m_SID == 0))
                {
                    CChannelID chId = a.m_ChannelID;
                    chId.m_SID = this.m_ChannelID.m_SID;
                    if (this.m_ChannelID.CompareID(chId) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Orders by culture-sensitive comparison of the lowercase aliases, then by source ID.
            /// </summary>
            public virtual int Compare(EpgImportChannelRelations.Item x, EpgImportChannelRelations.Item y)
            {
                int num = string.Compare(x.m_EpgAliasLow, y.m_EpgAliasLow);
                if (num != 0)
                {
                    return num;
                }
                return x.m_XmlID.Compare(y.m_XmlID);
            }

            /// <summary>
            /// Trims the text and, if it starts with a quote, drops its first and last characters.
            /// </summary>
            private string CutQuotationMarks(string s)
            {
                if (string.IsNullOrEmpty(s))
                {
                    return s;
                }
                s = s.Trim();
                if (s[0] != '"')
                {
                    return s;
                }
                return s.Substring(1, s.Length - 2);
            }

            /// <summary>
            /// Writes the channel ID text, then :: and the source in double quotes, then :: and the
            /// alias in double quotes, the form PutFromString reads back.
            /// </summary>
            public string GetAsString()
            {
                return string.Format("{0}::\"{1}\"::\"{2}\"", this.m_ChannelID.GetAsString(), this.m_XmlID.TextID, this.EpgAlias);
            }

            internal string GetLongEpgAlias()
            {
                return this.m_XmlID.AddXmlID(this.EpgAlias);
            }

            /// <summary>
            /// Parses a line written by GetAsString. For X::"guide"::"News" the first separator is
            /// at index 1 and the second at 9, so the channel text is X, the source substring is
            /// "guide" with its quotes, which CutQuotationMarks removes, and the alias is
            /// everything after. The source passes through the XmlID constructor again, so it is
            /// lowercased and an empty one becomes null.
            /// </summary>
            public bool PutFromString(string s)
            {
                int index = s.IndexOf("::\"");
                if (index < 0)
                {
                    return false;
                }
                int num2 = s.IndexOf("\"::\"", index + 1);
                if (num2 < 0)
                {
                    return false;
                }
                if (!this.m_ChannelID.PutFromString(s.Substring(0, index)))
                {
                    return false;
                }
                this.m_XmlID = new EpgImportChannelRelations.XmlID(this.CutQuotationMarks(s.Substring(index + 2, (num2 - index) - 1)));
                this.EpgAlias = this.CutQuotationMarks(s.Substring(num2 + 3));
                return true;
            }

            /// <summary>
            /// Resolves the channel through ChannelList, first by the stored ID, then by the
            /// variant whose SID is 0 for a positive SID and 1 for zero. When only the variant
            /// matches, the found channel's ID is stored back so later lookups hit first time.
            /// Returns null when neither matches.
            /// </summary>
            public CChannel Channel
            {
                get
                {
                    CChannel channel = ChannelList._m.FindChannel(this.m_ChannelID);
                    if (channel != null)
                    {
                        return channel;
                    }
                    CChannelID chID = this.m_ChannelID;
                    chID.m_SID = (ushort) ((chID.m_SID > 0) ? 0 : 1);
                    channel = ChannelList._m.FindChannel(chID);
                    if (channel != null)
                    {
                        this.m_ChannelID = channel.m_ID;
                    }
                    return channel;
                }
            }

            /// <summary>
            /// Setting the alias also refreshes m_EpgAliasLow; the value must not be null, since
            /// ToLower is called on it.
            /// </summary>
            internal string EpgAlias
            {
                get
                {
                    return this.m_EpgAliasNormal;
                }
                set
                {
                    this.m_EpgAliasLow = value.ToLower();
                    this.m_EpgAliasNormal = value;
                }
            }
        }
    }
}
