/*
 * Defines helpers that each name an OSD window and create its form, plus the channel caption form
 * and the helper that decides when that caption appears. On Load the caption form removes its
 * extended controls unless the Skined event fired first. It then fills the channel type, the icons
 * and a transponder string that depends on the tuner type, and calls UpdateImformation for the
 * channel name, the number and the EPG now/next lines. A one-second timer refreshes the signal,
 * the audio/video details and the clock, then raises the OSD draw. OSDWindowHelper_ChannelCaption
 * timestamps channel changes and shows the caption at once, after a delay, or when the menu
 * changes.
 */
using System;
using System.Threading;
using Gui;
using System.Windows.Forms;
using System.Drawing;
using MeldaTraEngine;
using Win;

namespace ElmeVex
{
    /// <summary>
    /// Each helper in this pattern returns a resource name from GetName and, in CreateForm, stores
    /// a freshly built form in the inherited m_Form and reports success.
    /// </summary>
    class OSDWindowHelper_OSDNewMainDialogForm : OSDWindowHelper
    {
        public override String GetName() { return MeldaTraResources.Names.OSD_NewMain; }
        public override bool CreateForm() { m_Form = new OSDNewMainDialogForm(); return true; }
    }

    class OSDWindowHelper_OSDNewChannelListForm : OSDWindowHelper
    {
        public override String GetName() { return MeldaTraResources.Names.OSD_NewChannelList; }
        public override bool CreateForm() { m_Form = new OSDNewChannelListForm(); return true; }
    }

    public class OSDChannelCaptionForm : OSDCaptionForm 
    {
        /// <summary>
        /// Static, so shared by every caption form instance; here only its m_ViewTime is read, to
        /// fill the clock on Load and on each timer tick.
        /// </summary>
        static CPlayback.CTimeShiftStatus m_TsStatus = new CPlayback.CTimeShiftStatus(true);
        /// <summary>
        /// Static and shared; while null the crypted icon stays hidden, and otherwise it is shown
        /// only when both m_bCrypted and m_bNoKey are set.
        /// </summary>
        static CMediaChannelStatus m_MediaChannelStatus = null;
        static double m_TsBufferLevel = 0.0;
        /// <summary>
        /// Set true only by OnSkinned; if still false when Load runs, all extended controls are
        /// detached from the form.
        /// </summary>
        bool m_bNewFields = false;
        /// <summary>
        /// Set in Load from the current channel's type; the timer builds the video text only when
        /// it is true.
        /// </summary>
        bool m_bTv = false;
        private System.ComponentModel.IContainer components = null;

        public OSDChannelCaptionForm()
        {
            m_bNewFields = false;
            InitializeComponent();
            // Resetting after InitializeComponent discards any true value set during
            // initialization, so only a Skined event raised afterwards, before Load, keeps the
            // extended fields.
            m_bNewFields = false;
        }

        /// <summary>
        /// The helper shows this form with a null action, so a caption opened after a channel
        /// change hides automatically, while one opened from an action does not.
        /// </summary>
        public override bool IsAutoHideMode()
        {
            return (m_FromAction == null);
        }

