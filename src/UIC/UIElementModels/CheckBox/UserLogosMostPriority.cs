/*
 * Binds a checkbox to ChList.ChListOptions.bUserLogosMostPriority. OnOK returns NoChanged when the
 * flag already matches the checkbox.
 */
using System.Linq;
using System.Text;

using static CPC.Loc;
using UIC.UIElementModels.CheckBox;

namespace UIC.UIElementModels.CheckBox
{
	class UserLogosMostPriority : BaseModel
	{
		public UserLogosMostPriority (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (ChList.ChListOptions.bUserLogosMostPriority == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			ChList.ChListOptions.bUserLogosMostPriority = GetValueFromUI();
			// A real change re-runs Init2 on the user logo folder instance after the new flag is
			// stored, then reports ChangedNeedRefreshRestartApp.
			Tools.ChLogos.ChannelLogosUserFolder._m.Init2();
			return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshRestartApp;
		}

		protected override bool GetValue()
		{
			return ChList.ChListOptions.bUserLogosMostPriority;
		}
		protected override string GetValueName()
		{
			return "Options_UserLogosP";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("More priority logos from folder");
		}
	}
}
