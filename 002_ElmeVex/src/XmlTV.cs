/*
 * Parses an XMLTV document into channels keyed by their id. Each channel holds a list of
 * programmes sorted by start, whose titles and descriptions are per-language strings. A factory
 * method loads the XML from a file or a string, then InitXmlDocument runs three passes: channel
 * nodes first, then programme nodes that name a known channel id, then a pass that repairs stop
 * times that are missing or not after the start. Any exception during loading or parsing leaves
 * IsValid false, but channels and programmes already added stay in m_Channels. When a progress
 * form is given, parsing advances it from its current value up to the caller's maximum.
 */
using System;
using System.Collections;
using System.Xml;

#pragma warning disable 1591

namespace ElmeVex {
    public class XmlTV {
        /// <summary>
        /// Maps the XMLTV channel id attribute to its XmlTVChannel; a later channel node with the
        /// same id replaces the earlier one.
        /// </summary>
        public Hashtable m_Channels = new Hashtable();

       
        protected XmlDocument m_xml;
        protected bool        m_valid;

        /// <summary>
        /// m_minProgress is the form value where the current parsing phase starts, and
        /// m_maxProgress is the value reached when parsing ends.
        /// </summary>
        protected XmlTVProgressForm m_progress;
        protected int m_minProgress;
        protected int m_maxProgress;

        protected XmlTV() {
        }

        protected XmlTV(XmlTVProgressForm progress, int maxProgress) {
            m_progress = progress;
            // Without a form the range starts at 0, and every progress update below is skipped
            // anyway.
            m_minProgress = (progress == null) ? 0 : progress.Progress;
            m_maxProgress = maxProgress;
        }

        public static XmlTV FromFile(string xmlFileName, XmlTVProgressForm progress, int maxProgress) {
            XmlTV xmlTV = new XmlTV(progress, maxProgress);
            xmlTV.InitFile(xmlFileName);
            return(xmlTV);
        }


        public static XmlTV FromFile(string xmlFileName) {
            XmlTV xmlTV = new XmlTV();
            xmlTV.InitFile(xmlFileName);
            return(xmlTV);
        }

        public static XmlTV FromString(string xml) {
            XmlTV xmlTV = new XmlTV();
            try {
                xmlTV.m_xml = new XmlDocument();
                // A null resolver stops the document from fetching external resources such as a
                // referenced DTD.
                xmlTV.m_xml.XmlResolver = null;
                xmlTV.m_xml.LoadXml(xml);
                // InitXmlDocument runs inside the try, so a failure while interpreting the nodes,
                // not only malformed XML, marks the result invalid.
                xmlTV.InitXmlDocument();
                xmlTV.m_valid = true;
            } catch (Exception) {
                xmlTV.m_valid = false;
            }
            return(xmlTV);
        }


        protected void InitFile(string xmlFileName) {
            try {
                m_xml = new XmlDocument();
                m_xml.XmlResolver = null;
                m_xml.Load(xmlFileName);
                // Same rule as for strings: any exception from loading or from InitXmlDocument
                // ends up as IsValid being false.
                InitXmlDocument();
                m_valid = true;
            } catch (Exception) {
                m_valid = false;
            }
        }

        /// <summary>
        /// Builds relations keyed by each channel's display name in its first enumerated language,
        /// with the channel resolved through GetCChannel and a time shift of 0. When two channels
        /// share a display name, only the first one met while enumerating m_Channels is kept.
        /// </summary>
        public XmlTVChannelRelations GetChannelRelations() {
            XmlTVChannelRelations chRels = new XmlTVChannelRelations();
            foreach (XmlTVChannel ch in m_Channels.Values) {
                // m_DisplayName converts implicitly to string here, so the key is one language's
                // display name, not the whole set.
                if (!chRels.Contains(ch.m_DisplayName)) {
                    chRels[ch.m_DisplayName] = ch.GetCChannel();
                    chRels.SetTimeShift(ch.m_DisplayName, 0);
                }
            }
            return(chRels);
        }

