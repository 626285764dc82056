/*
 * Holds the program's user options as one shared instance and moves them between memory, an INI
 * file next to the executable, and the running process. SetDefault fills every field; Load resets
 * to those defaults and then overrides each value from the "Options" section, and Save writes the
 * same keys back. Applay pushes the CI switch, process priority and CPU affinity into the process.
 * UpdateAudioAndSubtitleStreamOnChannel uses the three ranked audio and subtitle languages to
 * choose a channel's current streams.
 */
using System;
using System.IO;
using IniFiles;
using MinoBex;
using System.Diagnostics;
using System.Reflection;
namespace ElmeVex
{
	/// <summary>
	/// Summary description for COptions.
	/// </summary>
	class COptionsClass
	{
		public bool m_bSingleClickChannelSelect;
		public bool m_bDisableScreenSaver;
		public bool m_bEnableEpgCache = true;

		public bool m_bShowIconInTreyBar;
		public bool m_bShowIconInTaskBar;

		public bool m_bUseOnlyOneCPU;
		public ProcessPriorityClass m_Priority;
		public bool m_bStartup_SetLastChannel;
		public bool m_bStartup_ShowSplashScreen;
		public bool m_bStartup_RestoreWindowMode;
		public MinoBex.CLanguageID m_DefaultAudioLng1;
		public MinoBex.CLanguageID m_DefaultAudioLng2;
		public MinoBex.CLanguageID m_DefaultAudioLng3;
		public MinoBex.CLanguageID m_DefaultSubtitleLng1;
		public MinoBex.CLanguageID m_DefaultSubtitleLng2;
		public MinoBex.CLanguageID m_DefaultSubtitleLng3;
        public int m_AdditionDelayAfterSetTransponder;

		public bool m_bEnableCI;
			
		/// <summary>
		/// Captured once, when the shared instance is built, so Applay can go back to this affinity
		/// after single-CPU mode is turned off.
		/// </summary>
		private IntPtr m_DefaultProcessorMask = Process.GetCurrentProcess().ProcessorAffinity;


