using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace DaldeRix.Skins
{
	/// <summary>A stand-alone copy of a form for previews: its skinned components are its fields.</summary>
	public class ExForm : SkinForm
	{
		public override Component[] GetSkinComponents()
		{
			List<Component> list = new List<Component>();
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				Component c = f.GetValue(this) as Component;
				if (c is ISkinObject)
					list.Add(c);
			}
			return list.ToArray();
		}
	}
}
