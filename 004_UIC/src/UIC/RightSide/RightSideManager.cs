/*
 * Holds the right-hand panel of an app window and passes back, menu, simple-command and lifecycle
 * calls to the current fragment. While no fragment exists, each of these calls answers false or
 * does nothing. SetMode stores the new mode, lets a derived class build the panel through
 * CreateAndSetPanel, and then tells the window that the video mode changed. For DVBNet windows the
 * constructor creates the shared multichannel manager, and destroy, resume and suspend are passed
 * to it as well. OnSaveInstanceState writes the mode as an int, and restore only keeps the bundle
 * in _InstanceState.
 */
using BaseEngine.Interface;
using CPC;
using CPC.Engines;
using CPC.Menu;
using CPC.MyDrawing;
using CPC.SideMenu;
using ExchangeHub;
using NoPCL;
using UIC;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MultiChannel;
using UIC.UIElementModels;

namespace UIC.RightSide
{
    public class RightSideManager
    {
        protected UicRightSideUiFragment _UiFragment;
        
        private ERightSideMode _RightSideMode;
        public ERightSideMode RightSideMode { get { return _RightSideMode; } }

        public bool IsTimeshiftNavigationMode()
        {
            // Timeshift navigation applies only while the right side plays video (Video2) and the
            // timeshift buffer has a limited duration; in every other case this is false.
            if (HybridTimeShift._m.IsLimitedDuration && this.RightSideMode == ERightSideMode.Video2)
                return true;

            return false;
        }

        public bool IsPanelPresent { get { return _UiFragment != null; } }

        protected MyBundle _InstanceState;
        public AppWindow OwnerAppWindow;


        public RightSideManager(AppWindow wnd)
        {
            OwnerAppWindow = wnd;

            // The multichannel manager is one static instance, and creating it here replaces any
            // earlier one. The DVBNet branches in OnBeforeDestroy2, OnResume and OnSuspend call it
            // without a null check, so they depend on this assignment.
            if (wnd.WindowClassID == EAppWindow.DVBNet)
                GarroDorMultiChannelManager._m = new GarroDorMultiChannelManager(wnd);
        }        

        public void OnSaveInstanceState(MyBundle state)
        {
            state.PutInt("RightSideMode", (int)RightSideMode);
        }

        public void OnRestoreInstanceState(MyBundle state)
        {
            _InstanceState = state;
        }

        public bool OnBackPressed2(EBackType bt, bool isHardwareKey)
        {
            if (_UiFragment != null)
            {
                // In NoneExt2 mode the fragment is not asked about Back even when it exists, so
                // the key falls through to the caller.
                if (_RightSideMode != ERightSideMode.NoneExt2)
                {
                    if (_UiFragment.OnBackPressed(bt, isHardwareKey))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool OnMenuButton(MenuEventParams menuEventParams, ref MenuListResult result)
        {
            if (_UiFragment == null)
                return false;

            return _UiFragment.OnMenuButton(menuEventParams, ref result);
        }

        public bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args = null)
        {
            return _UiFragment != null && _UiFragment.SendSimpleCommand(cmd, args);
        }

        public virtual void LeftSideShowOnRight(ELeftSideMode m, DlgPanelInitParams p)
        {
            if (_UiFragment != null)
                _UiFragment.LeftSideShowOnRight(m, p);
        }

        /// <summary>
        /// Does nothing in this class; it is the hook through which a derived manager builds the
        /// panel for a mode.
        /// </summary>
        protected virtual void CreateAndSetPanel(ERightSideMode mode, DlgPanelInitParams imps)
        {
        }

        public bool SetMode(ERightSideMode mode, DlgPanelInitParams imps)
        {
            // Asking for the current mode again returns false, and no panel is built and no change
            // is raised.
            if (_RightSideMode == mode)
                return false;

            // The mode is stored before the panel is built, so RightSideMode already reports the
            // new mode inside CreateAndSetPanel and when the window handles the change.
            _RightSideMode = mode;
            CreateAndSetPanel(mode, imps);
            OwnerAppWindow.RaiseChangedVideoMode();

            return true;
        }

        public void OnBeforeDestroy2()
        {
            if (_UiFragment != null)
            {
                _UiFragment.OnBeforeDestroyView();
            }
            if (OwnerAppWindow.WindowClassID == EAppWindow.DVBNet)
                GarroDorMultiChannelManager._m.OnDestroy();
        }

        public void OnAfterDestroy()
        {
            if (_UiFragment != null)
            {
                _UiFragment.OnAfterDestroyView();
            }
        }

        public void OnResume()
        {
            if (OwnerAppWindow.WindowClassID == EAppWindow.DVBNet)
                GarroDorMultiChannelManager._m.OnResume();

            if (_UiFragment != null)
                _UiFragment.OnResume();
        }

        public void OnSuspend()
        {
            if (OwnerAppWindow.WindowClassID == EAppWindow.DVBNet)
                GarroDorMultiChannelManager._m.OnSuspend();

            if (_UiFragment != null)
                _UiFragment.OnSuspend();
        }

        public void OnReset()
        {
            // Resets by switching to Unknow with default init params; if the mode is already
            // Unknow, SetMode returns false and nothing happens.
            SetMode(ERightSideMode.Unknow, new DlgPanelInitParams());
        }
    }

}
