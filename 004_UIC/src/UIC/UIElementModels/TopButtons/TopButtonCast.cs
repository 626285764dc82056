/*
 * Keeps a header cast button's icon and visibility in step with Chromecast.AllowedDevicesCount and
 * Main.IsChromecast. The constructor subscribes to CpcChromecast.CountOfChromecastDevicesChanged
 * and computes the first state. Each device-count change and each short click re-runs
 * UpdateCastState. That method maps the count and the playback flag to an icon state. It pushes
 * visibility and image to the view only when that state changes. OnDestroy sets _Puased before
 * unsubscribing, so any callback that still arrives returns without touching the view.
 */
using NoPCL;
using BaseTypes;
using UIC.AppWindows;
using UIC.RightSide;
using CPC.PlatformDepended;
using CPC.Engines;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using CPC.Loc;
using UIC.VODs.VodModels;
using CPC.Presets;

namespace UIC.UIElementModels.TopButtons
{
    /// <summary>
    /// Chromecast Cast Button On Header
    /// </summary>
    public class TopButtonCast : TopButtonBase
    {
        public TopButtonCast(IGroup group, TopButtonsParams prms)
            : base(group, prms)
        {
            // Cleared before the first UpdateCastState call, which returns early while _Puased is
            // true.
            this._Puased = false;
            CpcChromecast.CountOfChromecastDevicesChanged += OnUpdateChromecastDevices;
            this.UpdateCastState();
        }

        public override void OnDestroy()
        {
            _Puased = true;
            CpcChromecast.CountOfChromecastDevicesChanged -= OnUpdateChromecastDevices;
        }

        public override bool IsNeedLongClick()
        {
            return true;
        }

        public override string GetImageName()
        {
            // Unknow, None and Allow all give the allow icon; only Working gives the work icon.
            if (_CastIconState != ECastIconState.Working)
            {
                return "toolbar_cast_allow";
            }
            else
            {
                return "toolbar_cast_work";
            }
        }

        public override string GetToolTipText()
        {
            return "";
        }

        public override void OnClick()
        {
            // A short click passes false to CastClick and a long click passes true; only the short
            // click re-reads the state afterwards so the icon can follow the result.
            CPC.PlatformDepended.Chromecast.CastClick(false);
            UpdateCastState();
        }

        public override void OnLongClick(EClickSource eClickSource)
        {
            CPC.PlatformDepended.Chromecast.CastClick(true);
        }

        private void OnUpdateChromecastDevices(int c)
        {
            UpdateCastState();
        }

        private void UpdateCastState()
        {
            if (_Puased) return;
            // A count of zero or less leaves None, which hides the button; e.g. count 2 with
            // Main.IsChromecast true gives Working, and count 2 with it false gives Allow.
            ECastIconState state = ECastIconState.None;

            int count = Chromecast.AllowedDevicesCount();
            if (count > 0)
            {
                if (Main.IsChromecast)
                {
                    state = ECastIconState.Working;
                } else
                {
                    state = ECastIconState.Allow;
                }
            }


            // The field starts at Unknow, the enum default, and the computed state is never
            // Unknow, so the first call always applies visibility and image.
            if (_CastIconState != state)
            {
                _CastIconState = state;
                // This class's OnUpdateVisible ignores the right-side argument, so passing Unknow
                // here has no effect on the result.
                OnUpdateVisible(_ButtonBaseParams.OwnerAppWindow.IUIMainApi_GetMenuMode(), ERightSideMode.Unknow);
                _TopButtonView.ITopButtonView_UpdateImage(true);
            }
        }

        public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode p, ERightSideMode vmp)
        {
            // Visibility depends only on the icon state; neither side mode is consulted.
            _bEnabled = (_CastIconState != ECastIconState.None);
            ApplyVisible();
        }

        private enum ECastIconState
        {
            Unknow,
            None,
            Allow,
            Working
        }

        private ECastIconState _CastIconState;
        private bool _Puased;
    }
}
