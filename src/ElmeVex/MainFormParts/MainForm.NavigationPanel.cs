/*
 * Wires the main form's navigation bar to playback and the hybrid timeshift engine, and feeds EPG
 * programme marks into its track bar. The constructor attaches button clicks, tags and localized
 * tool tips, and hooks the panel's show and hide events and the timeshift status form's
 * visibility. OnTimer, called from the form's timer, reads the current graph and a refreshed
 * timeshift state to update the pause button, time label, track bar range and button enablement.
 * User moves on the track bar flow the other way through NavChangePosition. The ITimeshiftEpgApi
 * methods let the EPG storage clear and add programme entries on the track bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ElmeVex.PEWrapper;
using ElmeVex.Properties;

using static CPC.Loc;
using BaseTypes;
using TM = global::ExchangeHub.TaskManager;
using BaseEngine;
using DaldeRix.Skins;

using IxroTor.Tools;

namespace ElmeVex.MainFormParts
{
    //--------------------------------------------------------------------
    internal class MainFormNavigationPanel : EPG.Data.EpgDataStorage.ITimeshiftEpgApi
    {
        //---
        private MainForm m_MainForm = null;
        //------------
        public MainFormNavigationPanel(MainForm mainForm)
        {
            m_MainForm = mainForm;

            m_MainForm.NavigationPanel.FormHidden += (object sender, EventArgs e) =>
            {
                // After hiding, the panel's Visible value is written into the config, so the saved
                // navigator-bar setting follows the panel's real state.
                m_MainForm.m_MFConfig.bShowNavigatorBar = m_MainForm.NavigationPanel.Visible;
            };
            m_MainForm.NavigationPanel.FormShown += (object sender, EventArgs e) =>
            {
                // Each time the panel is shown, the equalizer button's checked state is set again
                // from the saved equalizer-panel setting.
                m_MainForm.EqualizerskinButton.Checked = m_MainForm.m_MFConfig.bShowEqualizerPanel;
            };

            // This is an assignment, not an event subscription, so it replaces any callback set
            // earlier on the timeshift status form.
            NotModalForms.TimeShiftBufferStatus.onVisibleChanged = timeShiftStatusToolStripMenuItem_VisibleChanged;

            // Default Button events handlers
            m_MainForm.EqualizerskinButton.Click += m_MainForm.equalizerToolStripMenuItem_Click;
            m_MainForm.NavigationOpenFileButton.Click += (object o, EventArgs e) =>
            {
                ElmeVex.Menu.FileMenu.DoOpenFile();
            };
            m_MainForm.NavigationStatusDlgButton.Click += (object o, EventArgs e) =>
            {
                ElmeVex.Menu.FileMenu.ShowTimeShiftStatus();
            };
            // The six playback buttons share the toolbar's handler, which receives each button as
            // sender along with the Tag string assigned to it below.
            m_MainForm.NavigationLastSectionButton.Click += m_MainForm._MainFormToolBar.TagButtonsClick;
            m_MainForm.NavigationNextSectionButton.Click += m_MainForm._MainFormToolBar.TagButtonsClick;
            m_MainForm.NavigationPrevSectionButton.Click += m_MainForm._MainFormToolBar.TagButtonsClick;
            m_MainForm.NavigationFirstSectionButton.Click += m_MainForm._MainFormToolBar.TagButtonsClick;
            m_MainForm.NavigationStopButton.Click += m_MainForm._MainFormToolBar.TagButtonsClick;
            m_MainForm.NavigationPauseButton.Click += m_MainForm._MainFormToolBar.TagButtonsClick;
            
            m_MainForm.NavigationLastSectionButton.Tag = "PlaybackLast";
            m_MainForm.NavigationNextSectionButton.Tag = "PlaybackNext";
            m_MainForm.NavigationPrevSectionButton.Tag = "PlaybackPrev";
            m_MainForm.NavigationFirstSectionButton.Tag = "PlaybackFirst";
            m_MainForm.NavigationStopButton.Tag = "Stop";
            m_MainForm.NavigationPauseButton.Tag = "Pause";
            m_MainForm.NavigationOpenFileButton.Tag = "Play";

            // The track bar asks for a preview icon at a given time through this event and reports
            // thumb moves through ValueChanged.
            m_MainForm.NavigationTrackBar.TimeshiftIconRequest += NavigationTrackBar_TimeShiftIconRequest;
            m_MainForm.NavigationTrackBar.ValueChanged += NavigationTrackBar_ValueChanged;
            //==========================================================

            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationOpenFileButton, g.GetString("Open file"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationPauseButton, g.GetString("Action_Pause"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationStopButton, g.GetString("Stop"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationFirstSectionButton, PLoc.P.GetString("ActionFirst"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationNextSectionButton, g.GetString("Action_Next"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationPrevSectionButton, g.GetString("Action_Previous"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationLastSectionButton, PLoc.P.GetString("ActionLast"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.EqualizerskinButton, g.GetString("Eq_Caption"));
            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationStatusDlgButton, PLoc.P.GetString("MF_MM_File_Timeshift and Indicators"));
        }

        //--------------------------------------------------------------------
        internal static void AfterSkin(MainForm mf)
        {
            mf.NavigationTrackBar.ProgramsExtendedMarking = true;
            mf.NavigationTrackBar.EnablingDelay = 3000;
        }
        //--------------------------------------------------------------------
        internal void UpdateControlsState(Graph graph)
        {
            // A null graph or one with an invalid ID leaves the pause button's checked state
            // unchanged.
            if (graph != null && graph.ID.IsInvalid == false)
            {
                m_MainForm.NavigationPauseButton.Checked = graph.IsPaused();
            }
        }
        //--------------------------------------------------------------------
        internal void OnTimer()
        {
            // When no graph exists for the current graph ID, the per-second video panel work and
            // the pause-button update are skipped, but the timeshift part below still runs.
            Graph graph = CPC.Engines.Main.GetGraph(CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.CurrentGraphID);
            if (graph != null)
            {
                VideoPanels.Manager._m.Timer_PerSecond();
                m_MainForm.NavigationPauseButton.Checked = graph.IsPaused();
            }

            //----

            CPC.Engines.HybridTimeShift._m.Refresh();

            // These values are read after the Refresh call above, so the label, the tool tip and
            // the track bar all reflect the same refresh.
            m_MainForm.NavigationTimeLabel.Text = CPC.Engines.HybridTimeShift._m.CurrentLongTime;

            m_MainForm.toolTip1.SetToolTip(m_MainForm.NavigationTimeLabel, CPC.Engines.HybridTimeShift._m.CurrentTimeAndDateText);
            //==============
            bool tsEnabled = CPC.Engines.HybridTimeShift._m.Enabled;

            // Stop is enabled on every tick, whether timeshift is on or off.
            m_MainForm.NavigationStopButton.Enabled = true;

            if (tsEnabled)
            {
                // While the user holds the track bar (Capture is true), its own view time is
                // passed back in. This keeps the thumb from being pulled back to the engine's
                // position during a drag; otherwise the engine's view time is used.
                DateTime valueUtc = m_MainForm.NavigationTrackBar.Capture ? m_MainForm.NavigationTrackBar.ViewTimeUtc :
                    CPC.Engines.HybridTimeShift._m.UtcViewTime;

                // BufferUsedInPercent is scaled to a fraction for the track bar, so 45 becomes
                // 0.45.
                m_MainForm.NavigationTrackBar.SetTimeshiftParametersUtc(CPC.Engines.HybridTimeShift._m.UtcBeginTime, CPC.Engines.HybridTimeShift._m.UtcEndTime,
                    valueUtc, CPC.Engines.HybridTimeShift._m.UtcRecordTime,
                    CPC.Engines.HybridTimeShift._m.BufferUsedInPercent / 100.0, CPC.Engines.HybridTimeShift._m.IsFile2);

            }
            else
            {
                // With timeshift off, every time is DateTime.MinValue and the fill is 0, which
                // gives the track bar an empty range.
                m_MainForm.NavigationTrackBar.SetTimeshiftParametersUtc(DateTime.MinValue, DateTime.MinValue,
                    DateTime.MinValue, DateTime.MinValue, 0, false);
            }
            //===============
            m_MainForm.NavigationFirstSectionButton.Enabled = tsEnabled;
            m_MainForm.NavigationPrevSectionButton.Enabled = tsEnabled;
            m_MainForm.NavigationNextSectionButton.Enabled = tsEnabled;
            m_MainForm.NavigationLastSectionButton.Enabled = tsEnabled;
            // Pause follows IsPausePossible rather than tsEnabled, so it can be on or off
            // independently of the four section buttons.
            m_MainForm.NavigationPauseButton.Enabled = CPC.Engines.HybridTimeShift._m.IsPausePossible;
        }
        //--------------------------------------------------------------------
        private void NavigationTrackBar_ValueChanged(object sender, SkinTrackBarValueChangedEventArgs e)
        {
            // Only a finished change made by the user moves playback. Intermediate values during a
            // drag and values set by code return early.
            if (e.Complete == false || e.ByProgram == true)
                return;
            // The new position is sent with the current TimeShiftGeneration plus one, so
            // generation 7 sends 8.
            CPC.Engines.HybridTimeShift._m.NavChangePosition(m_MainForm.NavigationTrackBar.ViewTimeUtc,
                 CPC.Engines.HybridTimeShift._m.TimeShiftGeneration + 1);
        }
        //--------------------------------------------------------------------
        private void NavigationTrackBar_TimeShiftIconRequest(object sender, TimeShiftIconRequestEventArgs e)
        {
            e.Bitmap = GetUtcTimeshiftIcon(
                e.UtcTime); 
        }
        //--------------------------------------------------------------------
        public System.Drawing.Bitmap GetUtcTimeshiftIcon(DateTime utcTime)
        {
            // A zero handle means no icon is available for that time, so null goes back to the
            // track bar; otherwise a Bitmap is built from the GDI handle.
            IntPtr h = BaseEngine.CurrentGraph.GetTimeshiftIcon(utcTime);
            if (h == IntPtr.Zero)
                return null;
            return Bitmap.FromHbitmap(h);
        }
        //--------------------------------------------------------------------
        private void timeShiftStatusToolStripMenuItem_VisibleChanged(object sender, EventArgs e)
        {
             // The toggle button mirrors the status form's visibility each time that form's
             // visibility changes.
             m_MainForm.NavigationStatusDlgButton.Checked = NotModalForms.TimeShiftBufferStatus.IsVisible();
        }
        //--------------------------------------------------------------------
        public void ITimeshiftEpgApi_Clear()
        {
            // Removes every programme mark from the track bar. AddItem below adds one mark at a
            // UTC time with its caption and text.
            m_MainForm.NavigationTrackBar.ClearPrograms();
        }
        public void ITimeshiftEpgApi_AddItem(DateTime time, string caption, string text)
        {
            m_MainForm.NavigationTrackBar.AddProgramUtc(time, caption, text);
        }

        //------------------------------------------------------------------
    }//end of class
    //========================================================================
}
