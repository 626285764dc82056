using System.ComponentModel;

namespace DaldeRix.Skins
{
	/// <summary>Base of style objects: they are skinned as sub-objects of their control.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class SkinStylePart : ISkinObject
	{
		public SkinObject GetSkinObject()
		{
			return SkinObject.CreateSkinObject(null, GetType(), this);
		}

		public void SetSkinObject(SkinObject skin)
		{
			SkinObject.SetSkinForComponent(this, skin);
		}

		public override string ToString()
		{
			return "";
		}
	}
}
