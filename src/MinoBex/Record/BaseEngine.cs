/*
 * Holds the record-side types. A record process id pairs a graph id with a record id, stops its
 * recording through Module1 with both ids, and is compared and printed by the record id alone. The
 * record settings hold per source kind a record format and transcoder parameters, plus target
 * directories, size and time split values, a minimum file value and stream options.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace MinoBex.Record
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class CRecordProcessID : BaseEngine.RecordProcessID
    {
        /// <summary>
        /// Graph the recording belongs to; it goes with the record id to Record_Stop but is left
        /// out of GetAsString and IsSame.
        /// </summary>
        internal long m_GraphID;
        /// <summary>
        /// Record id kept signed; GetAsInt64 reads the same bits as unsigned, so e.g. -1 comes back
        /// as 18446744073709551615.
        /// </summary>
        internal long m_ID;

        /// <summary>
        /// Only the record id is returned. The graph id is not part of the string.
        /// </summary>
        public string GetAsString()
        {
            return m_ID.ToString();
        }

        /// <summary>
        /// Takes both ids as given, with no checks.
        /// </summary>
        internal CRecordProcessID(long graphid, long id)
        {
            this.m_GraphID = graphid;
            this.m_ID = id;
        }

        /// <summary>
        /// If s does not parse as an unsigned number, TryParse leaves id at zero, so the id
        /// becomes 0. A null graph gives graph id 0.
        /// </summary>
        public CRecordProcessID(CGraph graphid, string s)
        {
            ulong id;

            ulong.TryParse(s, out id);
            // Parsed values above long.MaxValue wrap to negative ids. GetAsInt64 turns them back
            // into the same unsigned value.
            m_ID = (long)id;
            long graphId;
            if (graphid != null)
            {
                graphId = graphid.GetID();
            }
            else
            {
                graphId = 0;
            }

            m_GraphID = graphId;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Stop()
        {
            // Stopping needs both ids; the result of Record_Stop is returned as is.
            return Module1.Record_Stop(m_GraphID, m_ID);
        }

        public ulong GetAsInt64()
        {
            return (ulong)this.m_ID;
        }

        /// <summary>
        /// Only record ids are compared, so two ids from different graphs with the same record id
        /// count as the same; id must be a CRecordProcessID, since it is cast without a check.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsSame(BaseEngine.RecordProcessID id)
        {
            return this.m_ID == ((CRecordProcessID)id).m_ID;
        }
    }

    /// <summary>
    /// One ERecordFormat and one transcoder parameter set for each source kind: MPEG-2 TV, H.264
    /// TV, radio, internet TV and internet radio.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class CRecordSettings
    {
        public ERecordFormat m_Mpeg2TvChannels;
        public ERecordFormat m_h264TvChannels;
        public ERecordFormat m_RadioChannels;
        public ERecordFormat m_InternetTV;
        public ERecordFormat m_InternetRadio;
        public CRecordSettings.CTranscoderParams m_Mpeg2TvTranscoderParams;
        public CRecordSettings.CTranscoderParams m_h264TvTranscoderParams;
        public CRecordSettings.CTranscoderParams m_RadioTranscoderParams;
        public CRecordSettings.CTranscoderParams m_InternetTvTranscoderParams;
        public CRecordSettings.CTranscoderParams m_InternetRadioTranscoderParams;
        public string m_Directory1;
        public string m_Directory2;
        public string m_Directory3;
        public long m_SplitBySize;
        public bool m_bDoSplitBySize;
        public TimeSpan m_SplitByTime;
        public bool m_bDoSplitByTime;
        public TimeSpan m_MinFileRec;
        public bool m_bDoMinFileRec2;
        public bool m_bAllAudioStreams;
        public bool m_bSubtitles;

        /// <summary>
        /// A struct, so assigning one of the settings' parameter fields copies the values instead
        /// of sharing them.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
        public struct CTranscoderParams
            {
            public CDsFilterID	m_VideoEncoder;
            public int			m_VideoBitrate;
            public int			m_VideoQuality;
            /// <summary>
            /// Target size, paired with m_bResize.
            /// </summary>
            public int			m_NewWidth;
            public int			m_NewHeight;
            public bool			m_bResize;
            public CDsFilterID	m_AudioEncoder;
            public int			m_AudioBitrate;
            }
        }
}