        private void OSDCaptionForm_Load(object sender, EventArgs e)
        {
            // In editor mode the form keeps its designer content and no live channel data is
            // loaded.
            if (m_bInEditorMode)
                return;
            
            if (m_SignalInfo != null)
            {
                // Both bars run from 0 to 100, as set in InitializeComponent.
                LevelProgressBar.Value = m_SignalInfo.m_Level;
                QualityProgressBar.Value = m_SignalInfo.m_Quality;
            }

            // Removed controls get a null Parent, which UpdateImformation and the timer test to
            // decide between separate and combined text.
            if (!m_bNewFields)
            {
                Controls.Remove(ChannelTypeLabel);
                Controls.Remove(ChannelTypeLabel);
                Controls.Remove(ChannelCryptedIcon);
                Controls.Remove(CurrentEventTimLabel);
                Controls.Remove(NextEventTimLabel);
                Controls.Remove(CurrentEventProgressBar);
                Controls.Remove(SignalLevelValueLabel);
                Controls.Remove(SignalQualityValueLabel);
                Controls.Remove(AudioInformationLabel);
                Controls.Remove(VideoInformationLabel);
                Controls.Remove(TeletextIcon);
                Controls.Remove(SubtitlesIcon);
                Controls.Remove(AudioPlusIcon);
                Controls.Remove(TransponderInformationLabel);             
            }

            ClockLabel.Text = m_TsStatus.m_ViewTime.ToLongTimeString();

            CChannel chan = Engine.GetCurrentChannel();

            ChannelLogo.Image = (chan == null) ? null : ChLogosBase._m.GetLogo(chan.m_Caption);
            // Every extended field is blanked first, so a missing channel or an unmatched tuner
            // type leaves no text from the designer or a previous channel.
            CurrentEventTimLabel.Text = "";
            CurrentEventProgressBar.Value = 0.0;
            NextEventTimLabel.Text = "";
            TransponderInformationLabel.Text = "";
            AudioInformationLabel.Text = "";
            VideoInformationLabel.Text = "";
            SubtitlesIcon.Visible = false;
            AudioPlusIcon.Visible = false;
            SignalLevelValueLabel.Text = "";
            SignalQualityValueLabel.Text = "";
            ChannelLogo.Text = "";
            ChannelTypeLabel.Text = "";
            ChannelCryptedIcon.Text = "";
            TeletextIcon.Text = "";
            SubtitlesIcon.Text = "";
            AudioPlusIcon.Text = "";

            if (chan == null)
            {
                ChannelTypeLabel.Text = "";
                ChannelCryptedIcon.Visible = false;
                TeletextIcon.Visible = false;    
            }
            else
            {
                m_bTv = chan.GetChannelType() == EChannelType.eTV;
                // TV gets the Channel resource text, radio gets the Radio text, and any other type
                // gets an empty label.
                ChannelTypeLabel.Text = m_bTv ? MeldaTraResources.Interface.Channel : ((chan.GetChannelType() == EChannelType.eRadio) ? MeldaTraResources.Interface.Radio : "");
                bool bCrypted = chan.IsScrambled();
                ChannelCryptedIcon.Visible = (m_MediaChannelStatus != null) ? (m_MediaChannelStatus.m_bCrypted && m_MediaChannelStatus.m_bNoKey) : false;
                TeletextIcon.Visible = chan.m_TeletextPID > 16;

                // Subtitles icon appears if any stream is a subtitle stream; the audio-plus icon
                // appears only for two or more audio streams, for example two audio plus one
                // subtitle stream shows both icons.
                if (chan.m_LngStreams != null)
                {
                    int nAudio = 0;

                    foreach (var lngStream in chan.m_LngStreams)
                    {
                        if (lngStream.m_StreamType == EStreamTypes.eAudio) nAudio++;
                        if (lngStream.m_StreamType == EStreamTypes.eSubtitles) SubtitlesIcon.Visible = true;
                    }

                    AudioPlusIcon.Visible = nAudio > 1;
                }

                String strTs = "";

                // The transponder line is built per tuner type; a tuner type not listed leaves it
                // empty.
                switch (chan.m_ID.m_DevID.m_Type)
                {
                    case ETunerTypes.eSatellite:
                        // Example: frequency 11778000, vertical, symbol rate 27500000 gives "11778
                        // - V - 27500" (with the V resource string), and then " - S2" for a DVB-S2
                        // channel.
                        strTs = (chan.m_ID.m_Frequency / 1000).ToString() + " - " + (chan.m_IsVertPol ? MeldaTraResources.Interface.V : MeldaTraResources.Interface.H) + " - " + (chan.m_SymbolRate / 1000).ToString();
                        if (chan.m_bIsDVB_S2)
                            strTs += " - S2";

                        // A second satellite position is appended only when it is positive.
                        if (chan.m_ID.m_SatPosition2 > 0)
                        {
                            strTs += " / " + CConfigurationStrings._m.GetSatPosString(chan.m_ID.m_SatPosition2);
                        };

                        break;

                    case ETunerTypes.eCableTuning:
                        int[] mods = { 16, 32, 64, 128, 256 };

                        strTs = (chan.m_ID.m_Frequency / 1000).ToString() + " - " + (chan.m_SymbolRate / 1000).ToString() + " - " + CTransponderInfo.ModulationAsString(chan.m_Modulation);

                        break;

                    case ETunerTypes.eTerrestrial:
                    case ETunerTypes.eDvbC2:
                        // Here the symbol rate is divided by a million and shown as bandwidth, for
                        // example 8000000 gives "8 MHz".
                        strTs = (chan.m_ID.m_Frequency / 1000).ToString() + " - " + (chan.m_SymbolRate / 1000000).ToString() + " MHz";

                        break;

                    case ETunerTypes.eAnalog:
                        // A modulation value of -1 leaves the line as the frequency and " MHz"
                        // alone.
                        strTs = (chan.m_ID.m_Frequency / 1000).ToString() + " MHz" + ((int)chan.m_Modulation == -1 ? "" : " - " + CTransponderInfo.AnalogModulationTypeAsString(chan.m_Modulation));
                        break;

                    case ETunerTypes.eIPTV:
                        strTs = String.Format(MeldaTraResources.Interface.Multicast, chan.m_ID.m_MulticastGroup.IpToString(), chan.m_Port);
                        break;

                    case ETunerTypes.eATSC:
                        strTs = (chan.m_ID.m_Frequency / 1000).ToString() + " MHz - " + (chan.m_SymbolRate / 1000).ToString() + " - " + CTransponderInfo.ModulationAsString(chan.m_Modulation);
                        break;

                    case ETunerTypes.eStream:
                        strTs = chan.m_Url.GetIfNotCrypt();
                        break;
                }

                TransponderInformationLabel.Text = strTs;
            }

            // Runs last, so the shared text fields are filled after the extended controls have
            // been removed or kept.
            UpdateImformation();
        }

