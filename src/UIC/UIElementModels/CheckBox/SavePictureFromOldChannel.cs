/*
 * Binds a checkbox to EnginesSettings.bSavePictureFromPreviousChannel. The constructor disables
 * the box when EnginePlatformApiCPCImp.IsPossible is false. OnOK stores a differing checkbox state
 * and returns Changed, and returns NoChanged otherwise.
 */
using System.Linq;
using System.Text;
using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class SavePictureFromOldChannel : BaseModel
	{
		public SavePictureFromOldChannel(UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
			if (!CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.IsPossible)
				SetEnabled(false);
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			if (CPC.Engines.Settings.EnginesSettings.bSavePictureFromPreviousChannel == GetValueFromUI())
				return UIC.DialogPanels.EApplyDialogResult.NoChanged;

			CPC.Engines.Settings.EnginesSettings.bSavePictureFromPreviousChannel = GetValueFromUI();
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}
		/// <summary>
		/// Returns the current checkbox state before OK is applied, unlike GetValue, which reads
		/// the stored setting.
		/// </summary>
		public bool GetUIValue()
		{
			return GetValueFromUI();
		}

		protected override bool GetValue()
		{
			return CPC.Engines.Settings.EnginesSettings.bSavePictureFromPreviousChannel;
		}
		protected override string GetValueName()
		{
			return "Options_SavePicture";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Save picture from previous channel");
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Switching of channels look better");
		}
	}
}
