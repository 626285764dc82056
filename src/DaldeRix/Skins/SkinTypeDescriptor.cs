/*
 * Presents an object to a property grid with only its skin properties. The base descriptor comes
 * from the object's own provider, and the property list is built from
 * SkinObject.GetSkinPropertyInfos for its runtime type.
 */
using System;
using System.ComponentModel;

namespace DaldeRix.Skins
{
	/// <summary>Shows only the skin properties of an object (for a property grid).</summary>
	public class SkinTypeDescriptor : CustomTypeDescriptor
	{
		public SkinTypeDescriptor(object obj) : base(TypeDescriptor.GetProvider(obj).GetTypeDescriptor(obj))
		{
			Object = obj;
		}

		public object Object { get; private set; }

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The attributes argument is ignored, so filtered and unfiltered requests return the
			// same list.
			return new PropertyDescriptorCollection(SkinObject.GetSkinPropertyInfos(Object.GetType()));
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			return Object;
		}
	}
}
