/*
 * Holds the auto-update flags and the list of XMLTV sources, and stores them in the INI
 * configuration file named by CMyOptions.GetConfigName(). LoadSettings fills the list and flags
 * from the "EPG" and "AutoUpdate" sections, and SaveSettings writes them back in the same slot
 * layout. The last-update time is read from the file on first access and written back on every
 * set. FileXmlTvSource finds the source carrying the FILE alias and replaces it in place, saving
 * all settings when it does.
 */
using System;
using System.Collections.Generic;

namespace ElmeVex.ExchangeHub
{
    public class AutoUpdateSettings
    {
        public static bool bDebugAutoUpdateDisable = false;
	    /// <summary>
	    /// FileXmlTvSource uses this alias value to find its entry in m_EpgLinks.
	    /// </summary>
	    public static string FILE_XmlTvSource_ALIAS = "FILE";
        public bool m_bNewVersionNotificationEnabled = true;
        public bool m_bUpdateFilesEnabled = true;

        /// <summary>
        /// Entries are kept in INI slot order, so entry i is saved as slot i of the "EPG" section.
        /// An entry with an empty Url counts as a free slot for the FileXmlTvSource setter.
        /// </summary>
        public List<XmlTvSource> m_EpgLinks = new List<XmlTvSource>();


        public DateTime UtcLastUpdateTime
        {
            get
            {
                // DateTime.MaxValue in the backing field means "not read yet", so the INI file is
                // read only on the first get.
                if (_LastUpdateTime == DateTime.MaxValue)
                {
                    try
                    {
                        IniFiles.CIniFile ini = new IniFiles.CIniFile(CMyOptions.GetConfigName());
                        long def = DateTime.MinValue.ToBinary();
                        string s = ini.ReadString("AutoUpdate", "LastUpdateTime", def.ToString());
                        // If the stored text does not parse, TryParse sets def to 0. That is the
                        // same as DateTime.MinValue.ToBinary(), so a missing or bad entry reads as
                        // "never updated".
                        long.TryParse(s, out def);
                        _LastUpdateTime = DateTime.FromBinary(def);
                    }
                    catch
                    {
                        // If the configuration cannot be opened or read, the time is taken as now
                        // rather than as never.
                        _LastUpdateTime = DateTime.UtcNow;
                    }
                }
                return _LastUpdateTime;
            }
            set
            {
                _LastUpdateTime = value;
                IniFiles.CIniFile ini = new IniFiles.CIniFile(CMyOptions.GetConfigName());
                // The value is stored as a ToBinary long, so its DateTimeKind survives the round
                // trip through the getter.
                ini.WriteString("AutoUpdate", "LastUpdateTime", _LastUpdateTime.ToBinary().ToString());
            }
        }
        DateTime _LastUpdateTime = DateTime.MaxValue;

        public void LoadSettings()
        {
            IniFiles.CIniFile ini = new IniFiles.CIniFile(CMyOptions.GetConfigName());
            // An exception stops loading where it happens: sources read so far stay in the list,
            // and the flags keep their previous values.
            try
            {
                m_EpgLinks.Clear();
                // With no stored count, three slots are tried. Slots for which Load returns null
                // are skipped, so the list can end up shorter than the count.
                int count = ini.ReadInt("EPG", "XmlTVCount", 3);
                for (int i = 0; i < count; i++)
                {
                    XmlTvSource src = XmlTvSource.Load(ini, "EPG", i);
                    if (src != null)
                        m_EpgLinks.Add(src);
                }
                m_bNewVersionNotificationEnabled = ini.ReadBool("AutoUpdate", "NewVersionNotificationEnabled", true);
                m_bUpdateFilesEnabled = ini.ReadBool("AutoUpdate", "UpdateFilesEnabled", true);
            }
            catch (Exception)
            {
            }
        }
        public void SaveSettings()
        {
            IniFiles.CIniFile ini = new IniFiles.CIniFile(CMyOptions.GetConfigName());
            // The count is written first so that LoadSettings reads exactly the slots written
            // here. Slots above this count from an earlier, larger save stay in the file but are
            // not read.
            ini.WriteInt("EPG", "XmlTVCount", m_EpgLinks.Count);
            for (int i=0; i<m_EpgLinks.Count; i++)
            {
                m_EpgLinks[i].Save(ini, "EPG", i);
            }
            ini.WriteBool("AutoUpdate", "NewVersionNotificationEnabled", m_bNewVersionNotificationEnabled);
            ini.WriteBool("AutoUpdate", "UpdateFilesEnabled", m_bUpdateFilesEnabled);
        }


        /// <summary>
        /// Appends to the caller's list without clearing it, skipping every source whose Url is
        /// null or empty. The added entries are the same objects held in m_EpgLinks.
        /// </summary>
        public void GetXmlTvSources(List<XmlTvSource> list)
        {
            foreach (XmlTvSource tv in m_EpgLinks)
            {
                if (String.IsNullOrEmpty(tv.Url))
                    continue;
                list.Add(tv);
            }
        }
        public XmlTvSource FileXmlTvSource
        {
            get
            {
                foreach (XmlTvSource tv in m_EpgLinks)
                    if (tv.Alias == AutoUpdateSettings.FILE_XmlTvSource_ALIAS)
                        return tv;
                return null;
            }
            set
            {
                // The setter matches on Alias, like the getter. When nothing matches, it takes the
                // first source with an empty Url. It saves only when a slot was found, so the list
                // never grows here.
                int i;
                for (i = 0; i < m_EpgLinks.Count; i++)
                {
                    if (m_EpgLinks[i].Alias == AutoUpdateSettings.FILE_XmlTvSource_ALIAS)
                    {
                        m_EpgLinks[i] = value;
                        break;
                    }
                }
                if (i >= m_EpgLinks.Count)
                {
                    for (i = 0; i < m_EpgLinks.Count; i++)
                    {
                        if (String.IsNullOrEmpty(m_EpgLinks[i].Url))
                        {
                            m_EpgLinks[i] = value;
                            break;
                        }
                    }
                }
                if (i >= m_EpgLinks.Count)
                    UILog.Log("no slot for file xmltvsource!!!");
                else
                {
                    SaveSettings();
                }
            }
        }
    }
}
