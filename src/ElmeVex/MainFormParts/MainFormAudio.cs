/*
 * Connects the main form's volume slider, mute button and audio track button to the audio engine,
 * and keeps the slider and mute button in step through the engine options' AudioLevelChanged
 * event. When the mute-on-minimize option is set, minimizing mutes the sound and restoring unmutes
 * it, but only if the code muted it itself.
 */
using System;
using DaldeRix.Skins.Common;
using ElmeVex.CD;
using ElmeVex.Code;
using ElmeVex.bc;
using CPC.Engines.Settings;
using CPC.Engines;
using IxroTor.Tools;
using System.Xml.Linq;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex.MainFormParts
{
    class MainFormAudio
    {
        MainForm m_MainForm;
        /// <summary>
        /// Set only when minimizing did the muting, so a mute the user set before minimizing
        /// survives restore.
        /// </summary>
        private bool m_Minimize_AudioMuted = false;
        int m_Minimize_AudioMuted_V = 0;

        public MainFormAudio(MainForm mf)
        {
            m_MainForm = mf;
            m_MainForm.MuteButton.Click += new System.EventHandler(m_MainForm._MainFormToolBar.TagButtonsClick);
            m_MainForm.MuteButton.Tag = "Mute";

            CpcEnginesOptions.AudioLevelChanged += OnMuteBitmapUpdateProc;
            m_MainForm.ChangeAudioTrackButton.Click += ChangeAudioTrackButton_Click;
            m_MainForm.VolumeTrackBar.ValueChanged += VolumeTrackBar_ValueChanged;
        }

        internal void OnMinimization(bool minimized)
        {
            if (minimized)
            {
                m_Minimize_AudioMuted = false;
                if (CMyOptions._m.m_bMuteOnMinimize && !CpcEnginesOptions.Mute)
                {
                    m_Minimize_AudioMuted = true;
                    m_Minimize_AudioMuted_V = CpcEnginesOptions.Volume;
                    // Passes the current volume with true, and the volume is stored just above for
                    // restore.
                    CPC.Engines.Audio._m.ProgDVBSetVolume(CpcEnginesOptions.Volume, true);
                }
            }
            else
            {
                if (CMyOptions._m.m_bMuteOnMinimize)
                {
                    if (m_Minimize_AudioMuted)
                    {
                        m_Minimize_AudioMuted = false;
                        // Restores the stored volume with false and clears the flag, so a second
                        // restore does nothing.
                        CPC.Engines.Audio._m.ProgDVBSetVolume(m_Minimize_AudioMuted_V, false);
                    }
                }
            }
        }

        void OnMuteBitmapUpdateProc(object sender, EventArgs e)
        {
            m_MainForm.VolumeTrackBar.Value = CpcEnginesOptions.Volume;
            m_MainForm.MuteButton.Checked = CpcEnginesOptions.Mute;
        }

        void VolumeTrackBar_ValueChanged(object sender, SkinTrackBarValueChangedEventArgs e)
        {
            // Changes flagged ByProgram are ignored, so only user slider moves reach the engine; a
            // user move also unchecks the mute button.
            if (e.ByProgram)
                return;
            CPC.Engines.Audio._m.ProgDVBSetVolume((int)m_MainForm.VolumeTrackBar.Value, false);
            m_MainForm.MuteButton.Checked = false;
        }
        void ChangeAudioTrackButton_Click(object sender, EventArgs e)
        {
            // The menu opens at the button's bottom-left corner, converted to screen coordinates
            // through the button's parent.
            Point pp = m_MainForm.ChangeAudioTrackButton.Parent.PointToScreen(new Point(m_MainForm.ChangeAudioTrackButton.Left, m_MainForm.ChangeAudioTrackButton.Bottom));
            m_MainForm.AudioStreamsContextMenuStrip1.Show(pp.X, pp.Y);
        }

    }
}
