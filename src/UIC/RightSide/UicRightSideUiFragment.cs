/*
 * Base for panels shown on the right side of an app window. It keeps the owner window and offers
 * virtual hooks for creation, back, menu, simple commands, left-side content, destroy, suspend and
 * resume. Each default does nothing or returns false, which means unhandled, so a derived panel
 * overrides only what it needs.
 */
using ExchangeHub;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels;

namespace UIC.RightSide
{
    public class UicRightSideUiFragment
    {
        public UIC.AppWindows.AppWindow OwnerAppWindow;
        
        public UicRightSideUiFragment(UIC.AppWindows.AppWindow w)
        {
            OwnerAppWindow = w;
        }

        public virtual void AfterCreatePanel() { }

        /// <summary>
        /// Returning true means the key was consumed; RightSideManager then reports it as handled.
        /// </summary>
        public virtual bool OnBackPressed(UIC.AppWindows.EBackType bt, bool isHardwareKey) { return false; }
        public virtual bool OnMenuButton(UIC.LeftSide.MenuEventParams menuEventParams, ref MenuListResult result) { return false; }
        public virtual bool SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands cmd, UIC.AppWindows.UICSimpleCommandsArgs args) { return false; }
        public virtual void LeftSideShowOnRight(UIC.LeftSide.ELeftSideMode m, DlgPanelInitParams p) { }
        public virtual void OnBeforeDestroyView() { }
        public virtual void OnAfterDestroyView() { }
        public virtual void OnSuspend() { }
        public virtual void OnResume() { }
        public virtual bool IsNotTransparent() { return false; }        
    }
}
