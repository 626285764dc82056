/*
 * Runs a registration dialog that loads the current licence record when the form is shown, sets up
 * its controls for the record's licence type and state, and lets the user enter an owner name and
 * a key. The record from Registration.Get is held in m_Registration and shared by the OK and close
 * handlers. It stays null until the Shown handler has run. OK filters the key, hands the name and
 * key to the record's Set, and keeps the dialog open if the key is rejected. On close, a status
 * message appears when the engine still reports an invalid key and no key was accepted in this
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MinoBex;
using MinoBex.Dialogs;
using CPC;
using ERegistrationState = MinoBex.ERegistrationState;

namespace ElmeVex
{
	public partial class MeldaTraRegistrationForm : Form
    {
        /// <summary>
        /// Licence record loaded in the Shown handler. When Get returns null, key entry and the OK
        /// button are disabled, so OkButton1_Click never uses it unset.
        /// </summary>
        Registration m_Registration;
        /// <summary>
        /// Set to true only after Set succeeds in OkButton1_Click, and read when the form closes to
        /// decide whether to show the cancellation message.
        /// </summary>
        public bool m_IsKeyAcepted;
        /// <summary>
        /// Selects which engine activation flag is checked, both for the status text and for
        /// reopening key entry.
        /// </summary>
        bool m_isProgTV;

        public MeldaTraRegistrationForm(bool isProgTv)
        {
            m_isProgTV = isProgTv;
            this.InitializeComponent();
        }

        private void OkButton1_Click(object sender, EventArgs e)
        {
            if (this.KeyTextBox.Enabled)
            {
                // Keeps only letters, digits and hyphens, so "AB 12-cd!" becomes "AB12-cd". Spaces
                // or other separators that come along with a pasted key are dropped.
                StringBuilder KeySb = new StringBuilder();
                string SrcKeyText = KeyTextBox.Text;
                for (int i = 0; i < SrcKeyText.Length; i++)
                {
                    if (char.IsLetterOrDigit(SrcKeyText[i])
                    || (SrcKeyText[i] == '-')) KeySb.Append(SrcKeyText[i]);
                }

                m_Registration.m_Name = OwnerTextBox1.Text;
                m_Registration.m_Key = KeySb.ToString();
                // The key counts as rejected if Set returns false or if the record's result is an
                // error.
                if (!m_Registration.Set() || m_Registration.m_Result == EResult._Error)
                {
                    MessageBox.Show(this, Loc.GetString("Registration_Invalid_Key"), Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The OK button carries DialogResult.OK from the designer. Resetting the
                    // result to None stops this click from closing the dialog, so the user can
                    // correct the key.
                    DialogResult = DialogResult.None;
                }
                else
                {
                    MessageBox.Show(this, Loc.GetString("Registration_Key_is_correct"), Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    m_IsKeyAcepted = true;
                }
            }
        }

        private void MeldaTraRegistrationForm_Shown(object sender, EventArgs e)
        {
            m_Registration = Registration.Get();
            if (m_Registration == null)
            {
                StatusTextBox1.Text = "Protection error!";
                KeyTextBox.Enabled = false;
                OkButton1.Enabled = false;
                OwnerTextBox1.ReadOnly = true;
            }
            else
            {
                // Standard and key licences hide the hardware ID and purchase controls. Key
                // licences also hide the owner fields.
                if (m_Registration.m_LicenceType == ELicenceType._Standard
                ||  m_Registration.m_LicenceType == ELicenceType._Key)
                {
                    HardwareIDLabel1.Visible = false;
                    HardwareIDTextBox1.Visible = false;
                    CopyHIDButton1.Visible = false;
                    KeyTextBox.Enabled = true;
                    PurchaseButton1.Visible = false;

                    if (m_Registration.m_LicenceType == ELicenceType._Key)
                    {
                        OwnerTextBox1.Visible = false;
                        OwnerLabel2.Visible = false;
                        OwnerTextBox1.Text = "test";
                    }
                }

                // These assignments run after the licence-type branch, so the name from the record
                // replaces any owner text set above.
                OwnerTextBox1.Text = m_Registration.m_Name;
                HardwareIDTextBox1.Text = m_Registration.m_HardwareID;
                // Freeware and already registered records lock key entry, but the activation check
                // below can unlock it again.
                KeyTextBox.Enabled = m_Registration.m_LicenceType != ELicenceType._Freeware
                                  && (m_Registration.m_State != ERegistrationState._Registered);
                StatusTextBox1.Text = GetRegistrationStatusString(m_isProgTV, m_Registration.m_LicenceType, m_Registration.m_State, m_Registration.m_TrialDays);
                // The registration link is shown only for non-freeware records whose state is
                // neither registered nor trial, such as an invalid or expired licence.
                UpdateLinkLabel1.Visible = m_Registration.m_LicenceType != ELicenceType._Freeware
                                        && m_Registration.m_State != ERegistrationState._Registered
                                        && m_Registration.m_State != ERegistrationState._Trial
                                        ;

                // If the selected engine flag is not active, key entry is reopened, even for a
                // record marked registered.
                if (!(m_isProgTV ? GlobalResources.m_AboutEngine.m_bProgTvActived : GlobalResources.m_AboutEngine.m_bMeldaTraActived))
                {
                    StatusTextBox1.Visible = true;
                    KeyTextBox.Enabled = true;
                }

                // The owner name can be edited only when the record asks for a name and a key can
                // be entered.
                OwnerTextBox1.ReadOnly = !m_Registration.m_bRequestName || !KeyTextBox.Enabled;
            }
            PasteKeyButton1.Enabled = KeyTextBox.Enabled;
            // Starts the 2000 ms timer. FormClosed stops it again.
            timer1.Enabled = true;
        }

        /// <summary>
        /// Freeware takes priority over every state. Otherwise each state maps to a localized
        /// message: for example, Trial with days 12 formats Registration_Trial with 12. Registered
        /// gives the invalid-licence text when the selected engine flag is not active, and any
        /// state not listed returns an empty string.
        /// </summary>
        public static string GetRegistrationStatusString(bool IsProgTv, ELicenceType lt, ERegistrationState state, int days)
        {
            if (lt == ELicenceType._Freeware)
                return "Freeware version";

            switch (state)
            {
                case ERegistrationState._Trial: return string.Format(Loc.GetString("Registration_Trial"), days);
                case ERegistrationState._Registered:
                    {
                        if (IsProgTv ? GlobalResources.m_AboutEngine.m_bProgTvActived : GlobalResources.m_AboutEngine.m_bMeldaTraActived)
                            return Loc.GetString("Registration_Registered");
                        else return Loc.GetString("Registration_InvalidLicense");
                    }
                case ERegistrationState._InvalidLicenseFile: return Loc.GetString("Registration_InvalidLicense");
                case ERegistrationState._InvalidHardwareKey: return Loc.GetString("Registration_InvalidLicense");
                case ERegistrationState._NoMachineIDChanges: return Loc.GetString("RegistrationNoMoreHW_IdChangesAllowed");
                case ERegistrationState._LicenseKeyExpired: return Loc.GetString("Registration_LicenseKeyExpired");
            }

            return "";
        }

        private void CopyHIDButton1_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.Clear();
                // Passing false means the text is not kept on the clipboard after the application
                // exits. The call retries up to 5 times, 100 ms apart, if the clipboard is busy.
                Clipboard.SetDataObject(HardwareIDTextBox1.Text, false, 5, 100);
            }
            catch { }
        }

        private void PasteKeyButton1_Click(object sender, EventArgs e)
        {
            try
            {
                KeyTextBox.Text = Clipboard.GetText();
            }
            catch { }
        }

        private void CancelButton1_Click(object sender, EventArgs e)
        {
        }

        private void MeldaTraRegistrationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer1.Enabled = false;
            if (m_Registration != null)
            {
                // The message appears only when the engine reports an invalid key and no key was
                // accepted during this dialog.
                if (GlobalResources.m_AboutEngine.m_RegistrationState == BaseEngine.ERegistrationState.InvalidKey)
                    if (m_IsKeyAcepted == false)
                    {
                        string key = Loc.GetString("Registration_Key_Canceled");
                        // When the configured application name differs, the fixed product name in
                        // the localized text is replaced with it.
                        if (Customization._m.ApplicationName != "MeldaTra")
                            key = key.Replace("MeldaTra Pro", Customization._m.ApplicationName);

                        MessageBox.Show(this, MeldaTraRegistrationForm.GetRegistrationStatusString(m_isProgTV, m_Registration.m_LicenceType, m_Registration.m_State, m_Registration.m_TrialDays) +
                                              ".\n" + key,
                                              Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
            }
        }

        private void UpdateLinkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the registration web page through the shell. Any failure to start it is
                // ignored.
                System.Diagnostics.Process.Start("http://registration.vendor.example/index.php?module=register&action=showregform");
            }
            catch { }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs on every timer tick while the form is open.
            Debug.GetLastErrorText();
        }

        private void PurchaseButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the order page through the shell. Errors are swallowed, as in the other
                // link handlers.
                System.Diagnostics.Process.Start("http://www.vendor.example/order.html");
            }
            catch { }
        }
    }
}
