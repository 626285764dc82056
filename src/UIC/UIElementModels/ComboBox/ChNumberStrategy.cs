/*
 * Lets the user pick how channel numbers are assigned, out of the three strategies in _Modes. Each
 * strategy is shown by a localised caption from the static GetCaption. OnOK finds the strategy
 * whose caption equals the shown text. When it differs from the current one, OnOK calls
 * SetChNumberStrategyAndUpdateLists instead of assigning the field, so the lists are refreshed
 * together with the setting.
 */
using System.Collections.Generic;
using ChList;

namespace UIC.UIElementModels.ComboBox
{
	internal class ChNumberStrategy : BaseModel
	{
		/// <summary>
		/// Order here is the order in the popup, and OnOK accepts only strategies listed here.
		/// </summary>
		private ChListOptions.EChNumberStrategy[] _Modes = new ChListOptions.EChNumberStrategy[] { ChListOptions.EChNumberStrategy.None, ChListOptions.EChNumberStrategy.FromSource, ChListOptions.EChNumberStrategy.AllChannels };

		public ChNumberStrategy(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
			CreateView(context, null);
		}

		#region Supporting functions: ValueName,Caption,Value:
		protected override string GetValue()
		{
			return GetCaption(ChListOptions._m.m_ChNumberStrategy);
		}
		protected override string GetValueName()
		{
			return "ChannelList_ChNumbers";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Channel_numbers_options");
		}
		#endregion
		#region IOnOK
		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string uiV = GetValueFromUI();
			foreach (ChListOptions.EChNumberStrategy v in _Modes)
			{
				if (uiV == GetCaption(v))
				{
					// The comparison is done on captions: GetValue returns the caption of the
					// strategy stored now.
					if (uiV != GetValue())
					{
						// Stores the strategy and updates the channel lists in one call, then
						// reports Changed right away.
						ChListOptions._m.SetChNumberStrategyAndUpdateLists(v);
						return UIC.DialogPanels.EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}
		#endregion
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
			foreach (ChListOptions.EChNumberStrategy qq in _Modes)
			{
				string caption = GetCaption(qq);
				if (caption == currentValue)
					currentItemInList = list.Count;
				list.Add(caption);
			}
		}
		static string GetCaption(ChListOptions.EChNumberStrategy v)
		{
			switch (v)
			{
				case ChListOptions.EChNumberStrategy.None: return CPC.Loc.g.GetString("None");
				case ChListOptions.EChNumberStrategy.FromSource: return CPC.Loc.g.GetString("Channel_numbers_From source");
				case ChListOptions.EChNumberStrategy.AllChannels: return CPC.Loc.g.GetString("All channels");
				// An unlisted strategy yields an empty caption, which matches no popup entry.
				default: return "";
			}
		}


	}
}
