/*
 * Combo box model for the channel list sort order. It offers the channel set of sort types, or the
 * file set when the tree holds only local files. It shows the caption of the sort type stored in
 * the tree parameters, and GetUIMode maps the chosen caption back. Captions from GetModeCaption
 * are used in both directions, so they must stay distinct within each set.
 */
using System.Collections.Generic;
using CPC;
using UIC.DialogPanels;
using ChList;
using ChList.Tree;
using UIC.ChannelList;

namespace UIC.UIElementModels.ComboBox
{
	internal class ChannelListSortBy : BaseModel
	{
		public static ESortType[] g_ChannelsSortType
		{
			// Each read builds a new array, so callers can't alter the shared set.
			get
			{
				return new ESortType[6]
				{
					ESortType.NONE,
					ESortType.Name,
					ESortType.ByNumber,
					ESortType.ByTypeAndCaption,
					ESortType.ByPopularity,
					ESortType.ByOriginalOrder
				};
			}
		}

		public static ESortType[] g_FilesSortType
		{
			get
			{
				return new ESortType[8]
				{
					ESortType.Name,
					ESortType.ByTime,
					ESortType.ByFolder,
					ESortType.TracksByGenres,
					ESortType.TracksByPerformers,
					ESortType.AlbumsByPerformers,
					ESortType.ByPopularity,
					ESortType.ByOriginalOrder
				};
			}
		}

		private ESortType[] modes;

		/// <summary>
		/// Read for the shown value. The tree passed separately only selects which set of modes is
		/// offered.
		/// </summary>
		private ChListTreeParameters _Tree;

		public ChannelListSortBy(BaseDlgPanel context, ChListTreeParameters treeParams, ChannelTree tree)
			: base(context)
		{
			modes = g_ChannelsSortType;
			// A null tree keeps the channel set.
			if (tree != null && tree.Parameters.IsOnlyLocalFiles())
			{
				modes = g_FilesSortType;
			}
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
			return Loc.g.GetString("Sort By");
		}

		public ESortType GetUIMode()
		{
			string valueFromUI = GetValueFromUI();
			ESortType[] array = modes;
			foreach (ESortType m in array)
			{
				if (GetModeCaption(m) == valueFromUI)
				{
					return m;
				}
			}
			// A caption that matches no mode falls back to source order.
			return ESortType.ByOriginalOrder;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			ESortType[] array = modes;
			foreach (ESortType m in array)
			{
				string modeCaption = GetModeCaption(m);
				if (modeCaption == currentValue)
				{
					current = list.Count;
				}
				list.Add(modeCaption);
			}
		}

		public static string GetModeCaption(ESortType m)
		{
			// The file-only types for genres, folder, performers and albums use general captions
			// rather than the SortBy_ keys.
			switch (m)
			{
			case ESortType.NONE:
				return Loc.g.GetString("SortBy_Unsorted");
			case ESortType.Name:
				return Loc.g.GetString("SortBy_Name");
			case ESortType.ByNumber:
				return Loc.g.GetString("SortBy_ByNumber");
			case ESortType.ByTypeAndCaption:
				return Loc.g.GetString("SortBy_ByTypeAndCaption");
			case ESortType.ByPopularity:
				return Loc.g.GetString("SortBy_ByPopularity");
			case ESortType.ByOriginalOrder:
				return Loc.g.GetString("SortBy_AsInSource");
			case ESortType.ByTime:
				return Loc.g.GetString("SortBy_ByTime");
			case ESortType.TracksByGenres:
				return Loc.g.GetString("Genres");
			case ESortType.ByFolder:
				return Loc.g.GetString("Folder");
			case ESortType.TracksByPerformers:
				return Loc.g.GetString("Performers");
			case ESortType.AlbumsByPerformers:
				return Loc.g.GetString("Album");
			// Types without their own case share the None caption.
			default:
				return Loc.g.GetString("None");
			}
		}
	}
}
