using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>
	/// A menu item with skin colours per state and its own check/arrow images. With UseDefaultColors
	/// it takes them from its menu's DefaultMenuItem.
	/// </summary>
	public class SkinToolStripMenuItem : ToolStripMenuItem, ISkinComponent
	{
		/// <summary>Text colour of skinned items that have none of their own.</summary>
		public static Color g_DefaultForeColor = Color.Empty;

		public SkinToolStripMenuItem()
		{
		}

		public SkinToolStripMenuItem(string text) : base(text)
		{
		}

		public Color ItemNormalColor { get; set; }
		public Color ItemNormalTextColor { get; set; }
		public Color ItemActiveColor { get; set; }
		public Color ItemActiveTextColor { get; set; }
		public Color ItemPressedColor { get; set; }
		public Color ItemPressedTextColor { get; set; }
		public Color ItemBorderColor { get; set; }
		public Image ItemCheckImage { get; set; }
		public Image ItemArrowImage { get; set; }
		/// <summary>Space left between the item bounds and its painted background.</summary>
		public Padding BackgroundPadding { get; set; }

		[DefaultValue(false)]
		public bool UseDefaultColors { get; set; }

		/// <summary>The item whose colours this one shows: the menu's DefaultMenuItem, or itself.</summary>
		internal SkinToolStripMenuItem StyleItem
		{
			get
			{
				if (!UseDefaultColors)
					return this;
				SkinToolStripMenuItem d = null;
				if (Owner is SkinToolStripDropDownMenu)
					d = ((SkinToolStripDropDownMenu)Owner).DefaultMenuItem;
				else if (Owner is SkinMenuStrip)
					d = ((SkinMenuStrip)Owner).DefaultMenuItem;
				else if (Owner is SkinContextMenuStrip)
					d = ((SkinContextMenuStrip)Owner).DefaultMenuItem;
				return d ?? this;
			}
		}

		protected override ToolStripDropDown CreateDefaultDropDown()
		{
			SkinToolStripDropDownMenu dd = new SkinToolStripDropDownMenu();
			dd.OwnerItem = this;
			return dd;
		}

		public Component[] GetSkinComponents()
		{
			return SkinObject.GetItemSkinComponents(DropDownItems);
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

	public class SkinToolStripSeparator : ToolStripSeparator, ISkinComponent
	{
		[DefaultValue(false)]
		public bool UseDefaultColors { get; set; }

		/// <summary>Colour of the separator line; empty draws the usual line.</summary>
		public Color SeparatorTransparentColor { get; set; }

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

	/// <summary>A split button with a checked/unchecked image pair and a drop-down styled like DefaultDropDown.</summary>
	public class SkinToolStripSplitButton : ToolStripSplitButton, ISkinComponent
	{
		bool _checked;
		Image _checkedImage, _uncheckedImage;
		ToolStripDropDown _defaultDropDown;

		[DefaultValue(false)]
		public bool Checked
		{
			get { return _checked; }
			set { _checked = value; UpdateImage(); }
		}

		public Image CheckedImage
		{
			get { return _checkedImage; }
			set { _checkedImage = value; UpdateImage(); }
		}

		public Image UncheckedImage
		{
			get { return _uncheckedImage; }
			set { _uncheckedImage = value; UpdateImage(); }
		}

		/// <summary>Drop-down whose look (colours, font, renderer) this button's drop-down copies.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripDropDown DefaultDropDown
		{
			get { return _defaultDropDown; }
			set
			{
				_defaultDropDown = value;
				if (value != null && value != DropDown) {
					DropDown.BackColor = value.BackColor;
					DropDown.ForeColor = value.ForeColor;
					DropDown.Font = value.Font;
					DropDown.Renderer = value.Renderer;
				}
			}
		}

		void UpdateImage()
		{
			Image img = _checked ? _checkedImage : _uncheckedImage;
			if (img != null)
				Image = img;
		}

		protected override ToolStripDropDown CreateDefaultDropDown()
		{
			SkinToolStripDropDownMenu dd = new SkinToolStripDropDownMenu();
			dd.OwnerItem = this;
			return dd;
		}

		public Component[] GetSkinComponents()
		{
			return SkinObject.GetItemSkinComponents(DropDownItems);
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

	public class SkinToolStripButton : ToolStripButton, ISkinComponent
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
}
