/*
 * Shows the current volume on a progress bar ranged 0 to 100. The value is refreshed from the
 * player control on Load and whenever UpdateImformation is called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElmeVex;

namespace ElmeVex
{
	public partial class OSDVolumeForm : OSDForm
	{

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDVolumeForm));
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(182, 22);
			this.VolumeProgressBar = new DaldeRix.Skins.SkinProgressBar();
			this.SmIcon = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// VolumeProgressBar
			// 
			resources.ApplyResources(this.VolumeProgressBar, "VolumeProgressBar");
			this.VolumeProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
			this.VolumeProgressBar.Maximum = 100D;
			this.VolumeProgressBar.Minimum = 0D;
			this.VolumeProgressBar.Name = "VolumeProgressBar";
			this.VolumeProgressBar.ShowText = true;
			this.VolumeProgressBar.SkinRegions = skinRegionCollection1;
			this.VolumeProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.One;
			this.VolumeProgressBar.TabStop = false;
			this.VolumeProgressBar.Value = 0D;
			// 
			// SmIcon
			// 
			resources.ApplyResources(this.SmIcon, "SmIcon");
			this.SmIcon.Name = "SmIcon";
			// 
			// OSDVolumeForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Fuchsia;
			this.Controls.Add(this.SmIcon);
			this.Controls.Add(this.VolumeProgressBar);
			this.Left = 30;
			this.Name = "OSDVolumeForm";
			this.Opacity = 0D;
			this.Top = 400;
			this.Load += new System.EventHandler(this.OSDVolumeForm_Load);
			this.ResumeLayout(false);

		}
		public OSDVolumeForm()
		{
			components = null;
            InitializeComponent();
		}
		#region Overrides
		void OSDVolumeForm_Load(object sender, System.EventArgs e)
		{
			UpdateImformation();
		}

		public override void UpdateImformation()
		{
			VolumeProgressBar.Value = PdntvCtrl.ProgDvbControl.GetVolume();
			base.UpdateImformation();
		}
		#endregion // Overrides
	}
}
