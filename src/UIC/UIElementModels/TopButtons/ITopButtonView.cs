/*
 * Contract for a top-panel button view covering key handling, image, tooltip, visibility, focus,
 * sizing and width.
 */
namespace UIC.UIElementModels.TopButtons
{
	public interface ITopButtonView
	{
		void ITopButtonView_SetKeyPressEvent();

		void ITopButtonView_UpdateImage(bool needAnimation);

		void ITopButtonView_ToolTipTextAsync();

		void ITopButtonView_SetVisible(bool v);

		void ITopButtonView_SetFocusable(bool v);

		void ITopButtonView_RequestFocus();

		void ITopButtonView_SetSizeAndMargin();

		double ITopButtonView_GetWidth();

		/// <summary>
		/// Typed as object, so the interface names no UI toolkit type for the underlying view.
		/// </summary>
		object ITopButtonView_GetView();
	}
}
