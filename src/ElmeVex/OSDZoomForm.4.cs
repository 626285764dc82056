/*
 * Zoom panel on OsdFormBase that reads the zoom of the current graph's main active player through
 * ProgDvbPublic and lets remote arrow keys step it. The form stores no zoom. Load and each handled
 * arrow key call UpdateImformation, which invokes the current-graph delegate again and reads the
 * player's value back. InitializeComponent must run before any update because it creates the bar.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex
{
	public partial class OSDZoomForm : ElmeVex.OsdFormBase
	{

		#region | public
		
		/// <summary>
		/// Always reports this panel as a dialog window.
		/// </summary>
		public override bool IsDialogWnd() 
		{
			return true;
		}
		
		#endregion
	

		#region | ctor | dtor |

		public OSDZoomForm()
		{
			// Dispose disposes the container only when it is non-null, so starting from null is
			// safe for it.
			components = null;
			
			// Creates ZoomProgressBar, which every update below writes to.
			InitializeComponent();
		}
		
		#endregion
	
		/// <summary>
		/// Shows 100% when no active player exists. The bar's range is 20 to 400.
		/// </summary>
		public override void UpdateImformation()
		{
			// This default stays when the graph has no main active player.
			int value = 100;
            
            // The delegate is invoked again for each use, so a present player is looked up twice.
            if(ProgDvbPublic._m.OnGetCurrentGraph.Invoke().GetActivePlayerMain() != null)
                value = ProgDvbPublic._m.OnGetCurrentGraph.Invoke().GetActivePlayerMain().GetZoom();

			// No space before the sign here, e.g. 150 shows as "150%".
			ZoomProgressBar.Text = value.ToString() + "%";
			ZoomProgressBar.Value = value;
	
			// The base update runs only after the bar holds the new value.
			base.UpdateImformation();
		}
		
		private void OSDZoomForm_Load(object sender, System.EventArgs e)
		{
			// Fills the bar before the panel is first shown.
			UpdateImformation();
		}
		
		
		/// <summary>
		/// No player: keys ignored. Left or Down lowers the zoom by one percent and Right or Up
		/// raises it, e.g. 150 becomes 149 or 151. OK is handled (true) and other keys are not.
		/// </summary>
		public override bool SendRcKey(ProgDvb.EKeys key)
		{
			switch (key)
			{
				case ProgDvb.EKeys.VK_OK:
					return true;
				
				case ProgDvb.EKeys.VK_LEFT:
				case ProgDvb.EKeys.VK_DOWN:
				{
					// Checked first so GetZoom is only called on an existing player.
					if (ProgDvbPublic._m.OnGetCurrentGraph.Invoke().GetActivePlayerMain() == null)
						break;
					int newValue = ProgDvbPublic._m.OnGetCurrentGraph.Invoke().GetActivePlayerMain().GetZoom();
					
					// StartZoom receives the graph, not the player, together with the new value.
					ProgDvbPublic._m.StartZoom(ProgDvbPublic._m.OnGetCurrentGraph.Invoke(), newValue - 1);
						
					UpdateImformation();
					break;
				}
				case ProgDvb.EKeys.VK_RIGHT:
				case ProgDvb.EKeys.VK_UP:
				{
					if (ProgDvbPublic._m.OnGetCurrentGraph.Invoke().GetActivePlayerMain() == null)
						break;
					int newValue = ProgDvbPublic._m.OnGetCurrentGraph.Invoke().GetActivePlayerMain().GetZoom();
					
					ProgDvbPublic._m.StartZoom(ProgDvbPublic._m.OnGetCurrentGraph.Invoke(), newValue + 1);
					
					UpdateImformation();
					break;
				}
			}
			
			// Handled arrow keys also return false; only VK_OK returned true above.
			return false;
		}
		
		#region | Component Designer generated code |
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
							
		/// <summary>
		/// Builds the bar with a range of 20 to 400, Normal style and a start value of 0, places
		/// the panel at Left 270, Top 250, and wires Load to fill it.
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
            this.ZoomProgressBar.Maximum = 400D;
            this.ZoomProgressBar.Minimum = 20D;
            this.ZoomProgressBar.Name = "ZoomProgressBar";
            this.ZoomProgressBar.ShowText = true;
            this.ZoomProgressBar.SkinRegions = skinRegionCollection2;
            this.ZoomProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Normal;
            this.ZoomProgressBar.TabStop = false;
            this.ZoomProgressBar.Value = 0D;
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // OSDZoomForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.ZoomProgressBar);
            this.Name = "OSDZoomForm";
            this.Left = 270;
            this.Top = 250;
            this.Load += new System.EventHandler(this.OSDZoomForm_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
    
}
