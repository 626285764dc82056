/*
 * Binds a checkbox to EnginesSettings.bUseEngineForExternalPlayer, with a localized caption and
 * hint tooltip. OnOK stores a differing checkbox state and returns ChangedNeedRefreshChannel
 * rather than plain Changed, or returns NoChanged when nothing moved. GetUIValue returns the
 * checkbox state before it is applied.
 */
using System.Text;
using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class UseEngineForExternalPlayer : BaseModel
	{
		public UseEngineForExternalPlayer (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (CPC.Engines.Settings.EnginesSettings.bUseEngineForExternalPlayer == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			CPC.Engines.Settings.EnginesSettings.bUseEngineForExternalPlayer = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
		}
		public bool GetUIValue()
		{
			return GetValueFromUI();
		}

		protected override bool GetValue()
		{
			return CPC.Engines.Settings.EnginesSettings.bUseEngineForExternalPlayer;
		}
		protected override string GetValueName()
		{
			return "Options_EngineForEP";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Use Engine for EP");
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Use Engine for EP.Hint");
		}
	}
}
