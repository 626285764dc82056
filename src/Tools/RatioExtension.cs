using BaseTypes;

namespace Tools
{
	/// <summary>
	/// Aspect ratios offered in the interface.
	/// </summary>
	public static class RatioExtension
	{
		public static readonly Ratio DefaultRatio = new Ratio(16, 9);

		public static readonly Ratio[] ListForUI = new Ratio[]
		{
			Ratio.Unknow(), new Ratio(4, 3), new Ratio(16, 9), new Ratio(16, 10), new Ratio(5, 4), new Ratio(21, 9), Ratio.FreeRatio(),
		};

		/// <summary>
		/// "16:9", or the words for automatic and free ratio.
		/// </summary>
		public static string ToLocSting(this Ratio r)
		{
			if (r.IsAutoOrUnknow)
				return CPC.Loc.g.GetString("Auto");
			if (r.IsFree)
				return CPC.Loc.g.GetString("Free");
			return r.X + ":" + r.Y;
		}
	}
}
