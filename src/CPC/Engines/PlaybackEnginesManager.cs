/*
 * Maps player ways and engine settings to channel playback tags and player ways, and plays a
 * channel with a chosen tag. A forced tag always wins over the one stored in the channel. The
 * class also decides whether playback goes on when the application stops, and flags the return
 * from an external player before resuming.
 */
using BaseTypes;
using CPC.Engines.Settings;

namespace CPC.Engines
{
    /// <summary> what is done with playback when the application is stopped </summary>
    public enum EStopMode { Uknown, Channel }

    /// <summary>
    /// Chooses the player for a channel from its playback tag and switches it.
    /// </summary>
    public static class PlaybackEnginesManager
    {
        public static bool bForceCloseBeforePowerOff;
        /// <summary>
        /// Only OnExternalPlayerActivityResult sets this flag, and nothing in this class clears it.
        /// </summary>
        public static bool _bBackAfterExternalPlayer;

        /// <summary> the forced tag, else the one stored in the channel </summary>
        public static EChannelPlaybackModeTag GetChannelPlaybackTag(Channel ch, EChannelPlaybackModeTag force = EChannelPlaybackModeTag.None)
        {
            // A null channel returns force, which is None when no tag was forced. Example: force
            // FFmpeg returns FFmpeg whatever the channel holds.
            if (force != EChannelPlaybackModeTag.None || ch == null)
                return force;
            // The channel keeps the tag as a byte, so it is cast back to the enum.
            return (EChannelPlaybackModeTag)ch.m_PlaybackTag;
        }

        /// <summary>
        /// Plays the channel with the given player; permanent stores the choice in the channel.
        /// </summary>
        public static void SetPlaybackTagOfChannelAndSetChannel(SetChannelParams p, EChannelPlaybackModeTag tag, bool permanent = false, bool setChannel = true)
        {
            if (p == null || p.Channel == null)
                return;
            // With permanent set, the caller's own channel object keeps the tag. The clone below
            // carries the tag in every case, so this playback uses it even when the choice is not
            // stored.
            if (permanent)
                p.Channel.m_PlaybackTag = (byte)tag;
            // The clone replaces p.Channel, so a tag that is not permanent never reaches the
            // stored channel.
            Channel ch = p.Channel.CloneMe();
            ch.m_PlaybackTag = (byte)tag;
            p.Channel = ch;
            // With setChannel false, the caller gets p back with the tagged clone, but playback
            // does not change.
            if (setChannel)
                Main.SetCurrentChannel(p);
        }

        public static void SetPlaybackTagOfChannelAndSetChannel(SetChannelParams p, EPlayerWay way, bool permanent = false, bool setChannel = true)
        {
            // A way with no mapping becomes None, so the channel plays through the engine's own
            // choice.
            SetPlaybackTagOfChannelAndSetChannel(p, PlayerWayToTag(way), permanent, setChannel);
        }

