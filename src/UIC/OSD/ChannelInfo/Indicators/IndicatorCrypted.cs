/*
 * Lock indicator for scrambled traffic on channels that are not online TV. The no-key state is
 * cached in _bNoKey, which controls the image. The constructor subscribes it to the static
 * GraphPlaybackInfo.NoKeyChanged event, and OnDestroy releases it. Visibility checks also resync
 * the flag from the last playback info. Each change posts a button refresh to the UI thread, which
 * then reads GetResourceID.
 */
using System;
using BaseTypes;
using CPC.Engines;
using static CPC.PlatformDepended;


namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorCrypted : IndicatorBase
    {
        /// <summary>
        /// Starts true, so the plain "lock_crypted" image is used until playback info says
        /// otherwise.
        /// </summary>
        private bool _bNoKey = true;

        public IndicatorCrypted(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {
            GraphPlaybackInfo.NoKeyChanged += GraphPlaybackInfo_NoKeyChanged;
        }

        public override void OnDestroy()
        {
            GraphPlaybackInfo.NoKeyChanged -= GraphPlaybackInfo_NoKeyChanged;
            base.OnDestroy();
        }

        /// <summary>
        /// Only a real change triggers a refresh. The refresh is posted with Sync.UIRunAsync, and
        /// any exception inside it is swallowed so it does not escape the async callback.
        /// </summary>
        void GraphPlaybackInfo_NoKeyChanged(bool value)
        {
            if (_bNoKey != value)
            {
                _bNoKey = value;
                Sync.UIRunAsync(() =>
                {
                    try
                    {
                        if (_Button != null) _Button.UpdateLogoImageAndVisible();
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        public override string GetResourceID()
        {
            return _bNoKey ? "lock_crypted" : UIImages.lock_crypted_disabled;
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Traffic crypted");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // Hidden for a missing channel, an online TV channel, no playback info yet, or
            // unscrambled traffic.
            if (p.Channel == null || p.Channel.m_TunerType == ETunerTypes.OnlineTV) return false;
            GraphPlaybackInfo pi = GraphPlaybackInfo.LastValue;
            if (pi == null) return false;
            if (!pi.bIsCrypted2) return false;
            // If the cached flag disagrees with the latest info, it goes through the same handler,
            // so the image is refreshed asynchronously while this call already returns true.
            if (_bNoKey != pi.bNoKey) GraphPlaybackInfo_NoKeyChanged(pi.bNoKey);
            return true;
        }

        public override void OnClick()
        {

        }
    }
}
