/*
 * Runs an EPG scan from a dialog and shows its progress. The constructor caches the total step
 * count and the format strings taken from designer text. Shown starts the scanner, draws once and
 * enables the 250 ms timer. Each tick polls Scanner.OnTimer and closes the form when it returns
 * true; otherwise it refreshes the display. Closing the form stops the scanner.
 */
using System;
using System.Windows.Forms;

using MinoBex;

namespace ElmeVex.CD.EPG
{
    public partial class EpgScannerForm : Form
    {
        EPGScanner Scanner;
        /// <summary>
        /// Format strings are read from the designer text before that text is overwritten with
        /// formatted values.
        /// </summary>
        string SourceFormatString = "";
        string m_ScannedFormat = "";
        int m_TotalStepsCache = -1;
        /// <summary>
        /// This is set when the form is constructed, not when it is shown, so the elapsed time
        /// counts from construction.
        /// </summary>
        DateTime m_StartTime = DateTime.Now;


        public EpgScannerForm(EPGScanner sc)
        {
            InitializeComponent();
            Scanner = sc;
            SourceFormatString = SourceGroupBox1.Text;
            m_ScannedFormat = ProgressTrLabel.Text;
            bc.DialogPositionStore.Registration(this);
            // The total step count is read once and reused as both the progress bar maximum and
            // the label's total.
            m_TotalStepsCache = Scanner.GetTotalSteps();
            progressBar1.Maximum = m_TotalStepsCache;        
        }

        private void EpgScannerForm_Shown(object sender, EventArgs e)
        {
            Scanner.StartScanner();
            UpdateAllDataByTimer(true);
            SignalTimer.Enabled = true;
        }

        private void EpgScannerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Scanner.StopScanner();
        }

        private void UpdateAllDataByTimer(bool IsTransponderChanged)
        {
            if (IsTransponderChanged)
            {
                UpdateTransponderParameters();
            }

            // The signal bars keep their old values while no signal info is available.
            if (GlobalResources.m_SignalInfo != null)
            {
                LevelProgressBar.Value = GlobalResources.m_SignalInfo.m_LevelPercent;
                QualityProgressBar.Value = GlobalResources.m_SignalInfo.m_Quality;
            }

            UpdateFormDataProc();
        }

        private void SignalTimer_Tick(object sender, EventArgs e)
        {
            bool IsTransponderChanged;

            if (Scanner.OnTimer(out IsTransponderChanged))
            {
                Close();
                return;
            }
            UpdateAllDataByTimer(IsTransponderChanged);
        }

        private void UpdateTransponderParameters()
        {
            CTransponderInfo ti = Scanner.GetCurrentTransponder();
            TransponderTextBox2.Text = ti == null ? "" : bc.TransponderList.ListInfo.GetTransponderCaption(ti, true);
            SourceGroupBox1.Text = string.Format(SourceFormatString, Scanner.GetCurrentSourceCaption());

            progressBar1.Value = Scanner.GetStepNumber();
            ProgressTrLabel.Text = string.Format(m_ScannedFormat, Scanner.GetStepNumber(), m_TotalStepsCache);
        }

        private string MyTimeSpanToString(TimeSpan ts)
        {
            // For 01:02:03.4567, cutting at '.' gives 01:02:03, and cutting after the first ':'
            // gives 02:03.
            string st = ts.ToString();
            int indx = st.IndexOf('.');
            if (indx > -1)
            {
                st = st.Substring(0, indx);
            }

            indx = st.IndexOf(':');
            if (indx > -1)
            {
                st = st.Substring(indx + 1);
            }
            return st;
        }

        private void UpdateFormDataProc()
        {
            TotalInBaseCounterlabel3.Text = EpgHelper.MainStorage.TotalEventsCount.ToString();
            TotalReceivedCounterlabel4.Text = Scanner.GetReceivedCounter().ToString();
            TimeSpan ts = DateTime.Now - m_StartTime;
            ElapsedTimeLabel.Text = MyTimeSpanToString(ts);

            // This guard avoids dividing by zero; the remaining-time label is not updated until
            // the first step.
            if (Scanner.GetStepNumber() > 0)
            {
                // Remaining time is the average time per step times the steps left. For example,
                // 60 s at step 3 of 10 gives 20 s × 7 = 140 s, shown as 02:20.
                ts = TimeSpan.FromTicks((ts.Ticks / Scanner.GetStepNumber()) * (m_TotalStepsCache - Scanner.GetStepNumber()));
                LeftTimeLabel.Text = MyTimeSpanToString(ts);
            }
        }
    }
}
