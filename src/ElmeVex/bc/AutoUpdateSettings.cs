/*
 * Keeps the auto-update flags, the last update time and the list of XMLTV guide sources, and loads
 * them from and saves them to the program's INI configuration. LoadSettings and SaveSettings use
 * the same "EPG" and "AutoUpdate" sections and the same 1-based numbered keys, so a save followed
 * by a load gives back the same list. The M3U-related methods change m_EpgLinks in memory and then
 * call SaveSettings to keep the file in step. RemoveAllDeadM3uEpgLinks also drops the matching
 * alias links from ChannelList._m.
 */
namespace ElmeVex.bc
{
    using IniFiles;
    using ElmeVex.ChList;
    using ElmeVex.Diseq;
    using System;
    using System.Collections.Generic;

    public class AutoUpdateSettings
    {
        public bool m_bNewVersionNotificationEnabled = true;
        public bool m_bUpdateFilesEnabled = true;
        /// <summary>
        /// Guide sources in INI order; the entry at position i is stored under keys ending in i+1
        /// (see XmlTvSource.Load and Save).
        /// </summary>
        public List<XmlTvSource> m_EpgLinks = new List<XmlTvSource>();
        /// <summary>
        /// DateTime.MinValue means no update time is known; SaveSettings writes it as an empty
        /// string.
        /// </summary>
        public DateTime m_LastUpdateTime = DateTime.MinValue;
        public string m_LastVersionForCheckUpdates;
        /// <summary>
        /// When set, LoadSettings returns before reading LastUpdateTime, so m_LastUpdateTime keeps
        /// whatever value it already had.
        /// </summary>
        public static bool bDebugAutoUpdateDisable = false;

        public void LoadSettings()
        {
            CIniFile ini = new CIniFile(CMyOptions.GetConfigName());
            // Any failure while reading is swallowed by the outer catch. Fields read before the
            // failure keep their new values and the rest stay unchanged.
            try
            {
                // Cleared first so that loading again replaces the list instead of appending to
                // it.
                this.m_EpgLinks.Clear();
                // With no stored count, three slots are tried. Empty slots give null and are
                // skipped, so the list can be shorter than the count.
                int num = ini.ReadInt("EPG", "XmlTVCount", 3);
                for (int i = 0; i < num; i++)
                {
                    XmlTvSource item = XmlTvSource.Load(ini, i);
                    if (item != null)
                    {
                        this.m_EpgLinks.Add(item);
                    }
                }
                this.m_bNewVersionNotificationEnabled = ini.ReadBool("AutoUpdate", "NewVersionNotificationEnabled", true);
                this.m_bUpdateFilesEnabled = ini.ReadBool("AutoUpdate", "UpdateFilesEnabled", true);
                this.m_LastVersionForCheckUpdates = ini.ReadString("AutoUpdate", "LastVersionForCheckUpdates", "");
                if (bDebugAutoUpdateDisable)
                {
                    return;
                }
                string date = ini.ReadString("AutoUpdate", "LastUpdateTime", "");
                // The stored form is 14 digits, yyyyMMddHHmmss. Anything shorter, including the
                // empty string SaveSettings writes for MinValue, means no time.
                if (date.Length < 14)
                {
                    this.m_LastUpdateTime = DateTime.MinValue;
                }
                else
                {
                    try
                    {
                        // Digits 0-3 are the year, followed by two digits each for month, day,
                        // hour, minute and second. A non-digit or an out-of-range part throws, and
                        // the value falls back to MinValue.
                        this.m_LastUpdateTime = new DateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(4, 2)), int.Parse(date.Substring(6, 2)), int.Parse(date.Substring(8, 2)), int.Parse(date.Substring(10, 2)), int.Parse(date.Substring(12, 2)));
                    }
                    catch (Exception)
                    {
                        this.m_LastUpdateTime = DateTime.MinValue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void SaveSettings()
        {
            CIniFile ini = new CIniFile(CMyOptions.GetConfigName());
            // Slots above the written count stay in the file, but LoadSettings never reads past
            // the count.
            ini.WriteInt("EPG", "XmlTVCount", this.m_EpgLinks.Count);
            for (int i = 0; i < this.m_EpgLinks.Count; i++)
            {
                this.m_EpgLinks[i].Save(ini, i);
            }
            ini.WriteBool("AutoUpdate", "NewVersionNotificationEnabled", this.m_bNewVersionNotificationEnabled);
            ini.WriteBool("AutoUpdate", "UpdateFilesEnabled", this.m_bUpdateFilesEnabled);
            ini.WriteString("AutoUpdate", "LastVersionForCheckUpdates", this.m_LastVersionForCheckUpdates);
            // MinValue is written as an empty string, which LoadSettings maps back to MinValue
            // through its length check.
            if (this.m_LastUpdateTime.CompareTo(DateTime.MinValue) != 0)
            {
                ini.WriteString("AutoUpdate", "LastUpdateTime", string.Format("{0:d4}{1:d2}{2:d2}{3:d2}{4:d2}{5:d2}", new object[] { this.m_LastUpdateTime.Year, this.m_LastUpdateTime.Month, this.m_LastUpdateTime.Day, this.m_LastUpdateTime.Hour, this.m_LastUpdateTime.Minute, this.m_LastUpdateTime.Second }));
            }
            else
            {
                ini.WriteString("AutoUpdate", "LastUpdateTime", "");
            }
        }

        /// <summary>
        /// Removes each guide link whose Source is not the URL of a current IPTV source, compared
        /// ignoring case. If importing XMLTV from M3U is off, the set of known sources stays empty,
        /// so every link with a non-empty Source is removed. Links with an empty Source are always
        /// kept.
        /// </summary>
        public void RemoveAllDeadM3uEpgLinks()
        {
            List<string> list = new List<string>();
            if (CMyOptions._m.m_bImportXmlTVFromM3u)
            {
                List<CUrlSource> iptvSources = CManager._m.GetIptvSources();
                for (int i = 0; i < iptvSources.Count; i++)
                {
                    list.Add(iptvSources[i].Url.ToLower());
                }
            }
            bool flag = false;
            for (int j = 0; j < this.m_EpgLinks.Count; j++)
            {
                if (!string.IsNullOrEmpty(this.m_EpgLinks[j].Source) && (list.IndexOf(this.m_EpgLinks[j].Source.ToLower()) < 0))
                {
                    // The alias links for this entry are removed from the channel relations before
                    // the entry itself is dropped.
                    ChannelList._m.m_EpgChannelsRelations.RemoveAllLinksForAlias(this.m_EpgLinks[j].Alias, this.m_EpgLinks[j].Url);
                    this.m_EpgLinks.RemoveAt(j);
                    // Steps back one because RemoveAt shifted the next entry into index j; without
                    // this, that entry would be skipped.
                    j--;
                    flag = true;
                }
            }
            // Saved only when at least one link was removed.
            if (flag)
            {
                this.SaveSettings();
            }
        }

        /// <summary>
        /// Returns the Alias of the first link whose Url equals url ignoring case. Null, empty or
        /// unmatched input gives an empty string.
        /// </summary>
        public string GetAliasForUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return "";
            }
            url = url.ToLower();
            foreach (XmlTvSource source in this.m_EpgLinks)
            {
                if (source.Url.ToLower() == url)
                {
                    return source.Alias;
                }
            }
            return "";
        }