        /// <summary> the channel tag of a player way; None (the engine's own choice) for the rest </summary>
        public static EChannelPlaybackModeTag PlayerWayToTag(EPlayerWay w)
        {
            // Several spellings of one player map to one tag. For example, FFMpeg_HW1 and
            // c_HardFFMpeg both give FFmpeg. Default, ProgDVB and any unlisted way fall through to
            // None.
            switch (w)
            {
                case EPlayerWay.MediaCodec: case EPlayerWay.MediaCodecs: case EPlayerWay.c_MediaCodecs: case EPlayerWay.H264:
                    return EChannelPlaybackModeTag.MediaCodec;
                case EPlayerWay.FFMpeg: case EPlayerWay.c_FFMpeg: case EPlayerWay.FFMpegHardware: case EPlayerWay.FFMpeg_HW1: case EPlayerWay.c_HardFFMpeg:
                    return EChannelPlaybackModeTag.FFmpeg;
                case EPlayerWay.OpenMAX: case EPlayerWay.OpenMax: case EPlayerWay.Android_OpenMAX:
                    return EChannelPlaybackModeTag.OpenMAX;
                case EPlayerWay.MediaPlayer: case EPlayerWay.Android_MediaPlayer:
                    return EChannelPlaybackModeTag.MediaPlayer;
                case EPlayerWay.MPPlus: case EPlayerWay.c_MPPlus: case EPlayerWay.MPlusPlus: case EPlayerWay.MediaPlayerPlusTS:
                    return EChannelPlaybackModeTag.MediaPlayerPlusTS;
                case EPlayerWay.MPPlusHLS: case EPlayerWay.MPlusPlusHLS: case EPlayerWay.MediaPlayerPlusHls:
                    return EChannelPlaybackModeTag.MediaPlayerPlusHLS;
                case EPlayerWay.External: case EPlayerWay.c_External:
                    return EChannelPlaybackModeTag.ExternalPlayer;
                case EPlayerWay.Exoplayer: case EPlayerWay.c_ExoplayerV2: case EPlayerWay.Android_Exoplayer:
                    return EChannelPlaybackModeTag.UiExoPlayer;
                case EPlayerWay.LibVLC: case EPlayerWay.c_LibVLC: case EPlayerWay.Internal_LibVLC: case EPlayerWay.Vlc:
                    return EChannelPlaybackModeTag.uiVlcPlayerDecoder;
            }
            return EChannelPlaybackModeTag.None;
        }

        public static EPlayerWay GetCurrentPlaybackMode()
        {
            // Without current playback params the result is Default. Otherwise it is the way
            // forced in those params.
            SetChannelParams p = CurrentChannelStore.GetCurrentPlaybackParams();
            return p == null ? EPlayerWay.Default : p.ForcePlaybackWay;
        }

        public static EPlayerWay EngineType2PlaybackType(EnginesSettings.EEngine e)
        {
            // Each engine has two or three spellings that give the same way. Unlisted engines,
            // such as DVBEngine and c_CPCEngine, give Default.
            switch (e)
            {
                case EnginesSettings.EEngine.Vlc:
                case EnginesSettings.EEngine.LibVlc:
                case EnginesSettings.EEngine.LibVLC: return EPlayerWay.LibVLC;
                case EnginesSettings.EEngine.MediaPlayer:
                case EnginesSettings.EEngine.InternalMediaPlayer: return EPlayerWay.MediaPlayer;
                case EnginesSettings.EEngine.ExoPlayer:
                case EnginesSettings.EEngine.Exoplayer: return EPlayerWay.Exoplayer;
                case EnginesSettings.EEngine.FFmpeg:
                case EnginesSettings.EEngine.ffmpeg: return EPlayerWay.FFMpeg;
                case EnginesSettings.EEngine.External:
                case EnginesSettings.EEngine.ExternalPlayer: return EPlayerWay.External;
                case EnginesSettings.EEngine.ProgDVB:
                case EnginesSettings.EEngine.ProgDVBEngine:
                case EnginesSettings.EEngine.ProgDvb: return EPlayerWay.ProgDVB;
            }
            return EPlayerWay.Default;
        }

        /// <summary> Channel: playback goes on in the background, else it is stopped </summary>
        public static EStopMode GetStopMode()
        {
            // Playback goes on only when something is playing and background playback is possible.
            // Otherwise Uknown is returned.
            if (Main.IsAnyPlayback() && CpcEnginesOptions.IsPlaybackInBackGroundIsPossible)
                return EStopMode.Channel;
            return EStopMode.Uknown;
        }

        /// <summary> the external player closed: playback comes back to the program </summary>
        public static void OnExternalPlayerActivityResult()
        {
            // The flag is set before OnResume is called, so it is already true while the resume
            // runs.
            _bBackAfterExternalPlayer = true;
            Main.OnResume();
        }
    }
}
