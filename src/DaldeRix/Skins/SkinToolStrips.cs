using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>Tool strip whose RenderMode Custom means the skin renderer.</summary>
	public class SkinToolStrip : ToolStrip, ISkinComponent
	{
		public new ToolStripRenderMode RenderMode
		{
			get { return base.RenderMode; }
			set { SkinStrip.SetRenderMode(this, value); }
		}

		/// <summary>Raised when the strip itself is shown or hidden (not when its parent is).</summary>
		public event System.EventHandler FormShown, FormHidden;

		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			var h = value ? FormShown : FormHidden;
			if (h != null)
				h(this, System.EventArgs.Empty);
		}

		public virtual Component[] GetSkinComponents()
		{
			return SkinObject.GetItemSkinComponents(Items);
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

	internal static class SkinStrip
	{
		public static void SetRenderMode(ToolStrip strip, ToolStripRenderMode mode)
		{
			if (mode == ToolStripRenderMode.Custom)
				strip.Renderer = new SkinToolStripRenderer();
			else
				strip.RenderMode = mode;
		}

		public static Component[] With(Component[] items, params Component[] more)
		{
			List<Component> list = new List<Component>(items);
			foreach (Component c in more)
				if (c != null)
					list.Add(c);
			return list.ToArray();
		}
	}

	/// <summary>
	/// The main menu: DefaultMenuItem holds the skin colours of items that use default colours, and
	/// DefaultDropDown the look of drop-downs.
	/// </summary>
	public class SkinMenuStrip : MenuStrip, ISkinComponent
	{
		public SkinMenuStrip()
		{
			DefaultMenuItem = new SkinToolStripMenuItem();
			DefaultMenuItem.Name = "DefaultMenuItem";
			DefaultDropDown = new SkinToolStripDropDownMenu();
			DefaultDropDown.Name = "DefaultDropDown";
			DefaultDropDown.DefaultMenuItem = DefaultMenuItem;
		}

		[Browsable(false)]
		public SkinToolStripMenuItem DefaultMenuItem { get; set; }

		[Browsable(false)]
		public SkinToolStripDropDownMenu DefaultDropDown { get; set; }

		public new ToolStripRenderMode RenderMode
		{
			get { return base.RenderMode; }
			set { SkinStrip.SetRenderMode(this, value); }
		}

		public Component[] GetSkinComponents()
		{
			return SkinStrip.With(SkinObject.GetItemSkinComponents(Items), DefaultMenuItem, DefaultDropDown);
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

	public class SkinToolStripDropDownMenu : ToolStripDropDownMenu, ISkinComponent
	{
		[Browsable(false)]
		public SkinToolStripMenuItem DefaultMenuItem { get; set; }

		public new ToolStripRenderMode RenderMode
		{
			get { return base.RenderMode; }
			set { SkinStrip.SetRenderMode(this, value); }
		}

		public Component[] GetSkinComponents()
		{
			return SkinObject.GetItemSkinComponents(Items);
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

	public class SkinContextMenuStrip : ContextMenuStrip, ISkinComponent
	{
		public SkinContextMenuStrip()
		{
		}

		public SkinContextMenuStrip(IContainer container) : base(container)
		{
		}

		[Browsable(false)]
		public SkinToolStripMenuItem DefaultMenuItem { get; set; }

		public new ToolStripRenderMode RenderMode
		{
			get { return base.RenderMode; }
			set { SkinStrip.SetRenderMode(this, value); }
		}

		public Component[] GetSkinComponents()
		{
			return SkinObject.GetItemSkinComponents(Items);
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

	public class SkinToolStripPanel : ToolStripPanel, ISkinComponent
	{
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
			Invalidate();
		}
	}
}
