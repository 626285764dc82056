/*
 * Binds a checkbox to EPG.Data.EpgDataStorage.bStoreArchiveMode. OnOK reads the checkbox once into
 * sw, returns NoChanged when it matches the stored mode, and otherwise stores it and returns
 * Changed.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class TwoWeeksArchive : BaseModel
	{
		public TwoWeeksArchive(UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			bool sw = GetValueFromUI();

			if (EPG.Data.EpgDataStorage.bStoreArchiveMode == sw)
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			EPG.Data.EpgDataStorage.bStoreArchiveMode = sw;
			// The EPG config is saved only on a real change, right after the new mode is set.
			EPG.EpgInstance.SaveConfig();

			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		protected override bool GetValue()
		{
			return EPG.Data.EpgDataStorage.bStoreArchiveMode;
		}
		protected override string GetValueName()
		{
			return "Options_2weeksArchive";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("2 Weeks archive");
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Request some additional resources");
		}
	}
}
