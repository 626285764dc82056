/*
 * Static registry of platform services that shared UI code calls through, each replaceable by a
 * platform subclass. Nine of the fifteen start as base-class instances with do-nothing or
 * not-available defaults. UiSounds, DisplayPlatformApi, Clipboard and AppResources are abstract
 * types with no default, and LibVlc and OsPictureInPicture start as null, so these stay null until
 * assigned.
 */
namespace UIC.PlatformDepended
{
    public class API
    {
        public static IUiSounds UiSounds;
        public static IDisplayPlatformApi DisplayPlatformApi;
        public static IClipboard Clipboard;
        public static IVirtKeyboard VirtKeyboard = new IVirtKeyboard();

        public static IVoiceToText VoiceToText = new IVoiceToText();

        public static IProgDVB ProgDVB = new IProgDVB();
        public static IInstaller Installer = new IInstaller();
        public static IPlatformDialogs PlatformDialogs = new IPlatformDialogs();
        public static IFrameworkFunctions FrameworkFunctions = new IFrameworkFunctions();
        public static ILibVlc LibVlc = null;
        public static IOsPictureInPicture OsPictureInPicture = null;

        public static IAppResources AppResources;
        public static IMobileFullscreenMode MobileFullscreenMode = new IMobileFullscreenMode();
        public static IMenus Menus = new IMenus();
        public static IAudioVisualizationFactory AudioVisualizationFactory = new IAudioVisualizationFactory();

    }
}
