using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Concurrent;
    



namespace ChFormat
{
    public struct CDynamicListFilterItem
    {
        public int m_Position;
        public int m_Lnb;
        public MinoBex.CDeviceID m_DeviceID;



    };

#if DUPLICATE // built from src/ChFormat/EShowNumbers.cs
    public enum EShowNumbers
    {
        None = 0,
        Numbers = 1,
        SatPositions2 = 2,
        SatPositionsAndNumbers = 3
    }
#endif
}


namespace MinoBex
{
    public class CDeviceIDref
    {
        public CDeviceID m_ID;
        public CDeviceIDref(CDeviceID id)
        {
            m_ID = id;
        }

    };

    public struct CLanguageID
    {
        UInt32 m_ID;
        internal unsafe void FromPChar(sbyte* c)
        { m_ID = (UInt32)((*(Int32*)c) & 0x00FFFFFF); }

        internal unsafe void GetAsPChar(sbyte* dest)
        {
            (*(Int32*)dest) = (Int32)m_ID;
        }
 
        public UInt32 UIntValue
        {
            get
            {
                return m_ID;
                
            }
            set
            {
                m_ID = value;
            }
        }
        public CLanguageID(UInt32 id)
        {
            m_ID = id;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Compare(CLanguageID v)
        {
            return (m_ID == v.m_ID);
        }
    };

    public struct CChannelLngStream
    {
        public EStreamTypes m_StreamType;
        public SByte m_SubType;
        public CLanguageID m_LanguageID;
        public Int16 m_composition_page_id_PageNumber;
        public Int16 m_ancillary_page_id_MagazineNumber;
        public Int16 m_Pid;    

        public Int32 GetChannelNumber()
        {
            Int32 magazine;
            if (m_ancillary_page_id_MagazineNumber == 0)
            {
                magazine = 8;
            }
            else
            {
                magazine = (Int32)m_ancillary_page_id_MagazineNumber;
            }

            return (magazine * 100 + (((Int32)m_composition_page_id_PageNumber >> 4) * 10) + ((Int32)m_composition_page_id_PageNumber & 0x000F));
            
        }

        public void SetByNumber(Int32 v)
        {
            m_composition_page_id_PageNumber = (Int16)((v % 10) + (((v % 100) / 10) << 4));
            v = v / 100;
            Int32 magazine;
            if (v == 8)
            {
                magazine = 0;
            }
            else
            {
                magazine = v;
            }
            m_ancillary_page_id_MagazineNumber = (Int16)magazine;
        }

        public UInt16 GetCaType()
        {
            return (UInt16)m_ancillary_page_id_MagazineNumber;
        }

        public UInt16 GetEMM()
        {
            return (UInt16)m_composition_page_id_PageNumber;
        }


        public UInt16 GetECM()
        {
            return (UInt16)m_Pid;
        }

        public UInt32 GetProviderID()
        {

            return m_LanguageID.UIntValue;
        }


    };



    public enum EMisPressentFlag
    {
        None = 0,
        StreamID = 1,
        All = 2
    }

    public enum EStreamTypes
    {
        Audio = 1,
        Subtitle = 2,
        CaSystem = 5,
        BinData = 6
    }

    public enum EVideoFormatType
    {
        MPEG = 0,
        H264 = 1,
        WMV = 2
    }

    public enum ERatio
    {
        rUnknow = 0,
        r4_3 = 3,
        r16_9 = 9,
        r16_10 = 10,
        r11_5 = 5,
        rFree = 6
    }

    public enum ELetterBox
    {
        LBM_NONE = 0,
        LBM_4_3 = 1,
        LBM_16_9 = 2,
        LBM_16_10 = 3,
        LBM_SuperZoom = 4,
        LBM_AutoCut = 5
    }

    public enum E3DFormat
    {
        m2D,
        m3D_LR,
        m3D_RL
    }

    public enum ETunerTypes
    {
        TUNER_ERROR = 0,
        UNKNOW = 1,
        DVB_S = 2,
        DVB_C = 3,
        DVB_T = 4,
        IPTV = 5,
        MPEG2 = 6,
        ATSC = 7,
        AnalogTV = 8,
        OnlineTV= 9,
        ISDB_T = 10

    }

    public enum EAudioSubTypes
    {
        Unknown = -1,
        MPEG = 0,
        AC3 = 1,
        AAC = 2,
        WMA = 3
    }

    public enum ESubtitleSubTypes
    {
        Unknown = 0,
        Teletext = 1,
        Bitmap = 2,
        ClosedCaptioning = 3
    }

    public enum EChannelType
    {
        Tv = 0, Radio = 1, Other = 2
    }

    public enum EPilotValues
    {
        NotDefined = 0,
        Off = 1, 
        On = 2, 
        NotSet = -1
    }

    public enum EModulationValues
    {
        m16QAM = 0, m32QAM = 1, m64QAM = 2, m128QAM = 3, m256QAM = 4,
        mQPSK = 20, mBPSK = 21, mOQPSK = 22, m8VSB = 23, m16VSB = 24,
        m16APSK = 29, m32APSK = 30,
        mNBC_QPSK = 31, mNBC_8PSK = 32,
        NotDefined = -1
    }

    public enum EFecValues
    {
        FEC_AUTO = 0, FEC_1_2 = 1, FEC_2_3 = 2, FEC_3_4 = 3, FEC_3_5 = 4, FEC_4_5 = 5, FEC_5_6 = 6, FEC_5_11 = 7,
        FEC_7_8 = 8, FEC_8_9 = 9, FEC_9_10 = 10
    }

    public enum ERollOffValues
    {
        NotDefined = 0,
        r20 = 1, r25 = 2, r35 = 3, NotSet = -1
    }

    public enum EImageIndex
    {
        Node = 0, VideoFree = 1, VideoScrambled = 2, RadioFree = 3, RadioScrambled = 4, OtherFree = 5, OtherScrambled = 6
    }

    [Flags]
    public enum EChFlags
    {
        NoFlags = 0, Scrambled = 1, ScrambledFromTS = 4, CaptionFromEPG = 2,
        Favorite = 64, 
        LoginPassword = 32, MultiInputStreamID = 16, AudioAndSubtitlesSelected = 8,
        ManualFlagsMask = Favorite | AudioAndSubtitlesSelected

    }

    public interface ISyncController
    {
        // Methods
        void SyncController_BeginInvoke(Delegate method, object[] args);
        void SyncController_Invoke(Delegate method, object[] args);
    }




}
