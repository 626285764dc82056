/*
 * Asks for a wide message box when its text would fill too many lines of large font across the
 * screen.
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
    
		/// <summary>
		/// For example, if 40 large-font characters fit across the screen, 700 characters give 17.5
		/// lines, which exceeds 14, so the dialog is wide.
		/// </summary>
		public override bool IsNeedWideDialog()
		{
			if (_Params.DialogText == null) return false;

			int count = _Params.DialogText.Length;
			double itemsInWidth=_Params.OwnerAppWindowForPpopup.DisplayState.ScreenWidthDip/ Dimentions.Font_Large;
			double charInLine = count / itemsInWidth;
				
			return (charInLine > 14);


		}
	}
}
