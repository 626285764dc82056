namespace BaseEngine
{
    /// <summary>
    /// Kind of an addition stream url node (AdditionStreamUrl.m_LinkType).
    /// </summary>
    public enum EAdditionStreamUrlType { Unknow = 0, M3uChannelList = 2, OtherList = 3, Stream = 4, HlsStreamAudio = 7, HlsStreamSubtitles = 8 };
}
