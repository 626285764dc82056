namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    // Gives the video renderer chosen on the open options page.
    public interface IGetVideoRendererID
    {
        string IGetVideoRendererID_Get();
    }
}
