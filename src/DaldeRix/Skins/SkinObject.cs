using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>
	/// The stored skin of one value: a property value, or a component with its skin properties and
	/// skinned children (SkinControlObject).
	/// </summary>
	public abstract class SkinObject
	{
		static readonly string[] NotSkinned = { "Name", "Text", "Tag", "TabIndex", "TabStop", "Enabled", "Visible", "Checked", "Value" };
		/// <summary>Layout and look settings of the WinForms classes that a skin may set besides images, colours, fonts and placement.</summary>
		static readonly string[] FormsStyle = { "Dock", "Anchor", "AutoSize", "BorderStyle", "FormBorderStyle", "FlatStyle", "TextAlign", "ImageAlign",
			"BackgroundImageLayout", "RenderMode", "ImageScaling", "DisplayStyle", "TextImageRelation", "Opacity", "SizeMode", "GripStyle" };

		protected SkinObject(string name, Type valueType)
		{
			Name = name;
			ValueType = valueType;
		}

		public string Name { get; set; }
		public Type ValueType { get; protected set; }
		/// <summary>Path (".-." separated) of the skin object this one takes its skin from.</summary>
		public string ReferenceSkinPath { get; set; }

		/// <summary>Builds the live value this object stands for.</summary>
		public abstract object CreateValue();

		public virtual SkinObject Clone()
		{
			return (SkinObject)MemberwiseClone();
		}

		internal static bool IsSubObjectType(Type t)
		{
			return typeof(ISkinObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t);
		}

		static bool IsLookKind(Type t)
		{
			return t == typeof(Color) || t == typeof(Font) || t == typeof(Point) || t == typeof(Size) || t == typeof(Padding) ||
				t == typeof(Rectangle) || typeof(Image).IsAssignableFrom(t) || t == typeof(ImageList) ||
				t == typeof(SkinRegion) || t == typeof(SkinRegionCollection) || t == typeof(SizingImage);
		}

		/// <summary>
		/// The properties a skin stores for a type: those marked [SkinProperty(true)], plus browsable,
		/// designer-serialized images, colours, fonts, placement and style values (of WinForms' own
		/// properties only the FormsStyle ones), minus [SkinProperty(false)].
		/// </summary>
		public static PropertyDescriptor[] GetSkinPropertyInfos(Type type)
		{
			List<PropertyDescriptor> list = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(type)) {
				SkinPropertyAttribute a = (SkinPropertyAttribute)p.Attributes[typeof(SkinPropertyAttribute)];
				if (a != null) {
					if (a.IsSkinProperty)
						list.Add(p);
					continue;
				}
				if (!p.IsBrowsable || p.SerializationVisibility == DesignerSerializationVisibility.Hidden || Array.IndexOf(NotSkinned, p.Name) >= 0)
					continue;
				Type t = p.PropertyType;
				bool forms = p.ComponentType.Assembly == typeof(Control).Assembly;
				bool kind = IsLookKind(t) || ((t.IsPrimitive || t.IsEnum) && (!forms || Array.IndexOf(FormsStyle, p.Name) >= 0));
				if (IsSubObjectType(t) || (!p.IsReadOnly && kind))
					list.Add(p);
			}
			return list.ToArray();
		}

		public static SkinObject CreateSkinObject(string name, Type type, object value)
		{
			return CreateSkinObject(name, type, value, false);
		}

		/// <summary>With all set, default values are kept too (a snapshot to go back to).</summary>
		internal static SkinObject CreateSkinObject(string name, Type type, object value, bool all)
		{
			if (value == null)
				return new SkinNullObject(name, type);
			if (value is Color)
				return new SkinColorObject(name, (Color)value);
			if (value is Font)
				return new SkinFontObject(name, (Font)value);
			if (value is ImageList)
				return new SkinImageListObject(name, (ImageList)value);
			if (value is Component || value is ISkinObject)
				return SkinControlObject.Create(name, value, all);
			Array array = value as Array;
			if (array != null) {
				SkinArrayObject a = new SkinArrayObject(name, value.GetType());
				foreach (object o in array)
					a.Add(CreateSkinObject(null, o != null ? o.GetType() : value.GetType().GetElementType(), o, all));
				return a;
			}
			return new SkinPropertyObject(name, value.GetType(), value);
		}

		/// <summary>Applies a skin object to a component (its properties and skinned children).</summary>
		public static void SetSkinForComponent(object component, SkinObject skin)
		{
			SkinControlObject sco = skin as SkinControlObject;
			if (component == null || sco == null)
				return;
			SetSkinProperties(component.GetType(), component, sco.Items);
		}

		public static void SetSkinProperties(Type type, object obj, SkinObjectCollection items)
		{
			if (obj == null || items == null)
				return;
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(type);
			Control ctl = obj as Control;
			if (ctl != null)
				ctl.SuspendLayout();
			try {
				foreach (SkinObject item in items) {
					PropertyDescriptor p = item.Name != null ? props[item.Name] : null;
					if (p != null && !(item is SkinControlObject && typeof(Component).IsAssignableFrom(item.ValueType))) {
						object cur = p.GetValue(obj);
						if (IsSubObjectType(p.PropertyType) && item is SkinControlObject && cur != null) {
							ApplyTo(cur, item);
							continue;
						}
						if (p.IsReadOnly)
							continue;
						try {
							p.SetValue(obj, item.CreateValue());
						} catch (Exception) {
							// a value the property refuses is left as it is
						}
						continue;
					}
					object child = FindComponent(obj, item.Name);
					if (child != null)
						ApplyTo(child, item);
				}
			} finally {
				if (ctl != null)
					ctl.ResumeLayout();
			}
		}

		static void ApplyTo(object target, SkinObject skin)
		{
			ISkinObject so = target as ISkinObject;
			if (so != null)
				so.SetSkinObject(skin);
			else
				SetSkinForComponent(target, skin);
		}

		internal static string GetComponentName(object c)
		{
			Control ctl = c as Control;
			if (ctl != null)
				return ctl.Name;
			ToolStripItem item = c as ToolStripItem;
			if (item != null)
				return item.Name;
			Component comp = c as Component;
			return comp != null && comp.Site != null ? comp.Site.Name : null;
		}

		static object FindComponent(object owner, string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			ISkinComponent sc = owner as ISkinComponent;
			if (sc != null) {
				foreach (Component c in sc.GetSkinComponents())
					if (GetComponentName(c) == name)
						return c;
			}
			Control ctl = owner as Control;
			if (ctl != null) {
				Control[] found = ctl.Controls.Find(name, false);
				if (found.Length > 0)
					return found[0];
			}
			return null;
		}

		/// <summary>Skin components of a control: its skinned child controls, also those inside plain containers.</summary>
		internal static Component[] GetChildSkinComponents(Control ctl)
		{
			List<Component> list = new List<Component>();
			AddChildSkinComponents(ctl, list);
			return list.ToArray();
		}

		static void AddChildSkinComponents(Control ctl, List<Component> list)
		{
			foreach (Control c in ctl.Controls) {
				if (c is ISkinObject)
					list.Add(c);
				else
					AddChildSkinComponents(c, list);
			}
		}

		/// <summary>Skin components of a tool strip: its skinned items.</summary>
		internal static Component[] GetItemSkinComponents(ToolStripItemCollection items)
		{
			List<Component> list = new List<Component>();
			foreach (ToolStripItem c in items)
				if (c is ISkinObject)
					list.Add(c);
			return list.ToArray();
		}
	}
}
