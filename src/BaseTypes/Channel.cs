/*
 * Holds everything known about one tuned or streamed channel: tuning parameters, PIDs, language
 * streams, user settings and optional extended text, logo and EPG data.
 * UpdateParametersFromScannedChannel merges a fresh scan result into an existing channel, keeping
 * anything the user changed, as recorded in m_UserChangedFlags. Clone and CloneMe copy a channel,
 * while the index getters choose valid audio and subtitle positions in m_LngStreams. Three packed
 * values share storage: the EPG alias and logo source priorities live in bit ranges of
 * m_UserChangedFlags, and favorite membership is split between the Favorite0 flag and
 * m_Favorites1_9.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseTypes
{
    //whole info about any stream
    public partial class Channel : IDisposable
    {
        // Mandatory fields ------------------
        public ChannelID m_ID;
        public ETunerTypes m_TunerType;  //DVBS, DVBC, etc..
        public UInt16 m_SubChannelID;

        // -----------------------------------
        public String m_Caption;                        // demod/#1: "BBC One East HD" 
        public String m_ProviderName;                   // demod/#4: provider: "BBC East"  --------Genre----
        public String m_NetworkName;                    // demod/#4: network: "BBC"  ---------Region------
        public UInt16 m_VideoPID;
        public UInt16 m_PCR_PID;
        public UInt16 m_PMT_PID;
        public UInt16 m_ECM_PID;
        public UInt16 m_NID; //network id
        public UInt16 m_TID; //transport stream id
        public ChannelLngStream[] m_LngStreams; //can be null (not scanned)

        public Byte m_ChannelMask; // demod/#32[string "HDTV"]
        //DVB-S, DVB-C, DVB-T...
        public Int32 m_SymbolRate;    //Hz: 27500000 ;  demod/#?: 27500
        public Int32 m_Frequency;   //Hz: 11817000000 !!!ChannelFreq in Hz = Zapping.Frequency * 1000 Ex: 12000 MHz = 12000000 (demod/#?: 12000)
        public Boolean m_IsVertPol;              //demod/#?: "V"

        public DvbModulationPack m_DvbModulationPack;   //demod/#43: E0 DVB-S2(28.2, QPSK, FEC 1/2) demod/#35: DVB-S2(9.0, 8PSK, FEC 2/3)	
        public S2ExtParams m_S2Ext;
        public UInt16 m_ChCounter;                      //demod/#10:31
        /// <summary>
        /// The number shown to the user; when it still equals m_OrigenalChannelNumber, a rescan may
        /// replace it with the scanned number.
        /// </summary>
        public Int32 m_ChannelNumber;
        public UInt16 m_OrigenalChannelNumber;
        public UInt16 m_IndexInSourceList;
        //
        public Ratio
            m_Ratio;   //Producer_Aspect_Ratio
        public Int32
            m_Zoom;  //float zoom               
        public ELetterBox m_LetterBox;
        public E3DFormat
            m_3DFormat;   //AdditionalVideoFormat              
        public EVideoFormatType m_VideoFormat;
        public ECatchupType m_CatchupType;
        public Byte
            m_PlaybackTag;

        public Int32 m_ImportTime;
        public UInt16 m_ItvCodePage;     //Table: dvb_codepages
        public String m_Url;               //Url Information (Ts.FileName, ip://225.2.2.2:1234, etc...)
        public EChFlags m_Flags;
        public EUserChangedFlags m_UserChangedFlags;
        public Byte m_Favorites1_9; //plus one bit from m_Flags.Favorite0
        public EScannerTag m_ScannerTag;

        public const UInt16 EMPTY_SID_VALUE = 0xABCD;

        public enum EScannerTag
        {
            Unknow,
            New,
            Updated,
            Lost
        }

        public Int32 m_TempPositionInTree;

        public TimeSpan m_EpgShift;

        public EpgAlias m_EpgAlias;

        public String m__LogoUrl;
        public String m_LogoFileNameCache;
        public List<AdditionLink> m_AdditionLinks;
        public ChannelDescription m_TextDescription;

        /// <summary>
        /// Raw signed index into m_LngStreams, stored without validation; it may be negative, out
        /// of range or point at a non-audio stream, so readers go through slowGetAudioIndex, which
        /// checks it.
        /// </summary>
        public SByte m_rawCurrentAudio;
        public SByte m_rawCurrentSubtitle;
        /// <summary>
        /// Minutes of archive depth; 0xFFFF is read back as TimeSpan.MaxValue by ArchiveRecordTime.
        /// </summary>
        public UInt16 m_rawArchiveRecordTime;

        public String m_LogoUrl
        {
            get
            {
                return m__LogoUrl;
            }
        }
        /// <summary>
        /// True when any of the three optional extension objects is allocated; the logo URL is not
        /// counted.
        /// </summary>
        public bool IsAnyExtFields
        {
            get
            {
                return m_AdditionLinks != null || m_TextDescription != null ||
                    m_EpgAlias != null;
            }
        }

        /// <summary>
        /// Reads return "" when no description object exists. A write creates the object only for a
        /// non-empty value, so clearing an absent description allocates nothing. Once the object
        /// exists, an empty or null value is stored as given.
        /// </summary>
        public String m_Description
        {
            get
            {
                if (m_TextDescription != null)
                    return m_TextDescription.m_Description;
                else
                    return "";
            }
            set
            {
                if (m_TextDescription == null)
                {
                    if (!string.IsNullOrEmpty(value))
                        m_TextDescription = new ChannelDescription();
                    else
                        return;
                }

                m_TextDescription.m_Description = value;
            }
        }

        public String m_IptvUserAgent
        {
            get
            {
                if (m_TextDescription != null)
                    return m_TextDescription.m_IptvUserAgent;
                else
                    return "";
            }
            set
            {
                if (m_TextDescription == null)
                {
                    if (!string.IsNullOrEmpty(value))
                        m_TextDescription = new ChannelDescription();
                    else
                        return;
                }

                m_TextDescription.m_IptvUserAgent = value;
            }
        }

        public String m_IptvReferer
        {
            get
            {
                if (m_TextDescription != null)
                    return m_TextDescription.m_IptvReferer;
                else
                    return "";
            }
            set
            {
                if (m_TextDescription == null)
                {
                    if (!string.IsNullOrEmpty(value))
                        m_TextDescription = new ChannelDescription();
                    else
                        return;
                }

                m_TextDescription.m_IptvReferer = value;
            }
        }

        public String m_WebSite
        {
            get
            {
                if (m_TextDescription != null)
                    return m_TextDescription.m_WebSite;
                else
                    return "";
            }
            set
            {
                if (m_TextDescription == null)
                {
                    if (!string.IsNullOrEmpty(value))
                        m_TextDescription = new ChannelDescription();
                    else
                        return;
                }

                m_TextDescription.m_WebSite = value;
            }
        }

        public String m_FormatPack
        {
            get
            {
                if (m_TextDescription != null)
                    return m_TextDescription.m_FormatPack;
                else
                    return "";
            }
            set
            {
                if (m_TextDescription == null)
                {
                    if (!string.IsNullOrEmpty(value))
                        m_TextDescription = new ChannelDescription();
                    else
                        return;
                }

                m_TextDescription.m_FormatPack = value;
            }
        }

        /// <summary>
        /// Alias of m_NetworkName; both names read and write the same field.
        /// </summary>
        public String m_Region
        { 
            get
            {
                return m_NetworkName;
            }
            set
            { 
                m_NetworkName = value ; 
            }
        }

        /// <summary>
        /// Alias of m_ProviderName; both names read and write the same field.
        /// </summary>
        public String m_Genre
        {
            get { return m_ProviderName; }
            set { m_ProviderName = value; }
        }

        public static string CHANNEL_DELAYED_URL
        {
            get
            {
                return "CHANNEL_DELAYED_URL";
            }
        }

        public static string CHANNEL_NO_ACCESS_URL
        {
            get
            {
                return "CHANNEL_NO_ACCESS_URL";
            }
        }


        /// <summary>
        /// ResetFields runs first so the given id is not overwritten by the reset.
        /// </summary>
        public Channel(ChannelID id)
        {
            ResetFields();
            m_ID = id;
        }

        public Channel()
        {
            ResetFields();
        }

        /// <summary>
        /// Merges a scanned channel into this stored one. Identity, PIDs, frequency, transmission
        /// parameters, URL and catchup data are always taken from the scan. Caption, number, EPG
        /// shift and 3D format are taken only when the matching EUserChangedFlags bit is clear.
        /// Provider and network names are kept when the scan has none. The scanner tag is reset to
        /// Unknow at the end.
        /// </summary>
        public void UpdateParametersFromScannedChannel(Channel channel, bool isImport)
        {
            m_ID = channel.m_ID;
            m_TunerType = channel.m_TunerType;

            if ((m_UserChangedFlags & EUserChangedFlags.Caption) == 0) m_Caption = channel.m_Caption;


            // Example: number 5 with original 5, and a scan with number 7 and original 7, gives 7
            // and 7. Number 12 with original 5 was renumbered, so it stays 12 while the original
            // becomes 7.
            if ((m_UserChangedFlags & EUserChangedFlags.Number) == 0)
            {
                if (m_ChannelNumber == m_OrigenalChannelNumber)
                {
                    m_ChannelNumber = channel.m_ChannelNumber;
                } m_OrigenalChannelNumber = channel.m_OrigenalChannelNumber;
            }


            if (!string.IsNullOrEmpty(channel.m_ProviderName))
                m_ProviderName = channel.m_ProviderName;

            if (!string.IsNullOrEmpty(channel.m_NetworkName))
                m_NetworkName = channel.m_NetworkName;

            m_VideoPID = channel.m_VideoPID;
            m_PCR_PID = channel.m_PCR_PID;
            m_PMT_PID = channel.m_PMT_PID;
            m_ECM_PID = channel.m_ECM_PID;
            m_Frequency = channel.m_Frequency;
            m_NID = channel.m_NID;
            m_TID = channel.m_TID;
            m_IndexInSourceList = channel.m_IndexInSourceList;

            // With no scanned streams, an import keeps the existing streams and audio choice,
            // while a real scan drops them and resets the audio index.
            if (channel.m_LngStreams == null)
            {
                if (!isImport)
                {
                    m_LngStreams = null;
                    m_rawCurrentAudio = 0;
                }
            }
            else
            {
                // во время обновления списка каналов мы пытаемся сохранить текущие языковые настроки,
                // таким образом если аудиопоток изменился не в текущей дорожке или же дорожка вообще исчязла
                // выставим таки новые параметры
                if (
                    (
                    m_LngStreams == null ||
                    m_rawCurrentAudio >= channel.m_LngStreams.Length ||
                    m_rawCurrentAudio < 0 ||
                    m_rawCurrentAudio >= m_LngStreams.Length ||
                    !m_LngStreams[m_rawCurrentAudio].IsSameID(channel.m_LngStreams[m_rawCurrentAudio])
                    )
                    )
                {
                    m_rawCurrentAudio = channel.m_rawCurrentAudio;
                    m_ChannelMask = channel.m_ChannelMask;
                }


                // Update subtitles
                SByte subt_index = channel.GetSubtitlesIndexOrMinus();
                // The scanned subtitle choice replaces ours only when it points at a real subtitle
                // stream; otherwise our previous index is kept.
                if (subt_index >= 0)
                {
                    m_rawCurrentSubtitle = subt_index;
                }

                // copy langauge steams 
                m_LngStreams = new ChannelLngStream[channel.m_LngStreams.Length];
                Array.Copy(channel.m_LngStreams, m_LngStreams, channel.m_LngStreams.Length);
            }

            m_SymbolRate = channel.m_SymbolRate;
            m_DvbModulationPack = channel.m_DvbModulationPack;
            m_S2Ext = channel.m_S2Ext;
            m_IsVertPol = channel.m_IsVertPol;
            m_rawArchiveRecordTime = channel.m_rawArchiveRecordTime;

            m_CatchupType = channel.m_CatchupType;


            // Runs before the flags merge below, so the LostedExtFieldsInEngine bit it clears here
            // can still be overwritten by the scanned channel's flags.
            CopyExtFieldFromOldChannel(channel, true);

            // Bits in ManualFlagsMask come from this channel and all other bits from the scan. The
            // 0x50 bits are never taken from the scanned channel. Because the two parts are ORed,
            // a manual bit set on the scanned channel also ends up set.
            m_Flags = (m_Flags & EChFlags.ManualFlagsMask) | (channel.m_Flags & (EChFlags)~0x50);

            // video format
            m_VideoFormat = channel.m_VideoFormat;

            // EpgShift
            if (!IsUserChangedFlag(EUserChangedFlags.EpgShift))
                m_EpgShift = channel.m_EpgShift;

            // 3d
            if ((m_UserChangedFlags & EUserChangedFlags.Video3D) == 0)
                m_3DFormat = channel.m_3DFormat;


            m_Url = channel.m_Url;
            m_ScannerTag = EScannerTag.Unknow;
        }

        /// <summary>
        /// Unlike UpdateParametersFromScannedChannel, this shares the source's array reference
        /// instead of copying it, so both channels see the same array. A null source resets both
        /// indexes to 0.
        /// </summary>
        public void CopyLngStreamsAndCurrentIndexes(Channel channel)
        {
            if (channel.m_LngStreams == null)
            {
                m_LngStreams = null;
                m_rawCurrentAudio = 0;
                m_rawCurrentSubtitle = 0;
            }
            else
            {
                m_LngStreams = channel.m_LngStreams;
                m_rawCurrentSubtitle = channel.m_rawCurrentSubtitle;
                m_rawCurrentAudio = channel.m_rawCurrentAudio;
            }
        }

        /// <summary>
        /// Nothing is copied when the source is flagged LostedExtFieldsInEngine, and this channel's
        /// extension data stays as it was. Otherwise the addition links list is shared by
        /// reference, the text description gets its own copy, and the EPG alias and logo pass
        /// through SetEpgAlias and SetLogoUrl. Those two calls apply only when the source's
        /// priority is not lower than this channel's, using the source's recorded priority.
        /// </summary>
        public void CopyExtFieldFromOldChannel(Channel channel, bool AppendMode)
        {
            if (channel.IsFlag(EChFlags.LostedExtFieldsInEngine) == false)
            {
                m_AdditionLinks = channel.m_AdditionLinks;

                if (channel.m_TextDescription != null)
                {
                    m_TextDescription = new ChannelDescription(channel.m_TextDescription);
                }
                else
                    m_TextDescription = null;

                SetEpgAlias(channel.EpgAliasSourceType, channel.m_EpgAlias);

                SetLogoUrl(channel.LogoSourceTypeByUser, channel.m_LogoUrl, AppendMode, ELogoSourceOfProvider.None);
                SetFlag(EChFlags.LostedExtFieldsInEngine, false);
            }
        }

        /// <summary>
        /// Copies field by field into an existing object. Only m_LngStreams gets a new array.
        /// m_EpgAlias, m_AdditionLinks and m_TextDescription are shared references. m_ImportTime,
        /// m_TempPositionInTree and m_ScannerTag keep result's own values.
        /// </summary>
        public static void Clone(Channel result, Channel sr)
        {
            result.m_ID = sr.m_ID;
            result.m_TunerType = sr.m_TunerType;
            result.m_SubChannelID = sr.m_SubChannelID;

            result.m_Caption = sr.m_Caption;

            result.m_ProviderName = sr.m_ProviderName;
            result.m_NetworkName = sr.m_NetworkName;

            result.m_VideoPID = sr.m_VideoPID;
            result.m_PCR_PID = sr.m_PCR_PID;

            result.m_PMT_PID = sr.m_PMT_PID;
            result.m_ECM_PID = sr.m_ECM_PID;


            result.m_NID = sr.m_NID;

            result.m_TID = sr.m_TID;

            // clone array!
            if (sr.m_LngStreams == null)
                result.m_LngStreams = null;
            else
            {
                result.m_LngStreams = new ChannelLngStream[sr.m_LngStreams.Length];
                Array.Copy(sr.m_LngStreams, result.m_LngStreams, sr.m_LngStreams.Length);
            }
            result.m_rawCurrentSubtitle = sr.m_rawCurrentSubtitle;
            result.m_rawCurrentAudio = sr.m_rawCurrentAudio;

            result.m_ChannelMask = sr.m_ChannelMask;

            result.m_Frequency = sr.m_Frequency;

            result.m_SymbolRate = sr.m_SymbolRate;

            result.m_DvbModulationPack.Value = sr.m_DvbModulationPack.Value;

            result.m_IsVertPol = sr.m_IsVertPol;

            result.m_S2Ext = sr.m_S2Ext;

            result.m_ChCounter = sr.m_ChCounter;
            result.m_ChannelNumber = sr.m_ChannelNumber;
            result.m_OrigenalChannelNumber = sr.m_OrigenalChannelNumber;
            result.m_IndexInSourceList = sr.m_IndexInSourceList;

            result.m_Ratio = sr.m_Ratio;
            result.m_Zoom = sr.m_Zoom;
            result.m_LetterBox = sr.m_LetterBox;

            result.m_CatchupType = sr.m_CatchupType;

            result.m_3DFormat = sr.m_3DFormat;

            result.m_PlaybackTag = sr.m_PlaybackTag;

            result.m_VideoFormat = sr.m_VideoFormat;
            result.m_ItvCodePage = sr.m_ItvCodePage;

            result.m_Url = sr.m_Url;
            result.m_Flags = sr.m_Flags;
            result.m_Favorites1_9 = sr.m_Favorites1_9;

            result.m_UserChangedFlags = sr.m_UserChangedFlags;

            result.m_EpgShift = sr.m_EpgShift;

            //not clone
            result.m_EpgAlias = sr.m_EpgAlias;

            // Reads through the m_LogoUrl property, which returns m__LogoUrl, so this is a plain
            // copy of the stored URL.
            result.m__LogoUrl = sr.m_LogoUrl;

            result.m_LogoFileNameCache = sr.m_LogoFileNameCache;
            result.m_AdditionLinks = sr.m_AdditionLinks;
            result.m_TextDescription = sr.m_TextDescription;

            result.m_rawArchiveRecordTime = sr.m_rawArchiveRecordTime;
        }

        /// <summary>
        /// The new channel starts from ResetFields defaults, so the fields Clone skips come out as
        /// the scanner tag Unknow and zeros.
        /// </summary>
        public Channel CloneMe()
        {
            Channel result = new Channel();

            Channel.Clone(result, this);

            return result;
        }

        /// <summary>
        /// PID values 0 to 3 count as absent; 4 and above count as present.
        /// </summary>
        public static Boolean IsPidPresent(int pid)
        {
            return pid > 3;
        }

        /// <summary>
        /// The checks run in order. A present video PID means Tv. With no video PID, IPTV and
        /// OnlineTV tuners give Radio without looking at streams. Other tuners give Radio when any
        /// stream has type Audio (HlsAudio is not checked here), and Other in every remaining case.
        /// </summary>
        public EChannelType GetChannelType()
        {
            if (IsPidPresent(m_VideoPID))
                return EChannelType.Tv;
            else
            {
                //IPTV and OnLine TV
                if (m_TunerType == ETunerTypes.OnlineTV || m_TunerType == ETunerTypes.IPTV)
                {
                    return EChannelType.Radio;
                }

                //ATSC tv ch from air
                if (m_LngStreams != null)
                {
                    for (int i = 0; i < m_LngStreams.Length; i++)
                    {
                        if (m_LngStreams[i].m_StreamType == EStreamTypes.Audio)
                        {
                            return EChannelType.Radio;
                        }
                    }
                }
            }
            return EChannelType.Other;
        }

        /// <summary>
        /// Two images per channel type, the second one for scrambled channels. A type whose integer
        /// value is 1 gives index 3, or 4 when the Scrambled flag is set.
        /// </summary>
        public EImageIndex GetImageIndex()
        {
            return ( (EImageIndex)((int) GetChannelType()*2 + 1) + (IsFlag(EChFlags.Scrambled) ? 1 : 0));
        }

        /// <summary>
        /// Transponder ID and the whole device ID must both match.
        /// </summary>
        public Boolean IsSameTransponder(Channel ch)
        {
            return ch.m_ID.m_TransponderID == m_ID.m_TransponderID && ch.m_ID.m_DevID.All == m_ID.m_DevID.All;
        }

        /// <summary>
        /// Returns the stored audio index when it points at an Audio or HlsAudio stream, and
        /// otherwise the first such stream. It returns -1 if there are no streams or none is audio.
        /// Example: stored index 5 with three streams, where only stream 1 is audio, returns 1. The
        /// fallback is not written back to m_rawCurrentAudio.
        /// </summary>
        public SByte slowGetAudioIndex()
        {
            if (m_LngStreams == null) return -1;
            SByte index = m_rawCurrentAudio;
            if ((index < 0) ||
                 (index >= m_LngStreams.Length) ||
                 ((m_LngStreams[index].m_StreamType != EStreamTypes.Audio) &&
                  (m_LngStreams[index].m_StreamType != EStreamTypes.HlsAudio))
               )
            {
                for (index = 0; index < m_LngStreams.Length; index++)
                {
                    if ((m_LngStreams[index].m_StreamType == EStreamTypes.Audio) ||
                         (m_LngStreams[index].m_StreamType == EStreamTypes.HlsAudio)
                       )
                        break;
                }
                if (index >= m_LngStreams.Length)
                {
                    return -1;
                }
            }
            return index;
        }

        public void SetAudioIndex(SByte index)
        {
            m_rawCurrentAudio = index;            
        }

        /// <summary>
        /// Same selection as slowGetAudioIndex, but for Subtitle and HlsSubtitles streams.
        /// </summary>
        public SByte slowGetSubtitlesIndex()
        {
            if (m_LngStreams == null) return -1;
            SByte index = m_rawCurrentSubtitle;
            if ((index < 0) ||
                 (index >= m_LngStreams.Length) ||
                 ((m_LngStreams[index].m_StreamType != EStreamTypes.Subtitle) &&
                  (m_LngStreams[index].m_StreamType != EStreamTypes.HlsSubtitles))
               )
            {
                for (index = 0; index < m_LngStreams.Length; index++)
                {
                    if (m_LngStreams[index].m_StreamType == EStreamTypes.Subtitle ||
                        m_LngStreams[index].m_StreamType == EStreamTypes.HlsSubtitles)
                        break;
                }
                if (index >= m_LngStreams.Length) return -1;
            }
            return index;
        }

        /// <summary>
        /// Unlike slowGetSubtitlesIndex there is no fallback search. Any stored index that isn't a
        /// valid subtitle stream gives -1, which UpdateParametersFromScannedChannel relies on to
        /// tell that no subtitle was chosen.
        /// </summary>
        public SByte GetSubtitlesIndexOrMinus()
        {
            if (m_LngStreams == null) return -1;
            SByte index = m_rawCurrentSubtitle;
            if (index < 0 ||
                 index >= m_LngStreams.Length ||
                 ((m_LngStreams[index].m_StreamType != EStreamTypes.Subtitle) &&
                   (m_LngStreams[index].m_StreamType != EStreamTypes.HlsSubtitles))
               )
                return -1;
            return index;
        }

        /// <summary>
        /// Returns the PID of the first Teletext stream, or 0 when there is none or no streams at
        /// all.
        /// </summary>
        public int GetTeletextPid()
        {
            if (m_LngStreams == null) return 0;

            for (SByte i = 0; i < m_LngStreams.Length; i++)
            {
                if (m_LngStreams[i].m_StreamType == EStreamTypes.Teletext)
                    return m_LngStreams[i].m_Pid;
            }
            return 0;
        }

        public static String GetEmptyName()
        {
            return "no name";
        }

        /// <summary>
        /// Null or empty counts as empty, and so does any name starting with the 7 characters
        /// "noname " or "no name" (for example "no name 3"). Names shorter than 7 characters return
        /// false, so a bare "noname" is not treated as empty.
        /// </summary>
        public static bool IsEmptyName(string s)
        {
            if (string.IsNullOrEmpty(s))
                return true;

            if (s.Length < 7)
                return false;

            return s.Substring(0, 7) == "noname " || s.Substring(0, 7) == "no name";
        }

        public bool IsFlag(EChFlags flag)
        {
            return (m_Flags & flag) != 0;
        }

        public void SetFlag(EChFlags flag, bool v)
        {
            // Clears the flag bits, then ORs them back in only when v is true; several bits passed
            // at once are set or cleared together.
            m_Flags = (m_Flags & ~flag) | (v ? flag : 0);
        }

        public bool QuickIsFavorites
        {
            get
            {
                if (m_Favorites1_9 != 0)
                    return true;
                else
                    return (m_Flags & EChFlags.Favorite0) != 0;
            }
        }

        /// <summary>
        /// Favorite membership bitmask. Bit 0 lives in the Favorite0 flag and bits 1 and up live in
        /// m_Favorites1_9. The getter combines the Favorite0 bit, shifted right by 6, with
        /// m_Favorites1_9 shifted left by one.
        /// </summary>
        public UInt32 Favorites
        {
            get
            {
                return ((uint)(m_Flags & EChFlags.Favorite0) >> 6) + ((uint)m_Favorites1_9 << 1);
            }
            // Example: value 5 (binary 101) sets Favorite0, and 5 >> 1 = 2 stores bit 1 in
            // m_Favorites1_9.
            set
            {
                if ((value & 1) != 0)
                    m_Flags |= EChFlags.Favorite0;
                else
                    m_Flags &= ~EChFlags.Favorite0;

                m_Favorites1_9 = (byte)(value >> 1);
            }
        }

        /// <summary>
        /// Index 0 maps to the Favorite0 flag and index n to bit n-1 of m_Favorites1_9, so index 3
        /// uses mask 4. 255 - mask is the byte complement used to clear that bit.
        /// </summary>
        public void SetFavorites(int bit_index, bool v)
        {
            if (bit_index == 0)
            {
                if (v) m_Flags |= EChFlags.Favorite0;
                else m_Flags &= ~EChFlags.Favorite0;
                return;
            }

            byte mask = (byte)(1 << (bit_index - 1));

            if (v) m_Favorites1_9 |= mask;
            else m_Favorites1_9 = (byte)(m_Favorites1_9 & (255 - mask));
        }

        public bool IsUserChangedFlag(EUserChangedFlags flag)
        {
            return (m_UserChangedFlags & flag) != 0;
        }

        public void SetUserChangedFlag(EUserChangedFlags flag, bool v)
        {
            m_UserChangedFlags = (m_UserChangedFlags & ~flag) | (v ? flag : 0);
        }

        /// <summary>
        /// LNB port and position are written only for DVB_S; other tuner types keep whatever those
        /// ID fields held before.
        /// </summary>
        public void SetShortProviderID(ShortProviderID sp, ETunerTypes tuner_type)
        {
            m_ID.m_DevID = sp.m_DeviceID;
            m_TunerType = tuner_type;
            if (m_TunerType == ETunerTypes.DVB_S)
            {
                m_ID.LnbPort = sp.m_Lnb;
                m_ID.Position = sp.m_Position;
            }
        }

        /// <summary>
        /// The device IDs must compare equal. LNB port and position are also compared when this
        /// channel's own tuner type is DVB_S; the other channel's tuner type is not checked.
        /// </summary>
        public bool IsSameShortProviderID(Channel ch)
        {
            if (m_ID.m_DevID.Compare(ch.m_ID.m_DevID) != 0)
                return false;


            if (m_TunerType == ETunerTypes.DVB_S)
            {
                if (m_ID.LnbPort != ch.m_ID.LnbPort ||
                    m_ID.Position != ch.m_ID.Position)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The source priority of the EPG alias, packed into bits 7 and 8 of m_UserChangedFlags
        /// (mask 0x180), so it holds values 0 to 3.
        /// </summary>
        public EChangesSourceType EpgAliasSourceType
        {
            get
            {
                return (EChangesSourceType)(((int)(m_UserChangedFlags & (EUserChangedFlags)0x180)) >> 7);
            }
            set
            {
                var new_bits = ((EUserChangedFlags)(((byte)value) << 7));
                m_UserChangedFlags = (m_UserChangedFlags & ~(EUserChangedFlags)0x180) | new_bits;
            }
        }

        /// <summary>
        /// Applies the alias only when its source priority is equal to or higher than the one
        /// already recorded, so an equal-priority source overwrites. The new priority is stored in
        /// the same bits EpgAliasSourceType reads. Returns whether the alias was applied.
        /// </summary>
        public bool SetEpgAlias(EChangesSourceType type, EpgAlias al)
        {
            if (EpgAliasSourceType <= type)
            {
                m_EpgAlias = al;
                var new_bits2 = ((EUserChangedFlags)(((byte)type) << 7));
                m_UserChangedFlags = (m_UserChangedFlags & ~(EUserChangedFlags)0x180) | new_bits2;

                return true;
            }


            return false;
        }

        /// <summary>
        /// Returns true when the URL was applied. On success the logo file cache is dropped and the
        /// new source type is packed into bits 5 and 6 (mask 0x60) of m_UserChangedFlags.
        /// </summary>
        public bool SetLogoUrl(EChangesSourceType type, string url, bool appendMode = false, ELogoSourceOfProvider providerLogoMode = ELogoSourceOfProvider.None)
        {
            EChangesSourceType old_mode = this.LogoSourceTypeByUser;
            // When no logo is stored, a ChannelList or Automatic priority is treated as None, so
            // any source may fill the empty slot.
            if (string.IsNullOrEmpty(m__LogoUrl) == true)
            {
                if (old_mode == EChangesSourceType.ChannelList ||
                    old_mode == EChangesSourceType.Automatic
                    )
                    old_mode = EChangesSourceType.None;
            }

            // Three cases apply the URL. The first is a higher-priority source. The second is an
            // Automatic source that follows a ChannelList one, when the provider logo comes from
            // the guide. The third is the same source type, unless append mode would overwrite
            // with an empty URL.
            if (old_mode < type ||
            (old_mode == EChangesSourceType.ChannelList && type == EChangesSourceType.Automatic && providerLogoMode == ELogoSourceOfProvider.Guide) ||
            (old_mode == type && (appendMode == false || string.IsNullOrEmpty(url) == false))
            )
            {
                // An empty URL is stored as null, so m__LogoUrl never holds "".
                m__LogoUrl = string.IsNullOrEmpty(url) ? null : url;
                m_LogoFileNameCache = null;

                var bits2 = ((EUserChangedFlags)(((byte)type) << 5));
                m_UserChangedFlags = (m_UserChangedFlags & ~(EUserChangedFlags)0x60) | bits2;
                return true;
            }


            return false;
        }

        /// <summary>
        /// Shares the 0x60 bit range with SetLogoUrl; setting it directly changes the priority
        /// without touching the URL.
        /// </summary>
        public EChangesSourceType LogoSourceTypeByUser
        {
            get
            {
                return (EChangesSourceType)(((int)(m_UserChangedFlags & (EUserChangedFlags)0x60)) >> 5);
            }
            set
            {
                var new_bits = ((EUserChangedFlags)(((byte)value) << 5));
                m_UserChangedFlags = (m_UserChangedFlags & ~(EUserChangedFlags)0x60) | new_bits;
            }
        }

        public TimeSpan ArchiveRecordTime
        {
            get
            {
                if (m_rawArchiveRecordTime == 0xFFFF) return TimeSpan.MaxValue;
                else return TimeSpan.FromMinutes(m_rawArchiveRecordTime);
            }
            // Converts to whole minutes, cutting off any fraction, so 90.5 minutes is stored as
            // 90. Values of 0xFFFF minutes or more are clamped to the 0xFFFF marker.
            set
            {
                double minutes = value.TotalMinutes;
                m_rawArchiveRecordTime = minutes >= 0xFFFF ? (UInt16)0xFFFF : (UInt16)minutes;
            }
        }

        /// <summary>
        /// Null or empty counts as readable. URLs starting with '?', '*' or '#', and the exact
        /// CHANNEL_DELAYED_URL marker, are not readable. CHANNEL_NO_ACCESS_URL is not rejected
        /// here.
        /// </summary>
        public static bool IsReadableUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return true;

            if (url[0] == '?')
                return false;

            if (url[0] == '*')
                return false;

            if (url[0] == '#')
                return false;


            if (url == CHANNEL_DELAYED_URL)
                return false;

            return true;
        }

        /// <summary>
        /// True only for a leading '?' or '*', a subset of the prefixes IsReadableUrl rejects.
        /// </summary>
        public static bool IsCrypterUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;

            if (url[0] == '?')
                return true;

            if (url[0] == '*')
                return true;

            return false;
        }

        /// <summary>
        /// Returns "" for null or unreadable URLs and the URL itself otherwise, so an empty input
        /// comes back as "".
        /// </summary>
        public static string GetIfsReadableUrl(String url)
        {
            if (url == null)
                return "";

            if (IsReadableUrl(url) == false)
                return "";

            return url;
        }

        //Reset fields
        void ResetFields()
        {
            m_LngStreams = null;
            m_AdditionLinks = null;
            m_TextDescription = null;
            m__LogoUrl = null;
            m_LogoFileNameCache = null;
            m_EpgAlias = null;

            m_ECM_PID = 0;
            m_ChannelMask = 0;
            m_ChannelNumber = 0;
            m_OrigenalChannelNumber = 0;
            m_VideoFormat = EVideoFormatType.MPEG;
            m_ScannerTag = EScannerTag.Unknow;
            m_UserChangedFlags = EUserChangedFlags.NoFlags;
            m_ChCounter = 0;
            m_Ratio.Value = 0;
            m_LetterBox = ELetterBox.LBM_NONE;
            m_Zoom = 0;
            m_3DFormat = E3DFormat.m2D;

            m_Url = null;

            m_S2Ext.Value = 0;

            m_rawArchiveRecordTime = 0;

            m_Flags = EChFlags.NoFlags;
            m_Favorites1_9 = 0;
        }

        /// <summary>
        /// Only drops references to the name strings, the stream array and the URL; the extension
        /// objects and logo fields stay attached.
        /// </summary>
        public void Dispose()
        {
            m_Caption = null;
            m_NetworkName = null;
            m_LngStreams = null;
            m_ProviderName = null;
            m_Url = null;
        }
    }

}
