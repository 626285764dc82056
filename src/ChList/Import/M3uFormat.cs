/*
 * Reads M3U playlists into imported channel entries and writes IPTV channels of a tree back out as
 * an M3U file. LoadM3uChannelInfoFromFile does all parsing: it walks the lines, fills one
 * CM3uChannelInfo per URL line from the #EXTINF and option lines before it, and appends it to the
 * caller's list. Attributes on the #EXTM3U header are first read into a template entry, and
 * CreateDefaultChannelInfo copies them into every new entry. win32_IsM3uFileName,
 * LoadM3uTransponders and ReadChannelsFromM3u wrap that parser for file detection, transponder
 * lists and conversion to engine channels. M3uFileInfo collects the XMLTV links found in the
 * header and, in the wrappers, the parsed entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using NoPCL;
using ExchangeHub;
using PritaRio;
using Tools;
using ChannelListLib;

namespace ChList.Import
{
    public class M3uFormat
    {
        /// <summary>
        /// Per-file results shared between the parser and its callers; the parser adds to
        /// XmlTVLinks, and the wrappers store the parsed entries in Links.
        /// </summary>
        public class M3uFileInfo
        {
            /// <summary>
            /// Set to the parsed entry list by LoadM3uTransponders and by ReadChannelsFromM3u after
            /// a successful load.
            /// </summary>
            public List<BaseImportedChannel> Links = null;
            public List<BaseTypes.Channel> ResultList = null;
            /// <summary>
            /// Links are appended and never cleared here, so parsing twice into the same instance
            /// accumulates them.
            /// </summary>
            public List<string> XmlTVLinks = new List<string>();
            public string ListCaption = "";
        }

        /// <summary>
        /// True only for a .m3u or .m3u8 name (case-insensitive) whose content parses into at least
        /// one entry; IsUdpPressent reports whether any entry URL passes MyUrl.IsIptvUrl.
        /// </summary>
        public static bool win32_IsM3uFileName(string fname, out bool IsUdpPressent)
        {
            IsUdpPressent = false;

            if (string.IsNullOrEmpty(fname)) return false;


            string ext = CfgString.ToLower(Path.GetExtension(fname));
            if (ext != ".m3u" && ext != ".m3u8") return false;

            List<BaseImportedChannel> list = new List<BaseImportedChannel>();
            var fileInfo = new M3uFileInfo();

            // A full parse serves as the content check: codepage 1252 is passed for encoding
            // detection, entries default to TV, no base URL is given, and the collected file info
            // is discarded.
            if (!LoadM3uChannelInfoFromFile(list, NoPCL.API.Owner.File_FromUri(fname), 1252, fileInfo, true, null)) return false;
            if (list.Count == 0) return false;

            foreach (var ch in list)
            {
                if (MyUrl.IsIptvUrl(ch.Url))
                {
                    IsUdpPressent = true;
                }
            }

            return true;
        }
        //=============================================================
        static string TakeStrParameterLow(string line, string param_name_low)
        {
            // The search runs on a lowercased copy, but the value is cut from the original line,
            // so it keeps its case; a match at index 0 is ignored, and an absent parameter yields
            // "".
            string res = "";
            string prefix = param_name_low + "=";


            int ic = Tools.CfgString.ToLower(line).IndexOf(prefix);
            if (ic > 0)
            {
                res = line.Substring(ic + prefix.Length);

                //есть вариант когда после параметра есть слеш:tvg-id="Перец;3sat"
                //но для myiptv это не важно - это для прог
                //могли быть проблемы с tvg-name="asd,asd"

                if (res.Length < 1) return "";
                // A quoted value ends at the next quote, so tvg-name="A, B" gives A, B; with no
                // closing quote, the leading quote and the rest of the line are kept.
                if (res[0] == '\"')
                {
                    ic = res.IndexOf('\"', 1);
                    if (ic >= 0) res = res.Substring(1, ic - 1);
                }
                else
                {
                    // An unquoted value ends at the first space or comma, whichever comes first:
                    // tvg-shift=2,Name gives "2".
                    ic = res.IndexOf(' ');
                    if (ic < 0) ic = res.Length;

                    int ic2 = res.IndexOf(',');
                    if (ic2 < 0) ic2 = res.Length;

                    ic = Math.Min(ic, ic2);

                    res = res.Substring(0, ic);
                }
            }

            return res;
        }

        //==============================================================
        static bool IsGoodForExport(Node n)
        {
            // Only channel nodes with an IPTV tuner type are written to or counted for M3U export.
            return n.Type == Node.EType.Channel && n.Channel.m_TunerType == BaseTypes.ETunerTypes.IPTV;
        }

        //==============================================================
        static string GetStringForM3u(string s)
        {
            // Values containing a space are wrapped in double quotes; quotes inside the value are
            // not escaped.
            if (s.IndexOf(' ') < 0) return s;
            return "\"" + s + "\"";
        }

        //==============================================================
        public static bool IsGoodForExportToM3u(ChannelTree tree)
        {
            // Stops at the first exportable node.
            foreach (Node n in tree)
            {
                if (IsGoodForExport(n)) return true;
            }
            return false;
        }
        //==============================================================
        public static bool ExportToM3u(ChannelTree tree, string fname)
        {
            // Writes the #EXTM3U header, then two lines per IPTV channel: an #EXTINF line with
            // optional attributes and the caption after the comma, followed by the URL. Example:
            // #EXTINF:-1 tvg-name="Some Name" tvg-shift=2 ,Caption. Any exception, including a
            // write failure, returns false.
            try
            {
                List<string> adv_lines_list = new List<string>();
                adv_lines_list.Add("#EXTM3U");
                foreach (Node n in tree)
                {
                    if (IsGoodForExport(n))
                    {
                        string sInfo = "#EXTINF:-1 ";
                        BaseTypes.Channel ch = n.Channel;

                        //tvg-logo="" url-tvg="" tvg-shift="2" group-title="" tvg-rec="" aspect-ratio="" catchup-source="" catchup-shif=""


                        if (ch.m_EpgAlias != null)
                        {
                            sInfo += "tvg-name=" + GetStringForM3u(ch.m_EpgAlias.GetLinkNameForM3uExport()) + " ";
                        }
                        if (ch.m_EpgShift.Ticks != 0)
                        {
                            // The shift is written as whole hours, truncated: a 90-minute shift is
                            // written as 1.
                            sInfo += "tvg-shift=" + ((int)ch.m_EpgShift.TotalHours) + " ";
                        }

                        sInfo += "," + ch.m_Caption;

                        adv_lines_list.Add(sInfo);
                        adv_lines_list.Add(ch.m_Url);
                    }
                }
                // With Encoding.UTF8, File.WriteAllLines writes a byte order mark before the text.
                File.WriteAllLines(fname, adv_lines_list.ToArray(), System.Text.Encoding.UTF8);
                return true;
            }
            catch { return false; }
        }



        static string[] SplitOneLineM3u(string line)
        {
            string[] lines = line.Split(new char[] {'#'});
            List<string> sout = new List<string>();
            foreach (var s in lines)
            {
                int ind = s.IndexOf("://");
                string wholePart = s;
                if (ind > 0)
                {
                    // Searches backward from the "://" position. If no space precedes the URL, the
                    // whole piece is kept as one '#' line.
                    ind = s.LastIndexOf(' ', ind);
                    if (ind > 0)
                    {
                        sout.Add("#" + s.Substring(0, ind));
                        sout.Add(s.Substring(ind + 1));
                        wholePart = null;
                    }
                }
                if (!string.IsNullOrEmpty(wholePart)) sout.Add("#" + wholePart.Trim());
            }
            return sout.ToArray();
        }


        /// <summary>
        /// Decides where the channel name starts by looking at the text between the first two
        /// commas. If that text holds a known attribute, the attributes come after the first comma,
        /// so the name follows the last comma. Example: -1,tvg-name="X" group-title="News",My
        /// Channel yields Last, and the name becomes "My Channel".
        /// </summary>
        static EСommaMode DetectCommaMode(string line)
        {
            //#EXTINF:0,My channel
            //#EXTINF:0 group-title="", asd,asd;as,as,as,;;afkjj 
            int ic1 = line.IndexOf(',');
            if (ic1 < 0) return EСommaMode.NormalFirst;
            int ic2 = line.IndexOf(',', ic1 + 1);
            if (ic2 < 0) return EСommaMode.NormalFirst;

            string s = line.Substring(ic1 + 1, ic2 - ic1 - 1).ToLower();
            string[] pars = new string[] { "group-title", "group-name", "parent-code", "tvg-name", "tvg-id", "tvg-chno", "epg-id", "tvg-logo", "tvg-rec" };
            foreach (string pa in pars)
            {
                if (s.IndexOf(pa + "=") >= 0) return EСommaMode.Last;
            }
            return EСommaMode.NormalFirst;
        }
        /// <summary>
        /// Unknow means the mode is not yet detected; it is resolved on the first #EXTINF line and
        /// then reused for the rest of the file.
        /// </summary>
        enum EСommaMode
        {
            Unknow, Last, NormalFirst
        }

        /// <summary>
        /// In Last mode, returns the last comma; otherwise returns the first comma outside double
        /// quotes. For tvg-name="A, B",Name that is the comma before Name. Returns -1 when none is
        /// found.
        /// </summary>
        static int FindСommaInM3uLine(string line, ref EСommaMode commaMode)
        {
            if (commaMode == EСommaMode.Unknow)
            {
                commaMode = DetectCommaMode(line);
            }

            if (commaMode == EСommaMode.Last) return line.LastIndexOf(',');

            int len = line.Length;
            bool isQuote = false;
            for (int ic = 0; ic < len; ic++)
            {
                char c = line[ic];
                if (c == '\"')
                {
                    isQuote = !isQuote;
                }
                else if (c == ',' && !isQuote) return ic;
            }
            return -1;
        }


        public static bool LoadM3uChannelInfoFromFile(List<BaseImportedChannel> list, PclFile file, int codepage, M3uFileInfo M3uFileInfo, bool defIsTV, string m3uUrlOrNull)
        {
            // The list is cleared first, so a failed or empty load never leaves old entries in it.
            list.Clear();
            EСommaMode commaMode = EСommaMode.Unknow;

            if (file == null) return false;
            if (!file.IsExists()) return false;

            // The encoding is chosen from the given codepage and the file's long name before any
            // line is read.
            Encoding Enc = CommonImport.DetectTextEncoding(codepage, file.GetLongFileName());

            string[] lines = null;
            try
            {
                lines = file.ReadAllLines(Enc);
            }
            catch { }

            // A read failure is swallowed and reported as false.
            if (lines == null) return false;

            // A single line longer than 50 characters that starts with #extm3u and contains
            // #EXTINF after position 0 is treated as a whole playlist written on one line.
            if (lines.Length == 1 && lines[0].Length > 50 && CfgString.ToLower(lines[0].Substring(0, 7)) == "#extm3u" && lines[0].IndexOf("#EXTINF") > 0)
            {
                lines = SplitOneLineM3u(lines[0]);
            }

            // ch is the entry being built. ch_html holds header-level defaults that each new entry
            // starts from.
            CM3uChannelInfo ch = new CM3uChannelInfo(defIsTV);

            bool workInSection = false;
            // group is not reset per entry: an #EXTINF without a group attribute inherits the
            // group from the last group line or group attribute seen.
            string group = "";


            CM3uChannelInfo ch_html = new CM3uChannelInfo(defIsTV);

            foreach (string line in lines)
            {
                try
                {
                    if (!workInSection)
                    {
                        {
                            // The first #EXTINF opens the section and is not skipped, so the same
                            // line goes on to be parsed as a channel below.
                            if (line.Length >= 8 && CfgString.ToUpper(line.Substring(0, 8)) == "#EXTINF:")
                            {
                                workInSection = true;
                            }
                            else
                            {
                                // обрабатываем header

                                if (line.Length >= 7 && CfgString.ToLower(line.Substring(0, 7)) == "#extm3u") // for custom playlists loaded from xmltv.xmltv urls
                                {
                                    // The #EXTM3U header opens the section. Its attributes, such
                                    // as tvg-shift and catchup, go into the template, and its
                                    // XMLTV links go into M3uFileInfo.
                                    workInSection = true;
                                    ReadExtPropertiesFromLine(ch_html, line, line);
                                    if (M3uFileInfo != null)
                                    {
                                        // url-tvg may hold several comma-separated links:
                                        // url-tvg="a.xml.gz, b.xml" yields two items, each
                                        // trimmed.
                                        string tvgUrl = TakeStrParameterLow(line, "url-tvg");
                                        var ar = tvgUrl.Split(new char[] { ',' });
                                        foreach (string ss in ar)
                                        {
                                            string url = ss.Trim();
                                            if (!string.IsNullOrEmpty(url))
                                            {
                                                // When an item contains url-epg= followed later by a
                                                // space, only the text between them is kept. Without
                                                // a trailing space, the item is kept whole.
                                                int k = url.IndexOf("url-epg=");
                                                if (k >= 0)
                                                {
                                                    k += "url-epg=".Length;
                                                    int l = url.IndexOf(' ', k);
                                                    if (l > 0)
                                                    {
                                                        url = url.Substring(k, l - k);
                                                    }
                                                }
                                                try
                                                {
                                                    string ext = CfgString.ToLower(Path.GetExtension(url));
                                                    int chk = ext.IndexOf('?');
                                                    if (chk > 0)
                                                    {
                                                        ext = ext.Substring(0, chk);
                                                    }

                                                    if (ext != ".zip" && ext != ".gz" && ext != ".xml" && ext != ".xmltv" && ext != "")
                                                    {
                                                        url = "";
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    CPC.UILog.Log("LoadM3uChannelInfoFromFile Crash!: " + ex.ToString());
                                                    url = "";
                                                }

                                                if (!string.IsNullOrEmpty(url))
                                                {
                                                    M3uFileInfo.XmlTVLinks.Add(url);
                                                }
                                            }
                                        }
                                    }
                                    // The pending entry is rebuilt from the template, so the first
                                    // channel gets the header defaults.
                                    ch = CreateDefaultChannelInfo(ch_html, defIsTV);
                                }


                                // Every line before the section starts, and the header itself,
                                // ends here.
                                continue;
                            }
                        }
                    }


                    // #EXTREM and #EXTGRP set both the current entry's group and the carried
                    // group, so placed before an #EXTINF they still apply through group.
                    if (line.Length >= 7 && CfgString.ToUpper(line.Substring(0, 7)) == "#EXTREM")
                    {
                        group = line.Substring(7).Trim();
                        ch.Group = new BaseImportedGroup(group);
                        continue;
                    }

                    if (line.Length >= 8 && CfgString.ToUpper(line.Substring(0, 8)) == "#EXTGRP:")
                    {
                        group = line.Substring(8).Trim();
                        ch.Group = new BaseImportedGroup(group);
                        continue;
                    }

                    if (line.Length >= 11 && CfgString.ToUpper(line.Substring(0, 11)) == "#EXTVLCOPT:")
                    {
                        //#EXTVLCOPT:http-user-agent=Mozilla/5.0 (iPhone; CPU iPhone OS 9_3_5 like Mac OS X) AppleWebKit/601.1 (KHTML, like Gecko) CriOS/47.0.2526.107 Mobile/13G36 Safari/601.1.46
                        int optionPos = CfgString.ToLower(line).IndexOf("http-user-agent=");
                        // A match at position 0 is impossible after the tag, so optionPos > 0 only rules
                        // out a missing option.
                        if (optionPos > 0)
                        {
                            // The user agent is taken to the end of the line, and the surrounding
                            // quotes are removed only when both ends carry one.
                            ch.UserAgent = line.Substring(optionPos + "http-user-agent=".Length).Trim();
                            //хз когда в квотах а когда нет может быть 
                            if (ch.UserAgent.Length > 1 && ch.UserAgent[0] == '\"' && ch.UserAgent[ch.UserAgent.Length - 1] == '\"')
                            {
                                ch.UserAgent = ch.UserAgent.Substring(1, ch.UserAgent.Length - 2);
                            }


                            // Copying the agent into the template makes every later entry inherit
                            // it. The referrer below applies only to the current entry, because
                            // CreateDefaultChannelInfo does not copy it.
                            ch_html.UserAgent = ch.UserAgent;
                        }
                        else
                        {
                            optionPos = CfgString.ToLower(line).IndexOf("http-referrer=");
                            if (optionPos > 0)
                            {
                                ch.HttpReferrer = line.Substring(optionPos + "http-referrer=".Length).Trim(); ;
                                if (ch.HttpReferrer.Length > 1 && (ch.HttpReferrer[0] == '\"' || ch.HttpReferrer[ch.HttpReferrer.Length - 1] == '\"'))
                                {
                                    ch.HttpReferrer = ch.HttpReferrer.Substring(1, ch.HttpReferrer.Length - 2);
                                }
                            }
                        }
                        continue;
                    }

                    // An #EXT-X-VERSION tag marks an HLS media playlist rather than a channel
                    // list, so the whole load is abandoned with an empty list.
                    if (line.Length >= 15 && CfgString.ToUpper(line.Substring(0, 15)) == "#EXT-X-VERSION:")
                    {
                        list.Clear(); return false;
                    }

                    // Other '#' lines are ignored. A line that does not start with '#' and has at
                    // least 7 characters is tried as a URL, resolved with the playlist URL when
                    // one is given.
                    if (line.Length < 8 || CfgString.ToUpper(line.Substring(0, 8)) != "#EXTINF:")
                    {
                        if (line.Length >= 7 && line[0] != '#')
                        {
                            string url = MyUrl.TryGetUrlFlexy(line, m3uUrlOrNull);
                            if (!string.IsNullOrEmpty(url))
                            {
                                ch.Url = url;
                                // The finished entry is stored, and a fresh one is started. A
                                // second URL line after the same #EXTINF therefore becomes an
                                // entry without that #EXTINF's name or attributes.
                                list.Add(ch);
                                ch = CreateDefaultChannelInfo(ch_html, defIsTV);
                            }
                        }
                        continue;
                    }


                    // Each #EXTINF starts from the template and discards whatever was set on the
                    // pending entry. A group set earlier survives only through the group variable.
                    ch = CreateDefaultChannelInfo(ch_html, defIsTV);

                    string nfo = line.Substring(8).Trim();
                    string nfoLow = nfo.ToLower();

                    // A comma at position 0 takes the else branch: for ",Name" the whole text,
                    // comma included, becomes the name.
                    int ic = FindСommaInM3uLine(nfo, ref commaMode);
                    if (ic > 0)
                    {
                        // The channel number comes from SafeToInt over the info text. Negative
                        // results, such as the usual -1 duration, are clamped to 0.
                        ch.ChannelNumber = MyStrings.SafeToInt(nfo);
                        if (ch.ChannelNumber < 0) ch.ChannelNumber = 0;

                        ch.Name = nfo.Substring(ic + 1).Trim();
                    }
                    else
                    {
                        ch.Name = nfo;
                    }

                    // Attribute values are read from the full line, while some presence checks
                    // inside use only the text after the tag.
                    ReadExtPropertiesFromLine(ch, line, nfo);

                    // Group attribute priority is group-title, then group-name, then a quoted
                    // groups; with none present, the carried group is kept.
                    if (nfoLow.ToLower().IndexOf("group-title=") >= 0)
                    {
                        group = TakeStrParameterLow(line, "group-title");
                    }
                    else if (nfoLow.IndexOf("group-name=") >= 0)
                    {
                        group = TakeStrParameterLow(line, "group-name");
                    }
                    else if (nfoLow.IndexOf("groups=\"") >= 0)
                    {
                        group = TakeStrParameterLow(line, "groups");
                    }

                    ch.Group = new BaseImportedGroup(group);

                    ch.IsAdult = nfoLow.LastIndexOf("parent-code=") >= 0;

                    // tvg-chno, when present, overrides the number read before the comma. epg-id
                    // is used only when tvg-id is empty.
                    ch.EpgAliasTvgName = TakeStrParameterLow(line, "tvg-name").Trim();
                    ch.EpgAliasTvgID = TakeStrParameterLow(line, "tvg-id").Trim();
                    string chn = TakeStrParameterLow(line, "tvg-chno").Trim();
                    if (!string.IsNullOrEmpty(chn)) ch.ChannelNumber = MyStrings.SafeToInt(chn);
                    if (string.IsNullOrEmpty(ch.EpgAliasTvgID)) ch.EpgAliasTvgID = TakeStrParameterLow(line, "epg-id");
                    ch.IconUrl = TakeStrParameterLow(line, "tvg-logo");
                    int iRecDays = MyStrings.SafeToInt(TakeStrParameterLow(line, "tvg-rec"));
                    // tvg-rec in days overrides any archive depth that ReadExtPropertiesFromLine
                    // derived. A zero or unparsable value leaves that depth unchanged.
                    if (iRecDays != 0)
                    {
                        ch.ArchiveRecordTime = TimeSpan.FromDays((double)iRecDays);
                    }

                    continue;

                }
                catch
                {
                    // Any exception on a line aborts the load with false, and the entries already
                    // added stay in the list.
                    return false;
                }
            }


            // True even when no entry was found; callers check the count themselves.
            return true;
        }
        /// <summary>
        /// Fills the shared stream options of an entry. It is called with the header line for the
        /// template and with each #EXTINF line for a channel. Archive depth attributes are checked
        /// in a fixed order, and the later one wins: arc-timeshift (hours), timeshift (hours),
        /// catchup-time (seconds), catchup-days (days). A value of "0" for any of them turns
        /// catchup off.
        /// </summary>
        static void ReadExtPropertiesFromLine(CM3uChannelInfo ch, string line, string extinfo)
        {

            string sTvShift = TakeStrParameterLow(line, "tvg-shift");
            if (!string.IsNullOrEmpty(sTvShift))
            {
                // tvg-shift is taken as whole hours, so tvg-shift=-3 gives minus three hours.
                ch.EpgShift2 = TimeSpan.FromHours((double)MyStrings.SafeToInt(sTvShift));
            }

            if (line.IndexOf("catchup=") >= 0 || line.IndexOf("catchup-type=") >= 0)
            {
                string sCat = TakeStrParameterLow(line, "catchup");
                if (string.IsNullOrEmpty(sCat)) sCat = TakeStrParameterLow(line, "catchup-type");
                if (!string.IsNullOrEmpty(sCat))
                {
                    // The match is case-sensitive on the value, and an unlisted value leaves the
                    // catchup type as it was.
                    switch (sCat)
                    {
                        case "append":
                            ch.CatchupType = BaseTypes.ECatchupType.DefaultAppend;
                            break;
                        case "default":
                            ch.CatchupType = BaseTypes.ECatchupType.Default;
                            break;
                        case "shift":
                            ch.CatchupType = BaseTypes.ECatchupType.Shift;
                            break;
                        case "xc":
                            ch.CatchupType = BaseTypes.ECatchupType.XTREAMCODES;
                            break;
                        case "flussonic":
                        case "fs":
                            ch.CatchupType = BaseTypes.ECatchupType.Flussonic;
                            break;
                        case "flussonic-ts":
                            ch.CatchupType = BaseTypes.ECatchupType.Flussonic_TS;
                            break;
                    }
                }
            }



            if (extinfo.IndexOf("arc-timeshift=") >= 0)
            {
                string ss = TakeStrParameterLow(line, "arc-timeshift");

                if (ss == "0") ch.CatchupType = BaseTypes.ECatchupType.None;

                ch.ArchiveRecordTime = TimeSpan.FromHours((double)MyStrings.SafeToInt(ss));
            }
            // "timeshift=" also matches inside arc-timeshift=, so arc-timeshift=3 runs both
            // blocks, and each sets three hours.
            if (extinfo.IndexOf("timeshift=") >= 0)
            {
                string ss = TakeStrParameterLow(line, "timeshift");
                if (ss == "0") ch.CatchupType = BaseTypes.ECatchupType.None;
                ch.ArchiveRecordTime = TimeSpan.FromHours((double)MyStrings.SafeToInt(ss));
            }
            if (extinfo.IndexOf("catchup-time=") >= 0)
            {
                string ss = TakeStrParameterLow(line, "catchup-time");
                if (ss == "0") ch.CatchupType = BaseTypes.ECatchupType.None;
                // catchup-time is in seconds: 86400 gives one day.
                ch.ArchiveRecordTime = TimeSpan.FromSeconds((double)MyStrings.SafeToInt(ss));
            }
            if (extinfo.IndexOf("catchup-days=") >= 0)
            {
                string ss = TakeStrParameterLow(line, "catchup-days");
                if (ss == "0") ch.CatchupType = BaseTypes.ECatchupType.None;
                ch.ArchiveRecordTime = TimeSpan.FromDays((double)MyStrings.SafeToInt(ss));
            }

            if (extinfo.IndexOf("catchup-source=") >= 0)
            {
                ch.CatchupSource = TakeStrParameterLow(line, "catchup-source");
            }

            if (extinfo.IndexOf("aspect-ratio=") >= 0)
            {
                string sRatio = TakeStrParameterLow(line, "aspect-ratio");
                if (!string.IsNullOrEmpty(sRatio))
                {
                    // "16:9" gives Ratio(16, 9), with each part cast to byte. Without a colon,
                    // only "free" and "none" are recognised.
                    int ic = sRatio.IndexOf(':');
                    if (ic > 0)
                    {
                        ch.Ratio = new BaseTypes.Ratio((byte)MyStrings.SafeToInt(sRatio.Substring(0, ic)), (byte)MyStrings.SafeToInt(sRatio.Substring(ic + 1)));
                    }
                    else
                    {
                        sRatio = CfgString.ToLower(sRatio);
                        if (sRatio == "free")
                        {
                            ch.Ratio = BaseTypes.Ratio.FreeRatio();
                        }
                        else if (sRatio == "none")
                        {
                            ch.Ratio = BaseTypes.Ratio.Unknow();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An imported M3U entry carrying the EPG alias, shift, catchup and HTTP header values that
        /// the parser reads, applied when it is converted to an engine channel.
        /// </summary>
        public class CM3uChannelInfo : BaseImportedChannel
        {
            public string EpgAliasTvgName = "";
            public string EpgAliasTvgID = "";
            /// <summary>
            /// MinValue marks that no tvg-shift was given, so conversion falls back to the
            /// provider's shift.
            /// </summary>
            public TimeSpan EpgShift2 = TimeSpan.MinValue;

            public string CatchupSource = "";

            public string UserAgent = "";
            public string HttpReferrer = "";

            public CM3uChannelInfo(bool defIsTV) 
            {
                IsTV = defIsTV;
            }

            /// <summary>
            /// Builds the base channel, then adds the catchup source, user agent and referrer when
            /// they are set. The EPG alias source is reset to None, and when alias import is on,
            /// the alias is chosen as follows: tvg-name and tvg-id give (tvg-name, tvg-id); only
            /// tvg-name gives (Name, tvg-name); only tvg-id gives (Name, tvg-id); neither gives no
            /// alias.
            /// </summary>
            public override BaseTypes.Channel GetAsEngineChannel(int index, BaseTypes.ChannelID chID, ConvertParams p)
            {
                bool bNeedImportEpgAlias = p.IsNeedImportEpgAlias;

                BaseTypes.Channel ch = base.GetAsEngineChannel(index, chID, p);
                if (!string.IsNullOrEmpty(CatchupSource))
                {
                    if (ch.m_TextDescription == null)
                    {
                        ch.m_TextDescription = new BaseTypes.ChannelDescription();
                    }
                    ch.m_TextDescription.m_CatchupSource = CatchupSource;
                }

                if (!string.IsNullOrEmpty(UserAgent))
                {
                    ch.m_IptvUserAgent = UserAgent;
                }
                if (!string.IsNullOrEmpty(HttpReferrer))
                {
                    ch.m_IptvReferer = HttpReferrer;
                }


                ch.EpgAliasSourceType = BaseTypes.EChangesSourceType.None;

                if (bNeedImportEpgAlias)
                {
                    // With no tvg-shift, the provider shift is used. A resulting zero shift, or a
                    // shift the user changed, leaves the channel's shift as it was.
                    TimeSpan eshift = (this.EpgShift2 == TimeSpan.MinValue) ? p.ProviderEpgShift : this.EpgShift2;
                    if (!ch.IsUserChangedFlag(BaseTypes.EUserChangedFlags.EpgShift) && eshift != TimeSpan.Zero)
                    {
                        ch.m_EpgShift = eshift;
                    }

                    if (this.EpgAliasTvgID != "" && this.EpgAliasTvgName != "")
                    {
                        ch.SetEpgAlias(BaseTypes.EChangesSourceType.ChannelList, new BaseTypes.EpgAlias(p.EpgFileID, this.EpgAliasTvgName, this.EpgAliasTvgID));
                    }
                    else if (this.EpgAliasTvgID == "" && this.EpgAliasTvgName != "")
                    {
                        ch.SetEpgAlias(BaseTypes.EChangesSourceType.ChannelList, new BaseTypes.EpgAlias(p.EpgFileID, this.Name, this.EpgAliasTvgName));
                    }
                    else if (this.EpgAliasTvgID != "" && this.EpgAliasTvgName == "")
                    {
                        ch.SetEpgAlias(BaseTypes.EChangesSourceType.ChannelList, new BaseTypes.EpgAlias(p.EpgFileID, this.Name, this.EpgAliasTvgID));
                    }
                }

                // The IPTV ID is built from the device ID, name, URL and group ID, so changing any
                // of these yields a different ID.
                ch.m_ID.SetIptvID(chID.m_DevID.All, this.Name, this.Url, this.Group == null ? null : this.Group.ID, BaseTypes.Channel.EMPTY_SID_VALUE);

                ch.m_ID.m_DevID = chID.m_DevID;

                // Entries grouped under the same name become additional links numbered from 1 in
                // list order. Without such a list, the additional links are cleared.
                if (this.SameNameList != null)
                {
                    ushort linkID = 1;
                    ch.m_AdditionLinks = new List<BaseTypes.AdditionLink>();
                    foreach (var bic in this.SameNameList)
                    {
                        ch.m_AdditionLinks.Add(new BaseTypes.AdditionLink { m_Url = bic.Url, m_ID = linkID++ });
                    }
                }
                else
                {
                    ch.m_AdditionLinks = null;
                }

                return ch;
            }
        }

        /// <summary>
        /// Starts a new entry from the template's EPG shift, catchup, archive depth, user agent and
        /// ratio. Name, group, referrer and EPG IDs start empty.
        /// </summary>
        static CM3uChannelInfo CreateDefaultChannelInfo(CM3uChannelInfo chDef, bool defIsTV)
        {
            var ch = new CM3uChannelInfo(defIsTV) {
        
                EpgShift2 = chDef.EpgShift2,
                CatchupType = chDef.CatchupType,
                CatchupSource = chDef.CatchupSource,
                ArchiveRecordTime = chDef.ArchiveRecordTime,
                UserAgent = chDef.UserAgent,
                Ratio = chDef.Ratio

            };

            return ch;
        }

        /// <summary>
        /// Parses with the provider's codepage, base URL and radio setting, and turns each entry
        /// into a transponder with name, group ID and URL. m3uInfo must not be null, since it
        /// receives the parsed entries.
        /// </summary>
        public static bool LoadM3uTransponders(List<BaseTypes.TransponderInfo> list, PclFile file, M3uFileInfo m3uInfo, Providers.CustomListProvider prov)
        {
            List<BaseImportedChannel> ChList = new List<BaseImportedChannel>();
            if (!LoadM3uChannelInfoFromFile(ChList, file, prov.M3uCodepage, m3uInfo, !prov.m_bImportChannelsAsRadio, prov.GetChannelListM3uUrl())) return false;

            m3uInfo.Links = ChList;

            // The cast holds because the parser adds only CM3uChannelInfo entries.
            foreach (CM3uChannelInfo ch in ChList)
            {
                BaseTypes.TransponderInfo tr = new BaseTypes.TransponderInfo();
                tr.m_ChName = ch.Name;
                tr.m_GroupName = ch.Group == null ? "" : ch.Group.ID;
                tr.m_Url = ch.Url;

                list.Add(tr);
            }


            return true;
        }



        /// <summary>
        /// A failed or empty parse sets bNoFileError and returns null. Otherwise the entries are
        /// converted through CommonImport and, when fileInfo is given, stored in it.
        /// </summary>
        public static List<BaseTypes.Channel> ReadChannelsFromM3u(ImportParams pr, M3uFileInfo fileInfo, Providers.BaseNetProvider prov)
        {

            List<BaseImportedChannel> ChList = new List<BaseImportedChannel>();
            if (!LoadM3uChannelInfoFromFile(ChList, pr.File, pr.Codepage, fileInfo, !pr.bIsRadioChannels, pr.M3uUrl) || ChList.Count < 1)
            {
                pr.bNoFileError = true;
                return null;
            }

            TaskManager._m.m_Log.WriteLine("Imported M3U " + ChList.Count);


            List<BaseTypes.Channel> res = CommonImport.ConvertToProgDVBChannels(ChList, pr, prov);

            TaskManager._m.m_Log.WriteLine("Converted");


            if (fileInfo != null) fileInfo.Links = ChList;

            return res;
        }
    }
}
