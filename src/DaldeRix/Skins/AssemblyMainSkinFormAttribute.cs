using System;

namespace DaldeRix.Skins
{
	public class AssemblyMainSkinFormException : Exception
	{
		public AssemblyMainSkinFormException(string message) : base(message)
		{
		}
	}

	/// <summary>Names the main skin form of an application assembly, for the skin editor.</summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class AssemblyMainSkinFormAttribute : Attribute
	{
		public AssemblyMainSkinFormAttribute(Type skinFormType)
		{
			if (skinFormType == null || !typeof(SkinForm).IsAssignableFrom(skinFormType))
				throw new AssemblyMainSkinFormException("The main skin form type must derive from SkinForm: " + skinFormType);
			SkinFormType = skinFormType;
		}

		public Type SkinFormType { get; private set; }
	}
}
