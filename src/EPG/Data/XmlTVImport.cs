/*
 * Imports an XMLTV guide from a stream into an ImportEpgChannelsList. ReadXmlFile wraps the stream
 * in an XML reader and calls ParseXmlTV, which walks the nodes in one forward pass. Channel
 * elements build XmlTvChannel entries in m_Channels; each programme element opens an XmlTVEvent
 * that later title, desc and detail elements fill, and that event goes into its channel's
 * time-sorted list when the next programme starts. After the pass, FixTime fills in missing
 * durations, and the channels or their events are copied into the result list according to the
 * list's Mode. Reader, current programme, channel cache and numbering all live in fields, so an
 * instance parses one stream at a time.
 */
using BaseTypes;
using ExchangeHub;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Tools;

namespace EPG.Data {
    internal class XmlTVImport {
        /// <summary>
        /// Returns the list most recently filled by ReadXmlFile, which is the caller's own import
        /// list once a read has started.
        /// </summary>
        public List<ImportEpgChannel> GetEpgChannelList() {
            return m_ResultList;
        }
        /// <summary>
        /// Channels found during the current parse, keyed by XMLTV channel id. Filled both from
        /// channel elements and, on demand, from programme elements that name an unseen id.
        /// </summary>
        protected Dictionary<string, XmlTvChannel> m_Channels =
            new Dictionary<string, XmlTvChannel>();

        /// <summary>
        /// Zone abbreviations that may follow an XMLTV time; each entry is paired with the offset
        /// at the same index in TimeZoneValues. ReadTime2 takes the first name the zone text starts
        /// with, so the order of entries decides ties.
        /// </summary>
        protected static string[] TimeZoneNames = new string[] {
            "EET" , "BST" , "CEDT", "CEST", "CET" , "EEDT",
            "CXT" , "AWST", "WST" , "ACST", "AEST", "ACDT", "AEDT",
            "NFT"
            ,"HAST","HNY","HADT"
            ,"AKST","HNP","HAY"
            ,"AKDT"
            ,"PST","HNR"
            ,"MST"
            ,"PDT","HAP"
            ,"MDT"
            ,"HNC","CST"
            ,"HAR"
            ,"CDT"
            ,"EST","HAC"
            ,"HNE"
            ,"HAE"
            ,"HNA"
            ,"AST"
            ,"EDT"
            ,"HNT"
            ,"NST"
            ,"ADT"
            ,"HAA"
            ,"NDT"
            ,"HAT"
        };
        /// <summary>
        /// Offsets in the signed hhmm form that ReadTime2 parses, indexed in step with
        /// TimeZoneNames.
        /// </summary>
        protected static string[] TimeZoneValues = new string[] {
            "+0200","+0100","+0200","+0200","+0100","+0300",
            "+0700","+0800","+0800","+0930","+1000","+1030","+1100",
            "+1130",
            "-1000","-0900","-0900",
            "-0900","-0800","-0800",
            "-0800",
            "-0800","-0700",
            "-0700",
            "-0700","-0700",
            "-0600","-0600",
            "-0600","-0600",
            "-0500","-0500",
            "-0500",
            "-0500",
            "-0400",
            "-0400",
            "-0400",
            "-0400",
            "-0330",
            "-0330",
            "-0300",
            "-0300",
            "-0230",
            "-0230"
        };
        protected Stream m_InStream;

        /// <summary>
        /// Reader for the stream being parsed; only set while ReadXmlFile is inside its using block
        /// and reset to null afterwards.
        /// </summary>
        protected XmlReader m_xml;
        /// <summary>
        /// Collects the attributes of the root tv element of the last parsed document, name to
        /// value.
        /// </summary>
        public XmlInfo m_LastXmlInfo;

