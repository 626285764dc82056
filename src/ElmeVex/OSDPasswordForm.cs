/*
 * Asks for a numeric password when access to a channel or program is limited. Digit keys build the
 * password while the label shows one asterisk for each, Left erases the last digit, and OK checks
 * it with the parental control. On success the stored callback runs once and the stored channel is
 * switched to. On failure input is locked and a one-second timer hides the window. FormClosed
 * switches to the stored channel if input is still enabled and the password checks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CPC.Actions;

namespace ElmeVex
{
    /// <summary>
    /// Пароль диалог
    /// </summary>
    internal class OSDPasswordForm : BaseOsdForm
    {
		/// <summary>
		/// Может быть необходимо запомнить номер канала, в случае успешно
		/// введенного пароля.
		/// </summary>
		public static BaseTypes.ChannelID g_ParentPasswordChannelID;

		/// <summary>
		/// Channel to switch to after a correct password; cleared on OK only when the callback was
		/// also set.
		/// </summary>
		public static CPC.Engines.SetChannelParams g_ParentPasswordTag2;
		/// <summary>
		/// Callback run once on a correct password and then cleared so it cannot fire twice.
		/// </summary>
		public static CPC.Engines.Storage.ParentControlBC.AfterShowAskPasswordDialog g_ParentPasswordTagProc;

        OSDWindowHelper_OSDPasswordForm m_helper;
        DaldeRix.Skins.SkinLabel TextLabel1;
        private DaldeRix.Skins.SkinLabel skinLabel2;
        private DaldeRix.Skins.SkinLabel NumberTextBox;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        public OSDPasswordForm(OSDWindowHelper_OSDPasswordForm helper)
        {
            m_helper = helper;
            InitializeComponent();
        }

        /// <summary>
        /// Отмечаем, что данное окно является диалоговым - не защищенное,
        /// чтобы рцтом или левой мышью не закрывалось
        /// </summary>
        /// <returns></returns>
        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool IsAutoHideMode()
        {
            return false;
        }

        /// <summary>
        /// Digits typed so far; checked only when OK or closing calls SetPassword.
        /// </summary>
        private string m_Password = "";

        public override bool SendRcKey(BaseAction.EOsdKeys key)
        {
            // After a wrong password every key is ignored and false is returned until the timer
            // hides the window.
            if (NumberTextBox.Enabled == false)
                return false;

            switch (key)
            {
                case BaseAction.EOsdKeys.Num0:
                case BaseAction.EOsdKeys.Num1:
                case BaseAction.EOsdKeys.Num2:
                case BaseAction.EOsdKeys.Num3:
                case BaseAction.EOsdKeys.Num4:
                case BaseAction.EOsdKeys.Num5:
                case BaseAction.EOsdKeys.Num6:
                case BaseAction.EOsdKeys.Num7:
                case BaseAction.EOsdKeys.Num8:
                case BaseAction.EOsdKeys.Num9:
                    // Appends the text of the key's enum value while the label gains one asterisk,
                    // so Left can trim one character from each.
                    m_Password += ((int)key).ToString();
                    NumberTextBox.Text += "*";
                    RaiseDrawOSD("num");
                    break;

                case BaseAction.EOsdKeys.Left:
                    // Tests the label rather than m_Password; on an empty entry Left does nothing.
                    if (NumberTextBox.Text.Length > 0)
                    {
                        m_Password = m_Password.Substring(0, m_Password.Length - 1);
                        NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);
                        RaiseDrawOSD("left");
                    }
                    break;

                case BaseAction.EOsdKeys.OK:

                    // если пароль верный, то переходим в форму канала - прожектора
                    if (ChList.ChListOptions.g_ParentControl.SetPassword(m_Password) == true)
                    {
						// The channel switch sits inside this check, so without a callback the
						// channel is not switched here.
						if(g_ParentPasswordTagProc != null)
						{
							g_ParentPasswordTagProc();
							g_ParentPasswordTagProc = null;

							// мы таки переключим аппаратуру на выбранный канал
							if (g_ParentPasswordTag2 != null)
							{
								CPC.Engines.Main.SetCurrentChannel(g_ParentPasswordTag2);
								g_ParentPasswordTag2 = null;
							}
						}

                        // and close dialog
                        return true;
                    }
                    else
                    {
                        // если пароль не верный, тогда показываем что мы ввели неверный пароль
                        TextLabel1.Text = CPC.Loc.g.GetString("Password is incorrect. Access denied");
                        // The disabled label is the wrong-password flag that SendRcKey, the timer
                        // and FormClosed all test.
                        NumberTextBox.Enabled = false;
                        // а через секунду закрываем окно в целом
                        timer1.Enabled = true;
                    }
                    break;

                default:
                    break;
            }
            return false;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Hides through the manager's instance, and only in the wrong-password state; the
            // timer fires every 1000 ms.
            if (NumberTextBox.Enabled == false)
            {
                COSDManager.manager.osdPassword.Hide();
            }
        }

        bool m_closed = false;
        private void OSDPasswordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // чтобы как - то предотвратить повторный вызов этого события
            if (m_closed)
                return;

            // Set before any work so a second FormClosed call returns at once.
            m_closed = true;

            // если пароль верный, то переходим в форму канала - прожектора
            if (NumberTextBox.Enabled == true && g_ParentPasswordTag2 != null && ChList.ChListOptions.g_ParentControl.SetPassword(m_Password) == true)
            {
                CPC.Engines.Main.SetCurrentChannel(g_ParentPasswordTag2);
            }
        }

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
            this.TextLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // TextLabel1
            // 
            this.TextLabel1.AutoSize = true;
            this.TextLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.TextLabel1.ImageOpacity = 0;
            this.TextLabel1.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.TextLabel1.Location = new System.Drawing.Point(5, 30);
            this.TextLabel1.Name = "TextLabel1";
            this.TextLabel1.Size = new System.Drawing.Size(230, 13);
            this.TextLabel1.TabIndex = 1;
            this.TextLabel1.Text = "Access to this channel or the program is limited.";
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel2.ImageOpacity = 0;
            this.skinLabel2.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel2.Location = new System.Drawing.Point(0, 0);
            this.skinLabel2.Name = "skinLabel2";
            this.skinLabel2.Size = new System.Drawing.Size(250, 23);
            this.skinLabel2.TabIndex = 9;
            this.skinLabel2.Text = " Please enter the password";
            this.skinLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NumberTextBox
            // 
            this.NumberTextBox.BackColor = System.Drawing.Color.White;
            this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.NumberTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.NumberTextBox.ImageOpacity = 0;
            this.NumberTextBox.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.NumberTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NumberTextBox.Location = new System.Drawing.Point(10, 50);
            this.NumberTextBox.Name = "NumberTextBox";
            this.NumberTextBox.Size = new System.Drawing.Size(225, 19);
            this.NumberTextBox.TabIndex = 10;
            this.NumberTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OSDPasswordForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(250, 90);
            this.Controls.Add(this.NumberTextBox);
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.TextLabel1);
            this.Left = 235;
            this.Name = "OSDPasswordForm";
            this.Text = "OSDPasswordForm";
            this.Top = 230;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDPasswordForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
