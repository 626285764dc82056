/*
 * Schedules XMLTV downloads. Init reads the proxy, three source addresses and the last import time
 * from the ini profile, creates one XmlTVThread per address, and starts a timer. Each tick starts
 * every thread once a day has passed since the last import, then records the time and saves the
 * settings. Done stops the timer, saves the settings and stops the threads.
 */
using System;
using System.Collections;
using System.Threading;

namespace ElmeVex {
    public class XmlTVThreadManager {
        public static XmlTVThreadManager _m = new XmlTVThreadManager();

        /// <summary>
        /// Local time of the last started import; DateTime(0) means none, so the first tick after
        /// Init starts a download.
        /// </summary>
        public DateTime m_lastXmlTVImporting;

        public string m_ProxyURI = "";
        /// <summary>
        /// LoadSettings fills this in a fixed order (XmlTVAddress, XmlTVArAddress,
        /// XmlTVDetectAddress), and SaveSettings writes the entries back by position.
        /// </summary>
        public ArrayList m_XmlTVAddresses = new ArrayList();

        protected XmlTVThread[] m_threads;
        protected Timer m_timer;

        public XmlTVThreadManager() {
        }

        public void Init() {
            LoadSettings();
            CreateThreads();

            // The first tick comes after 10 seconds, then one every minute; System.Threading.Timer
            // runs TimerTick on a thread-pool thread.
            m_timer = new Timer(new TimerCallback(TimerTick), null,
                new TimeSpan(0, 0, 10),
                new TimeSpan(0, 1, 0)
            );
        }
        public void Done() {
            if (m_timer != null) {
                m_timer.Dispose();
                m_timer = null;
            }

            SaveSettings();
            FreeThreads();
        }

        public void LoadSettings() {
            ArchProfile ini = new ArchProfile(DefaultSettings.IniProfileName);
            // An exception while reading the profile is swallowed, leaving whatever values these
            // fields held before.
            try {
                m_ProxyURI = ini.GetPrivateString(EpgStorage.m_IniSection, "Proxy URI", "");
                string m_XmlTVAddress         = ini.GetPrivateString(EpgStorage.m_IniSection, "XmlTVAddress", "");
                string m_XmlTVArAddress       = ini.GetPrivateString(EpgStorage.m_IniSection, "XmlTVArAddress", "");
                string m_XmlTVDetectAddress   = ini.GetPrivateString(EpgStorage.m_IniSection, "XmlTVDetectAddress", "");

                m_XmlTVAddresses.Clear();
                m_XmlTVAddresses.Add( m_XmlTVAddress );
                m_XmlTVAddresses.Add( m_XmlTVArAddress );
                m_XmlTVAddresses.Add( m_XmlTVDetectAddress );

                string lastXmlTVImportingStr = ini.GetPrivateString(EpgStorage.m_IniSection, "Last Downloading", "");
                // The time is stored as yyyyMMddHHmmss; anything shorter or unparseable resets it
                // to DateTime(0).
                if (lastXmlTVImportingStr.Length >= (4+2+2+2+2+2)) {
                    try {
                        m_lastXmlTVImporting = new DateTime(int.Parse(lastXmlTVImportingStr.Substring(0, 4)), int.Parse(lastXmlTVImportingStr.Substring(4, 2)), int.Parse(lastXmlTVImportingStr.Substring(6, 2)), int.Parse(lastXmlTVImportingStr.Substring(8, 2)), int.Parse(lastXmlTVImportingStr.Substring(10, 2)), int.Parse(lastXmlTVImportingStr.Substring(12, 2)));
                    } catch (Exception) {
                        m_lastXmlTVImporting = new DateTime(0);
                    }
                } else {
                    m_lastXmlTVImporting = new DateTime(0);
                }
            } catch (Exception) {}
        }

        public void SaveSettings() {
            ArchProfile ini = new ArchProfile(DefaultSettings.IniProfileName);

            ini.WritePrivateString(EpgStorage.m_IniSection, "Proxy URI", m_ProxyURI);

            if (m_XmlTVAddresses.Count > 0) {
                ini.WritePrivateString(EpgStorage.m_IniSection, "XmlTVAddress", (string)m_XmlTVAddresses[0]);
            }
            if (m_XmlTVAddresses.Count > 1) {
                ini.WritePrivateString(EpgStorage.m_IniSection, "XmlTVArAddress", (string)m_XmlTVAddresses[1]);
            }
            if (m_XmlTVAddresses.Count > 2) {
                ini.WritePrivateString(EpgStorage.m_IniSection, "XmlTVDetectAddress", (string)m_XmlTVAddresses[2]);
            }
            // DateTime(0) is written as an empty string, which LoadSettings reads back as
            // DateTime(0).
            if (m_lastXmlTVImporting.CompareTo(new DateTime(0)) != 0) {
                ini.WritePrivateString(EpgStorage.m_IniSection, "Last Downloading",
                    string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}",
                        m_lastXmlTVImporting.Year, m_lastXmlTVImporting.Month, m_lastXmlTVImporting.Day,
                        m_lastXmlTVImporting.Hour, m_lastXmlTVImporting.Minute, m_lastXmlTVImporting.Second
                        ));
            } else {
                ini.WritePrivateString(EpgStorage.m_IniSection, "Last Downloading", "");
            }
        }

        public void CreateThreads() {
            // Existing threads are stopped first, so calling this again replaces threads rather
            // than adding to them.
            FreeThreads();

            // Empty addresses still get a thread, since LoadSettings adds all three entries
            // whatever their content.
            m_threads = new XmlTVThread[ m_XmlTVAddresses.Count ];
            for (int i = 0; i < m_threads.Length; i ++) {
                m_threads[ i ] = new XmlTVThread((string)m_XmlTVAddresses[i], m_ProxyURI);
            }
        }

        public void FreeThreads() {
            if (m_threads != null) {
                foreach (XmlTVThread thread in m_threads) {
                    thread.Stop();
                }
            }
            m_threads = null;
        }

        protected void TimerTick(object obj) {
            if (m_threads != null) {
                // Elapsed time uses DateTime.Now, the same clock used to record
                // m_lastXmlTVImporting; the time is stamped when threads are started, not when
                // they finish.
                if ((DateTime.Now - m_lastXmlTVImporting).TotalDays >= 1.0) {
                    foreach (XmlTVThread thread in m_threads) {
                        if (thread != null) {
                            thread.Start();
                        }
                    }
                    m_lastXmlTVImporting = DateTime.Now;
                    // Saving right away keeps the once-a-day rule across restarts.
                    SaveSettings();
                }
            }
        }
    }
}
