/*
 * Shows and adjusts the zoom height of the current graph's renderer. SendRcKey steps the zoom by
 * one for each Left/Down or Right/Up press, then refreshes the percentage text and bar. The helper
 * class creates the form under the name "Zoom".
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElmeVex;

namespace ElmeVex
{
	public partial class OSDZoomForm : OSDForm
	{
		#region Overrides
		public override bool IsDialogWnd()
		{
			return true;
		}
		public OSDZoomForm()
		{
			components = null;
			InitializeComponent();
		}

		public override void UpdateImformation()
		{
			// With no renderer the display falls back to 100%. The bar itself is ranged 20 to 400
			// in InitializeComponent.
			int percent = Global._m.OnGetCurrentGraph().GetGraphRender() == null ? 100 : Global._m.OnGetCurrentGraph().GetGraphRender().GetZoomerHeight();
			ZoomProgressBar.Text = percent.ToString() + "%";
			ZoomProgressBar.Value = percent;
			base.UpdateImformation();
		}

		void OSDZoomForm_Load(object sender, System.EventArgs e)
		{
			UpdateImformation();
		}
		public override bool SendRcKey(Global.EKeys key)
		{
			int step;
			switch(key)
			{
			case Global.EKeys.RC_Ok:
				return true;
			case Global.EKeys.RC_Left:
			case Global.EKeys.RC_down:
				// Without a renderer the key is ignored. Otherwise each press changes the height
				// by one, so 100 becomes 99 and the display reads 99%.
				if (Global._m.OnGetCurrentGraph().GetGraphRender() == null)
					break;
				step = Global._m.OnGetCurrentGraph().GetGraphRender().GetZoomerHeight();
				Global._m.OnGetCurrentGraph().GetGraphRender().SetZoomerHeight((int)(step -1));
				UpdateImformation();
				break;
			case Global.EKeys.RC_Right:
			case Global.EKeys.RC_Up: 
				if (Global._m.OnGetCurrentGraph().GetGraphRender() == null)
					break;
				step = Global._m.OnGetCurrentGraph().GetGraphRender().GetZoomerHeight();
				Global._m.OnGetCurrentGraph().GetGraphRender().SetZoomerHeight((int)(step + 1));
				UpdateImformation();
				break;
			}
			// Every key except Ok returns false.
			return false;
		}
		#endregion Overrides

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
			this.ZoomProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.One;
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
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.skinLabel2);
			this.Controls.Add(this.ZoomProgressBar);
			this.Left = 270;
			this.Name = "OSDZoomForm";
			this.Top = 250;
			this.Load += new System.EventHandler(this.OSDZoomForm_Load);
			this.ResumeLayout(false);

		}
	}

	class OSDWindowHelper_OSDZoomForm : OSDWindowHelper
	{
		#region Overrides
		public override string GetName()
		{
			return "Zoom";
		}
		public override bool CreateForm()
		{
			m_Form = new OSDZoomForm();
			return true;
		}
		#endregion Overrides
	}
}
