namespace ChannelListLib
{
	/// <summary>The group (folder) of an imported playlist entry.</summary>
	public class BaseImportedGroup
	{
		public string ID;
		public BaseImportedGroup(string id) { ID = id ?? ""; }
	}
}
