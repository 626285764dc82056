/*
 * Names the actions the program can request, each with an explicit integer. Members are grouped by
 * topic rather than by number, so their position in the list does not set their values.
 */
namespace CPC.Actions
{
    public enum EAction
    {
        /// <summary>
        /// Zero is the default for an unassigned EAction field or array slot, so such a value reads
        /// as None.
        /// </summary>
        None = 0,
        Pause = 1,
        TimeShiftLeft = 2,
        TimeShiftRight = 3,
        /// <summary>
        /// 42 and 43 follow PowerOff's 41 numerically, although they are listed beside the other
        /// time-shift actions.
        /// </summary>
        TimeShiftStart = 42,
        TimeShiftEnd = 43,
        Stop = 4,
        VolumeUp = 5,
        VolumeDown = 6,
        Mute = 7,
        SwitchAudioTrack = 8,
        Subtitles = 9,
        SwitchRecord = 10,
        StartRecord = 11,
        StopRecord = 12,
        ChannelPlus = 13,
        ChannelMinus = 14,
        FavoriteStateSwitch = 26,
        LastChannel = 27,
        PIP = 44,
        ZoomIn = 15,
        ZoomOut = 16,
        SwitchRatio = 17,
        SwitchLetterBox = 18,
        Guide = 19,
        /// <summary>
        /// The highest value, 47, belongs to this member and not to the last one listed.
        /// </summary>
        GuideDescriptionInfo = 47,
        ChannelInfo = 20,
        ContextMenu = 21,
        ChannelList = 22,
        Exit = 23,
        Sleep = 24,
        UpdateCurrentChannelList = 25,
        Teletext = 28,
        History = 29,
        ToFavoritesChannelList = 30,
        PageUp = 31,
        PageDown = 32,
        AppWindowFullScreen = 33,
        AppWindowWindowedFullScreen = 34,
        Back = 35,
        OK = 36,
        Up = 37,
        Down = 38,
        Left = 39,
        Right = 40,
        PowerOff = 41,
        BrightnessPlus = 45,
        BrightnessMinus = 46
    }
}
