/*
 * An on-screen password prompt driven by remote-control keys: digits build up the text in
 * NumberTextBox, RED deletes the last digit, and OK or GREEN checks the text with
 * AccountMgr.CheckAccountPassword. A wrong password disables input and starts a one-second timer
 * whose tick hides the prompt. When the form closes, the state of NumberTextBox decides the
 * outcome: if it is still enabled and holds an accepted password, the channel held by the helper
 * is tuned; otherwise a recording is stopped or a default channel position is tuned. The helper
 * class creates the form and passes itself in, so the form can read the pending channel.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DaldeRix.Skins;
using ProgDvbNet.Win;
using EngineApiWrapper;

namespace ElmeVex
{
    /// <summary>
    /// OSDForm : 显示OSD窗口
    /// </summary>
    internal partial class OSDPasswordForm : OSDForm
    {
        #region methods
        public override bool IsDialogWnd()
        {
            return true;
        }
        #endregion

        public override bool SendRcKey(ElmeVex.Win.WinForm.EKeys key)
        {
            // Once a wrong password has disabled the box, every key is ignored until the prompt is
            // hidden.
            if (!NumberTextBox.Enabled)
            {
                return false;
            }

            switch (key)
            {
                case ElmeVex.Win.WinForm.EKeys.NUMBER_0:		//0
                case ElmeVex.Win.WinForm.EKeys.NUMBER_1:		//1
                case ElmeVex.Win.WinForm.EKeys.NUMBER_2:		//2
                case ElmeVex.Win.WinForm.EKeys.NUMBER_3:		//3
                case ElmeVex.Win.WinForm.EKeys.NUMBER_4:		//4
                case ElmeVex.Win.WinForm.EKeys.NUMBER_5:		//5
                case ElmeVex.Win.WinForm.EKeys.NUMBER_6:		//6
                case ElmeVex.Win.WinForm.EKeys.NUMBER_7:		//7
                case ElmeVex.Win.WinForm.EKeys.NUMBER_8:		//8
                case ElmeVex.Win.WinForm.EKeys.NUMBER_9:		//9
                    // Appends the key's underlying integer, so the typed digits match only if each
                    // NUMBER_n has the value n.
                    NumberTextBox.Text += ((int)key).ToString();
                    this.RaiseDrawOSD();
                    break;

                case ElmeVex.Win.WinForm.EKeys.RED:		//remove last char
                    // On empty text the key does nothing and no redraw is raised.
                    if (NumberTextBox.Text.Length > 0)
                    {
                        NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);
                        this.RaiseDrawOSD();
                    }

                    break;

                case ElmeVex.Win.WinForm.EKeys.OK:
                case ElmeVex.Win.WinForm.EKeys.GREEN:
                    if (ProgDvbClass.AccountMgr.CheckAccountPassword(NumberTextBox.Text))
                    {
                        return true;
                    }
                    // Disabling the box marks the failure for the later timer tick and for the
                    // FormClosed handler.
                    TextLabel1.Text = Localizer.Strings.GetString("CHANGE_PSW_OLD_INPUT_INCORRECT");
                    NumberTextBox.Enabled = false;
                    timer1.Enabled = true;
                    return false;
            }

            return false;
        }

        #region timer
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Runs about every 1000 ms once a failed check has enabled the timer.
            if (!NumberTextBox.Enabled)
            {
                ElmeVex.Win.WinForm.manager.osdPassword.Hide();
            }
        }

        private void OSDPasswordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Enabled is tested first, so after a failure the password is not checked again and
            // the else branch runs.
            if (NumberTextBox.Enabled && ProgDvbClass.AccountMgr.CheckAccountPassword(NumberTextBox.Text))
            {
                ProgDvbClass.MainForm.OnChannelChangeByID(m_helper.m_NewChannel, TunningParam.current);
            }
            else
            {
                if (ProgDvbClass.RecordMgr.IsRecording())
                {
                    // While recording, the recording is stopped instead of changing channel.
                    ProgDvbClass.RecordMgr.RecordStop(1);
                }
                else
                {
                    ProgDvbClass.MainForm.OnChannelChangeByID(new ChannelPosition(), TunningParam.current);
                }
            }
        }
        #endregion

        #region InitializeComponent
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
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
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDPasswordForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public OSDPasswordForm(OSDWindowHelper_OSDPasswordForm helper)
            : base()
        {
            // Stored before InitializeComponent so the helper is available to the FormClosed
            // handler.
            m_helper = helper;
            InitializeComponent();
        }

    }

    class OSDWindowHelper_OSDPasswordForm : OSDWindowHerlper
    {

        #region IOSDWindowHelper Members

        public override string GetName()
        {
            return "OSDPasswordForm";  //如果不该则添加方式时需修改
        }

        public override bool CreateForm()
        {
            // Passes the helper to the form, which reads m_NewChannel from it when it closes.
            m_Form = new OSDPasswordForm(this);
            return true;
        }
        #endregion
    }
}
