/*
 * Edits the parental control maximum age, shown as captions from "3+" to "18+". After each change
 * in the combo box a parent password dialog may be requested. A declined dialog puts back the
 * stored age. OnOK converts the shown text to a number and stores it through SetParams2 only when
 * it differs from the current age.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UIC.UIElementModels.ComboBox
{
	internal class MaxAgeControlWithoutParentControl: BaseModel
	{
		public MaxAgeControlWithoutParentControl(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
			CreateView(context, null);
		}
		protected override string GetValue()
		{
			return ChList.ChListOptions.g_ParentControl.GetAge().ToString()+"+";
		}
		protected override string GetValueName()
		{
			return "PC_max";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("PC_Max age");
		}
		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string v=GetValueFromUI() ;

			// Converts the shown caption, which ends in '+', with SafeToInt; the comparison below
			// uses whatever integer that returns.
			int age= Tools.MyStrings.SafeToInt(v);

			if(ChList.ChListOptions.g_ParentControl.GetAge()==age) return UIC.DialogPanels.EApplyDialogResult.NoChanged;
			ChList.ChListOptions.g_ParentControl.SetParams2(age);
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
			int age=ChList.ChListOptions.g_ParentControl.GetAge();
			// Offers 16 entries, 3 through 18. A stored age outside that range leaves
			// currentItemInList as passed in.
			for(int i=3; i<=18; i++)
			{
				if(age==i) currentItemInList=list.Count;
				list.Add(i.ToString()+"+");
			}
		}
		public override void OnChanged(string v)
		{
			// Asks for the parent password, if needed, with a callback that can undo the
			// selection. base.OnChanged is not called here.
			PEMain.st.InitParameters.DialogsApi.AskParentPasswordDlgIfNeed(new Providers.ProviderType.ShowBasicDialogParams(null, new DialogResultActionWithResult(this)));
		}
		public class DialogResultActionWithResult: ProvidersEngine.DialogResultAction
		{
			private MaxAgeControlWithoutParentControl _Owner;
			public DialogResultActionWithResult(MaxAgeControlWithoutParentControl ow) : base(null)
			{
				_Owner=ow;
			}
			/// <summary>
			/// A false result restores the stored age to the view. A true result keeps the
			/// selection, which is stored only when OnOK runs.
			/// </summary>
			public override void Action(bool result)
			{
				if(!result)
				{
					_Owner.SetValue(_Owner.GetValue());
				}
			}
		}
	}
}
