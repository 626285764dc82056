/*
 * Holds the user's three ranked audio and three ranked subtitle language codes plus a preferred
 * audio format, and moves them between these fields and the "Languages" ini section. Load fills
 * the fields from a given ini and takes its first-choice defaults from SetDefault. The Save
 * methods write to the shared EnginesSettings._Ini. The audio and subtitle halves can be saved on
 * their own, and Save writes both plus the format.
 */
using BaseTypes;
using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Preferred audio and subtitle languages, three of each in order. Ini section "Languages".
    /// </summary>
    public class LanguagesOptions
    {
        const string SECTION = "Languages";

        public LanguageID m_DefaultAudioLng1, m_DefaultAudioLng2, m_DefaultAudioLng3;
        public LanguageID m_DefaultSubtitleLng1, m_DefaultSubtitleLng2, m_DefaultSubtitleLng3;
        /// <summary> audio format chosen first when a channel has several </summary>
        public EAudioSubTypes m_PreferentialAudioFormat;

        /// <summary>
        /// Builds a LanguageID from an id3 string; every value Load reads from the ini passes
        /// through here unchecked.
        /// </summary>
        static LanguageID Lng(string id3)
        {
            LanguageID l = new LanguageID();
            l.SetLanguageID3(id3);
            return l;
        }

        /// <summary>
        /// First audio and subtitle language = id3 (the system language when empty); others none.
        /// </summary>
        public void SetDefault(string id3)
        {
            LanguageID first = string.IsNullOrEmpty(id3) ? LanguageID.Default() : Lng(id3);
            m_DefaultAudioLng1 = first;
            m_DefaultSubtitleLng1 = first;
            m_DefaultAudioLng2 = m_DefaultAudioLng3 = new LanguageID();
            m_DefaultSubtitleLng2 = m_DefaultSubtitleLng3 = new LanguageID();
        }

        public void Load(NetIniFile ini)
        {
            // Resets first so that the Audio1 and Subtitles1 defaults below come from
            // LanguageID.Default() when those keys are missing.
            SetDefault("");
            m_DefaultAudioLng1 = Lng(ini.ReadString(SECTION, "Audio1", m_DefaultAudioLng1.GetLanguageID3()));
            // A missing lower-ranked key gives an empty string, not the system language.
            m_DefaultAudioLng2 = Lng(ini.ReadString(SECTION, "Audio2", ""));
            m_DefaultAudioLng3 = Lng(ini.ReadString(SECTION, "Audio3", ""));
            m_DefaultSubtitleLng1 = Lng(ini.ReadString(SECTION, "Subtitles1", m_DefaultSubtitleLng1.GetLanguageID3()));
            m_DefaultSubtitleLng2 = Lng(ini.ReadString(SECTION, "Subtitles2", ""));
            m_DefaultSubtitleLng3 = Lng(ini.ReadString(SECTION, "Subtitles3", ""));
            // Any stored integer is cast to the enum without a range check; a missing key gives 0.
            m_PreferentialAudioFormat = (EAudioSubTypes)ini.ReadInt(SECTION, "PreferentialAudioFormat", 0);
        }

        public void SaveAudio()
        {
            NetIniFile ini = EnginesSettings._Ini;
            ini.WriteString(SECTION, "Audio1", m_DefaultAudioLng1.GetLanguageID3());
            ini.WriteString(SECTION, "Audio2", m_DefaultAudioLng2.GetLanguageID3());
            ini.WriteString(SECTION, "Audio3", m_DefaultAudioLng3.GetLanguageID3());
        }

        public void Save()
        {
            SaveAudio();
            SaveSubtitles();
            EnginesSettings._Ini.WriteInt(SECTION, "PreferentialAudioFormat", (int)m_PreferentialAudioFormat);
        }

        public void SaveSubtitles()
        {
            NetIniFile ini = EnginesSettings._Ini;
            ini.WriteString(SECTION, "Subtitles1", m_DefaultSubtitleLng1.GetLanguageID3());
            ini.WriteString(SECTION, "Subtitles2", m_DefaultSubtitleLng2.GetLanguageID3());
            ini.WriteString(SECTION, "Subtitles3", m_DefaultSubtitleLng3.GetLanguageID3());
        }
    }
}
