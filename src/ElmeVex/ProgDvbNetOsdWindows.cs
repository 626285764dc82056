using DaldeRix.Skins;
using ElmeVex.Actions;
using ProvidersEngine;
using ProvidersEngine.Scheduler;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CPC.Actions;
using static CPC.Loc;
using CPC.Engines;

namespace ElmeVex
{
    public class OSDEpgReminderForm : BaseOsdForm
    {
        private DateTime m_StartTime;

        private string m_Message = null;

        public static SReminderParams g_ReminderParams;

        private System.ComponentModel.IContainer components = null;

        private DaldeRix.Skins.SkinLabel skinLabel2;
        private DaldeRix.Skins.SkinLabel ChannelCaptioLabel;
        private DaldeRix.Skins.SkinLabel EpgTextSkinLabel1;
        private DaldeRix.Skins.SkinLabel MessageLabel;
        private DaldeRix.Skins.SkinLabel ChannelskinLabel3;
        private DaldeRix.Skins.SkinButton OKButton;
        private DaldeRix.Skins.SkinButton MyCancelButton;
        private System.Windows.Forms.Timer timer1;
        private DaldeRix.Skins.SkinLabel NowTimeValueSkinLabel3;

        public OSDEpgReminderForm()
        {
            InitializeComponent();
            ActiveControl = OKButton;


            skinLabel2.Text = CPC.Loc.g.GetString("Reminder");
            ChannelskinLabel3.Text = CPC.Loc.g.GetString("Channel");
            MessageLabel.Text = CPC.Loc.g.GetString("Reminder_TimerText");

            OKButton.Text = CPC.Loc.g.GetString("Button_OK");
            MyCancelButton.Text = CPC.Loc.g.GetString("Button_Cancel");
        }

        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool SendRcKey(BaseAction.EOsdKeys key)
        {
            switch (key)
            {
                case BaseAction.EOsdKeys.OK:
                    {
                        // With nothing focused, the walk starts from the first control in tab
                        // order and takes the first enabled button as the button to press.
                        if (ActiveControl == null)
                        {
                            ActiveControl = GetNextControl(ActiveControl, true);
                            while (!(ActiveControl is Button) || (ActiveControl.Enabled == false))
                                ActiveControl = GetNextControl(ActiveControl, true);
                        }
                        if (ActiveControl != null)
                            ((Button)ActiveControl).PerformClick();

                        return true;
                    }

                case BaseAction.EOsdKeys.Up:
                case BaseAction.EOsdKeys.Left:
                        ActiveControl = GetNextControl(ActiveControl, false);
                        // GetNextControl returns null past either end, and passing null starts
                        // again from the far end, so the walk wraps around. It ends only if some
                        // control is enabled and a tab stop.
                        while (!(ActiveControl != null && ActiveControl.Enabled && ActiveControl.TabStop))
                            ActiveControl = GetNextControl(ActiveControl, false);

                        break;

                case BaseAction.EOsdKeys.Down:
                case BaseAction.EOsdKeys.Right:
                        ActiveControl = GetNextControl(ActiveControl, true);
                        while (!(ActiveControl != null && ActiveControl.Enabled && ActiveControl.TabStop))
                            ActiveControl = GetNextControl(ActiveControl, true);

                        break;

            }

            // Arrow keys only move focus and report false. Only OK reports the key as handled.
            return false;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            TimeSpan ts = DateTime.UtcNow - m_StartTime;
            // The countdown is the sleep timer's delay minus the seconds since the form was shown,
            // cut toward zero. With a delay of 30 and 12.4 s elapsed it shows 17. At 30.5 s it
            // still shows 0, and only from 31 s does it go negative.
            int seconds = (int)(CActionList._m.m_SleepTimer.GetDelayBeforeDoOperationInSeconds() - ts.TotalSeconds);

            // Once the count is negative the label keeps its last value, and IsRequestClose takes
            // over.
            if (seconds >= 0)
            {
                NowTimeValueSkinLabel3.Text = Tools.TimeFormat.ShortTimeStringUtc3(DateTime.UtcNow);

                MessageLabel.Text = string.Format(m_Message, seconds);

                RaiseDrawOSD("timer");
            }
        }

        public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            TimeSpan ts = now - m_StartTime;
            int seconds = (int)(CActionList._m.m_SleepTimer.GetDelayBeforeDoOperationInSeconds() - ts.TotalSeconds);

            // The channel switch is a side effect of the close poll, so it happens on the same
            // call that first reports true.
            if (seconds < 0)
                Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(g_ReminderParams.m_ChannelID, false));    // go to the selected channel

