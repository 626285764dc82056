/*
 * Holds video options persisted in the OS ini "Video" section, plus helpers that derive scale
 * factors from them. LoadSettings reads the OpenGL flag with a customization default, and the
 * overscan mode with a default of None on WinVLC and SD elsewhere.
 */
using BaseTypes;
using CPC.Customization;
using CPC.Engines.Settings;
using Tools;

namespace UIC.OptionsElements
{
	public class VideoOptionsManager
	{
		public enum EOverscanMode { None, SD, All }

		private static bool _bUseOpenGl;

		private static EOverscanMode _OverscanMode;

		public static bool bUseOpenGl
		{
			get { return _bUseOpenGl; }
			set
			{
				_bUseOpenGl = value;

				Options.OsIni.WriteBool("Video", "bUseOpenGl", _bUseOpenGl);
			}
		}

		public static float GetPixelRatioScale(DisplayState ds)
		{
			Ratio DisplayRatio = EnginesSettings.AV.m_DisplayRatio;

			// An auto or unknown display ratio means no pixel correction, so the scale is 1.
			if (DisplayRatio.IsAutoOrUnknow)
				return 1;

			return ds.ScreenWidthPixels / ds.ScreenHeightPixels / DisplayRatio.FloatValue;
		}
		
		public static EOverscanMode OverscanMode
		{
			get { return _OverscanMode; }
			set
			{
				_OverscanMode = value;

				Options.OsIni.WriteInt("Video", "Overscan", (int)_OverscanMode);
			}
		}

		/// <summary>
		/// All always scales by 1.025, while SD scales only widths up to 720, so 720 gives 1.025
		/// and 1280 gives 1. None gives 1.
		/// </summary>
		public static float GetOverscanValue(int w)
		{
			switch (_OverscanMode)
			{
				case EOverscanMode.All: return 1.025f;
				case EOverscanMode.SD: return w > 720 ? 1 : 1.025f;
			}

			return 1;
		}

		public static void LoadSettings()
		{
			NetIniFile ini = Options.OsIni;

			_bUseOpenGl = ini.ReadBool("Video", "bUseOpenGl",
				CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.CustomVideoOptionsManager_bUseOpenGL));

			_OverscanMode = (EOverscanMode)ini.ReadInt("Video", "Overscan", GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinVLC ? 0 : 1);
		}
	}
}
