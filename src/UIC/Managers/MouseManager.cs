/*
 * Tracks which mouse cursor a window shows and calls the platform mouse API only when it changes.
 * Wait requests are counted, so nested on/off calls keep the waiting cursor until the last one
 * ends. Resize mode takes priority over the wait state. Hide holds only until the next
 * re-evaluation: Show, QuickShow, SetWaitingCursor or leaving resize mode sets Normal or Waiting
 * again.
 */
using UIC.AppWindows;


namespace UIC.Managers
{
    /// <summary>
    /// Менеджер который сажет и обновляет курсор
    /// </summary>
    public class MouseManager
    {
        public enum EMouseCursor { Normal, Waiting, ResizeVert, ResizeHor, Hide };

        private AppWindow OwnerAppWindow;
        /// <summary>
        /// Cursor last sent to the platform, used to skip repeated calls.
        /// </summary>
        private EMouseCursor _LastMouseCursor = EMouseCursor.Normal;
        /// <summary>
        /// Count of SetWaitingCursor(true) calls not yet matched by false.
        /// </summary>
        private int _WaitCursorCounter = 0;
        private bool _bResizeMode = false;

        public MouseManager(AppWindow w)
        {
            OwnerAppWindow = w;
        }

        public void Show()
        {
            // After Hide, this sets Normal or Waiting from the counter.
            UpdateWaitCursor();
        }

        /// <summary>
        /// Quick Show if not norml mode
        /// </summary>
        public void QuickShow()
        {
            // From Hide or Waiting this re-evaluates; in Normal it does nothing.
            if (_LastMouseCursor != EMouseCursor.Normal)
            {
                UpdateWaitCursor();
            }
        }

        public void Hide()
        {
            if (_LastMouseCursor == EMouseCursor.Hide) return;

            _LastMouseCursor = EMouseCursor.Hide;
            OwnerAppWindow.PlatformDependedMouseApi.ForceMouseCursor(EMouseCursor.Hide);
        }

        /// <summary>
        /// Включает курсор ресайза окна
        /// </summary>
        public void SetResizeCursor(bool en, bool isVert)
        {
            if (_bResizeMode == en) return;
            _bResizeMode = en;
            // A hidden cursor is not turned into a resize cursor, and resize mode stays off.
            if (en)
            {
                if (_LastMouseCursor != EMouseCursor.Hide)
                {
                    _LastMouseCursor = isVert ? EMouseCursor.ResizeVert : EMouseCursor.ResizeHor;
                    OwnerAppWindow.PlatformDependedMouseApi.ForceMouseCursor(_LastMouseCursor);
                }
                else
                { _bResizeMode = false; }
            }
            else
            {
                // Leaving resize mode restores Normal or Waiting from the counter.
                UpdateWaitCursor();
            }
        }

        public void SetWaitingCursor(bool en)
        {
            if (en) _WaitCursorCounter++;
            else
            {
                // Extra releases stop at zero instead of going negative.
                if (_WaitCursorCounter > 0) _WaitCursorCounter--;
            }

            UpdateWaitCursor();
        }

        private void UpdateWaitCursor()
        {
            // While resizing, the resize cursor stays and wait changes only update the counter.
            if (_bResizeMode == false)
            {
                EMouseCursor curr = _WaitCursorCounter > 0 ? EMouseCursor.Waiting : EMouseCursor.Normal;
                if (curr != _LastMouseCursor)
                {
                    _LastMouseCursor = curr;
                    OwnerAppWindow.PlatformDependedMouseApi.ForceMouseCursor(_LastMouseCursor);
                }
            }
        }
    }
}
