/*
 * Shows a small dialog panel with a progress bar giving the zoom of the control engine's current
 * audio graph, and lets remote keys move that zoom by one point. The form keeps no zoom of its
 * own. The Load handler and each zoom key branch call UpdateImformation, which fetches the current
 * graph again and reads its zoom. The bar therefore shows the graph's value, not a value the form
 * computed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using MediaPortal;

namespace ElmeVex
{
	public partial class OSDZoomForm : OSDBaseForm
	{
		/// <summary>
		/// The designer container is disposed only on an explicit Dispose (disposing true); the
		/// base class does the rest in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the bar with a range of 20 to 400 and a start value of 0, adds the label, places
		/// the panel at Left 25, Top 400 and wires Load; resource strings supply the remaining
		/// layout.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDZoomForm));
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(182, 22);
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
			this.ZoomProgressBar.SkinRegions = skinRegionCollection1;
			this.ZoomProgressBar.StyleMode = default(DaldeRix.Skins.SkinProgressBarStyleMode);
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

		/// <summary>
		/// This panel always reports itself as a dialog window.
		/// </summary>
		public override bool IsDialogWnd()
		{
			return true;
		}

		public OSDZoomForm()
			: base()
		{
			// ZoomProgressBar is null until this runs, so nothing may call UpdateImformation
			// earlier.
			InitializeComponent();
		}

		public override void UpdateImformation()
		{
			// With no audio graph the overlay shows 100 %. Otherwise GraphAudio() is called a
			// second time to read the zoom.
			int val = (MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph().GraphAudio() == null ?
				100 :
				MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph().GraphAudio().GetZoomValue()
			);

			// The text has a space before the sign, e.g. a zoom of 150 shows as "150 %".
			ZoomProgressBar.Text = (val.ToString() + " %");
			ZoomProgressBar.Value = val;

			// The base update runs after the bar holds the new value.
			base.UpdateImformation();
		}

		void OSDZoomForm_Load(object sender, EventArgs e)
		{
			// Fills the bar before the panel is first shown.
			UpdateImformation();
		}

		public override bool SendRcKey(MediaPortal.RcCodes.EKeys key)
		{
			switch (key)
			{
				// Only Zoom_One reports the key as consumed. The zoom keys below change the zoom
				// but still reach return false.
				case MediaPortal.RcCodes.EKeys.Zoom_One:
					return true;

				case MediaPortal.RcCodes.EKeys.Zoom_Minus:
				// Move_Up steps the zoom down one percent, and Move_Down below steps it up.
				case MediaPortal.RcCodes.EKeys.Move_Up:
					{
						// With no audio graph the key changes nothing and the method returns
						// false.
						if (MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph().GraphAudio() == null)
							break;
						int val = MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph().GraphAudio().GetZoomValue();

						// The graph is fetched once more for the call; e.g. a zoom of 100 is sent
						// as 99.
						MediaPortal._mpControlEngine._m.ZoomChangeTo(MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph(), val - 1);

						// Re-reads the zoom from the graph rather than showing val - 1 directly.
						UpdateImformation();
					}
					break;

				case MediaPortal.RcCodes.EKeys.Zoom_Plus:
				case MediaPortal.RcCodes.EKeys.Move_Down:
					{
						if (MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph().GraphAudio() == null)
							break;
						int val = MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph().GraphAudio().GetZoomValue();

						MediaPortal._mpControlEngine._m.ZoomChangeTo(MediaPortal._mpControlEngine._m.m_pInterfaceApi.ActionList_GetCurrentGraph(), val + 1);

						UpdateImformation();
					}
					break;

			}

			// Every key except Zoom_One ends here, handled or not.
			return false;
		}
	}
}
