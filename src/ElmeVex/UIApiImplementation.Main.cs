/*
 * Answers the IUIApi calls by forwarding them to the main form held in _MainForm or to static
 * engine entry points, so each method stays a thin adapter. The only logic here is translation:
 * the channel parameter object becomes engine parameters, the two window mode enums are mapped
 * onto each other, and the caption is built and cut down for the tray icon. Suspend stops the
 * engine before it asks the system to sleep.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using UIC.PlatformDepended;

namespace ElmeVex
{
    // The IUIApi members that are answered by the main form and the engine.
    partial class UIApiImplementation
    {
        public Graph ActionList_GetCurrentGraph()
        {
            return CPC.Engines.Main.GetCurrentGraph();
        }

        /// <summary>Switches the current graph to the channel; null if that failed.</summary>
        public Graph ActionList_SetChannel(UIApi.CSetChannelParams p)
        {
            // The engine parameters are built from the channel ID, then the child channel mode and
            // start time are copied across.
            var scp = CPC.Engines.SetChannelParams.ParamsForChannelID(p.m_ChannelID, false);
            scp.SetChildChannelMode = p.m_Mode;
            scp.utcTime = p.m_UtcStartTime;
            // On failure null is returned. On success the graph is read again, so the caller gets
            // the graph that is current after the switch.
            if (!CPC.Engines.Main.SetCurrentChannel(scp).IsGood) return null;
            return CPC.Engines.Main.GetCurrentGraph();
        }

        public bool ActionList_IsPresentGraphForChannel(ChannelID id, bool bSetFocusIfFound)
        {
            var m = CPC.Engines.MultiChannel.MultiChannelManagerBase.g_MultiChannelManagerBase;
            // The multi-channel manager may not exist, and then no graph is reported.
            return m != null && m.IsPressentGraphForChannel(id, bSetFocusIfFound);
        }

        public ISyncController ActionList_GetSyncController()
        {
            return _MainForm;
        }

        public bool ActionList_SetMainWindowMode(EMainFormMode mode)
        {
            // Fullscreen and TvWindow map one to one, and every other mode becomes Normal. The
            // controls are refreshed afterwards so they match the new mode, and the method always
            // returns true.
            _MainForm.m_MFConfig.SetMode(mode == EMainFormMode.Fullscreen ? EAppMainWindowFullScreenMode.Fullscreen
                : mode == EMainFormMode.TvWindow ? EAppMainWindowFullScreenMode.TvWindow : EAppMainWindowFullScreenMode.Normal);
            _MainForm.UpdateControlsState();
            return true;
        }

        public EMainFormMode ActionList_GetMainWindowMode()
        {
            switch (_MainForm.m_MFConfig.Mode)
            {
                case EAppMainWindowFullScreenMode.Fullscreen: return EMainFormMode.Fullscreen;
                case EAppMainWindowFullScreenMode.TvWindow: return EMainFormMode.TvWindow;
                default: return EMainFormMode.Normal;
            }
        }

        public void ActionList_UpdateControlsState()
        {
            _MainForm.UpdateControlsState();
        }

        public void ActionList_UpdateApplicationCaption(Channel ch, string fname)
        {
            string app = CPC.Customization.GlobalCPC.ApplicationName;
            string what = ch != null ? ch.m_Caption : fname;
            // The caption is "name - app", with the channel caption or else the file name; when
            // both are empty only the application name is shown.
            _MainForm.Text = string.IsNullOrEmpty(what) ? app : what + " - " + app;
            // a tray icon text may not be longer than 63 characters
            _MainForm.TrayIcon1.Text = _MainForm.Text.Length > 63 ? _MainForm.Text.Substring(0, 63) : _MainForm.Text;
        }

        public void ActionList_RestoreFromMinizidIfNeed()
        {
            // The form is shown first, then restored from the minimized state, then activated, so
            // a hidden or minimized window comes to the front.
            if (!_MainForm.Visible) _MainForm.Show();
            if (_MainForm.WindowState == FormWindowState.Minimized) _MainForm.WindowState = FormWindowState.Normal;
            _MainForm.Activate();
        }

        public void ActionList_WaitCursorOn(bool allForms, bool on)
        {
            if (allForms) Application.UseWaitCursor = on;
            else _MainForm.UseWaitCursor = on;
        }

        public bool ActionList_CheckAndShowLimitMessage()
        {
            return CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage();
        }

        public bool ActionList_SetSuspendState(PowerState ps)
        {
            // When the engine does not stop, nothing is suspended and false is returned. Otherwise
            // the system is asked to sleep without force and with wake events left enabled.
            if (!ActionList_StopEngineBeforePowerOff()) return false;
            return Application.SetSuspendState(ps, false, false);
        }

        public bool ActionList_Exit()
        {
            _MainForm.Close();
            // A closing handler can cancel Close, so IsDisposed is what tells the caller whether
            // the window really closed.
            return _MainForm.IsDisposed;
        }

        public void ActionList_Scanner(List<global::Providers.Provider> list)
        {
            _MainForm.ActionList_Scanner(list);
        }

        public void ActionList_DoReminder(CPC.Scheduler.SReminderParams p)
        {
            // The reminder is handed to the DoReminder popup panel as its object parameter.
            var prm = new UIC.DialogPanels.DlgPanelInitParams();
            prm.ObjectParam = p;
            UIC.AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.DoReminder, prm);
        }
    }
}
