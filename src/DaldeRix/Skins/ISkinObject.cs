using System.ComponentModel;

namespace DaldeRix.Skins
{
	/// <summary>An object whose skin can be read and set as a whole.</summary>
	public interface ISkinObject
	{
		SkinObject GetSkinObject();
		void SetSkinObject(SkinObject skin);
	}

	/// <summary>A skinned component that lists the skinned components inside it.</summary>
	public interface ISkinComponent : ISkinObject
	{
		Component[] GetSkinComponents();
	}
}
