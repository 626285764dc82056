using System.Windows.Forms;
using UIC.UIElementModels;
using static UIC.PlatformDepended.API;
using UIC.DialogPanels;
using UIC.AppWindows;
using UIC.LeftSide;

namespace UIC.DialogPanels
{
	/// <summary>
	/// Saves and restores the open panel's mode across state bundles. The init params are not
	/// written into the bundle; they are kept in one static field shared by all windows.
	/// </summary>
	internal class SavedBundleParams
	{
		private static DlgPanelInitParams _SavedInitParam;
		public static void SaveInstanceState(MyBundle state, ELeftSideMode MenuPanelMode, DlgPanelInitParams p)
		{
			state.PutInt("MenuPanelMode", (int)MenuPanelMode);
			if (p != null)
			{
				// Only the most recent non-null params are kept. A save with null p leaves the
				// earlier params in place.
				_SavedInitParam = p;
				if (MenuPanelMode == ELeftSideMode.Menu)
				{
					// MenuMode is written only for the Menu panel, because only that panel is
					// built from it.
					state.PutInt("MenuMode", (int)p.MenuMode);
				}
			}
		}
		public static ELeftSideMode RestoreInstanceState(MyBundle state, ref DlgPanelInitParams imps)
		{
			// An empty bundle restores AboutMe.
			ELeftSideMode menuMode = (ELeftSideMode)state.GetInt("MenuPanelMode", (int)ELeftSideMode.AboutMe);
			if (_SavedInitParam != null)
				imps = _SavedInitParam;

			// When nothing was saved and the caller passes null imps, new params are made for the
			// Menu mode. When saved params exist, the MenuMode stored in the bundle overwrites
			// their menu mode.
			if (menuMode == ELeftSideMode.Menu)
			{
				if (imps == null) imps = new DlgPanelInitParams();
				imps.MenuMode = (EMenuMode)state.GetInt("MenuMode", (int)EMenuMode.AdvancedOptionsMenu);
			}

			return menuMode;
		}


	}
}
