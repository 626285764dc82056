using System;

namespace Providers
{
	/// <summary>Functions of a tuner device, as flags of AvailableFunctions.</summary>
	public static class TunerFunctions
	{
		public const AvailableFunctions.EFlags CAM = AvailableFunctions.EFlags.CAM;
	}
}
