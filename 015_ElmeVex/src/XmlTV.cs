/*
 * Reads XMLTV-style XML from a file or a string, keys its channel elements by id in m_Channels,
 * and attaches each programme element to its channel, keeping each channel's list sorted.
 * ParseFromFile and FromString load the document and call ParseXMLTV. If anything throws, IsValid
 * stays false. An optional progress form is moved from its value at construction up to a given
 * maximum. Import feeds parsed documents from a path into EpgStorage, while GetChannelRelations
 * and GetCChannel link display names to channels the application already knows.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using ElmeVex.Tree;
using ElmeVex.Epg;
using IEpg = ElmeVex.Epg.IEpgChannel;

namespace ElmeVex
{
    /// <summary>
    /// XML TV parser
    /// </summary>
    public partial class XmlTV
    {
        #region members
        /// <summary>XmlDocument class instance, which contain document XML</summary>
        protected XmlDocument m_xml;
        /// <summary>XML document parsed successfully</summary>
        protected bool        m_valid;
        /// <summary>
        /// Optional progress form; when null, every progress update in the parse is skipped.
        /// </summary>
        protected XmlTVProgressForm m_progress;
        /// <summary>
        /// Progress value where the programme pass starts counting from; it is reset after the
        /// channel pass.
        /// </summary>
        protected int m_minProgress;
        /// <summary>
        /// Progress value the form is left at when ParseXMLTV finishes.
        /// </summary>
        protected int m_maxProgress;

        /// <summary>Hashtable of the XMLTV Channels</summary>
        public Hashtable m_Channels = new Hashtable(); // XmlTVChannel
        /// <summary>FileName parsed</summary>
        public string FileName = "";
        #endregion

        #region XmlTV creation
        /// <summary>
        /// Leaves m_progress null, so this parse reports no progress.
        /// </summary>
        protected XmlTV(string filename)
        {
            FileName = filename; 
        }

        protected XmlTV(XmlTVProgressForm inProgress, int inMaxProgress, string filename)
        {
            m_progress = inProgress;
            // Takes the form's current value as the lower bound, so this parse only fills the
            // range from there up to inMaxProgress.
            if (m_progress != null) m_minProgress = m_progress.Progress; else m_minProgress = 0;
            m_maxProgress = inMaxProgress;
            FileName = filename; 
        }
        /// <summary>
        /// Creating a new instance of class parser from File
        /// </summary>
        /// <param name="xmlFileName">Xml file name</param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public static XmlTV FromFile(string xmlFileName, XmlTVProgressForm progress, int maxProgress)
        {
            // Parse errors do not propagate from here; callers must check IsValid on the returned
            // instance.
            XmlTV xmlTV = new XmlTV(progress, maxProgress, xmlFileName);
            xmlTV.ParseFromFile(xmlFileName);
            return xmlTV;
        }

        /// <summary>
        /// Creating a new instance of class parser from File
        /// </summary>
        /// <param name="xmlFileName">Xml file name</param>
        /// <returns></returns>
        public static XmlTV FromFile(string xmlFileName)
        {
            XmlTV xmlTV = new XmlTV(xmlFileName);
            xmlTV.ParseFromFile(xmlFileName);
            return xmlTV;
        }

        /// <summary>
        /// Creating a new instance of class parser from xml string
        /// </summary>
        /// <param name="xml">XML document text </param>
        /// <returns>parsed XmlTV instance</returns>
        public static XmlTV FromString(string xml)
        {
            // The XML text itself is passed as the constructor's filename argument, so FileName
            // holds the document text here.
            XmlTV xmlDoc = new XmlTV(xml);
            try
            {
                xmlDoc.m_xml = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the document are not
                // fetched.
                xmlDoc.m_xml.XmlResolver = null;
                xmlDoc.m_xml.LoadXml(xml);
                xmlDoc.ParseXMLTV();
                // Set only once parsing completes; an exception leaves it false, though m_Channels
                // may already be partly filled.
                xmlDoc.m_valid = true;
            }
            catch (Exception)
            {
                xmlDoc.m_valid = false;
            }
            return xmlDoc;
        }

        /// <summary>
        /// Adds EpgImportChannelRelations._m first, then passes each channel's display name,
        /// converted to string, to AddUnknowImportedChannelIfNeed under an XmlID built from
        /// xmlName.
        /// </summary>
        public EpgImportChannelRelations GetChannelRelations(string xmlName)
        {
            EpgImportChannelRelations.XmlID xmlID = new EpgImportChannelRelations.XmlID(xmlName);
            EpgImportChannelRelations channelRelations = new EpgImportChannelRelations();
            channelRelations.Add(EpgImportChannelRelations._m);
            foreach (XmlTVChannel xmlTVChannel in this.m_Channels.Values)
            {
                channelRelations.AddUnknowImportedChannelIfNeed(xmlID, (string)xmlTVChannel.m_DisplayName);
            }
            return channelRelations;
        }
        #endregion

        #region client functions
        /// <summary>
        /// Writes dt's own fields as yyyyMMddHHmmss, then a space, a sign and an hhmm offset taken
        /// from the difference between dt's local-time conversion and dt. For example, a shift of
        /// +2 hours gives the suffix " +0200" and a shift of -5:30 gives " -0530"; a zero shift
        /// gets "+".
        /// </summary>
        public static string WriteTime(DateTime dt)
        {
            DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime(dt);
            TimeSpan delta = localTime - dt;
            return string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00} {6}{7:00}{8:00}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, delta.Ticks >= 0L ? "+" : "-", Math.Abs(delta.Hours), Math.Abs(delta.Minutes));
        }
        #endregion

        #region private functions
        /// <summary>
        /// Parse Multi Language string
        /// </summary>
        /// <param name="nodeList">node list of elements</param>
        /// <param name="tagName">Multi Language tag name</param>
        /// <returns>MultiLanguageString</returns>
        protected MultiLanguageString ParseMultiLanguageString(XmlNodeList nodeList, string tagName)
        {
            return this.ParseMultiLanguageString(nodeList, tagName, false);
        }

        /// <summary>
        /// Builds one entry per language from the elements named tagName among nodeList. For
        /// example, &lt;title lang="en_GB"&gt;News&lt;/title&gt; stores FromWeb("News") under "en".
        /// When a_taginner is set, the text of each child element is appended after a space.
        /// </summary>
        protected MultiLanguageString ParseMultiLanguageString(XmlNodeList nodeList, string tagName, bool a_taginner)
        {
            MultiLanguageString mlstr = new MultiLanguageString();
            foreach (XmlNode node in nodeList)
            {
                // Only the node name is lowercased, so tagName must be passed in lowercase to
                // match.
                if (node.Name.ToLower() == tagName)
                {
                    XmlAttribute langAttr = node.Attributes["lang"];
                    // Uses the first two letters of the lang attribute, lowercased; a missing
                    // attribute or one shorter than two characters falls back to the key "det".
                    string lang = (langAttr != null && langAttr.Value.Length>=2) ? langAttr.Value.Substring(0, 2).ToLower() : "det";
                    // Takes only the first child's value; an element with no children contributes
                    // an empty string.
                    string value = (node.FirstChild != null) ? node.FirstChild.Value : "";
                    if (a_taginner)
                    {
                        foreach (XmlNode n in node.ChildNodes)
                        {
                            value += " " + ((n.FirstChild != null) ? n.FirstChild.Value : "");
                        }
                    }
                    // A second element with the same language key overwrites the earlier one.
                    mlstr[lang] = EpgStorage.FromWeb(value);
                }
            }
            return mlstr;
        }

        /// <summary>
        /// Load and parse the XML file
        /// </summary>
        protected void ParseFromFile(string xmlFileName)
        {
            try
            {
                m_xml = new XmlDocument();
                m_xml.XmlResolver = null;
                // Any load or parse exception is caught below and only marks the instance invalid.
                m_xml.Load(xmlFileName);
                this.ParseXMLTV();
                m_valid = true;
            }
            catch (Exception)
            {
                m_valid = false;
            }
        }

        /// <summary>
        /// Works in three passes: collect channels, attach programmes, then repair stop times that
        /// are not after their start. Channels are gathered from the whole document first, so
        /// programmes may appear before their channel element.
        /// </summary>
        protected void ParseXMLTV()
        {
            XmlNodeList channels = m_xml.GetElementsByTagName("channel");
            if (channels != null)
            {
                foreach (XmlNode chNode in channels)
                {
                    // getting channel ID
                    XmlAttribute attrId = (XmlAttribute)chNode.Attributes["id"];
                    // Channels without an id attribute are dropped.
                    if (attrId == null) continue;
                    string sid = attrId.Value;
                    MultiLanguageString sname = ParseMultiLanguageString(chNode.ChildNodes, "display-name");
                    // A channel with no display-name, or whose name converts to an empty string,
                    // is not registered, and its programmes are skipped later.
                    if ((sname.Values.Count <= 0) || ((string)sname=="")) continue;
                    // create channel
                    XmlTVChannel xmlTVChannel = new XmlTVChannel();
                    xmlTVChannel.m_DisplayName = sname; // setup name

                    // add channel
                    m_Channels[sid] = xmlTVChannel;                    
                }
            }
            if (m_progress != null)
            {
                // The channel pass counts as one step; the new value becomes the base for the
                // programme pass.
                ++m_progress.Progress;
                m_minProgress = m_progress.Progress;
            }
            // get tv programmi list
            XmlNodeList programmes = m_xml.GetElementsByTagName("programme");
            if (programmes != null)
            {
                int si = 0;
                XmlTVProgramme.IXmlTVProgrammeComparer xmlTVProgrammeComparer = new XmlTVProgramme.IXmlTVProgrammeComparer();
                foreach (XmlNode node in programmes)
                {
                    XmlAttribute ch = node.Attributes["channel"];
                    if (ch == null) continue;
                    XmlTVChannel xmlTVChannel = (XmlTVChannel)m_Channels[ch.Value];
                    // Programmes naming an unknown channel are skipped and do not advance
                    // progress.
                    if (xmlTVChannel == null) continue;
                    
                    XmlAttribute startNodeAttr = node.Attributes["start"];
                    if (startNodeAttr == null) continue;
                    XmlAttribute stopNodeAttr = node.Attributes["stop"];
                    // A missing stop reuses start, giving a zero-length programme that the final
                    // pass repairs.
                    if (stopNodeAttr == null) stopNodeAttr = startNodeAttr;
                    // An exception here, such as an unreadable time, discards only this programme;
                    // it still advances progress.
                    try
                    {
                        XmlTVProgramme xmlTVProgramme = new XmlTVProgramme();
                        // times
                        xmlTVProgramme.m_start = xmlTVChannel.ReadTime(startNodeAttr.Value);
                        xmlTVProgramme.m_stop = xmlTVChannel.ReadTime(stopNodeAttr.Value);
                        // names
                        xmlTVProgramme.m_title = ParseMultiLanguageString(node.ChildNodes, "title");

                        xmlTVProgramme.m_description = ParseMultiLanguageString(node.ChildNodes, "desc");
                        // category
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "category"),true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "category", true),true);
                        // A date element is read with the channel's time parser; failures are
                        // swallowed, so a bad date never drops the programme.
                        string strIf = (string)ParseMultiLanguageString(node.ChildNodes,"date");
                        if (strIf != null)
                        {
                            try
                            {
                                DateTime dateTime = xmlTVChannel.ReadTime(strIf);
                                xmlTVProgramme.m_description.Add(dateTime.ToString(), true);
                            }
                            catch (Exception) { }
                        }
                        // credits
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "director"),true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "actor"),true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "writer"),true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "adapter"),true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "producer"),true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "composer"),true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "editor", true), true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "presenter", true), true);
                        // country, numbers
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "country"), true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "length"), true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "last-chance"), true);
                        xmlTVProgramme.m_description.Add(ParseMultiLanguageString(node.ChildNodes, "premiere"), true);
                        // add on to list
                        int findIndex = xmlTVChannel.m_Programmes.BinarySearch(xmlTVProgramme, xmlTVProgrammeComparer);
                        // A negative result is the complement of the insertion point, so inserting
                        // there keeps m_Programmes ordered by the comparer; an equal item found
                        // directly is inserted before the match.
                        if (findIndex < 0) findIndex = ~findIndex;
                        xmlTVChannel.m_Programmes.Insert(findIndex, xmlTVProgramme);
                    }
                    catch (Exception) {}
                    if (m_progress != null)
                    {
                        ++si;
                        // Multiplication comes before division to keep the integer precision. For
                        // example, with a base of 10, a maximum of 50 and 200 programmes, the 50th
                        // counted programme gives 10 + 50*40/200 = 20.
                        m_progress.Progress = m_minProgress + si * (m_maxProgress - m_minProgress) / programmes.Count;
                    }
                }
            }
            foreach (string sid in m_Channels.Keys)
            {
                XmlTVChannel xmlTVChannel = (XmlTVChannel)m_Channels[sid];
                for (int i = 0; i < xmlTVChannel.m_Programmes.Count; ++i)
                {
                    XmlTVProgramme xmlTVProgramme = (XmlTVProgramme)xmlTVChannel.m_Programmes[i];
                    // Relies on each list being sorted, so the next entry is the following
                    // programme on the channel.
                    if (xmlTVProgramme.m_stop > xmlTVProgramme.m_start) continue;
                    // fix stop
                    if (i < xmlTVChannel.m_Programmes.Count - 1)
                    {
                        XmlTVProgramme nextXmlTVProgramme = (XmlTVProgramme)xmlTVChannel.m_Programmes[i + 1];
                        // The stop is set to the next programme's start, even if that start is
                        // also not after this one.
                        xmlTVProgramme.m_stop = nextXmlTVProgramme.m_start;
                    }
                    else
                    {
                        // The last programme on a channel ends at midnight after its start day;
                        // for example, a start at 23:00 gets a stop of 00:00 the next day.
                        xmlTVProgramme.m_stop = new DateTime(xmlTVProgramme.m_start.Year, xmlTVProgramme.m_start.Month, xmlTVProgramme.m_start.Day).AddDays(1.0);
                    }
                }
            }
            // Leaves the form at the maximum even when programmes were skipped.
            if (m_progress != null) m_progress.Progress = this.m_maxProgress;
        }
        #endregion

        #region properties
        /// <summary>
        /// Doclumen with XmlTV programmes
        /// </summary>
        public bool IsValid
        {
            // False until a load and full parse have succeeded.
            get { return m_valid; }
        }
        #endregion        

        /// <summary>
        /// The caption is trimmed, then looked up in the current tree, and only a node of type
        /// Channel is accepted. Otherwise TreeManager._m.GetChild is tried, and null comes back if
        /// both fail.
        /// </summary>
        public IEpg GetCChannel(string caption)
        {
            ITree tree = TreeManager._m.GetCurrentTree();
            IEpg cChannel = null;
            caption = caption.Trim();
            if (tree != null)
            {
                ChannelTreeNode treeNode = tree.GetChild(0, caption);
                if (treeNode != null && treeNode.Type == ChannelTreeNode.EType.Channel)
                    cChannel = treeNode.GetChannel();
            }
            if (cChannel == null)
            {
                cChannel = TreeManager._m.GetChild(0, caption);
            }
            return cChannel;
        }


        /// <summary>
        /// A directory that passes JtvFolder.IsCorrectJtv is read with FromJTV. Any other directory
        /// has its top-level files parsed one by one, and any other path is parsed as a single
        /// file. Exceptions are swallowed per item, so one bad file does not stop the rest.
        /// </summary>
        public static void Import(object sender, string file_name)
        {
            if (Directory.Exists(file_name))
            {
                if (JtvFolder.IsCorrectJtv(file_name))
                {
                    try
                    {
                        XmlTV xmlTV = XmlTV.FromJTV(file_name,null,0);
                        EpgStorage._m.AddXmlTV(null, xmlTV, null, 0, false,false);
                    }
                    catch { }
                }
                else
                {
                    foreach (string f in Directory.GetFiles(file_name))
                    {
                        try
                        {
                            // Subdirectories are not searched; only files directly inside the
                            // folder are parsed.
                            XmlTV xmlTV = XmlTV.FromFile(f);
                            if (xmlTV.IsValid)
                            {
                                EpgStorage._m.AddXmlTV(null, xmlTV, null, 0, false, false);
                            }
                        }
                        catch { }
                    }
                }
            }
            else
            {
                try
                {
                    XmlTV xmlTV = XmlTV.FromFile(file_name);
                    if (xmlTV.IsValid)
                    {
                        EpgStorage._m.AddXmlTV(null, xmlTV, null, 0, false,false);
                    }
                }
                catch { }
            }

        }
    }
}
