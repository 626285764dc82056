namespace ElmeVex
{
    partial class OSDVolumeForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDVolumeForm));
            this.VolumeProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.MuteImage = new DaldeRix.Skins.SkinButton();
            this.SuspendLayout();
            // 
            // VolumeProgressBar
            // 
            resources.ApplyResources(this.VolumeProgressBar, "VolumeProgressBar");
            this.VolumeProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.VolumeProgressBar.Maximum = 100;
            this.VolumeProgressBar.Minimum = 0;
            this.VolumeProgressBar.Name = "VolumeProgressBar";
            this.VolumeProgressBar.ShowText = true;
            this.VolumeProgressBar.SkinRegions = new DaldeRix.Skins.SkinRegionCollection(182, 22);
            this.VolumeProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Normal;
            this.VolumeProgressBar.TabStop = false;
            this.VolumeProgressBar.Value = 0;
            // 
            // MuteImage
            // 
            this.MuteImage.CheckedImage = ((System.Drawing.Image)(resources.GetObject("MuteImage.CheckedImage")));
            resources.ApplyResources(this.MuteImage, "MuteImage");
            this.MuteImage.FlatAppearance.BorderSize = 0;
            this.MuteImage.IsCheckable = true;
            this.MuteImage.Name = "MuteImage";
            this.MuteImage.UncheckedImage = ((System.Drawing.Image)(resources.GetObject("MuteImage.UncheckedImage")));
            this.MuteImage.UseVisualStyleBackColor = true;
            // 
            // OSDVolumeForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Fuchsia;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.MuteImage);
            this.Controls.Add(this.VolumeProgressBar);
            this.Left = 25;
            this.Name = "OSDVolumeForm";
            this.Opacity = 0;
            this.Top = 400;
            this.Load += new System.EventHandler(this.OSDVolumeForm_Load);
            this.ResumeLayout(false);
        }

        #endregion



    }
}
