/*
 * Holds the display names of players and engines, and turns playback tags, player ways,
 * playback-way settings and engine choices into those names. Several enum spellings of one player
 * give the same name. A MediaCodec name comes from the codec set in PlaybackWays for a codec
 * class, with the generic name as fallback. The overloads chain: the EWay version maps onto
 * EPlayerWay, and the one-argument versions pass the Default codec class. A value with no case
 * gives either an empty string or the enum's own name, depending on the method.
 */
using System;
using System.Text;

using BaseEngine;
using BaseTypes;

namespace CPC.Engines
{
    /// <summary>
    /// The names are plain static fields, not constants. A change made at run time shows up in
    /// every caption method here.
    /// </summary>
    public class PlaybackModesConsts
    {
        public static String MediaPlayerName = "MediaPlayer";
        public static String MediaPlayerPlusTsName = "MediaPlayer+";
        public static String MediaPlayerPlusHlsName = "MediaPlayer+HLS";
        /// <summary>
        /// Read from the engine class, so this name follows what that class defines, and every
        /// ProgDVB or engine caption uses it.
        /// </summary>
        public static string MeldaTraEngineName = CPC.Engines.ProgEngine.MeldaTraEngine2.MeldaTraEngineName;
        public static string ExoPlayerName = "ExoPlayer";
        public static String ExternalPlayerName = "External player";
        public static String ExternalPlayerPlusName = "External player+";
        public static String ChromecastPlusName = "Chromecast+";
        public static String FFmpegPlayerName = "FFmpeg";
        public static String OpenMAXPlayerName = "OpenMAX";
        public static String amcodecPlayerName = "amcodec";
        public static String MediaCodecPlayerName = "MediaCodec";
        /// <summary>
        /// Unlike the other names, this one has no Name suffix. It is the caption for the
        /// FFmpegInteropX tag.
        /// </summary>
        public static String FFmpegInteropX = "FFmpegInteropX";
        public static String LibVLCPlayerName = "LibVLC";


        /// <summary>
        /// Display name for a channel playback mode. For MediaCodec the configured codec name is
        /// used when it is set, otherwise the generic name. Unknown tags give an empty string.
        /// </summary>
        public static string GetPlaybackModeCaption(EChannelPlaybackModeTag tag, CPC.Engines.Settings.EChannelCodecClass mediaCodecType)
        {
            switch (tag)
            {
                case EChannelPlaybackModeTag.None:
                    // None means no player was chosen for the channel, so a localized text is
                    // shown instead of a player name.
                    return Loc.g.GetString("From Engine settings");
                case EChannelPlaybackModeTag.FFmpeg:
                    return FFmpegPlayerName;
                case EChannelPlaybackModeTag.MediaCodec:
                    // Example: if the codec class has a PlaybackWay with a CodecName set, that
                    // name is shown. A missing way or an empty CodecName gives the generic
                    // MediaCodec name.
                    Settings.PlaybackWay pw = Settings.PlaybackWays._m.Find(mediaCodecType);
                    string codecCaption = pw == null ? "" : pw.CodecName;
                    if (!String.IsNullOrEmpty(codecCaption))
                        return codecCaption;
                    return MediaCodecPlayerName;
                case EChannelPlaybackModeTag.MediaPlayer:
                    return MediaPlayerName;
                case EChannelPlaybackModeTag.OpenMAX:
                    return OpenMAXPlayerName;
                case EChannelPlaybackModeTag.AMCodec:
                    return amcodecPlayerName;
                case EChannelPlaybackModeTag.MediaPlayerPlusTS:
                    return MediaPlayerPlusTsName;
                case EChannelPlaybackModeTag.MediaPlayerPlusHLS:
                    return MediaPlayerPlusHlsName;
                case EChannelPlaybackModeTag.ChromecastPlus:
                    return ChromecastPlusName;
                case EChannelPlaybackModeTag.ExternalPlayer:
                    return PlaybackModesConsts.ExternalPlayerName;
                case EChannelPlaybackModeTag.ExternalPlayerPlus:
                    return PlaybackModesConsts.ExternalPlayerPlusName;
                case EChannelPlaybackModeTag.UiExoPlayer:
                    return PlaybackModesConsts.ExoPlayerName;
                case EChannelPlaybackModeTag.FFmpegInteropX:
                    return FFmpegInteropX;
                // Any tag without a case, uiVlcPlayerDecoder included, gives an empty string
                // rather than its enum name.
                default:
                    return "";
            }
        }

