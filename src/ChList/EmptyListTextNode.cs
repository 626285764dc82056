using System;

namespace ChList
{
	/// <summary>The text shown in place of an empty list.</summary>
	public class EmptyListTextNode : Node
	{
		public EmptyListTextNode(string text) : base(text, EType.InfoLine, null) { }
		/// <summary> "Waiting" while channels are still to come, else "Empty" </summary>
		public EmptyListTextNode(bool beforeNewChannels) : this(CPC.Loc.g.GetString(beforeNewChannels ? "Waiting" : "Empty")) { }
	}
}
