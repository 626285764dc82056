/*
 * Holds per-provider tuning settings: satellite LNB, local oscillator and DiSEqC switch
 * configuration, plus IPTV buffering, RTP mode, network interface and SDT/EIT parser switches. The
 * constructor fills in defaults, and GetDiseqPort reads the DiSEqC device array to pick the switch
 * port.
 */
using System;

namespace MinoBex
{
    public enum ESubListType
    {
        RadioAndTV = 1,
        Transponder = 2,
        All = 0,
        CurrentChannelList = 3
    }
    public enum EDiseqTypes
    {
        DT_NONE = 0,
        /// <summary>
        /// Values run 1, 2 and 3 implicitly; 4 and 5 are then assigned explicitly, out of
        /// declaration order.
        /// </summary>
        DT_TONE_BUST,
        DT_10,
        DT_22KHZ,
        DT_MutltiSwitch = 5,
        DT_11 = 4,
        DT_Positioner = 16,
    }
    public enum ELnbTypes
    {
        KuUniversal = 0,
        KuCircular,
        CBand,
        StackedCBand,
    }
    public class CProviderParams
    {
        public struct TDiseqDevice
        {
            public EDiseqTypes m_Type;
            public int m_PortOrPosition;
        }

        public ELnbTypes m_LnbType;
        public int m_LOF1;
        public int m_LOF2;
        public int m_Switch;
        public bool m_Power;
        public int m_AngularPositionX10;
        public TDiseqDevice[] m_DiseqDevices;
        public BaseTypes.DeviceID m_DeviceID; 
        public int m_BufferingInMs;
        public bool m_bDynamicUrl;
        public bool m_bNotOpenNextClipAfterFinish;
        public EBandwidthAlias m_DefaultBandwith;
        public EIptvRtpMode m_IptvRtpMode;
        public bool m_bDisableSdtParser;
        public bool m_bDisableEitParser;
        public UInt32 m_NetInterface;

        public CProviderParams()
        {
            m_LnbType = ELnbTypes.KuUniversal;
            m_Switch = 0;
            m_LOF2 = 0;
            m_LOF1 = 0;
            m_Power = false;
            m_AngularPositionX10 = 0;
            // Always two slots, both starting as DT_NONE; m_PortOrPosition keeps its default of 0.
            m_DiseqDevices = new TDiseqDevice[2];
            for (int i = 0; i < 2; i++)
            {
                m_DiseqDevices[i].m_Type = EDiseqTypes.DT_NONE;
            }

            m_BufferingInMs = 0;

            m_bDynamicUrl = false;

            m_bNotOpenNextClipAfterFinish = false;

            m_DefaultBandwith = EBandwidthAlias.Unknown;
            m_IptvRtpMode = EIptvRtpMode.Disabled;
        }

        public Int32 GetDiseqPort()
        {
            // Returns the port of the first switch-type slot in array order, e.g. {DT_Positioner
            // 7, DT_10 3} gives 3. Tone burst, positioner and none are skipped. Returning 0 when
            // nothing matches looks the same as port 0.
            foreach (TDiseqDevice tDiseqDevice in m_DiseqDevices)
            {
                if ((tDiseqDevice.m_Type == EDiseqTypes.DT_10) || (tDiseqDevice.m_Type == EDiseqTypes.DT_11) || (tDiseqDevice.m_Type == EDiseqTypes.DT_22KHZ) || (tDiseqDevice.m_Type == EDiseqTypes.DT_MutltiSwitch))
                {
                    return tDiseqDevice.m_PortOrPosition;
                }
            }
            return 0;
        }
    }
}
