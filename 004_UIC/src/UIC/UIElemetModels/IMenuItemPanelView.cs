using UIC.LeftMenuPages;


namespace UIC.UIElemetModels
{
	/// <summary>
	/// Menu panel view that can report its visibility.
	/// </summary>
	public interface IMenuItemPanelView : IBaseUIElemetView
	{
		bool IsVisible();
	}
}
