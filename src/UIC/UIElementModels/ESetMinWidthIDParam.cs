/*
 * Width presets a view model passes to SetMinWidthID; the combo-box models here use the long and
 * short text box widths.
 */
namespace UIC.UIElementModels
{
	public enum ESetMinWidthIDParam
	{
		TextBoxWidth,
		TextBoxLongWidth,
		TextBoxExtraLongWidth,
		TextBoxShortWidth,
		TextBoxWidthPlusPswImage2,
		TextBoxWidthMinusPswImage,
		TextBox2NumberWidthPlus2MenuCaptionButtonWidth,
		TextBox2ShortNumber,
		TextBoxWidthMinus2MenuCaptionButtonWidth,
		Screen08,
	}
}
