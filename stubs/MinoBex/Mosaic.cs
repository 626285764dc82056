// Stand-in for the native mosaic (channel preview grid) of the old engine wrapper: previews
// need a decoder, which the stand-in engine has not, so no request is taken.
using System.Collections.Generic;

namespace MinoBex
{
	public class Mosaic
	{
		public enum EResult { Ok = 0, NotFound, Scrambled, NoSignal }

		public static bool Request(int width, int height, List<BaseTypes.Channel> channels, List<CDiseqTreeItem> diseqItems)
		{
			return false;
		}

		public static void Terminate() { }
	}
}