        private ImportEpgChannelsList m_ResultList = new ImportEpgChannelsList();
        /// <summary>
        /// Id and channel of the last programme lookup, cached so a run of programmes for the same
        /// channel skips the dictionary and list searches.
        /// </summary>
        private string _lastTvChannelID = "";
        /// <summary>
        /// Next number handed to a new XmlTvChannel, stored as its transponder id; ParseXmlTV
        /// resets it to 1 for each file.
        /// </summary>
        private ulong _ChannelNumber = 1;
        private IProgressDisplay m_ProgressDisplay;

        /// <summary>
        /// The progress display may be null, in which case progress calls are skipped.
        /// </summary>
        public XmlTVImport(IProgressDisplay pd) {
            this.m_ProgressDisplay = pd;
        }

        private void RaiseIncProgress() {
            if (this.m_ProgressDisplay != null) {
                this.m_ProgressDisplay.IProgressDisplay_Inc();
            }
        }

        /// <summary>
        /// Parses the stream into importList and returns that same list, or null when any exception
        /// escapes the parse. Progress is initialised to 102 steps: one at the start of ParseXmlTV,
        /// up to 100 as programmes reach more channels, and one at the end.
        /// </summary>
        public ImportEpgChannelsList ReadXmlFile (
                        Stream stream, ImportEpgChannelsList importList) {
            try {
                // The caller's list becomes the result list, so channels are appended to it
                // directly and, in OnlyEvents mode, existing channels are looked up in it.
                m_ResultList = (ImportEpgChannelsList)importList;
                // Clear channels left over from a previous call; without this, events from an
                // earlier file would be merged into this one.
                m_Channels.Clear();

                if (this.m_ProgressDisplay != null) {
                    this.m_ProgressDisplay.IProgressDisplay_Init (102);
                }

                XmlReaderSettings set = new XmlReaderSettings();
                set.IgnoreWhitespace = true;
                this.m_InStream = stream;
                ImportEpgChannelsList has_data = null;
                // The reader and stream wrapper are disposed before returning, and m_xml is
                // cleared so no later call sees a disposed reader.
                using (MySafeStreamReaderForXml r_read = MySafeStreamReaderForXml.FromStream(ref this.m_InStream)) {
                    using (m_xml = MyFileFunctions.CreateXmlReader(r_read)) {
                        // Memory is measured around the parse for the log; the second reading
                        // forces a collection, so the difference is an estimate of what the parse
                        // retained. Both figures are shifted right by 10 to give kilobytes.
                        long m_before=GC.GetTotalMemory(false);
                        // ParseXmlTV returns true when it finishes, so has_data is the filled
                        // result list unless an exception was thrown.
                        has_data=ParseXmlTV(importList)?m_ResultList:null;
                        long m_after = GC.GetTotalMemory(true);
                        TaskManager._m.m_Log.WriteLine(
                            string.Format("mem after readXml {0} KB file size {1}KB", (m_after-m_before)>>10,  r_read.ReadCounter>>10));
                    }
                    m_xml = null;
                }
                return has_data;
            }
            catch (Exception x) {
                ChList.ChannelList.g_Log.WriteLine("ReadXmlFile Excp! " + x.ToString());
                return null;
            }
        }
        private MultiLanguageString ReadMultiLanguageString(string tagName) {
            return this.ReadMultiLanguageString(tagName, false);
        }
        /// <summary>
        /// Adds the current element's text to mlStr under a two-letter language code and reports
        /// whether anything was added. A lang of "de_AT" gives "de"; a missing or one-letter lang
        /// falls back to "en". Text is converted with EpgStrings.FromWeb and trimmed, and empty
        /// text or any exception gives false without adding.
        /// </summary>
        private bool ReadMultiLanguageElement (MultiLanguageString mlStr) {
            try {
                string lang = this.m_xml.GetAttribute ("lang");
                lang = (string.IsNullOrEmpty(lang) || lang.Length < 2) ? "en" : lang.Substring (0, 2);
                string text = this.m_xml.ReadString();
                text = EPG.Data.EpgStrings.FromWeb (text).Trim();
                if ( ! string.IsNullOrEmpty (text)) {
                    mlStr.Add (lang, text);
                    return true;
                }
            }
            catch {
            }
            return false;
        }
        /// <summary>
        /// Reads sibling elements until the first end element and collects the text of every
        /// element named tagName. The name is lowercased before comparing, so tagName must be given
        /// in lower case; errors on a single node are ignored and reading continues.
        /// </summary>
        private MultiLanguageString ReadMultiLanguageString(string tagName, bool includeSubNodes) {
            MultiLanguageString mlStr = new MultiLanguageString();
            while (this.m_xml.Read()) {
                try {
                    if (this.m_xml.NodeType == XmlNodeType.EndElement ) {
                        break; //endtag?
                    }
                    if (this.m_xml.NodeType == XmlNodeType.Element &&
                        CfgString.ToLower (this.m_xml.Name) == tagName) {
                        this.ReadMultiLanguageElement (mlStr);
                    }
                }
                catch {
                }
            }
            return mlStr;
        }
        /// <summary>
        /// Parses an XMLTV time "YYYYMMDD[hhmm[ss]] [zone]" into UTC, returning DateTime.MinValue
        /// for anything shorter than 8 characters, an out-of-range month or day, or any parse or
        /// construction error (such as day 31 in a 30-day month).
        /// </summary>
        public DateTime ReadTime2(string xmlTVTimeStr) {
            xmlTVTimeStr = xmlTVTimeStr.Trim();
            if(xmlTVTimeStr.Length>=8)
            try {
                double timeOffset = 0.0;
                int year  = int.Parse (xmlTVTimeStr.Substring (0, 4));
                int month = int.Parse (xmlTVTimeStr.Substring (4, 2));
                int day   = int.Parse (xmlTVTimeStr.Substring (6, 2));
                if (month > 0 && month <= 12 && day > 0 && day <= 31) {
                    int hour = 0, minute = 0, second = 0;
                    // Hour and minute are read only when at least 12 characters are present;
                    // shorter strings give midnight with no zone offset.
                    if (xmlTVTimeStr.Length >= 12) {
                        timeOffset=0;
                        hour    = int.Parse (xmlTVTimeStr.Substring (8, 2));
                        minute  = int.Parse (xmlTVTimeStr.Substring (10, 2));

                        int timeOffsetZonePos = 0;
                        second  = 0;
                        // Seconds are present only when a digit follows the minutes; the zone text
                        // then starts two characters later, at index 14 instead of 12.
                        if(xmlTVTimeStr.Length >= 14 && char.IsDigit(xmlTVTimeStr[12])){
                            second  = int.Parse (xmlTVTimeStr.Substring (12, 2));
                            timeOffsetZonePos=2;
                        }
                        if (xmlTVTimeStr.Length > 12 + timeOffsetZonePos) {
                            string timeZone = xmlTVTimeStr.Substring (12+timeOffsetZonePos).Trim().ToUpper();
                            int timeOffsetInt = 0;
                            // A zone that is only whitespace leaves the offset at zero.
                            if (timeZone.Length > 0) {
                                Char firstChar = timeZone[0];
                                // Zone text that does not begin with a sign or digit is treated as
                                // an abbreviation and replaced by its numeric offset; if no
                                // abbreviation matches, the int.Parse below throws and the method
                                // returns MinValue.
                                if (firstChar != '-' && firstChar != '+' &&
                                    (firstChar < '0' || firstChar > '9')) {
                                    //EST etc.
                                    for (int i = 0; i < TimeZoneNames.Length; i++) {
                                        if(timeZone.StartsWith(TimeZoneNames[i])){
                                            timeZone = TimeZoneValues[i];
                                            break;
                                        }
                                    }
                                }
                                timeOffsetInt = int.Parse (timeZone);
                            }
                            // Splits the signed hhmm number into fractional hours: "-0330" parses
                            // to -330, 330 / 100 gives 3 by integer division, 330 % 100 gives 30,
                            // 30 / 60.0 gives 0.5, so the offset is 3.5 and then -3.5 after the
                            // sign is restored.
                            timeOffset = Math.Abs(timeOffsetInt) / 100 + Math.Abs(timeOffsetInt) % 100 / 60.0;
                            if (timeOffsetInt < 0) {
                                timeOffset = -timeOffset;
                            }
                        }
                    }

                    DateTime xmlTVDate = new DateTime (year, month, day, hour, minute, second);
                    // Subtracting the offset turns local time into UTC: 12:00 at +0200 becomes
                    // 10:00, and 12:00 at -0330 becomes 15:30.
                    xmlTVDate = xmlTVDate.AddHours(- timeOffset);
                    return xmlTVDate;
                }
            }
            catch {
                return DateTime.MinValue;
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Single forward pass over the document that builds channels and events into m_Channels,
        /// then copies them to the result list and sets importList.Loaded. Programme children are
        /// matched by their position in the stream rather than by nesting: the current programme
        /// stays open until the next programme element or the end of input.
        /// </summary>
        private bool ParseXmlTV (ImportEpgChannelsList importList) {
            // Reset per-parse state so the channel cache and numbering from an earlier file cannot
            // leak into this one.
            _CurrentTvProgramme=null;
            _ChannelNumber=1;
            _lastTvChannel = null;
            _lastTvChannelID = "";

            // Ids of channels that have received at least one programme, used only to drive
            // progress.
            SortedList addedChannels = new SortedList();
            long max_events = 0;
            long max_events_vis_step = 0;
            this.RaiseIncProgress ();

            // Each node of type None uses one of 100 tries, so a reader that keeps failing ends
            // the loop instead of spinning forever; Read returning false ends it normally at end
            // of input.
            int errorCounter = 100;
            while (errorCounter > 0) {
                //stop on network error
                try {
                    if (!m_xml.Read ()) break;
                }
                catch {
                }
                switch (m_xml.NodeType) {
                    case XmlNodeType.None:
                        errorCounter--;
                        m_xml.MoveToElement ();
                        break;
                    case XmlNodeType.Element:
                        string el_name = CfgString.ToLower (m_xml.Name);
                        switch (el_name) {
                            case "tv":
                                m_LastXmlInfo = new XmlInfo ();
                                // In the switch, continue skips to the next node of the outer
                                // while loop rather than leaving the switch.
                                if (!m_xml.HasAttributes) continue;
                                while (m_xml.MoveToNextAttribute ()) {
                                    m_LastXmlInfo.m_DocAttrs[m_xml.Name] = m_xml.Value; //add 
                                }
                                m_xml.MoveToElement ();
                                break;
                            case "channel": {
                                    string chID = m_xml.GetAttribute ("id");
                                    // Channel elements without an id are skipped, and in
                                    // OnlyEvents mode no channels are built from the file because
                                    // events go to channels already in the list.
                                    if (string.IsNullOrEmpty(chID) || importList.Mode == ImportEpgChannelsList.EMode.OnlyEvents)
                                        continue;
                                    //nested <channel>?
                                    String logo = null;
                                    List<string> caption = new List<string> ();
                                    // Reads the channel's children until the first end element,
                                    // keeping every non-empty display-name and the src of the last
                                    // icon.
                                    while (m_xml.Read() && m_xml.NodeType != XmlNodeType.EndElement) {
                                        try {
                                            if (m_xml.NodeType == XmlNodeType.Element) {
                                                if (CfgString.ToLower (m_xml.Name) == "display-name") {
                                                    string text = m_xml.ReadString();
                                                    text = EPG.Data.EpgStrings.FromWeb (text).Trim();
                                                    if ( ! string.IsNullOrEmpty (text) ) {
                                                        caption.Add(text);
                                                    }
                                                }
                                                else if (CfgString.ToLower (m_xml.Name) == "icon") {
                                                    logo= m_xml.GetAttribute ("src");
                                                    m_xml.ReadString();
                                                }
                                            }
                                        }
                                        catch {
                                        }
                                    }
                                    // A channel with no usable display name is not stored; its
                                    // programmes then create a placeholder channel through
                                    // GetChannelByIDForProgram.
                                    if (caption.Count > 0) {
                                        XmlTvChannel li = new XmlTvChannel (chID, _ChannelNumber++);

                                        foreach (string s in caption) {
                                            li.Channel.Captions.Add (s);
                                        }
                                        li.Channel.Xmltv_ChLogo= logo;
                                        // Indexing by id means a repeated channel element replaces
                                        // the earlier entry.
                                        m_Channels[chID] = li;
                                    }
                                }
                                break;
                            case "programme": {
                                    if (importList.Mode == ImportEpgChannelsList.EMode.OnlyChannels)
                                        continue; //use continue to skip to read new lines
                                    string progcChannelID = m_xml.GetAttribute ("channel");
                                    // Null when the programme has no channel id, or in OnlyEvents
                                    // mode when the id is not in the import list; such programmes
                                    // are dropped.
                                    XmlTvChannel virtual_channel=GetChannelByIDForProgram(progcChannelID);
                                    if (virtual_channel != null) {
                                        string startTimeStr = m_xml.GetAttribute ("start");
                                        if (string.IsNullOrEmpty (startTimeStr))
                                            continue;
                                        string stopTimeStr = m_xml.GetAttribute ("stop");
                                        // Progress percentage is the share of known channels that
                                        // have had a programme: 3 of 12 channels gives 25. The
                                        // display is bumped once (and memory collected) each time
                                        // this value rises, however many points it jumps.
                                        addedChannels[progcChannelID] = 0;

                                        if (addedChannels.Count > 0 && m_Channels.Count > 0) {
                                            max_events = addedChannels.Count * 100 / m_Channels.Count;
                                            if (max_events > max_events_vis_step) {
                                                max_events_vis_step = max_events;
                                                GC.Collect ();
                                                this.RaiseIncProgress ();
                                            }
                                        }

                                        //insert prev event and do swap after read this
                                        ApplyCurrentProgram ();
                                        _CurrentTvProgramme = new XmlTVEvent (virtual_channel);
                                        // A start time that fails to parse leaves StartTime at
                                        // MinValue; the stop time is then not read and
                                        // ApplyCurrentProgram will drop the event.
                                        _CurrentTvProgramme.StartTime = this.ReadTime2 (startTimeStr);
                                        if (_CurrentTvProgramme.StartTime != DateTime.MinValue) {
                                            _CurrentTvProgramme.StopTime = string.IsNullOrEmpty (stopTimeStr) ? DateTime.MinValue : this.ReadTime2 (stopTimeStr);
                                        }
                                    }
                                    else {
                                        // A programme for an unwanted channel closes the open one,
                                        // so its title and desc elements are not attached to the
                                        // previous programme.
                                        if (_CurrentTvProgramme != null) {
                                            ApplyCurrentProgram ();
                                            _CurrentTvProgramme = null;
                                        }
                                    }
                                }
                                break;
                            case "title":
                                if (_CurrentTvProgramme != null) {
                                    this.ReadMultiLanguageElement (_CurrentTvProgramme.Caption);
                                }
                                break;
                            case "desc":
                                if (_CurrentTvProgramme != null) {
                                    this.ReadMultiLanguageElement (_CurrentTvProgramme.Description);
                                }
                                break;
                            // These elements are all folded into the technical description under
                            // their own language code.
                            case "category":
                            case "language":
                            case "orig-language":
                            case "length":
                            case "country":
                            case "episode-num":
                            case "video":
                            case "audio":
                            case "stereo":
                            case "previously-shown":
                            case "premiere":
                            case "last-chance":
                            case "subtitles":
                            case "credits":
                            case "sub-title":
                                if (_CurrentTvProgramme != null) {
                                    //friendly strings:
                                    this.ReadMultiLanguageElement (_CurrentTvProgramme.TechnicalDescription);
                                }
                                break;
                            // A date is kept only if it parses as an XMLTV time, and it is always
                            // stored under "en" whatever its lang attribute.
                            case "date":
                                if (_CurrentTvProgramme != null) {
                                    try {
                                        MultiLanguageString value = new MultiLanguageString ();
                                        this.ReadMultiLanguageElement (value);
                                        if (this.ReadTime2((string)value) != DateTime.MinValue) {
                                            _CurrentTvProgramme.TechnicalDescription.Add ("en", (string)value);
                                        }
                                    }
                                    catch (Exception) {
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.XmlDeclaration:
                        break;
                }
            }
            // the last programme has no next one to apply it
            ApplyCurrentProgram ();
            this.RaiseIncProgress();

            // True in OnlyChannels and All modes; in those modes channels are added to the result
            // list, while OnlyEvents only fills events into existing channels.
            bool channelOnly = importList.Mode != ImportEpgChannelsList.EMode.OnlyEvents;

            foreach (XmlTvChannel li in m_Channels.Values) {
                try {
                    // FixTime needs the events sorted by start time, which ApplyCurrentProgram
                    // keeps while inserting.
                    FixTime(li);
                    li.Channel.EpgEvents.AddRange(li.EpgEvents);
                    if (channelOnly) {
                        //event may not be there
                        m_ResultList.Add (li.Channel);
                    }
                    else {
                        //add to existing event
                        if (li.Channel.LinkAlias != null) {
                            // In OnlyEvents mode the events are also copied into each linked
                            // channel that has none yet, so channels that already have events keep
                            // them.
                            foreach (ImportEpgChannel ch in li.Channel.LinkAlias) {
                                if (ch.EpgEvents.Count == 0) {
                                    ch.EpgEvents.AddRange(li.EpgEvents);
                                }
                            }
                        }
                    }
                }
                catch (Exception e) {
                    // A failure on one channel is logged and the remaining channels are still
                    // processed.
                    TaskManager._m.m_Log.WriteLine("Epg import crash: " + e.ToString());
                }
            }

            // After an OnlyEvents import the list counts as fully loaded; OnlyChannels marks only
            // channels as loaded.
            if (importList.Mode == ImportEpgChannelsList.EMode.OnlyEvents) {
                //not all list imported
                importList.Loaded = ImportEpgChannelsList.EMode.All;
            }
            else if (importList.Mode == ImportEpgChannelsList.EMode.OnlyChannels) {
                importList.Loaded = ImportEpgChannelsList.EMode.OnlyChannels; //not loaded events
            }
            else if (importList.Mode == ImportEpgChannelsList.EMode.All) {
                //channels and events
                importList.Loaded = ImportEpgChannelsList.EMode.All;
            }

            GC.Collect();
            return true;
        }
        private XmlTvChannel _lastTvChannel;

        /// <summary>
        /// Collects one programme while its child elements are read. It also compares EpgEvents by
        /// UtcTime, so it serves as the comparer when its event is inserted into the channel's
        /// list.
        /// </summary>
        private class XmlTVEvent : IComparer<EPG.Data.EpgEvent> {
            public XmlTvChannel ParentChannel = null;

            public virtual int Compare (EPG.Data.EpgEvent x, EPG.Data.EpgEvent y) {
                return x.UtcTime.CompareTo (y.UtcTime);
            }

            public DateTime StartTime = DateTime.MinValue;
            public DateTime StopTime = DateTime.MinValue;
            public MultiLanguageString Caption = new MultiLanguageString ();
            public MultiLanguageString Description = new MultiLanguageString ();
            public MultiLanguageString TechnicalDescription = new MultiLanguageString();
            public XmlTVEvent(XmlTvChannel ch) {
                ParentChannel = ch;
            }
            /// <summary>
            /// Builds the EpgEvent with one text entry per caption language. A missing stop time
            /// leaves StopTime at MinValue, so Duration comes out negative and FixTime later fills
            /// it in.
            /// </summary>
            public EPG.Data.EpgEvent GetEpgEvent() {
                EPG.Data.EpgEvent ev = new EPG.Data.EpgEvent ();
                ev.Duration = StopTime - StartTime;
                ev.UtcTime = StartTime;

                // Captions with several languages are enumerated by key; otherwise the single
                // language key is used.
                IEnumerable<UInt32> mlt = Caption.MultiKeys;
                if (mlt != null) {
                    BaseTypes.LanguageID lngID = default(BaseTypes.LanguageID);
                    foreach (UInt32 m in mlt) {
                        lngID.UIntValue=m;
                        this.GetEpgEventAddLng(ev, lngID);
                    }
                }
                else {
                    this.GetEpgEventAddLng (ev, Caption.SingleKey);
                }

                return ev;
            }
            /// <summary>
            /// Stores title, short description and, if present for this language, the technical
            /// description as the event text for lngID. Missing title or description becomes an
            /// empty string; the extended text only appears when TechnicalDescription has the same
            /// language key.
            /// </summary>
            private void GetEpgEventAddLng(EPG.Data.EpgEvent ev, BaseTypes.LanguageID lngID) {
                string title = Caption.GetValue (lngID);
                if (title == null) {
                    title = string.Empty;
                }
                string shdesc = Description.GetValue(lngID);
                if (shdesc == null) {
                    shdesc = string.Empty;
                }
                BaseTypes.EpgEventText ee;
                string extdesc = TechnicalDescription.GetValue(lngID); //lang may not compare to extended text
                if (extdesc == null) {
                    ee = new BaseTypes.EpgEventText(title, shdesc);
                }
                else {
                    ee = new BaseTypes.EpgEventText(title, shdesc, extdesc);
                    ev.SetAdditionDescriptorFlag(); //push flag - ee this has lng exteneded desc
                }
                // Keyed by the raw numeric language value, so a later call for the same key
                // replaces the earlier text.
                ev.Strings[lngID.UIntValue] = ee; //force does not match - may be zh vs zh_CN or en vs en0
            }
        }
        /// <summary>
        /// Pairs an ImportEpgChannel with the events gathered for it during the parse.
        /// </summary>
        protected class XmlTvChannel {
            internal ImportEpgChannel Channel;
            /// <summary>
            /// End time for the last event of the channel; FixTime uses it only when it is not
            /// MinValue.
            /// </summary>
            internal DateTime StopTime = DateTime.MinValue;
            internal List<EPG.Data.EpgEvent> EpgEvents = new List<EPG.Data.EpgEvent>();

            /// <summary>
            /// Creates a new channel for an XMLTV id, using the running channel number as
            /// transponder id with service id 0.
            /// </summary>
            public XmlTvChannel(string xmltvChannelID,ulong number) {
                Channel = new ImportEpgChannel();
                Channel.Xmltv_TvgID = xmltvChannelID;
                Channel.ChannelTypeImage = EImageIndex.VideoFree;
                Channel.ChannelID.m_SID = 0;
                Channel.ChannelID.m_TransponderID = number;
            }
            /// <summary>
            /// Wraps a channel that already exists in the import list, used in OnlyEvents mode so
            /// events attach to that channel.
            /// </summary>
            public XmlTvChannel(ImportEpgChannel ch) {
                Channel=ch;
            }
        }
        /// <summary>
        /// Programme whose child elements are currently being read; null when no programme is open.
        /// </summary>
        private XmlTVEvent _CurrentTvProgramme = null;
        /// <summary>
        /// Inserts the open programme's event into its channel's list at the position that keeps
        /// the list ordered by UtcTime. Events with an unparsed start time are dropped. It must run
        /// before _CurrentTvProgramme is replaced and once after the loop, or the last programme is
        /// lost.
        /// </summary>
        private void ApplyCurrentProgram() {
            if (_CurrentTvProgramme != null) {
                if (_CurrentTvProgramme.StartTime != DateTime.MinValue) {
                    EPG.Data.EpgEvent e1 = _CurrentTvProgramme.GetEpgEvent ();
                    int idx = _CurrentTvProgramme.ParentChannel.EpgEvents.BinarySearch (e1, _CurrentTvProgramme);
                    // BinarySearch returns the bitwise complement of the insertion point when no
                    // equal time exists; an equal time yields its index, and the new event goes in
                    // front of it.
                    if (idx < 0) {
                        idx = ~idx;
                    }
                    _CurrentTvProgramme.ParentChannel.EpgEvents.Insert (idx, e1);
                }
            }
        }

        /// <summary>
        /// Resolves the channel for a programme's channel id, returning null when the programme
        /// should be ignored. The last id and result are cached, including a null result, so
        /// repeated misses are cheap.
        /// </summary>
        private XmlTvChannel GetChannelByIDForProgram(string id){
            if(string.IsNullOrEmpty(id))
                return null;
            if (_lastTvChannelID == id) {
                return _lastTvChannel;
            }
            // In OnlyEvents mode only channels already in the import list are accepted, matched by
            // XMLTV id, and wrapped once in m_Channels.
            if (this.m_ResultList.Mode == ImportEpgChannelsList.EMode.OnlyEvents) {
                ImportEpgChannel prefChannel = ((ImportEpgChannelsList)this.m_ResultList).FindByTvgID (id);
                _lastTvChannelID = id;
                if (prefChannel == null) {
                    return _lastTvChannel=null;
                }
                else {
                    XmlTvChannel chanprovider;
                    if (this.m_Channels.TryGetValue(id, out chanprovider)){
                        return _lastTvChannel = chanprovider;
                    }
                    else {
                        return _lastTvChannel = this.m_Channels[id] = new XmlTvChannel (prefChannel);
                    }
                }
            }
            else {
                // Otherwise any id is accepted; an id with no channel element gets a placeholder
                // named "Unknow channel " plus the id and the next channel number.
                XmlTvChannel li = null;
                this.m_Channels.TryGetValue (id, out li);
                if (li == null) {
                    li = new XmlTvChannel (id, _ChannelNumber++);
                    li.Channel.Captions.Add("Unknow channel " + id);
                    this.m_Channels[id] = li;
                }
                _lastTvChannelID = id;
                return _lastTvChannel=li;
            }
        }
        /// <summary>
        /// Gives every event with zero or negative duration an end time. Relies on the list being
        /// sorted by start time.
        /// </summary>
        private void FixTime (XmlTvChannel channel) {
            for (int i = 0; i < channel.EpgEvents.Count; i++) {
                EPG.Data.EpgEvent e = channel.EpgEvents[i];
                if (e.Duration <= TimeSpan.Zero) {
                    if (i < channel.EpgEvents.Count - 1) {
                        EPG.Data.EpgEvent next = channel.EpgEvents[i + 1];
                        // A non-final event ends where the next one starts.
                        e.Duration = next.UtcTime - e.UtcTime; //must be ok for real prog
                    }
                    else {
                        // The last event ends at the channel's StopTime when one is set, otherwise
                        // at midnight after its start: a start at 22:30 gives a duration of 1.5
                        // hours.
                        if (channel.StopTime != DateTime.MinValue) {
                            e.Duration = channel.StopTime - e.UtcTime;
                        }
                        else {
                            e.Duration = new DateTime (e.UtcTime.Year, e.UtcTime.Month, e.UtcTime.Day).AddDays (1) - e.UtcTime;
                        }
                    }
                }
            }
        }
    }
}