        public static string GetPlaybackModeCaption(EChannelPlaybackModeTag tag)
        {
            // Passes the Default codec class, so MediaCodec shows the codec set for that class, if
            // there is one.
            return GetPlaybackModeCaption(tag, Settings.EChannelCodecClass.Default);
        }

        public static string GetPlaybackModeCaption(EPlayerWay way)
        {
            // Passes the Default codec class and false for bShort to the EPlayerWay overload.
            return GetPlaybackModeCaption(way, Settings.EChannelCodecClass.Default, false);
        }

        /// <summary>
        /// Display name for a player way; MediaCodec shows the codec set for the codec class
        /// when there is one. Ways with no name of their own show the enum name.
        /// </summary>
        public static string GetPlaybackModeCaption(Settings.PlaybackWay.EWay way, Settings.EChannelCodecClass codecClass, bool bShort)
        {
            // Only five ways are mapped onto EPlayerWay. The rest show their enum name. For
            // example, amcodec shows "amcodec" from ToString, not from amcodecPlayerName.
            switch (way)
            {
                case Settings.PlaybackWay.EWay.OpenMAX: return GetPlaybackModeCaption(EPlayerWay.OpenMAX, codecClass, bShort);
                case Settings.PlaybackWay.EWay.FFmpeg: return GetPlaybackModeCaption(EPlayerWay.FFMpeg, codecClass, bShort);
                case Settings.PlaybackWay.EWay.MediaCodec: return GetPlaybackModeCaption(EPlayerWay.MediaCodec, codecClass, bShort);
                case Settings.PlaybackWay.EWay.MediaPlayerPlusTS: return GetPlaybackModeCaption(EPlayerWay.MediaPlayerPlusTS, codecClass, bShort);
                case Settings.PlaybackWay.EWay.MediaPlayerPlusHLS: return GetPlaybackModeCaption(EPlayerWay.MediaPlayerPlusHls, codecClass, bShort);
            }
            return way.ToString();
        }

        public static string GetPlaybackModeCaption(EPlayerWay way, Settings.EChannelCodecClass codecClass, bool bShort)
        {
            switch (way)
            {
                case EPlayerWay.MediaCodec:
                case EPlayerWay.MediaCodecs:
                case EPlayerWay.c_MediaCodecs:
                    Settings.PlaybackWay pw = Settings.PlaybackWays._m.Find(codecClass);
                    // Uses the same fallback as the tag version: a missing way or an empty
                    // CodecName shows the generic name. H264 has no case here, so it shows its
                    // enum name.
                    return pw == null || String.IsNullOrEmpty(pw.CodecName) ? MediaCodecPlayerName : pw.CodecName;
                case EPlayerWay.FFMpeg:
                case EPlayerWay.c_FFMpeg:
                case EPlayerWay.FFMpegHardware:
                case EPlayerWay.FFMpeg_HW1:
                case EPlayerWay.c_HardFFMpeg:
                    return FFmpegPlayerName;
                case EPlayerWay.MediaPlayer:
                case EPlayerWay.Android_MediaPlayer:
                    return MediaPlayerName;
                case EPlayerWay.OpenMAX:
                case EPlayerWay.OpenMax:
                case EPlayerWay.Android_OpenMAX:
                    return OpenMAXPlayerName;
                case EPlayerWay.MPPlus:
                case EPlayerWay.c_MPPlus:
                case EPlayerWay.MPlusPlus:
                case EPlayerWay.MediaPlayerPlusTS:
                    return MediaPlayerPlusTsName;
                case EPlayerWay.MPPlusHLS:
                case EPlayerWay.MPlusPlusHLS:
                case EPlayerWay.MediaPlayerPlusHls:
                    return MediaPlayerPlusHlsName;
                case EPlayerWay.External:
                case EPlayerWay.c_External:
                    return ExternalPlayerName;
                case EPlayerWay.Exoplayer:
                case EPlayerWay.c_ExoplayerV2:
                case EPlayerWay.Android_Exoplayer:
                    return ExoPlayerName;
                case EPlayerWay.LibVLC:
                case EPlayerWay.c_LibVLC:
                case EPlayerWay.Internal_LibVLC:
                case EPlayerWay.Vlc:
                    return LibVLCPlayerName;
                // The ProgDVB way and c_CPCEngine both show the engine name taken from
                // MeldaTraEngine2.
                case EPlayerWay.ProgDVB:
                case EPlayerWay.c_CPCEngine:
                    return MeldaTraEngineName;
            }
            // Unlisted ways, such as Default, return the enum member's name.
            return way.ToString();
        }

