/*
 * Shuts the application down by first closing open non-OSD, non-skinned forms one at a time on a
 * timer. ExitAsync lazily creates one shared instance. Exit then either starts a 500 ms timer
 * whose ticks each close the last listed form, or, when no such forms remain, sets
 * DockForm.g_ClosingApp and calls Application.Exit.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins.Docking;

namespace ElmeVex
{
    internal class ExitTimerManager : IDisposable
    {
        private Timer exitTimer = null;
        private static ExitTimerManager _g = null;

        private void OnTimer(object sender, EventArgs e)
        {
            var all = AppDialogs.GetNotOsdForms(true);
            if (all.Count == 0)
            {
                StopAndDestroyTimer();
            }
            else
            {
                // The timer is stopped before the final form is closed. With three forms, the
                // ticks at 0.5, 1 and 1.5 s close them, and the third tick ends the timer.
                if (all.Count == 1)
                {
                    StopAndDestroyTimer();
                }
                all[all.Count - 1].Close();
            }
        }

        private void Exit()
        {
            var all = AppDialogs.GetNotOsdForms(true);
            if (all.Count > 0)
            {
                // The null check keeps repeated calls from starting a second timer.
                if (exitTimer == null)
                {
                    exitTimer = new Timer();
                    exitTimer.Interval = 500;
                    exitTimer.Tick += OnTimer;
                    exitTimer.Start();
                }
            }
            else
            {
                DockForm.g_ClosingApp = true;
                Application.Exit();
            }
        }

        private void StopAndDestroyTimer()
        {
            if (exitTimer != null)
            {
                exitTimer.Stop();
                exitTimer.Dispose();
                exitTimer = null;
            }
        }

        public void Dispose()
        {
            StopAndDestroyTimer();
        }
        public static void ExitAsync()
        {
            if (_g == null) _g = new ExitTimerManager();
            _g.Exit();
        }
    }
}
