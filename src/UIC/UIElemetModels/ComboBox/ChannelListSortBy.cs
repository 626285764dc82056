/*
 * Combo-box model for choosing a sort order for a channel list. Two fixed mode sets exist, one for
 * channels and one for lists of only local files, and the constructor picks between them from the
 * tree. The shown value comes from the sort type in the parameters object passed in, and GetUIMode
 * turns the chosen caption back into a mode by matching localized captions.
 */
using System.Collections.Generic;
using CPC.Loc;
using ChList.Tree;


namespace UIC.UIElemetModels.ComboBox
{
	class ChannelListSortBy : BaseModel
	{
		private ESortType[] modes;
		private ChListTreeParameters _Tree;
		/// <summary>
		/// Each access builds a new array, so one caller changing its copy does not affect what
		/// another caller gets.
		/// </summary>
		public static ESortType[] g_ChannelsSortType {get {return new [] {ESortType.Unsorted, ESortType.ByName, ESortType.ByNumber, ESortType.ByTypeAndCaption, ESortType.ByPopularity, ESortType.AsInSource};}}
		public static ESortType[] g_FilesSortType { get { return new[] { ESortType.ByName, ESortType.ByTime, ESortType.Folder, ESortType.TagGenre, ESortType.TagArtist, ESortType.TagAlbum, ESortType.ByPopularity, ESortType.AsInSource }; } }

		public ChannelListSortBy(UIC.LeftMenuPages.LeftMenuPageModelContext context, ChListTreeParameters treeParams, ChList.ChannelTree tree) : base(context)
		{
			modes = g_ChannelsSortType;
			// A null tree keeps the channel set.
			if(tree != null && tree.Parameters.IsOnlyLocalFiles())
				modes = g_FilesSortType;
			// The displayed sort type is read from treeParams; tree is only used to choose the
			// mode set.
			_Tree = treeParams;
			CreateView(context);
		}

		protected override string GetValue()
		{
			return GetModeCaption(_Tree.m_SortType);
		}
		protected override string GetValueName()
		{
			return "sort";
		}
		protected override string GetCaption()
		{
			return g.GetString("Sort By");
		}

		public ESortType GetUIMode()
		{
			var s = GetValueFromUI();
			foreach(var m in modes)
			{
				if(GetModeCaption(m) == s)
				{
					return m;
				}
			}
			// Unmatched captions fall back to AsInSource, which is in both mode sets.
			return ESortType.AsInSource;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{ 
			foreach(var m in modes)
			{
				var n = GetModeCaption(m);
				if(n == currentValue)
					current = list.Count;
				list.Add(n);
			}
		}

		/// <summary>
		/// Static so other code can caption a sort type without an instance; types with no case
		/// below get the "None" caption.
		/// </summary>
		public static string GetModeCaption(ESortType m)
		{
			switch (m)
			{
				// Listed first, but default still applies only to values with no matching case.
				default: return g.GetString("None");
				case ESortType.Unsorted: return g.GetString("SortBy_Unsorted");
				case ESortType.ByName: return g.GetString("SortBy_Name");
				case ESortType.ByNumber: return g.GetString("SortBy_ByNumber");
				case ESortType.ByTypeAndCaption: return g.GetString("SortBy_ByTypeAndCaption");
				case ESortType.ByPopularity: return g.GetString("SortBy_ByPopularity");
				case ESortType.AsInSource: return g.GetString("SortBy_AsInSource");
				case ESortType.ByTime: return g.GetString("SortBy_ByTime");
				case ESortType.TagGenre: return g.GetString("Genres");
				case ESortType.Folder: return g.GetString("Folder");
				case ESortType.TagArtist: return g.GetString("Performers");
				case ESortType.TagAlbum: return g.GetString("Album");
			}
		}
	}

}
