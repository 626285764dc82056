/*
 * Names four main window display modes, numbered from 1, plus aliases for them.
 */
namespace UIC.PlatformDepended
{
    public enum EAppMainWindowFullScreenMode
    {
        Normal = 1,
        Fullscreen = 2, 
        TvWindow = 3,
        Maximization = 4,  
        // other spellings callers use
        FullScreen = Fullscreen,
        UIAppFullscreen = Fullscreen,
        TVOnFullScreen = TvWindow,
        Window = Normal,
        WindowFull = Maximization,
    }
}
