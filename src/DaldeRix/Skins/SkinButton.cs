using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>
	/// A button drawn from skin regions, one per state (normal, active, pressed, focus, disabled,
	/// and the same when checked). With no region art it is a plain button.
	/// </summary>
	public class SkinButton : Button, ISkinComponent
	{
		bool _checked, _hover, _pressed;
		Image _checkedImage, _uncheckedImage;

		public SkinButton()
		{
			RegionNormal = new SkinRegion();
			RegionActive = new SkinRegion();
			RegionPressed = new SkinRegion();
			RegionFocus = new SkinRegion();
			RegionDisable = new SkinRegion();
			RegionCheckedNormal = new SkinRegion();
			RegionCheckedActive = new SkinRegion();
			RegionCheckedPressed = new SkinRegion();
			RegionCheckedFocus = new SkinRegion();
			RegionCheckedDisable = new SkinRegion();
		}

		public SkinRegion RegionNormal { get; set; }
		public SkinRegion RegionActive { get; set; }
		public SkinRegion RegionPressed { get; set; }
		public SkinRegion RegionFocus { get; set; }
		public SkinRegion RegionDisable { get; set; }
		public SkinRegion RegionCheckedNormal { get; set; }
		public SkinRegion RegionCheckedActive { get; set; }
		public SkinRegion RegionCheckedPressed { get; set; }
		public SkinRegion RegionCheckedFocus { get; set; }
		public SkinRegion RegionCheckedDisable { get; set; }

		/// <summary>When set, a click toggles Checked.</summary>
		[DefaultValue(false)]
		public bool IsCheckable { get; set; }

		[DefaultValue(false)]
		public bool Checked
		{
			get { return _checked; }
			set { _checked = value; UpdateImage(); Invalidate(); }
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

		void UpdateImage()
		{
			Image img = _checked ? _checkedImage : _uncheckedImage;
			if (img != null)
				Image = img;
		}

		SkinRegion CurrentRegion()
		{
			SkinRegion r;
			if (!Enabled)
				r = _checked ? RegionCheckedDisable : RegionDisable;
			else if (_pressed)
				r = _checked ? RegionCheckedPressed : RegionPressed;
			else if (_hover)
				r = _checked ? RegionCheckedActive : RegionActive;
			else if (Focused)
				r = _checked ? RegionCheckedFocus : RegionFocus;
			else
				r = _checked ? RegionCheckedNormal : RegionNormal;
			if (r == null || r.Bitmap == null)
				r = _checked && RegionCheckedNormal != null && RegionCheckedNormal.Bitmap != null ? RegionCheckedNormal : RegionNormal;
			return r;
		}

		protected override void OnClick(EventArgs e)
		{
			if (IsCheckable)
				Checked = !Checked;
			base.OnClick(e);
		}

		protected override void OnMouseEnter(EventArgs e) { _hover = true; Invalidate(); base.OnMouseEnter(e); }
		protected override void OnMouseLeave(EventArgs e) { _hover = false; Invalidate(); base.OnMouseLeave(e); }
		protected override void OnMouseDown(MouseEventArgs e) { _pressed = true; Invalidate(); base.OnMouseDown(e); }
		protected override void OnMouseUp(MouseEventArgs e) { _pressed = false; Invalidate(); base.OnMouseUp(e); }

		protected override void OnPaint(PaintEventArgs e)
		{
			SkinRegion r = CurrentRegion();
			if (r == null || r.Bitmap == null) {
				base.OnPaint(e);
				return;
			}
			Control p = Parent;
			e.Graphics.Clear(p != null ? p.BackColor : BackColor);
			r.Draw(e.Graphics);
			if (!string.IsNullOrEmpty(Text))
				TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, SkinTextFlags.From(TextAlign));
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

	/// <summary>An invisible-by-design button marking a clickable area of a skin.</summary>
	public class HitButton : SkinButton
	{
	}
}
