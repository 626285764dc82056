/*
 * Holds the audio-visualization settings: a chosen name and three visibility flags, for radio in
 * portrait, radio in landscape and TV. Load reads them from the Vis section of Options.CommonIni,
 * and each property setter writes back only when the value changes. SetCurrentMode and
 * GetCurrentVisible pick the same flag from the window's state. ShowListDialog ties them together:
 * it offers Disabled plus the factory's names, then stores the choice and tells the right side to
 * apply it.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Loc;
using Tools;
using UIC.AppWindows;
using UIC.PlatformDepended.API;
using UIC.RightSide;

namespace UIC.OptionsElements {
  public class AudioVisualizationOptions {
    private const String Key = "Vis";
    private static String _CurrentName = ""; 
    private static bool _bRadioPortraitVisible;
    private static bool _bRadioLandscapeVisible;
    private static bool _bTvVisible;
    private static NetIniFile Ini { get { return Options.CommonIni; } }

    public static String CurrentName
    {
      get { return _CurrentName; }
      set      
      {
        // The assignment inside the call updates the field before it is written, so the field and
        // the ini entry stay equal.
        if ( _CurrentName != value )
          Ini.WriteString(Key, "Name", _CurrentName = value);
      }
    }

    public static bool bRadioPortraitVisible
    {
      get { return _bRadioPortraitVisible; }
      set
      {
        if ( _bRadioPortraitVisible != value )
          Ini.WriteBool(Key, "RadioPortraitVisible", _bRadioPortraitVisible = value);
      }
    }


    public static bool bRadioLandscapeVisible
    {
      get { return _bRadioLandscapeVisible; }
      set
      {
        if (_bRadioLandscapeVisible != value)
          Ini.WriteBool(Key, "RadioLandVisible", _bRadioLandscapeVisible = value);
      }
    }

    public static bool bTvVisible
    {
      get { return _bTvVisible; }
      set
      {
        if (_bTvVisible != value)
          Ini.WriteBool(Key, "TV", _bTvVisible = value);
      }
    }

    public static void Load()
    {
      // Landscape radio visibility defaults to on when DisplayState.DisplayFormat2 is nonzero. The
      // other flags default to off and the name to empty.
      _bRadioLandscapeVisible = Ini.ReadBool(Key, "RadioLandVisible", DisplayState.DisplayFormat2 != 0);
      _bRadioPortraitVisible  = Ini.ReadBool(Key, "RadioPortraitVisible", false);
      _bTvVisible             = Ini.ReadBool(Key, "TV", false);
      _CurrentName            = Ini.ReadString(Key, "Name", "");
    }

    public static void SetCurrentMode(AppWindow wnd, bool enable, String name)
    {
      // With no right-side manager, the landscape radio flag is used; Video2 mode selects the TV
      // flag; otherwise orientation picks the portrait or landscape radio flag. GetCurrentVisible
      // follows the same order.
      if (wnd.RightSideManager == null)
        bRadioLandscapeVisible = enable;
      else
        if (wnd.RightSideManager.RightSideMode == ERightSideMode.Video2)
          bTvVisible = enable;
        else
          if ( wnd.DisplayState.IsPortrait)
            bRadioPortraitVisible  = enable;
          else
            bRadioLandscapeVisible = enable;

      // Disabling leaves CurrentName as it was; only an enabled choice replaces it.
      if (enable)
        CurrentName = name;
    }

    /// <summary>
    /// Read-only alias of the landscape radio flag.
    /// </summary>
    public static bool bMeldaTraRadioVisible
    {
      get { return _bRadioLandscapeVisible; }
    }

    public static bool GetCurrentVisible(AppWindow wnd)
    {
      if (wnd.RightSideManager == null)
        return bRadioLandscapeVisible;
      if (wnd.RightSideManager.RightSideMode == ERightSideMode.Video2)
        return bTvVisible;
      return wnd.DisplayState.IsPortrait ? bRadioPortraitVisible : bRadioLandscapeVisible;
    }

    public static void ShowListDialog(AppWindow wnd)
    {
      List<string> names = new List<string>();
      names.Add(g.GetString("Disabled"));
      int cindex;
      // cindex comes back as a position in the factory's list and is shifted by one for the
      // Disabled entry at index 0, so factory index 2 becomes 3. If visualization is off for this
      // window's state, it is forced to 0.
      names.AddRange(AudioVisualizationFactory.GetNames(out cindex));
      if (!GetCurrentVisible(wnd))
        cindex = 0;
      else
        cindex++;
      UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(names, cindex, g.GetString("Visualization"), delegate(int index)
        {
          // Index 0, Disabled, turns the current flag off. names[index] is passed either way but
          // only stored when enabling.
          SetCurrentMode(wnd, index != 0, names[index]);
          // RightSideManager may be null, as SetCurrentMode allows.
          if (wnd.RightSideManager != null)
            wnd.RightSideManager.SendSimpleCommand(EUICSimpleCommands.ApplyVisualization, null);
        }, false);
    }


    public static bool IsPossibleVisualisation(Channel currentChannel)
    {
      // Only the ManagedDirect engine qualifies, and then only for a non-null channel of type
      // File.
      if ( EnginesSettings.UsedEngine != EnginesSettings.EEngine.ManagedDirect )
        return false;
      if ( currentChannel != null && currentChannel.ChannelType == EChannelType.File )
        return true;
      return false;
    }


  }
}
