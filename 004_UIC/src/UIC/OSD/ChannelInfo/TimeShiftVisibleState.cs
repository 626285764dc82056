/*
 * Decides how the timeshift bar should appear for a window. A forced instance always gets Visible,
 * and an external player gets Gone. Video mode runs an ordered chain of checks on input type, left
 * panel, option setting, screen size, channel type, buffered span and graph status. Radio modes
 * follow one option, and any other right-side mode yields Gone.
 */
using System;
using BaseTypes;
using CPC.Engines;
using UIC.AppWindows;
using UIC.Managers;
using UIC.RightSide;
using UIC.LeftSide;

namespace UIC.OSD.ChannelInfo {
    public class TimeShiftVisibleState {
        public enum EVisibleState {
            Unknow,
            Visible,
            Invisible,
            VisibleWithoutKeys,
            OnlyPauseButton,
            Gone
        }

        private bool _ForceVisible;

        public TimeShiftVisibleState(bool force) {
            _ForceVisible = force;
        }

        public EVisibleState GetTimeShiftBarVisibility(AppWindow ownerAppWindow) {
            if (_ForceVisible) {
                return EVisibleState.Visible;
            }
            if (Main.IsExternalPlayer) {
                return EVisibleState.Gone;
            }
            ERightSideMode rightSideMode = ownerAppWindow.RightSideManager.RightSideMode;
            // The checks run in order and the first match wins. For example, a touch device with
            // the option Enabled shows the full bar without any size check.
            if (rightSideMode == ERightSideMode.Video2) {
                if (!InputTypeManager.bTouchPressent) {
                    return EVisibleState.Gone;
                }
                if (ownerAppWindow.LeftSideManager.LeftSideMode != ELeftSideMode.None) {
                    return EVisibleState.Gone;
                }
                if (Options.ShowTimeshiftForTV == Options.EEnabledOrAuto.Disabled) {
                    return EVisibleState.Gone;
                }
                if (Options.ShowTimeshiftForTV == Options.EEnabledOrAuto.Enabled) {
                    return EVisibleState.Visible;
                }
                // Auto:
                if (ownerAppWindow.DisplayState.ScreenWidthDip < 500 || ownerAppWindow.DisplayState.ScreenHeightDip < 400) {
                    return EVisibleState.Gone;
                }
                // In Auto, file channels get the full bar once the screen is at least 500 by 400
                // dip. A screen 480 wide has already returned Gone above.
                Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
                if (ch != null && ch.m_TunerType == ETunerType.TYPE_FILE) {
                    return EVisibleState.Visible;
                }
                // Less than two seconds between the buffered begin and end times leaves only the
                // pause button, before graph status is checked.
                if (HybridTimeShift._m.UtcEndTime - HybridTimeShift._m.UtcBeginTime < TimeSpan.FromSeconds(2)) {
                    return EVisibleState.OnlyPauseButton;
                }
                GraphStatus gs = GraphStatus.g_CurrentStatus;
                if (gs == null || gs.IsError) {
                    return EVisibleState.Gone;
                }
                // At least one is required: an old timeshift file, VOD playback, or a graph that
                // is playing, buffering or idle.
                if (!(HybridTimeShift._m.IsFileOld || CurrentChannelStore.IsVodPlaybackMode || gs.IsPlaybackOrBufferingOrNone)) {
                    return EVisibleState.Gone;
                }
                // With timeshift off, the bar can still offer pause alone if pausing is possible.
                if (!HybridTimeShift._m.Enabled) {
                    if (!HybridTimeShift._m.IsPausePossible) {
                        return EVisibleState.Gone;
                    }
                    return EVisibleState.OnlyPauseButton;
                }
                // When a remote control is present, the bar is shown without its keys.
                return InputTypeManager.bRcPressent ? EVisibleState.VisibleWithoutKeys : EVisibleState.Visible;
            }
            if (rightSideMode == ERightSideMode.RadioOnRight || rightSideMode == ERightSideMode.RadioOnTop2) {
                if (Options.bShowTimeshiftForRadio) {
                    return EVisibleState.Visible;
                }

                return EVisibleState.Gone;
            }
            return EVisibleState.Gone;
        }
    }
}
