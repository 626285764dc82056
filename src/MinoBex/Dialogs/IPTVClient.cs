using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace MinoBex.Dialogs
{
    /// <summary>
    /// Defines how to handle RTP packets; used by IPTVClient.
    /// </summary>
    public enum EIptvRtpMode
    {
        /// <summary>
        /// RTP packets are getting handled if packets contains content.
        /// </summary>
        Enabled = 1,
        /// <summary>
        /// RTP packets are getting handled if exists one DataPacket which is RTP packet containing content.
        /// </summary>
        Auto = 0,
        /// <summary>
        /// RTP packets are not handled by engine.
        /// </summary>
        Disabled = 2
    }

    public class IPTVClient : Base
    {
        #pragma warning disable 1591

        #region Public fields

        public EOperation m_Operation;
        /// <summary>
        /// Nothing here creates the list, so it stays null until a caller assigns one.
        /// </summary>
        public List<IPAddress> m_NetworkInterfaces;
        public int m_Current;
        public bool m_bSDTParse2;
        public bool m_bEITParse;
        public bool m_bUseProxy;
        public string m_ProxyHost;
        public int m_ProxyPort;
        /// <summary>
        /// Until assigned, this field holds Auto, because Auto is the enum value 0 and a new
        /// instance starts with zeroed fields.
        /// </summary>
        public EIptvRtpMode m_RtpMode;
        /// <summary>
        /// The traffic count is a long, while the error count is an int, so only the traffic count
        /// has the wider range.
        /// </summary>
        public long m_TrafficCount;
        public int m_ErrorCount;
        /// <summary>
        /// This flag is kept separately from m_RtpMode, and nothing in this class keeps the two
        /// consistent.
        /// </summary>
        public bool m_bRtpEnabled;

        #endregion

        #pragma warning restore 1591
    }


    #region "Safe Structures" (can not contain by value objects)

    // <summary>
    // See original structure in EngineApi\Dialogs\IPTVClient.h
    // </summary>
    [StructLayout(LayoutKind.Sequential, Size = 652)]
    internal struct SIPTVClient
    { private int alignment; }

    // <summary>
    // See original structure in EngineApi\Dialogs\IPTVClient.h
    // </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct SIPTVStatistic
    { private long alignment; }
    #endregion
}
