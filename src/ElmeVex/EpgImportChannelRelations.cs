/*
 * Keeps a list of relations between channels and EPG aliases, with each alias tied to an XMLTV
 * source id, and stores it as a UTF-16 text file whose first line is a version string. Items are
 * kept sorted by alias and then by source id so that lookups can binary-search. Any append clears
 * the sorted flag, and the next lookup sorts again. Relations come from Load, from merging another
 * list, from unknown imported channels and from M3U imports, and Save writes them back. When one
 * alias occurs under several sources, callers get it in the qualified "id"::"alias" form so the
 * entries stay distinct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NineRays.Decompiler;

namespace ElmeVex
{
    [NotDecompile()]
    public partial class EpgImportChannelRelations
    {
        static string FILE_NAME = "channel_relations.cr";
        static string VERSION_STRING = "ChannelRelations version 14.11";

        /// <summary>
        /// Shared instance for callers; other instances can still be made, since Add takes one to
        /// merge.
        /// </summary>
        public static EpgImportChannelRelations _m = new EpgImportChannelRelations();

        List<Item> m_Items = new List<Item>();
        /// <summary>
        /// True only right after Sort. Every append sets it false, so the next FindItem, Add or
        /// GetEpgAliasList sorts before searching.
        /// </summary>
        bool m_bSorted = false;
        /// <summary>
        /// One Item shared by all instances as both the comparer and the search key; FindItem
        /// overwrites its fields on each lookup.
        /// </summary>
        static Item g_FindItem = new Item();

        public class XmlID
        {
            string ID;

            public XmlID(string fname)
            {
                // Reduces a path or link to its lowercase file name without extension, e.g.
                // dir/Guide.XML becomes guide; null or empty input gives a null id.
                TextID = string.IsNullOrEmpty(fname)?null:System.IO.Path.GetFileNameWithoutExtension(fname).ToLower();
            }
            /// <summary>
            /// A null id sorts before any text, so among equal aliases an item without a source
            /// comes first.
            /// </summary>
            internal int CompareTo(XmlID other) { return string.Compare(ID, other.ID); }
            public string TextID { get { return ID; } set { ID = value; } }
            public string SplitXmlIdAndAlias(string line)
            {
                // For src::News the id becomes src and News is returned; without "::" the id stays
                // as it was and the whole line is the alias.
                int pos = line.IndexOf("::");
                if (pos < 0) { return line; }
                TextID = line.Substring(0, pos);
                return line.Substring(pos + 2);
            }
            public string AddXmlID(string alias)
            {
                // Builds the quoted qualified form, e.g. id guide with alias News gives
                // "guide"::"News".
                return string.Format("\"{0}\"::\"{1}\"", TextID, alias);
            }
        }

		partial class Item : IComparer<Item>
        {
            internal XmlID m_XmlID;
            internal string m_EpgAlias;

            /// <summary>
            /// Orders by alias first and source id second, which keeps equal aliases next to each
            /// other; Sort, BinarySearch and GetEpgAliasList all rely on this order.
            /// </summary>
            public virtual int Compare(Item x, Item y)
            {
                int result = string.Compare(x.m_EpgAlias, y.m_EpgAlias);
                if (result != 0) { return result; }   
                return x.m_XmlID.CompareTo(y.m_XmlID);
            }

            public void SetValues(ChannelUniqueId chnl, string chname)
            {
                m_ChannelID = chnl;
                m_ChannelName = chname;
            }
            public void SetEpgAlias(string line)
            {
                // If there is no source id yet, a blank one is created so that the split has
                // somewhere to store a prefix.
                if (m_XmlID == null) { m_XmlID = new XmlID(""); }
                m_EpgAlias = m_XmlID.SplitXmlIdAndAlias(line);
            }
            public string GetLine()
            {
                // Writes the line format that SetFromString reads back: the unique id, then the
                // quoted source id and the quoted alias, joined by "::". A null source id is
                // written as empty quotes.
                return string.Format("{0}::\"{1}\"::\"{2}\"", m_ChannelID.GetUniqueId(), m_XmlID.TextID, m_EpgAlias);
            }
            string DequotedString(string str)
            {
                if(String.IsNullOrEmpty(str)){return str;}
                str = str.Trim();
                // Only the leading quote is checked; when it is present, both the first and the
                // last character are removed.
                if (str[0] != '"') { return str; }
                return str.Substring(1, str.Length - 2);   
            }

            /// <summary>
            /// Parses a saved line. For 5::"abc"::"News" the first "::" is at 1 and the "::" before
            /// a quote is at 8, which gives id abc and alias News. Returns false if a separator is
            /// missing or the channel part is rejected.
            /// </summary>
            public bool SetFromString(string data)
            {
                int pos = data.IndexOf("::");
                if (pos < 0) { return false; }
                // Starting at pos + 1 keeps the first separator from matching, so this finds the
                // separator in front of the quoted alias.
                int pos2 = data.IndexOf("::\"", pos + 1);
                if (pos2 < 0) { return false; }
                if (!m_ChannelID.FromUniqueId(data.Substring(0, pos))) { return false; }
               
                // The source id passes through the XmlID constructor again, so it is lowercased
                // and any extension is removed.
                m_XmlID = new XmlID( DequotedString(data.Substring(pos + 2, pos2 - pos - 2)));
				m_EpgAlias = DequotedString(data.Substring(pos2+2));
                return true;
            }

            internal string GetXmlIdAndAlias()
            {
                return m_XmlID.AddXmlID(m_EpgAlias);
            }
            internal string m_ChannelName = "";

        }
        public int Count { get { return m_Items.Count; } }

        public void Sort()
        {
            m_Items.Sort(g_FindItem);
            m_bSorted = true;
        }

        /// <summary>
        /// Overwrites the file in the config data folder with the header and one line per item, in
        /// the current list order. Any I/O error is swallowed, so the caller gets no sign of
        /// failure.
        /// </summary>
        public void Save()
        {
            try
            {
                string fname = CommonData.GetConfigDataPath() + FILE_NAME;
                List<string> lines = new List<string>();
                lines.Add(VERSION_STRING);

                foreach (Item item in this.m_Items)
                {
                    lines.Add(item.GetLine());
                }
                System.IO.File.WriteAllLines(fname, lines.ToArray(), Encoding.Unicode);
            }
            catch { }
        }

        public bool Load()
        {
            try
            {
                // Cleared first, so a missing file or a wrong header leaves the list empty rather
                // than holding old entries.
                m_Items.Clear();
                string fname = CommonData.GetConfigDataPath() + FILE_NAME;
                if (!System.IO.File.Exists(fname)) { return false; }
                string[] lines = System.IO.File.ReadAllLines(fname, Encoding.Unicode);
                if (lines == null || lines.Length < 1) { return false; }
                // A file whose first line is not exactly the version string is rejected as a
                // whole.
                if (lines[0].Trim() != VERSION_STRING) { return false; }
                foreach (string key in lines)
                {
                    // Skips the header line; lines that fail to parse are dropped without error.
                    if (key != VERSION_STRING)
                    {
                        Item item = new Item();
                        if (item.SetFromString(key)) { m_Items.Add(item); }
                    }
                }
                Sort();
                return true;
            }
            catch { return false; }
        }
        public bool Add(EpgImportChannelRelations list)
        {
            // Sorting first makes FindItem valid for the whole loop. New items are collected and
            // appended only afterwards, so the order stays sorted while the loop searches.
            if (!m_bSorted) { Sort(); }
            List<Item> add = new List<Item>();
            foreach (Item item1 in list.m_Items)
            {
                var item2 = FindItem(item1.m_XmlID, item1.m_EpgAlias);
                // An existing pair of source and alias keeps its place but takes the incoming
                // channel id and name.
                if (item2 == null) { add.Add(item1); } else { item2.SetValues(item1.m_ChannelID, item1.m_ChannelName); }
            }
            m_Items.AddRange(add.ToArray());
            m_bSorted = false;
            return true;
        }

        /// <summary>
        /// Returns the bare alias when no other item shares it; otherwise returns the "id"::"alias"
        /// form so the source can be told apart.
        /// </summary>
        public string GetAliasForChannel(Channel ch)
        {
            Item first = FindItemForChannel(ch);
            if (first == null) { return null; }
            bool more = false;
            foreach (Item item in m_Items)
            {
                if (item.m_EpgAlias == first.m_EpgAlias && item != first) { more = true;  break;}
            }
            if (!more) { return first.m_EpgAlias; }
            return first.GetXmlIdAndAlias();
        }

        /// <summary>
        /// Adds a relation for an imported source and alias that is not yet known. The channel is
        /// looked up by the alias name, and the channel id is assigned only if a channel is found.
        /// </summary>
        public void AddUnknowImportedChannelIfNeed(XmlID xml, string aliesname)
        {
            if (FindItem(xml, aliesname) != null) { return; }
            Item temp = new Item();
            temp.m_EpgAlias = aliesname;
            temp.m_XmlID = xml;
            temp.m_ChannelName = "";
            Channel ch = ChannelList._m.FindChannel(-1, aliesname);
            if (ch != null) { temp.m_ChannelID = ch.UniqueId; }
            m_Items.Add(temp);
            m_bSorted = false;
        }

        private Item FindItem(XmlID xml, string aliesname)
        {
            if (!m_bSorted) { Sort(); }   
            g_FindItem.m_XmlID = xml;
            g_FindItem.m_EpgAlias = aliesname;
            // A negative result means there is no exact match on both alias and source id.
            int pos = m_Items.BinarySearch(g_FindItem, g_FindItem);
            if (pos < 0) { return null; }
            return m_Items[pos];

        }
        public Channel GetChannelForAlies(XmlID xml, string aliesname)
        {
            var ret = FindItem(xml, aliesname);
            if (ret==null) { return null; }
            return ret.GetChannel();
            
        }

        /// <summary>
        /// Lists every alias in sorted order and qualifies any alias equal to its neighbour with
        /// its source id, e.g. (x1, a), (x2, a), (x1, b) give "x1"::"a", "x2"::"a", b.
        /// </summary>
        public List<string> GetEpgAliasList()
        {    
            if (!m_bSorted) { Sort(); }
            List<string> add = new List<string>();
            foreach (Item item in m_Items)
            {
                add.Add(item.m_EpgAlias);
            }
            for (int i = 1; i < add.Count; i++)
            {
                // Compares the stored aliases rather than the list entries, because the entries
                // may already have been rewritten.
                if (m_Items[i - 1].m_EpgAlias == m_Items[i].m_EpgAlias)
                {
                    add[i] = m_Items[i].m_XmlID.AddXmlID(add[i]);
                    add[i-1] = m_Items[i-1].m_XmlID.AddXmlID(add[i-1]);
                }
            }
            return add;
        }
        /// <summary>
        /// After an M3U import, applies each transponder's logo and EPG alias to the imported
        /// channel with the same URL, using the source id taken from the XMLTV link.
        /// </summary>
        public void IUpdateXmlTvAfterM3uImport_Update(M3uFileParser.FileInfo M3uFileInfo)
        {
            if (M3uFileInfo == null || string.IsNullOrEmpty(M3uFileInfo.XmlTVLink)) { return; }
            List<Item> Add = new List<Item>();
            bool ch = false;
            XmlID xml = new XmlID(M3uFileInfo.XmlTVLink);
            foreach(M3uFileParser.TransponderInfo item in M3uFileInfo.Transponder)
            {
                if (!string.IsNullOrEmpty(item.LogoName)||!string.IsNullOrEmpty(item.EpgAlias))
                {
                    Channel current =null;
                    foreach (Channel ch2 in M3uFileInfo.ResultList)
                    {
                        // Only the first channel with a matching URL is used.
                        if (ch2.m_Url == item.Url)
                        {
                            current = ch2;
                            break;
                        }
                    }
                    if (current != null)
                    {
                        if (!string.IsNullOrEmpty(item.LogoName))
                        {
                            Logo._m.SetValue(current, item.LogoName);
                            ch = true;
                        }
                        if (!string.IsNullOrEmpty(item.EpgAlias))
                        {
                          
                            // An existing relation for this source and alias is left unchanged;
                            // only a missing one is created, pointing at the imported channel.
                            var edit = FindItem(xml, item.EpgAlias);
                            if (edit == null)
                            {
                                edit = new Item();
                                edit.m_ChannelID = current.UniqueId;
                                edit.m_ChannelName = "";
                                edit.m_EpgAlias = item.EpgAlias;
                                edit.m_XmlID = xml;
                                Add.Add(edit);
                            }
                        }
                    }
                }
            }
            // New items are appended after the loop, so searches inside the loop see only the
            // earlier sorted list.
            if (Add.Count > 0)
            {
                m_Items.AddRange(Add.ToArray());
                m_bSorted = false; 
            }
            // Logos are saved only if one was set; this method does not save the relations.
            if (ch) { Logo._m.Save(); }
        }

    }
}
