/*
 * Turns playback-mode tags and playback-way values into the short captions shown to the user. Both
 * methods are plain switches over the string fields declared here, so each caption reflects the
 * field's current value. Unknown values yield an empty string rather than an error. Only the
 * MediaCodec tag consults the playback-way registry, to prefer a codec-specific name.
 */
using System;
using System.Text;

namespace CPC.Engines
{
    public class PlaybackModesConsts
    {
        /// <summary>
        /// These fields are public static and not readonly, so any code can replace a caption and
        /// both methods will then return the new text.
        /// </summary>
        public static String MediaPlayerName = "MediaPlayer";
        public static String MediaPlayerPlusTsName = "MediaPlayer+";
        public static String MediaPlayerPlusHlsName = "MediaPlayer+HLS";
        /// <summary>
        /// Read from the engine class once, when this class's static fields are initialized; a
        /// later reassignment there does not reach this field.
        /// </summary>
        public static String MeldaTraEngineName = EngineWrapper.ProgEngine.MeldaTraEngine.MeldaTraEngineName;
        public static String ExoPlayerName = "ExoPlayer";
        public static String ExternalPlayerName = "External player";
        public static String ExternalPlayerPlusName = "External player+";
        public static String ChromecastPlusName = "Chromecast+";
        public static String FFmpegPlayerName = "FFmpeg";
        public static String OpenMAXPlayerName = "OpenMAX";
        public static String amcodecPlayerName = "amcodec";
        public static String MediaCodecPlayerName = "MediaCodec";
        public static String FFmpegInteropX = "FFmpegInteropX";

        public static String GetPlaybackModeCaption(UIC.BaseTypes.EChannelPlaybackModeTag tag, ProgEngine.EChannelCodecClass mediaCodecType)
        {
            switch (tag)
            {
                // This is the only caption run through localization; every other case returns one
                // of the fixed names above.
                case UIC.BaseTypes.EChannelPlaybackModeTag.ByEngine: return Loc.g.GetString("From Engine settings");
                case UIC.BaseTypes.EChannelPlaybackModeTag.FFmpeg: return FFmpegPlayerName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.MediaCodec:
                    {
                        // Looks up the playback way for the codec class: an entry with a non-empty
                        // CodecName returns that name, while a missing entry or an empty CodecName
                        // falls back to MediaCodecPlayerName.
                        ProgEngine.PlaybackWay pw = ProgEngine.PlaybackWays._m.Find(mediaCodecType);
                        // The object cast makes this a reference null check, bypassing any ==
                        // operator that PlaybackWay might define.
                        string name = (object)pw == null ? "" : pw.CodecName;
                        if (!String.IsNullOrEmpty(name))
                            return name;
                        return MediaCodecPlayerName;
                    }
                case UIC.BaseTypes.EChannelPlaybackModeTag.MediaPlayer: return MediaPlayerName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.OpenMax: return OpenMAXPlayerName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.amcodec: return amcodecPlayerName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.MediaPlayerEx: return MediaPlayerPlusTsName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.MediaPlayerEx2: return MediaPlayerPlusHlsName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.Chromecast: return ChromecastPlusName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.ExternalPlayer: return ExternalPlayerName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.ExternalPlayerEx: return ExternalPlayerPlusName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.ExoPlayer: return ExoPlayerName;
                case UIC.BaseTypes.EChannelPlaybackModeTag.FFmpegInteropX: return FFmpegInteropX;
                default: return "";
            }
        }
        /// <summary>
        /// Only the six ways listed get a caption; every other value returns an empty string.
        /// </summary>
        public static String GetPlaybackWayCaption(ProgEngine.PlaybackWay.EWay pw)
        {
            switch (pw)
            {
                case ProgEngine.PlaybackWay.EWay.FFmpeg: return FFmpegPlayerName;
                case ProgEngine.PlaybackWay.EWay.OpenMax: return OpenMAXPlayerName;
                case ProgEngine.PlaybackWay.EWay.MediaCodec: return MediaCodecPlayerName;
                case ProgEngine.PlaybackWay.EWay.amcodec: return amcodecPlayerName;
                case ProgEngine.PlaybackWay.EWay.MediaPlayerTS: return MediaPlayerPlusTsName;
                case ProgEngine.PlaybackWay.EWay.MediaPlayerHLS: return MediaPlayerPlusHlsName;
                default: return "";
            }
        }
    }
}
