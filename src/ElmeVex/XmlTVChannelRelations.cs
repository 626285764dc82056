/*
 * Maps XMLTV channel display names to channel info objects, with an integer time shift per name,
 * in two parallel Hashtables. The methods shown keep the two key sets equal: setting a channel
 * adds a shift of 0, and setting a shift adds a null channel. A shared instance is created and
 * loaded on first access, and Add merges another set in one of two modes.
 */
using System;
using System.Collections;

namespace ElmeVex {
    public partial class XmlTVChannelRelations {
        public enum AddMode {
            AddAllData,
            UpdateExistingChannels
        }

        public static string ChannelRelationsFileName = "XmlTV.channels";
        public static string ChannelRelationsSignature = " -new- ";

        protected static XmlTVChannelRelations m_instance = null;

        public static XmlTVChannelRelations _m {
            get {
                // First access creates the instance and calls Load before returning it; later
                // accesses return the same object.
                if(m_instance == null) {
                    m_instance = new XmlTVChannelRelations();
                    m_instance.Load();
                }
                return m_instance;
            }
        }

        protected Hashtable m_channels = new Hashtable();
        protected Hashtable m_timeShifts = new Hashtable();

        /// <summary>
        /// Copies both tables entry by entry; the stored values are assigned into the new tables,
        /// not rebuilt.
        /// </summary>
        public XmlTVChannelRelations Clone() {
            XmlTVChannelRelations cr = new XmlTVChannelRelations();
            foreach (string key in m_channels.Keys) {
                cr.m_channels[ key ] = m_channels[ key ];
                cr.m_timeShifts[ key ] = m_timeShifts[ key ];
            }
            return(cr);
        }

        public CChannelInfo this[string key] { 
            get { 
                return((CChannelInfo)m_channels[ key ]); 
            }
            set { 
                m_channels[ key ] = value; 
                if (!m_timeShifts.Contains(key)) {
                    m_timeShifts[ key ] = 0;
                }
            }
        }

        /// <summary>
        /// Unknown names have a shift of 0.
        /// </summary>
        public int GetTimeShift(string key) {
            if (!m_timeShifts.Contains(key)) {
                return(0);
            } else {
                return((int)m_timeShifts[ key ]);
            }
        }
        public void SetTimeShift(string key, int value) { 
            m_timeShifts[ key ] = value; 
            if (!m_channels.Contains(key)) {
                m_channels[ key ] = null;
            }
        }

        public ICollection Keys { 
            get { 
                return(m_channels.Keys); 
            }
        }

        public bool Contains(string key) {
            return(m_channels.Contains( key ));
        }

        public void Remove(string key) {
            m_channels.Remove( key );
            m_timeShifts.Remove( key );
        }

        public void Clear() {
            m_channels.Clear();
            m_timeShifts.Clear();
        }

        /// <summary>
        /// AddAllData copies every entry of chRel, overwriting names that already exist.
        /// UpdateExistingChannels touches only names this set already has, and ignores names that
        /// exist only in chRel.
        /// </summary>
        public void Add(XmlTVChannelRelations chRel, AddMode addMode) {
            switch (addMode) {
                case AddMode.AddAllData: {
                    foreach (string key in chRel.Keys) {
                        m_channels[key] = chRel.m_channels[key];
                        m_timeShifts[key] = chRel.m_timeShifts[key];
                    }
                } break;

                case AddMode.UpdateExistingChannels: {
                    // The keys are snapshotted because entries are replaced or removed inside the
                    // loop, which would break enumeration of the live key collection.
                    string[] keys = new string[m_channels.Keys.Count];
                    int i = 0;
                    foreach (string key in m_channels.Keys) {
                        keys[i++] = key;
                    }
                    foreach (string key in keys) {
                        if (chRel.Contains(key)) {
                            m_channels[key] = chRel.m_channels[key];
                            m_timeShifts[key] = chRel.m_timeShifts[key];
                        } else if (m_channels[key] == null) {
                            // A name missing from chRel survives only if it already maps to a
                            // channel, so a placeholder with a null channel, such as one created
                            // by SetTimeShift, is dropped.
                            m_channels.Remove(key);
                            m_timeShifts.Remove(key);
                        }
                    }
                } break;
            }
        }


    }
}
