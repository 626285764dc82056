/*
 * Writes the EPG of a list of channels either as an HTML table with one row per channel or as
 * XMLTV text. Both exporters lock the storage object for the whole write, read each channel's
 * events through Events, which can load them from disk, and escape text through EpgStrings.ToWeb.
 * Exceptions are caught here and not passed on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using BaseTypes;

namespace EPG.Data
{
    public class EpgExport
    {
        static string Fix(string s)
        {
            int pos = s.IndexOf('|');
            if (pos >= 0)
            {
                s = s.Substring(0, pos - 1).TrimEnd();
            }
            return s.Replace("\"", "\\\"").Replace("\n", "\\n");
        }
        /// <summary>
        /// Each channel gets one table row: a caption cell, then one cell per event with the local
        /// start date and time, the duration, and the caption and description in the language
        /// GetDefaultEpgText picks for lngID. The writers are closed in finally, so the file is
        /// released even when an exception stops the write.
        /// </summary>
        public static void ExportToHTML(string fileName, EpgDataStorage magazine, List<EpgChannel> channel_list, LanguageID lngID)
        {

            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                lock (magazine)
                {
                    fs = new FileStream(fileName, System.IO.FileMode.Create);
                    sw = new StreamWriter(fs, Encoding.UTF8);
                    string CodePage = Encoding.UTF8.WebName;

                    sw.WriteLine("<HTML>");
                    sw.WriteLine("<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=" + CodePage + "\">");
                    sw.WriteLine("<BODY>");
                    sw.WriteLine("<TABLE BORDER=1 CELLSPACING=0 CELLPADDING=1 WIDTH=\"100%\">");

                    foreach (EpgChannel chan in channel_list)
                    {
                        sw.WriteLine(" <TR>");
                        // An empty caption is shown as a fixed placeholder text instead of an
                        // empty cell.
                        sw.WriteLine("  <TD><B>" + EpgStrings.ToWeb(chan.OrigenalChannel.m_Caption != "" ? chan.OrigenalChannel.m_Caption : "Unknown channel") + "</B></TD>");

                        foreach (EpgEvent ev in chan.Events)
                        {
                            sw.WriteLine("  <TD VALIGN=TOP>");
                            sw.WriteLine("   <NOBR><B>" + ev.UtcTime.ToLocalTime().ToShortDateString() + "   " + ev.UtcTime.ToLocalTime().ToLongTimeString() + "</NOBR></B><BR>");
                            sw.WriteLine("   <B>" + ev.Duration.ToString() + "</B><BR><BR>");

                            EpgEventText et = ev.GetDefaultEpgText(lngID);
                            sw.WriteLine("   " + EpgStrings.ToWeb(et.Caption) + "<BR><BR>&nbsp;" + EpgStrings.ToWeb(et.Description));


                            sw.WriteLine("  </TD>\n");
                        }
                        sw.WriteLine(" </TR>");
                    }
                    sw.WriteLine("</TABLE>");
                    sw.WriteLine("</HTML>");
                    sw.WriteLine("</BODY>");
                }
            }
            catch
            {
            }
            finally
            {
                if (sw != null)
                    sw.Close();
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Builds the whole document in memory and then writes it in one call. The builder overload
        /// catches its own exceptions, so if it stops early, whatever text it has built by then is
        /// written.
        /// </summary>
        public static void ExportXmlTV(string fileName, EpgDataStorage magazine, List<EpgChannel> channel_list)
        {
            var sw = new StringBuilder();
            ExportXmlTV(sw, magazine, channel_list);
            try
            {
                File.WriteAllText(fileName, sw.ToString(), Encoding.UTF8);
            }
            catch
            { }
        }
        /// <summary>
        /// Writes every channel element first and the programme elements after, as the XMLTV format
        /// orders them. Channels with an empty caption are left out of both passes, so no programme
        /// refers to a channel that was not written.
        /// </summary>
        public static void ExportXmlTV(StringBuilder sw, EpgDataStorage magazine, List<EpgChannel> channel_list)
        {
            try
            {
                lock (magazine)
                {
                    string CodePage = Encoding.UTF8.WebName;

                    sw.AppendFormat("<?xml version=\"1.0\" encoding=\"{0}\"?>\n", CodePage);
                    sw.AppendLine("<!DOCTYPE tv SYSTEM \"xmltv.dtd\">");
                    sw.AppendLine("");
                    sw.AppendLine("<tv generator-info-name=\"MeldaTra\">");
                    for (int i = 0; i < channel_list.Count; i++)
                    {
                        EpgChannel chan = channel_list[i];
                        if (chan.OrigenalChannel.m_Caption == "")
                            continue;
                        // The channel ID string serves as the XMLTV id and is repeated in each
                        // programme's channel attribute.
                        sw.AppendFormat("<channel id=\"{0}\">\n", channel_list[i].OrigenalChannel.m_ID.GetAsString());
                        sw.AppendFormat("<display-name lang=\"en\">{0}</display-name>\n", EpgStrings.ToWeb(chan.OrigenalChannel.m_Caption));
                        sw.AppendLine("</channel>");
                    }
                    sw.AppendLine("");
                    for (int i = 0; i < channel_list.Count; i++)
                    {
                        var c = channel_list[i];
                        string id = channel_list[i].OrigenalChannel.m_ID.GetAsString();
                        if (c.OrigenalChannel.m_Caption == "")
                            continue;
                        foreach (var ev in c.Events)
                        {
                            // The stop time is the start plus the duration, and both are formatted
                            // in UTC.
                            sw.AppendFormat("<programme channel=\"{0}\" start=\"{1}\" stop=\"{2}\">\n", id, 
                                EpgStrings.XmltTV_DateTime2StringUtc(ev.UtcTime), EpgStrings.XmltTV_DateTime2StringUtc(ev.UtcTime + ev.Duration));
                            
                            // Each text entry of the event gives one title, with its key turned
                            // into a language code by GetLanguageID2. Descriptions come in a
                            // second loop, so all titles come before all descriptions, and empty
                            // descriptions are skipped.
                            foreach (uint itID in ev.Strings.Keys)
                            {
                                string cp = ev.Strings[itID].Caption;
                                sw.AppendFormat("<title lang=\"{0}\">{1}</title>\n", new LanguageID(itID).GetLanguageID2(), EpgStrings.ToWeb(cp));
                            }
                            foreach (uint itID in ev.Strings.Keys)
                            {
                                string cp = ev.Strings[itID].Description;
                                if (string.IsNullOrEmpty(cp))
                                    continue;
                                sw.AppendFormat("<desc lang=\"{0}\">{1}</desc>\n", new LanguageID(itID).GetLanguageID2(), EpgStrings.ToWeb(cp));
                            }
                            sw.AppendLine("</programme>");
                        }
                    }
                    sw.AppendLine("</tv>");
                }
            }
            catch
            {
            }
        }
    }
}
