namespace BaseEngine
{
    /// <summary>
    /// The numeric values go to the platform as ints, so they must not be renumbered; the gaps are
    /// intentional.
    /// </summary>
    public enum EEnginePlayBackMode
    {
        None = 0,
        OpenMAX = 1,
        FFmpegRadio = 2,
        FFmpegTV = 3,
        MediaCodec = 4,
        AMCodec = 6,
        MediaPlayerPlusTS = 7,
        ChromecastPlus = 8,
        ExternalPlayerPlus = 10,
        MediaPlayerPlusHLS = 12,
    }

    public enum ERecordUpdateType
    {
        Update = 0,
        Started = 1,
        Finished = 2,
        RecordStopedFromEngine = 3,
    }

    /// <summary>
    /// None is 4, not 0, so a default value means TVChannel.
    /// </summary>
    public enum EPlaybackMode
    {
        TVChannel = 0,
        RadioChannel = 1,
        TvFile = 2,
        RadioFile = 3,
        None = 4,
    }

#if DUPLICATE // built from src/BaseEngineCP/ELogMode.cs (BaseEngineCP.ELogMode)
    public enum ELogMode
    {
        Disabled = 0,
        Enabled = 1,
        Verbose = 2,
    }
#endif
}
