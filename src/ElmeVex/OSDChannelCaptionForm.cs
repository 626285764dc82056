/*
 * Builds and refreshes an on-screen panel for the current channel. InitializeComponent creates
 * skinned labels, progress bars and a one-second timer from resources. OnLoad fills the channel
 * details once, and OnTimer repeats the live signal, media and clock values each second. A skin's
 * Skined event sets m_bNewFields; if it has not fired by Load, OnLoad detaches the extended
 * controls, and UpdateImformation and OnTimer then test each control's Parent to pick the compact
 * layout. A small helper class at the end creates the channel-list OSD form.
 */
using Gehtsoft.XF;
using DaldeRix.Skins;
using MinoBex;
using ProgDvbEngine.Playback;
using ElmeVex.CD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Win;

namespace ElmeVex
{
	public partial class OSDChannelCaptionForm : CZoomableForm
	{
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
		/// Layout, fonts and images come from the form's resource file through ApplyResources. The
		/// timer is created enabled at 1000 ms and wired to OnTimer. Load and Skined are hooked
		/// last, after every control has been added.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDChannelCaptionForm));
            SkinRegionCollection skinRegionCollection7 = new SkinRegionCollection(450, 12);
            SkinRegionCollection skinRegionCollection8 = new SkinRegionCollection(450, 12);
            SkinRegionCollection skinRegionCollection9 = new SkinRegionCollection(334, 10);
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
            this.timer1.Tick += new System.EventHandler(this.OnTimer);
            // 
            // QualityProgressBar
            // 
            resources.ApplyResources(this.QualityProgressBar, "QualityProgressBar");
            this.QualityProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.QualityProgressBar.Maximum = ((double)(100D));
            this.QualityProgressBar.Minimum = ((double)(0D));
            this.QualityProgressBar.Name = "QualityProgressBar";
            this.QualityProgressBar.ShowText = true;
            this.QualityProgressBar.SkinRegions = skinRegionCollection7;
            this.QualityProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Horizontal;
            this.QualityProgressBar.TabStop = false;
            this.QualityProgressBar.Value = ((double)(0));
            // 
            // LevelProgressBar
            // 
            resources.ApplyResources(this.LevelProgressBar, "LevelProgressBar");
            this.LevelProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.LevelProgressBar.Maximum = ((double)(100D));
            this.LevelProgressBar.Minimum = ((double)(0D));
            this.LevelProgressBar.Name = "LevelProgressBar";
            this.LevelProgressBar.ShowText = true;
            this.LevelProgressBar.SkinRegions = skinRegionCollection8;
            this.LevelProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Horizontal;
            this.LevelProgressBar.TabStop = false;
            this.LevelProgressBar.Value = ((double)(0));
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
            this.CurrentEventProgressBar.Maximum = ((double)(100D));
            this.CurrentEventProgressBar.Minimum = ((double)(0D));
            this.CurrentEventProgressBar.Name = "CurrentEventProgressBar";
            this.CurrentEventProgressBar.ShowText = true;
            this.CurrentEventProgressBar.SkinRegions = skinRegionCollection9;
            this.CurrentEventProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Horizontal;
            this.CurrentEventProgressBar.TabStop = false;
            this.CurrentEventProgressBar.Value = ((double)(30));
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
            this.Load += new System.EventHandler(this.OnLoad);
            this.Skined += new DaldeRix.Skins.SkinedHandler(this.OnSkinLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
		public OSDChannelCaptionForm()
		{
			components = null;
			m_bNewFields = false;
			m_bTv = false;

			this.InitializeComponent();
			// Reset after InitializeComponent, so a Skined event raised while the designer code
			// ran is discarded; only one raised afterwards, before Load, keeps the extended
			// controls.
			m_bNewFields = false;
		}

		/// <summary>
		/// These statics are shared by every instance, so the clock shown by any panel reads the
		/// same time-shift status object.
		/// </summary>
		static OSDChannelCaptionForm()
		{
			m_TsStatus = new MinoBex.CPlayback.CTimeShiftStatus(true);
			m_MediaChannelStatus = null;
			m_TsBufferLevel = 0;
		}

		/// <summary>
		/// Returns true only when this instance has no m_FromAction set.
		/// </summary>
		public override bool IsAutoHideMode() { return this.m_FromAction == null; }

		private void OnLoad( object e, EventArgs args)
		{
			// In editor mode all controls and their designer text are left untouched.
			if(m_bInEditorMode) return;

			if( IpTvDev.m_SignalInfo != null)
			{
				LevelProgressBar.Value = (double)IpTvDev.m_SignalInfo.m_Level;
				QualityProgressBar.Value = (double)IpTvDev.m_SignalInfo.m_Quality;
			}

			// Without a Skined event the extended controls are taken off the form; their null
			// Parent later switches UpdateImformation and OnTimer to the compact layout.
			if (m_bNewFields == false)
			{
				this.Controls.Remove(this.ChannelTypeLabel);
				this.Controls.Remove(this.ChannelTypeLabel);
				this.Controls.Remove(this.ChannelCryptedIcon);
				this.Controls.Remove(this.CurrentEventTimLabel);
				this.Controls.Remove(this.NextEventTimLabel);
				this.Controls.Remove(this.CurrentEventProgressBar);
				this.Controls.Remove(this.SignalLevelValueLabel);
				this.Controls.Remove(this.SignalQualityValueLabel);
				this.Controls.Remove(this.AudioInformationLabel);
				this.Controls.Remove(this.VideoInformationLabel);
				this.Controls.Remove(this.TeletextIcon);
				this.Controls.Remove(this.SubtitlesIcon);
				this.Controls.Remove(this.AudioPlusIcon);
				this.Controls.Remove(this.TransponderInformationLabel);
				this.Controls.Remove(this.TV3DIcon);
			}

			ClockLabel.Text = m_TsStatus.m_ViewTime.ToLongTimeString();
			CChannel current = Engine.GetCurrentChannel();
			// The logo is looked up by channel caption; with no current channel the image is
			// cleared.
			ChannelLogo.Image = current != null?ChLogosBase._m.GetLogo( current.m_Caption):null;
			CurrentEventTimLabel.Text = "";
			CurrentEventProgressBar.Value = 0;
			NextEventTimLabel.Text = "";
			TransponderInformationLabel.Text = "";
			AudioInformationLabel.Text = "";
			VideoInformationLabel.Text = "";
			SubtitlesIcon.Visible = false;
			AudioPlusIcon.Visible = false;
			TV3DIcon.Visible = false;

			SignalLevelValueLabel.Text = "";
			SignalQualityValueLabel.Text = "";
			ChannelLogo.Text = "";
			ChannelTypeLabel.Text = "";
			ChannelCryptedIcon.Text = "";
			TeletextIcon.Text = "";
			SubtitlesIcon.Text = "";
			AudioPlusIcon.Text = "";
			TV3DIcon.Text = "";

			if (current == null)
			{
				ChannelTypeLabel.Text = "";
				ChannelCryptedIcon.Visible = false;
				TeletextIcon.Visible = false;
			}
			else
			{
				m_bTv = current.GetChannelType() == EChannelType.ctTv;
				ChannelTypeLabel.Text = this.m_bTv ? Translate.ks("keVideo") :
					current.GetChannelType() == EChannelType.ctRadio ? Translate.ks("keAudio") : "";
				bool isScrambled = current.IsScrambled();
				// The lock icon shows only when a media status exists and reports the stream as
				// both crypted and lacking a key.
				ChannelCryptedIcon.Visible = m_MediaChannelStatus != null ? (this.m_MediaChannelStatus.m_bCrypted && this.m_MediaChannelStatus.m_bNoKey) : false;
				TeletextIcon.Visible = current.m_TeletextPID > 16;


				// Example: two AC3 audio streams and one DVB subtitle stream give num = 2, so both
				// AudioPlusIcon and SubtitlesIcon become visible; a single AC3 stream leaves
				// AudioPlusIcon hidden.
				if (current.m_LngStreams != null)
				{
					int num = 0;
					CChannelLngStream[] lngStreams = current.m_LngStreams;
					for (int i = 0; i < lngStreams.Length; i++)
					{
						CChannelLngStream lngStream = lngStreams[i];
						if (lngStream.m_StreamType == EStreamTypes.estAC3Audio) num++;
						if (lngStream.m_StreamType == EStreamTypes.estDVBSubtitle) SubtitlesIcon.Visible = true;
					}
					AudioPlusIcon.Visible = num > 1;
				}

				TV3DIcon.Visible = current.m_3DFormat != E3DFormat.eNone;

				string text = "";
				// Frequency and symbol rate are shown with integer division, so fractions are
				// dropped; for example, a DVB-S frequency of 11727000 shows as 11727. Tuner types
				// not listed leave the text empty.
				switch (current.m_ID.m_DevID.m_Type)
				{
					case ETunerTypes.eDvbS:
						text = (current.m_Frequency / 1000).ToString() + " " +
						(current.m_IsVertPol ? Translate.ks("keV") : Translate.ks("keH")) + " " +
						(current.m_SymbolRate / 1000);
						if (current.m_bIsDVB_S2) text += " S2";
						if (current.m_ID.GetPosition2() > 0)
						{
							text += "/" + Translate.GetHemisfere(current.m_ID.GetPosition2(), true);
						}
						break;
					case ETunerTypes.eTerrestrial:
						int[] qam = new int[] { 16, 32, 64, 128, 256 };
						text = (current.m_Frequency / 1000).ToString() + " " +
						(current.m_SymbolRate / 1000) + " " +
						CTransponderInfo.ModulationAsString(current.m_Modulation);
						break;
					case ETunerTypes.eDcdUsb:
					case ETunerTypes.eUsb:
						// Here the symbol rate is divided by 1000000, so 6875000 shows as 6.
						text = (current.m_Frequency / 1000).ToString() + " " + (current.m_SymbolRate / 1000000) + Translate.ks("keMbs");
						break;
					case ETunerTypes.eAnalog:
						text = (current.m_Frequency / 1000).ToString() + Translate.ks("keMbs") +
							(current.m_Modulation == EModulation.eUnknown ? "" : " " +
							CTransponderInfo.AnalogModulationTypeAsString(current.m_Modulation));
						break;
					case ETunerTypes.eTimeShiftOnly:
						text = current.m_Url;
						break;
					case ETunerTypes.eCable:
						text = (current.m_Frequency / 1000).ToString() + Translate.ks( "keKHz" ) +
						(current.m_SymbolRate / 1000) + Translate.ks( "keKHzSym" ) +
						CTransponderInfo.ModulationAsString(current.m_Modulation);
						break;
					case ETunerTypes.eIp:
						text = CChannel.GetIfNotCrypt(current.m_Url);
						break;
				}

				TransponderInformationLabel.Text = text;
			}

			// Caption, number and EPG lines are filled by the shared update path that the base
			// class can also call.
			this.UpdateImformation();
		}

		public override void UpdateImformation()
		{
			CChannel current = Engine.GetCurrentChannel();

			ChannelCaptioLabel.Text = current == null ? Translate.ks( "keWindowUnknown") : current.m_Caption;
			ChannelNumberLabel.Text = (current != null && current.m_ChannelNumber > 0) ? current.m_ChannelNumber.ToString() : "";
			long progress = 0;

			// A non-null Parent means the extended fields were kept, so the title and time range
			// go in separate labels; otherwise the now line carries the combined EPG description.
			if (CurrentEventTimLabel.Parent != null)
			{
				EPGLineNowLabel.Text = CVideoWindowList.m_CurrentEpgEvent.m_Text;
				CurrentEventTimLabel.Text = CVideoWindowList.m_CurrentEpgEvent.GetDurationString();
				if (CVideoWindowList.m_CurrentEpgEvent.m_UtcStart != DateTime.MinValue)
				{
					long currentPos = CVideoWindowList.m_CurrentEpgEvent.m_Duration.Ticks / TimeSpan.TicksPerSecond;
					if (currentPos > 0)
					{
						// Progress is the elapsed whole seconds as a percentage of the event
						// duration; for example, 900 s into a 3600 s event gives 900 * 100 / 3600
						// = 25. A zero duration leaves progress at 0.
						progress = ((DateTime.UtcNow - CVideoWindowList.m_CurrentEpgEvent.m_UtcStart).Ticks / TimeSpan.TicksPerSecond) * 100 / currentPos;
					}
					else
						currentPos = 100;
				}
			}
			else
			{
				EPGLineNowLabel.Text = CVideoWindowList.m_CurrentEpgEvent.GetEPGDescription();
			}

			// The bar is hidden when it was detached or when the current event has no start time.
			CurrentEventProgressBar.Visible = CurrentEventProgressBar.Parent != null && CVideoWindowList.m_CurrentEpgEvent.m_UtcStart != DateTime.MinValue;
			CurrentEventProgressBar.Value = progress;

			if (NextEventTimLabel.Parent != null)
			{
				EPGLineNextLabel.Text = CVideoWindowList.m_NextEpgEvent.m_Text;
				NextEventTimLabel.Text = CVideoWindowList.m_NextEpgEvent.GetDurationString();
			}
			else
			{
				EPGLineNextLabel.Text = CVideoWindowList.m_NextEpgEvent.GetEPGDescription();
			}

			base.UpdateImformation();
		}

		private void OnTimer(object e, EventArgs f)
		{
			// Without signal info, nothing on the panel is refreshed, including the clock.
			if (m_bInEditorMode || IpTvDev.m_SignalInfo == null) return;

			SignalLevelValueLabel.Text = IpTvDev.m_SignalInfo.m_Level.ToString() + Translate.ks("keProc");
			SignalQualityValueLabel.Text = IpTvDev.m_SignalInfo.m_Quality.ToString() + Translate.ks("keProc");
			ChannelCryptedIcon.Visible = m_MediaChannelStatus != null ? (this.m_MediaChannelStatus.m_bCrypted && this.m_MediaChannelStatus.m_bNoKey) : false;
			// The media properties are queried only when at least one of the two media labels is
			// still on the form.
			if (AudioInformationLabel.Parent != null || VideoInformationLabel.Parent != null)
			{
				MinoBex.CMediaProperties mediaProperties = MinoBex.AV.GetMediaProperties();
				if (mediaProperties != null)
				{
					string text = "";
					// For non-TV channels the video text stays empty, which clears the video
					// label.
					if (m_bTv)
					{
						text = mediaProperties.m_VideoFormat;
						// Example: format "H.264", 1920x1080, frame rate "25" and ratio "16:9"
						// give "H.264 1920x1080 25" plus the fps unit, then "16:9", trimmed and
						// followed by one space before any bitrate.
						if (mediaProperties.m_Width > 0) text += string.Format(" {0}x{1} ", mediaProperties.m_Width, mediaProperties.m_Height);
						text += mediaProperties.m_FrameRate; if (mediaProperties.m_FrameRate.Length > 0) text += Translate.ks("keFps");
						text += mediaProperties.m_Ratio; if (mediaProperties.m_Ratio.Length > 0) text = text.Trim() + " ";
						if (mediaProperties.m_VideoBitrate > 0)
						{
							text += mediaProperties.m_VideoBitrate.ToString() + Translate.ks("keKBs");
						}
					}
					VideoInformationLabel.Text = text;
					AudioInformationLabel.Text = mediaProperties.m_AudioFormat;
					// The separating space is added only when both a format and a positive bitrate
					// exist.
					if (AudioInformationLabel.Text.Length > 0 && mediaProperties.m_AudioBitrare > 0) AudioInformationLabel.Text += " ";
					if (mediaProperties.m_AudioBitrare > 0)
					{
						AudioInformationLabel.Text += mediaProperties.m_AudioBitrare.ToString() + Translate.ks("keKBs");
					}
				}
			}

			LevelProgressBar.Value = (double)IpTvDev.m_SignalInfo.m_Level;
			QualityProgressBar.Value = (double)IpTvDev.m_SignalInfo.m_Quality;
			ClockLabel.Text = m_TsStatus.m_ViewTime.ToLongTimeString();
			RaiseDrawOSD();
		}

		private void OnSkinLoad( object e, EventArgs f)
		{
			// Raised when a skin is applied; it makes OnLoad keep the extended controls.
			this.m_bNewFields = true;
		}

		private bool m_bNewFields;
	}

	internal class OSDWindowHelper_OSDNewChannelListForm : OSDWindowHelper
	{
		public override string GetName() { return Translate.ks("keName12"); }

		/// <summary>
		/// Always reports success after creating the channel-list form.
		/// </summary>
		public override bool CreateForm()
		{
			m_Form = new OSDNewChannelListForm();
			return true;
		}
	}
}
