using System;

namespace Providers
{
	/// <summary>Properties of a video-on-demand source.</summary>
	public static class EVodSource
	{
		[Flags]
		public enum Flags { None = 0, DoNotShowInfo = 1 }
	}
}
