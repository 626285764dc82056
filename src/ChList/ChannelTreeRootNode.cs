using System;

namespace ChList
{
	/// <summary>A node that stands for a whole tree.</summary>
	public class ChannelTreeRootNode : Node
	{
		public ChannelTree Tree;
	}
}
