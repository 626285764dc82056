/*
 * Combo-box model for choosing how the channel tree is grouped. The allowed modes are collected
 * from the tree once at construction, the shown value is the caption of the tree's current group
 * type, and GetUIMode maps the selected caption back to a mode by comparing captions.
 */
using System.Collections.Generic;
using System.Text;
using CPC.Loc;

namespace UIC.UIElemetModels.ComboBox
{
	class ChannelListGroupBy : BaseModel
	{
		private ChList.Tree.EGroupType[] modes;
		private ChList.ChannelTree _Tree;

		public ChannelListGroupBy(UIC.LeftMenuPages.LeftMenuPageModelContext context, ChList.ChannelTree tree) : base(context)
		{
			modes = tree.Info_CollectGroupsFromTree();
			_Tree = tree;
			CreateView(context);
		}

		protected override string GetValue()
		{
			return ChList.Tree.GroupingOfChannels.GetModeCaption(_Tree.Parameters.m_GroupType);
		}
		protected override string GetValueName()
		{
			return "group";
		}
		protected override string GetCaption()
		{
			return g.GetString("GroupBy");
		}

		public ChList.Tree.EGroupType GetUIMode()
		{
			var s = GetValueFromUI();
			foreach(var m in modes)
			{
				if(ChList.Tree.GroupingOfChannels.GetModeCaption(m) == s)
				{
					return m;
				}
			}
			// When no collected mode's caption matches the UI text, grouping falls back to
			// Channels.
			return ChList.Tree.EGroupType.Channels;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{ 
			foreach(var m in modes)
			{
				var n = ChList.Tree.GroupingOfChannels.GetModeCaption(m);
				// current is the position this caption takes in list, counting any entries the
				// list already held.
				if(n == currentValue)
					current = list.Count;
				list.Add(n);
			}
		}
	}
}
