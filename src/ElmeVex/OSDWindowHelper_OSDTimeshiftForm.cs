/*
 * Registers the timeshift OSD form under the name TimeShiftForm and builds it in editor mode, or
 * otherwise whenever the main window mode is not Normal.
 */
using System.Windows.Forms;

namespace ElmeVex
{
    internal class OSDWindowHelper_OSDTimeshiftForm : OSDWindowHelper
    {
        #region IOSDForm Members

        public override string GetName()
        {
            return "TimeShiftForm";
        }

        public override bool CreateForm()
        {
            if (OSDWindow.m_bInEditorMode)
            {
                m_Form = new OSDTimeshiftForm();
                return true;
            }

            // In Normal main-window mode no form is created and false is returned.
            if (cProgManager.manager.GetOSDManager().OnGetMainWindowModeChange() == EMainFormMode.Normal)
                return false;

            m_Form = new OSDTimeshiftForm();
            return true;
        }

        #endregion
    }
}
