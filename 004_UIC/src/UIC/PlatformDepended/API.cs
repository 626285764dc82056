/*
 * Holds the process-wide platform service objects as static fields that platform code replaces
 * with subclasses. Fields created here start as base objects whose virtual methods default to
 * no-ops or fixed results. UiSounds, DisplayPlatformApi, Clipboard, AppResources, LibVlc and
 * OsPictureInPicture start null. SystemFunctions calls API.UiSounds.PlayError, so UiSounds must be
 * set before a URL open can fail.
 */
using UIC.Actions;
using BaseTypes;
using CPC.Helpers;
using CPC.Loc;
using ChList;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels;

namespace UIC.PlatformDepended
{
	public class API
	{
		public static IUiSounds UiSounds;
		public static IDisplayPlatformApi DisplayPlatformApi;
		public static IClipboard Clipboard;
		public static IVirtKeyboard VirtKeyboard = new IVirtKeyboard();
		public static IVoiceToText VoiceToText = new IVoiceToText();
		public static IMeldaTra MeldaTra = new IMeldaTra();
		public static IInstaller Installer = new IInstaller();

		public static IPlatformDialogs PlatformDialogs = new IPlatformDialogs();
		public static IAppResources AppResources;
		public static IFrameworkFunctions FrameworkFunctions = new IFrameworkFunctions();
		public static ILibVlc LibVlc = null;
        public static IOsPictureInPicture OsPictureInPicture = null;
        
		public static IMobileFullscreenMode MobileFullscreenMode = new IMobileFullscreenMode();
		public static IMenus Menus = new IMenus();
		public static IAudioVisualizationFactory AudioVisualizationFactory = new IAudioVisualizationFactory();
	}
}
