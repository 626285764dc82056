/*
 * Declares a contract for controlling the application's main window (fullscreen mode, minimizing,
 * dragging, topmost state, size, hosting a view, bringing to the foreground) and a stand-alone
 * implementation that changes nothing. The implementation's setters and actions ignore their
 * arguments, and its getters return fixed values.
 */
using System;

using ElmeVex.CPC;
using ElmeVex.CPC.ARIB_STD_B10;
using ElmeVex.CPC.ARIB_STD_B24;
using ElmeVex.CPC.ARIB_STD_B34;
using ElmeVex.CPC.ARIB_STD_B60;

namespace UIC.UIManager
{
    #region IAppMainWindow
    public interface IAppMainWindow
    {
        EAppMainWindowFullScreenMode IAppMainWindow_GetFullscreenMode();
        void IAppMainWindow_SetFullscreenMode(EAppMainWindowFullScreenMode state);
        void IAppMainWindow_DoMinimization();
        bool IAppMainWindow_DragMove();
        void IAppMainWindow_SetTopmost(bool en);
        bool IAppMainWindow_GetTopmost();
        void IAppMainWindow_SetAppWindowSize(int videoWidth, int widthHeight);
        bool IAppMainWindow_IsAppWindowSizeSupported();
        void IAppMainWindow_TvParentXamarinFormsView(Object viewOrNull);
        void IAppMainWindow_ForegroundMainWindow();
    }

    /// <summary>
    /// Every member is either empty or returns a constant, so this object holds no state between
    /// calls.
    /// </summary>
    internal class EmptyAppMainWindow : IAppMainWindow
    {
        public EmptyAppMainWindow()
        {
        }
        #region IAppMainWindow
        public EAppMainWindowFullScreenMode IAppMainWindow_GetFullscreenMode()
        {
            // The value is fixed at Fullscreen because IAppMainWindow_SetFullscreenMode discards
            // its argument.
            return EAppMainWindowFullScreenMode.Fullscreen;
        }
        public void IAppMainWindow_SetFullscreenMode(EAppMainWindowFullScreenMode state)
        {
        }
        public void IAppMainWindow_DoMinimization()
        {
        }
        public bool IAppMainWindow_DragMove()
        {
            return false;
        }
        public void IAppMainWindow_SetTopmost(bool en)
        {
        }
        public bool IAppMainWindow_GetTopmost()
        {
            // This stays false even after IAppMainWindow_SetTopmost(true), which stores nothing.
            return false;
        }
        public void IAppMainWindow_SetAppWindowSize(int videoWidth, int widthHeight)
        {
        }
        public bool IAppMainWindow_IsAppWindowSizeSupported()
        {
            // Reports sizing as unsupported, which matches IAppMainWindow_SetAppWindowSize doing
            // nothing.
            return false;
        }
        public void IAppMainWindow_TvParentXamarinFormsView(Object viewOrNull)
        {
        }
        public void IAppMainWindow_ForegroundMainWindow()
        {
        }
        #endregion // IAppMainWindow
    }
    #endregion // IAppMainWindow
}
