/*
 * Holds the EPG guide settings: view mode, zoom and description display. Each value is kept in a
 * static field and written to the "Epg" ini section on every set. LoadSettings must run before any
 * setter, because the setters write through _Ini, which LoadSettings assigns. EpgMode turns the
 * stored mode into a right-panel mode and falls back when grid views are unavailable.
 */
using Tools;
using CPC.Engines;
using CPC.Customization;
using CPC.Engines.Settings;
using UIC.RightSide;
using UIC.AppWindows;

namespace UIC.OptionsElements
{
	public class EpgGridSettings
	{
		/// <summary>
		/// Zoom steps. The default zoom of 200 is one of these values.
		/// </summary>
		public static int[] Grid_Zooms = new int[]
		{
			50,
			100,
			150,
			200,
			250,
			300,
			400
		};

		public enum EGuideMode
		{
			List,
			Grid,
			GridTV,		
		}
	
		public const string EpgKey="Epg";
		private static NetIniFile _Ini;
		private static EGuideMode _GridMode;
		private static bool _ShowDescription;
		private static int _GridZoom;

		public static bool IsGridTVPossible(AppWindow ownerAppWindow)
		{
			// Requires platform support, TimelineTV not hidden, and the main application window.
			return GlobalUI.IsEpgGridTVPossible && !Manager.Current.IsHide(BaseCustom.EHideFlags.TimelineTV) && ownerAppWindow.WindowClassID==MultiAppWindow.EWCID.Main;
		}

		public static ERightSideMode EpgMode(AppWindow ownerAppWindow)
		{
			// When grid views are impossible, the list view is used whatever mode is stored.
			if (!IsGridModePossible)
				return ERightSideMode.EPG_List;

			switch (_GridMode)
			{
				case EGuideMode.List:
					return ERightSideMode.EPG_List;
				case EGuideMode.Grid:
					return ERightSideMode.EPG_GridNormal;
				case EGuideMode.GridTV:
					// A stored GridTV choice falls back to the normal grid where GridTV is not
					// possible.
					return IsGridTVPossible(ownerAppWindow) ? ERightSideMode.EPG_GridTV : ERightSideMode.EPG_GridNormal;
				// An out-of-range value read from the ini ends here and maps to the list view.
				default:
					return ERightSideMode.EPG_List;
			}
		}

		public static bool IsGridModePossible 
		{
			get {return GlobalUI.IsEpgGridPossible;}
			
		}


		public static EGuideMode GetNotCustomDefaultGridMode()
		{
			return EGuideMode.List;
		}

		public static EGuideMode GridMode
		{
			get { return _GridMode; }
			set
			{
				_GridMode=value;
				_Ini.WriteInt(EpgKey, "GridMode", (int)_GridMode);
			}
		}

		public static bool ShowDescription
		{
			get { return _ShowDescription; }
			set
			{
				_ShowDescription=value;
				_Ini.WriteBool(EpgKey, "ShowDescription", _ShowDescription);
			}
		}

		public static int GridZoom
		{
			get { return _GridZoom; }
			set
			{
				_GridZoom=value;
				_Ini.WriteInt(EpgKey, "GridZoom", _GridZoom);
			}
		}

		public static void LoadSettings()
		{
			_Ini=Options.CommonIni;
			_GridMode=(EGuideMode)_Ini.ReadInt(EpgKey, "GridMode", (int)Manager.Current.GetDefault_EpgGridMode());
			_GridZoom=_Ini.ReadInt(EpgKey, "GridZoom", 200);
			// Descriptions default to shown when DisplayFormat2 converts to a positive integer.
			_ShowDescription=_Ini.ReadBool(EpgKey, "ShowDescription", (int)DisplayState.DisplayFormat2>0);
		}
	}
}
