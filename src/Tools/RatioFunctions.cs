using System;
using BaseTypes;

namespace Tools
{
	/// <summary>
	/// Aspect ratio steps and conversions.
	/// </summary>
	public static class RatioFunctions
	{
		/// <summary> the ratio of a picture size; auto when the size is unknown </summary>
		public static Ratio RatioFromSize(int width, int height)
		{
			if (width <= 0 || height <= 0)
				return Ratio.Unknow();
			return Ratio.FromFloat((float)width / height);
		}

		/// <summary> the ratio after r in RatioExtension.ListForUI, from the first again after the last </summary>
		public static Ratio GetNextRatio(Ratio r)
		{
			Ratio[] l = RatioExtension.ListForUI;
			int i = Array.FindIndex(l, x => x.Value == r.Value);
			return l[(i + 1) % l.Length];
		}
	}
}
