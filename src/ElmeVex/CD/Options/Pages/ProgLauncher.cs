/*
 * Supports the program-launcher options page. It translates between the short program names shown
 * in PlStartComboBox2 and executable file names, and keeps the key controls enabled only when they
 * apply. It also captures a remote key through a modal wait dialog.
 */
using System;
using System.Windows.Forms;

using PritaRio;
using ElmeVex.CD.Options.OptionsForm.Options;
using ElmeVex.CD.Options.OptionsForm.Options.Pages;
namespace ElmeVex.CD.Options.Pages
{
    class ProgLauncher : BaseClass
    {
        public ProgLauncher(AudioVideoSettingsForm f) : base(f) { }


        /// <summary>
        /// Case-insensitive, so "PROGTV" gives "ProgTV.exe"; any other text is returned exactly as
        /// typed, as a custom executable name.
        /// </summary>
        internal string GetExeName()
        {
            string s = m_Form.PlStartComboBox2.Text;
            if (s.ToLower() == "progdvb") return "ProgDVBNet.exe";
            if (s.ToLower() == "progtv") return "ProgTV.exe";
            return s;
        }

        /// <summary>
        /// Reverses GetExeName for the two known executables; other names pass through unchanged.
        /// </summary>
        internal string GetModeStringByExe(string s)
        {
            if (s.ToLower() == "ProgDVBNet.exe".ToLower()) return "ProgDVB";
            if (s.ToLower() == "progtv.exe") return "ProgTV";
            return s;
        }

        internal void ProgLauncherUpdateEnableState()
        {
            // The key text box and Learn button need the launcher enabled and "any key" off; the
            // "any key" checkbox itself needs only the launcher enabled.
            bool b = m_Form.PlProgLauncherEnableCheckBox1.Checked;
            bool b2 = m_Form.PlProgLauncherStartFromAnyKeyscheckBox1.Checked;

            m_Form.ProgLauncherlabel1.Enabled = b;
            m_Form.PlProgLauncherKeyTextBox1.Enabled = b && !b2;
            m_Form.PlProgLauncherStartFromAnyKeyscheckBox1.Enabled = b;
            m_Form.PlProgLauncherLearnButton1.Enabled = b && !b2;
        }


        public void ProgLauncherEnableCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            ProgLauncherUpdateEnableState();
        }

        public void ProgLauncherLearnButton1_Click(object sender, EventArgs e)
        {
            ElmeVex.Actions.CAction act = new ElmeVex.Actions.CAction();
            // The dialog fills act while it waits; the key is copied only on OK, so cancelling
            // leaves the text box unchanged.
            using (ControlWaitKeyForm ctrlWaitKeyForm = new ControlWaitKeyForm(act, ControlWaitKeyForm.EWaitMode.WaitRemoteKey))
            {
                if (ctrlWaitKeyForm.ShowDialog(this.m_Form) == DialogResult.OK)
                {
                    m_Form.PlProgLauncherKeyTextBox1.Text = act.m_RcKey;
                }
            }

        }

        public void ProgLauncherStartFromAnyKeyscheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            ProgLauncherUpdateEnableState();
        }
    }
}