        /// <summary>
        /// Adds a link with an empty alias for an XMLTV url found in an M3U list. It is skipped if
        /// a link already has the same Url or comes from the same source list, both compared
        /// ignoring case. Returns whether it was added, and saves at once when it was.
        /// </summary>
        public bool AddEpgLinkFromM3u(string url, CTransponderListID source)
        {
            foreach (XmlTvSource source2 in this.m_EpgLinks)
            {
                if ((source2.Url.ToLower() == url.ToLower()) || (source2.Source.ToLower() == source.Url.ToLower()))
                {
                    return false;
                }
            }
            XmlTvSource item = new XmlTvSource {
                Url = url,
                Source = source.Url
            };
            this.m_EpgLinks.Add(item);
            this.SaveSettings();
            return true;
        }

        public class XmlTvSource
        {
            public string Alias = "";
            public string Source = "";
            public string Url = "";

            public static AutoUpdateSettings.XmlTvSource Load(CIniFile ini, int num)
            {
                // INI slots are numbered from 1, so index 0 reads XmlTV1, XmlTVSource1 and
                // XmlTVAlias1.
                num++;
                string str = ini.ReadString("EPG", "XmlTV" + num.ToString(), "").Trim();
                // A slot with no URL counts as empty and yields null, which LoadSettings skips.
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                AutoUpdateSettings.XmlTvSource source = new AutoUpdateSettings.XmlTvSource {
                    Url = str,
                    Source = ini.ReadString("EPG", "XmlTVSource" + num.ToString(), "").Trim(),
                    Alias = ini.ReadString("EPG", "XmlTVAlias" + num.ToString(), "").Trim()
                };
                return source;
            }

            public void Save(CIniFile ini, int num)
            {
                num++;
                // Values are written as they are; Load trims them when reading them back.
                ini.WriteString("EPG", "XmlTV" + num.ToString(), this.Url);
                ini.WriteString("EPG", "XmlTVSource" + num.ToString(), this.Source);
                ini.WriteString("EPG", "XmlTVAlias" + num.ToString(), this.Alias);
            }
        }
    }
}
