/*
 * Collects a numeric password on the OSD from remote keys: digits are appended, Left deletes the
 * last one, and OK or Right checks the text with the parent control. A wrong entry shows a
 * message, locks input and starts a one-second timer that hides the OSD password window. On close,
 * a correct entry switches to the helper's m_NewChannel. Otherwise the code zaps away, to the
 * portal HD channel when the current one is an HD relay, or by a default channel ID.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex
{
    partial class OSDPasswordForm : ElmeVex.OsdFormBase
    {

        #region ctro
        public OSDPasswordForm(OSDWindowHelper_OSDPasswordForm helper)
        {
            components = null;

            m_helper = helper;

            // Required for Windows Form Designer support
            InitializeComponent();
        }
        #endregion

        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool SendRcKey(ProgDvb.EKeys key)
        {
            // After a wrong attempt input stays locked, so every key is refused until the window
            // hides.
            if (NumberTextBox.Enabled == false) return false;

            switch (key)
            {
                case ProgDvb.EKeys.VK_0:
                case ProgDvb.EKeys.VK_1:
                case ProgDvb.EKeys.VK_2:
                case ProgDvb.EKeys.VK_3:
                case ProgDvb.EKeys.VK_4:
                case ProgDvb.EKeys.VK_5:
                case ProgDvb.EKeys.VK_6:
                case ProgDvb.EKeys.VK_7:
                case ProgDvb.EKeys.VK_8:
                case ProgDvb.EKeys.VK_9:

                    // The key's enum value is converted to its integer and appended as text before
                    // the OSD is redrawn.
                    NumberTextBox.Text = NumberTextBox.Text + ((int)key).ToString();

                    RaiseDrawOSD();

                    break;
                case ProgDvb.EKeys.VK_LEFT:
                    if (NumberTextBox.Text.Length > 0)
                    {
                        NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);
                        RaiseDrawOSD();
                    }
                    break;
                case ProgDvb.EKeys.VK_OK:
                case ProgDvb.EKeys.VK_RIGHT:
                    if (GlobalObjectsHolder._m.m_ParentControl.CheckPassword(NumberTextBox.Text))
                    {
                        // Success only returns true; the channel switch happens in the FormClosed
                        // handler, which checks the password again.
                        return true;
                    }
                    TextLabel1.Text = MultiLanguage.Strings.GetString("incorrectpassword?");
                    NumberTextBox.Enabled = false;
                    timer1.Enabled = true;
                    return false;
            }
            return false;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (NumberTextBox.Enabled == false)
            {
                ProgDvb.manager.osdPassword.Hide();
            }
        }

        private void OSDPasswordForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Closing with empty or wrong text takes the same path as a failed attempt, since the
            // password is checked again here.
            if (NumberTextBox.Enabled == false || GlobalObjectsHolder._m.m_ParentControl.CheckPassword(NumberTextBox.Text) == false)
            {
                if (ProgDvbManager._m.IsCurrentChannelHDRelay())
                {
                   ProgDvbManager._m.SetPortalHDChannelByTerestrialID(1);
                }
                else
                {
                    ProgDvbPublic._m.OnChannelChangeByID(new ProgDvb.ChannelUniqueID(), ProgDvb.ZappingMode.zmFromNext);
                }
            }
            else
            {
                ProgDvbPublic._m.OnChannelChangeByID(m_helper.m_NewChannel, ProgDvb.ZappingMode.zmFromNext);
            }
        }

        #region | Component Designer generated code |
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates components so the one-second timer is owned by it and released in Dispose.
        /// </summary>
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
            this.Name = "OSDPasswordForm";
            this.Left = 235;
            this.Top = 230;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDPasswordForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
