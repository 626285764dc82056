/*
 * Holds proxy parameters, bitrate and video-height caps for adaptive streams, a flag for opening a
 * file and a channel together, and caps on how many IPTV, mosaic and timeshift-buffer graphs run
 * at once, and maps them to the "Other" ini section. Load starts from SetDefault, so the graph
 * caps fall back to 20, 20 and 100 when their keys are absent. Save writes every field back to
 * EnginesSettings._Ini under the same keys.
 */
using BaseEngine;
using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Network and misc settings. Ini section "Other".
    /// </summary>
    public class OtherSettings
    {
        /// <summary>
        /// Limits for adaptive network streams; 0 = no limit.
        /// </summary>
        public class NetworkRecommendations
        {
            public int m_MaxBitrate;
            public int m_MaxVideoHeight;
        }

        const string SECTION = "Other";

        public ProxyParams m_Proxy = new ProxyParams();
        public NetworkRecommendations m_NetworkRecommendations = new NetworkRecommendations();
        public bool m_bOpenFileAndChannelInSameTime;
        /// <summary> limits of graphs working at once </summary>
        public int m_MaxIPTVChannelsAtOnce, m_MaxMosaicChannelsAtOnce, m_MaxTimeShiftBuffersAtOnce;

        /// <summary>
        /// Replaces the proxy and recommendation objects with new instances instead of clearing
        /// them, so a caller still holding the old objects does not see values loaded later.
        /// </summary>
        public void SetDefault()
        {
            m_Proxy = new ProxyParams();
            m_NetworkRecommendations = new NetworkRecommendations();
            m_bOpenFileAndChannelInSameTime = false;
            m_MaxIPTVChannelsAtOnce = 20;
            m_MaxMosaicChannelsAtOnce = 20;
            m_MaxTimeShiftBuffersAtOnce = 100;
        }

        public void Load(NetIniFile ini)
        {
            // Must run before the reads: it supplies fresh nested objects and the defaults that
            // the last three reads fall back on.
            SetDefault();
            m_Proxy.m_bEnabled = ini.ReadBool(SECTION, "ProxyEnabled", false);
            m_Proxy.m_Host = ini.ReadString(SECTION, "ProxyHost", "");
            m_Proxy.m_Port = ini.ReadInt(SECTION, "ProxyPort", 0);
            m_Proxy.m_bAuthenticationEnabled = ini.ReadBool(SECTION, "ProxyAuth", false);
            m_Proxy.m_Login = ini.ReadString(SECTION, "ProxyLogin", "");
            m_Proxy.m_Password = ini.ReadString(SECTION, "ProxyPassword", "");
            m_NetworkRecommendations.m_MaxBitrate = ini.ReadInt(SECTION, "MaxBitrate", 0);
            m_NetworkRecommendations.m_MaxVideoHeight = ini.ReadInt(SECTION, "MaxVideoHeight", 0);
            m_bOpenFileAndChannelInSameTime = ini.ReadBool(SECTION, "OpenFileAndChannelInSameTime", false);
            // Passes the current value as the default, so a missing key keeps the SetDefault
            // figure, for example 20 for MaxIPTV.
            m_MaxIPTVChannelsAtOnce = ini.ReadInt(SECTION, "MaxIPTV", m_MaxIPTVChannelsAtOnce);
            m_MaxMosaicChannelsAtOnce = ini.ReadInt(SECTION, "MaxMosaic", m_MaxMosaicChannelsAtOnce);
            m_MaxTimeShiftBuffersAtOnce = ini.ReadInt(SECTION, "MaxBuffers", m_MaxTimeShiftBuffersAtOnce);
        }

        /// <summary>
        /// Uses the shared EnginesSettings._Ini rather than an ini passed in, unlike Load.
        /// </summary>
        public void Save()
        {
            NetIniFile ini = EnginesSettings._Ini;
            ini.WriteBool(SECTION, "ProxyEnabled", m_Proxy.m_bEnabled);
            ini.WriteString(SECTION, "ProxyHost", m_Proxy.m_Host);
            ini.WriteInt(SECTION, "ProxyPort", m_Proxy.m_Port);
            ini.WriteBool(SECTION, "ProxyAuth", m_Proxy.m_bAuthenticationEnabled);
            ini.WriteString(SECTION, "ProxyLogin", m_Proxy.m_Login);
            ini.WriteString(SECTION, "ProxyPassword", m_Proxy.m_Password);
            ini.WriteInt(SECTION, "MaxBitrate", m_NetworkRecommendations.m_MaxBitrate);
            ini.WriteInt(SECTION, "MaxVideoHeight", m_NetworkRecommendations.m_MaxVideoHeight);
            ini.WriteBool(SECTION, "OpenFileAndChannelInSameTime", m_bOpenFileAndChannelInSameTime);
            ini.WriteInt(SECTION, "MaxIPTV", m_MaxIPTVChannelsAtOnce);
            ini.WriteInt(SECTION, "MaxMosaic", m_MaxMosaicChannelsAtOnce);
            ini.WriteInt(SECTION, "MaxBuffers", m_MaxTimeShiftBuffersAtOnce);
        }
    }
}
