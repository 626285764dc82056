using System.ComponentModel;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	public class SkinListView : ListView, ISkinComponent
	{
		public Component[] GetSkinComponents()
		{
			return new Component[0];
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

	/// <summary>A tree view; MultiSelect tells how the channel list selects several nodes.</summary>
	public class SkinTreeView : TreeView, ISkinComponent
	{
		[DefaultValue(TreeViewMultiSelect.None)]
		public TreeViewMultiSelect MultiSelect { get; set; }

		public Component[] GetSkinComponents()
		{
			return new Component[0];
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

	public class SkinTextBox : TextBox, ISkinComponent
	{
		public Component[] GetSkinComponents()
		{
			return new Component[0];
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

	public class SkinUserControl : UserControl, ISkinComponent
	{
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
			Invalidate(true);
		}
	}

	/// <summary>A splitter drawn from skin regions.</summary>
	public class SkinSpliter : Splitter, ISkinComponent
	{
		SkinRegionCollection _regions = new SkinRegionCollection();

		public SkinRegionCollection SkinRegions
		{
			get { return _regions; }
			set { _regions = value ?? new SkinRegionCollection(); Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			_regions.Draw(e.Graphics, ClientSize);
		}

		public Component[] GetSkinComponents()
		{
			return new Component[0];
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
