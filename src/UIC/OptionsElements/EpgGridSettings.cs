/*
 * Keeps the EPG guide settings in static fields backed by the common ini file, under the "Epg"
 * section. LoadSettings must run before any setter, because it binds _Ini and each setter writes
 * through it at once.
 */
using CPC.Customization;
using UIC.AppWindows;
using UIC.RightSide;

namespace UIC.OptionsElements
{
	public class EpgGridSettings
	{
		public const string EpgKey = "Epg";

		public static int[] Grid_Zooms = new int[] { 50, 100, 150, 200, 250, 300, 400 };

		private static Tools.NetIniFile _Ini;

		private static EGuideMode _GridMode;

		private static bool _ShowDescription;

		private static int _GridZoom;

		public static bool IsGridTVPossible(AppWindow ownerAppWindow)
		{
			return GlobalUI.IsEpgGridTVPossible
					&& !Manager.Current.IsHide(BaseCustom.EHideFlags.TimelineTV)
					&& ownerAppWindow.WindowClassID == MultiAppWindow.EWCID.Main;
		}

		/// <summary>
		/// Without grid support every stored mode gives EPG_List. GridTV falls back to
		/// EPG_GridCompact when IsGridTVPossible fails, for example on any window that is not the
		/// main one.
		/// </summary>
		public static ERightSideMode EpgMode(AppWindow ownerAppWindow)
		{
			if (!IsGridModePossible)
				return ERightSideMode.EPG_List;

			switch (_GridMode)
			{
				case EGuideMode.List: return ERightSideMode.EPG_List;
				case EGuideMode.Grid: return ERightSideMode.EPG_GridNormal;
				case EGuideMode.GridTV: return IsGridTVPossible(ownerAppWindow) ? ERightSideMode.EPG_GridTV : ERightSideMode.EPG_GridCompact;
			}

			return ERightSideMode.EPG_List;
		}

		public static bool IsGridModePossible
		{
			get { return GlobalUI.IsEpgGridPossible; }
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
				_GridMode = value;
				_Ini.WriteInt(EpgKey, "GridMode", (int)_GridMode);
			}
		}

		public static bool ShowDescription
		{
			get { return _ShowDescription; }
			set
			{
				_ShowDescription = value;
				_Ini.WriteBool(EpgKey, "ShowDescription", _ShowDescription);
			}
		}

		public static int GridZoom { get { return _GridZoom; }
			set
			{
				_GridZoom = value;
				_Ini.WriteInt(EpgKey, "GridZoom", _GridZoom);
			}
		}

		public enum EGuideMode { List, Grid, GridTV }

		public static void LoadSettings()
		{
			_Ini = Options.CommonIni;

			// A missing mode key falls back to the customization default; zoom defaults to 200,
			// which is one of Grid_Zooms.
			_GridMode = (EGuideMode)_Ini.ReadInt(EpgKey, "GridMode",
				(int)Manager.Current.GetDefault_EpgGridMode());
			_GridZoom = _Ini.ReadInt(EpgKey, "GridZoom", 200);
			// The description defaults to shown only when the display format's integer value is
			// above zero.
			_ShowDescription = _Ini.ReadBool(EpgKey, "ShowDescription", (int)DisplayState.DisplayFormat2 > 0);
		}
	}
}
