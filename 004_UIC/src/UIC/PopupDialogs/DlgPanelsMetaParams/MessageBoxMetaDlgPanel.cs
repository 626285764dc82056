/*
 * Decides whether a message box needs a wide dialog by comparing its text length with the screen
 * width measured in large-font characters. With room for 40 characters, only texts longer than 560
 * characters qualify.
 */
using UIC.DialogPanels;
using UIC.DialogPanels.DlgPanelsMetaParams;

namespace UIC.PopupDialogs.DlgPanelsMetaParams
{
	class MessageBoxMetaDlgPanel : BaseMetaDlgPanel
	{
		DlgPanelInitParams _Params;

		public MessageBoxMetaDlgPanel(DlgPanelInitParams pip)
		{
			_Params = pip;
		}

		public override bool IsNeedWideDialog()
		{
			if (_Params.DialogText == null)
				return false;

			int charCnt = _Params.DialogText.Length;
			double dlgWidth = (double)_Params.OwnerAppWindowForPpopup.DisplayState.ScreenWidthDip / Dimentions.Font_Large;

			return (charCnt / dlgWidth) > 14;
		}
	}
}