        public override void UpdateImformation()
        {
            CChannel curr = Engine.GetCurrentChannel();
            // With no current channel the caption shows the offline-mode text and the number stays
            // blank; a number of zero or less is also blank.
            ChannelCaptioLabel.Text = (curr == null) ? MeldaTraResources.Interface.OfflineMode : curr.m_Caption;

            ChannelNumberLabel.Text = ((curr == null) || (curr.m_ChannelNumber <= 0)) ? "" : curr.m_ChannelNumber.ToString();

            Int64 nProgrPos = 0;

            // If the extended time label is still attached, the event title and time go to
            // separate labels; otherwise GetText supplies a combined line.
            if (CurrentEventTimLabel.Parent != null)
            {
                EPGLineNowLabel.Text = CVideoWindowList.m_CurrentEpgEvent.m_Text;
                CurrentEventTimLabel.Text = CVideoWindowList.m_CurrentEpgEvent.TimeText;
                if (CVideoWindowList.m_CurrentEpgEvent.m_Start != DateTime.MinValue)
                {
                    Int64 nEvDurationSec = CVideoWindowList.m_CurrentEpgEvent.m_Duration.Ticks / TimeSpan.TicksPerSecond;
                    if (nEvDurationSec > 0)
                    {
                        // Percent elapsed, computed in whole seconds: an event that started 900
                        // seconds ago and lasts 3600 seconds gives 900 * 100 / 3600 = 25.
                        nProgrPos = ((
                            DateTime.Now - CVideoWindowList.m_CurrentEpgEvent.m_Start).Ticks / TimeSpan.TicksPerSecond) * 100 / nEvDurationSec;
                    }
                    else
                        nEvDurationSec = 100;
                }
            }
            else
            {
                EPGLineNowLabel.Text = CVideoWindowList.m_CurrentEpgEvent.GetText();
            }

            // The bar shows only when it is still on the form and the current event has a known
            // start; otherwise nProgrPos stays 0.
            CurrentEventProgressBar.Visible = (CurrentEventProgressBar.Parent != null) && (CVideoWindowList.m_CurrentEpgEvent.m_Start != DateTime.MinValue);
            CurrentEventProgressBar.Value = nProgrPos;
            
            if (NextEventTimLabel.Parent != null)
            {
                EPGLineNextLabel.Text = CVideoWindowList.m_NextEpgEvent.m_Text;
                NextEventTimLabel.Text = CVideoWindowList.m_NextEpgEvent.TimeText;
            }
            else
            {
                EPGLineNextLabel.Text = CVideoWindowList.m_NextEpgEvent.GetText();
            }

            base.UpdateImformation();
        }

