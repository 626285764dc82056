/*
 * Defines on-screen-display forms and the helper classes that create them by name. Each helper
 * reports its name through GetName, builds its form into m_Form in CreateForm and, if it overrides
 * IsNeedThisKey, says which keys its form takes. The channel-caption form fills its labels from
 * the current channel and the current and next EPG events. Its helper delays the caption after a
 * channel change by keeping the change time in m_LastChannelChange, where DateTime.MinValue means
 * nothing is pending. ShowIfDelayElapsed and ShowPendingCaption later read and clear that time.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ElmeVex;

using EngineApiWrapper;
using ProgDvbNet.Win;

namespace ElmeVex
{
    #region OSDTimeshiftForm

    public partial class OSDTimeshiftForm : CVideoForm
    {
        protected override void Dispose(bool disposing)
        {
            // Releases the designer-created components, including timer1, only on an explicit
            // dispose and not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(545, 26);
            this.timeshiftTrackBar1 = new DaldeRix.Skins.TimeshiftTrackBar();
            this.ClockLabel = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timeshiftTrackBar1
            // 
            this.timeshiftTrackBar1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.timeshiftTrackBar1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.timeshiftTrackBar1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.timeshiftTrackBar1.BufferBorderColor = System.Drawing.Color.Empty;
            this.timeshiftTrackBar1.BufferLevel = 0D;
            this.timeshiftTrackBar1.Location = new System.Drawing.Point(3, 2);
            this.timeshiftTrackBar1.Name = "timeshiftTrackBar1";
            this.timeshiftTrackBar1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.timeshiftTrackBar1.Size = new System.Drawing.Size(545, 26);
            this.timeshiftTrackBar1.SkinRegions = skinRegionCollection1;
            this.timeshiftTrackBar1.TabIndex = 0;
            this.timeshiftTrackBar1.Value = 0D;
            this.timeshiftTrackBar1.ValueStep = 1D;
            // 
            // ClockLabel
            // 
            this.ClockLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            this.ClockLabel.Font = new System.Drawing.Font("Tahoma", 12.25F, System.Drawing.FontStyle.Bold);
            this.ClockLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ClockLabel.Location = new System.Drawing.Point(554, 2);
            this.ClockLabel.Name = "ClockLabel";
            this.ClockLabel.Size = new System.Drawing.Size(83, 26);
            this.ClockLabel.TabIndex = 9;
            this.ClockLabel.Text = "13:00";
            this.ClockLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OSDTimeshiftForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(640, 31);
            this.Controls.Add(this.ClockLabel);
            this.Controls.Add(this.timeshiftTrackBar1);
            this.Left = 40;
            this.Name = "OSDTimeshiftForm";
            this.Text = "OSDTimeshiftForm";
            this.Top = 490;
            this.Load += new System.EventHandler(this.OSDTimeshiftForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        public OSDTimeshiftForm()
        {
            InitializeComponent();
        }
        void OSDTimeshiftForm_Load(object sender, EventArgs e)
        {
            // In editor mode the timer is left disabled, so timer1_Tick never runs while the form
            // is being designed.
            if (CVideoForm.m_bInEditorMode) return;
            timer1.Enabled = true;
        }

    }


    internal class OSDWindowHelper_OSDTimeshiftForm : EngineApiWrapper.OSDBaseForm.OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDTimeshiftForm";
        }
        public override bool CreateForm()
        {
            // The editor gets a form no matter which main-window mode is set.
            if (CVideoForm.m_bInEditorMode)
            {
                m_Form = new OSDTimeshiftForm();
                return true;
            }

            // Returning false leaves m_Form unassigned by this call, so no timeshift bar is built
            // in video-explorer mode.
            if (CMainWindow._m.m_pInterfaceApi.ActionList_GetMainWindowMode() == EMainFormMode.MWM_VideoExplorer)
                return false;

            m_Form = new OSDTimeshiftForm();
            return true;
        }
    }


    #endregion OSDTimeshiftForm



    #region OSDPasswordForm

    internal class OSDWindowHelper_OSDPasswordForm : EngineApiWrapper.OSDBaseForm.OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDPasswordForm";
        }
        public override bool CreateForm()
        {
            m_Form = new OSDPasswordForm(this);
            return true;
        }

        #region Optional member functions

        public override bool IsNeedThisKey(EngineApiWrapper.OSDBaseForm.Input.EKeys key)
        {
            // Accepts three iDive keys plus every enum value from zero through key9.
            return key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDive3D ||
                key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDiveImage ||
                key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDiveAudio ||
                (key >= 0 && key <= EngineApiWrapper.OSDBaseForm.Input.EKeys.key9) ;
        }

        #endregion Optional member functions
    }

    #endregion OSDPasswordForm


    #region OSDChannelCaptionForm

    public partial class OSDChannelCaptionForm : CVideoForm
    {
        #region Static members

        /// <summary>
        /// Runs once, before the type is first used, so every caption form shares one reader
        /// status, no channel status yet and a zero buffer level.
        /// </summary>
        static OSDChannelCaptionForm()
        {
            m_TsStatus = new MediaRouter.MediaPortal.MyTsReaderStatus(true);
            m_MediaChannelStatus = null;
            m_TsBufferLevel = 0.0;
        }

        #endregion Static members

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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDChannelCaptionForm));
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection2 = new DaldeRix.Skins.SkinRegionCollection(450, 12);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection3 = new DaldeRix.Skins.SkinRegionCollection(450, 12);
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection4 = new DaldeRix.Skins.SkinRegionCollection(334, 10);
            this.EPGLineNowLabel = new DaldeRix.Skins.SkinLabel();
            this.EPGLineNextLabel = new DaldeRix.Skins.SkinLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.QualityProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.LevelProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.ChannelNumberLabel = new DaldeRix.Skins.SkinLabel();
            this.ChannelCaptioLabel = new DaldeRix.Skins.SkinLabel();
            this.ClockLabel = new DaldeRix.Skins.SkinLabel();
            this.ChannelLogo = new DaldeRix.Skins.SkinLabel();
            this.ChannelTypeLabel = new DaldeRix.Skins.SkinLabel();
            this.ChannelCryptedIcon = new DaldeRix.Skins.SkinLabel();
            this.CurrentEventTimLabel = new DaldeRix.Skins.SkinLabel();
            this.NextEventTimLabel = new DaldeRix.Skins.SkinLabel();
            this.CurrentEventProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.SignalLevelValueLabel = new DaldeRix.Skins.SkinLabel();
            this.SignalQualityValueLabel = new DaldeRix.Skins.SkinLabel();
            this.AudioInformationLabel = new DaldeRix.Skins.SkinLabel();
            this.VideoInformationLabel = new DaldeRix.Skins.SkinLabel();
            this.TeletextIcon = new DaldeRix.Skins.SkinLabel();
            this.SubtitlesIcon = new DaldeRix.Skins.SkinLabel();
            this.AudioPlusIcon = new DaldeRix.Skins.SkinLabel();
            this.TransponderInformationLabel = new DaldeRix.Skins.SkinLabel();
            this.TV3DIcon = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // EPGLineNowLabel
            // 
            this.EPGLineNowLabel.AutoEllipsis = true;
            this.EPGLineNowLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            resources.ApplyResources(this.EPGLineNowLabel, "EPGLineNowLabel");
            this.EPGLineNowLabel.Name = "EPGLineNowLabel";
            // 
            // EPGLineNextLabel
            // 
            this.EPGLineNextLabel.AutoEllipsis = true;
            this.EPGLineNextLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            resources.ApplyResources(this.EPGLineNextLabel, "EPGLineNextLabel");
            this.EPGLineNextLabel.Name = "EPGLineNextLabel";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // QualityProgressBar
            // 
            resources.ApplyResources(this.QualityProgressBar, "QualityProgressBar");
            this.QualityProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.QualityProgressBar.Maximum = 100;
            this.QualityProgressBar.Minimum = 0;
            this.QualityProgressBar.Name = "QualityProgressBar";
            this.QualityProgressBar.ShowText = true;
            this.QualityProgressBar.SkinRegions = skinRegionCollection2;
            this.QualityProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Mode1;
            this.QualityProgressBar.TabStop = false;
            this.QualityProgressBar.Value = 0;
            // 
            // LevelProgressBar
            // 
            resources.ApplyResources(this.LevelProgressBar, "LevelProgressBar");
            this.LevelProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.LevelProgressBar.Maximum = 100;
            this.LevelProgressBar.Minimum = 0;
            this.LevelProgressBar.Name = "LevelProgressBar";
            this.LevelProgressBar.ShowText = true;
            this.LevelProgressBar.SkinRegions = skinRegionCollection3;
            this.LevelProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Mode1;
            this.LevelProgressBar.TabStop = false;
            this.LevelProgressBar.Value = 0;
            // 
            // ChannelNumberLabel
            // 
            this.ChannelNumberLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            resources.ApplyResources(this.ChannelNumberLabel, "ChannelNumberLabel");
            this.ChannelNumberLabel.Name = "ChannelNumberLabel";
            // 
            // ChannelCaptioLabel
            // 
            this.ChannelCaptioLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            resources.ApplyResources(this.ChannelCaptioLabel, "ChannelCaptioLabel");
            this.ChannelCaptioLabel.Name = "ChannelCaptioLabel";
            // 
            // ClockLabel
            // 
            this.ClockLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(181)))), ((int)(((byte)(231)))));
            resources.ApplyResources(this.ClockLabel, "ClockLabel");
            this.ClockLabel.Name = "ClockLabel";
            // 
            // ChannelLogo
            // 
            this.ChannelLogo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ChannelLogo, "ChannelLogo");
            this.ChannelLogo.Name = "ChannelLogo";
            // 
            // ChannelTypeLabel
            // 
            resources.ApplyResources(this.ChannelTypeLabel, "ChannelTypeLabel");
            this.ChannelTypeLabel.Name = "ChannelTypeLabel";
            // 
            // ChannelCryptedIcon
            // 
            resources.ApplyResources(this.ChannelCryptedIcon, "ChannelCryptedIcon");
            this.ChannelCryptedIcon.Name = "ChannelCryptedIcon";
            // 
            // CurrentEventTimLabel
            // 
            this.CurrentEventTimLabel.AutoEllipsis = true;
            resources.ApplyResources(this.CurrentEventTimLabel, "CurrentEventTimLabel");
            this.CurrentEventTimLabel.Name = "CurrentEventTimLabel";
            // 
            // NextEventTimLabel
            // 
            this.NextEventTimLabel.AutoEllipsis = true;
            resources.ApplyResources(this.NextEventTimLabel, "NextEventTimLabel");
            this.NextEventTimLabel.Name = "NextEventTimLabel";
            // 
            // CurrentEventProgressBar
            // 
            resources.ApplyResources(this.CurrentEventProgressBar, "CurrentEventProgressBar");
            this.CurrentEventProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.CurrentEventProgressBar.Maximum = 100;
            this.CurrentEventProgressBar.Minimum = 0;
            this.CurrentEventProgressBar.Name = "CurrentEventProgressBar";
            this.CurrentEventProgressBar.ShowText = true;
            this.CurrentEventProgressBar.SkinRegions = skinRegionCollection4;
            this.CurrentEventProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Mode1;
            this.CurrentEventProgressBar.TabStop = false;
            this.CurrentEventProgressBar.Value = 30;
            // 
            // SignalLevelValueLabel
            // 
            resources.ApplyResources(this.SignalLevelValueLabel, "SignalLevelValueLabel");
            this.SignalLevelValueLabel.Name = "SignalLevelValueLabel";
            // 
            // SignalQualityValueLabel
            // 
            resources.ApplyResources(this.SignalQualityValueLabel, "SignalQualityValueLabel");
            this.SignalQualityValueLabel.Name = "SignalQualityValueLabel";
            // 
            // AudioInformationLabel
            // 
            this.AudioInformationLabel.AutoEllipsis = true;
            resources.ApplyResources(this.AudioInformationLabel, "AudioInformationLabel");
            this.AudioInformationLabel.Name = "AudioInformationLabel";
            // 
            // VideoInformationLabel
            // 
            this.VideoInformationLabel.AutoEllipsis = true;
            resources.ApplyResources(this.VideoInformationLabel, "VideoInformationLabel");
            this.VideoInformationLabel.Name = "VideoInformationLabel";
            // 
            // TeletextIcon
            // 
            resources.ApplyResources(this.TeletextIcon, "TeletextIcon");
            this.TeletextIcon.Name = "TeletextIcon";
            // 
            // SubtitlesIcon
            // 
            resources.ApplyResources(this.SubtitlesIcon, "SubtitlesIcon");
            this.SubtitlesIcon.Name = "SubtitlesIcon";
            // 
            // AudioPlusIcon
            // 
            resources.ApplyResources(this.AudioPlusIcon, "AudioPlusIcon");
            this.AudioPlusIcon.Name = "AudioPlusIcon";
            // 
            // TransponderInformationLabel
            // 
            this.TransponderInformationLabel.AutoEllipsis = true;
            resources.ApplyResources(this.TransponderInformationLabel, "TransponderInformationLabel");
            this.TransponderInformationLabel.Name = "TransponderInformationLabel";
            // 
            // TV3DIcon
            // 
            resources.ApplyResources(this.TV3DIcon, "TV3DIcon");
            this.TV3DIcon.Name = "TV3DIcon";
            // 
            // OSDChannelCaptionForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.TransponderInformationLabel);
            this.Controls.Add(this.AudioPlusIcon);
            this.Controls.Add(this.SubtitlesIcon);
            this.Controls.Add(this.TeletextIcon);
            this.Controls.Add(this.VideoInformationLabel);
            this.Controls.Add(this.AudioInformationLabel);
            this.Controls.Add(this.SignalQualityValueLabel);
            this.Controls.Add(this.SignalLevelValueLabel);
            this.Controls.Add(this.CurrentEventProgressBar);
            this.Controls.Add(this.NextEventTimLabel);
            this.Controls.Add(this.CurrentEventTimLabel);
            this.Controls.Add(this.ChannelCryptedIcon);
            this.Controls.Add(this.ChannelTypeLabel);
            this.Controls.Add(this.ChannelLogo);
            this.Controls.Add(this.ClockLabel);
            this.Controls.Add(this.EPGLineNextLabel);
            this.Controls.Add(this.EPGLineNowLabel);
            this.Controls.Add(this.ChannelNumberLabel);
            this.Controls.Add(this.ChannelCaptioLabel);
            this.Controls.Add(this.QualityProgressBar);
            this.Controls.Add(this.LevelProgressBar);
            this.Controls.Add(this.TV3DIcon);
            this.Left = 35;
            this.Name = "OSDChannelCaptionForm";
            this.Top = 360;
            this.Load += new System.EventHandler(this.OSDChannelCaptionForm_Load);
            this.Skined += new DaldeRix.Skins.SkinedHandler(this.OSDChannelCaptionForm_Skined);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public OSDChannelCaptionForm()
        {
            InitializeComponent();
            // The flag starts false after the designer setup and becomes true only when the Skined
            // event fires.
            m_bNewFields = false;
        }

        #region Optional member functions

        public override bool IsAutoHideMode()
        {
            // Reports auto-hide only while m_FromAction is null.
            return m_FromAction == null;
        }

        #endregion Optional member functions

        public override void UpdateImformation()
        {
            if (CChannelPlayer.CurrentChannel.IsInputService())
            {
                string info = ElmeVex.CChannelPlayer.CurrentChannel.GetCurrentChannelCaption();
                // A null caption becomes an empty string so the label never receives null.
                ChannelCaptioLabel.Text = info != null ? info : "";
                ChannelNumberLabel.Text = "";

                ControlAIV(true);
            }
            else
            {
                global::MediaRouter.MediaPortal.ChannelInfo channel = ElmeVex.CMainWindow.m_pCurrentCommonChannelLink.GetCurrentChannel();
                // With no current channel, the caption falls back to a localized string and the
                // number label is cleared below.
                ChannelCaptioLabel.Text = channel != null ? (string)channel.m_Caption : CLang.LangStr("Channels_NoChannels0");
                // A missing channel or a number of zero or less hides the number; for example, 0
                // shows "" and 12 shows "12".
                ChannelNumberLabel.Text = channel == null || channel.m_nNumber <= 0 ? "" : channel.m_nNumber.ToString();

                ControlAIV(false); 
            }

            // The base update runs only after the caption and number labels have been set.
            base.UpdateImformation();
        }

        void ControlAIV(bool EnableAIV)
        {
            // True clears all EPG text and hides the progress bar; false fills them from the
            // current and next EPG events.
            if (EnableAIV)
            {
                // Disable time processing                
                if (CurrentEventProgressBar.Parent != null)
                    CurrentEventProgressBar.Visible = false;

                if (EPGLineNowLabel.Parent != null)
                    EPGLineNowLabel.Text = "";
                if(NextEventTimLabel.Parent != null)
                    NextEventTimLabel.Text = "";
                if (EPGLineNextLabel.Parent != null)
                    EPGLineNextLabel.Text = "";
                if (CurrentEventTimLabel.Parent != null)
                    CurrentEventTimLabel.Text = "";
            }
            else
            {  
                // Current event

                long percent = 0;

                // A placed time label selects the long form: event text and start info. Otherwise
                // only the title goes into the now label.
                if (CurrentEventTimLabel.Parent != null)
                {
                    EPGLineNowLabel.Text = CVideoWindowList.m_CurrentEpgEvent.m_Text;
                    CurrentEventTimLabel.Text = CVideoWindowList.m_CurrentEpgEvent.GetStartInfo();

                    if (CVideoWindowList.m_CurrentEpgEvent.m_UtcStart != DateTime.MinValue)
                    {
                        TimeSpan ts = CVideoWindowList.m_CurrentEpgEvent.m_Duration;
                        // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole
                        // seconds.
                        long nDuration = ts.Ticks / 10000000;
                        // A zero duration would divide by zero, so percent then stays 0.
                        if (nDuration > 0)
                        {
                            DateTime utcNow = DateTime.UtcNow;
                            ts = utcNow - CVideoWindowList.m_CurrentEpgEvent.m_UtcStart;
                            long nPercent = ts.Ticks / 10000000;
                            // Integer math: 900 seconds elapsed of a 3600-second event gives 900 *
                            // 100 / 3600 = 25.
                            percent = nPercent * 100 / nDuration;
                        }
                    }
                }
                else
                {
                    EPGLineNowLabel.Text = CVideoWindowList.m_CurrentEpgEvent.GetTitle();
                }

                // The bar is shown only when it is placed and the event has a real start time;
                // MinValue marks an event without one.
                CurrentEventProgressBar.Visible = (CurrentEventProgressBar.Parent != null) && (CVideoWindowList.m_CurrentEpgEvent.m_UtcStart != DateTime.MinValue);
                CurrentEventProgressBar.Value = percent;


                // Next event

                if (NextEventTimLabel.Parent != null)
                {
                    // Same choice as for the current event, keyed on whether the next-event time
                    // label has a parent.
                    EPGLineNextLabel.Text = CVideoWindowList.m_NextEpgEvent.m_Text;
                    NextEventTimLabel.Text = CVideoWindowList.m_NextEpgEvent.GetStartInfo();
                }
                else
                {
                    EPGLineNextLabel.Text = CVideoWindowList.m_NextEpgEvent.GetTitle();
                }
            }
        }

        void OSDChannelCaptionForm_Skined(object sender, EventArgs e)
        {
            m_bNewFields = true;
        }
    }


    internal class OSDWindowHelper_OSDNewChannelListForm : EngineApiWrapper.OSDBaseForm.OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDNewChannelListForm";
        }
        public override bool CreateForm()
        {
            m_Form = new OSDNewChannelListForm();
            return true;
        }

        #region Optional member functions

        public override bool IsNeedThisKey(EngineApiWrapper.OSDBaseForm.Input.EKeys key)
        {
            // Like the password helper, but it also takes the iDiveTV and iDiveRadio keys.
            return key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDive3D ||
                key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDiveImage ||
                key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDiveAudio ||
                key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDiveTV ||
                key == EngineApiWrapper.OSDBaseForm.Input.EKeys.iDiveRadio ||
                (key >= 0 && key <= EngineApiWrapper.OSDBaseForm.Input.EKeys.key9);
        }

        #endregion Optional member functions
    }

    #endregion OSDChannelCaptionForm

    #region OSDWindowHelper_ChannelCaption

    internal partial class OSDWindowHelper_ChannelCaption : EngineApiWrapper.OSDBaseForm.OSDWindowHelper
    {
        public void OnChannelChanged()
        {
            // In remote-control navigation mode the caption shows at once, and no change time is
            // recorded, so no delayed show follows.
            if (CMainWindow._m.m_pInterfaceApi.IsRemoteControlNavigationMode())
            {
                WindowsManager.Instance.osdCaption.Show(null);
                return;
            }

            // With a zero delay the caption shows at once, but the change time is still recorded
            // below.
            if (m_osdCaptionDelay == 0)
            {
                WindowsManager.Instance.osdCaption.Show(null);
            }

            m_LastChannelChange = DateTime.Now;
        }

        public void ShowIfDelayElapsed()
        {
            if (CMainWindow._m.m_pInterfaceApi.IsRemoteControlNavigationMode() == false)
            {
                // The delay is split into seconds and milliseconds: 1500 becomes 1 s and 500 ms. A
                // zero delay never passes this test.
                if ((m_LastChannelChange != DateTime.MinValue) &&
                    (m_osdCaptionDelay > 0) &&
                    (DateTime.Now - m_LastChannelChange >= new TimeSpan(0, 0, 0, m_osdCaptionDelay / 1000, m_osdCaptionDelay % 1000)))
                {
                    WindowsManager.Instance.osdCaption.Show(null);
                    // Clearing the time makes the caption appear once per channel change.
                    m_LastChannelChange = DateTime.MinValue;
                }
            }
        }

        public void ShowPendingCaption()
        {
            if (CMainWindow._m.m_pInterfaceApi.IsRemoteControlNavigationMode() == false)
            {
                if (m_LastChannelChange != DateTime.MinValue)
                {
                    // The caption is shown only when no other window is on top, but the pending
                    // change is cleared either way.
                    if (WindowsManager.Instance.GetTopWindow() == null)
                    {
                        WindowsManager.Instance.osdCaption.Show(null);
                    }
                    m_LastChannelChange = DateTime.MinValue;
                }
            }
        }

        public override string GetName()
        {
            return "ChannelCaption";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDChannelCaptionForm();
            return true;
        }

        #region Public members

        public OSDWindowHelper_ChannelCaption()
        {
            // MinValue means no channel change is waiting for its caption.
            m_LastChannelChange = DateTime.MinValue;
        }

        #endregion Public members

        #region Static members

        static OSDWindowHelper_ChannelCaption()
        {
            // The default delay is in milliseconds and is shared by every helper instance.
            m_osdCaptionDelay = 1500;
        }

        #endregion Static members
    }

    #endregion OSDWindowHelper_ChannelCaption
}