		/// <summary>
		/// Private so the static field o is the only instance; it starts out with the defaults.
		/// </summary>
		private COptionsClass()
		{
			SetDefault();
		}
		public void Load()
		{
			// The INI file always sits beside the executing assembly (see GetConfigName).
			CIniFile file = new CIniFile(GetConfigName());

			// Resetting first makes each read below fall back to the default value when its key is
			// absent, not to a value left from an earlier Load.
			SetDefault();
			m_bSingleClickChannelSelect = file.ReadBool("Options","SingleClickSelect",m_bSingleClickChannelSelect);
			m_bDisableScreenSaver = file.ReadBool("Options","DisableDD",m_bDisableScreenSaver);
			m_bShowIconInTreyBar = file.ReadBool("Options","MinToTrey",m_bShowIconInTreyBar);
			m_bShowIconInTaskBar = file.ReadBool("Options","ShowIconInTaskBar",m_bShowIconInTaskBar);
			m_bUseOnlyOneCPU = file.ReadBool("Options","SingleCPUMode",m_bUseOnlyOneCPU);
			// The stored number is cast straight back to ProcessPriorityClass; Save writes it with
			// the matching int cast.
			m_Priority = (ProcessPriorityClass)file.ReadInt("Options","NetPriority",(int)m_Priority);
			m_bEnableCI = file.ReadBool("Options","EnableCI",m_bEnableCI);
			m_bEnableEpgCache = file.ReadBool("Options","EnableEpgCache",m_bEnableEpgCache);
			m_bStartup_SetLastChannel = file.ReadBool("Options","SetLastChannel",m_bStartup_SetLastChannel);
			m_bStartup_ShowSplashScreen = file.ReadBool("Options","ShowSplash",m_bStartup_ShowSplashScreen);
			m_bStartup_RestoreWindowMode = file.ReadBool("Options","RestoreMode",m_bStartup_RestoreWindowMode);
			// The current language name serves as the fallback string, and the string read is then
			// parsed back with SetByLanguage.
			m_DefaultAudioLng1.SetByLanguage(file.ReadString("Options","DefaultAudioLng1",m_DefaultAudioLng1.GetLanguage("English")));
			m_DefaultAudioLng2.SetByLanguage(file.ReadString("Options","DefaultAudioLng2",m_DefaultAudioLng2.GetLanguage("English")));
			m_DefaultAudioLng3.SetByLanguage(file.ReadString("Options","DefaultAudioLng3",m_DefaultAudioLng3.GetLanguage("English")));
			m_DefaultSubtitleLng1.SetByLanguage(file.ReadString("Options","DefaultSubtitleLng1",m_DefaultSubtitleLng1.GetLanguage("English")));
			m_DefaultSubtitleLng2.SetByLanguage(file.ReadString("Options","DefaultSubtitleLng2",m_DefaultSubtitleLng2.GetLanguage("English")));
			m_DefaultSubtitleLng3.SetByLanguage(file.ReadString("Options","DefaultSubtitleLng3",m_DefaultSubtitleLng3.GetLanguage("English")));
			m_AdditionDelayAfterSetTransponder = file.ReadInt("Options","AdditionDelayAfterSetTransponder",m_AdditionDelayAfterSetTransponder);
		}
		public void Save()
		{
			// Writes every option under the same keys Load reads, so a Save followed by a Load
			// gives back the same values.
			CIniFile file = new CIniFile(GetConfigName());
			file.WriteBool("Options","SingleClickSelect",m_bSingleClickChannelSelect);
			file.WriteBool("Options","DisableDD",		m_bDisableScreenSaver);
			file.WriteBool("Options","MinToTrey",		m_bShowIconInTreyBar);
			file.WriteBool("Options","ShowIconInTaskBar",m_bShowIconInTaskBar);
			file.WriteBool("Options","SingleCPUMode",	m_bUseOnlyOneCPU);
			file.WriteBool("Options","EnableCI",	m_bEnableCI);
			file.WriteBool("Options","EnableEpgCache",	m_bEnableEpgCache);
			file.WriteInt("Options","NetPriority",(int)m_Priority);
			file.WriteBool("Options","SetLastChannel",m_bStartup_SetLastChannel);
			file.WriteBool("Options","ShowSplash",m_bStartup_ShowSplashScreen);
			file.WriteBool("Options","RestoreMode",m_bStartup_RestoreWindowMode);
			file.WriteString("Options","DefaultAudioLng1",m_DefaultAudioLng1.GetLanguage("English"));
			file.WriteString("Options","DefaultAudioLng2",m_DefaultAudioLng2.GetLanguage("English"));
			file.WriteString("Options","DefaultAudioLng3",m_DefaultAudioLng3.GetLanguage("English"));
			file.WriteString("Options","DefaultSubtitleLng1",m_DefaultSubtitleLng1.GetLanguage("English"));
			file.WriteString("Options","DefaultSubtitleLng2",m_DefaultSubtitleLng2.GetLanguage("English"));
			file.WriteString("Options","DefaultSubtitleLng3",m_DefaultSubtitleLng3.GetLanguage("English"));
			file.WriteInt("Options","AdditionDelayAfterSetTransponder",m_AdditionDelayAfterSetTransponder);

		}
		/// <summary>
		/// Both the constructor and Load call this before anything else.
		/// </summary>
		public void SetDefault()
		{
			m_DefaultAudioLng1.SetByLanguage("English");
			m_DefaultAudioLng2.SetByLanguage("German");
			m_DefaultAudioLng3.SetByLanguage("Russian");
			m_DefaultSubtitleLng1.SetByLanguage("English");
			m_DefaultSubtitleLng2.SetByLanguage("German");
			m_DefaultSubtitleLng3.SetByLanguage("Russian");

			m_bSingleClickChannelSelect = true;
			m_bDisableScreenSaver	= true;
			m_bShowIconInTreyBar = true;
			m_bShowIconInTaskBar = true;
			m_bUseOnlyOneCPU = false; 
			m_bEnableCI	= true; 
			m_bEnableEpgCache = true;
			m_Priority = ProcessPriorityClass.AboveNormal;
			m_bStartup_SetLastChannel = true;
			m_bStartup_ShowSplashScreen = true;
			m_bStartup_RestoreWindowMode = true;

			m_AdditionDelayAfterSetTransponder = 0;
		}



