namespace BaseEngine
{
    /// <summary>
    /// What is being played: TV or radio, live or file, foreground or background.
    /// </summary>
    public enum EChannelTypePlaybackMode
    {
        None, NotExist, TV, TvChannel, Radio, RadioChannel, RadioFile, RadioStream,
        RadioChannelBackgroundRecord, NoneVideoAvailableForPlayback, VideoAvailableForPlayback2,
        RadioChannelBackgroundPlayback, RadioLikeEmptyVideoAvailableForPlayback, RadioAvailableForPlayback,
        VideoAvailableForPlayback
    }
}
