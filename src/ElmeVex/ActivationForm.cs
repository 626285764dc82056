/*
 * Runs the modal registration dialog. When shown, it reads the engine's registration state, fills
 * the key, owner and email fields from saved settings or that state, decides whether they are
 * editable, and lists a status row for each of the two modes. Every edit of the key, owner or
 * email box goes through KeyTextBox1_TextChanged, which resizes the key box and decides whether
 * activation is allowed. On click, a key is either applied straight to the engine or sent as an
 * online request whose returned key is then applied. A successful registration sets m_IsKeyAcepted
 * and closes the dialog with OK.
 */
using System;
using System.Windows.Forms;
using PritaRio;
using PritaRio.Registration;
using ElmeVex.bc;
using ElmeVex.CD.Registration;

namespace ElmeVex
{
    public partial class ActivationForm : Form
    {
        /// <summary>
        /// Engine registration snapshot read in ActivationForm_Shown; stays null if the engine
        /// returns none, and every later handler checks for that.
        /// </summary>
        private BaseEngine.EngineRegistrationState m_Registration;
        /// <summary>
        /// Previous hardware ID loaded from saved settings and sent with each online request.
        /// </summary>
        private string m_OldHid = string.Empty;
        private bool m_ProgTvMode;
        private int m_OneLineKeyHeight;
        private int m_MultiLineKeyHeight;
        /// <summary>
        /// Set to true only after the engine accepts a key, either directly or through the online
        /// path.
        /// </summary>
        public bool m_IsKeyAcepted;

        public ActivationForm(bool isProgTV)
        {
            m_ProgTvMode = isProgTV;
            // Controls exist only after InitializeComponent, so the heights below must be captured
            // after it.
            InitializeComponent();
            DialogPositionStore.Registration(this);
            m_OneLineKeyHeight = KeyTextBox1.Height;
            // The expanded height runs from the key box top to the paste button bottom, so a
            // multi-line key covers the paste button's area, which is hidden while multi-line.
            m_MultiLineKeyHeight = PasteKeybutton1.Bottom - KeyTextBox1.Top;
        }