        /// <summary>
        /// Fires every 1000 ms, because the timer is enabled in InitializeComponent; it does
        /// nothing in editor mode or without signal info.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (m_bInEditorMode || (m_SignalInfo == null))
                return;

            SignalLevelValueLabel.Text = m_SignalInfo.m_Level.ToString() + "%";
            SignalQualityValueLabel.Text = m_SignalInfo.m_Quality.ToString() + "%";

            ChannelCryptedIcon.Visible = (m_MediaChannelStatus != null) ? (m_MediaChannelStatus.m_bCrypted && m_MediaChannelStatus.m_bNoKey) : false;

            // Media properties are fetched only if at least one of the two labels is still
            // attached.
            if ((AudioInformationLabel.Parent != null) || (VideoInformationLabel.Parent != null))
            {
                CMediaProperties Props = AV.GetMediaProperties();

                if (Props != null)
                {
                    String LabText = "";

                    // For non-TV channels the video label is set to empty text.
                    if (m_bTv)
                    {
                        if (Props.m_Width > 0)
                            LabText = "" + Props.m_Width + "x" + Props.m_Height;
                        LabText += Props.m_FrameRate;
                        if (Props.m_FrameRate.Length > 0) LabText += " Hz";
                        LabText += Props.m_Ratio;
                        if (Props.m_Ratio.Length > 0)
                            LabText = LabText.Trim() + " - ";
                        if (Props.m_VideoBitrate > 0)
                        {
                            LabText += Props.m_VideoBitrate.ToString() + " " + MeldaTraResources.Interface.Kbit;
                        }
                    }

                    VideoInformationLabel.Text = LabText;
                    AudioInformationLabel.Text = Props.m_AudioFormat;

                    // Audio example: format "AC3" with bitrate 448 gives "AC3 - 448" plus the Kbit
                    // text; an empty format gives only the bitrate part, with no separator.
                    if ((AudioInformationLabel.Text.Length > 0) && (Props.m_AudioBitrare > 0))
                        AudioInformationLabel.Text += " - ";

                    if (Props.m_AudioBitrare > 0)
                    {
                        AudioInformationLabel.Text += Props.m_AudioBitrare.ToString() + " " + MeldaTraResources.Interface.Kbit;
                    }
                }
            }

            LevelProgressBar.Value = m_SignalInfo.m_Level;
            QualityProgressBar.Value = m_SignalInfo.m_Quality;

            ClockLabel.Text = m_TsStatus.m_ViewTime.ToLongTimeString();

            // Raised after every field is updated, so the OSD is redrawn with the new values.
            base.RaiseDrawOSD();
        }

