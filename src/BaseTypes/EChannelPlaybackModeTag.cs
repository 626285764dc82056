namespace BaseTypes
{
    /// <summary>
    /// Playback way remembered for a channel (stored in Channel.m_PlaybackTag); None = 0 means
    /// not set. Values shared with BaseEngine.EEnginePlayBackMode are the same numbers, since the
    /// tag is handed to the engine as an int.
    /// </summary>
    public enum EChannelPlaybackModeTag : byte
    {
        None = 0, OpenMAX = 1, FFmpeg = 3, MediaCodec = 4, AMCodec = 6, MediaPlayerPlusTS = 7, ChromecastPlus = 8,
        ExternalPlayerPlus = 10, MediaPlayerPlusHLS = 12,
        MediaPlayer = 20, InetTS, InetHLS, Chromecast, ExternalPlayer, ExternalPlayerTS, UiExoPlayer, uiMXPlayerPro,
        uiVlcPlayerDecoder, FFmpegInteropX
    }
}
