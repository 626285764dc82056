/*
 * Shows volume and mute state as a small skinned overlay, with a checkable mute button docked left
 * and a percentage bar beside it. The constructor builds the controls and then makes the
 * background fully transparent. On Load and on each UpdateInformation call, the engine's Mute and
 * Volume options are copied into the controls before the base update runs. The helper class picks
 * the form type from the OSD2 mode setting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix;
using CPC;
using CPC.Engines;

namespace ElmeVex
{
	public class OSDVolumeForm : ElmeVex.BaseOsdForm
	{
		private IContainer components = null;
        private DaldeRix.Skins.SkinProgressBar VolumeProgressBar;
        private DaldeRix.Skins.SkinButton MuteImage;

		public OSDVolumeForm()
		{
			InitializeComponent();

            // Keeps the designer's Fuchsia at alpha 0, giving ARGB(0, 255, 0, 255). This must
            // follow InitializeComponent, which sets the Fuchsia.
            Color transparentColor = Color.FromArgb(0, this.BackColor);

            this.BackColor = transparentColor;
            VolumeProgressBar.BackColor = transparentColor;
            this.ClearColor = transparentColor;
		}

        void OSDVolumeForm_Load(object sender, EventArgs e)
        {
            // Shows the current mute and volume state at once instead of the designer's Value of
            // 0.
            UpdateInformation();
        }

        public override void UpdateInformation()
        {
            MuteImage.Checked = CPC.Engines.Settings.CpcEnginesOptions.Mute;
            // The bar's range is 0 to 100, so Volume is expected in that range.
            VolumeProgressBar.Value = CPC.Engines.Settings.CpcEnginesOptions.Volume;

            // The base update runs only after both controls hold the new values.
            base.UpdateInformation();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(182, 22);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDVolumeForm));
            this.VolumeProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.MuteImage = new DaldeRix.Skins.SkinButton();
            this.SuspendLayout();
            // 
            // VolumeProgressBar
            // 
            this.VolumeProgressBar.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.VolumeProgressBar.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.VolumeProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.VolumeProgressBar.Location = new System.Drawing.Point(35, 2);
            this.VolumeProgressBar.Maximum = 100;
            this.VolumeProgressBar.Minimum = 0;
            this.VolumeProgressBar.Name = "VolumeProgressBar";
            this.VolumeProgressBar.Padding = new System.Windows.Forms.Padding(3);
            this.VolumeProgressBar.ShowText = true;
            this.VolumeProgressBar.Size = new System.Drawing.Size(182, 22);
            this.VolumeProgressBar.SkinRegions = skinRegionCollection1;
            this.VolumeProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Percentage;
            this.VolumeProgressBar.TabIndex = 2;
            this.VolumeProgressBar.TabStop = false;
            this.VolumeProgressBar.Value = 0;
            // 
            // MuteImage
            // 
            this.MuteImage.CheckedImage = ((System.Drawing.Image)(resources.GetObject("MuteImage.CheckedImage")));
            this.MuteImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.MuteImage.FlatAppearance.BorderSize = 0;
            this.MuteImage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MuteImage.IsCheckable = true;
            this.MuteImage.Location = new System.Drawing.Point(0, 0);
            this.MuteImage.Name = "MuteImage";
            this.MuteImage.Size = new System.Drawing.Size(29, 27);
            this.MuteImage.TabIndex = 3;
            this.MuteImage.UncheckedImage = ((System.Drawing.Image)(resources.GetObject("MuteImage.UncheckedImage")));
            this.MuteImage.UseVisualStyleBackColor = true;
            // 
            // OSDVolumeForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.ClientSize = new System.Drawing.Size(220, 27);
            this.Controls.Add(this.MuteImage);
            this.Controls.Add(this.VolumeProgressBar);
            this.Left = 25;
            this.Name = "OSDVolumeForm";
            this.Opacity = 0D;
            this.Text = "OSDVolumeForm";
            this.Top = 400;
            this.Load += new System.EventHandler(this.OSDVolumeForm_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}

	class OSDWindowHelper_VolumeForm : OSDWindowHelper
	{
        /// <summary>
        /// The cast to BaseOsdForm gives the conditional expression one type that covers both form
        /// classes, and true is returned in either branch.
        /// </summary>
        public override bool CreateForm()
        {
            // In OSD2 mode the OSD2 volume window is wrapped in the older rendering form.
            m_Form = CPC.Engines.Settings.AVSettings.bProgDvbOsd2Mode ? (BaseOsdForm)new OSD2.OldRenderingOSDForm(new ElmeVex.OSD2.OSD2VolumeWindow()) : new OSDVolumeForm();
            return true;
        }
        public override bool CreateOsd2Form()
        {
            // Unlike CreateForm, this keeps the OSD2 window itself and does not wrap it in a form.
            _OSD2Window = new OSD2.OSD2VolumeWindow();
            return true;
        }
        public override string GetName()
        {
            return "OSDVolume";
        }
	}
}
