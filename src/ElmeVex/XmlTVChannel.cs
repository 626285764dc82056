/*
 * Holds one XMLTV channel's display names and its programme list, and converts XMLTV time stamps
 * into local DateTime values. ReadTime accepts a date, an optional time, and an optional zone
 * given either as a numeric offset or as a name from a fixed table. It throws one generic
 * exception for anything it cannot read. GetCChannel matches the channel to an entry of the
 * current channels tree by display name, and ShiftProgrammesTimes moves every programme by the
 * same amount.
 */
using System;
using System.Collections;

namespace ElmeVex {
    public class XmlTVChannel {
        public MultiLanguageString m_DisplayName;
        /// <summary>
        /// Filled by the XMLTV parser and kept sorted by start time; the parser's stop-time fix-up
        /// depends on that order.
        /// </summary>
        public ArrayList           m_Programmes = new ArrayList();

        /// <summary>
        /// Reads yyyyMMdd, optionally followed by HHmmss and then a zone, subtracts the zone offset
        /// to get UTC, and converts that to the machine's local time. A string of 8 to 13
        /// characters uses midnight and no zone; a 14-character stamp with nothing after it is
        /// taken as UTC.
        /// </summary>
        public DateTime ReadTime(string xmlTVTimeStr) {
            string timeStr = xmlTVTimeStr.Trim();
            if (timeStr.Length >= (4+2+2)) {
                try {
                    double timeZoneCorrection = 0;
                    
                    int xmlTVYear = int.Parse(timeStr.Substring(0, 4));
                    int xmlTVMonth = int.Parse(timeStr.Substring(4, 2));
                    int xmlTVDay = int.Parse(timeStr.Substring(6, 2));

                    // This is only a coarse range check. A day past the end of its month makes the
                    // DateTime constructor throw, which is caught and turned into the generic
                    // exception below.
                    if (xmlTVMonth >= 1 && xmlTVMonth <= 12 && xmlTVDay >= 1 && xmlTVDay <= 31) {
                        int xmlTVHour = 0, xmlTVMin = 0, xmlTVSec = 0;

                        if (timeStr.Length >= (4+2+2+2+2+2)) {
                            timeZoneCorrection = 0;

                            xmlTVHour = int.Parse(timeStr.Substring(8, 2));
                            xmlTVMin = int.Parse(timeStr.Substring(10, 2));
                            xmlTVSec = int.Parse(timeStr.Substring(12, 2));
                            if (timeStr.Length > (4+2+2+2+2+2)) {
                                // The zone is whatever follows the seconds, trimmed and
                                // upper-cased, for example "+0100" or "GMT".
                                string timeZoneStr = timeStr.Substring(4+2+2+2+2+2).Trim().ToUpper();
                                // 5 chars: +1000 | -1000
                                // 3 chars: GMT | UTC
                                int tzSecs;
                                // A name found at the start of the zone text is replaced by its
                                // offset from the parallel TimeZoneValues array. The loop stops at
                                // the first match, so a name listed twice resolves to its earlier
                                // entry. Text that matches no name must already be a number, or
                                // int.Parse throws.
                                for (tzSecs = 0; tzSecs < TimeZoneNames.Length; tzSecs++) {
                                    if (timeZoneStr.StartsWith( TimeZoneNames[tzSecs] ))  {
                                        timeZoneStr = TimeZoneValues[tzSecs];
                                        break;
                                    }
                                }
                                int timeZoneNum = int.Parse(timeZoneStr);
                                // Converts an hhmm number to hours. For -0330 the absolute value
                                // 330 gives 3 + 30/60 = 3.5, which is negated to -3.5, and
                                // subtracting -3.5 hours from the stamp yields UTC. For +0100 the
                                // result is 1.
                                timeZoneCorrection = Math.Abs(timeZoneNum)/100 + (Math.Abs(timeZoneNum)%100)/60.0;
                                if (timeZoneNum < 0) {
                                    timeZoneCorrection = - timeZoneCorrection;
                                }
                            }
                        }
                        
                        DateTime utcTime = (new DateTime(xmlTVYear, xmlTVMonth, xmlTVDay, xmlTVHour, xmlTVMin, xmlTVSec)).AddHours(- timeZoneCorrection);
                        DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime(utcTime);
                        return(localTime);
                    }
                } catch (Exception) {}
            }

            // Reached for strings shorter than eight characters, for a failed month or day check,
            // and for any parse error caught above.
            throw new Exception("Unknown XmlTV time format");
        }

