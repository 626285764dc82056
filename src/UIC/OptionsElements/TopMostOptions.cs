/*
 * Keeps two topmost flags in the OS ini "UI" section, one for the TV-window full-screen mode and
 * one for every other mode. bTopmost reads or writes whichever flag matches the main window's
 * current mode, using the normal flag when there is no main window.
 */
using UIC.AppWindows;
using UIC.PlatformDepended;

namespace UIC.OptionsElements
{
	public class TopMostOptions
	{
		private static bool _bTopmost;

		private static bool _bTvWindowTopmost;

		public static bool bTopmost
		{
			get
			{
				if (AppWindowsManager.MainWindow == null)
					return _bTopmost;

				EAppMainWindowFullScreenMode mode = AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();

				return (mode == EAppMainWindowFullScreenMode.TvWindow) ? _bTvWindowTopmost : _bTopmost;
			}

			// Without a main window the value is dropped. Otherwise the ini is written only when
			// the matching flag actually changes.
			set
			{
				if (AppWindowsManager.MainWindow != null)
				{
					EAppMainWindowFullScreenMode mode = AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();

					if (mode == EAppMainWindowFullScreenMode.TvWindow)
					{
						if (_bTvWindowTopmost != value)
						{
							Options.OsIni.WriteBool("UI", "TvWinTopmost", _bTvWindowTopmost = value);
						}
					}
					else
					{
						if (_bTopmost != value)
						{
							Options.OsIni.WriteBool("UI", "Topmost", _bTopmost = value);
						}
					}
				}
			}
		}

		internal static void Load()
		{
			// The defaults are normal topmost off and TV-window topmost on.
			_bTopmost = Options.OsIni.ReadBool("UI", "Topmost", false); 
			_bTvWindowTopmost = Options.OsIni.ReadBool("UI", "TvWinTopmost", true);
		}
	}
}
