/*
 * Saves the left panel mode and, in Menu mode, the menu kind as ints in the bundle. The parameter
 * object itself stays in a static field, not in the bundle, so it is shared across instances and
 * lasts only as long as the process.
 */
using UIC.UIElementModels;

namespace UIC.AppWindows
{
  class SavedBundleMenuPanelInitParams
  {
    private static MenuPanelInitParams _SavedInitPeram;

    public static void SaveInstanceState(MyBundle state, ELeftPanelMode MenuPanelMode, MenuPanelInitParams p)
    {
      state.PutInt("MenuPanelMode", (int)MenuPanelMode);
      if (p != null)
      {
        _SavedInitPeram = p;
        if (MenuPanelMode == ELeftPanelMode.Menu)
          state.PutInt("MenuMode", (int)p.MenuMode);
      }
    }

    public static ELeftPanelMode RestoreInstanceState(MyBundle state, ref MenuPanelInitParams imps)
    {
      // A missing key restores Menu, which then reads MenuMode and defaults to MainMenu.
      int m = state.GetInt("MenuPanelMode", (int)(ELeftPanelMode.Menu));
      
      if (_SavedInitPeram != null)
        imps = _SavedInitPeram;

      // imps must be non-null here whenever nothing was saved, because MenuMode is written to it.
      if (m == (int)ELeftPanelMode.Menu)
        imps.MenuMode = (EMenuMode)state.GetInt("MenuMode", (int)EMenuMode.MainMenu);
      return (ELeftPanelMode)m;
    }
  }

}