        private void ActivationForm_Shown(object sender, EventArgs e)
        {
            ResetButton1.Enabled = ActivationBinKeyAccess.IsKeyExists();

            m_Registration =
                    EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_GetStatus2();
            // With no registration state, the key box shows an error text, input is disabled and
            // the status list stays empty.
            if (null == m_Registration)
            {
                KeyTextBox1.Text = "Protection error!";
                ParamsGroupBox1.Enabled = false;
                ActivationButton1.Enabled = false;
            }
            else
            {
                // True means the fields stay editable: the licence type is known and the product
                // is not yet registered.
                bool isActiveKeyRead_OnlyAccess = ((BaseEngine.ELicenceType.UNKNOWN != m_Registration.m_LicenceType) &&
                                                   (BaseEngine.EngineRegistrationState.ELongRegistrationState.sIsRegistered != m_Registration.m_LongState));
                // If the current mode is not marked active in m_AboutEngine, the fields are made
                // editable regardless of the check above.
                if (!(m_ProgTvMode
                          ? GlobalResources.m_AboutEngine.m_bProgTvActived
                          : GlobalResources.m_AboutEngine.m_bProgDVBActived))
                    isActiveKeyRead_OnlyAccess = true;

                // This licence type takes only a direct key, so the email, purchase and
                // status-list controls are hidden and no saved settings are loaded.
                if (m_Registration.m_LicenceType == BaseEngine.ELicenceType.COMPUTERBILD)
                {
                    EmailTextBox2.Visible = false;
                    EmailLabel1.Visible = false;
                    PurchaseButton1.Visible = false;
                    listView1.Visible = false;
                }
                else
                {
                    if (m_Registration.m_LicenceType == BaseEngine.ELicenceType.NET_Pro)
                    {
                        // For NET_Pro the status list is hidden, the close button is aligned to
                        // the bottom of the group box, and the form shrinks by the list's height.
                        int deltaHeight = listView1.Height;
                        listView1.Visible = false;
                        CloseButton1.Top = ParamsGroupBox1.Bottom - CloseButton1.Height;
                        Height -= deltaHeight;
                    }

                    OnlineActivation.ServerRequestParams joinParams = new OnlineActivation.ServerRequestParams();
                    DateTime lastDate;
                    // Prefills the fields with the last values stored in the ini file, including
                    // the old hardware ID.
                    OnlineActivation.LoadLastSettings(CMyOptions.ProgDVB_Ini, ref joinParams, out lastDate);

                    KeyTextBox1.Text = joinParams.CDID;
                    OwnerTextBox1.Text = joinParams.Owner;
                    EmailTextBox2.Text = joinParams.Email;
                    m_OldHid = joinParams.OldHID;
                }

                ActivationButton1.Enabled = false;

                if (m_Registration.m_LongState == BaseEngine.EngineRegistrationState.ELongRegistrationState.sIsRegistered)
                {
                    // A registered state overrides the loaded owner with the registered name.
                    OwnerTextBox1.Text = m_Registration.m_Name; // show owner name
                }

                KeyTextBox1.ReadOnly = !isActiveKeyRead_OnlyAccess;
                OwnerTextBox1.ReadOnly = !isActiveKeyRead_OnlyAccess;
                EmailTextBox2.ReadOnly = !isActiveKeyRead_OnlyAccess;

                // show HID
                HidTextBox2.Text = m_Registration.m_HardwareID;

                // Each row's second column holds the status string; CopyAllButton1_Click reads it
                // through SubItems[1].
                ListViewItem item1 = new ListViewItem("ProgDVB");
                item1.SubItems.Add(OnlineActivation.GetRegistrationStatusString(m_Registration.m_LicenceType, m_Registration.m_LongState, m_Registration.m_TrialDays, GlobalResources.m_AboutEngine.m_bProgDVBActived));
                listView1.Items.Add(item1);
                item1 = new ListViewItem("ProgTV");
                item1.SubItems.Add(OnlineActivation.GetRegistrationStatusString(m_Registration.m_LicenceType, m_Registration.m_LongState, m_Registration.m_TrialDays, GlobalResources.m_AboutEngine.m_bProgTvActived));
                listView1.Items.Add(item1);
            }

            // Changing ReadOnly raises no TextChanged, so the handler is run once by hand to
            // settle layout and the activation button after all fields are set.
            KeyTextBox1_TextChanged(null, null);
            timer1.Enabled = true;

            // Focus goes to the close button when the key cannot be edited, otherwise to the key
            // box.
            if (KeyTextBox1.ReadOnly) CloseButton1.Focus();
            else KeyTextBox1.Focus();
        }

        /// <summary>
        /// Keeps only letters, digits and hyphens, so " AB-12\r\n" becomes "AB-12".
        /// </summary>
        private string GetCleanKey()
        {
            var result = new System.Text.StringBuilder();
            string text = KeyTextBox1.Text;
            for (int i=0; i<text.Length; i++)
            {
                if (char.IsLetterOrDigit(text[i]) || (text[i] == '-'))
                    result.Append(text[i]);
            }
            return result.ToString();
        }

        internal static string GetRegistration_Key_is_correct()
        {
            // Swaps the built-in product name in the localized text for
            // Customization._m.ApplicationName.
            return Loc.GetString("Registration_Key_is_correct").Replace("ProgDVB", Customization._m.ApplicationName);
        }

