/*
 * Lists the player ways as one enum with no explicit values, so each member's number is its
 * position, counted from Default = 0.
 */
namespace BaseTypes
{
    /// <summary>
    /// Which player (engine, decoder or audio output way) plays a channel. Default = 0 lets the
    /// program choose.
    /// </summary>
    public enum EPlayerWay
    {
        /// <summary>
        /// Values follow declaration order, so inserting or reordering a member renumbers every
        /// member after it.
        /// </summary>
        Default, MediaCodec, FFMpeg, BrowserHybrid2, MediaPlayer, FFMpegHardware, ProgDVB, MediaCodecs,
        c_Normal, c_SpdifDollyToPCM, External, LibVLC, BrowserHybridExtended, SpDif, Exoplayer, CodecName,
        c_MPPlus, Standart, c_LibVLC, c_External, c_ExoplayerV2, Android_MediaPlayer, Android_Exoplayer,
        c_CPCEngine, c_FFMpeg, BrowserHybrid3, BrowserHybrid, MPlusPlus, FFMpeg_HW1, Internal_LibVLC,
        c_BdaEngine, c_MediaCodecs, CpcPlayerSelect, Android_OpenMAX, VideoToolbox, FFMpegExe_FFMpeg, MPPlus,
        MPPlusHLS, Imagine, c_HardFFMpeg, c_VideoToolbox, UsedLibVlc_Fast, TranscodAC3, Decoder, Direct, Vlc,
        RightLive, Null, MediaDlna, MediaMrl, VideoForRadioMube, OpenMax, MPlusPlusHLS, H264,
        /// <summary>
        /// OpenMAX here and OpenMax above are separate members with different values, since C#
        /// names are case-sensitive.
        /// </summary>
        MediaPlayerPlusTS, MediaPlayerPlusHls, OpenMAX, FFmpegTvSoftware, FFmpegTvHardware
    }
}
