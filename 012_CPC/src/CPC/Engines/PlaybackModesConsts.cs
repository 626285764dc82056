using System;
using System.Text;

using BaseEngine;
using BaseTypes;

namespace CPC.Engines
{
    public class PlaybackModesConsts
    {
        public static String MediaPlayerName = "MediaPlayer";
        public static String MediaPlayerPlusTsName = "MediaPlayer+";
        public static String MediaPlayerPlusHlsName = "MediaPlayer+HLS";
        public static string MeldaTraEngineName = EngineWrapper.ProgEngine.MeldaTraEngine.MeldaTraEngineName;
        public static string ExoPlayerName = "ExoPlayer";
        public static String ExternalPlayerName = "External player";
        public static String ExternalPlayerPlusName = "External player+";
        public static String ChromecastPlusName = "Chromecast+";
        public static String FFmpegPlayerName = "FFmpeg";
        public static String OpenMAXPlayerName = "OpenMAX";
        public static String amcodecPlayerName = "amcodec";
        public static String MediaCodecPlayerName = "MediaCodec";
        public static String FFmpegInteropX = "FFmpegInteropX";


        /// <summary>
        /// Display name for a channel playback mode. For MediaCodec the configured codec name is
        /// used when it is set, otherwise the generic name. Unknown tags give an empty string.
        /// </summary>
        public static string GetPlaybackModeCaption(EChannelPlaybackModeTag tag, CPC.Engines.Settings.EChannelCodecClass mediaCodecType)
        {
            switch (tag)
            {
                case EChannelPlaybackModeTag.None:
                    return Loc.g.GetString("From Engine settings");
                case EChannelPlaybackModeTag.FFmpeg:
                    return FFmpegPlayerName;
                case EChannelPlaybackModeTag.MediaCodec:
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
                default:
                    return "";
            }
        }

        /// <summary>
        /// Only the ways listed have a caption; every other value gives an empty string.
        /// </summary>
        public static String GetPlaybackWayCaption(Settings.PlaybackWay.EWay pw)
        {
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
