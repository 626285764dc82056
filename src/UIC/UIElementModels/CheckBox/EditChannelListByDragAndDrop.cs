/*
 * Binds a checkbox to Options.bAbilityToEditTheList. GetValue reads the flag, and OnOK copies the
 * checkbox state into it only when the two differ. OnOK reports Changed after such a write and
 * NoChanged when the flag already matched.
 */
using System.Text;

using static CPC.Loc;
namespace UIC.UIElementModels.CheckBox
{
	class EditChannelListByDragAndDrop : BaseModel
	{
		public EditChannelListByDragAndDrop (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (Options.bAbilityToEditTheList == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			Options.bAbilityToEditTheList = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return Options.bAbilityToEditTheList;
		}
		protected override string GetValueName()
		{
			return "Options_EditByDD";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Ability to edit the list");
		}
	}
}
