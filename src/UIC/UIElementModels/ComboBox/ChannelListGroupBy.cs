/*
 * Combo box model for the channel tree's grouping mode, limited to the modes the tree reports as
 * present. Captions come from GroupingOfChannels. GetUIMode maps the chosen caption back to its
 * mode, and falls back to channel-group grouping when nothing matches.
 */
using System.Collections.Generic;
using CPC;
using UIC.DialogPanels;
using ChList;
using ChList.Tree;
using UIC.ChannelList;

namespace UIC.UIElementModels.ComboBox
{
	internal class ChannelListGroupBy : BaseModel
	{
		private EGroupType[] modes;
		private ChannelTree _Tree;

		public ChannelListGroupBy(BaseDlgPanel context, ChannelTree tree)
			: base(context)
		{
			modes = tree.Info_CollectGroupsFromTree();
			_Tree = tree;
			CreateView(context);
		}

		protected override string GetValue()
		{
			return GroupingOfChannels.GetModeCaption(_Tree.Parameters.m_GroupType);
		}

		protected override string GetValueName()
		{
			return "group";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString("GroupBy");
		}

		public EGroupType GetUIMode()
		{
			string valueFromUI = GetValueFromUI();
			EGroupType[] array = modes;
			foreach (EGroupType m in array)
			{
				if (GroupingOfChannels.GetModeCaption(m) == valueFromUI)
				{
					return m;
				}
			}
			return EGroupType.gt_ChannelGroup;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			EGroupType[] array = modes;
			foreach (EGroupType m in array)
			{
				string modeCaption = GroupingOfChannels.GetModeCaption(m);
				if (modeCaption == currentValue)
				{
					// The index is taken before the add, so it points at this caption even when
					// the list already held items.
					current = list.Count;
				}
				list.Add(modeCaption);
			}
		}
	}
}
