/*
 * Remote-control PIN entry dialog shown on screen. Digit keys build up the entered password, and
 * the label shows one asterisk for each key. OK or Zoom checks the password through the parent
 * control. A rejected entry shows a wrong-password message, disables input and starts the
 * one-second timer, whose tick hides the password OSD. When the form closes, the check runs again:
 * an accepted password switches to the helper's channel, and otherwise PiP is toggled or an empty
 * channel ID is selected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DaldeRix.Skins;

namespace ElmeVex
{
    internal partial class OSDPasswordForm : OSDBaseForm
    {
        protected override void Dispose( bool disposing )
        {
            if(disposing)
                if(components != null) {
                    components.Dispose();
                }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDPasswordForm));
            this.TextLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // TextLabel1
            // 
            resources.ApplyResources(this.TextLabel1, "TextLabel1");
            this.TextLabel1.Name = "TextLabel1";
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // NumberTextBox
            // 
            this.NumberTextBox.BackColor = System.Drawing.Color.White;
            this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.NumberTextBox, "NumberTextBox");
            this.NumberTextBox.Name = "NumberTextBox";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OSDPasswordForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.NumberTextBox);
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.TextLabel1);
            this.Left = 235;
            this.Name = "OSDPasswordForm";
            this.Top = 230;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.form_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public OSDPasswordForm(ElmeVex.OSDWindowHelper_OSDPasswordForm helper)
        {
            // The fields are set before InitializeComponent, so the form starts with an empty
            // password and with the close handler not yet run.
            components = null;
            m_Password = "";
            m_closed = false;
            m_helper = helper;
            InitializeComponent();
        }
        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool SendRcKey(OSD.EKeys key)
        {
            // Once a wrong entry disables the label, every key is ignored and reports false.
            if(!this.NumberTextBox.Enabled)
                return false;
            switch(key) {
                case OSD.EKeys.RC_Key0:
                case OSD.EKeys.RC_Key1:
                case OSD.EKeys.RC_Key2:
                case OSD.EKeys.RC_Key3:
                case OSD.EKeys.RC_Key4:
                case OSD.EKeys.RC_Key5:
                case OSD.EKeys.RC_Key6:
                case OSD.EKeys.RC_Key7:
                case OSD.EKeys.RC_Key8:
                case OSD.EKeys.RC_Key9:
                    // Appends the key's integer enum value as text, while the label gets only a
                    // mask character.
                    m_Password += ((int)key).ToString();
                    this.NumberTextBox.Text = this.NumberTextBox.Text + '*';
                    RaiseDrawOSD();
                    break;
                case OSD.EKeys.RC_Backspace:
                    // The mask length guards against trimming an empty password, and both strings
                    // lose their last character together.
                    if(NumberTextBox.Text.Length > 0) {
                        m_Password = m_Password.Substring(0, m_Password.Length - 1);
                        this.NumberTextBox.Text = this.NumberTextBox.Text.Substring(0, this.NumberTextBox.Text.Length - 1);
                        RaiseDrawOSD();
                    }
                    break;
                case OSD.EKeys.RC_OK:
                case OSD.EKeys.RC_Zoom:
                    // Only an accepted password returns true; a rejected one keeps the form open
                    // with input locked.
                    if(ProgDvbMainForm._m.m_ParentControl.Password(m_Password) == true) {
                        return true;
                    }
                    this.TextLabel1.Text = Strings.GetString("WRONG_PASSWORD");
                    this.NumberTextBox.Enabled = false;
                    this.timer1.Enabled = true;
                    break;
            }//switch key
            return false;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if(this.NumberTextBox.Enabled == false) {
                OSD.manager.osdPassword.Hide();
            }
        }
        private void form_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Stops the close logic from running twice.
            if(m_closed)
                return;
            m_closed = true;
            if(this.NumberTextBox.Enabled == false || ProgDvbMainForm._m.m_ParentControl.Password(m_Password) == false) {

                if(PiPController._m.IsPiPActive() == true) {
                    PiPController._m.OnPiP(1);
                }
                else {
                    EngineManager._m.m_pInterfaceApi.ActionList_SetChannel(new ChannelID(new MinoBex.CChannelID()));
                }

            }
            else {
                EngineManager._m.m_pInterfaceApi.ActionList_SetChannel(new ChannelID(m_helper.m_NewChannel));
            }

        }
    }
}
