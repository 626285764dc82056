using BaseTypes;

namespace ChList
{
	public class MostPoularTreeView : MostPopularTree
	{
		/// <summary>Counts a channel the user opened.</summary>
		public static void stAfterChannelClick(Channel ch)
		{
			var t = TreesManager.GetMostPopularList();
			if (t != null && ch != null) t.Count(ch);
		}
	}
}
