/*
 * Binds a checkbox to EnginesSettings.bRemuxForOpenMAX. A changed value is stored and reported as
 * ChangedNeedRefreshChannel rather than plain Changed, while an unchanged value returns NoChanged.
 * The constructor disables the box when EnginePlatformApiCPCImp.IsPossible is false. GetUIValue
 * exposes the not-yet-applied checkbox state.
 */
using System.Text;
using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class RemuxTrafficForOpenMAX : BaseModel
	{
		public RemuxTrafficForOpenMAX (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
			if (!CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.IsPossible)
				SetEnabled(false);
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (CPC.Engines.Settings.EnginesSettings.bRemuxForOpenMAX == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			CPC.Engines.Settings.EnginesSettings.bRemuxForOpenMAX = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
		}
		public bool GetUIValue()
		{
			return GetValueFromUI();
		}

		protected override bool GetValue()
		{
			return CPC.Engines.Settings.EnginesSettings.bRemuxForOpenMAX;
		}
		protected override string GetValueName()
		{
			return "Options_RemuxOpenMAX";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Remux TS for OpenMAX and MP+");
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Reqeust some addition CPU time but help open some channels.");
		}
	}
}
