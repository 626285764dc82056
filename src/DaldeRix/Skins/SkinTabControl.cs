using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	public enum TabControlStyle
	{
		Default,
		Chrome
	}

	/// <summary>A tab control; in Chrome style it draws flat tabs in its own colours.</summary>
	public class SkinTabControl : TabControl, ISkinComponent
	{
		TabControlStyle _style;

		/// <summary>Pages are made by code at run time, so the skin keeps none of them.</summary>
		[DefaultValue(false)]
		public bool DynamicPages { get; set; }

		[DefaultValue(TabControlStyle.Default)]
		public TabControlStyle StyleMode
		{
			get { return _style; }
			set
			{
				_style = value;
				DrawMode = value == TabControlStyle.Chrome ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
				Invalidate();
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (_style != TabControlStyle.Chrome) {
				base.OnDrawItem(e);
				return;
			}
			bool sel = e.Index == SelectedIndex;
			Color back = sel ? ControlPaint.Light(BackColor) : BackColor;
			using (Brush b = new SolidBrush(back))
				e.Graphics.FillRectangle(b, e.Bounds);
			TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, e.Bounds, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			base.OnDrawItem(e);
		}

		public Component[] GetSkinComponents()
		{
			if (DynamicPages)
				return new Component[0];
			List<Component> list = new List<Component>();
			foreach (TabPage p in TabPages)
				if (p is ISkinObject)
					list.Add(p);
			return list.ToArray();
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
			Invalidate();
		}
	}

	public class SkinTabPage : TabPage, ISkinComponent
	{
		public SkinTabPage()
		{
		}

		public SkinTabPage(string text) : base(text)
		{
		}

		public Component[] GetSkinComponents()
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
			Invalidate(true);
		}
	}
}
