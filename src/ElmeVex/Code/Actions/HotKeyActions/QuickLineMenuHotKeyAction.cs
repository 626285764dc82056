/*
 * Flips the stored quick-line panel flag, lets ApplyPanels rebuild the layout from it, and moves
 * focus to the URL box only if the panel is now visible; Execute reports success in every case.
 */
using UIC.Actions.MenuHotKeysActions;

namespace ElmeVex.Code.Actions.HotKeyActions
{
    /// <summary>View→Quick line: shows or hides the URL line of the main window.</summary>
    public class QuickLineMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public QuickLineMenuHotKeyAction()
            : base(PLoc.P.GetString("MF_MM_View_Quick line"), Shortcuts.ShowQuickLine)
        {
        }

        public override bool Execute()
        {
            MainForm f = MainForm._m;
            f.m_MFConfig.bShowQuickLinePanel = !f.m_MFConfig.bShowQuickLinePanel;
            f.m_MFConfig.ApplyPanels();
            if (f.QuickUrlPanel.Visible) f.m_QuickUrlPanelControl.QuickUrlTextBox.Focus();
            return true;
        }
    }
}
