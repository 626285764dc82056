/*
 * A pause/play indicator that follows the paused state of HybridTimeShift._m. The constructor
 * seeds _bPause from the last paused state and subscribes UpdateImage to PauseStateChanged, which
 * OnDestroy removes again. If a timeshift manager is given, the constructor also registers the
 * button with it. UpdateImage stores a new state and queues a button redraw, so the image swaps
 * between the pause and play resources. OnClick flips the image first and then executes
 * TogglePause.
 */
using System;
using CPC.PlatformDepended;
using UIC.Actions;
using UIC.RightSide;
using UIC.RightSide.UicVOD;

namespace UIC.OSD.ChannelInfo.Indicators
{
    internal class IndicatorPause : IndicatorBase, IIndicatorPause
    {
        public IndicatorPause(Object parent, IIndicatorButtonFactory f, IIndicatorPause_OSDChannelInfo_Timeshift ts, bool isInOsdChannelInfo)
          : base(parent, f)
        {
            _bPause = CPC.Engines.HybridTimeShift._m.IsLastPausedState;
            _isInOsdChannelInfo = isInOsdChannelInfo;
            CPC.Engines.HybridTimeShift._m.PauseStateChanged += UpdateImage;
            _TSManager = ts;
            if (_TSManager != null)
                _TSManager.SetIndicatorPause(this);
        }

        private IIndicatorPause_OSDChannelInfo_Timeshift _TSManager;
        public bool _bPause;
        private bool _isInOsdChannelInfo;

        public override void OnDestroy()
        {
            CPC.Engines.HybridTimeShift._m.PauseStateChanged -= UpdateImage;
            base.OnDestroy();
        }

        /// <summary>
        /// Builds params from the current channel and runs the base visibility update, which calls
        /// IsItRequiredToShow, then refreshes the button.
        /// </summary>
        public void Update()
        {
            var p = new UpdateVisibleParams();
            p.Channel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

            UpdateVisible2(p);
            if (_Button != null)
                _Button.UpdateLogoImageAndVisible();
        }

        public void UpdateImage(bool pause)
        {
            // Repeated values are ignored, so a redraw is queued only on a real change. Any
            // exception thrown by the queued redraw is swallowed.
            if (_bPause == pause)
                return;
            _bPause = pause;

            CPC.PlatformDepended.Sync.UIRunAsync(delegate
            {
                try
                {
                    if (_Button != null)
                        _Button.UpdateLogoImageAndVisible();
                }
                catch {}
            });
        }

        public override string GetResourceID()
        {
            if (!_bPause)
                return "control_pause";
            return "control_play";
        }

        public override string GetToolTip()
        {
            if (!_bPause)
                return CPC.Loc.g.GetString("Action_Pause");
            return CPC.Loc.g.GetString("PlayFile");
        }


        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            bool b = false;
            // Inside the channel-info OSD, the button needs a timeshift manager and hides while
            // that manager reports a pause in timeshift. Elsewhere, IsPausePossible alone decides.
            if (_isInOsdChannelInfo)
            {
                if (_TSManager == null)
                    return false;
                if (_TSManager.IsPauseInTimeShift())
                    return false;
                b = CPC.Engines.HybridTimeShift._m.IsPausePossible && OwnerAppWindow.RightSideManager != null;
            }
            else
                b = CPC.Engines.HybridTimeShift._m.IsPausePossible;
            // Whenever the button is found visible, its image is resynced with the engine's last
            // paused state.
            if (b)
                UpdateImage(CPC.Engines.HybridTimeShift._m.IsLastPausedState);
            return b;
        }

        public override void OnClick()
        {
            if (!IsVisible2)
                return;

            // The image flips before the action runs, so the icon changes at once. A later
            // PauseStateChanged carrying the same value is then dropped by UpdateImage's equality
            // check.
            UpdateImage(!_bPause);
            ActionsManager._m.Execute(EAction.TogglePause);
        }


    }
}
