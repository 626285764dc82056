/*
 * A process-wide object, the static _m, tracks the fullscreen and header-needed flags for the main
 * window and forwards each change to an optional platform implementation. OnFullscreen and
 * SetNeedAppHeader ignore repeated values and store the new one. If _IAppMainWindowFormsImp is
 * set, they ask it to update the header state, and only when it returns true is
 * OnVisibleAppHeaderChanged raised. The header visibility passed along is bVisibleAppHeader, which
 * here is always false, and a flag change is stored even when no implementation is set.
 */
#nullable enable

namespace UIC.PlatformDepended
{
    /// <summary>
    /// MainForm in Windows WindowsForms version. Also in xamarin android
    /// </summary>
    public class AppMainWindowManager
    {
        public static AppMainWindowManager _m = new AppMainWindowManager();

        public bool bVisibleAppHeader
        {
            get { return false; }
        }

        private bool _bNeedAppHeader = false;
        private bool _bFullscreen = false;

        public delegate void SimpleBoolEventHandler(bool headerVisible);
        /// <summary>
        /// A single delegate field, not an event, so assigning to it replaces any earlier handler.
        /// </summary>
        public SimpleBoolEventHandler? OnVisibleAppHeaderChanged = null;

        public AppMainWindowManager()
        {
        }
        public void OnFullscreen(bool en)
        {
            if (_bFullscreen == en) return;
            _bFullscreen = en;
            if (_IAppMainWindowFormsImp != null)
            {
                if (_IAppMainWindowFormsImp.IAppMainWindowFormsImp_UpdateAppHeaderState(bVisibleAppHeader))
                {
                    if (OnVisibleAppHeaderChanged != null) OnVisibleAppHeaderChanged(bVisibleAppHeader);
                }
            }
        }
        public void SetNeedAppHeader(bool en)
        {
            if (_bNeedAppHeader == en) return;
            _bNeedAppHeader = en;
            if (_IAppMainWindowFormsImp != null)
            {
                if (_IAppMainWindowFormsImp.IAppMainWindowFormsImp_UpdateAppHeaderState(bVisibleAppHeader))
                {
                    if (OnVisibleAppHeaderChanged != null) OnVisibleAppHeaderChanged(bVisibleAppHeader);
                }
            }
        }

        public interface IAppMainWindowFormsImp
        {
            bool IAppMainWindowFormsImp_UpdateAppHeaderState(bool v);
            void IAppMainWindowFormsImp_SetTitle(string s);
        }
        public IAppMainWindowFormsImp? _IAppMainWindowFormsImp = null;

    }
}