        /// <summary>Display name of an engine; engines with no name of their own show the enum name.</summary>
        public static string GetEngineCaption(Settings.EnginesSettings.EEngine e)
        {
            // DVBEngine and c_CPCEngine get the engine name here too, although
            // EngineType2PlaybackType maps them to Default.
            switch (e)
            {
                case Settings.EnginesSettings.EEngine.ProgDVB:
                case Settings.EnginesSettings.EEngine.ProgDVBEngine:
                case Settings.EnginesSettings.EEngine.ProgDvb:
                case Settings.EnginesSettings.EEngine.DVBEngine:
                case Settings.EnginesSettings.EEngine.c_CPCEngine:
                    return MeldaTraEngineName;
                case Settings.EnginesSettings.EEngine.MediaPlayer:
                case Settings.EnginesSettings.EEngine.InternalMediaPlayer:
                    return MediaPlayerName;
                case Settings.EnginesSettings.EEngine.ExoPlayer:
                case Settings.EnginesSettings.EEngine.Exoplayer:
                    return ExoPlayerName;
                case Settings.EnginesSettings.EEngine.FFmpeg:
                case Settings.EnginesSettings.EEngine.ffmpeg:
                    return FFmpegPlayerName;
                case Settings.EnginesSettings.EEngine.ExternalPlayer:
                case Settings.EnginesSettings.EEngine.External:
                    return ExternalPlayerName;
                case Settings.EnginesSettings.EEngine.Vlc:
                case Settings.EnginesSettings.EEngine.LibVlc:
                case Settings.EnginesSettings.EEngine.LibVLC:
                    return LibVLCPlayerName;
            }
            // Unlisted engines return the enum member's name.
            return e.ToString();
        }

        /// <summary>
        /// Only the ways listed have a caption; every other value gives an empty string.
        /// </summary>
        public static String GetPlaybackWayCaption(Settings.PlaybackWay.EWay pw)
        {
            // MediaCodec always gives the generic name here, with no codec lookup, unlike
            // GetPlaybackModeCaption.
            switch (pw)
            {
                case Settings.PlaybackWay.EWay.FFmpeg:
                    return PlaybackModesConsts.FFmpegPlayerName;
                case Settings.PlaybackWay.EWay.OpenMAX:
                    return PlaybackModesConsts.OpenMAXPlayerName;
                case Settings.PlaybackWay.EWay.MediaCodec:
                    return PlaybackModesConsts.MediaCodecPlayerName;
                case Settings.PlaybackWay.EWay.amcodec:
                    return PlaybackModesConsts.amcodecPlayerName;
                case Settings.PlaybackWay.EWay.MediaPlayerPlusTS:
                    return PlaybackModesConsts.MediaPlayerPlusTsName;
                case CPC.Engines.Settings.PlaybackWay.EWay.MediaPlayerPlusHLS:
                    return PlaybackModesConsts.MediaPlayerPlusHlsName;
                default:
                    return "";
            }
        }


    }
}
