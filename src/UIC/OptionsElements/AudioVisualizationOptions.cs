/*
 * Static audio visualization settings, kept in the "Vis" section of Options.CommonIni. The section
 * holds three visibility flags (radio portrait, radio landscape, TV) and the selected
 * visualization name. Load must run before the getters return stored values. Setters write through
 * to the ini only when the value changes. SetCurrentMode and GetCurrentVisible choose the same
 * flag by the same rules. ShowListDialog maps between that flag plus the factory's names and a
 * list whose first entry means disabled.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Settings;
using UIC.AppWindows;
using static UIC.PlatformDepended.API;

namespace UIC.OptionsElements
{
	public class AudioVisualizationOptions
	{
		private const string Key = "Vis";

		private static bool _bRadioPortraitVisible;
		private static bool _bRadioLandscapeVisible;
		private static bool _bTvVisible;
		private static string _CurrentName = "";

		/// <summary>
		/// Resolved on every access, so reads and writes go to whatever ini Options.CommonIni
		/// currently returns.
		/// </summary>
		private static Tools.NetIniFile Ini { get { return Options.CommonIni; } }

		public static string CurrentName
		{
			get { return _CurrentName; }
			set
			{
				// The assignment inside the call updates the field and persists the new value in
				// one step, only when it differs.
				if(_CurrentName != value) Ini.WriteString(Key, "Name", _CurrentName = value);
			}
		}

		public static bool bRadioPortraitVisible
		{
			get { return _bRadioPortraitVisible; }
			set
			{
				if(_bRadioPortraitVisible != value) Ini.WriteBool(Key, "RadioPortraitVisible", _bRadioPortraitVisible = value);
			}
		}
		public static bool bRadioLandscapeVisible
		{
			get { return _bRadioLandscapeVisible; }
			set
			{
				if(_bRadioLandscapeVisible != value) Ini.WriteBool(Key, "RadioLandVisible", _bRadioLandscapeVisible = value);
			}
		}
		public static bool bTvVisible
		{
			get { return _bTvVisible; }
			set
			{
				if(_bTvVisible != value) Ini.WriteBool(Key, "TV", _bTvVisible = value);
			}
		}


		public static void Load()
		{
			// Only the landscape flag has a derived default: true when DisplayFormat2 is non-zero.
			// The other flags default to false and the name to empty.
			_bRadioLandscapeVisible = Ini.ReadBool(Key, "RadioLandVisible", DisplayState.DisplayFormat2 != 0);
			_bRadioPortraitVisible = Ini.ReadBool(Key, "RadioPortraitVisible", false);
			_bTvVisible = Ini.ReadBool(Key, "TV", false);
			_CurrentName = Ini.ReadString(Key, "Name", "");
		}

		/// <summary>
		/// Without a right-side manager the landscape flag is used. The Video2 mode uses the TV
		/// flag. Otherwise portrait or landscape follows the display. The name is stored only when
		/// enabling, so disabling keeps the last chosen visualization.
		/// </summary>
		public static void SetCurrentMode(AppWindow wnd, bool enable, string name)
		{
			if(wnd.RightSideManager == null) bRadioLandscapeVisible = enable;
			else
			{
				if(wnd.RightSideManager.RightSideMode == RightSide.ERightSideMode.Video2)
				{
					bTvVisible = enable;
				}
				else
				{
					if(wnd.DisplayState.IsPortrait) bRadioPortraitVisible = enable;
					else bRadioLandscapeVisible = enable;
				}
			}
			if(enable) CurrentName = name;
		}

		/// <summary>
		/// Exposes the landscape radio flag directly, regardless of window state.
		/// </summary>
		public static bool bProgDVBRadioVisible { get { return _bRadioLandscapeVisible; } }

		public static bool GetCurrentVisible(AppWindow wnd)
		{
			if(wnd.RightSideManager == null) return bRadioLandscapeVisible;
			else if(wnd.RightSideManager.RightSideMode == RightSide.ERightSideMode.Video2) return bTvVisible;
			else return wnd.DisplayState.IsPortrait ? bRadioPortraitVisible : bRadioLandscapeVisible;
		}

		public static void ShowListDialog(AppWindow wnd)
		{
			List<string> names = new List<string>();
			names.Add(CPC.Loc.g.GetString("Disabled"));
			int index;
			names.AddRange(AudioVisualizationFactory.GetNames(out index));

			// The factory reports the current entry's position in its own list, which is shifted
			// by one for the leading Disabled entry. Example: factory names A and B with B current
			// give index 1, so the dialog selects 2. When visualization is off, index 0 is
			// selected.
			if(!GetCurrentVisible(wnd)) index = 0;
			else index++;

			PlatformDialogs.ShowCustomListDlg(names, index, CPC.Loc.g.GetString("Visualization"),
				index1 => 
					{
						// Choosing entry 0 disables visualization for the current layout. The
						// passed name is then ignored because enable is false.
						SetCurrentMode(wnd, index1 != 0, names[index1]);
						// RightSideManager may be null, as SetCurrentMode allows.
						if (wnd.RightSideManager != null)
							wnd.RightSideManager.SendSimpleCommand(AppWindows.EUICSimpleCommands.ApplyVisualization,null);
					}, false);
        }

	    /// <summary>
	    /// Visualization needs the ProgDVB engine and a radio channel. A null channel returns
	    /// false.
	    /// </summary>
	    public static bool IsPossibleVisualisation(Channel currentChannel)
	    {
            bool engine = EnginesSettings.UsedEngine == EnginesSettings.EEngine.ProgDVB;
            if (!engine) return false;
            if (currentChannel != null && BaseTypes.EChannelType.Radio == currentChannel.ChannelType) return true;	       
	        return false;
	    }
	}
}
