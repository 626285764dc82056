/*
 * Keeps the in-memory channel list and finds channels by ChannelID with a binary search over a
 * list that is sorted only when needed. It also loads and saves the list through ChListFile.
 * m_bSorted2 records whether m_Channels is in CompareIDes order, and searches that depend on that
 * order call Sort first. Each Sort, and each Load through ResetSorted, resets the two helper
 * indexes built over this object. GetChannelForEpgEvent maps EPG events to channels by exact ID
 * first, then through those indexes for ATSC and transponder-less matches.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using ChFormat;
using MeldaTraEngine;
using MeldaTraEngine.EPGStreamManager;

namespace ElmeVex.ChList
{
    public class ChannelBase
    {
        /// <summary>
        /// When m_bSorted2 is true this list is in CompareIDes order, and the binary searches below
        /// depend on that.
        /// </summary>
        public List<Channel> m_Channels = new List<Channel>();
        /// <summary>
        /// False makes the next indexed lookup call Sort before searching. Sort sets it, and Load
        /// takes it from the loader's out value.
        /// </summary>
        private bool m_bSorted2 = false;
        
        /// <summary>
        /// Both helper indexes receive this object and are reset in ResetSorted and Sort whenever
        /// the list is replaced or reordered.
        /// </summary>
        private IndexWithoutTransponder m_IndexWithoutTransponder;
        private IndexForATSC m_IndexForATSC;

        public ChannelBase()
        {
            m_IndexWithoutTransponder = new IndexWithoutTransponder(this);
            m_IndexForATSC = new IndexForATSC(this);
        }
        /// <summary>
        /// Load calls this before replacing m_Channels, so neither index is left pointing at the
        /// previous list.
        /// </summary>
        private void ResetSorted()
        {
            m_bSorted2 = false;
            m_IndexWithoutTransponder.Reset();
            m_IndexForATSC.Reset();
        }
        public int CompareChannelsByID(Channel ch1, Channel ch2)
        {
            return ch1.m_ID.CompareIDes(ch2.m_ID);
        }
        public void Sort()
        {
            m_Channels.Sort(this.CompareChannelsByID);
            m_bSorted2 = true;
            m_IndexWithoutTransponder.Reset();
            m_IndexForATSC.Reset();
        }
        private delegate int CCompareTwoIDFunc(ChannelID id1, ChannelID id2);

        private int CompareTwoChannels(ChannelID id1, ChannelID id2)
        {
            return id1.CompareIDes(id2);
        }
        /// <summary>
        /// Linear scan in list order that returns the first match or null. It does not depend on
        /// m_bSorted2.
        /// </summary>
        private Channel intFindChannelSlow(ChannelID id, CCompareTwoIDFunc Compare_proc)
        {
            foreach (Channel ch in m_Channels)
            {
                if (Compare_proc(ch.m_ID, id)==0)
                {
                    return ch;
                }
            }
            return null;
        }
        /// <summary>
        /// Binary search that returns the matching position or -1. Example with IDs [A,C,E] and a
        /// search for D: i=1 gives C&lt;D so lo=2, then i=2 gives E&gt;D so hi=1. The loop ends
        /// with lo=2, and the check below finds E not equal to D, so the result is -1.
        /// </summary>
        private int intFindChannelIndex(ChannelID id, CCompareTwoIDFunc Compare_proc)
        {
            if (!m_bSorted2)
            {
                this.Sort();
            }

            int lo = 0;
            int hi = m_Channels.Count - 1;
            while (lo <= hi)
            {
                int i = (lo + hi) >> 1;
                int c = Compare_proc(m_Channels[i].m_ID, id);
                if (c == 0)
                {
                    // lo carries the found position out of the loop, so the check below also holds
                    // on a hit.
                    lo = i;
                    break;
                }
                if (c < 0)
                {
                    lo = i + 1;
                }
                else
                {
                    hi = i - 1;
                }
            }
            // After a miss lo is the insertion point and can equal Count. For example, an empty
            // list leaves lo=0 and Count=0, which returns -1 without indexing.
            if (lo >= m_Channels.Count || Compare_proc(m_Channels[lo].m_ID, id) != 0)
            {
                lo = -1;
            }
            return lo;
        }
        private Channel intFindChannel(ChannelID id, CCompareTwoIDFunc Compare_proc)
        {
            if (!m_bSorted2)
            {
                this.Sort();
            }
            int lo = intFindChannelIndex(id, Compare_proc);
            if (lo <= -1) return null;

            return m_Channels[lo];
        }
        public Channel FindChannel(ChannelID id)
        {
            return intFindChannel(id, CompareTwoChannels);
        }
        public int FindChannelIndex(ChannelID id)
        {
            if (!m_bSorted2)
            {
                this.Sort();
            }
            int lo = intFindChannelIndex(id, this.CompareTwoChannels);
            return lo;
        }
        /// <summary>
        /// True when putting newID at index keeps the list ordered against its neighbours: the one
        /// before must not be greater and the one after must not be smaller. For example, with
        /// neighbours B and D, newID C fits and E does not. The first and last positions check only
        /// one side.
        /// </summary>
        public bool IsSamePlaceOfNewChannelsID(int index, ChannelID newID)
        {
            if (index > 0)
            {
                if (CompareTwoChannels(m_Channels[index - 1].m_ID, newID) > 0) return false;
            }
            if (index + 1 < m_Channels.Count)
            {
                if (CompareTwoChannels(m_Channels[index + 1].m_ID, newID) < 0) return false;
            }
            return true;
        }
        /// <summary>
        /// Takes a channel out of the list and returns it, or returns null. Removing an element
        /// leaves the rest in the same order, so m_Channels stays sorted.
        /// </summary>
        public Channel FindAndRemoveChannelForUpdate(ChannelID id)
        {
            int lo = intFindChannelIndex(id, CompareTwoChannels);
            if (lo >= 0)
            {
                Channel ret2 = m_Channels[lo];
                m_Channels.RemoveAt(lo);
                return ret2;
            }
            // When the exact ID is not found for a network device, this falls back to a linear
            // scan. That scan matches only the SID and the device, and the first such channel is
            // removed.
            if (id.m_DevID.IsNetDevice())
            {
                for (int i = 0; i < m_Channels.Count; i++)
                {
                    if (m_Channels[i].m_ID.m_SID == id.m_SID && m_Channels[i].m_ID.m_DevID.Compare(id.m_DevID) == 0) // for IP devices from EPG only SID and device.id
                    {
                        Channel ret2 = m_Channels[i];
                        m_Channels.RemoveAt(i);
                        return ret2;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null when no strategy matches. ATSC events with SID 65534 use the ATSC index
        /// only when NID_SourceID is non-negative. Every other event tries the exact ID first.
        /// </summary>
        public Channel GetChannelForEpgEvent(NewEpgEventParams p)
        {
            Channel curch;
            if (p.ChannelID.m_DevID.m_Type == ETunerTypes.ATSC && p.ChannelID.m_SID == 65534)
            // special numbers for analog ATSC channels
            {
                if (p.NID_SourceID >= 0)
                {
                    curch = m_IndexForATSC.Find(p.ChannelID, p.TID, p.NID_SourceID);
                }
                else
                {
                    curch = FindChannel(p.ChannelID);
                }
            }
            else
            {
                curch = FindChannel(p.ChannelID);
                // Falls back to the transponder-less index only when a TID is supplied and the
                // device is not a network device.
                if (curch == null && p.TID >= 0 && !p.ChannelID.m_DevID.IsNetDevice()) // skip for IP devices...
                {
                    curch = m_IndexWithoutTransponder.Find(p.ChannelID, p.TID, p.NID_SourceID);
                }
            }
            return curch;
        }

        public void Load(string path)
        {
            DateTime tctrl0 = DateTime.Now;

            ResetSorted();

            // When the loader reports true through this out flag, the list is sorted again and
            // rewritten to path. A null result becomes an empty list.
            m_Channels = ChListFile.Load(path, null, out m_bSorted2);
            if (m_Channels == null)
            {
                m_Channels = new List<Channel>();
            }
            if (m_bSorted2)
            {
                Sort();
                Save(path);
            }

            if (UILog.IsEnabled)
            {
                double loadtimews = (DateTime.Now - tctrl0).TotalMilliseconds;
                UILog.Log(String.Format("Load channels base {0} items {1} ms {2}", m_Channels.Count, (int)loadtimews, (m_bSorted2?"+sort":"")));
            }
        }
        public void Save(string path)
        {
            DateTime tctrl0 = DateTime.Now;

            ChListFile.SaveChannelList(path, m_Channels, null);

            if (UILog.IsEnabled)
            {
                double loadtimews = (DateTime.Now - tctrl0).TotalMilliseconds;
                UILog.Log(String.Format("Save channels base {0} items {1} ms", m_Channels.Count, (int)loadtimews));
            }
        }
        /// <summary>
        /// Returns false only when the list is sorted and the channel's ID is not found. In every
        /// other case the result is true. A sorted list passes the channel and its list index to
        /// the quick writer and falls back to a full Save if that fails. An unsorted list always
        /// gets a full Save.
        /// </summary>
        public bool TryQuickChannelSave(string path, Channel ch)
        {
            if (m_bSorted2) // if list not sorted, ignore.
            {
                int index = intFindChannelIndex(ch.m_ID, CompareTwoChannels);
                if (index < 0)
                {
                    UILog.Log("TryQuickChannelSave not found channel:" + ch.m_Caption);
                    return false;
                }

                bool b = ChListFile.QuickSaveChannelUnsafe(path, m_Channels[index], index);
                if (!b) Save(path);
            }
            else
            {
                Save(path);
            }
            return true;
        }
        /// <summary>
        /// Linear scan that checks only DVBS channels and compares the value returned by
        /// GetPosition2 with pos.
        /// </summary>
        public bool IsDvbSPositionPressent(int pos)
        {
            foreach (Channel ch in m_Channels)
            {
                if (ch.m_ID.m_DevID.m_Type == ETunerTypes.DVBS)
                {
                    if (ch.m_ID.GetPosition2() == pos) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True as soon as any channel's device passes IsSameNetBase against devID. Otherwise it
        /// scans the whole list and returns false.
        /// </summary>
        public bool IsDevicePressent(DeviceID devID)
        {
            foreach (Channel ch in m_Channels)
            {
                if (ch.m_ID.m_DevID.IsSameNetBase(devID)) return true;
            }
            return false;
        }

    }
}
