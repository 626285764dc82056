using System;

namespace ChList
{
	/// <summary>The text shown in place of an empty list.</summary>
	public class EmptyListTextNode : Node
	{
		public EmptyListTextNode(string text) : base(text, EType.InfoLine, null) { }
	}
}
