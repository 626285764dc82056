/*
 * Runs a modal dialog that activates a licence online, either from an ID plus owner name and email
 * sent to a server together with the hardware ID, or from a long hex key typed into the ID box.
 * When the form is shown, it reads the current registration and the last saved activation
 * settings, fills the fields and decides whether they can be edited. The activation handler checks
 * the input, asks the server for a key, passes the key to the registration object and closes with
 * OK when the key is accepted. The offline path hands over to a second registration dialog, and
 * any exit still in trial without an accepted key shows a notice.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using MinoBex;
using ElmeVex.Actions;
using MinoBex.Dialogs;

namespace ElmeVex
{
    /// <summary>
    /// The public m_IsKeyAcepted flag becomes true only after a key is accepted, either here or in
    /// the offline dialog.
    /// </summary>
    public class OnlineRegistrationForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox CDIDtextBox1;
        private System.Windows.Forms.TextBox OwnerTextBox2;
        private System.Windows.Forms.TextBox EmailTextBox3;
        private System.Windows.Forms.TextBox HIDTextBox4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button Cancelbutton1;
        private System.Windows.Forms.Button ActivationButton1;
        private System.Windows.Forms.Button OfflineButton1;
        private System.Windows.Forms.TextBox StatusTextBox1;
        private System.Windows.Forms.Button PurchaseButton1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button CopyButton1;

        public bool m_IsKeyAcepted = false;
        Registration m_Registration;
        /// <summary>
        /// Chooses which engine activation flag and which status text apply.
        /// </summary>
        private bool m_ProgTvMode;
        /// <summary>
        /// Taken from the last saved settings and sent back to the server as OldHID on each
        /// activation request.
        /// </summary>
        private string m_OldHid = "";

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All three input boxes share one TextChanged handler, so editing any of them re-evaluates
        /// the activation button. The timer ticks every 2000 ms once enabled in the Shown handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineRegistrationForm));
            this.CDIDtextBox1 = new System.Windows.Forms.TextBox();
            this.OwnerTextBox2 = new System.Windows.Forms.TextBox();
            this.EmailTextBox3 = new System.Windows.Forms.TextBox();
            this.HIDTextBox4 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CopyButton1 = new System.Windows.Forms.Button();
            this.StatusTextBox1 = new System.Windows.Forms.TextBox();
            this.Cancelbutton1 = new System.Windows.Forms.Button();
            this.ActivationButton1 = new System.Windows.Forms.Button();
            this.OfflineButton1 = new System.Windows.Forms.Button();
            this.PurchaseButton1 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CDIDtextBox1
            // 
            resources.ApplyResources(this.CDIDtextBox1, "CDIDtextBox1");
            this.CDIDtextBox1.Name = "CDIDtextBox1";
            this.CDIDtextBox1.TextChanged += new System.EventHandler(this.CDIDtextBox1_TextChanged);
            // 
            // OwnerTextBox2
            // 
            resources.ApplyResources(this.OwnerTextBox2, "OwnerTextBox2");
            this.OwnerTextBox2.Name = "OwnerTextBox2";
            this.OwnerTextBox2.TextChanged += new System.EventHandler(this.CDIDtextBox1_TextChanged);
            // 
            // EmailTextBox3
            // 
            resources.ApplyResources(this.EmailTextBox3, "EmailTextBox3");
            this.EmailTextBox3.Name = "EmailTextBox3";
            this.EmailTextBox3.TextChanged += new System.EventHandler(this.CDIDtextBox1_TextChanged);
            // 
            // HIDTextBox4
            // 
            resources.ApplyResources(this.HIDTextBox4, "HIDTextBox4");
            this.HIDTextBox4.Name = "HIDTextBox4";
            this.HIDTextBox4.ReadOnly = true;
            this.HIDTextBox4.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CopyButton1);
            this.groupBox1.Controls.Add(this.CDIDtextBox1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.OwnerTextBox2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.EmailTextBox3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.HIDTextBox4);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // CopyButton1
            // 
            resources.ApplyResources(this.CopyButton1, "CopyButton1");
            this.CopyButton1.Name = "CopyButton1";
            this.CopyButton1.UseVisualStyleBackColor = true;
            this.CopyButton1.Click += new System.EventHandler(this.CopyButton1_Click);
            // 
            // StatusTextBox1
            // 
            resources.ApplyResources(this.StatusTextBox1, "StatusTextBox1");
            this.StatusTextBox1.Name = "StatusTextBox1";
            this.StatusTextBox1.ReadOnly = true;
            this.StatusTextBox1.TabStop = false;
            // 
            // Cancelbutton1
            // 
            this.Cancelbutton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.Cancelbutton1, "Cancelbutton1");
            this.Cancelbutton1.Name = "Cancelbutton1";
            this.Cancelbutton1.UseVisualStyleBackColor = true;
            // 
            // ActivationButton1
            // 
            resources.ApplyResources(this.ActivationButton1, "ActivationButton1");
            this.ActivationButton1.Name = "ActivationButton1";
            this.ActivationButton1.UseVisualStyleBackColor = true;
            this.ActivationButton1.Click += new System.EventHandler(this.ActivationButton1_Click);
            // 
            // OfflineButton1
            // 
            resources.ApplyResources(this.OfflineButton1, "OfflineButton1");
            this.OfflineButton1.Name = "OfflineButton1";
            this.OfflineButton1.UseVisualStyleBackColor = true;
            this.OfflineButton1.Click += new System.EventHandler(this.OfflineButton1_Click);
            // 
            // PurchaseButton1
            // 
            resources.ApplyResources(this.PurchaseButton1, "PurchaseButton1");
            this.PurchaseButton1.Name = "PurchaseButton1";
            this.PurchaseButton1.UseVisualStyleBackColor = true;
            this.PurchaseButton1.Click += new System.EventHandler(this.PurchaseButton1_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OnlineRegistrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PurchaseButton1);
            this.Controls.Add(this.StatusTextBox1);
            this.Controls.Add(this.OfflineButton1);
            this.Controls.Add(this.ActivationButton1);
            this.Controls.Add(this.Cancelbutton1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OnlineRegistrationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.OnlineRegistrationForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnlineRegistrationForm_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The registration object is not fetched here but in the Shown handler.
        /// </summary>
        public OnlineRegistrationForm(bool progTvMode)
        {
            m_ProgTvMode = progTvMode;

            InitializeComponent();
        }

        private void OnlineRegistrationForm_Shown(object sender, EventArgs e)
        {
            // A null result means no registration object is available, so the inputs and the
            // activation button are locked.
            m_Registration = Registration.Get();

            if(m_Registration == null)
            {
                StatusTextBox1.Text = "Protection error!";

                CDIDtextBox1.Enabled = false;
                OwnerTextBox2.Enabled = false;
                EmailTextBox3.Enabled = false;

                ActivationButton1.Enabled = false;
            }
            else
            {
                // Fields stay editable unless the licence is unknown, already registered, an
                // unknown licensed version or a failed activation. The check below forces them
                // editable whenever the engine for the current mode is not activated.
                Boolean editable = (m_Registration.m_LicenceType != ELicenceType.Unknown &&
                                    m_Registration.m_State != MinoBex.Dialogs.ERegistrationState.Registered &&
                                    m_Registration.m_LicenceType != ELicenceType.UnknownLicensedVersion &&
                                    m_Registration.m_LicenceType != ELicenceType.ActivationFailed);

                Boolean engineRegistered = m_ProgTvMode ?
                    GlobalResources. m_AboutEngine.m_bProgTvActived : GlobalResources.m_AboutEngine.m_bProgDVBActived;
                if (!engineRegistered)
                    editable = true;

                // Saved settings are not loaded for an unknown licensed version or a failed
                // activation, so those fields start empty.
                if (m_Registration.m_LicenceType != ELicenceType.UnknownLicensedVersion &&
                  m_Registration.m_LicenceType != ELicenceType.ActivationFailed)
                {
                    var settings = new OnlineActivation.ServerRequestParams();
                    DateTime LastTime;

                    OnlineActivation._m.LoadLastSettings(ref settings, out LastTime);

                    CDIDtextBox1.Text = settings.CDID;
                    OwnerTextBox2.Text = settings.Owner;
                    EmailTextBox3.Text = settings.Email;

                    m_OldHid = settings.OldHID;
                }

                ActivationButton1.Enabled = false;

                // For a registered licence, the registered name replaces any owner name from the
                // saved settings.
                if(m_Registration.m_State == MinoBex.Dialogs.ERegistrationState.Registered)
                    OwnerTextBox2.Text = m_Registration.m_Name;

                CDIDtextBox1.ReadOnly = !editable;
                OwnerTextBox2.ReadOnly = !editable;
                EmailTextBox3.ReadOnly = !editable;

                HIDTextBox4.Text = m_Registration.m_HardwareID;
                StatusTextBox1.Text = ProgDVBRegistrationForm.GetRegistrationStatusString(
                    m_ProgTvMode, m_Registration.m_LicenceType, m_Registration.m_State, m_Registration.m_TrialDays);
            }
          
            // Setting Text above already raised TextChanged, but before ReadOnly was set. This
            // call recomputes the button state against the final ReadOnly values. In the null
            // case, the disabled owner box keeps the button off.
            CDIDtextBox1_TextChanged(null,null);

            timer1.Enabled = true;
        }

        /// <summary>
        /// Returns true when the text has the shape of a long key, meaning at least 500 characters
        /// after trimming that are all 0-9 or A-F. The caller then stops whether or not Set
        /// succeeded. Any shorter or non-hex text returns false and is treated as an ID.
        /// </summary>
        private Boolean TestAndApplyIfKey(String key)
        {
            key = key.ToUpper().Trim();
            if (key.Length < 500)
                return false;

            foreach (var c in key)
            {
                if (c >= '0' && c <= '9')
                    continue;
                if (c < 'A' || c > 'F')
                    return false;
            }

            if ((m_Registration.Set() == false) || (m_Registration.m_Result == EResult.Fail))
            {
                MessageBox.Show(this, Loc.GetString("Registration_Invalid_Key"),
                    Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Setting DialogResult to None keeps the modal dialog open after the error. On
                // success it is left unchanged, so the form also stays open.
                this.DialogResult = DialogResult.None;
            }
            else
            {
                MessageBox.Show(this, Loc.GetString("Registration_Key_is_correct"),
                    Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                m_IsKeyAcepted = true;
            }

            return true;
        }

        // true - correct
        private Boolean CheckCDID(String s)
        {
            // Accepts two shapes after trimming. The first is 6 to 9 characters of digits or '#',
            // such as "123#456". The second is exactly 34 letters or digits with dashes at indexes
            // 6, 13, 20 and 27, which gives five groups of six, 6*5+4 = 34.
            s = s.ToUpper().Trim();

            if (s.Length < 10)
            {
                if (s.Length < 6)
                    return false;

                foreach(var c in s)
                {
                    if(!Char.IsDigit(c) && c != '#')
                        return false;
                }

                return true;
            }

            if (s.Length != 34)
                return false;

            if (s[6] != '-' || s[6 + 7] != '-' || s[6 + 2*7] != '-' || s[6 + 3*7] != '-')
                return false;

            foreach (var c in s)
            {
                if (!Char.IsLetterOrDigit(c) && c != '-')
                    return false;
            }

            return true;
        }

        private void ActivationButton1_Click(object sender, EventArgs e)
        {
            // The long-key check must come first, because a 500-character hex key would fail the
            // CDID format check.
            if (TestAndApplyIfKey(CDIDtextBox1.Text) == true)
                return;

            if (!CheckCDID(CDIDtextBox1.Text))
            {
                MessageBox.Show(this, Loc.GetString("Activation_Bot_CorrectIdFormat"),
                        Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            bool isBlocked = false;

            OnlineActivation.ServerRequestParams param = new OnlineActivation.ServerRequestParams();

            param.CDID = CDIDtextBox1.Text;
            param.Email = EmailTextBox3.Text;
            param.Owner = OwnerTextBox2.Text;
            param.HID = HIDTextBox4.Text;

            param.OldHID = m_OldHid;
            // isBlocked is filled in by the server call and read only when no key comes back.
            param.IsFirstActivation = true;

            var activateStatus = OnlineActivation._m.ServerRequest(param, ref isBlocked);

            // A non-empty ResultKey means the server issued a key. Otherwise activateStatus holds
            // the server's message for the status box.
            if (!String.IsNullOrEmpty(param.ResultKey))
            {
                m_Registration.m_Name = OwnerTextBox2.Text;
                m_Registration.m_Key = param.ResultKey.ToString();

                if ((m_Registration.Set() == false) || (m_Registration.m_Result == EResult.Fail))
                {
                    StatusTextBox1.Text = Loc.GetString("Registration_Invalid_Key");

                    MessageBox.Show(this, StatusTextBox1.Text,
                        Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.DialogResult = DialogResult.None;

                    return;
                }

                StatusTextBox1.Text = Loc.GetString("Registration_Key_is_correct"); ;

                MessageBox.Show(this, StatusTextBox1.Text,
                    Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                m_IsKeyAcepted = true;

                // Setting OK closes the modal dialog and reports success to the caller.
                this.DialogResult = DialogResult.OK;
                return;
            }

            StatusTextBox1.Text = activateStatus;

            if (isBlocked)
            {
                // Ask user
                if (DialogResult.Yes == MessageBox.Show(this, ElmeVex.Loc.GetString("Activation_HID_Is_Blocked_Mail"),
                    Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // send email
                    // Open client mail
                    try
                    {
                        // Opens the default mail client with the hardware ID in the subject line.
                        // Failures to start it are ignored.
                        System.Diagnostics.Process.Start("mailto://reg@shop.example?subject=Unblock HID=" + HIDTextBox4.Text);
                    }
                    catch { }
                }
            }
        }
        private void PurchaseButton1_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.shop.example/order.html");
            }
            catch { }
        }

        private void OfflineButton1_Click(object sender, EventArgs e)
        {
            // if key was entered - exit
            using (ProgDVBRegistrationForm frm = new ProgDVBRegistrationForm(m_ProgTvMode))
            {
                // Only an OK result copies the other dialog's acceptance flag and closes this form
                // with the same result. A cancel there leaves this form open.
                var res = frm.ShowDialog(CActionList._m.m_pInterfaceApi.ActionList_GetDialogParent());
                if(res == DialogResult.OK)
                {
                    m_IsKeyAcepted = frm.m_IsKeyAcepted;
                    this.DialogResult = res;
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every two seconds while the form is shown. The returned text is discarded.
            MinoBex.Debug.GetLastErrorText();
        }

        private void CDIDtextBox1_TextChanged(object sender, EventArgs e)
        {
            // Ignores its arguments, so the Shown handler can call it with nulls. The owner must
            // be editable, enabled and non-empty, and both the CDID and the email must be longer
            // than 2 characters.
            ActivationButton1.Enabled = (!OwnerTextBox2.ReadOnly) && OwnerTextBox2.Enabled &&
                OwnerTextBox2.Text.Length > 0 && CDIDtextBox1.Text.Length > 2 && 
                EmailTextBox3.Text.Length > 2;
        }

        private void OnlineRegistrationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer1.Enabled = false;
            // The trial check reads the global engine state, not m_Registration. The notice is
            // skipped when the registration was never loaded.
            if (m_Registration != null && GlobalResources.m_AboutEngine.m_RegistrationState == MinoBex.ERegistrationState.Trial && !m_IsKeyAcepted)
            {
                MessageBox.Show(this, ProgDVBRegistrationForm.GetRegistrationStatusString(
                    m_ProgTvMode, m_Registration.m_LicenceType, m_Registration.m_State, m_Registration.m_TrialDays) +
                    ".\n" + Loc.GetString("Registration_Key_Canceled"),
                    Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        private void CopyButton1_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.Clear();
                // Passing false means the data is not kept on the clipboard after the application
                // exits. The call retries 5 times with a 100 ms delay, and any clipboard failure
                // is ignored.
                Clipboard.SetDataObject(HIDTextBox4.Text, false, 5, 100);
            }
            catch
            {
            }
        }
    }

}
