using System;

namespace DaldeRix.SkinEditor
{
	/// <summary>
	/// Raised when the skin application cannot be opened or its forms cannot be edited.
	/// </summary>
	public class SkinApplicationException : Exception
	{
		public SkinApplicationException(string message) : base(message) { }
		public SkinApplicationException(string message, Exception innerException) : base(message, innerException) { }
	}
}
