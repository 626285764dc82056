/*
 * Shows a mute indicator whose image is picked from the current mute state. The state is read each
 * time UpdateImformation runs, including once on Load.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElmeVex;

namespace ElmeVex
{
	public partial class OSDMuteForm : OSDForm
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDMuteForm));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.MuteImage = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
			this.imageList1.Images.SetKeyName(0, "RadioTvMode");
			this.imageList1.Images.SetKeyName(1, "Mute");
			// 
			// MuteImage
			// 
			resources.ApplyResources(this.MuteImage, "MuteImage");
			this.MuteImage.ImageList = this.imageList1;
			this.MuteImage.Name = "MuteImage";
			// 
			// OSDMuteForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Fuchsia;
			this.Controls.Add(this.MuteImage);
			this.Left = 30;
			this.Name = "OSDMuteForm";
			this.Opacity = 0D;
			this.Top = 400;
			this.Load += new System.EventHandler(this.OSDMuteForm_Load);
			this.ResumeLayout(false);

		}

		public OSDMuteForm()
		{
			components = null;
            InitializeComponent();
		}
		#region Overrides
		void OSDMuteForm_Load(object sender, System.EventArgs e)
		{
			UpdateImformation();
		}

		public override void UpdateImformation()
		{
			// Index 1 is the image keyed "Mute" and index 0 the one keyed "RadioTvMode" in
			// imageList1.
			if (PdntvCtrl.ProgDvbControl.GetMuteState())
			{
				MuteImage.ImageIndex = 1;
			}
			else
			{
				MuteImage.ImageIndex = 0;
			}
			base.UpdateImformation();
		}
		#endregion // Overrides
	}
}