        private void OnSkinned(object sender, EventArgs e)
        {
            m_bNewFields = true;
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposing the components container also releases timer1, which was created with it.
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
        /// Adds every control, extended ones included, so that Load detaches them rather than adds
        /// them; it also wires Load, Skined and the timer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDChannelCaptionForm));
            DaldeRix.Skins.SkinRegionCollection PEvRegions = new DaldeRix.Skins.SkinRegionCollection(450, 12);
            DaldeRix.Skins.SkinRegionCollection PProg_SignalRegions = new DaldeRix.Skins.SkinRegionCollection(450, 12);
            DaldeRix.Skins.SkinRegionCollection PEvPrRegions = new DaldeRix.Skins.SkinRegionCollection(334, 10);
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
            this.SuspendLayout();
            // 
            // EPGLineNowLabel
            // 
            this.EPGLineNowLabel.AutoEllipsis = true;
            this.EPGLineNowLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
            resources.ApplyResources(this.EPGLineNowLabel, "EPGLineNowLabel");
            this.EPGLineNowLabel.Name = "EPGLineNowLabel";
            // 
            // EPGLineNextLabel
            // 
            this.EPGLineNextLabel.AutoEllipsis = true;
            this.EPGLineNextLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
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
            this.QualityProgressBar.Maximum = 100D;
            this.QualityProgressBar.Minimum = 0D;
            this.QualityProgressBar.Name = "QualityProgressBar";
            this.QualityProgressBar.ShowText = true;
            this.QualityProgressBar.SkinRegions = PProg_SignalRegions;
            this.QualityProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Solid;
            this.QualityProgressBar.TabStop = false;
            this.QualityProgressBar.Value = 0D;
            // 
            // LevelProgressBar
            // 
            resources.ApplyResources(this.LevelProgressBar, "LevelProgressBar");
            this.LevelProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.LevelProgressBar.Maximum = 100D;
            this.LevelProgressBar.Minimum = 0D;
            this.LevelProgressBar.Name = "LevelProgressBar";
            this.LevelProgressBar.ShowText = true;
            this.LevelProgressBar.SkinRegions = PEvRegions;
            this.LevelProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Solid;
            this.LevelProgressBar.TabStop = false;
            this.LevelProgressBar.Value = 0D;
            // 
            // ChannelNumberLabel
            // 
            this.ChannelNumberLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
            resources.ApplyResources(this.ChannelNumberLabel, "ChannelNumberLabel");
            this.ChannelNumberLabel.Name = "ChannelNumberLabel";
            // 
            // ChannelCaptioLabel
            // 
            this.ChannelCaptioLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
            resources.ApplyResources(this.ChannelCaptioLabel, "ChannelCaptioLabel");
            this.ChannelCaptioLabel.Name = "ChannelCaptioLabel";
            // 
            // ClockLabel
            // 
            this.ClockLabel.BackColor = System.Drawing.Color.FromArgb(61, 181, 231);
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
            this.CurrentEventProgressBar.Maximum = 100D;
            this.CurrentEventProgressBar.Minimum = 0D;
            this.CurrentEventProgressBar.Name = "CurrentEventProgressBar";
            this.CurrentEventProgressBar.ShowText = true;
            this.CurrentEventProgressBar.SkinRegions = PEvPrRegions;
            this.CurrentEventProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Solid;
            this.CurrentEventProgressBar.TabStop = false;
            this.CurrentEventProgressBar.Value = 30D;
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
            // OSDChannelCaptionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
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
            this.Left = 35;
            this.Name = "OSDChannelCaptionForm";
            this.Top = 360;
            this.Load += new System.EventHandler(this.OSDCaptionForm_Load);
            this.Skined += new DaldeRix.Skins.SkinedHandler(this.OnSkinned);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DaldeRix.Skins.SkinLabel EPGLineNowLabel;
        private DaldeRix.Skins.SkinLabel EPGLineNextLabel;
        private System.Windows.Forms.Timer timer1;
        private DaldeRix.Skins.SkinProgressBar QualityProgressBar;
        private DaldeRix.Skins.SkinProgressBar LevelProgressBar;
        private DaldeRix.Skins.SkinLabel ChannelNumberLabel;
        private DaldeRix.Skins.SkinLabel ChannelCaptioLabel;
        private DaldeRix.Skins.SkinLabel ClockLabel;
        private DaldeRix.Skins.SkinLabel ChannelLogo;
        private DaldeRix.Skins.SkinLabel ChannelTypeLabel;
        private DaldeRix.Skins.SkinLabel ChannelCryptedIcon;
        private DaldeRix.Skins.SkinLabel CurrentEventTimLabel;
        private DaldeRix.Skins.SkinLabel NextEventTimLabel;
        private DaldeRix.Skins.SkinProgressBar CurrentEventProgressBar;
        private DaldeRix.Skins.SkinLabel SignalLevelValueLabel;
        private DaldeRix.Skins.SkinLabel SignalQualityValueLabel;
        private DaldeRix.Skins.SkinLabel AudioInformationLabel;
        private DaldeRix.Skins.SkinLabel VideoInformationLabel;
        private DaldeRix.Skins.SkinLabel TeletextIcon;
        private DaldeRix.Skins.SkinLabel SubtitlesIcon;
        private DaldeRix.Skins.SkinLabel AudioPlusIcon;
        private DaldeRix.Skins.SkinLabel TransponderInformationLabel;
    }

