/*
 * Stores a description and a web site for each channel, keyed by ChannelID, in one process-wide
 * list kept sorted by CompareIDes so it can be binary-searched. The list is read lazily from the
 * file named by DescriptionFileName on first access. SetDescription edits it only in memory, and
 * Save, Reset or KillLostedAndSave write it back. The file holds an ASCII signature, an Int32
 * record count, then one ChannelDescription record per entry in list order.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;

namespace ElmeVex.ChList
{
    /// <summary>
    /// One stored entry. m_bMark is working state used while KillLostedAndSave decides which
    /// entries to drop.
    /// </summary>
    public class ChannelDescription
    {
        public BaseTypes.ChannelID m_ID;
        public string m_Description;
        public string m_WebSite;
        internal bool m_bMark;

        /// <summary>
        /// Used by the loader, which then fills m_ID field by field from the stream.
        /// </summary>
        internal ChannelDescription()
        {
        }
        public ChannelDescription(BaseTypes.ChannelID id)
        {
            m_ID = id;
        }

        /// <summary>
        /// An entry counts as empty when both texts are null or empty. SetDescription deletes an
        /// existing entry when it is given an empty one.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(m_Description) && string.IsNullOrEmpty(m_WebSite);
        }
        /// <summary>
        /// Copies only the two text fields, so this entry keeps its own ID and mark.
        /// </summary>
        public void Assign(ChannelDescription d)
        {
            this.m_Description = d.m_Description;
            this.m_WebSite = d.m_WebSite;
        }


        private static System.Text.UnicodeEncoding g_enc = new System.Text.UnicodeEncoding();


        /// <summary>
        /// Reads the ID fields in a fixed order (UInt64, UInt32, Int32 type, UInt16 SID, two UInt64
        /// transponder parts), then the two length-prefixed strings. It returns true
        /// unconditionally.
        /// </summary>
        internal bool Load(System.IO.BinaryReader br)
        {
            m_ID.m_DevID.m_DllID = br.ReadUInt64();
            m_ID.m_DevID.m_SubID = br.ReadUInt32();
            m_ID.m_DevID.m_Type = (BaseTypes.ETunerTypes)br.ReadInt32();
            m_ID.m_SID = br.ReadUInt16();
            m_ID.m_TransponderIDLow = br.ReadUInt64();
            m_ID.m_TransponderIDHi = br.ReadUInt64();


            // The stored length counts UTF-16 characters, so the byte count is twice that: a
            // stored 5 reads 10 bytes. A zero length yields string.Empty, so a null saved earlier
            // comes back as an empty string.
            int x = br.ReadInt16() * sizeof(char);
            m_Description = x==0? string.Empty : g_enc.GetString(br.ReadBytes(x));
            x = br.ReadInt16() * sizeof(char);
            m_WebSite     = x==0? string.Empty : g_enc.GetString(br.ReadBytes(x));

            return true;
        }
        /// <summary>
        /// Writes the fields in the same order and widths that Load reads them. Any change must be
        /// made on both sides, or every later record in the file is misread.
        /// </summary>
        internal void Save(System.IO.BinaryWriter bw)
        {
            bw.Write(m_ID.m_DevID.m_DllID);
            bw.Write(m_ID.m_DevID.m_SubID);
            bw.Write((int)m_ID.m_DevID.m_Type);
            bw.Write(m_ID.m_SID);
            bw.Write(m_ID.m_TransponderIDLow);
            bw.Write(m_ID.m_TransponderIDHi);

            if (string.IsNullOrEmpty(m_Description))
            {
                bw.Write((short)0);
            }
            else
            {
                // Writes the length in characters to match the doubling in Load. g_enc writes two
                // bytes per UTF-16 code unit and adds no byte order mark.
                bw.Write((short)m_Description.Length);
                bw.Write(g_enc.GetBytes(m_Description));
            }
            if (string.IsNullOrEmpty(m_WebSite))
            {
                bw.Write((short)0);
            }
            else
            {
                bw.Write((short)m_WebSite.Length);
                bw.Write(g_enc.GetBytes(m_WebSite));
            }
        }

    }

    /// <summary>
    /// Also serves as the IComparer for Sort and BinarySearch, ordering entries only by their IDs.
    /// </summary>
    public class ChannelDescriptions : IComparer<ChannelDescription>
    {
        /// <summary>
        /// Shared instance. Its load state and list are common to every caller.
        /// </summary>
        public static ChannelDescriptions _m = new ChannelDescriptions();

        public static string DescriptionFileName = "ChannelsDescriptions.dat";
        public static string DescriptionFileSignature = "ProgChDesrA";

        private bool m_bLoaded;
        private List<ChannelDescription> m_List = new List<ChannelDescription>();

        public int Compare(ChannelDescription x, ChannelDescription y)
        {
            return x.m_ID.CompareIDes(y.m_ID);
        }
        /// <summary>
        /// Searches with a probe entry that carries only the ID. It returns the index on a hit, or
        /// on a miss the negative bitwise complement of the insertion point.
        /// </summary>
        private int Find(BaseTypes.ChannelID id)
        {
            ChannelDescription x = new ChannelDescription(id);
            int i = m_List.BinarySearch(x, this);

            return i;
        }

        public ChannelDescription GetDescription(BaseTypes.ChannelID id)
        {
            if (!m_bLoaded)
            {
                Load();
            }
            int i = Find(id);
            if (i < 0) return null;

            return m_List[i];
        }
        /// <summary>
        /// Changes are made only in memory; nothing is written until Save is called.
        /// </summary>
        public void SetDescription(ChannelDescription d)
        {
            if (!m_bLoaded)
            {
                Load();
            }
            int i = Find(d.m_ID);
            if (i >= 0)
            {
                if (d.IsEmpty())
                {
                    m_List.RemoveAt(i);
                }
                else
                {
                    m_List[i].Assign(d);
                }
            }
            else
            {
                // Converts the miss result back into an insertion point so the list stays sorted.
                // For example, with [A,C] and new ID B, BinarySearch returns ~1 = -2, and ~(-2) =
                // 1 puts B between A and C. The passed object itself is stored.
                i = (~i);
                m_List.Insert(i, d);
            }
        }
        /// <summary>
        /// Setting m_bLoaded first stops a later Load from reading the old file back. Save then
        /// writes the signature and a count of zero.
        /// </summary>
        public void Reset()
        {
            m_bLoaded = true;
            m_List.Clear();
            Save();
        }
        /// <summary>
        /// Keeps only entries whose ID matches a DVBS2 or DVBC channel in ChannelList._m; entries
        /// for any other channel are removed. The file is written only if something was removed.
        /// </summary>
        public void KillLostedAndSave()
        {
            Load();
            foreach (ChannelDescription d in m_List)
            {
                d.m_bMark = false;
            }
            foreach (BaseTypes.Channel ch in ChannelList._m.m_Channels)
            {
                if (ch.m_ID.m_DevID.m_Type == BaseTypes.ETunerTypes.DVBS2 || ch.m_ID.m_DevID.m_Type == BaseTypes.ETunerTypes.DVBC)
                {
                    int i = Find(ch.m_ID);
                    if (i >= 0)
                    {
                        m_List[i].m_bMark = true;
                    }
                }
            }
            bool bChanged = false;
            for (int i=0; i<m_List.Count; i++)
            {
                if (!m_List[i].m_bMark)
                {
                    // The decrement offsets the shift after RemoveAt, so the element that moves
                    // into slot i is checked on the next pass.
                    m_List.RemoveAt(i--);
                    bChanged = true;
                }
            }
            if (bChanged)
            {
                Save();
            }
        }

        private static string GetFileName()
        {
            return ChannelList.GetChannelsPath() + DescriptionFileName;
        }

        private void Load()
        {
            if (m_bLoaded)
            {
                return;
            }
            // The flag is set before reading, so a missing, unreadable or mismatched file is not
            // read again; the list stays as this call leaves it.
            m_bLoaded = true;
            m_List.Clear();
            
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                if (File.Exists(ChannelDescriptions.GetFileName()))
                {
                    fs = new FileStream(ChannelDescriptions.GetFileName(), FileMode.Open);
                    br = new BinaryReader(fs);

                    System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();

                    string sgnature = enc.GetString(br.ReadBytes(DescriptionFileSignature.Length));
                    // If the signature does not match, no records are read and the list stays
                    // empty.
                    if (sgnature == DescriptionFileSignature)
                    {
                        int count = br.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            ChannelDescription d = new ChannelDescription();
                            if (d.Load(br))
                            {
                                m_List.Add(d);
                            }
                        }
                        // Sorting after reading makes binary search valid regardless of the record
                        // order in the file.
                        m_List.Sort(this);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (br != null) br.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. Exceptions are swallowed, and the timing is
        /// logged either way.
        /// </summary>
        public void Save()
        {
            DateTime tstart = DateTime.Now;
            FileStream fs = null;
            BinaryWriter bw = null;

            try
            {
                fs = new FileStream(GetFileName(), FileMode.Create);
                bw = new BinaryWriter(fs);

                System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
                bw.Write(enc.GetBytes(DescriptionFileSignature));

                bw.Write(m_List.Count);
                foreach (ChannelDescription d in m_List)
                {
                    d.Save(bw);
                }
                
            }
            catch 
            {
            }
            finally
            {
                if (bw != null) bw.Close();
                if (fs != null) fs.Close();
            }

            if (UILog.IsEnabled)
            {
                double loadtimews = (DateTime.Now - tstart).TotalMilliseconds;
                UILog.Log(String.Format("Save desctiptions {0} items {1} ms", this.m_List.Count, (int)loadtimews));
            }
        }


    }


}
