/*
 * Decides how the time-shift bar appears for a window, from a force flag, the player type, the
 * right-side mode, options, screen size and time-shift state. The checks run in a fixed order and
 * the first match wins, so reordering them changes the results.
 */
using System;
using UIC.AppWindows;
using UIC.LeftSide;
using CPC;
using UIC.RightSide;
using CPC.Engines;
using System.Windows.Forms;

namespace UIC.OSD.ChannelInfo
{
    public class TimeShiftVisibleState
    {
        bool _ForceVisible;

        public TimeShiftVisibleState(bool force)
        {
            _ForceVisible = force;
        }

        public enum EVisibleState { Unknow, Visible, Invisible, VisibleWithoutKeys, OnlyPauseButton, Gone };
        public EVisibleState GetTimeShiftBarVisibility(AppWindow ownerAppWindow)
        {
            // A forced instance skips every other check, including the external-player case.
            if (_ForceVisible) return EVisibleState.Visible;

            if (Main.IsExternalPlayer) return EVisibleState.Gone;

            var rightSideMode = ownerAppWindow.RightSideManager.RightSideMode;
            if (rightSideMode == ERightSideMode.Video2)
            {
                // In video mode the bar needs touch input and a closed left side before any option
                // is consulted.
                if (!Managers.InputTypeManager.bTouchPresent) return EVisibleState.Gone;

                if (ownerAppWindow.LeftSideManager.LeftSideMode != ELeftSideMode.None) return EVisibleState.Gone;           

                if (Options.ShowTimeshiftForTV == Options.EEnabledOrAuto.Disabled)return EVisibleState.Gone;
                if (Options.ShowTimeshiftForTV == Options.EEnabledOrAuto.Enabled) return EVisibleState.Visible;

                // Auto mode hides the bar on small screens: 480 by 800 DIP fails on width, and 800
                // by 360 fails on height.
                if (ownerAppWindow.DisplayState.ScreenWidthDip < 500 || ownerAppWindow.DisplayState.ScreenHeightDip < 400) return EVisibleState.Gone;

                var curChannel = CurrentChannelStore.UI_GetCurrent_Channel();
                if (curChannel != null && curChannel.m_TunerType == BaseTypes.ETunerTypes.MPEG2) return EVisibleState.Visible; // В плээере всегда видимы


                // A buffered span shorter than two seconds offers only the pause button; this test
                // comes before the graph-status check, so it applies even when the graph is
                // missing or failed.
                if (HybridTimeShift._m.UtcEndTime - HybridTimeShift._m.UtcBeginTime < TimeSpan.FromSeconds(2)) return EVisibleState.OnlyPauseButton;
                var gs = GraphStatus.g_CurrentStatus;
                if (gs == null || gs.IsError) return EVisibleState.Gone;

                // The bar needs something that was or is being played: an old time-shift file, VOD
                // playback, or a graph that is playing, buffering or idle.
                var wasPlayback = HybridTimeShift._m.IsFileOld || CurrentChannelStore.IsVodPlaybackMode || gs.IsPlaybackOrBufferingOrNone;
                if (!wasPlayback) return EVisibleState.Gone;

                // With time shift disabled, pause alone may still be offered.
                if (!HybridTimeShift._m.Enabled) return HybridTimeShift._m.IsPausePossible ? EVisibleState.OnlyPauseButton : EVisibleState.Gone;

                if (Managers.InputTypeManager.bRcPresent) return EVisibleState.VisibleWithoutKeys; // когда есть кнопки ПДУ, то не имеет смысла отображать клаву

                return EVisibleState.Visible;
            }

            // Radio modes depend only on the radio option; touch, screen size and time-shift state
            // are not checked there.
            if (rightSideMode == ERightSideMode.RadioOnRight || rightSideMode == ERightSideMode.RadioOnTop2)
            {
                if (Options.bShowTimeshiftForRadio) return EVisibleState.Visible;
                return EVisibleState.Gone;
            }

            return EVisibleState.Gone;
        }
    }
}
