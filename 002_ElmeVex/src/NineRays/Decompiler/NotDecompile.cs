/*
 * Declares an internal marker attribute that carries no data, only a parameterless constructor.
 */
namespace NineRays.Decompiler
{
	using System;
	
	class NotDecompile: System.Attribute
	{
		public NotDecompile(): base()
		{
		}
	}
}
