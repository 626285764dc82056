using System;
using System.Collections.Generic;

namespace BaseTypes
{
    /// <summary>
    /// Grouped views of the channel fields. A block is null when the channel has no such data
    /// (e.g. DVB for a stream from the network); its members refer to the channel's own fields.
    /// </summary>
    public partial class Channel : Channel0
    {
        public class DVBBlock
        {
            readonly Channel _c;
            internal DVBBlock(Channel c) { _c = c; }
            public ref Int32 m_Frequency => ref _c.m_Frequency;
            public ref Int32 m_SymbolRate => ref _c.m_SymbolRate;
            public ref Boolean m_IsVertPol => ref _c.m_IsVertPol;
            public ref UInt16 m_ECM_PID => ref _c.m_ECM_PID;
            public ref UInt16 m_NID => ref _c.m_NID;
            public ref UInt16 m_TID => ref _c.m_TID;
            public ref DvbModulationPack m_DvbModulationPack => ref _c.m_DvbModulationPack;
            public ref S2ExtParams m_S2Ext => ref _c.m_S2Ext;
            public ref String m_NetworkName => ref _c.m_NetworkName;
        }

        public class NetworkChannelBlock
        {
            Channel _c;
            UInt16 _ItvCodePage;
            string _IptvUserAgent;

            public NetworkChannelBlock() { }
            internal NetworkChannelBlock(Channel c) { _c = c; }

            internal void Attach(Channel c)
            {
                if (_c == null)
                {
                    c.m_ItvCodePage = _ItvCodePage;
                    if (_IptvUserAgent != null)
                        c.m_IptvUserAgent = _IptvUserAgent;
                }
                _c = c;
            }

            public ref UInt16 m_ItvCodePage => ref (_c != null ? ref _c.m_ItvCodePage : ref _ItvCodePage);

            public String m_IptvUserAgent
            {
                get { return _c != null ? _c.m_IptvUserAgent : _IptvUserAgent; }
                set { if (_c != null) _c.m_IptvUserAgent = value; else _IptvUserAgent = value; }
            }
        }

        public class SubStreamsBlock
        {
            readonly Channel _c;
            internal SubStreamsBlock(Channel c) { _c = c; }
            public ref UInt16 m_SubChannelID => ref _c.m_SubChannelID;
            public ref List<AdditionLink> m_AdditionLinks => ref _c.m_AdditionLinks;
        }

        /// <summary> tags read from a media file </summary>
        public class FileMetaDataBlock
        {
            public String m_Album;
            public String m_Performers;
            public String m_Genres;
            /// <summary> set when the channel is one chapter of the file </summary>
            public ChapterInfoBlock m_ChapterInfo;
        }

        public class ChapterInfoBlock
        {
            /// <summary> zero-based </summary>
            public UInt16 m_ChapterIndex;
        }

        /// <summary> folder of the channel in its source list </summary>
        public String m_FolderName;
        /// <summary> how many times the channel was skipped while zapping </summary>
        public Int32 m_SkipCounter;

        bool _bNetworkBlock;
        FileMetaDataBlock _FileMetaData;

        bool IsDvbTuner
        {
            get
            {
                switch (m_TunerType)
                {
                    case ETunerTypes.DVB_S:
                    case ETunerTypes.DVB_C:
                    case ETunerTypes.DVB_T:
                    case ETunerTypes.ATSC:
                    case ETunerTypes.ISDB_T:
                    case ETunerTypes.MPEG2:
                        return true;
                }
                return false;
            }
        }

        public DVBBlock DVB
        {
            get { return IsDvbTuner ? new DVBBlock(this) : null; }
        }

        public MpegBlock Mpeg
        {
            get { return IsDvbTuner || m_LngStreams != null || m_VideoPID != 0 || m_PMT_PID != 0 ? new MpegBlock(this) : null; }
        }

        public NetworkChannelBlock Network
        {
            get { return _bNetworkBlock || m_TunerType == ETunerTypes.IPTV || m_TunerType == ETunerTypes.OnlineTV ? new NetworkChannelBlock(this) : null; }
            set
            {
                _bNetworkBlock = value != null;
                if (value != null)
                    value.Attach(this);
            }
        }

        public SubStreamsBlock SubStreams
        {
            get { return m_AdditionLinks != null || m_SubChannelID != 0 || Network != null ? new SubStreamsBlock(this) : null; }
        }

        public FileMetaDataBlock FileMetaData
        {
            get { return _FileMetaData ?? (_FileMetaData = new FileMetaDataBlock()); }
            set { _FileMetaData = value; }
        }

        public EChannelType ChannelType
        {
            get { return GetChannelType(); }
            /// <summary> radio drops the video pid; tv without one gets the stand-in pid 0x100 </summary>
            set
            {
                if (value == EChannelType.Radio)
                    m_VideoPID = 0;
                else if (value == EChannelType.Tv && !IsPidPresent(m_VideoPID))
                    m_VideoPID = 0x100;
            }
        }
    }
}
