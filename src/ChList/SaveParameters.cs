using System;
using System.Collections.Generic;

namespace ChList
{
	/// <summary>What a save of the channel base includes.</summary>
	public class SaveParameters
	{
		public SortedDictionary<uint, bool> DevIDList;
		public bool bIncludeExt = true;
		public bool bIncludeTrees = true;
	}
}
