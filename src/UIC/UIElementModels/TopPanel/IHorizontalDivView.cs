/*
 * Single-method contract for showing or hiding a horizontal divider view.
 */
namespace UIC.UIElementModels.TopPanel
{
	public interface IHorizontalDivView
	{
		void IHorizontalDivView_SetVisible(bool visible);
	}
}
