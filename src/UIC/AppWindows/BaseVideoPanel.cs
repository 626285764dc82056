/*
 * Gives panels owned by an AppWindow a common base: it keeps the owning window and supplies
 * default hooks for creation, back and menu keys, simple commands, mode changes, view destruction
 * and suspend/resume, each empty or returning false so a subclass overrides only what it handles.
 */
using UIC.Actions;
using UIC.Types;

namespace UIC.AppWindows
{
    public class BaseVideoPanel
    {
        public AppWindow OwnerAppWindow;
        public BaseVideoPanel(AppWindow w)
        {
            OwnerAppWindow = w;
        }

        public virtual void AfterCreatePanel() {}

        public virtual bool OnBackPressed(EBackType bt, bool isHardwareKey)  { return false; }

        public virtual bool OnMenuButton(bool fromBindedKey) { return false;}

        public virtual bool SendSimpleCommand(EUICSimpleCommands cmd) { return false; }


        public virtual void RightOptionsChangeMode(ELeftPanelMode m) { }

        public virtual void OnBeforeDestroyView() {}
        public virtual void OnAfterDestroyView() {}


        public virtual void OnSuspend() { }
        public virtual void OnResume() { }

        public virtual bool IsNotTransparent() { return false; }
    }
}
