using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>A panel that draws skin regions and can take their outline as its shape.</summary>
	public class SkinPanel : Panel, ISkinComponent
	{
		SkinRegionCollection _regions = new SkinRegionCollection();
		bool _toParentRegion;

		public SkinPanel()
		{
			DoubleBuffered = true;
		}

		public SkinRegionCollection SkinRegions
		{
			get { return _regions; }
			set { _regions = value ?? new SkinRegionCollection(); UpdateShape(); Invalidate(); }
		}

		/// <summary>When set, Shape regions cut the panel outline.</summary>
		[DefaultValue(false)]
		public bool ToParentRegion
		{
			get { return _toParentRegion; }
			set { _toParentRegion = value; UpdateShape(); }
		}

		/// <summary>When set, mouse input goes through the panel to what is under it.</summary>
		[DefaultValue(false)]
		public bool TransparentForMouse { get; set; }

		/// <summary>Raised when the panel itself is shown or hidden (not when its parent is).</summary>
		public event System.EventHandler FormShown, FormHidden;

		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			var h = value ? FormShown : FormHidden;
			if (h != null)
				h(this, System.EventArgs.Empty);
		}

		void UpdateShape()
		{
			if (_toParentRegion)
				Region = _regions.GetShape(Size);
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateShape();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			_regions.Draw(e.Graphics, ClientSize);
		}

		protected override void WndProc(ref Message m)
		{
			const int WM_NCHITTEST = 0x84, HTTRANSPARENT = -1;
			if (TransparentForMouse && m.Msg == WM_NCHITTEST && !DesignMode) {
				m.Result = (System.IntPtr)HTTRANSPARENT;
				return;
			}
			base.WndProc(ref m);
		}

		public virtual Component[] GetSkinComponents()
		{
			return SkinObject.GetChildSkinComponents(this);
		}

		public SkinObject GetSkinObject()
		{
			return SkinObject.CreateSkinObject(Name, GetType(), this);
		}

		public void SetSkinObject(SkinObject skin)
		{
			SkinObject.SetSkinForComponent(this, skin);
			OnSkined();
		}

		protected virtual void OnSkined()
		{
			UpdateShape();
			Invalidate(true);
		}
	}

	/// <summary>An invisible-by-design panel marking an active area of a skin.</summary>
	public class HitPanel : SkinPanel
	{
	}
}
