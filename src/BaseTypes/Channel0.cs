/*
 * Gives a channel's core fields through its abstract base type. Each ref property and method
 * forwards to the Channel this object is, so writing through a returned ref changes that Channel's
 * own field.
 */
using System;

namespace BaseTypes
{
    /// <summary>
    /// The core part of a channel as seen through its base type; every member refers to the
    /// fields of the Channel it is.
    /// </summary>
    public abstract class Channel0
    {
        /// <summary>
        /// Channel.Mpeg builds this only when the channel has DVB tuning, language streams, or a
        /// nonzero video or PMT pid. Each ref points at the wrapped Channel's field.
        /// </summary>
        public class MpegBlock
        {
            readonly Channel _c;
            internal MpegBlock(Channel c) { _c = c; }
            public ref ChannelLngStream[] m_LngStreams => ref _c.m_LngStreams;
            public ref UInt16 m_VideoPID => ref _c.m_VideoPID;
            public ref UInt16 m_PCR_PID => ref _c.m_PCR_PID;
            public ref UInt16 m_PMT_PID => ref _c.m_PMT_PID;
            public ref SByte m_rawCurrentAudio => ref _c.m_rawCurrentAudio;
            public int GetTeletextPid() { return _c.GetTeletextPid(); }
        }

        /// <summary>
        /// Every member goes through this cast, which throws InvalidCastException for any Channel0
        /// that is not a Channel.
        /// </summary>
        Channel Me { get { return (Channel)this; } }

        public ref ChannelID m_ID => ref Me.m_ID;
        public ref String m_Caption => ref Me.m_Caption;
        public ref ETunerTypes m_TunerType => ref Me.m_TunerType;
        public ref Int32 m_ChannelNumber => ref Me.m_ChannelNumber;
        public ref ChannelLngStream[] m_LngStreams => ref Me.m_LngStreams;

        /// <summary>
        /// Read-only here; through a Channel0 reference the Channel setter that rewrites the video
        /// pid cannot be reached.
        /// </summary>
        public EChannelType ChannelType { get { return Me.GetChannelType(); } }

        public MpegBlock Mpeg { get { return Me.Mpeg; } }

        public EImageIndex GetImageIndex()
        {
            return Me.GetImageIndex();
        }
    }
}
