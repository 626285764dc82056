/*
 * Keeps the application's windows in one list on the static instance _m, tracks which window is
 * current and which is the main one, and passes lifecycle and skin events to every listed window.
 * Setting MainWindow registers the window and makes it current, so _m must exist before that
 * setter runs. Child windows join through AddChildWindow and leave through
 * AfterCloseChildAppWindow, which hands focus to the most recently listed window. The base
 * CreateChildAppWindow returns null and the base CloseChildAppWindow2 does nothing.
 */
using System;
using System.Collections.Generic;

namespace UIC.AppWindows
{
        public class AppWindowsManager
        {
                #region single

                public static AppWindowsManager _m;

                #endregion

                /// <summary>
                /// Set by the MainWindow setter, ActiveWindow and AfterCloseChildAppWindow. The
                /// dialog and custom window properties below all resolve to it.
                /// </summary>
                public static AppWindow CurrentWindow
                {
                        get;
                        private set;
                }

                private static AppWindow _MainWindow;

                /// <summary>
                /// Returns the same backing window as MainWindow.
                /// </summary>
                public static AppWindow ProgDVBWindow => _MainWindow;

                public static AppWindow MainWindow
                {
                        get => _MainWindow;
                        set
                        {
                                // Replacing the main window first removes the old one from the
                                // list, so the previous main window does not stay listed next to
                                // the new one.
                                if(_MainWindow != null)
                                {
                                        if(_m._Windows.Contains(_MainWindow))
                                                _m._Windows.Remove(_MainWindow);
                                }

                                _MainWindow = value;

                                _m._Windows.Add(value);

                                AppWindowsManager.CurrentWindow = value;
                        }
                }

                public static AppWindow PlaybackWindow => MainWindow;

                public static AppWindow WindowForCustom => AppWindowsManager.CurrentWindow;

                public static AppWindow DefaultDialogWindow => AppWindowsManager.CurrentWindow;

                public static AppWindow ModalDialogWindow => AppWindowsManager.CurrentWindow;

                public delegate void InitWindowHandler(AppWindow wnd, IAppWindowHandler nativeManager);
                public static event InitWindowHandler InitWindowBase;
                public static event InitWindowHandler InitWindowTopMenu;

                /// <summary>
                /// Both raise methods invoke subscribers only when at least one is attached; with
                /// none they do nothing.
                /// </summary>
                public static void RaiseInitWindowBase(AppWindow wnd, IAppWindowHandler nativeManager)
                {
                        if(InitWindowBase != null) InitWindowBase(wnd, nativeManager);
                }

                public static void RaiseInitWindowTopMenu(AppWindow wnd, IAppWindowHandler nativeManager)
                {
                        if(InitWindowTopMenu != null) InitWindowTopMenu(wnd, nativeManager);
                }


                private List<AppWindow> _Windows = new List<AppWindow>();

                public List<AppWindow> Windows => _Windows;

                /// <summary>
                /// Returns the first listed window of that class, or null. When several windows
                /// share a class, the earliest added one wins.
                /// </summary>
                public AppWindow FindWindow(MultiAppWindow.EWCID id)
                {
                        foreach(AppWindow w in _Windows)
                        {
                                if(w.WindowClassID == id)
                                        return w;
                        }

                        return null;
                }

                public void ActiveWindow(AppWindow window)
                {
                        // Returning early when the window is already current keeps OnActive from
                        // running again for the same window.
                        if(AppWindowsManager.CurrentWindow == window) return;

                        AppWindowsManager.CurrentWindow = window;
                        AppWindowsManager.CurrentWindow.OnActive();
                }

                public void OnReset()
                {
                        // This and the lifecycle methods that follow forward the call to each
                        // listed window in list order.
                        foreach(AppWindow w in _Windows)
                        {
                                w.OnReset();
                        }
                }

                public void OnSuspend()
                {
                        foreach(AppWindow w in _Windows)
                        {
                                w.OnSuspend();
                        }
                }

                public void OnResume()
                {
                        foreach(AppWindow w in _Windows)
                        {
                                w.OnResume();
                        }
                }

                public void OnPause()
                {
                        foreach(AppWindow w in _Windows)
                        {
                                w.OnPause();
                        }
                }

                public void OnClose()
                {
                        foreach(AppWindow w in _Windows)
                        {
                                w.OnClose();
                        }
                }

                public virtual void ApplySkinAndTheme()
                {
                        foreach(AppWindow w in _Windows)
                        {
                                w.ApplySkinAndTheme();
                        }
                }

                public void SaveAndExit()
                {
                        // Closes and removes every window except the main one. Decrementing i
                        // after RemoveAt keeps the loop on the element that slid into the freed
                        // slot. The main window then stays open in the waiting-for-saving
                        // left-side mode.
                        for(int i = 0; i < _Windows.Count; ++i)
                        {
                                if(_Windows[i] != MainWindow)
                                {
                                        _Windows[i].OnClose();
                                        _Windows.RemoveAt(i--);
                                }
                        }

                        MainWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.WaitingSavingData, RightSide.ERightSideMode.NoneExt2, new DialogPanels.DlgPanelInitParams());
                }

		protected void AddChildWindow(AppWindow w)
		{
			_Windows.Add(w);
		}
		
                public virtual AppWindow CreateChildAppWindow(MultiAppWindow.EWCID id, bool modal)
                {
                        // This base version creates nothing, so callers get null.
                        return null;
                }

                public virtual void CloseChildAppWindow2(AppWindow w){}
                /// <summary>
                /// Closes the window and removes it from the list. It then makes the last listed
                /// window current and activates it, unless no windows remain or a total exit is
                /// forced.
                /// </summary>
                public virtual void AfterCloseChildAppWindow(AppWindow w)
                {
                          w.OnClose();

                          _Windows.Remove(w);
                          if (_Windows.Count > 0 && !LifeCycle.MainLifeCycle._m.bForceTotalExit)
                          {
                               AppWindowsManager.CurrentWindow = _Windows[_Windows.Count - 1];
                               AppWindowsManager.CurrentWindow.OnActive();
                          }
                }
        }
}