    /// <summary>
    /// m_LastChannelChange holds the time of a pending caption show, with DateTime.MinValue meaning
    /// nothing is pending.
    /// </summary>
    class OSDWindowHelper_ChannelCaption : OSDWindowHelper
    {
        /// <summary>
        /// Delay in milliseconds before the caption appears after a channel change; 0 shows it
        /// immediately.
        /// </summary>
        static Int32 m_osdCaptionDelay = 1500; //ms

        /// <summary>
        /// The timestamp is recorded even for an immediate show; OnTimer ignores it when the delay
        /// is 0, but OnMenuChanged still acts on it.
        /// </summary>
        public void OnChannelChange()
        {
            if (m_osdCaptionDelay == 0)
                ElmeVex.Controller.manager.osdCaption.Show((CAction)null);

            m_LastChannelChange = DateTime.Now;
        }

        /// <summary>
        /// The delay is split into seconds and milliseconds: 1500 becomes TimeSpan(0, 0, 0, 1,
        /// 500). Clearing the timestamp after showing keeps later ticks from showing the caption
        /// again.
        /// </summary>
        public void OnTimer()
        {
            if ((m_LastChannelChange != DateTime.MinValue) && (m_osdCaptionDelay > 0) &&
                    ((DateTime.Now - m_LastChannelChange) >= new TimeSpan(0, 0, 0, m_osdCaptionDelay / 1000, m_osdCaptionDelay % 1000)))
            {
                ElmeVex.Controller.manager.osdCaption.Show((CAction)null);
                m_LastChannelChange = DateTime.MinValue;
            }
        }

        /// <summary>
        /// A pending caption is shown only when no dialog is in the foreground, and the pending
        /// state is cleared in either case.
        /// </summary>
        public void OnMenuChanged()
        {
            if (m_LastChannelChange != DateTime.MinValue)
            {
                if (ElmeVex.Controller.manager.GetForegroundDialog() == null)
                    ElmeVex.Controller.manager.osdCaption.Show((CAction)null);

                m_LastChannelChange = DateTime.MinValue;
            }
        }

       /// <summary>
       /// Starts with no pending caption, so OnTimer and OnMenuChanged do nothing until the first
       /// channel change.
       /// </summary>
       public OSDWindowHelper_ChannelCaption()
        {
            m_LastChannelChange = DateTime.MinValue;
        }

       public override String GetName() { return MeldaTraResources.Names.OSD_ChannelCaption; }
       public override bool CreateForm() { m_Form = new OSDChannelCaptionForm(); return true; }
    }

    class OSDWindowHelper_VolumeForm : OSDWindowHelper
    {
        public override String GetName() { return MeldaTraResources.Names.OSD_Volume; }
        public override bool CreateForm() { m_Form = new OSDVolumeForm(); return true; }
    }

    class OSDWindowHelper_OSDRecordStatisticForm : OSDWindowHelper
    {
        public override String GetName() { return MeldaTraResources.Names.OSD_RecordStatistic; }
        public override bool CreateForm() { m_Form = new OSDRecordStatisticForm(); return true; }
    }
}
