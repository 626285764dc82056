/*
 * Defines an abstract base for media-player back ends that report back to an owner through
 * IMediaPlayerImpOwner. Subclasses supply playback, pause, mute, surface, stop, media-info and
 * time-shift behaviour. The base keeps the owner, the video panel, a termination flag and the last
 * computed aspect ratio. PlayParams cleans a URL before playback. OnRatio works out the aspect
 * ratio and passes the frame size to the engine's back API under the owner's graph ID. Track,
 * subtitle, volume and equalizer members default to doing nothing or returning empty results.
 */
namespace CPC.Engines.MP
{
    using System;
    using System.Collections.Generic;
    using BaseEngine;
    using BaseEngineCP;
    using TimeShiftStatus = BaseEngine.TimeShiftStatus;
    using IEqualizerImplementation = BaseEngine.IEqualizerImplementation;
    using BaseTypes;
    using CrossPlatformCpp;
    using CPC.Customization;
    using Tools;
    using EngineWrapper.ProgEngine;

    public abstract class BaseUIPlayerImplementation
    {
        /// <summary>
        /// Callbacks the player uses to reach its owner for state with buffering, provider errors,
        /// the video panel and the graph ID. Of these, only the graph ID is read in this class.
        /// </summary>
        public interface IMediaPlayerImpOwner
        {
            void IMediaPlayerImpOwner_SetState(bool sameThread, ENetworkConnectionStatus state, int buffering);

            void IMediaPlayerImpOwner_SetErrorFromProvider(string extra);

            IMySurfaceEvents IMediaPlayerImpOwner_GetVideoPanelOfPlayer();

            GraphID IMediaPlayerImpOwner_GetGraphID();
        }

        /// <summary>
        /// Set once in the constructor and never reassigned here. A null owner makes OnRatio's
        /// engine call fail inside its try block, so nothing is forwarded.
        /// </summary>
        private IMediaPlayerImpOwner _MediaPlayerImpOwner;
        /// <summary>
        /// Starts at DateTime.MinValue, earlier than any real time.
        /// </summary>
        protected DateTime _LastSetChannelTime = DateTime.MinValue;
        protected IMediaPlayerImpOwner MediaPlayerImpOwner
        {
            get { return _MediaPlayerImpOwner; }
        }

        protected IVideoPanelOfPlayer _VideoPanelOfPlayer;
        public IVideoPanelOfPlayer VideoPanelOfPlayer
        {
            get { return _VideoPanelOfPlayer; }
        }

        /// <summary>
        /// Read through bTerminated; the base class itself never assigns it.
        /// </summary>
        protected bool _bTerminated;
        /// <summary>
        /// Holds the result of the latest OnRatio call and is read through intAutoRatio. It keeps
        /// its default value until OnRatio first runs.
        /// </summary>
        protected Ratio _AutoRatio;

        public BaseUIPlayerImplementation(IMediaPlayerImpOwner own)
        {
            this._MediaPlayerImpOwner = own;
        }

        public bool bTerminated
        {
            get { return _bTerminated; }
        }

        public Ratio intAutoRatio
        {
            get { return _AutoRatio; }
        }

        public class PlayParams
        {
            string _Url;
            public string UserAgent;

            public PlayParams(string url, string us = null)
            {
                _Url = url;
                UserAgent = us;
            }

            public string GetFixedUrl()
            {
                if (_Url == null)
                {
                    return null;
                }

				if (_Url.Length > 10 && _Url.Substring(0, 10) == "http/ts://")
				{
					_Url = "http://" + _Url.Substring(10);
				}

                int index = _Url.IndexOf('|');

                if (index >= 0)
                {
                    return _Url.Remove(index);
                }
                return _Url;
            }
        }

        public abstract void DestroyMediaPlayer(string debugSource, bool forRecreate);

        public virtual void intSetVideoPanelInterface(IVideoPanelOfPlayer ipi)
        {
            _VideoPanelOfPlayer = ipi;
        }

        public abstract bool Play(PlayParams p);

        // Tracks
        public virtual List<StreamItem> intGetTracks(Channel ch, bool needAudio, out int current)
        {
            current = -1;
            return null;
        }

        /// <summary>
        /// Returning false means this player cannot select subtitles.
        /// </summary>
        public virtual bool SetSubtitlesTrack(StreamItem item)
        {
            return false;
        }

        /// <summary>
        /// Может вызывать sound device ?
        /// </summary>
        public virtual void SetVolume(float volume)
        {
        }

        /// <summary>
        /// Может вызывать sound device ?
        /// </summary>
        public abstract void DoMute(bool mute);

        public abstract void DoPause();
        public abstract void DoPlay();
        public abstract bool intIsInited();

        public abstract void SetSurface(MySurfaceWrapper s, bool possibleForStartPlayStatus, string debugStr);
        public abstract void MPStop();
        public abstract void OnDestroySurface();

        public abstract MediaProperties intGetMediaInfo();
        public abstract bool intPause();
        public abstract void intUpdateTimeShiftStatus(ref TimeShiftStatus tss);
        public abstract bool intNavChangePosition(TimeSpan delta_time, int generation);

        /// <summary>
        /// By default there is no equalizer, and isPossibleNow reports that none can be created.
        /// </summary>
        public virtual IEqualizerImplementation GetOrCreateEqualizer(bool force, out bool isPossibleNow)
        {
            isPossibleNow = false;
            return null;
        }

        /// <summary>
        /// A forced ratio from the settings wins. Otherwise the player's own ratio is used when it
        /// is above 0.01, and after that the frame size when the height is positive. For example,
        /// 1920x1080 gives the ratio for that size.
        /// </summary>
        public void OnRatio(int width, int height, float playerRatio, bool notDoubleSetlayout)
        {
            _AutoRatio = CpcEnginesCustomManager.Current.GetForceRatio();
            if (_AutoRatio.IsAutoOrUnknow)
            {
                // If neither branch applies, for example a player ratio of 0 and a height of 0,
                // _AutoRatio stays the auto or unknown value taken from the settings.
                if (playerRatio > 0.01f)
                {
                    _AutoRatio = Ratio.FromFloat(playerRatio);
                }
                else if (height > 0)
                {
                    _AutoRatio = RatioFunctions.RatioFromSize(width, height);
                }
            }

            try
            {
                // Zero width means the size is not known yet, so nothing is passed on. Errors from
                // the engine call are swallowed so that a ratio update never reaches the player
                // thread.
                if (width > 0)
                {
                    // The graph ID ties this size to the owner's graph. The ratio passed is the
                    // one just computed, even when it is still auto or unknown.
                    CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.DoVideoSize(this._MediaPlayerImpOwner.IMediaPlayerImpOwner_GetGraphID(), width, height, _AutoRatio, notDoubleSetlayout);
                }
            }
            catch
            {
            }
        }

    }
}
