/*
 * Menu item panel view: the base element contract plus a visibility query.
 */
using UIC.LeftMenuPages;


namespace UIC.UIElementModels
{
	public interface IMenuItemPanelView : IBaseUIElemetView
	{
		bool IsVisible();
	}
}
