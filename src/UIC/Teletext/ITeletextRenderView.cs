namespace UIC.Teletext
{
    // Platform view that draws the teletext page.
    public interface ITeletextRenderView
    {
        TeletextRenderBase ITeletextRenderView_GetRenderer();
        void ITeletextRenderView_Invalidate();
        bool IsFirstRendered();
    }
}
