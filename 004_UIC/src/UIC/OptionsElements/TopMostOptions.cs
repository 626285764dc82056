/*
 * Keeps two always-on-top preferences in the OS ini: one for the TV-window fullscreen mode and one
 * for every other mode. The bTopmost property reads and writes whichever preference matches the
 * main window's current fullscreen mode.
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
				if (AppWindowsManager.MainWindow==null ||
				    AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode()!=EAppMainWindowFullScreenMode.TvWindow)
					return _bTopmost;
				else
					return _bTvWindowTopmost;
			}
			set
			{
				// With no main window, the assignment is dropped and nothing is saved.
				if (AppWindowsManager.MainWindow==null)
					return;
				if (AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode()==EAppMainWindowFullScreenMode.TvWindow)
				{
					if (_bTvWindowTopmost!=value)
						Options.OsIni.WriteBool("UI", "TvWinTopmost", _bTvWindowTopmost=value);
				}
				else
				{	
					if (_bTopmost!=value)
						Options.OsIni.WriteBool("UI", "Topmost", _bTopmost=value);
					}
			}
		
		}

		internal static void Load()
		{
			_bTopmost=Options.OsIni.ReadBool("UI", "Topmost", false);
			// The defaults are off for normal windows and on for the TV window.
			_bTvWindowTopmost=Options.OsIni.ReadBool("UI", "TvWinTopmost", true);
		}

		}
}
