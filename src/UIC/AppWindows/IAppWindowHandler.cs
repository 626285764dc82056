namespace UIC.AppWindows
{
    // The platform window that hosts an AppWindow; passed to the InitWindow* handlers.
    public interface IAppWindowHandler
    {
    }
}
