/*
 * Combo box model that chooses between single-line and compact layout for channels with logos. The
 * shown value follows the compact flag in the tree parameters, and IsCompact reports whether the
 * user picked the compact caption.
 */
using System.Collections.Generic;
using CPC;
using UIC.DialogPanels;
using ChList.Tree;
using ChList.Storage;
using UIC.ChannelList;

namespace UIC.UIElementModels.ComboBox
{
	internal class ChannelListStyleMeldaTra : BaseModel
	{
		private ChListTreeParameters _Tree;

		/// <summary>
		/// This order is the order of the popup choices.
		/// </summary>
		private ETreeLayoutStyle[] styles = new ETreeLayoutStyle[2]
		{
			ETreeLayoutStyle.ctSingleLine,
			ETreeLayoutStyle.compact
		};

		public ChannelListStyleMeldaTra(BaseDlgPanel context, ChListTreeParameters tree)
			: base(context)
		{
			_Tree = tree;
			CreateView(context);
		}

		protected override string GetValue()
		{
			// A set TF_ChannelWithLogoIsCompact bit means compact. Otherwise the layout is single
			// line.
			return ChannelListStyles.GetCaption(((_Tree.m_TreeFlags & ChListTreeParameters.ETreeFlags.TF_ChannelWithLogoIsCompact) != (ChListTreeParameters.ETreeFlags)0) ? ETreeLayoutStyle.compact : ETreeLayoutStyle.ctSingleLine);
		}

		protected override string GetValueName()
		{
			return "Style";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString("StyleOfChannelsWithLogoShort");
		}

		public bool IsCompact()
		{
			// Compares captions, so any text other than the compact caption counts as single line.
			return GetValueFromUI() == ChannelListStyles.GetCaption(ETreeLayoutStyle.compact);
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			ETreeLayoutStyle[] array = styles;
			foreach (ETreeLayoutStyle style in array)
			{
				string caption = ChannelListStyles.GetCaption(style);
				if (caption == currentValue)
				{
					current = list.Count;
				}
				list.Add(caption);
			}
		}
	}
}
