using System;

namespace ChList.Tree
{
	public enum EGroupType {
		None = 0,
		Channels,
		NoGroups,
		SortType,
		Ungrouped,
		Category,
		City,
		ByFreq,
		ByProvider
	}
}
