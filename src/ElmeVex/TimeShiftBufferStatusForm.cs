/*
 * Shows the time shift state read from the shared HybridTimeShift._m: a progress bar for buffer
 * use, the buffer's begin and end times, and the current position with the record time when one is
 * set. The form keeps no copy of that state. Each timer tick and the constructor call
 * UpdateStatus, which reads every value again and rewrites the three controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CPC.Engines;

namespace ElmeVex
{
    /// <summary>
    /// Time shift buffer of the current graph: fill level, buffer begin and end, the viewed and
    /// the recorded time. Refreshed once a second.
    /// </summary>
    internal class TimeShiftBufferStatusForm : Form
    {
        readonly ProgressBar m_Buffer = new ProgressBar();
        readonly Label m_Bounds = new Label();
        readonly Label m_Times = new Label();
        readonly Timer m_Timer = new Timer();

        public TimeShiftBufferStatusForm()
        {
            Text = PLoc.P.GetString("Timeshift");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 84);
            Padding = new Padding(8);
            // Top-docked controls are laid out from the last one added, so the bar ends up at the
            // top, then the bounds label, then the times label.
            foreach (Control c in new Control[] { m_Times, m_Bounds, m_Buffer })
            {
                c.Dock = DockStyle.Top;
                Controls.Add(c);
            }
            m_Buffer.Height = 20;
            m_Bounds.Height = m_Times.Height = 22;
            m_Bounds.TextAlign = m_Times.TextAlign = ContentAlignment.MiddleCenter;
            m_Timer.Interval = 1000;
            m_Timer.Tick += (s, e) => UpdateStatus();
            m_Timer.Start();
            // The first call fills the controls at once instead of leaving them empty until the
            // first tick a second later.
            UpdateStatus();
        }

        static string Time(DateTime utc)
        {
            // DateTime.MinValue marks a time that is not set and shows as dashes; any other value
            // is taken as UTC and shown in local time.
            return utc == DateTime.MinValue ? "--:--:--" : utc.ToLocalTime().ToLongTimeString();
        }

        void UpdateStatus()
        {
            var ts = HybridTimeShift._m;
            // ProgressBar.Value throws outside its default 0..100 range, so the percentage is
            // clamped first; e.g. 104.7 becomes 104, then 100.
            m_Buffer.Value = Math.Max(0, Math.Min(100, (int)ts.BufferUsedInPercent));
            m_Bounds.Text = Time(ts.UtcBeginTime) + " - " + Time(ts.UtcEndTime);
            // The record time and its slash are added only when a record time is set.
            m_Times.Text = ts.CurrentLongTime + (ts.UtcRecordTime == DateTime.MinValue ? "" : " / " + Time(ts.UtcRecordTime));
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the timer stops its ticks, so UpdateStatus is not called after the form is
            // gone.
            if (disposing) m_Timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
