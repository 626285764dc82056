/*
 * Shows a mute indicator. On load, and on each UpdateInformation call, it reads the mute state
 * from MinoBex.AV and picks the matching image from imageList1 before the base update runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using ChList; 
using ElmeVex.Actions; 
using DaldeRix.Skins;

namespace ElmeVex
{
    public class OSDMuteForm : BaseOsdForm 
    {
        #region Designer
        /// <summary>
        /// Created in InitializeComponent as the owner of imageList1, so Dispose releases the image
        /// list through it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ImageList imageList1;
        private DaldeRix.Skins.SkinLabel MuteImage;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
        private void InitializeComponent()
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
            this.imageList1.Images.SetKeyName(0, "mute_off_active.bmp");
            this.imageList1.Images.SetKeyName(1, "mute_on_active.bmp");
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
            this.Opacity = 0;
            this.Top = 400;
            this.Load += new System.EventHandler(this.OSDMuteForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The image index is not set here; it is set later by Load through UpdateInformation.
        /// </summary>
        public OSDMuteForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Refreshes on load so the first display matches the current mute state.
        /// </summary>
        private void OSDMuteForm_Load(object sender, EventArgs e)
        {
            UpdateInformation();
        }

        public override void UpdateInformation()
        {
            // Index 1 holds "mute_on_active" and index 0 holds "mute_off_active", matching the key
            // names set in InitializeComponent.
            MuteImage.ImageIndex = MinoBex.AV.GetMute() ? 1 : 0;
            base.UpdateInformation();
        }
    }
}
