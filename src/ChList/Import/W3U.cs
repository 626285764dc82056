/*
 * Reads W3U playlists, which are JSON files with root fields, a "groups" array and "stations"
 * arrays, into engine channels. IsW3U decides whether a file is W3U, by extension or by sniffing
 * its text. ReadChannels calls LoadW3uChannelInfo, which walks the JSON tokens, filling W3UInfo
 * from root properties and one W3UChannel per station object. CommonImport then converts the
 * stations, and each W3UChannel adds its referer and user agent to the engine channel. The parser
 * keeps only a level, an object depth and the current group name between tokens, so the group seen
 * most recently before a station closes is the one it gets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NoPCL;
using Tools;
using BaseTypes;
using ExchangeHub;
using ChannelListLib;

namespace ChList.Import
{
    public class W3U
    {
        /// <summary>
        /// Filled only from properties read at root level; any that are absent stay as empty
        /// strings.
        /// </summary>
        public class W3UInfo
        {
            public string Name = "";
            public string Author = "";
            public string Url = "";
        }

        /// <summary>
        /// Moves Root to Groups on a "groups" array and Groups to Channels on a "stations" array.
        /// It moves Channels to Channel on a station object and back on its end. A group object's
        /// end returns Channels to Groups.
        /// </summary>
        enum ELevels
        {
           Root, Groups, Channels, Channel 
        }

        /// <summary>
        /// Any exception, including one from opening or reading the stream, gives false rather than
        /// propagating.
        /// </summary>
        public static bool IsW3U(PclFile file)
        {
            try
            {
                if (file == null) return false;

                string ext = System.IO.Path.GetExtension(file.GetShortFileName2());
                // Files with no extension, or an overlong one taken from a URL, are sniffed by
                // content; others are judged only by a .w3u extension.
                if (ext == "" || ext.Length > 10)
                {
                    bool wasName = false;
                    bool wasUrl = false;
                    bool wasQuote = false;
                    bool wasQuote2 = false;
                    if (file.IsExists())
                    {
                        using (System.IO.Stream fs = file.OpenExistsStreamForRead())
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(fs, System.Text.Encoding.UTF8))
                        {
                            while (!sr.EndOfStream)
                            {
                                // Lowercasing happens before Trim, so a first line of "  {" still
                                // counts as starting with '{'.
                                string s = CfgString.ToLower(sr.ReadLine()).Trim();
                                if (!wasQuote2)
                                {
                                    // Only the first line is checked for '{' at the start; "name"
                                    // and "url" may appear anywhere in the file.
                                    wasQuote = s.IndexOf('{') == 0;
                                    wasQuote2 = true;
                                }
                                if (!wasName)
                                {
                                    wasName = s.IndexOf("\"name\"") >= 0;
                                }
                                if (!wasUrl)
                                {
                                    wasUrl = s.IndexOf("\"url\"") >= 0;
                                }
                                if (wasName && wasUrl && wasQuote)
                                {
                                    return true;
                                }
                            }
                        }
                        // Reached only when the scan finds no match; returning true leaves the
                        // stream closed by using but skips this call.
                        file.AfterCloseLastStream();
                    }
                    return false;
                }

                // The comparison ignores case, so "List.W3U" is accepted without reading its
                // content.
                return CfgString.ToLower(ext) == ".w3u";
            }
            catch
            {
                return false;
            }
        }




        /// <summary>
        /// An empty result is treated like a missing file: bNoFileError is set and null is returned
        /// instead of an empty list.
        /// </summary>
        public static List<BaseTypes.Channel> ReadChannels(ImportParams pr, W3UInfo fileInfo, Providers.BaseNetProvider prov)
        {

            List<BaseImportedChannel> ChList = new List<BaseImportedChannel>();
            if (!LoadW3uChannelInfo(ChList, pr.File, pr.Codepage, fileInfo) || ChList.Count < 1)
            {
                pr.bNoFileError = true;
                return null;
            }

            return CommonImport.ConvertToProgDVBChannels(ChList, pr, prov);
        }

        internal class W3UChannel : BaseImportedChannel
        {
            public string Referer;
            public bool IsHost;

            /// <summary>
            /// Starts from the base conversion and only overwrites the referer and user agent when
            /// this station supplied them; empty strings leave the base values.
            /// </summary>
            public override BaseTypes.Channel GetAsEngineChannel(int index, BaseTypes.ChannelID chID, ConvertParams p)
            {
                var c = base.GetAsEngineChannel(index, chID, p);
                // A "referer" property is applied first and is then replaced by HttpReferrer when
                // that is set.
                if (Referer != null)
                {
                    c.m_IptvReferer = Referer;
                }
                if (!string.IsNullOrEmpty(UserAgent))
                {
                    c.m_IptvUserAgent = UserAgent;
                }
                if (!string.IsNullOrEmpty(HttpReferrer))
                {
                    c.m_IptvReferer = HttpReferrer;
                }
                return c;
            }

            public string UserAgent = "";
            public string HttpReferrer = "";
        }


        /// <summary>
        /// Clears the list first. Returns false only when the file is missing or its text cannot be
        /// read, so a readable file with no stations gives true and an empty list.
        /// </summary>
        static bool LoadW3uChannelInfo(List<BaseImportedChannel> list, PclFile file, int codepage, W3UInfo info)
        {
            list.Clear();

            if (!file.IsExists()) return false;


            string s = null;
            try
            {
                s = file.ReadAllText(Encoding.UTF8);
            }
            catch { }

            if (s == null) return false;

            W3UChannel ch = null;

            JsonReader rdr = new JsonReader(s);

            string currGroup = "";
            // depth counts open JSON objects, including the root one. groupsDepth stays -1 until a
            // "groups" array starts and then remembers the depth at that point.
            int depth = 0;
            int groupsDepth = -1;

            // Level tracks position only as far as the parser needs: groups and stations arrays,
            // then each station object.
            ELevels Level = ELevels.Root;
            try
            {
                bool GoOn = true;
                // Read is called before GoOn is checked, so after an Undefined token one more Read
                // still runs before the loop ends.
                while (rdr.Read() && GoOn)
                {
                    switch (rdr.Token)
                    {
                        case JsonReader.EToken.Undefined:
                            GoOn = false;
                            break;
                        // Quoted and unquoted values share one property switch and are both taken
                        // from rdr.Value.
                        case JsonReader.EToken.NotString:
                        case JsonReader.EToken.String:

                            // Property names are compared lowercased, while array names below must
                            // match exactly.
                            switch (CfgString.ToLower(rdr.PropertyName))
                            {
                                case "name":
                                    switch (Level)
                                    {
                                        case ELevels.Root:
                                            info.Name = rdr.Value;
                                            break;
                                        case ELevels.Channel:
                                            ch.Name = rdr.Value;
                                            break;
                                        case ELevels.Groups:
                                            // The last group name read applies to all stations
                                            // that follow.
                                            currGroup = rdr.Value;
                                            break;
                                    }
                                    break;
                                case "url":
                                    switch (Level)
                                    {
                                        case ELevels.Root:
                                            info.Url = rdr.Value;
                                            break;
                                        case ELevels.Channel:
                                            ch.Url = rdr.Value;
                                            break;
                                    }
                                    break;
                                case "author":
                                    if (Level == ELevels.Root)
                                        info.Author = rdr.Value;
                                    break;
                                case "image":
                                    if (Level == ELevels.Channel)
                                        ch.IconUrl = rdr.Value;
                                    break;
                                case "useragent":
                                    // useragent and referer apply only inside a station object.
                                    if (Level == ELevels.Channel)
                                        ch.UserAgent = rdr.Value;
                                    break;
                                case "referer":
                                    if (Level == ELevels.Channel)
                                        ch.Referer = rdr.Value;
                                    break;
                                case "ishost":
                                    if (Level == ELevels.Channel)
                                    {
                                        // Only the exact text "1" sets IsHost; "true" or "01" give
                                        // false.
                                        ch.IsHost = rdr.Value == "1";
                                    }
                                    break;
                            }

                            break;
                        case JsonReader.EToken.StartArray:
                            switch (rdr.PropertyName)
                            {
                                case "groups":
                                    Level = ELevels.Groups;
                                    groupsDepth = depth;
                                    break;
                                // Unlike "groups", no depth is saved here; returning to Groups
                                // relies on the depth recorded when the groups array began.
                                case "stations":
                                    Level = ELevels.Channels;
                                    break;
                            }
                            break;
                        case JsonReader.EToken.StartObject:
                            // Example: root { groups: [ { name: "A", stations: [ { } ] } ] }. The
                            // root gives depth 1 and groupsDepth 1, the group object 2, and the
                            // station 3. The station's end drops to 2, and the group's end drops
                            // to 1 and restores Groups.
                            depth++;
                            if (Level == ELevels.Channels)
                            {
                                Level = ELevels.Channel;
                                // Nested objects inside a station do not start a new one; the
                                // first EndObject closes it.
                                if (ch == null) ch = new W3UChannel();
                            }
                            break;
                        // End-of-array tokens are ignored, so leaving a level depends only on
                        // object ends and the depth comparison.
                        case JsonReader.EToken.EndObject:
                            depth--;
                            if (Level == ELevels.Channel)
                            {
                                if (ch != null)
                                {
                                    // The group is attached when the station closes, so it uses
                                    // whatever group name was read last at that moment.
                                    ch.Group = new BaseImportedGroup(currGroup);
                                    list.Add(ch);
                                }
                                // Cleared so the next station object in the array allocates a new
                                // W3UChannel instead of overwriting the one just added.
                                ch = null;
                                Level = ELevels.Channels;
                            }
                            else if (Level == ELevels.Channels && depth == groupsDepth)
                            {
                                Level = ELevels.Groups;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A parse failure still returns true, keeping the stations read so far.
                TaskManager._m.m_Log.WriteLine("Crash in import W3u: " + ex.ToString());
            }

            // The caller checks the count, so a file that yields no stations becomes a
            // missing-file error there.
            return true;
        }
    }
}
