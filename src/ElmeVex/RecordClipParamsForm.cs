/*
 * Shows and edits the parameters of one running recording: file name, when it stops and which
 * command runs after it. The Shown handler finds the recording, reads its status and fills the
 * controls, including upcoming EPG events of the graph's current channel. The end time can come
 * from a duration since the start, an end date and time, or an EPG event's end; SetUtcEndTime
 * writes any chosen UTC end back into all of these controls. m_UpdateTimeCounter stops the change
 * handlers from re-entering each other while that happens. OK passes the values to
 * AllGraphs.Record_SetClipParameters, while Stop and the remove button end the recording instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using EPG.Data;

namespace ElmeVex
{
    /// <summary> Provides form which controls parameters of recordings 
    /// these are : file name, duration, finish by epg event, action after completion. 
    /// Provides, user with ability to stop recording (by Stop button).
    /// It gets data about the recording by m_RecordProcessID.</summary>
    public partial class RecordClipParamsForm : IxroTor.NotMainBaseForm
    {
        /// <summary> process containg information about recording.</summary>
        private RecordProcessID m_RecordProcessID;
        /// <summary>RcordStatus pointer from RecordProcessId container. It is exists only till
        /// record process is active. Need to get description of recording</summary>
        private RecordStatus m_RecordStatus;
        /// <summary>Final actions for recordings.</summary>
        private ElmeVex.UiEpg.FinalActionsList m_FinalActionsList = new ElmeVex.UiEpg.FinalActionsList();
        /// <summary>epg events on current channel.</summary>
        private List<EpgEvent> m_EpgEvents = new List<EpgEvent>();
        /// <summary>Channel of the graph used by the form.</summary>
        private Channel m_Channel = null;
        /// <summary>Graph id of the recording.</summary>
        private GraphID m_GraphID = GraphID.Invalid();
        /// <summary>flag that end time is not initialized yet</summary>
        private bool m_bTimeNotInited = true;
        /// <summary>
        /// Re-entry guard for the three time-change handlers: SetUtcEndTime assigns DurationTime,
        /// DurationDaysTextBox1, EndDate and EndTime, which raise those handlers again; while the
        /// counter is above zero they return at once.
        /// </summary>
        private int m_UpdateTimeCounter = 0;

        #region Init

        /// <summary> constructor with graph process id.
        /// </summary>
        /// <param name="id">process container containg information about recordings 
        /// Can be null, then the recording of the current graph is used.</param>
        public RecordClipParamsForm(RecordProcessID id)
        {
            InitializeComponent();
            AfterInitializeComponent();
            // The id may be null here; it is resolved only when the form is shown.
            m_RecordProcessID = id;

            this.Text = ElmeVex.PLoc.P.GetString("MF_MM_Service_Clip params");
            FileNameLabel1.Text = ElmeVex.PLoc.P.GetString("Info_FileName");
            StartTimeLabel1.Text = ElmeVex.PLoc.P.GetString("From");
            groupBox2.Text = ElmeVex.PLoc.P.GetString("Clip");
            EnableStopAftercheckBox1.Text = CPC.Loc.g.GetString("Enable");
            ElmeVex.PLoc.SetAutoSizeFromRight(EndClipTimelabel2, EndDate, CPC.Loc.g.GetString("Scanner_Blind_ToAddr"));
            ElmeVex.PLoc.SetAutoSizeFromRight(Durationlabel1, DurationTime, CPC.Loc.g.GetString("Duration"));
            DaysLabel2.Text = ElmeVex.PLoc.P.GetString("Days");
            EpgEventlabel1.Text = ElmeVex.PLoc.P.GetString("Stop after");
            FinalizationActionLabel5.Text = CPC.Loc.g.GetString("After that");
            CancelButton1.Text = ElmeVex.PLoc.P.GetString("Stop recording and remove file");
            StopButton1.Text = CPC.Loc.g.GetString("Stop");
            OKbutton1.Text = CPC.Loc.g.GetString("Button_OK");
            Closebutton1.Text = CPC.Loc.g.GetString("Button_Cancel");
        }

        private void RecordClipParamsForm_Shown(object sender, EventArgs e)
        {
            //find graphId
            if (null == m_RecordProcessID)
            {
                // With no id given, the recording is whichever one the current graph reports, or
                // null if that graph has none.
                m_GraphID = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.CurrentGraphID;
                Graph g = CPC.Engines.Main.GetGraph(m_GraphID);
                m_RecordProcessID = g == null ? null : g.IsAnyRecordingInGraph();
            }
            else
            {
                m_GraphID = m_RecordProcessID.GetGraphID();
            }

            Graph graphNow = CPC.Engines.Main.GetGraph(m_GraphID);
            m_Channel = CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(graphNow);

            // Durations are held as an offset from midnight today, so the picker's time part is
            // the hours and minutes of the duration. While m_RecordStatus is still null, the
            // ValueChanged this raises ends in a SetUtcEndTime call that does nothing.
            DurationTime.Value = DateTime.Today;
            m_RecordStatus = (m_RecordProcessID == null ? null : m_RecordProcessID.GetStatus());
            // A missing status or a status whose process was already cleared (as StopButton1_Click
            // does) leaves nothing to edit, so the file group and the action buttons are disabled.
            if (m_RecordStatus == null || m_RecordStatus.m_RecordProcessID == null)//disable all parameters
            {
                groupBox1.Enabled = false;
                StopButton1.Enabled = false;
                CancelButton1.Enabled = false;
                OKbutton1.Enabled = false;
            }
            else
            {
                FileNameTextBox1.Text = m_RecordStatus.m_FileName;
                // Renaming is allowed only when the status says the file can still be renamed.
                FileNameTextBox1.ReadOnly = !m_RecordStatus.m_bPossibleForRename;
                FinalizationActionComboBox.Items.AddRange(m_FinalActionsList.GetCaptions());
                // The combo is a drop-down list, so setting Text selects the item whose caption
                // matches the recording's finish command; OKbutton1_Click maps that caption back
                // to a command.
                FinalizationActionComboBox.Text = ElmeVex.Actions.CActionList._m.
                    Sch_GetCaptionOfCommand((BaseEngineCP.ESchedulerCommand)m_RecordStatus.m_FinishCommand, BaseEngine.ESetChildChannelMode.Normal);

                //get epg events:
                DateTime currDate = DateTime.MinValue;
                if (m_Channel != null)
                {
                    EpgChannel epgChannel = EPG.EpgInstance.MainStorage.FindGlobal(m_Channel.m_ID);
                    if (epgChannel != null)
                    {
                        DateTime now = DateTime.UtcNow;
                        // The events collection is locked while it is enumerated, so any other
                        // code taking the same lock cannot change it mid-loop.
                        lock (epgChannel.Events.Events)
                        {
                            foreach (EpgEvent ev in epgChannel.Events.Events)
                            {
                                // Only events that have not ended yet are offered as stop points.
                                if (ev.UtcEndTimeAsDT > now)
                                {
                                    EpgEventText t = ev.GetDefaultEpgText(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
                                    string s1 = t.Caption + " " + t.Description;
                                    DateTime loctime = ev.UtcTimeAsDT.ToLocalTime();
                                    // Item text is the start time, the duration as hours and
                                    // minutes (a 1 h 5 min event gives "(01:05)"), then caption
                                    // and description.
                                    string s2 = Tools.TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT) +
                                        string.Format("  ({0:d2}:{1:d2}) - {2}", ev.DurationAsTS.Hours, ev.DurationAsTS.Minutes, s1);
                                    // No header precedes the first day, so combo item 0 and
                                    // m_EpgEvents[0] are always a real event.
                                    if (currDate == DateTime.MinValue) currDate = loctime.Date;
                                    if (currDate != loctime.Date)
                                    {
                                        currDate = loctime.Date;
                                        // Date header rows start with spaces; the event is added
                                        // to m_EpgEvents for the header too, so combo index i and
                                        // m_EpgEvents[i] stay aligned.
                                        EpgEventsComboBox1.Items.Add("               " + currDate.ToLongDateString());
                                        m_EpgEvents.Add(ev);
                                    }
                                    EpgEventsComboBox1.Items.Add(s2);
                                    m_EpgEvents.Add(ev);
                                }
                            }
                        }
                    }
                }

                StartTimeLabel1.Text += " " + Tools.TimeFormat.ShortTimeStringUtc3(m_RecordStatus.m_UtcStartTime);
                // Checking the box raises CheckedChanged at once, which fills a default end time;
                // the next line then overwrites it with the recording's real finish time.
                EnableStopAftercheckBox1.Checked = m_RecordStatus.m_UtcFinishTime != DateTime.MinValue;
                if (EnableStopAftercheckBox1.Checked) SetUtcEndTime(m_RecordStatus.m_UtcFinishTime);
                // Called directly so controls are enabled or disabled even when Checked did not
                // change and no event was raised.
                EnableStopAftercheckBox1_CheckedChanged(null, null);
            }
        }

        private void SetUtcEndTime(DateTime time)
        {
            if (m_RecordStatus != null)
            {
                // Example: start 10:00 UTC, end 12:30 UTC the next day gives 1 day 02:30, so the
                // picker shows 02:30 and the days box "1".
                DurationTime.Value = DateTime.Today + (time - m_RecordStatus.m_UtcStartTime);
                DurationDaysTextBox1.Text = (time - m_RecordStatus.m_UtcStartTime).Days.ToString();
                EndDate.Value = time.ToLocalTime();
                EndTime.Value = time.ToLocalTime();
                // Marks that an end time exists, so the checkbox handler no longer fills in a
                // default.
                m_bTimeNotInited = false;
                SetEpgEventForTime(time);
            }
        }

        private void SetEpgEventForTime(DateTime time)
        {
        }

        #endregion

        #region events
        /// <summary>Enables/Disables controls to change clip parameters.</summary>
        private void EnableStopAftercheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            Durationlabel1.Enabled = EnableStopAftercheckBox1.Checked;
            DurationTime.Enabled = EnableStopAftercheckBox1.Checked;
            DurationDaysTextBox1.Enabled = EnableStopAftercheckBox1.Checked;
            DaysLabel2.Enabled = EnableStopAftercheckBox1.Checked;
            AndLabel2.Enabled = EnableStopAftercheckBox1.Checked;

            EndClipTimelabel2.Enabled = EnableStopAftercheckBox1.Checked;
            EndDate.Enabled = EnableStopAftercheckBox1.Checked;
            EndTime.Enabled = EnableStopAftercheckBox1.Checked;

            // The EPG list is usable only when it has items and the stop-after option is on.
            EpgEventsComboBox1.Enabled = EpgEventsComboBox1.Items.Count > 0 && EnableStopAftercheckBox1.Checked;
            EpgEventlabel1.Enabled = EpgEventsComboBox1.Enabled;

            FinalizationActionLabel5.Enabled = EnableStopAftercheckBox1.Checked;
            FinalizationActionComboBox.Enabled = EnableStopAftercheckBox1.Checked;

            // Fills a default end time only the first time the option is switched on: the first
            // EPG event's end plus the scheduler's added time, or else one hour from now.
            if (EnableStopAftercheckBox1.Checked && m_bTimeNotInited)
            {
                if (m_EpgEvents.Count > 0)
                {
                    EpgEventsComboBox1.SelectedIndex = 0;
                    SetUtcEndTime(m_EpgEvents[0].UtcEndTimeAsDT + UIC.OptionsElements.SchedulerOptions.AdditionTime);
                }
                if (m_bTimeNotInited) SetUtcEndTime(DateTime.UtcNow + TimeSpan.FromHours(1));
            }
        }

        private void EpgEventsComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rows whose text starts with a space are date headers and are ignored; with the combo
            // disabled a selection change does not move the end time.
            if (EpgEventsComboBox1.Enabled && EpgEventsComboBox1.SelectedIndex >= 0 &&
                EpgEventsComboBox1.Text.Length > 0 && EpgEventsComboBox1.Text[0] != (char)0x20)
            {
                    SetUtcEndTime(m_EpgEvents[EpgEventsComboBox1.SelectedIndex].UtcEndTimeAsDT + UIC.OptionsElements.SchedulerOptions.AdditionTime);
            }
        }

        private void StopButton1_Click(object sender, EventArgs e)
        {
            // Clearing the process reference after stopping marks the status as no longer active.
            if (m_RecordStatus.m_RecordProcessID != null)
            {
                m_RecordStatus.m_RecordProcessID.Stop();
                m_RecordStatus.m_RecordProcessID = null;
            }
            this.Close();
        }
        
		private void Closebutton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>Asks the user to erase the file.</summary>
        private void CancelButton1_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == MessageBox.Show(this, ElmeVex.PLoc.P.GetString("DoYouWishToDeleteFileOnDiskAlso"),
                CPC.Loc.g.GetString("Caption_Confirmation"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                // The record is cancelled through the "CancelRecord" action, given the process id
                // as text and the recording's graph; nothing happens unless the user confirms.
                UIC.Actions.BaseAction.ExecuteParam ep = new UIC.Actions.BaseAction.ExecuteParam(m_RecordProcessID.GetID().ToString());
                ep.Graph = CPC.Engines.Main.GetGraph(m_GraphID);
                UIC.Actions.ActionsManager._m.ExecuteByAlias("CancelRecord", ep);
                this.Close();
            }
        }

        /// <summary>Retreives the endtime from the UI.</summary>
        private DateTime GetUtcTimeFromUI_Duration()
        {
            // DateTime.MinValue is returned when the stop-after option is off; it is the same
            // value Shown treats as "no finish time".
            DateTime time = DateTime.MinValue;
            if (EnableStopAftercheckBox1.Checked && m_RecordStatus != null)
            {//uses durataion to recalculate the end time
                // Example: days "2" and picker 01:15:00 give a span of 2 days 1:15, added to the
                // recording's UTC start.
                TimeSpan sp = new TimeSpan(Tools.MyStrings.SafeToInt(DurationDaysTextBox1.Text),
                    DurationTime.Value.Hour, DurationTime.Value.Minute,
                    DurationTime.Value.Second, DurationTime.Value.Millisecond);
                time = m_RecordStatus.m_UtcStartTime + sp;
                // An end already in the past is moved to now, written back to the controls, and
                // signalled with a beep.
                if (time < DateTime.UtcNow)//check the time value
                {
                    time = DateTime.UtcNow;
                    SetUtcEndTime(time);
                    GuiSounds.ErrorBeep();
                }
            }
            return time;
        }

        /// <summary>Saves the parameter and closes the dialog.</summary>
        private void OKbutton1_Click(object sender, EventArgs e)
        {
            DateTime time = GetUtcTimeFromUI_Duration();
            // The finish time is MinValue when stop-after is off; the finish command is looked up
            // from the combo's selected caption.
            AllGraphs.Record_SetClipParameters(m_RecordStatus.m_RecordProcessID, FileNameTextBox1.Text, time,
                ((int)m_FinalActionsList.GetCommand(FinalizationActionComboBox.Text)));
            this.Close();
        }

        private void EndDate_ValueChanged(object sender, EventArgs e)
        {
            if (m_UpdateTimeCounter > 0) return;
            m_UpdateTimeCounter++;
            DateTime date = EndDate.Value;
            DateTime time = EndTime.Value;
            // The date comes from EndDate and the time of day from EndTime, as local time; both
            // pickers share this handler.
            time = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
            // A local end earlier than now is moved to now with a beep before converting to UTC.
            if (time < DateTime.Now)
            {
                time = DateTime.Now;
                GuiSounds.ErrorBeep();
            }
            SetUtcEndTime(time.ToUniversalTime());
            m_UpdateTimeCounter = 0;
        }

        private void DurationTime_ValueChanged(object sender, EventArgs e)
        {
            if (m_UpdateTimeCounter > 0) return;
            m_UpdateTimeCounter++;
            // Duration edits recompute the end from the recording start, then spread it to the
            // date, time and EPG controls.
            DateTime time = GetUtcTimeFromUI_Duration();
            SetUtcEndTime(time);
            m_UpdateTimeCounter = 0;
        }

        private void DurationDaysTextBox1_TextChanged(object sender, EventArgs e)
        {
            if (m_UpdateTimeCounter > 0) return;
            m_UpdateTimeCounter++;
            // The days text goes through the same duration path as the time picker.
            DateTime time = GetUtcTimeFromUI_Duration();
            SetUtcEndTime(time);
            m_UpdateTimeCounter = 0;
        }
        #endregion

    }
}
