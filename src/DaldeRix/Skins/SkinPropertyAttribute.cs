using System;
using System.ComponentModel;

namespace DaldeRix.Skins
{
	/// <summary>Marks a property as (not) stored in a skin.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SkinPropertyAttribute : Attribute
	{
		public SkinPropertyAttribute(bool isSkinProperty)
		{
			IsSkinProperty = isSkinProperty;
		}

		public bool IsSkinProperty { get; private set; }
	}

	/// <summary>What a skin does with one property.</summary>
	public class SkinPropertyAttributes
	{
		public SkinPropertyAttributes(PropertyDescriptor property)
		{
			SkinPropertyAttribute a = (SkinPropertyAttribute)property.Attributes[typeof(SkinPropertyAttribute)];
			CanSaveValue = (a == null || a.IsSkinProperty) && (!property.IsReadOnly || SkinObject.IsSubObjectType(property.PropertyType));
		}

		public bool CanSaveValue { get; private set; }
	}
}