        protected MultiLanguageString GetMultiLanguageString(XmlNodeList nodeList, string nodeName) {
            return(GetMultiLanguageString(nodeList, nodeName, false));
        }
        /// <summary>
        /// Collects every child whose lower-cased name equals nodeName into one string per
        /// language. The language key is the first two letters of the lang attribute, lower-cased,
        /// or "" when there is no attribute. A later node in the same language overwrites an
        /// earlier one. A lang value shorter than two characters makes Substring throw.
        /// </summary>
        protected MultiLanguageString GetMultiLanguageString(XmlNodeList nodeList, string nodeName, bool concatDublicatedNodes) {
            MultiLanguageString str = new MultiLanguageString();

            foreach (XmlNode node in nodeList) {
                if (node.Name.ToLower() == nodeName) {
                    XmlAttribute xmllangAttribute = node.Attributes["lang"];
                    string lang = (xmllangAttribute != null)?
                        xmllangAttribute.Value.Substring(0, 2).ToLower()
                        : "";

                    // The node's first child supplies the text. For a text-only element that is
                    // its text node; when the first child is another element, its Value is null.
                    string s = (node.FirstChild != null)? node.FirstChild.Value : "";
                    // With concatenation, each child's own first-child text is appended on a new
                    // line. For example, <star-rating><value>3/5</value></star-rating> yields
                    // "\r\n3/5", while a plain text element gets one empty line added after its
                    // text.
                    if (concatDublicatedNodes) {
                        foreach (XmlNode n in node.ChildNodes) {
                            s += "\r\n" + ((n.FirstChild != null) ? n.FirstChild.Value : "");
                        }
                    }
                    str[ lang ] = EpgStorage.FromWeb(s);
                }
            }
            return(str);
        }

        protected void InitXmlDocument() {
            // Channels are read before programmes so that every programme can be matched to its
            // channel by id, wherever it appears in the file.
            XmlNodeList channelNodeList = m_xml.GetElementsByTagName("channel");
            if (channelNodeList != null) {
                foreach (XmlNode channelNode in channelNodeList) {
                    XmlAttribute idAttribute = channelNode.Attributes["id"];
                    if (idAttribute != null) {
                        string channelId = idAttribute.Value;

                        MultiLanguageString displayNames = GetMultiLanguageString(channelNode.ChildNodes, "display-name");
                        // A channel is kept only if it has at least one display-name entry and its
                        // first-language name is not the empty string.
                        if ((displayNames.Values.Count > 0) && (((string)displayNames) != "")) {
                            XmlTVChannel xmlTVChannel = new XmlTVChannel();
                            xmlTVChannel.m_DisplayName = displayNames;
                            m_Channels[ channelId ] = xmlTVChannel;
                        }
                    }
                }
            }


            // One progress step marks the end of the channel phase; the programme phase then
            // spreads from this new value up to m_maxProgress.
            if (m_progress != null) {
                m_progress.Progress ++;
                m_minProgress = m_progress.Progress;
            }


            XmlNodeList programmeNodeList = m_xml.GetElementsByTagName("programme");
            if (programmeNodeList != null) {
                int j = 0;
                XmlTVProgramme.IXmlTVProgrammeComparer comparer = new XmlTVProgramme.IXmlTVProgrammeComparer();
                foreach (XmlNode programmeNode in programmeNodeList) {
                    XmlAttribute idAttribute = programmeNode.Attributes["channel"];
                    if (idAttribute != null) {
                        XmlTVChannel xmlTVChannel = (XmlTVChannel)m_Channels[ idAttribute.Value ];
                        if (xmlTVChannel != null) {
                            XmlAttribute startAttribute = programmeNode.Attributes["start"];
                            if (startAttribute != null) {
                                XmlAttribute stopAttribute = programmeNode.Attributes["stop"];
                                // A programme without a stop gets its start as its stop, which the
                                // fix-up pass below then replaces.
                                if (stopAttribute == null) {
                                    stopAttribute = startAttribute;
                                }

                                // Any failure while building one programme, such as an unreadable
                                // time, drops only that programme.
                                try {
                                    XmlTVProgramme xmlTVProgramme = new XmlTVProgramme();
                                    xmlTVProgramme.m_start = xmlTVChannel.ReadTime(startAttribute.Value);
                                    xmlTVProgramme.m_stop = xmlTVChannel.ReadTime(stopAttribute.Value);
                                    xmlTVProgramme.m_title = GetMultiLanguageString(programmeNode.ChildNodes, "title");
                                    xmlTVProgramme.m_description = GetMultiLanguageString(programmeNode.ChildNodes, "desc");
                                    // These Add calls append only to languages already present in
                                    // the description. When a programme has no desc element, all
                                    // the extra fields are discarded, and a field in a language
                                    // the description lacks is dropped too.
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "sub-title"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "date", true), true);

                                    // The implicit conversion gives the first language's text, or
                                    // null when the element is absent; text that ReadTime cannot
                                    // parse is silently skipped.
                                    string previouslyShown = GetMultiLanguageString(programmeNode.ChildNodes, "previously-shown");
                                    if (previouslyShown != null) {
                                        try {
                                            DateTime prevShownDate = xmlTVChannel.ReadTime(previouslyShown);
                                            xmlTVProgramme.m_description.Add(prevShownDate.ToString(), true);
                                        } catch (Exception) {}
                                    }

                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "category"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "language"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "length"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "country"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "rating"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "new"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "quality", true), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "star-rating", true), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "live"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "image"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "premiere"), true);
                                    xmlTVProgramme.m_description.Add(GetMultiLanguageString(programmeNode.ChildNodes, "last-chance"), true);

                                    // Inserting at the binary-search position keeps m_Programmes
                                    // ordered by start time. On a miss BinarySearch returns the
                                    // bitwise complement of the insertion index; an equal start
                                    // inserts at the position of the match it found.
                                    int pos = xmlTVChannel.m_Programmes.BinarySearch( xmlTVProgramme, comparer );
                                    if (pos < 0) {
                                        pos = ~pos;
                                    }
                                    xmlTVChannel.m_Programmes.Insert(pos, xmlTVProgramme);
                                } catch (Exception) {
                                }

