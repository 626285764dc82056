/*
 * Holds video rendering options, the OpenGL switch and the overscan mode, in the OS ini "Video"
 * section, writing on each set. The class also derives two scale factors: a pixel-ratio correction
 * from the engine's display ratio, and an overscan zoom factor from the chosen mode and the frame
 * width.
 */
using CPC.Customization;
using CPC.Engines.Settings;

namespace UIC.OptionsElements
{
	public class VideoOptionsManager
	{
		public enum EOverscanMode
		{
			None,
			SD,
			All
		}

		private static bool _bUseOpenGl;

		public static bool bUseOpenGl
		{
			get { return _bUseOpenGl; }
			set
			{
				_bUseOpenGl=value;
				Options.OsIni.WriteBool("Video", "bUseOpenGl", _bUseOpenGl);
			}
		}

		public static float GetPixelRatioScale(DisplayState ds)
		{
			var ratio=EnginesSettings.AV.m_DisplayRatio;
			// An auto or unknown display ratio gives no correction.
			if (ratio.IsAutoOrUnknow)
				return 1;
			return (float)(ds.ScreenWidthPixels/ds.ScreenHeightPixels/ratio.FloatValue);
		}

		private static EOverscanMode _OverscanMode;

		public static EOverscanMode OverscanMode
		{
			get { return _OverscanMode; }
			set 
			{
				_OverscanMode=value;
				Options.OsIni.WriteInt("Video", "Overscan",(int)_OverscanMode);
			}
		}

		/// <summary>
		/// Example: in SD mode a 720-wide frame gets 1.025 and a 1920-wide frame gets 1. All mode
		/// always gives 1.025.
		/// </summary>
		public static float GetOverscanValue(int w)
		{
			switch (_OverscanMode)
			{
				case EOverscanMode.SD:
					return w<=720 ? 1.025f : 1f;

				case EOverscanMode.All:
					return 1.025f;

				default:
					return 1f;
			}
		}

		public static void LoadSettings()
		{
			var ini=Options.OsIni;
			_bUseOpenGl=ini.ReadBool("Video", "bUseOpenGl", CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.TvVideo_OpenGlRenderer));
			// The overscan default depends on GlobalCPC.CpcPlatform: 0 (None) for
			// ECpcPlatform.AVM, 1 (SD) otherwise.
			_OverscanMode=(EOverscanMode)ini.ReadInt("Video", "Overscan", GlobalCPC.CpcPlatform==ECpcPlatform.AVM ? 0 : 1);
		}
	}
}
