/*
 * Binds an options page to two play-time parser checkboxes and a NIT mode combo box. SetSettings
 * fills the controls from stored values, AnyChangesForApply compares the controls against those
 * values, and GetSettings writes the controls back. The parser flags live in the passed
 * AllSettings, while the NIT mode lives in the shared CMyOptions._m.
 */
using System;
using System.Text;
using System.Windows.Forms;

using PritaRio;
using CPC.Engines;
using CPC.Base;

using ElmeVex.CD.Options;

namespace ElmeVex.CD.Options.Pages
{
	class Scanner : BaseClass
	{
		public Scanner(AudioVideoSettingsForm f):base(f)
		{
            // Clearing first keeps the items from doubling. Item order must follow ENitMode, since
            // SelectedIndex is cast directly to and from that enum.
            m_Form.Scanner_NitModeComboBox1.Items.Clear();
            m_Form.Scanner_NitModeComboBox1.Items.Add(Loc.GetString("Options_Scanner_NIT_NotUse"));
            m_Form.Scanner_NitModeComboBox1.Items.Add(Loc.GetString("Options_Scanner_NIT_AddToList"));
            m_Form.Scanner_NitModeComboBox1.Items.Add(Loc.GetString("Options_Scanner_NIT_UseOnlyNIT"));
            m_Form.Scanner_NitModeComboBox1.Items.Add(Loc.GetString("Options_Scanner_NIT_UseOnlyNITInSpecial"));
		}

		public override void SetToolTips()
		{
			m_Form.ToolTip1.SetToolTip(m_Form.PlayTimePmtParsern1, Loc.GetToolTips("Options_PlayTimePmtParsern"));
			m_Form.ToolTip1.SetToolTip(m_Form.PlayTimePatParsern1, Loc.GetToolTips("Options_PlayTimePatParsern"));
		}

		bool IsEnOptionsChanged(AllSettings s)
		{
			return s.DVBEngine.m_bPlayTimePmtParser!=m_Form.PlayTimePmtParsern1.Checked ||
                s.DVBEngine.m_bPlayTimePatParser != m_Form.PlayTimePatParsern1.Checked;
		}

		public override EChanged GetSettings(AllSettings s)
		{
			// This runs before the writes below, because afterwards every comparison would report
			// no changes.
			EChanged echg = AnyChangesForApply(s);
			s.DVBEngine.m_bPlayTimePmtParser= m_Form.PlayTimePmtParsern1.Checked;
            s.DVBEngine.m_bPlayTimePatParser = m_Form.PlayTimePatParsern1.Checked;

            CMyOptions._m.m_NitMode = (PritaRio.Scanner.ENitMode)m_Form.Scanner_NitModeComboBox1.SelectedIndex;

            return echg;
		}

		public override EChanged AnyChangesForApply(AllSettings s)
		{
			if (IsEnOptionsChanged(s))
                return EChanged.Changed;
            if ((int)CMyOptions._m.m_NitMode != m_Form.Scanner_NitModeComboBox1.SelectedIndex)
                return EChanged.Changed;

			return EChanged.NoChanges;
		}

        public override bool SetSettings(bool isDefault, AllSettings s)
		{
            m_Form.PlayTimePmtParsern1.Checked = s.DVBEngine.m_bPlayTimePmtParser;
            m_Form.PlayTimePatParsern1.Checked = s.DVBEngine.m_bPlayTimePatParser;

            // There are only four items, so an enum value of 4 or more is out of range for the
            // ComboBox.
            m_Form.Scanner_NitModeComboBox1.SelectedIndex = (int)CMyOptions._m.m_NitMode;

			return true;
		}

		public override void SwitchToThisPage()
		{
		}

        public void PlayTimePmtParser_CheckedChanged(object sender, EventArgs e)
		{
			// Turning the option on is undone when the limit check fails. Turning it off skips the
			// check.
			if(m_Form.PlayTimePmtParsern1.Checked && !UIApi._m.ActionList_CheckAndShowLimitMessage())
			{
				m_Form.PlayTimePmtParsern1.Checked = false;
			}
		}
	}
}
