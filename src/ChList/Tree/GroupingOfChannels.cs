namespace ChList.Tree
{
	/// <summary>Grouping of a list's channels into folders.</summary>
	public static class GroupingOfChannels
	{
		public static string GetModeCaption(EGroupType t)
		{
			switch (t)
			{
				case EGroupType.Category: return CPC.Loc.g.GetString("By category");
				case EGroupType.City: return CPC.Loc.g.GetString("By city");
			}
			return CPC.Loc.g.GetString("No groups");
		}
	}
}