                                if (m_progress != null) {
                                    j ++;
                                    // Uses integer arithmetic: with min 10, max 90, 400 programme
                                    // nodes and j = 200, the value is 10 + 200*80/400 = 50. j
                                    // counts only programmes with a known channel and a start
                                    // attribute, so the bar may stop short of the maximum here; it
                                    // is set explicitly at the end.
                                    m_progress.Progress = m_minProgress + j * (m_maxProgress - m_minProgress) / programmeNodeList.Count;
                                }
                            }
                        }
                    }
                }
            }

            // Relies on each channel list being sorted. A programme whose stop is not after its
            // start ends when the next programme starts. If it is the last one, it ends at
            // midnight after its start day, so a 23:30 start without a stop ends at 00:00 the next
            // day. If the next programme has the same start, the stop stays equal to the start.
            foreach (string key in m_Channels.Keys) {
                XmlTVChannel channel = (XmlTVChannel)m_Channels[ key ];

                for (int i = 0; i < channel.m_Programmes.Count; i ++) {
                    XmlTVProgramme programme = (XmlTVProgramme)channel.m_Programmes[i];
                    if (programme.m_stop <= programme.m_start) {
                        if (i < (channel.m_Programmes.Count - 1)) {
                            XmlTVProgramme nextProgramme = (XmlTVProgramme)channel.m_Programmes[i+1];
                            programme.m_stop = nextProgramme.m_start;
                        } else {
                            programme.m_stop = (new DateTime(programme.m_start.Year, programme.m_start.Month, programme.m_start.Day)).AddDays(1);
                        }
                    }
                }
            }

            if (m_progress != null) {
                m_progress.Progress = m_maxProgress;
            }
        }

        /// <summary>
        /// True only when the file or string loaded and parsed without an exception.
        /// </summary>
        public bool IsValid { 
            get {
                return(m_valid);
            }
        }

        /// <summary>
        /// Formats dt as yyyyMMddHHmmss plus the local zone offset at that moment, treating dt as
        /// UTC. The "00;00" sections print the hour and minute parts without a minus sign, so the
        /// sign comes only from the explicit argument: an offset of -3:30 gives "-0330" and +2:00
        /// gives "+0200".
        /// </summary>
        public static string WriteTime(DateTime dt) {
            DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime(dt);
            TimeSpan tz = localTime - dt;

            return(string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00} {6}{7:00;00}{8:00;00}",
                dt.Year, dt.Month, dt.Day,
                dt.Hour, dt.Minute, dt.Second,
                (tz.Ticks >= 0)? "+":"-",
                tz.Hours, tz.Minutes
            ));
        }
    }
}
#pragma warning restore 1591