        private void ActivationButton1_Click(object sender, EventArgs e)
        {
            string key = GetCleanKey();
            // SetActivationKey takes the owner from m_Registration.m_Name, so it must be copied
            // here first.
            m_Registration.m_Name = OwnerTextBox1.Text;

            if (m_Registration.m_LicenceType == BaseEngine.ELicenceType.COMPUTERBILD)
            {// direct key
                SetActivationKey(key);
                return;
            }

            if (IsActivationKey(key))
            { // direct key
                SetActivationKey(key);
                return;
            }

            // Only keys matching one of the two online ID formats reach the server; anything else
            // is reported as a format error.
            if (!OnlineActivation.IsCDID(key) && !OnlineActivation.IsShareit(key))
            {
                MessageBox.Show(this, Loc.GetString("Activation_Bot_CorrectIdFormat"), Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            OnlineActivation.ServerRequestParams p = new OnlineActivation.ServerRequestParams();
            p.CDID = key;
            p.Email = EmailTextBox2.Text;
            p.Owner = OwnerTextBox1.Text;
            p.HID = HidTextBox2.Text;
            p.OldHID = m_OldHid;
            p.IsFirstActivation = true;
            
            bool isBlockedHID=false;
            // Fills p.ResultKey on success and sets isBlockedHID when the server refuses the
            // hardware ID; msg is shown only on the plain-failure path.
            string msg = UIOnlineActivation.UiServerRequest(p, ref isBlockedHID);

            if (!string.IsNullOrEmpty(p.ResultKey))
            {
                var x = new BaseEngine.EngineRegistrationParams();
                x.m_Name = OwnerTextBox1.Text;
                x.m_Key = p.ResultKey.ToString();

                if (BaseEngineCP.IEnginePlatformApi.EDialogResult.ParamsNotCorrect == EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set(x))
                {
                    MessageBox.Show(this, Loc.GetString("Registration_Invalid_Key"), Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Setting DialogResult on a modal form closes it, so None keeps the dialog
                    // open for another try.
                    DialogResult = DialogResult.None;
                    return;
                }

                MessageBox.Show(this, GetRegistration_Key_is_correct(), Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);

                m_IsKeyAcepted = true;
                DialogResult = DialogResult.OK;
                return;
            }

            // For a blocked hardware ID the user may open a mail message that carries the HID; any
            // failure to start the mail client is ignored.
            if (isBlockedHID)
            {
                if (DialogResult.Yes == MessageBox.Show(this, Loc.GetString("Activation_HID_Is_Blocked_Mail"), Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    try
                    {
                        System.Diagnostics.Process.Start("mailto://reg@product.example?subject=Unblock HID=" + HidTextBox2.Text);
                    }
                    catch
                    { }
                }
            }
            else
                MessageBox.Show(this, msg, Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void CopyButton1_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.Clear();
                // Copies the hardware ID without keeping it after exit, retrying up to 5 times 100
                // ms apart; clipboard errors are swallowed.
                Clipboard.SetDataObject(HidTextBox2.Text, false, 5, 100);
            }
            catch
            {}
        }

        private void PasteKeybutton1_Click(object sender, EventArgs e)
        {
            try
            {
                string text = Clipboard.GetText();
                if (!string.IsNullOrEmpty(text))
                {
                    // Strips spaces, tabs and line breaks so a wrapped key pasted from mail
                    // becomes one string; an empty clipboard or an error gives an error beep.
                    text = text.Replace(" ", "").Replace("\r", "").Replace("\n", "").Replace("\t", "");
                    KeyTextBox1.Text = text;
                }
                else
                    GuiSounds.ErrorBeep();
            }
            catch
            {
                GuiSounds.ErrorBeep();
            }
        }

        private void CopyAllButton1_Click(object sender, EventArgs e)
        {
            var text = new System.Collections.Generic.List<string>();
            text.Add("Key: "+KeyTextBox1.Text);
            text.Add("");
            text.Add("Owner: " + OwnerTextBox1.Text);
            text.Add("Email: " + EmailTextBox2.Text);
            text.Add("HID: " + HidTextBox2.Text);
            text.Add("");
            // Adds a line with the mode name, the engine's extended name and the application
            // version.
            text.Add((m_ProgTvMode?"ProgTV":"ProgDVB")+" "+GlobalResources.m_AboutEngine.m_ExtName+" "+AppVersion.Get());
            text.Add("");
            foreach (ListViewItem item in listView1.Items)
                text.Add(string.Format("{0} :{1}", item.Text, item.SubItems[1].Text));

            var x = new System.Text.StringBuilder();
            foreach (string s in text)
                x.AppendLine(s);

            // Unlike CopyButton1_Click, there is no exception handling around this clipboard
            // write.
            Clipboard.SetText(x.ToString());
        }

        private void PurchaseButton1_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.product.example/order.html");
            }
            catch
            {}
        }

        /// <summary>
        /// Fires every 1000 ms while the dialog is open, starting from ActivationForm_Shown.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            BaseEngine.CurrentGraph.Debug_GetCriticalMessageText();
        }

        /// <summary>
        /// Also wired to the owner and email boxes, so editing any of the three re-runs the layout
        /// and activation checks.
        /// </summary>
        private void KeyTextBox1_TextChanged(object sender, EventArgs e)
        {
            string text = KeyTextBox1.Text.Trim();
            // A trimmed text longer than 300 characters counts as multi-line at once; otherwise
            // non-blank lines are counted, stopping at two. A 120-character key on one line gives
            // 1 and stays single-line.
            int countLines = text.Length > 300 ? 2 : 0;
            foreach (var line in KeyTextBox1.Lines)
                if (!string.IsNullOrEmpty(line.Trim()))
                {
                    countLines++;
                    if (countLines >= 2)
                        break;
                }
            bool isMultiline = (countLines >= 2);
            bool isComputerBild = m_Registration != null && m_Registration.m_LicenceType == BaseEngine.ELicenceType.COMPUTERBILD;

            KeyTextBox1.Height = (isMultiline) ? m_MultiLineKeyHeight : m_OneLineKeyHeight;
            KeyTextBox1.ScrollBars = isMultiline
                                         ? ScrollBars.Vertical
                                         : ScrollBars.None;
            OwnerTextBox1.Visible = !isMultiline;
            OwnerNamelabel1.Visible = !isMultiline;
            // The email field stays hidden in multi-line mode and for the direct-key licence type.
            EmailTextBox2.Visible = !isMultiline && !isComputerBild;
            EmailLabel1.Visible = !isMultiline && !isComputerBild;
            PasteKeybutton1.Visible = !isMultiline;

            // Activation needs registration state and an editable key box and owner box.
            if (m_Registration == null || !KeyTextBox1.Enabled || KeyTextBox1.ReadOnly || OwnerTextBox1.ReadOnly)
            {
                ActivationButton1.Enabled = false;
            }
            else
            if (isComputerBild)
                ActivationButton1.Enabled = text.Length > 50 && OwnerTextBox1.Text.Length > 0;
            else
            if (IsActivationKey(text))
            {
                ActivationButton1.Enabled = true;
                // A long hex key is applied directly, so the owner and email boxes are disabled.
                OwnerTextBox1.Enabled = false;
                EmailTextBox2.Enabled = false;
            }
            else
            if (OnlineActivation.IsCDID(text) || OnlineActivation.IsShareit(text))
                ActivationButton1.Enabled = OwnerTextBox1.Text.Length > 0 && EmailTextBox2.Text.Length > 2;
            else
                ActivationButton1.Enabled = false;
        }

        private void HomePageButton1_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.product.example");
            }
            catch
            { }
        }

