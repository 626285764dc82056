/*
 * Drives a dish positioner from a dialog. Button handlers pass a command and a count to Diseq, the
 * satellite combo fills the transponder list, and choosing a transponder tunes it. A 500 ms timer
 * copies the latest signal level and quality into two bars, then advances auto-tuning. Auto-tuning
 * is a scan armed by StartATbutton1_Click and run by PerformAT, one sample per tick, with its
 * state kept in the m_AutoTuning fields and m_AutotuningValues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class DiseqPositionerForm : Form
    {
        ArrayList m_TransponderList = new ArrayList();
        /// <summary>
        /// Scan radius R in steps; it stays -1 until a scan is started.
        /// </summary>
        int m_AutoTuningRadius = -1;
        /// <summary>
        /// Set by the start button and cleared by PerformAT when the scan ends; while false, each
        /// tick leaves the scan alone.
        /// </summary>
        bool m_bEnableAutotuning;
        /// <summary>
        /// Index of the next sample; it runs from 0 up to 2R+1 and is reset to 0 only when a scan
        /// ends.
        /// </summary>
        int m_AutoTuningStep;
        /// <summary>
        /// Number of ticks still to skip before the next sample is taken.
        /// </summary>
        int m_AutoTuningSubCounter;
        /// <summary>
        /// One signal sample per scan position; a scan fills indexes 0 to 2R, so 2R+1 must stay
        /// within the 255 entries.
        /// </summary>
        int[] m_AutotuningValues = new int[255];

        public DiseqPositionerForm(Providers.Satellite.Objects.Positioner obj)
        {
            InitializeComponent();

            m_Positioner = obj; 
            m_DeviceID = GetTunerDeviceID(obj);
     
        }

        private void DiseqPositionerForm_Shown(object sender, EventArgs e)
        {
            SatelliteComboBox.Items.AddRange(GetSatellites());
            int SatIndex = 0;
            // Setting SelectedIndex below raises SatelliteComboBox_SelectedIndexChanged.
            if (SatelliteComboBox.Items.Count > 0) SatelliteComboBox.SelectedIndex = SatIndex;
        }

        private void GotoButton_Click(object sender, EventArgs e)
        {
            // Position 0 is never sent for goto or store; the up-down value is truncated to an
            // int.
            if (PositionNumericUpDown1.Value > 0) 
                Diseq(BaseEngine.EDiseq12PositionerCmd.GotoPosition, (int)PositionNumericUpDown1.Value);
        }

        private void StoreButton_Click(object sender, EventArgs e)
        {
            if (PositionNumericUpDown1.Value > 0) 
                Diseq(BaseEngine.EDiseq12PositionerCmd.Store, (int)PositionNumericUpDown1.Value);
        }

        private void EastButton_Click(object sender, EventArgs e)
        {
            Diseq(BaseEngine.EDiseq12PositionerCmd.StepEast, 1);
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            Diseq(BaseEngine.EDiseq12PositionerCmd.Stop, 0);
        }


        private void WestButton_Click(object sender, EventArgs e)
        {
            Diseq(BaseEngine.EDiseq12PositionerCmd.StepWest, 1);
        }

        private void EastLimitButton_Click(object sender, EventArgs e)
        {
            Diseq(BaseEngine.EDiseq12PositionerCmd.SetEastLimit, 0);
        }

        private void ResetLimitButton_Click(object sender, EventArgs e)
        {
            Diseq(BaseEngine.EDiseq12PositionerCmd.ResetLimit, 0);
        }

        private void WestLimitButton_Click(object sender, EventArgs e)
        {
            Diseq(BaseEngine.EDiseq12PositionerCmd.SetWestLimit, 0);
        }

        private void SatelliteComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SatelliteComboBox.Items.Count < 1) return;
            string satpos = SatelliteComboBox.Text;
            ShowTransponders(satpos);
  
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            CPC.Engines.GraphPlaybackInfo inf = CPC.Engines.GraphPlaybackInfo.LastValue;
            BaseEngine.SignalInfo SInfo = inf != null ? inf.Signal : new BaseEngine.SignalInfo();
            // Unknown values (-1) show as 0. Each tick also advances auto-tuning by at most one
            // sample.
            LevelProgressBar.Value = Math.Max(0, SInfo.m_LevelOrBufferingPercent);
            QualityProgressBar.Value = Math.Max(0, SInfo.m_QualityOrMinus);
            PerformAT();
        }

        private void TransponderListComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            TuneSelectedTransponder();
        }

        private void UsalsButton1_Click(object sender, EventArgs e)
        {
            new UsalsForm().ShowDialog();
        }

        #region AutoTuning

        /// <summary>
        /// Each sampling call records one value and then issues at most one move. Trace for R = 3:
        /// samples 0 to 3 are taken at offsets 0, +1, +2, +3, with one east step after each of the
        /// first three. Sample 3 is followed by a west move of 4 to offset -1. Samples 4, 5 and 6
        /// are taken at -1, -2 and -3, so the scan ends at offset -R with 2R+1 samples.
        /// </summary>
        void PerformAT()
        {
            if (!m_bEnableAutotuning) return;

            if (m_AutoTuningSubCounter > 0)
            {
                m_AutoTuningSubCounter--;
                return;
            }
            // Reads the bars rather than the signal info, so the clamp of -1 to 0 from the tick
            // also applies to the samples.
            int progress = (LevelATradioButton1.Checked) ? LevelProgressBar.Value : QualityProgressBar.Value;
            m_AutotuningValues[m_AutoTuningStep] = progress;
            m_AutoTuningStep++;
            ATprogressBar1.Value = m_AutoTuningStep;

            if (m_AutoTuningStep <= m_AutoTuningRadius)
            {
                Diseq(BaseEngine.EDiseq12PositionerCmd.StepEast,1);
          
                return;
            }
            else
            if (m_AutoTuningStep == m_AutoTuningRadius  + 1)
            {

                // The west move of R+1 steps is longer than a single step, so the next R ticks are
                // skipped before the sample at offset -1 is taken.
                m_AutoTuningSubCounter = m_AutoTuningRadius ;
                Diseq(BaseEngine.EDiseq12PositionerCmd.StepWest,m_AutoTuningRadius + 1);

                return;
            }
            else
            if (m_AutoTuningStep <= (m_AutoTuningRadius * 2))
            {
                Diseq(BaseEngine.EDiseq12PositionerCmd.StepWest,1);

                return;
            }
            m_bEnableAutotuning = false;
            StartATbutton1.Enabled = true;
            int bestvalue = 0;
            // Index 0 is the start point and the first best; ties keep the earlier index. The last
            // sample, at -R, is compared too.
            for (int i = 1; i < m_AutoTuningStep; i++)
            {
                if (m_AutotuningValues[i] > m_AutotuningValues[bestvalue]) bestvalue = i;
            }
            // The dish now sits at -R. Index 0 needs R east steps; an index b up to R lies at +b,
            // so it needs R+b; an index b above R lies at -(b-R), so it needs 2R-b. Example for R
            // = 3 with best index 5 (offset -2): 6-5 = 1 step. A best index of 2R needs 0 steps,
            // and no command is sent.
            int EastTimeOut = m_AutoTuningRadius;

            if (bestvalue > 0)
            {
                if (bestvalue <= m_AutoTuningRadius)
                {
                    EastTimeOut += bestvalue;
                }
                else
                {
                    EastTimeOut = (m_AutoTuningRadius * 2) - bestvalue;
                }
            }

            if (EastTimeOut > 0)
                Diseq(BaseEngine.EDiseq12PositionerCmd.StepEast, EastTimeOut);
            ATprogressBar1.Value = 0;
            // Resetting the step here lets the next scan start filling from index 0.
            m_AutoTuningStep = 0;
       }
        /// <summary>
        /// Only arms the scan; the first sample and move happen on the next timer tick. The bar
        /// maximum of 2R+1 equals the number of samples a scan takes.
        /// </summary>
        private void StartATbutton1_Click(object sender, EventArgs e)
        {
            m_AutoTuningRadius = (int)ATStepsnumericUpDown1.Value;
            ATprogressBar1.Maximum = (m_AutoTuningRadius * 2) + 1;
            m_bEnableAutotuning = true;
            StartATbutton1.Enabled = false;
        }
        #endregion
    }
}
