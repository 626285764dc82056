/*
 * Decides whether a channel search spans several channel trees and builds the merged tree to
 * search. Global mode needs the root view or the search-all option, plus at least two qualifying
 * trees. Empty trees never qualify. Outside the root, the favorites, history and most-popular
 * trees are also skipped.
 */
using ChList;

namespace UIC.ChannelList.AppWindowChannelListStates
{
	public class GlobalSearchState
	{
		public bool IsGlobalMode(bool isRoot)
		{
			return (isRoot || Options.bSearchInAllLists) && IsMoreOneListForSearch(isRoot);
		}

		private bool IsMoreOneListForSearch(bool isRoot)
		{
			bool bOne = false;
			foreach (ChannelTree tree in ChList.ChannelList._m.GetTreesList())
			{
				if (IsGoodListForGlobalSearch(isRoot, tree))
				{
					// Stops at the second qualifying tree, since two are enough.
					if (bOne)
						return true;
					bOne = true;
				}
			}
			return false;
		}

		private bool IsGoodListForGlobalSearch(bool isRootNow, ChannelTree tree)
		{
			if (tree.Info_IsEmpty())
				return false;

			if (isRootNow)
				return true;

			if (tree is FavoritesTree)
				return false;
			if (tree is ChListHistoryTree)
				return false;
			if (tree is MostPopularTree)
				return false;

			return true;
		}

		internal ChannelTree CollectAllNodesFromAllTrees(bool isRoot, string searchText)
		{
			ChannelTree fresh = new ChannelTree();

			foreach (ChannelTree tree in ChList.ChannelList._m.GetTreesList())
			{
				if (IsGoodListForGlobalSearch(isRoot, tree))
				{
					// The default selection filled in by each copy is discarded.
					Node defSelected = null;
					fresh.CopyFromForGlobal(tree, searchText, ref defSelected);
				}
			}

			return fresh;
		}
	}
}
