/*
 * Top panel button view contract. It covers key press hookup, image updates with optional
 * animation, visibility, focusability, focus, sizing and width reporting.
 */
namespace UIC.UIElemetModels.TopButtons
{
    public interface ITopButtonView
    {
        void ITopButtonView_SetKeyPressEvent();

        void ITopButtonView_UpdateImage(bool needAnimation);
        void ITopButtonView_SetVisible(bool v);
        void ITopButtonView_SetFocusable(bool v);
        void ITopButtonView_RequestFocus();
        void ITopButtonView_SetSizeAndMargin();
        double ITopButtonView_GetWidth();

    }
}