		/// <summary>
		/// Ranks each stream against the preferred languages (0 for the first choice, 1 for the
		/// second, 2 for the third, 99 for any other) and keeps the lowest rank per kind. It
		/// changes the channel only for a rank below 90, so only a preferred language is ever
		/// applied. It returns true only when the current audio or subtitle index actually changed,
		/// and false on a null stream list or when m_IsCanUpdate is false.
		/// </summary>
		public bool UpdateAudioAndSubtitleStreamOnChannel(MinoBex.CChannel channel)
		{
			sbyte audio_index_selected			= -1;
			// 100 is above every possible rank, so the first audio stream seen always becomes the
			// initial candidate.
			int audio_index_selected_lng_del	= 100;
			sbyte subtitle_index_selected		= -1;
			int subtitle_index_selected_lng_del = 100;

			if (channel.m_LngStreams == null)return false;
			if (channel.m_IsCanUpdate == false) return false;

			for(sbyte i=0;i<channel.m_LngStreams.Length;i++)
			{
				MinoBex.CChannelLngStream stream = channel.m_LngStreams[i];
				switch(stream.m_StreamType)
				{
					case MinoBex.EStreamTypes.Audio:
					{
						int lng_del = 99;
						if (m_DefaultAudioLng1.Compare(stream.m_LanguageID))
							lng_del = 0;
						else 
							if (m_DefaultAudioLng2.Compare(stream.m_LanguageID))
								lng_del = 1;
						else 
							if (m_DefaultAudioLng3.Compare(stream.m_LanguageID))
								lng_del = 2;
						// Inside the switch, continue moves to the next stream. Only a strictly
						// better rank replaces the candidate, so on a tie the earlier stream wins.
						// Example: German audio at 0 and English audio at 1 give rank 1 and then
						// 0, so index 1 is chosen.
						if (lng_del >= audio_index_selected_lng_del) continue;
						audio_index_selected = i;
						audio_index_selected_lng_del = lng_del;
						break;
					}
					case MinoBex.EStreamTypes.AllDataStream:
					{
						// An AllDataStream ranks 98: it is kept as a candidate only while nothing
						// better is held, and since 98 is not below 90 it is never applied.
						int tmp = 98;
						if (tmp>=audio_index_selected_lng_del) continue;
						audio_index_selected = i;
						audio_index_selected_lng_del = tmp;
						break;
					}
					case MinoBex.EStreamTypes.Subtitle:
					case MinoBex.EStreamTypes.Teletext:
					{
						// A teletext stream counts as a subtitle only when m_SubType is 2 or 5;
						// otherwise break leaves the switch and the stream is ignored.
						if (stream.m_StreamType == EStreamTypes.Teletext && stream.m_SubType != 2 && stream.m_SubType != 5 )
							break;
						int lng_del = 99;
						if (m_DefaultSubtitleLng1.Compare(stream.m_LanguageID))
							lng_del = 0;
						else 
							if (m_DefaultSubtitleLng2.Compare(stream.m_LanguageID))
							lng_del = 1;
						else 
							if (m_DefaultSubtitleLng3.Compare(stream.m_LanguageID))
							lng_del = 2;
						if (lng_del >= subtitle_index_selected_lng_del) continue;
						subtitle_index_selected = i;
						subtitle_index_selected_lng_del = lng_del;
						break;
					}
				}
			}
			bool set = false;
			if (audio_index_selected >= 0 && audio_index_selected_lng_del < 90)
			{
				if (channel.m_CurrentAudio != audio_index_selected)
					set = true;
				channel.m_CurrentAudio = audio_index_selected;
			}
			if (subtitle_index_selected >= 0 && subtitle_index_selected_lng_del < 90)
			{
				if (channel.m_CurrentSubtitle != subtitle_index_selected)
					set = true;
				channel.m_CurrentSubtitle = subtitle_index_selected;
			}
			return set;
		}

		/// <summary>
		/// The affinity mask 1 pins the process to the first logical CPU; otherwise the mask
		/// captured at construction is restored.
		/// </summary>
		public void Applay()
		{
			MinoBex.CI.EnableCI(m_bEnableCI);
			Process.GetCurrentProcess().PriorityClass = m_Priority;
			IntPtr mask = m_bUseOnlyOneCPU ? new IntPtr(1) : m_DefaultProcessorMask;
			Process.GetCurrentProcess().ProcessorAffinity = mask;
		}


		public static string GetMyPath()
		{
			// A trailing backslash is added so a file name can be appended directly.
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\";
		}
		public static string GetConfigName()
		{
			return GetMyPath()+"ProgDVB.ini";
		}
		public static COptionsClass o = new COptionsClass();

	}
	
}
