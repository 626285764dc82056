/*
 * Sets the sleep timer delay in minutes from a fixed list, stored in Options.SleepTimerDelay. Zero
 * is shown as "None" and other values as a formatted duration. OnOK maps the shown caption back to
 * its minute value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UIC.UIElementModels.ComboBox
{
	internal class SleepTimerDelay: BaseModel
	{
		/// <summary>
		/// A snapshot of Options.SleepTimerDelay taken at construction. OnOK does not update it, so
		/// GetValue and the popup highlight keep showing the value this instance started with.
		/// </summary>
		private int		_CurrentV;
		/// <summary>
		/// Delays in minutes; 0 turns the timer off.
		/// </summary>
		private int[]	_Values = new int[] { 0, 15, 30, 60, 90, 120 };
		public SleepTimerDelay(UIC.DialogPanels.BaseDlgPanel context):base(context)
		{
			_CurrentV = Options.SleepTimerDelay;

			CreateView(context, null);
		}

		#region GetValue,GetValueName,GetCaption:
		protected override string GetValue()
		{
			return GetCaption(_CurrentV);
		}
		protected override string GetValueName()
		{
			return "Controls_SPD";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Sleeptimer");
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Sleeptimer_Tooltip");
		}
		#endregion

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();
			foreach(int i in _Values)
			{
				if (v == GetCaption(i))
				{
					// The option is written only when the chosen delay differs; otherwise the
					// break ends the search.
					if (Options.SleepTimerDelay!=i)
					{
						Options.SleepTimerDelay = i;
						return UIC.DialogPanels.EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
			foreach (int i in _Values)
			{
				string caption = GetCaption(i);
				// The highlight is chosen by comparing numbers with the snapshot, not captions
				// with currentValue. A delay missing from the list leaves currentItemInList as
				// passed in.
				if (i == _CurrentV) currentItemInList = list.Count;
				list.Add(caption);
			}
		}

		private string GetCaption(int v)
		{
			if (v == 0) return CPC.Loc.g.GetString("None");
			// For example, 90 becomes TimeSpan.FromMinutes(90), an hour and a half, and is then
			// formatted by Duration2String.
			return Tools.TimeFormat.Duration2String(TimeSpan.FromMinutes(v));
		}
	}
}
