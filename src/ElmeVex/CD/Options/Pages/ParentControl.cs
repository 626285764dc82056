/*
 * Links the parental-control controls to the global ChList.ChListOptions.g_ParentControl object.
 * The rating combo box index maps to an age value three higher. Turning protection off or raising
 * the age requires the password, and a refusal restores the previous control state.
 */
using System;
using System.Windows.Forms;

using PritaRio;
using ElmeVex.CD.Options.OptionsForm.Options;
using ElmeVex.CD.Options.OptionsForm.Options.Pages;
namespace ElmeVex.CD.Options.Pages
{
    class ParentControl: BaseClass
    {
        public ParentControl(AudioVideoSettingsForm f) : base(f) { }

        public override void SetToolTips()
        {
            m_Form.ToolTip1.SetToolTip(m_Form.EnabledParentControlCheckBox1, Loc.GetToolTips("Options_EnabledParentControlCheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.SetPcPasswordbutton1, Loc.GetToolTips("Options_SetPcPasswordbutton1"));

            m_Form.ToolTip1.SetToolTip(m_Form.ParentControlRatingCB, Loc.GetToolTips("Options_ParentControlRatingCB"));
        }


        /// <summary>
        /// Index 0 gives 3, and no selection (-1) gives 2.
        /// </summary>
        int GetAge()
        {
            return m_Form.ParentControlRatingCB.SelectedIndex + 3;
        }


        public override EChanged GetSettings(CPC.Engines.AllSettings s)
        {
            // The flag is computed before SetParams, which would otherwise make the comparison see
            // the new values.
            EChanged e = AnyChangesForApply(s);

            ChList.ChListOptions.g_ParentControl.SetParams(m_Form.EnabledParentControlCheckBox1.Checked, GetAge());

            return e;
        }

        public override EChanged AnyChangesForApply(CPC.Engines.AllSettings s)
        {
            // Checked means protection is on, so it is compared with the negated
            // IsDisabledProtection.
            if (m_Form.EnabledParentControlCheckBox1.Checked != (!ChList.ChListOptions.g_ParentControl.IsDisabledProtection())) return EChanged.Changed;
            if (GetAge() != ChList.ChListOptions.g_ParentControl.GetAge()) return EChanged.Changed;

            return EChanged.NoChanges;
        }


        public override bool SetSettings(bool isDefault, CPC.Engines.AllSettings s)
        {
            m_Form.EnabledParentControlCheckBox1.Checked = (!ChList.ChListOptions.g_ParentControl.IsDisabledProtection());

            // Detaching the handler keeps this programmatic selection from triggering the password
            // prompt in ParentControlRatingCB_SelectedIndexChanged.
            m_Form.ParentControlRatingCB.SelectedIndexChanged -= new EventHandler(this.ParentControlRatingCB_SelectedIndexChanged);
            int age = ChList.ChListOptions.g_ParentControl.GetAge() - 3;
            if (age < 0) age = 0; // for first start
            m_Form.ParentControlRatingCB.SelectedIndex = age;
            m_Form.ParentControlRatingCB.SelectedIndexChanged += new EventHandler(this.ParentControlRatingCB_SelectedIndexChanged);

            m_Form.SetPcPasswordbutton1.Enabled = m_Form.EnabledParentControlCheckBox1.Checked;
            m_Form.ParentControlRatingCB.Enabled = m_Form.EnabledParentControlCheckBox1.Checked;

            return true;
        }

        public override void SwitchToThisPage()
        {
         
        }

        public void EnabledParentControlCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Form.EnabledParentControlCheckBox1.Checked)
            {
                // Turning protection on with no password set first opens the dialog for creating
                // one.
                if (ChList.ChListOptions.g_ParentControl.IsPasswordEmpty())
                {
                    using(ChangePasswordForm ch = new ChangePasswordForm(false, true))
                        ch.ShowDialog(m_Form);
                }
            }
            else
            {
                if (!ChList.ChListOptions.g_ParentControl.IsPasswordEmpty())
                {
                    // If turning protection off is refused, the box is re-checked; that raises
                    // this handler again, and with a password set it only refreshes the enable
                    // states below.
                    if (!EditStringForm.AskParentControlPassword(m_Form, ""))
                    {
                        m_Form.EnabledParentControlCheckBox1.Checked = true;
                    }
                }
            }

            m_Form.SetPcPasswordbutton1.Enabled = m_Form.EnabledParentControlCheckBox1.Checked;
            m_Form.ParentControlRatingCB.Enabled = m_Form.EnabledParentControlCheckBox1.Checked;
        }

        public void ParentControlRatingCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            int new_age = m_Form.ParentControlRatingCB.SelectedIndex + 3;
            int old_age = ChList.ChListOptions.g_ParentControl.GetAge();

            // Only raising the age above the stored value asks for the password; lowering it or
            // re-selecting it does not. The comparison is with g_ParentControl, not with the
            // previous combo box selection.
            if (new_age > old_age)
            {
                if (EditStringForm.AskParentControlPassword(m_Form, ""))
                {
                    return;
                }
                else
                {
                    // Reverts to the index of the stored age, for example stored 12 gives index 9;
                    // ages of 3 or below give index 0.
                    old_age -= 3;
                    if (old_age <= 0) old_age = 0;
                    m_Form.ParentControlRatingCB.SelectedIndex = old_age;
                }
            }

        }

        public void SetPcPasswordbutton1_Click(object sender, EventArgs e)
        {
            // The first argument is true when a password already exists.
            using(ChangePasswordForm ch = new ChangePasswordForm(!ChList.ChListOptions.g_ParentControl.IsPasswordEmpty(), true))
            ch.ShowDialog(m_Form);
        }

    }
}
