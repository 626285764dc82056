namespace CPC.Engines.Settings
{
    /// <summary>
    /// Codec class of a channel's video, used to pick a playback way (see PlaybackWays).
    /// </summary>
    public enum EChannelCodecClass
    {
        None, Mpeg2, H264_Low, H264_1080, H265,
        MPEG2 = Mpeg2, c_MPEG = Mpeg2, CC_SD_mpeg2 = Mpeg2, CC_SD_h264 = H264_Low, CC_HD_h264 = H264_1080,
        CC_HD_hevc = H265, H264Class = H264_Low, h264 = H264_Low, SD = H264_Low, HighRes = H264_1080,
        Hi_res = H264_1080, H265Class = H265, h265 = H265, Default = None, ClassAC3, Encrypten
    }
}
