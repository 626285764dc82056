/*
 * Play/pause toggle driven by HybridTimeShift. The pause state is cached in _bPause, seeded from
 * IsLastPausedState. It is updated by PauseStateChanged (subscribed in the constructor, released
 * in OnDestroy), by visibility checks, and on click just before TogglePause runs. Inside OSD
 * channel info, the button registers with the given timeshift manager through SetIndicatorPause
 * and hides while that manager reports pause in timeshift. Elsewhere it follows only
 * IsPausePossible.
 */
using System;
using System.Text;
using BaseTypes;
using CPC.Engines;
using static CPC.PlatformDepended;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorPause : IndicatorBase, IIndicatorPause
    {
        private IIndicatorPause_OSDChannelInfo_Timeshift _TSManager = null;
        /// <summary>
        /// True means paused, so the button shows the play image and tooltip.
        /// </summary>
        public bool _bPause;
        /// <summary>
        /// Selects which visibility rule applies. It is fixed at construction.
        /// </summary>
        private bool _isInOsdChannelInfo = false;

        public IndicatorPause(object parent, IIndicatorButtonFactory f,
                         IIndicatorPause_OSDChannelInfo_Timeshift ts, bool isInOsdChannelInfo)
            : base(parent, f)
        {
            _bPause = HybridTimeShift._m.IsLastPausedState;

            _isInOsdChannelInfo = isInOsdChannelInfo;

            HybridTimeShift._m.PauseStateChanged += UpdateImage;

            _TSManager = ts;
            if (_TSManager != null) _TSManager.SetIndicatorPause(this);
        }

        public override void OnDestroy()
        {
            HybridTimeShift._m.PauseStateChanged -= UpdateImage;
            base.OnDestroy();
        }

        /// <summary>
        /// Rebuilds parameters from the store's current channel, so callers need no parameters. It
        /// re-evaluates visibility first, then refreshes the image.
        /// </summary>
        public void Update()
        {
            var a = new UpdateVisibleParams
            {
                Channel = CurrentChannelStore.UI_GetCurrent_Channel()
            };

            UpdateVisible2(a);
            
            if (_Button != null) _Button.UpdateLogoImageAndVisible();
        }

        /// <summary>
        /// Only a real change is stored. The refresh is posted to the UI thread, and any exception
        /// inside it is swallowed.
        /// </summary>
        public void UpdateImage(bool pause)
        {
            if (_bPause == pause) return;
            _bPause = pause;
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

        public override string GetResourceID()
        {
            // Example: when paused, the image is "control_play" and the tooltip is the PlayFile
            // string. When playing, they are "control_pause" and Action_Pause.
            return _bPause ? "control_play" : "control_pause";
        }

        public override string GetToolTip()
        {
            return _bPause ? CPC.Loc.g.GetString("PlayFile") : CPC.Loc.g.GetString("Action_Pause");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            bool bVisible = false;
            // In OSD channel info, the button is hidden without a timeshift manager, while that
            // manager shows pause in timeshift, or without a right-side manager. A visible button
            // resyncs its image from the engine's last pause state.
            if (_isInOsdChannelInfo)
            {
                if (_TSManager == null) return false;
                if (_TSManager.IsPauseInTimeShift()) return false;
                bVisible = HybridTimeShift._m.IsPausePossible
                           && OwnerAppWindow.RightSideManager != null;
            }
            else
            {
                bVisible = HybridTimeShift._m.IsPausePossible;
            }
            if (bVisible) UpdateImage(HybridTimeShift._m.IsLastPausedState);
            return bVisible;
        }

        public override void OnClick()
        {
            if (IsVisible2)
            {
                // The cached state flips first so the icon changes at once. If the engine later
                // reports the same value, UpdateImage returns early.
                UpdateImage(!_bPause);
                Actions.ActionsManager._m.Execute(Actions.EAction.TogglePause);
            }
        }
    }
}
