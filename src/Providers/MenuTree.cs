using System.Collections.Generic;

namespace Providers
{
	/// <summary>The TV sources as a menu: devices with their providers.</summary>
	public class MenuTree
	{
		public enum EMode { All = 0, ForScanMenu }

		public class Item
		{
			public string Text;
			public object Tag;
			public bool IsAll;
			public List<Item> Nodes = new List<Item>();

			public string GetText() { return Text; }
		}
	}
}