        /// <summary>
        /// Applies the key with the owner name stored in m_Registration; an engine result of
        /// ParamsNotCorrect shows an error and keeps the dialog open.
        /// </summary>
        private bool SetActivationKey(string key)
        {
            var x = new BaseEngine.EngineRegistrationParams();
            x.m_Name = m_Registration.m_Name;
            x.m_Key = key;

            if (BaseEngineCP.IEnginePlatformApi.EDialogResult.ParamsNotCorrect ==
                EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Reg_Set(x))
            {
                MessageBox.Show(this, Loc.GetString("Registration_Invalid_Key"), Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.None; // keep dialog open
            }
            else
            {
                MessageBox.Show(this, GetRegistration_Key_is_correct(), Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                m_IsKeyAcepted = true;
                DialogResult = DialogResult.OK;
            }
            return true;
        }

        private bool IsActivationKey(string key)
        {
            // A direct key must be at least 500 characters after trimming and contain only hex
            // digits, spaces and line breaks. For example, 600 hex digits split over several lines
            // pass, and 499 fail.
            key = key.ToUpper().Trim();
            if (key.Length < 500)
                return false;
            foreach (char c in key)
            {
                if ((c < '0' || c > '9') && (c < 'A' || c > 'F') && (c != ' ' && c != '\r' && c != '\n'))
                    return false;
            }
            return true;
        }

        public static void RegistrationDialog(IWin32Window parent, bool progtv)
        {
            // Only one instance can be open; a second call returns without showing anything.
            foreach (var frm in Application.OpenForms)
                if (frm is ActivationForm)
                    return;

            using (ActivationForm dlg = new ActivationForm(progtv))
            {
                // The owner window comes from UIApi._m, and ActionList_Exit runs after the dialog
                // closes, whatever its result.
                dlg.ShowDialog(UIApi._m.ActionList_GetDialogParent());
                UIApi._m.ActionList_Exit();
            }
        }

        private void ResetButton1_Click(object sender, EventArgs e)
        {
            // The reset button is enabled only if a key file existed when the dialog opened. A
            // deletion takes effect after a restart, as the message tells the user; a failed
            // deletion gives an error beep.
            if (ActivationBinKeyAccess.DeleteKey())
            {
                MessageBox.Show(this, Loc.GetString("Result_Your_must_restart_ProgDVB"), Loc.GetString("MessageBoxCaption_Information"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                GuiSounds.ErrorBeep();
            }
        }
    }
}
