/*
 * Chooses the action a long press triggers in TV mode, out of three actions, stored in
 * VideoTapMode.LongPressAction. ActionsManager._m.GetActionCaption supplies the captions both for
 * display and for mapping the chosen text back in OnOK.
 */
using System.Collections.Generic;
using System.Text;
using UIC.Actions;
using UIC.DialogPanels;
using static CPC.Loc;

namespace UIC.UIElementModels.ComboBox
{
	internal class LongPressInTvModeControl: BaseModel
	{
		/// <summary>
		/// Popup order; only these actions are offered and accepted.
		/// </summary>
		private EAction[] _Actions	=	new EAction[]{	EAction.ContextMenu, EAction.ChannelList, EAction.Guide };

		public LongPressInTvModeControl(UIC.DialogPanels.BaseDlgPanel context):base(context)
		{
			CreateView(context, null);
		}


		protected override string GetValue()
		{
			return UIC.Actions.ActionsManager._m.GetActionCaption(UIC.Managers.VideoTapMode.LongPressAction);
		}
		protected override string GetValueName()
		{
			return "Controls_LongPress";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("LongPressAction");
		}


		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string longPressCaption = GetValueFromUI();
			foreach (EAction a in _Actions)
			{
				if (longPressCaption == UIC.Actions.ActionsManager._m.GetActionCaption(a))
				{
					// Writes only when the chosen action differs; otherwise the break leads to
					// NoChanged.
					if (UIC.Managers.VideoTapMode.LongPressAction !=a)
					{
						UIC.Managers.VideoTapMode.LongPressAction = a;
						return UIC.DialogPanels.EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
			foreach (EAction a in _Actions)
			{
				// The entry is marked by the index it will take before it is appended.
				string v2 = UIC.Actions.ActionsManager._m.GetActionCaption(a);
				if (v2 == currentValue) currentItemInList = list.Count;
				list.Add(UIC.Actions.ActionsManager._m.GetActionCaption(a));
			}
		}
	}
}
