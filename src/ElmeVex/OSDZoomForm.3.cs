/*
 * Shows the current video window's zoom level as an on-screen display and lets remote keys change
 * it. On load, and after each zoom change, UpdateImformation reads the zoom from the current
 * graph's video window. It writes that value into the progress bar, both as its value and as
 * percent text. Up/PageUp and Down/PageDown call m_app.SetZoom with the zoom one lower or higher,
 * then refresh the display.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElmeVex 
{
	public class OSDZoomForm : BaseForm
	{
        DaldeRix.Skins.SkinProgressBar ZoomProgressBar;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        DaldeRix.Skins.SkinLabel skinLabel2;

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDZoomForm));
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection2 = new DaldeRix.Skins.SkinRegionCollection(182, 22);
            this.ZoomProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // ZoomProgressBar
            // 
            resources.ApplyResources(this.ZoomProgressBar, "ZoomProgressBar");
            this.ZoomProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.ZoomProgressBar.Maximum = 400;
            this.ZoomProgressBar.Minimum = 20;
            this.ZoomProgressBar.Name = "ZoomProgressBar";
            this.ZoomProgressBar.ShowText = true;
            this.ZoomProgressBar.SkinRegions = skinRegionCollection2;
            this.ZoomProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.CharacterAndPicture;
            this.ZoomProgressBar.TabStop = false;
            this.ZoomProgressBar.Value = 0;
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // OSDZoomForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.ZoomProgressBar);
            this.Left = 25;
            this.Name = "OSDZoomForm";
            this.Top = 400;
            this.Load += new System.EventHandler(this.OSDZoomForm_Load);
            this.ResumeLayout(false);

		}
		#endregion
		public override bool IsDialogWnd()
		{
			return true;
		}
        public OSDZoomForm()
		{
			components = null;
			InitializeComponent();
		}


		public override  void UpdateImformation()
		{
            // With no video window the display falls back to 100; otherwise a zoom of 150 gives
            // the text "150%" and bar value 150, within the 20–400 range set in
            // InitializeComponent.
            int z = (m_app.m_pInterfaceApi.ActionList_GetCurrentGraph().GetVideoWindow() == null) ? 100 : m_app.m_pInterfaceApi.ActionList_GetCurrentGraph().GetVideoWindow().GetZoom();
            ZoomProgressBar.Text = z.ToString() + "%";
            ZoomProgressBar.Value = z;
			base.UpdateImformation();
		}

        private void OSDZoomForm_Load(object sender, EventArgs e)
		{
			UpdateImformation();
		}

		/// <summary>
		/// Only OK returns true; the zoom keys return false even after changing the zoom.
		/// </summary>
		public override bool SendRcKey(EKeys key)
		{
			switch(key) {
				case EKeys.OK:
					return true;
                case EKeys.PageUp:
                case EKeys.Up:
                    {
                        // Without a video window the key leaves the zoom and display unchanged.
                        if (m_app.m_pInterfaceApi.ActionList_GetCurrentGraph().GetVideoWindow() == null) break;
                        int z = m_app.m_pInterfaceApi.ActionList_GetCurrentGraph().GetVideoWindow().GetZoom();

                        // Up lowers the zoom by one: 150 becomes 149.
                        m_app.SetZoom(m_app.m_pInterfaceApi.ActionList_GetCurrentGraph(), z - 1);
                        UpdateImformation();
                        break;
                    }
                case EKeys.PageDown:
                case EKeys.Down:
                    {
                        if (m_app.m_pInterfaceApi.ActionList_GetCurrentGraph().GetVideoWindow() == null) break;
                        int z = m_app.m_pInterfaceApi.ActionList_GetCurrentGraph().GetVideoWindow().GetZoom();
                        // Down raises the zoom by one: 150 becomes 151.
                        m_app.SetZoom(m_app.m_pInterfaceApi.ActionList_GetCurrentGraph(), z + 1);
                        UpdateImformation();
                        break;
                    }
			}
			return false;
		}
	}
}
