/*
 * Text box model for a caption value, labelled with a localized string and given the long text-box
 * minimum width.
 */
using Tools;

namespace UIC.UIElementModels.TextBox
{
	class CaptionTextBox : TextBoxModel
	{
		public CaptionTextBox(UIC.DialogPanels.BaseDlgPanel context, IGroup group, string defValue) : base(context, group, CPC.Loc.g.GetString("ChName"), defValue, "Caption", null)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
		}
	}
}
