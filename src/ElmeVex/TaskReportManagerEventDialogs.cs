/*
 * Reacts to TaskReportManager events with UI. A newly available version switches the current app
 * window into its new-version notice, and reports from an update run are shown as a popup anchored
 * to the main form's lower-left corner. The constructor subscribes both handlers to the shared
 * TaskReportManager._m.
 */
using CommonWin32;
using CPC;
using ExchangeHub;
using DaldeRix.Skins.Docking;
using ElmeVex.OSD2;
using ElmeVex.PEWrapper;
using ElmeVex.VideoPanels;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using Tools;


namespace ElmeVex
{
    class TaskReportManagerEventDialogs
    {
        private MainForm _MainForm;
        public TaskReportManagerEventDialogs(MainForm mainForm)
        {
            _MainForm = mainForm;
            TaskReportManager._m.OnNewVersionEvent += OnNewVersion;
            TaskReportManager._m.OnReportAfterUpdateProcessEvent += OnReportAfterUpdateProcess;
        }

        internal void OnNewVersion(string lastVersion, List<string> text)
        {
            // Nothing is shown unless both a version string and at least one comment line are
            // present. The VersionParams reach the notice through init.ObjectParam.
            if (lastVersion != null && text != null && text.Count > 0)
            {
                UIC.DialogPanels.DlgPanelInitParams init = new UIC.DialogPanels.DlgPanelInitParams();
                global::ExchangeHub.AppUpdate.VersionParams fpp = new global::ExchangeHub.AppUpdate.VersionParams();
                init.ObjectParam = fpp;
                fpp.LastVersionOnSite = lastVersion;
                fpp.Comments = text;

                UIC.AppWindows.AppWindowsManager.CurrentWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.NewVersionNotify, UIC.RightSide.ERightSideMode.NoneNone, init);
            }
        }

        public void OnReportAfterUpdateProcess(List<TaskReport> list)
        {
            // A customization flag, read with a default of false, suppresses the popup entirely.
            if (Customization._m.GetFlag(
                Customization.EFlags.NotShowUpdateErrors, false)) return;
            if (_MainForm.m_MFConfig.Mode == UIC.PlatformDepended.EAppMainWindowFullScreenMode.Fullscreen)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].m_Type == TaskReport.EType.EndDetail)
                    {
                        // In full-screen mode this removes EndDetail entries from the caller's own
                        // list. The i-- re-tests the slot that the next item shifts into, so
                        // [EndDetail, EndDetail, X] ends as [X].
                        list.RemoveAt(i--);
                    }
                }
            }
            if (list.Count > 0)
            {
                UpdateReportToolTipForm.ShowPopup(
                _MainForm,
                _MainForm.Left,
                _MainForm.Bottom,
                list, SystemFonts.StatusFont,
                _MainForm.toolTip1.BackColor,
                _MainForm.toolTip1.ForeColor);
            }    
        }
    }

}
