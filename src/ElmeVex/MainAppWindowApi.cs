using System.Windows.Forms;
using UIC.PlatformDepended;
using ElmeVex.PEWrapper;

namespace ElmeVex
{
    /// <summary>
    /// The main window as the UIC code drives it (menus, tray, options): window mode, stay on top, restore;
    /// and its answers to the UIC key dispatch about open dialogs and text focus.
    /// </summary>
    class MainAppWindowApi : IAppMainWindow, UIC.AppWindows.AppWindow.IDispatchKeyEventBack
    {
        readonly MainForm m_Form;

        public MainAppWindowApi(MainForm f)
        {
            m_Form = f;
        }

        public override EAppMainWindowFullScreenMode IAppMainWindow_GetFullscreenMode()
        {
            return m_Form.m_MFConfig.Mode;
        }

        public override void IAppMainWindow_SetFullscreenMode(EAppMainWindowFullScreenMode state)
        {
            m_Form.m_MFConfig.SetMode(state);
            m_Form.UpdateControlsState();
        }

        public override void IAppMainWindow_DoMinimization()
        {
            m_Form.WindowState = FormWindowState.Minimized;
        }

        public override void IAppMainWindow_SetTopmost(bool en)
        {
            m_Form.TopMost = en;
        }

        public override bool IAppMainWindow_GetTopmost()
        {
            return m_Form.TopMost;
        }

        public override void IAppMainWindow_ActiveWindow()
        {
            m_Form.Activate();
        }

        public override void IAppMainWindow_ForegroundMainWindow()
        {
            UIApi._m.ActionList_RestoreFromMinizidIfNeed();
        }

        // a dialog form takes all its keys, with or without a text box (as KMPreview_KeyboardKey)
        public bool DispatchKeyEvent_IsAnyPopupDialog(bool onlyIfTextBox)
        {
            Form dialog;
            return AppDialogs.IsAnyDialogFormPresent(m_Form.Handle, out dialog) || NotModalFormManager._m.OneOrMoreForms;
        }

        public bool DispatchKeyEvent_IsTextInFocus()
        {
            QuickUrlPanelControl url = m_Form.m_QuickUrlPanelControl;
            ChTreeGuiControl tree = m_Form.GetUIChannelTree();
            return (url != null && url.Visible && m_Form.ActiveControl == url && url.IsUrlInFocus()) || (tree != null && tree.IsEditing);
        }

        public bool DispatchKeyEvent_NotFocused()
        {
            return Form.ActiveForm == null;
        }

        public bool DispatchKeyEvent_TryCloseTopDialog()
        {
            Form dialog;
            if (AppDialogs.IsAnyDialogFormPresent(m_Form.Handle, out dialog) && dialog != null)
            {
                dialog.Close();
                return true;
            }
            if (!NotModalFormManager._m.OneOrMoreForms) return false;
            NotModalFormManager._m.OnEscape();
            return true;
        }

        // the desktop window has no UIC search field
        public bool FocusSearch(bool toLeft)
        {
            return false;
        }

        public bool MyKeyProcessor2(UIC.Helpers.UICKeyEventArgs args)
        {
            return false;
        }
    }

    /// <summary>The desktop's main app window: its key dispatch asks the window api about dialogs and focus.</summary>
    class MainAppWindow : UIC.AppWindows.AppWindow
    {
        public MainAppWindow(MainAppWindowApi api) : base(UIC.AppWindows.MultiAppWindow.EWCID.Main)
        {
            PlatformDependedWindowApi = api;
            DispatchKeyEventBack = api;
        }
    }
}
