using System;
using System.Collections.ObjectModel;

namespace DaldeRix.Skins
{
	/// <summary>Skin objects by name: the forms of a skin file, or the items of one object.</summary>
	public class SkinObjectCollection : Collection<SkinObject>
	{
		public const string PathSeparator = ".-.";

		public SkinObject this[string name]
		{
			get { return GetSkinObject(name); }
		}

		public SkinObject GetSkinObject(string name)
		{
			foreach (SkinObject o in this)
				if (o.Name == name)
					return o;
			return null;
		}

		/// <summary>Finds an object by its path of names joined with ".-.".</summary>
		public SkinObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			SkinObjectCollection c = this;
			SkinObject o = null;
			foreach (string part in path.Split(new string[] { PathSeparator }, StringSplitOptions.None)) {
				o = c != null ? c.GetSkinObject(part) : null;
				if (o == null)
					return null;
				SkinControlObject sco = o as SkinControlObject;
				c = sco != null ? sco.Items : null;
			}
			return o;
		}

		public SkinObjectCollection Clone()
		{
			SkinObjectCollection c = new SkinObjectCollection();
			foreach (SkinObject o in this)
				c.Add(o.Clone());
			return c;
		}

		/// <summary>Loads a skin file (.xskin/.xsgui/.xsosd, .json, .xskinz/.skinz/.zip) or a skin folder.</summary>
		public static SkinObjectCollection LoadFrom(string fileName, out SkinInfo info)
		{
			return Skin.Load(fileName, out info);
		}

		/// <summary>Saves in the format the file name asks for (see LoadFrom).</summary>
		public void Save(string fileName, SkinInfo info)
		{
			Skin.Save(this, fileName, info, null);
		}

		/// <summary>Objects that name a reference and have no items of their own take its items.</summary>
		internal void ResolveReferences(SkinObjectCollection root)
		{
			foreach (SkinObject o in this) {
				SkinControlObject sco = o as SkinControlObject;
				if (sco == null)
					continue;
				if (!string.IsNullOrEmpty(o.ReferenceSkinPath) && sco.Items.Count == 0) {
					SkinControlObject r = root.FindByPath(o.ReferenceSkinPath) as SkinControlObject;
					if (r != null && r != sco)
						foreach (SkinObject i in r.Items)
							sco.Items.Add(i.Clone());
				}
				sco.Items.ResolveReferences(root);
			}
		}
	}
}
