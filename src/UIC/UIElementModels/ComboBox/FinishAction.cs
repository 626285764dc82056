/*
 * Holds the command to run after a scheduled task in its own field instead of in global settings.
 * The caller supplies the starting command and reads the result back through Value.
 * CommandAfterSchedulerTask.GetSchedulerCaption supplies the text for the current value and for
 * each popup entry, and OnOK uses the same captions to map the chosen text back.
 */
using CPC.Scheduler;
using System.Collections.Generic;
using static CPC.Loc;

namespace UIC.UIElementModels.ComboBox
{
	internal class FinishAction : BaseModel
	{
		/// <summary>
		/// Set by the constructor and afterwards only by OnOK.
		/// </summary>
		private ESchedulerCommand _Value;
		public ESchedulerCommand Value
		{
			get { return _Value; }
		}
		private ESchedulerCommand[] commands = new ESchedulerCommand[] { ESchedulerCommand.None, ESchedulerCommand.PowerOffSleep, ESchedulerCommand.Exit };

		public FinishAction(UIC.DialogPanels.BaseDlgPanel context, ESchedulerCommand v, IGroup group)
			: base(context)
		{
			_Value = v;
			CreateView(context, group);
		}

		#region ValueName,Caption,Value:
		protected override string GetValue()
		{
			return CommandAfterSchedulerTask.GetSchedulerCaption(_Value);
		}
		protected override string GetValueName()
		{
			return "AfterThat";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("After that");
		}
		#endregion

		/// <summary>
		/// Returns Changed on any caption match, including the command already held, because _Value
		/// is not compared first. NoChanged comes only when the text matches none of the three
		/// commands.
		/// </summary>
		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();
			foreach ( ESchedulerCommand q in commands)
			{
				if (v == CommandAfterSchedulerTask.GetSchedulerCaption(q))
				{
					_Value = q;
					return UIC.DialogPanels.EApplyDialogResult.Changed;
				}
			}
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}
		#region Combobox #3: с него се задава действието след като направи задачата.
		/// <summary>
		/// Each caption is added in array order, and the entry equal to the shown value is marked
		/// by its index before it is appended.
		/// </summary>
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
				foreach (ESchedulerCommand a in commands )
				{
					string s = CommandAfterSchedulerTask.GetSchedulerCaption(a);
					if (s == currentValue) currentItemInList = list.Count;
					list.Add(s);
				}
		}
		#endregion
	}
}
