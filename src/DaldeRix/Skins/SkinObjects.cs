/*
 * The concrete SkinObject kinds, each holding one stored value that CreateValue turns back into a
 * live value. SkinControlObject.Create records an object's skin properties and its named skin
 * components as child items. Its CreateValue makes a new instance and applies those items to it.
 * Arrays and item lists rebuild arrays from their children. Clone copies child collections deeply,
 * while the MemberwiseClone behind it shares leaf values such as fonts, image lists and images
 * between copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	public class SkinNullObject : SkinObject
	{
		public SkinNullObject(string name, Type valueType) : base(name, valueType)
		{
		}

		public override object CreateValue()
		{
			return null;
		}
	}

	/// <summary>A plain value: number, enum, point, size, image, regions...</summary>
	public class SkinPropertyObject : SkinObject
	{
		public SkinPropertyObject(string name, Type valueType, object value) : base(name, valueType)
		{
			Value = value;
		}

		public object Value { get; set; }

		/// <summary>
		/// Regions are cloned on every call so that each target gets its own copy; any other value
		/// is returned as stored.
		/// </summary>
		public override object CreateValue()
		{
			SkinRegionCollection rc = Value as SkinRegionCollection;
			if (rc != null)
				return rc.Clone();
			SkinRegion r = Value as SkinRegion;
			return r != null ? r.Clone() : Value;
		}
	}

	public class SkinColorObject : SkinObject
	{
		public SkinColorObject(string name, Color color) : base(name, typeof(Color))
		{
			Color = color;
		}

		public Color Color { get; set; }

		public override object CreateValue()
		{
			return Color;
		}
	}

	public class SkinFontObject : SkinObject
	{
		public SkinFontObject(string name, Font font) : base(name, typeof(Font))
		{
			Font = font;
		}

		public Font Font { get; set; }

		public override object CreateValue()
		{
			return Font;
		}
	}

	public class SkinImageListObject : SkinObject
	{
		public SkinImageListObject(string name, ImageList imageList) : base(name, typeof(ImageList))
		{
			ImageList = imageList;
		}

		public ImageList ImageList { get; set; }

		public override object CreateValue()
		{
			return ImageList;
		}
	}

	/// <summary>A component or sub-object: its skin properties and skinned children.</summary>
	public class SkinControlObject : SkinObject
	{
		public SkinControlObject(string name, Type valueType) : base(name, valueType)
		{
			Items = new SkinObjectCollection();
		}

		public SkinObjectCollection Items { get; private set; }

		/// <summary>
		/// Unless all is set, only values that ShouldSerializeValue reports as changed are kept,
		/// but sub-object properties are always included.
		/// </summary>
		internal static SkinControlObject Create(string name, object value, bool all)
		{
			SkinControlObject o = new SkinControlObject(name, value.GetType());
			foreach (PropertyDescriptor p in GetSkinPropertyInfos(value.GetType())) {
				if (!all && !IsSubObjectType(p.PropertyType) && !p.ShouldSerializeValue(value))
					continue;
				object v = p.GetValue(value);
				// A property that returns the object itself is skipped so that recording does not
				// recurse without end.
				if (v == value)
					continue;
				o.Items.Add(CreateSkinObject(p.Name, p.PropertyType, v, all));
			}
			ISkinComponent sc = value as ISkinComponent;
			if (sc != null) {
				foreach (Component c in sc.GetSkinComponents()) {
					// Unnamed components are skipped because applying a skin finds children by
					// name.
					string n = GetComponentName(c);
					if (!string.IsNullOrEmpty(n))
						o.Items.Add(CreateSkinObject(n, c.GetType(), c, all));
				}
			}
			return o;
		}

		public override object CreateValue()
		{
			// ValueType needs a public parameterless constructor.
			object v = Activator.CreateInstance(ValueType);
			SetSkinProperties(ValueType, v, Items);
			return v;
		}

		public override SkinObject Clone()
		{
			SkinControlObject o = (SkinControlObject)base.Clone();
			o.Items = Items.Clone();
			return o;
		}
	}

	public class SkinArrayObject : SkinObject, IEnumerable
	{
		List<SkinObject> _items = new List<SkinObject>();

		public SkinArrayObject(string name, Type valueType) : base(name, valueType)
		{
		}

		public int Length
		{
			get { return _items.Count; }
		}

		public void Add(SkinObject item)
		{
			_items.Add(item);
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		public override object CreateValue()
		{
			// A ValueType that is not an array gives an object[] of the same length.
			Type et = ValueType.IsArray ? ValueType.GetElementType() : typeof(object);
			Array a = Array.CreateInstance(et, _items.Count);
			for (int i = 0; i < _items.Count; i++)
				a.SetValue(_items[i].CreateValue(), i);
			return a;
		}

		public override SkinObject Clone()
		{
			SkinArrayObject o = (SkinArrayObject)base.Clone();
			o._items = new List<SkinObject>();
			foreach (SkinObject i in _items)
				o._items.Add(i.Clone());
			return o;
		}
	}

	/// <summary>A list of skin objects kept under one name.</summary>
	public class SkinItemsObject : SkinObject
	{
		public SkinItemsObject(string name, Type valueType) : base(name, valueType)
		{
			Items = new SkinObjectCollection();
		}

		public SkinObjectCollection Items { get; private set; }

		public override object CreateValue()
		{
			// The result is always object[], whatever ValueType says.
			object[] values = new object[Items.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = Items[i].CreateValue();
			return values;
		}

		public override SkinObject Clone()
		{
			SkinItemsObject o = (SkinItemsObject)base.Clone();
			o.Items = Items.Clone();
			return o;
		}
	}
}
