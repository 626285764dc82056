using System.Windows.Forms;
using UIC.PlatformDepended;

namespace ElmeVex
{
    /// <summary>
    /// The main window as the UIC code drives it (menus, tray, options): window mode, stay on top, restore.
    /// </summary>
    class MainAppWindowApi : IAppMainWindow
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
    }
}
