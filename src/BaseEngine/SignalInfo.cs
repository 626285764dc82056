namespace BaseEngine
{
    /// <summary>
    /// Tuner signal or network stream state. "OrMinus" fields are -1 when the device does not
    /// report them.
    /// </summary>
    public class SignalInfo
    {
        /// <summary> signal level, or buffer filling for network streams, 0..100 </summary>
        public int m_LevelOrBufferingPercent;
        public int m_QualityOrMinus = -1;
        public int m_bSignalLockedOrMinus = -1;
        public int m_bSignalPresentOrMinus = -1;
        /// <summary> level in mdB; -1000000 when unknown </summary>
        public int m_LevelMDecibelOrMinus2 = -1000000;
        public int m_SNR = -1;
        public int m_MinSNR = -1;
        public int m_BER = -1;

        public ENetworkConnectionStatus m_NetworkStatus;
        public int m_Peers = -1;
        public long m_TrafficCounter;
        public long m_DroppedTraffic;
        /// <summary> bytes per second </summary>
        public int m_TrafficSpeedCurrent;
        public bool m_bErrorMessagePresent;

        public int LevelOrQuality
        {
            get { return m_LevelOrBufferingPercent >= 0 ? m_LevelOrBufferingPercent : m_QualityOrMinus; }
        }

        public int QualityOrLevel
        {
            get { return m_QualityOrMinus >= 0 ? m_QualityOrMinus : m_LevelOrBufferingPercent; }
        }
    }
}
