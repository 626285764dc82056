/*
 * Chooses the mouse cursor for one app window and calls the platform mouse API only when the
 * cursor changes. A counter of pending waits picks between Waiting and Normal. A resize flag holds
 * the resize cursor and blocks those updates until it is cleared. Hide lasts until Show, a wait
 * change or a resize change recomputes the cursor.
 */
using CPC.PlatformDepended;
using CPC.UIC.MenuModels;
using CPC.VideoWindows;

namespace UIC.Managers {
    using CPC.MainWindows;
    using Tools;

    public class MouseManager {

        public enum EMouseCursor {
                                 Normal,
                                 Waiting,

                                 ResizeVert,
                                 ResizeHor,

                                 Hide
        }


        EMouseCursor _LastMouseCursor;
        UIC.AppWindows.AppWindow OwnerAppWindow;
        /// <summary>
        /// Nesting count: each SetWaitingCursor(true) needs one SetWaitingCursor(false) before the
        /// cursor returns to Normal, and extra releases stop at zero.
        /// </summary>
        int _WaitCursorCounter;
        bool _bResizeMode;

        public MouseManager(UIC.AppWindows.AppWindow w) {
            OwnerAppWindow = w;
        }


        public void Show() {
            UpdateWaitCursor();
        }
        /// <summary>
        /// Does nothing when the cursor is already Normal; otherwise it recomputes the cursor as
        /// Show does.
        /// </summary>
        public void QuickShow() {
            if (_LastMouseCursor != EMouseCursor.Normal) {
                UpdateWaitCursor();
            }
        }

        public void Hide() {
            if (_LastMouseCursor == EMouseCursor.Hide) {
                return;
            }
            _LastMouseCursor = EMouseCursor.Hide;
            OwnerAppWindow.PlatformDependedMouseApi.ForceMouseCursor(EMouseCursor.Hide);
        }

        /// <summary>
        /// Repeated calls with the same flag do nothing. While the cursor is hidden, resize mode is
        /// refused and the flag is reset, so a later call with true tries again. Turning it off
        /// recomputes the wait or normal cursor.
        /// </summary>
        public void SetResizeCursor(bool en, bool isVert) {
            if (_bResizeMode == en) {
                return;
            }
            _bResizeMode = en;
            if (en) {
                if (_LastMouseCursor != EMouseCursor.Hide) {
                    _LastMouseCursor = isVert ? EMouseCursor.ResizeVert : EMouseCursor.ResizeHor;
                    OwnerAppWindow.PlatformDependedMouseApi.ForceMouseCursor(_LastMouseCursor);
                    return;
                }
                _bResizeMode = false;
                // resize cursor для первого mouse over не устанавливается
                return;
            }
            UpdateWaitCursor();
        }

        public void SetWaitingCursor (bool en) {
            if (en) {
                _WaitCursorCounter++;
            } else {
                if (_WaitCursorCounter > 0) {
                    _WaitCursorCounter--;
                }
            }
            UpdateWaitCursor();
        }


        /// <summary>
        /// Returns early in resize mode so a wait change does not replace the resize cursor; the
        /// counter is applied once resize mode ends.
        /// </summary>
        private void UpdateWaitCursor() {
            if (_bResizeMode) {
                return;
            }
            EMouseCursor newCursor = (_WaitCursorCounter > 0) ? EMouseCursor.Waiting : EMouseCursor.Normal;
            if (newCursor != _LastMouseCursor) {
                _LastMouseCursor = newCursor;
                OwnerAppWindow.PlatformDependedMouseApi.ForceMouseCursor(_LastMouseCursor);
            }
        }

    }
}