            return (seconds < 0);
        }

        public string TextWithTime(DateTime UtcStart, string text)
        {
            // With no start time the text is left out entirely, not shown without its time.
            if (UtcStart == DateTime.MinValue)
                return "";

            return Tools.TimeFormat.ShortTimeStringUtc(UtcStart) + " " + text;
        }

        private void OSDEpgReminderForm_Shown(object sender, EventArgs e)
        {
            // g_ReminderParams is static and must be set before the form is shown. This handler
            // and the OK click both read it.
            string text = g_ReminderParams.m_Text;
            // The EPG text goes into a single-line label with ellipsis, so line breaks become
            // spaces.
            text = text.Replace("\r\n", " ");
            EpgTextSkinLabel1.Text = TextWithTime(g_ReminderParams.m_UtcStartTime, text);
            ChannelCaptioLabel.Text = UIC.RightSide.Scheduler.DoReminderDlgPanel.GetChannelCaptionIfPossible(g_ReminderParams.m_ChannelID);

            // The label holds the localized format with {0} here. It is kept before the first tick
            // overwrites the label with a number.
            m_Message = MessageLabel.Text;
            // The start time is set before the timer starts and before the direct tick, so the
            // first shown value is already correct.
            m_StartTime = DateTime.UtcNow;
            timer1.Enabled = true;

            GuiSounds.NotificationBeep();
            // The sender and arguments are unused, so a direct call shows the count at once
            // instead of after the first 1000 ms interval.
            timer1_Tick(null, null);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(g_ReminderParams.m_ChannelID, false));    // go to the selected channel
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            skinLabel2 = new DaldeRix.Skins.SkinLabel();
            ChannelCaptioLabel = new DaldeRix.Skins.SkinLabel();
            EpgTextSkinLabel1 = new DaldeRix.Skins.SkinLabel();
            MessageLabel = new DaldeRix.Skins.SkinLabel();
            ChannelskinLabel3 = new DaldeRix.Skins.SkinLabel();
            OKButton = new DaldeRix.Skins.SkinButton();
            MyCancelButton = new DaldeRix.Skins.SkinButton();
            timer1 = new System.Windows.Forms.Timer(components);
            NowTimeValueSkinLabel3 = new DaldeRix.Skins.SkinLabel();
            SuspendLayout();
            // 
            // skinLabel2
            // 
            skinLabel2.BackColor = Color.DeepSkyBlue;
            skinLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            skinLabel2.Font = new Font("Microsoft Sans Serif", 10.25F, FontStyle.Bold);
            skinLabel2.ImageOpacity = 0;
            skinLabel2.ImageStretch = ImageStretchType.HorizontalVertical;
            skinLabel2.ImeMode = ImeMode.NoControl;
            skinLabel2.Location = new Point(0, 0);
            skinLabel2.Name = "skinLabel2";
            skinLabel2.Size = new Size(650, 23);
            skinLabel2.TabIndex = 6;
            skinLabel2.Text = " Reminder";
            skinLabel2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ChannelCaptioLabel
            // 
            ChannelCaptioLabel.AutoEllipsis = true;
            ChannelCaptioLabel.BackColor = Color.Transparent;
            ChannelCaptioLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            ChannelCaptioLabel.ImageOpacity = 0;
            ChannelCaptioLabel.ImageStretch = ImageStretchType.HorizontalVertical;
            ChannelCaptioLabel.ImeMode = ImeMode.NoControl;
            ChannelCaptioLabel.Location = new Point(109, 70);
            ChannelCaptioLabel.Name = "ChannelCaptioLabel";
            ChannelCaptioLabel.Size = new Size(528, 32);
            ChannelCaptioLabel.TabIndex = 7;
            ChannelCaptioLabel.Text = "Channel Caption";
            // 
            // EpgTextSkinLabel1
            // 
            EpgTextSkinLabel1.AutoEllipsis = true;
            EpgTextSkinLabel1.BackColor = Color.Transparent;
            EpgTextSkinLabel1.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular);
            EpgTextSkinLabel1.ImageOpacity = 0;
            EpgTextSkinLabel1.ImageStretch = ImageStretchType.HorizontalVertical;
            EpgTextSkinLabel1.ImeMode = ImeMode.NoControl;
            EpgTextSkinLabel1.Location = new Point(12, 29);
            EpgTextSkinLabel1.Name = "EpgTextSkinLabel1";
            EpgTextSkinLabel1.Size = new Size(626, 32);
            EpgTextSkinLabel1.TabIndex = 8;
            EpgTextSkinLabel1.Text = "Epg Text";
            EpgTextSkinLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // MessageLabel
            // 
            MessageLabel.AutoEllipsis = true;
            MessageLabel.AutoSize = true;
            MessageLabel.BackColor = Color.Transparent;
            MessageLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            MessageLabel.ImageOpacity = 0;
            MessageLabel.ImageStretch = ImageStretchType.HorizontalVertical;
            MessageLabel.ImeMode = ImeMode.NoControl;
            MessageLabel.Location = new Point(12, 99);
            MessageLabel.Name = "MessageLabel";
            MessageLabel.Size = new Size(352, 20);
            MessageLabel.TabIndex = 9;
            MessageLabel.Text = "In {0} seconds the channel will be switched";
            // 
            // ChannelskinLabel3
            // 
            ChannelskinLabel3.AutoSize = true;
            ChannelskinLabel3.BackColor = Color.Transparent;
            ChannelskinLabel3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular);
            ChannelskinLabel3.ImageOpacity = 0;
            ChannelskinLabel3.ImageStretch = ImageStretchType.HorizontalVertical;
            ChannelskinLabel3.ImeMode = ImeMode.NoControl;
            ChannelskinLabel3.Location = new Point(21, 70);
            ChannelskinLabel3.Name = "ChannelskinLabel3";
            ChannelskinLabel3.Size = new Size(76, 20);
            ChannelskinLabel3.TabIndex = 10;
            ChannelskinLabel3.Text = "Channel :";
            // 
            // OKButton
            // 
            OKButton.FlatStyle = FlatStyle.Flat;
            OKButton.Font = new Font("Microsoft Sans Serif", 10.25F, FontStyle.Bold);
            OKButton.ImeMode = ImeMode.NoControl;
            OKButton.Location = new Point(398, 132);
            OKButton.Name = "OKButton";
            OKButton.Size = new Size(117, 27);
            OKButton.TabIndex = 26;
            OKButton.Text = "OK";
            OKButton.UseVisualStyleBackColor = true;
            OKButton.Click += new EventHandler(OKButton_Click);
            // 
            // MyCancelButton
            // 
            MyCancelButton.FlatStyle = FlatStyle.Flat;
            MyCancelButton.Font = new Font("Microsoft Sans Serif", 10.25F, FontStyle.Bold);
            MyCancelButton.ImeMode = ImeMode.NoControl;
            MyCancelButton.Location = new Point(521, 132);
            MyCancelButton.Name = "MyCancelButton";
            MyCancelButton.Size = new Size(117, 27);
            MyCancelButton.TabIndex = 25;
            MyCancelButton.Text = "Cancel";
            MyCancelButton.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // NowTimeValueSkinLabel3
            // 
            NowTimeValueSkinLabel3.BackColor = Color.Transparent;
            NowTimeValueSkinLabel3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            NowTimeValueSkinLabel3.ImageOpacity = 0;
            NowTimeValueSkinLabel3.ImageStretch = ImageStretchType.HorizontalVertical;
            NowTimeValueSkinLabel3.ImeMode = ImeMode.NoControl;
            NowTimeValueSkinLabel3.Location = new Point(12, 132);
            NowTimeValueSkinLabel3.Name = "NowTimeValueSkinLabel3";
            NowTimeValueSkinLabel3.Size = new Size(85, 20);
            NowTimeValueSkinLabel3.TabIndex = 27;
            NowTimeValueSkinLabel3.Text = "00:00:00";
            // 
            // OSDEpgReminderForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = ElmeVex.Properties.Resources.bg_remnder;
            ClientSize = new Size(650, 171);
            Controls.Add(NowTimeValueSkinLabel3);
            Controls.Add(OKButton);
            Controls.Add(MyCancelButton);
            Controls.Add(ChannelskinLabel3);
            Controls.Add(MessageLabel);
            Controls.Add(EpgTextSkinLabel1);
            Controls.Add(ChannelCaptioLabel);
            Controls.Add(skinLabel2);
            Left = 25;
            Name = "OSDEpgReminderForm";
            Text = "OSDEpgReminderForm";
            Top = 360;
            Shown += new EventHandler(OSDEpgReminderForm_Shown);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }

    class OSDWindowHelper_OSDEpgReminderForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDEpgReminderForm";
        }

        public override bool CreateForm()
        {
            this.m_Form = new OSDEpgReminderForm();
            return true;
        }

        /// <summary>
        /// Only OK and the four arrows are routed to this form.
        /// </summary>
        public override bool IsNeedThisKey(BaseAction.EOsdKeys key)
        {
            switch (key)
            {
                case BaseAction.EOsdKeys.OK:
                case BaseAction.EOsdKeys.Up:
                case BaseAction.EOsdKeys.Down:
                case BaseAction.EOsdKeys.Left:
                case BaseAction.EOsdKeys.Right:
                    return true;
            }

            return false;
        }

    }

    public class OSDExitConfirmationForm : BaseOsdForm
    {
        private DateTime m_StartTime;

        private string m_Message = null;

        private System.ComponentModel.IContainer components = null;
        private DaldeRix.Skins.SkinLabel MessageLabel;
        private System.Windows.Forms.Timer timer1;
        private DaldeRix.Skins.SkinLabel skinLabel1;
        private DaldeRix.Skins.SkinLabel skinLabel2;

        public OSDExitConfirmationForm()
        {
            InitializeComponent();
        }

        public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            TimeSpan ts = now - m_StartTime;
            int seconds = (int)(CActionList._m.m_SleepTimer.GetDelayBeforeDoOperationInSeconds() - ts.TotalSeconds);

            // The sleep operation starts from the close poll once the count has passed zero, on
            // the same call that first returns true.
            if (seconds < 0)
                CActionList._m.m_SleepTimer.DoSleepEventAfterMsg();      // start the sleep event

            return (seconds < 0);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            TimeSpan ts = DateTime.UtcNow - m_StartTime;
            int seconds = (int)(CActionList._m.m_SleepTimer.GetDelayBeforeDoOperationInSeconds() - ts.TotalSeconds);

            if (seconds >= 0)
            {
                MessageLabel.Text = string.Format(m_Message, seconds);
                
                RaiseDrawOSD("timer");
            }
        }

        private void OSDExitConfirmationForm_Shown(object sender, EventArgs e)
        {
            skinLabel2.Text = CPC.Loc.g.GetString("EPG_Warning");
            MessageLabel.Text = CPC.Loc.g.GetString("SleeptimerDlg1");
            skinLabel1.Text = CPC.Loc.g.GetString("SleeptimerDlg2");
            
            // The localized text must contain {0}, because every tick formats it with the
            // remaining seconds.
            m_Message = MessageLabel.Text;
            m_StartTime = DateTime.UtcNow;
            timer1.Enabled = true;
            GuiSounds.NotificationBeep();
            timer1_Tick(null, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MessageLabel = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoSize = true;
            this.MessageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.MessageLabel.ImageOpacity = 0;
            this.MessageLabel.ImageStretch = DaldeRix.Skins.ImageStretchType.HorizontalVertical;
            this.MessageLabel.Location = new System.Drawing.Point(12, 36);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(433, 24);
            this.MessageLabel.TabIndex = 0;
            this.MessageLabel.Text = "The application will be closed in {0} seconds.";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // skinLabel1
            // 
            this.skinLabel1.AutoSize = true;
            this.skinLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel1.ImageOpacity = 0;
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.HorizontalVertical;
            this.skinLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel1.Location = new System.Drawing.Point(12, 60);
            this.skinLabel1.Name = "skinLabel1";
            this.skinLabel1.Size = new System.Drawing.Size(331, 24);
            this.skinLabel1.TabIndex = 1;
            this.skinLabel1.Text = "Press any button for cancel of exit.";
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel2.ImageOpacity = 0;
            this.skinLabel2.ImageStretch = DaldeRix.Skins.ImageStretchType.HorizontalVertical;
            this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel2.Location = new System.Drawing.Point(0, 0);
            this.skinLabel2.Name = "skinLabel2";
            this.skinLabel2.Size = new System.Drawing.Size(520, 23);
            this.skinLabel2.TabIndex = 5;
            this.skinLabel2.Text = " Warning";
            this.skinLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OSDExitConfirmationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 108);
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.MessageLabel);
            this.Left = 100;
            this.Name = "OSDExitConfirmationForm";
            this.Text = "OSDExitConfirmationForm";
            this.Top = 150;
            this.Shown += new System.EventHandler(this.OSDExitConfirmationForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

#if DUPLICATE // built from src/ElmeVex/OSDWindowHelper_OSDExitConfirmationForm.cs
    class OSDWindowHelper_OSDExitConfirmationForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDExitConfirmation";
        }

        public override bool CreateForm()
        {
            this.m_Form = new OSDExitConfirmationForm();
            return true;
        }
    }
#endif
}
