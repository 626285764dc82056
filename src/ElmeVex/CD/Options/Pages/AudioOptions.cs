/*
 * Binds the audio page of the audio/video settings form to two stores: the shared CMyOptions._m
 * object (audio processor, AGC and mute-on-minimize) and the AllSettings AV section (audio delay).
 * SetSettings fills the controls from those stores and syncs their enabled states, and GetSettings
 * writes control values back. GetSettings first calls AnyChangesForApply, which compares the
 * controls with the values still stored, so the comparison must happen before any write.
 */
using System;
using CPC;
using CPC.Engines;
using CPC.Engines.Progs;
using CPC.Engines.Audio;
using Tools;
using System.Windows.Forms;
using CPC.Engines.Teletext;
using DirectShowLib;
using DaldeRix;
using ElmeVex.CD.Properties;
using CPC.Plugin;

namespace ElmeVex.CD.Options.Pages
{
    /// <summary>
    /// Třída stránky nastavení audia
    /// </summary>
    internal class AudioOptions
        : BaseClass
    {
        public AudioOptions(AudioVideoSettingsForm f)
            : base(f)
        {
        }

        /// <summary>
        /// Nastavení tooltips
        /// </summary>
        public override void SetToolTips()
        {
            m_Form.ToolTip1.SetToolTip(m_Form.UseAudioProcessorCheckBox1, Loc.GetToolTips("Options_UseAudioProcessorCheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.AgcCheckBox1, Loc.GetToolTips("Options_AgcCheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.AgcPeriudTextBox1, Loc.GetToolTips("Options_AgcPeriudTextBox1"));
            // The delay box reuses a shared tooltip key instead of one of its own.
            m_Form.ToolTip1.SetToolTip(m_Form.AudioDelayTextBox1, Loc.GetToolTips("Options_OnlyInProgDemux"));
            m_Form.ToolTip1.SetToolTip(m_Form.MuteOnMinimizecheckBox1, Loc.GetToolTips("Options_MuteOnMinimizecheckBox1"));
        }

        /// <summary>
        /// Získat informace z této stránky do hlavního nastavení
        /// </summary>
        public override EChanged GetSettings(AllSettings s)
        {
            // test na změny
            EChanged bChanges = AnyChangesForApply(s);

            // Nastavení načtení APS
            CMyOptions._m.m_APSettings.bEnabled = m_Form.UseAudioProcessorCheckBox1.Checked;
            // The AGC period text is converted with SafeToInt and read as milliseconds, so "1500"
            // becomes a 1.5 second period.
            CMyOptions._m.m_APSettings.SetAgcSettings(m_Form.AgcCheckBox1.Checked, TimeSpan.FromMilliseconds(m_Form.AgcPeriudTextBox1.Text.SafeToInt()));

            // The delay is written to the passed-in settings, but AnyChangesForApply compares
            // against m_Form.m_Settings.
            s.AV.m_AudioDelayMS = m_Form.AudioDelayTextBox1.Text.SafeToInt();
            CMyOptions._m.m_bMuteOnMinimize = m_Form.MuteOnMinimizecheckBox1.Checked;
            
            return bChanges;
        }

        /// <summary>
        /// Test na změny od posledního gettings/settings nastavení
        /// </summary>
        public override EChanged AnyChangesForApply(AllSettings s)
        {
            // The delay is compared as text, so a typed "050" against a stored 50 counts as a
            // change. A delay change returns before the mute check, so RequestResetChannel wins
            // when both differ.
            if (m_Form.AudioDelayTextBox1.Text != m_Form.m_Settings.AV.m_AudioDelayMS.ToString())
                return EChanged.RequestResetChannel;

            // This reads the shared mute flag before GetSettings overwrites it.
            if (CMyOptions._m.m_bMuteOnMinimize != m_Form.MuteOnMinimizecheckBox1.Checked)
                return EChanged.Changed;

            // The audio processor and AGC controls are not compared, so changing only them returns
            // NoChanges.
            return EChanged.NoChanges;
        }

        /// <summary>
        /// Nastavit komponenty na této stránce z hlavního nastavení
        /// </summary>
        public override bool SetSettings(bool isDefault, AllSettings s)
        {
            m_Form.UseAudioProcessorCheckBox1.Checked = CMyOptions._m.m_APSettings.bEnabled;
            bool bIs;
            TimeSpan ts;
            CMyOptions._m.m_APSettings.GetAgcSettings(out bIs, out ts);
            m_Form.AgcCheckBox1.Checked = bIs;
            m_Form.AgcPeriudTextBox1.Text = ts.TotalMilliseconds.ToString();

            // The checked-change handler is called with null arguments only to set the enabled
            // states; it does not read its parameters.
            UseAudioProcessorCheckBox1_CheckedChanged(null, null);

            m_Form.AudioDelayTextBox1.Text = m_Form.m_Settings.AV.m_AudioDelayMS.ToString();
            m_Form.MuteOnMinimizecheckBox1.Checked = CMyOptions._m.m_bMuteOnMinimize;

            return true;
        }

        /// <summary>
        /// Aktivace stranky
        /// </summary>
        public override void SwitchToThisPage()
        {
            
        }

        /// <summary>
        /// Zjednodušené nastavení
        /// </summary>
        public override void SimpleMode(bool simple, Providers.AvailableFunctions af)
        {
            // Hiding the checkbox in simple mode does not stop GetSettings from reading and saving
            // its value.
            m_Form.MuteOnMinimizecheckBox1.Visible = !simple;
        }

        public void UseAudioProcessorCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            m_Form.AgcCheckBox1.Enabled = m_Form.UseAudioProcessorCheckBox1.Checked;
            // The period box is enabled only when both the processor and AGC are checked, and its
            // two labels follow it.
            m_Form.AgcPeriudTextBox1.Enabled = m_Form.AgcCheckBox1.Checked && m_Form.UseAudioProcessorCheckBox1.Checked;
            m_Form.AgcPeriudLabel8.Enabled = m_Form.AgcPeriudTextBox1.Enabled;
            m_Form.AgcPeriudMslabel8.Enabled = m_Form.AgcPeriudTextBox1.Enabled;
        }
        
    }
}