        /// <summary>
        /// Entries must line up one to one with TimeZoneValues; each name is matched as a prefix of
        /// the upper-cased zone text.
        /// </summary>
        protected static string[] TimeZoneNames = {
                                                      "JST", // Asia/Tokyo
                                                      "ACT", "CST", // Australia/Darwin
                                                      "AET", "EST", "NSW", "VIC", // Australia/Sydney
                                                      "BET", // America/Sao_Paulo
                                                      "BST", // Asia/Dhaka
                                                      "CAT", // Africa/Harare
                                                      "CNT", // America/St_Johns
                                                      "CST", // America/Chicago
                                                      "CTT", // Asia/Shanghai
                                                      "ECT", "CET", "MET", //Europe/Paris
                                                      "EET", //Europe/Helsinki
                                                      "EAT", //Africa/Addis_Ababa
                                                      "EST", // America/New_York
                                                      "GMT", "UTC", "WET", "Z", //Europe/London
                                                      "HST", // US/Hawaii
                                                      "IET", // America/Indianapolis
                                                      "IST", // Asia/Kolkata
                                                      "MIT", "PLT", // Pacific/Apia
                                                      "MST", // US/Arizona
                                                      "NET", // Asia/Yerevan
                                                      "NST", // Pacific/Auckland
                                                      "PNT", "MST", // America/Phoenix
                                                      "PRT", // America/Puerto_Rico
                                                      "PST", "CNT", "AGT", // America/Los_Angeles
                                                      "SST", // Pacific/Guadalcanal
                                                      "VST" // Asia/Phnom_Penh
        };
        /// <summary>
        /// The offsets are in the same signed hhmm form that ReadTime parses as a number.
        /// </summary>
        protected static string[] TimeZoneValues = {
                                                       "+0900", // Asia/Tokyo
                                                       "+0930", "+0930", // Australia/Darwin
                                                       "+1000", "+1000", "+1000", "+1000", // Australia/Sydney
                                                       "-0300", // America/Sao_Paulo
                                                       "+0600", // Asia/Dhaka
                                                       "+0200", // Africa/Harare
                                                       "-0330", // America/St_Johns
                                                       "-0600", // America/Chicago
                                                       "+0800", // Asia/Shanghai
                                                       "+0100", "+0100", "+0100", //Europe/Paris
                                                       "+0200", //Europe/Helsinki
                                                       "+0300", //Africa/Addis_Ababa
                                                       "-0500", // America/New_York
                                                       "+0000", "+0000", "+0000", "+0000", //Europe/London
                                                       "-1000", // US/Hawaii
                                                       "-0500", // America/Indianapolis
                                                       "+0530", // Asia/Kolkata
                                                       "-1100", "-1100", // Pacific/Apia
                                                       "-0700", // US/Arizona
                                                       "+0400", // Asia/Yerevan
                                                       "+1200", // Pacific/Auckland
                                                       "-0700", "-0700", // America/Phoenix
                                                       "-0400", // America/Puerto_Rico
                                                       "-0800", "-0600", "-0300", // America/Los_Angeles
                                                       "+1100", // Pacific/Guadalcanal
                                                       "+0700" // Asia/Phnom_Penh
        };

        /// <summary>
        /// Returns null unless a current channels tree exists and its parameters are loaded. With a
        /// loaded tree, a node found by the first-language display name is used only if it is a
        /// channel node. Otherwise ChannelsTreeManager.FindChannel is asked for the same name.
        /// </summary>
        public CChannelInfo GetCChannel() {
            ChannelsTree tree = ChannelsTreeManager._m.GetCurrentTree();
            if (tree != null && tree.m_Parameters.IsLoaded()) {
                ChannelsTreeNode node = tree.FindNode(0, (string)m_DisplayName);
                if (node != null && node.Type == ChannelsTreeNode.EType.Channel) {
                    return node.GetChannel();
                }
                return ChannelsTreeManager._m.FindChannel(0, (string)m_DisplayName);
            }
            return null;
        }

        /// <summary>
        /// Minutes may be negative; because every programme moves by the same amount, the list
        /// stays sorted.
        /// </summary>
        public void ShiftProgrammesTimes(int minutes) {
            foreach (XmlTVProgramme p in m_Programmes) {
                p.m_start = p.m_start.AddMinutes(minutes);
                p.m_stop = p.m_stop.AddMinutes(minutes);
            }
        }
    }
}
