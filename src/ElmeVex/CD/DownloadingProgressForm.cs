/*
 * Shows the progress of the shared task manager. On Shown it queues the given tasks, then a 500 ms
 * timer polls the manager's state into the labels and bar. The timer closes the form once nothing
 * runs or waits. Cancel only asks the manager to stop, and a later tick then closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ExchangeHub;

namespace ElmeVex.CD
{
    public partial class DownloadingProgressForm : Form
    {
        /// <summary>
        /// Set by MyShowDialog before the form is shown.
        /// </summary>
        List<global::ExchangeHub.Task> m_Tasks;
        Timer m_Timer;

        public DownloadingProgressForm()
        {
            InitializeComponent();
            bc.DialogPositionStore.Registration(this);
        }

        private void DownloadingProgressForm_Shown(object sender, EventArgs e)
        {
            Statelabel1.Text = "";
            Urllabel1.Text = "";
            progressBar1.Maximum = 100;
            // An empty list shows the tasks the manager already runs.
            if (m_Tasks != null && m_Tasks.Count > 0)
                TaskManager._m.AddTasks(m_Tasks);
            m_Timer = new Timer();
            m_Timer.Interval = 500;
            m_Timer.Tick += new EventHandler(Timer_Tick);
            m_Timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            StateInfo s = TaskManager._m.GetState();
            // Closes once nothing runs and nothing is queued.
            if (!s.bAnyProcessesPresent && s.TasksCount == 0)
            {
                Close();
                return;
            }
            Statelabel1.Text = s.CurrentCaption;
            Urllabel1.Text = s.SafeCurrentUrl;
            // Clamped because ProgressBar rejects values outside its range.
            progressBar1.Value = Math.Max(0, Math.Min(100, s.Progress100));
        }

        private void DownloadingProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping and disposing the timer here keeps Tick from polling a closing form.
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        private void CancelButton1_Click(object sender, EventArgs e)
        {
            TaskManager._m.StopAllExcludeSave();
        }

        /// <summary>Queues the tasks and shows their progress; modal waits until they finish or are cancelled.</summary>
        public static void MyShowDialog(IWin32Window parent, List<global::ExchangeHub.Task> tasks, bool bModal)
        {
            DownloadingProgressForm form = new DownloadingProgressForm();
            form.m_Tasks = tasks;
            // A modal call blocks until the form closes and then disposes it; otherwise DoEvents
            // lets the new form paint before returning.
            if (bModal)
            {
                form.ShowDialog(parent);
                form.Dispose();
            }
            else
            {
                form.Show(parent);
                Application.DoEvents();
            }
        }
    }
}
