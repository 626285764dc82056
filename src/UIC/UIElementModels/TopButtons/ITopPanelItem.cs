/*
 * Contract for top-panel items covering width, focus, rescaling and teardown.
 */
namespace UIC.UIElementModels.TopButtons
{
	public interface ITopPanelItem
	{
		/// <summary>
		/// The parent width is passed by ref, so an implementation may change the caller's value.
		/// </summary>
		bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);

		bool ITopPanelItem_RequestFocusIfVisible();

		void ITopPanelItem_UpdateAfterScale();

		void OnDestroy();
	}
}
