/*
 * Shows an on-screen reminder that counts down to an automatic channel switch, driven by a remote
 * control. A one-second timer refreshes the clock label, formats m_Message with the seconds left
 * and asks for a redraw. The host's IsRequestClose poll computes the same countdown from
 * m_StartTime; once it turns negative, it queues the switch to the reminder's channel and reports
 * that the window should close. Remote keys move focus or click the focused button, and OK queues
 * the same switch at once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DaldeRix.Skins;

namespace ElmeVex
{
    public partial class OSDEpgReminderForm : OSDForm
    {
        #region OSD Window

        private System.Windows.Forms.Timer timer1;
        private SkinLabel skinLabel2;
        private SkinLabel MessageLabel;
        private SkinLabel ChannelCaptioLabel;
        private SkinLabel EpgTextSkinLabel1;
        private SkinLabel ChannelskinLabel3;
        private SkinLabel NowTimeValueSkinLabel3;
        private SkinButton OKButton;
        private SkinButton MyCancelButton;
        
        protected override void Dispose(bool disposing)
        {

            // Components are released only on explicit disposal, which stops and frees timer1.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Owns timer1 so that Dispose releases it together with the form.
        /// </summary>
        private IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDEpgReminderForm));
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.ChannelCaptioLabel = new DaldeRix.Skins.SkinLabel();
            this.EpgTextSkinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.MessageLabel = new DaldeRix.Skins.SkinLabel();
            this.ChannelskinLabel3 = new DaldeRix.Skins.SkinLabel();
            this.OKButton = new DaldeRix.Skins.SkinButton();
            this.MyCancelButton = new DaldeRix.Skins.SkinButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.NowTimeValueSkinLabel3 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // ChannelCaptioLabel
            // 
            this.ChannelCaptioLabel.AutoEllipsis = true;
            this.ChannelCaptioLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ChannelCaptioLabel, "ChannelCaptioLabel");
            this.ChannelCaptioLabel.Name = "ChannelCaptioLabel";
            // 
            // EpgTextSkinLabel1
            // 
            this.EpgTextSkinLabel1.AutoEllipsis = true;
            this.EpgTextSkinLabel1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.EpgTextSkinLabel1, "EpgTextSkinLabel1");
            this.EpgTextSkinLabel1.Name = "EpgTextSkinLabel1";
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoEllipsis = true;
            resources.ApplyResources(this.MessageLabel, "MessageLabel");
            this.MessageLabel.BackColor = System.Drawing.Color.Transparent;
            this.MessageLabel.Name = "MessageLabel";
            // 
            // ChannelskinLabel3
            // 
            resources.ApplyResources(this.ChannelskinLabel3, "ChannelskinLabel3");
            this.ChannelskinLabel3.BackColor = System.Drawing.Color.Transparent;
            this.ChannelskinLabel3.Name = "ChannelskinLabel3";
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // MyCancelButton
            // 
            resources.ApplyResources(this.MyCancelButton, "MyCancelButton");
            this.MyCancelButton.Name = "MyCancelButton";
            this.MyCancelButton.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // NowTimeValueSkinLabel3
            // 
            this.NowTimeValueSkinLabel3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.NowTimeValueSkinLabel3, "NowTimeValueSkinLabel3");
            this.NowTimeValueSkinLabel3.Name = "NowTimeValueSkinLabel3";
            // 
            // OSDEpgReminderForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ElmeVex.Properties.Resources.MessageBoarder5;
            this.Controls.Add(this.NowTimeValueSkinLabel3);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.MyCancelButton);
            this.Controls.Add(this.ChannelskinLabel3);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.EpgTextSkinLabel1);
            this.Controls.Add(this.ChannelCaptioLabel);
            this.Controls.Add(this.skinLabel2);
            this.Left = 25;
            this.Name = "OSDEpgReminderForm";
            this.Top = 360;
            this.Shown += new System.EventHandler(this.OSDEpgReminderForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Focus starts on OKButton, so a return key pressed straight away clicks OK and switches
        /// the channel.
        /// </summary>
        public OSDEpgReminderForm()
        {
            // 
            // Required for Windows Form Designer support
            // 
            InitializeComponent();

            //
            // Specific for Remote Control keys
            //
            ActiveControl = OKButton;
        }

        public override bool IsDialogWnd()
        {
            return true;
        }

        /**
         * Gestion des Key RC pour le formulaire
         */
        public override bool SendRcKey(EKeys key)
        {
            // Only the return key reports the key as handled; the arrow keys move focus but still
            // return false.
            switch (key)
            {
                case EKeys.VK_RETURN:
                    // Only when nothing has focus: walk forward to the first enabled tab-stop control so
                    // the key still clicks something; the loop never ends if no control is
                    // enabled.
                    if (ActiveControl == null)
                    {
                        ActiveControl = GetNextControl(ActiveControl, true);
                    
                        // the next control may be uninitialized or disabled
                        while (ActiveControl == null || ActiveControl.Enabled ==false || ActiveControl.TabStop == false)
                        {
                            ActiveControl = GetNextControl(ActiveControl,true);
                        }
                    }

                    if (ActiveControl != null)
                    {
                        ((Button)ActiveControl).PerformClick();
                    }
                    return true;

                case EKeys.VK_UP:
                case EKeys.VK_LEFT:
                    // Up and left walk backwards through the tab order, and the loop skips null,
                    // disabled and non-tab-stop results.
                    ActiveControl = GetNextControl(ActiveControl,false);
                                           
                        // the next control may be uninitialized or disabled
                        while (ActiveControl == null || ActiveControl.Enabled == false || ActiveControl.TabStop == false)
                        {
                            ActiveControl = GetNextControl(ActiveControl, false);
                        }
                    break;
                case EKeys.VK_DOWN:
                case EKeys.VK_RIGHT:
                    ActiveControl = GetNextControl(ActiveControl, true);

                    // the next control may be uninitialized or disabled
                    while (ActiveControl == null || ActiveControl.Enabled == false || ActiveControl.TabStop == false)
                    {
                        ActiveControl = GetNextControl(ActiveControl, true);
                    }
                    break;
            }
            return false;
        }
        #endregion

        private void timer1_Tick(object sender, EventArgs e)
        {
            TimeSpan span = DateTime.Now - m_StartTime;
            // Seconds left, truncated toward zero. With a setting of 30 and 12.4 s elapsed, this
            // is (int)17.6 = 17. At 30.5 s elapsed, (int)(-0.5) is still 0, so the value first
            // goes negative a full second after the setting.
            int visible_delay = (int)(API.m_SleepTimer.GetInt32Value() - span.TotalSeconds);

            if (visible_delay >= 0)
            {
                // get now date
                DateTime pDateTimeNow = DateTime.Now;
                // The fields are not zero-padded, so 09:05:03 shows as 9:5:3.
                NowTimeValueSkinLabel3.Text = String.Format("{0}:{1}:{2}",
                                                            pDateTimeNow.Hour,
                                                            pDateTimeNow.Minute,
                                                            pDateTimeNow.Second);

                // m_Message is a format string whose {0} receives the remaining seconds.
                MessageLabel.Text = String.Format(m_Message, visible_delay);


                RaiseDrawOSD();
            }
        }
        /**
         * Request Close
         */
        public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            // Uses the caller's now, with the same truncation as timer1_Tick, so the label shows 0
            // before this returns true.
            TimeSpan span = now - m_StartTime;
            int visible_delay = (int)(API.m_SleepTimer.GetInt32Value() - span.TotalSeconds);

            // Execute action
            if (visible_delay < 0)
            {
                // Queues the switch to the reminder's channel in the same call that asks for the
                // close.
                API.m_pInterfaceApi.ActionList_SetChannel(new CNetworkChannel(g_ReminderParams.m_pChannel));
            }
            return visible_delay < 0;
        }

        public string TextWithTime(DateTime UtcStart, string text) 
        {
            // DateTime.MinValue means no start time and gives an empty string.
            if (UtcStart == DateTime.MinValue)
                return "";

            DateTime LocalStart = UtcStart.ToLocalTime();
            // The start is converted to local time with a padded hour and minute, giving for
            // example "09:05 - text".
            return String.Format("{0:D2}:{1:D2} - {2}", LocalStart.Hour, LocalStart.Minute, text);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Queues the same channel switch as an expired countdown, without waiting for it.
            API.m_pInterfaceApi.ActionList_SetChannel(new CNetworkChannel(g_ReminderParams.m_pChannel));
        }
    }
}
