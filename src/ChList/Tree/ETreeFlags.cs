using System;

namespace ChList.Tree
{
	[Flags]
	public enum ETreeFlags {
		None = 0,
		Compact = 1,
		CompactStyle = 1 << 1,
		Nothing = 0
	}
}
