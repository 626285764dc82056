// Stand-in for the old engine wrapper's audio/video part (014_MinoBex native half): volume and
// media properties of the current graph as the stand-in engine keeps them. There is no video
// renderer, so no renderer capability is reported.
using System;
using CPC.Engines.ProgEngine;

namespace MinoBex
{
	public class AV
	{
		public enum ERenderType { Unknown = 0 }

		[Flags]
		public enum ERenderCaps { None = 0, IVideoWindow7 = 1 }

		/// <summary> language and format preferences for choosing audio and subtitle streams </summary>
		public class CLngDefaultSelectorOptions
		{
			public BaseTypes.LanguageID m_DefaultAudio1, m_DefaultAudio2, m_DefaultAudio3;
			public BaseTypes.LanguageID m_DefaultSubtitles1, m_DefaultSubtitles2, m_DefaultSubtitles3;
			public int m_AC3Level, m_AACLevel, m_MpgLevel;
		}

		static StandInEngine E { get { return (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper; } }
		static CLngDefaultSelectorOptions g_LngOptions;

		public static ERenderCaps GetRenderSupportedCaps(ERenderType type) { return ERenderCaps.None; }

		public static bool GetMute() { return E.Volume == 0; }

		public static bool GetVolume2(ref int volume, ref bool mute)
		{
			volume = E.Volume;
			mute = volume == 0;
			return true;
		}

		public static CMediaProperties GetMediaProperties()
		{
			StandInEngine.GraphState g = E.Find(BaseEngine.GraphID.Current());
			CMediaProperties p = new CMediaProperties();
			if (g != null)
			{
				p.m_Width = p.m_WidthAfterCut = g.Width;
				p.m_Height = p.m_HeightAfterCut = g.Height;
			}
			return p;
		}

		public static void SetLngDefaultSelectorOptions(CLngDefaultSelectorOptions o) { g_LngOptions = o; }
	}
}
