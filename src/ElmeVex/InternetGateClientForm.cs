/*
 * Edits the login and password of a ProgDvb.InternetGate object in a modal dialog. The Shown
 * handler copies both values into the text boxes, OK writes them back and calls SaveData, Check
 * tests the typed pair with the static CheckPassword, and Proxy opens the proxy settings dialog.
 * With no gate object, login, password, OK and Check are disabled.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex
{
	public partial class InternetGateClientForm : Form
	{
        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private Button CheckButton1;
        private TextBox PasswordTextBox1;
        private TextBox LoginTextBox1;
        private Label PasswordLabel1;
        private Label Loginlabel1;
        private Button OKButton1;
        private Button CancelButton2;
        private Button ProxyButton;

        #endregion

        #region Constructors/Destructors
		public InternetGateClientForm(ProgDvb.InternetGate igc)
		{
            // InitializeComponent here never creates a container, so components stays null and
            // Dispose has nothing of its own to release.
            components = null;

            // Controls must exist before TranslateControl walks them, so translation comes after
            // InitializeComponent.
            InitializeComponent();

            m_IG = igc;

            MultiLanguageHelper.TranslateControl(this);	
		}
        #endregion

        #region Event Handlers
        private void ig_Shown(object sender, EventArgs e)
        {
            if (m_IG == null)
            {
                LoginTextBox1.Enabled = false;
                PasswordTextBox1.Enabled = false;
                OKButton1.Enabled = false;
                CheckButton1.Enabled = false;
                return;
            }

            LoginTextBox1.Text = m_IG.Login;
            PasswordTextBox1.Text = m_IG.Password;
        }
        
        /// <summary>
        /// OKButton1 carries DialogResult.OK, so the dialog closes after this handler unless the
        /// handler resets DialogResult.
        /// </summary>
        private void OKButton1_Click(object sender, EventArgs e)
        {
            if (m_IG != null)
            {
                m_IG.Login = LoginTextBox1.Text;
                m_IG.Password = PasswordTextBox1.Text;
                if (m_IG.SaveData() == true)
                {
                    if (m_IG.LobEnabled == ProgDvb.InternetGate.LobMode.Open)
                    {
                        System.Media.SystemSounds.Beep.Play();
                        // When the save succeeds and LobEnabled is Open, a beep plays and
                        // DialogResult None keeps the dialog open instead of closing with OK.
                        DialogResult = DialogResult.None;
                    }
                }
            }
        }

        private void CheckButton1_Click(object sender, EventArgs e)
        {
            // Only the text currently typed is checked, not the values stored on m_IG.
            if (ProgDvb.InternetGate.CheckPassword(LoginTextBox1.Text, PasswordTextBox1.Text))
            {
                MessageBox.Show(this, MultiLanguage.Strings.GetString("InternetGateCheckGood"), MultiLanguage.Strings.GetString("InternetGateCheckCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, MultiLanguage.Strings.GetString("InternetGateCheckBad"), MultiLanguage.Strings.GetString("InternetGateCheckCaption"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ProxyButton_Click(object sender, EventArgs e)
        {
            ProxySettingsForm frm = new ProxySettingsForm();
            // The dialog is shown modally with this form as owner, so it blocks until the proxy
            // settings are closed.
            frm.ShowDialog(this);
        }
        #endregion

        #region methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion
        
        #region Private InitializeComponent
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetGateClientForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CheckButton1 = new System.Windows.Forms.Button();
            this.PasswordTextBox1 = new System.Windows.Forms.TextBox();
            this.LoginTextBox1 = new System.Windows.Forms.TextBox();
            this.PasswordLabel1 = new System.Windows.Forms.Label();
            this.Loginlabel1 = new System.Windows.Forms.Label();
            this.OKButton1 = new System.Windows.Forms.Button();
            this.CancelButton2 = new System.Windows.Forms.Button();
            this.ProxyButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CheckButton1);
            this.groupBox1.Controls.Add(this.PasswordTextBox1);
            this.groupBox1.Controls.Add(this.LoginTextBox1);
            this.groupBox1.Controls.Add(this.PasswordLabel1);
            this.groupBox1.Controls.Add(this.Loginlabel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // CheckButton1
            // 
            resources.ApplyResources(this.CheckButton1, "CheckButton1");
            this.CheckButton1.Name = "CheckButton1";
            this.CheckButton1.UseVisualStyleBackColor = true;
            this.CheckButton1.Click += new System.EventHandler(this.CheckButton1_Click);
            // 
            // PasswordTextBox1
            // 
            resources.ApplyResources(this.PasswordTextBox1, "PasswordTextBox1");
            this.PasswordTextBox1.Name = "PasswordTextBox1";
            // 
            // LoginTextBox1
            // 
            resources.ApplyResources(this.LoginTextBox1, "LoginTextBox1");
            this.LoginTextBox1.Name = "LoginTextBox1";
            // 
            // PasswordLabel1
            // 
            resources.ApplyResources(this.PasswordLabel1, "PasswordLabel1");
            this.PasswordLabel1.Name = "PasswordLabel1";
            // 
            // Loginlabel1
            // 
            resources.ApplyResources(this.Loginlabel1, "Loginlabel1");
            this.Loginlabel1.Name = "Loginlabel1";
            // 
            // OKButton1
            // 
            this.OKButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OKButton1, "OKButton1");
            this.OKButton1.Name = "OKButton1";
            this.OKButton1.UseVisualStyleBackColor = true;
            this.OKButton1.Click += new System.EventHandler(this.OKButton1_Click);
            // 
            // CancelButton2
            // 
            this.CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelButton2, "CancelButton2");
            this.CancelButton2.Name = "CancelButton2";
            this.CancelButton2.UseVisualStyleBackColor = true;
            // 
            // ProxyButton
            // 
            resources.ApplyResources(this.ProxyButton, "ProxyButton");
            this.ProxyButton.Name = "ProxyButton";
            this.ProxyButton.UseVisualStyleBackColor = true;
            this.ProxyButton.Click += new System.EventHandler(this.ProxyButton_Click);
            // 
            // InternetGateClientForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ProxyButton);
            this.Controls.Add(this.CancelButton2);
            this.Controls.Add(this.OKButton1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InternetGateClientForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.ig_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
