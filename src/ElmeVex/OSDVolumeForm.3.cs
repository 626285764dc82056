/*
 * An on-screen volume indicator with a 0–100 progress bar and a mute toggle image, both refreshed
 * from ProgDvbClass.VolumeMgr when the form loads and whenever UpdateImformation is called.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
    /// <summary>
    /// OSDForm : 显示OSD窗口
    /// </summary>
    public partial class OSDVolumeForm : OSDForm
    {

        #region InitializeComponent
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDVolumeForm));
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(182, 22);
			this.VolumeProgressBar = new DaldeRix.Skins.SkinProgressBar();
			this.MuteImage = new DaldeRix.Skins.SkinButton();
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
			this.VolumeProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.FSHorizontal;
			this.VolumeProgressBar.TabStop = false;
			this.VolumeProgressBar.Value = 0D;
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
			this.Left = 30;
			this.Name = "OSDVolumeForm";
			this.Opacity = 0;
			this.Top = 400;
			this.Load += new System.EventHandler(this.OSDForm_Load);
			this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public OSDVolumeForm()
            : base()
        {
            InitializeComponent();

            // Keeps the designer's Fuchsia colour but sets its alpha to 0, then gives this same
            // colour to the form, the progress bar and base.ClearColor.
            Color clearColor = Color.FromArgb(0, this.BackColor);
            this.BackColor = clearColor;
            VolumeProgressBar.BackColor = clearColor;
            base.ClearColor = clearColor;
        }

        #region evnet
        private void OSDForm_Load(object sender, EventArgs e)
        {
            this.UpdateImformation();
        }
        #endregion

        #region IOSDForm Members

        public override void UpdateImformation()
        {
            this.MuteImage.Checked = ProgDvbClass.VolumeMgr.IsMuted();
            // The progress bar's range is fixed at 0 to 100 in InitializeComponent.
            this.VolumeProgressBar.Value = ProgDvbClass.VolumeMgr.GetCurrentVolume();

            // Called last so the base runs only after both controls hold the new state.
            base.UpdateImformation();
        }

        #endregion
    }

}
