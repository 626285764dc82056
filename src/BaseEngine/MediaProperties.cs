namespace BaseEngine
{
    /// <summary>
    /// What the engine knows about the stream being played. Pids are -1/0 when absent.
    /// </summary>
    public class MediaProperties
    {
        public int m_Width;
        public int m_Height;
        /// <summary> size after the black borders are cut </summary>
        public int m_WidthAfterCut;
        public int m_HeightAfterCut;
        public BaseTypes.Ratio m_AspectRatio;
        public string m_FrameRate;
        public string m_VideoFormat;
        public string m_VideoPixelFormat;
        public int m_VideoProfile;
        public int m_VideoLevel;
        public int m_VideoBitrate;
        public int m_VideoPid;

        public string m_AudioFormat;
        public int m_AudioChannels;
        public int m_AudioSampleRate;
        public int m_AudioBitsPerSample;
        public int m_AudioBitrate;
        public int m_AudioPid;

        public int m_SubtitlesPid;
        public int m_SubtitlesType;
        public bool m_IsTeletextPresent;
        public int m_AudioStreams;
        public bool m_IsSubtitlesPresent;

        public string m_Transport;
        /// <summary> the stream is a TS, so the pids mean something </summary>
        public bool m_bTSModeTransport;
        public string m_VideoRenderer;
        public string m_AudioRenderer;
    }
}
