/*
 * Holds three ranked audio languages, three ranked subtitle languages and one preferred audio
 * format. It reads and writes them in the "Options" section of an ini file and passes them to
 * MinoBex.AV after every Load or Save. Load uses the current field values as fallbacks for missing
 * keys, so calling SetDefault first makes those values the defaults. GetDefaultLanguage picks a
 * track language from a list using the current language and the audio preferences.
 */
using System.Collections.Generic;
using BaseTypes;
using ElmeVex;
using ProgDvbNet.Tools;
using ProgDvbNet.Win;
using Tools;

namespace ElmeVex.bc.Options
{
    /// <summary>
    /// Preferred language settings.
    /// </summary>
    public class LanguagesOptions
    {
        public BaseTypes.LanguageID m_DefaultAudioLng1;
        public BaseTypes.LanguageID m_DefaultAudioLng2;
        public BaseTypes.LanguageID m_DefaultAudioLng3;
        public BaseTypes.LanguageID m_DefaultSubtitleLng1;
        public BaseTypes.LanguageID m_DefaultSubtitleLng2;
        public BaseTypes.LanguageID m_DefaultSubtitleLng3;
        public EAudioSubTypes m_PreferentialAudioFormat = EAudioSubTypes.ASBT_AC3;

        public void Load(NetIniFile ini)
        {
            // Each read falls back to the field's current ID, so a key missing from the file keeps
            // whatever SetDefault or an earlier Load left there.
            m_DefaultAudioLng1.SetLanguageID3(ini.ReadString("Options", "DefaultAudioLng1_", m_DefaultAudioLng1.GetLanguageID()));
            m_DefaultAudioLng2.SetLanguageID3(ini.ReadString("Options", "DefaultAudioLng2_", m_DefaultAudioLng2.GetLanguageID()));
            m_DefaultAudioLng3.SetLanguageID3(ini.ReadString("Options", "DefaultAudioLng3_", m_DefaultAudioLng3.GetLanguageID()));
            m_DefaultSubtitleLng1.SetLanguageID3(ini.ReadString("Options", "DefaultSubtitleLng1_", m_DefaultSubtitleLng1.GetLanguageID()));
            m_DefaultSubtitleLng2.SetLanguageID3(ini.ReadString("Options", "DefaultSubtitleLng2_", m_DefaultSubtitleLng2.GetLanguageID()));
            m_DefaultSubtitleLng3.SetLanguageID3(ini.ReadString("Options", "DefaultSubtitleLng3_", m_DefaultSubtitleLng3.GetLanguageID()));
            // The cast accepts any stored integer; a value other than AC3, AAC or MPS leaves all
            // three format levels at zero in ApplyToEngine.
            m_PreferentialAudioFormat = (EAudioSubTypes)ini.ReadInt("Options", "PreferentialAudioFormat", (int)m_PreferentialAudioFormat);
            ApplyToEngine();
        }

        public void Save(NetIniFile ini)
        {
            ini.WriteString("Options", "DefaultAudioLng1_", m_DefaultAudioLng1.GetLanguageID());
            ini.WriteString("Options", "DefaultAudioLng2_", m_DefaultAudioLng2.GetLanguageID());
            ini.WriteString("Options", "DefaultAudioLng3_", m_DefaultAudioLng3.GetLanguageID());
            ini.WriteString("Options", "DefaultSubtitleLng1_", m_DefaultSubtitleLng1.GetLanguageID());
            ini.WriteString("Options", "DefaultSubtitleLng2_", m_DefaultSubtitleLng2.GetLanguageID());
            ini.WriteString("Options", "DefaultSubtitleLng3_", m_DefaultSubtitleLng3.GetLanguageID());
            ini.WriteInt("Options", "PreferentialAudioFormat", (int)m_PreferentialAudioFormat);
            // Save also reapplies, so the engine picks up values changed in memory before they
            // were written.
            ApplyToEngine();
        }

        public void SetDefault()
        {
            // SetDefault does not call ApplyToEngine, so these values reach the engine only on the
            // next Load or Save.
            m_DefaultAudioLng1.SetLanguageID3("eng");
            m_DefaultAudioLng2.SetLanguageID3("deu");
            m_DefaultAudioLng3.SetLanguageID3("rus");
            m_DefaultSubtitleLng1.SetLanguageID3("eng");
            m_DefaultSubtitleLng2.SetLanguageID3("deu");
            m_DefaultSubtitleLng3.SetLanguageID3("rus");
            m_PreferentialAudioFormat = EAudioSubTypes.ASBT_AC3;
        }

        /// <summary>
        /// Searches in order for the current language, then each default audio language by rank,
        /// and returns the first list entry that Compare matches; subtitle preferences are not
        /// used. Example: with list [deu, fra] and current fra, it returns fra; with current ita,
        /// default1 eng and default2 deu, it returns deu. If nothing matches it returns the first
        /// entry, and an empty list returns currentLng unchanged.
        /// </summary>
        public LanguageID GetDefaultLanguage(List<LanguageID> alLanguages, LanguageID currentLng)
        {
            foreach (var tpLng in alLanguages) { if (tpLng.Compare(currentLng))  return tpLng; }
            foreach (var tpLng in alLanguages) { if (tpLng.Compare(m_DefaultAudioLng1))  return tpLng; }
            foreach (var tpLng in alLanguages) { if (tpLng.Compare(m_DefaultAudioLng2))  return tpLng; }
            foreach (var tpLng in alLanguages) { if (tpLng.Compare(m_DefaultAudioLng3))  return tpLng; }
            if ( alLanguages.Count > 0 )
            return alLanguages[0];

            return currentLng;
        }

        void ApplyToEngine()
        {
            MinoBex.AV.CLngDefaultSelectorOptions options = new MinoBex.AV.CLngDefaultSelectorOptions();
            options.m_DefaultAudio1 = m_DefaultAudioLng1;
            options.m_DefaultAudio2 = m_DefaultAudioLng2;
            options.m_DefaultAudio3 = m_DefaultAudioLng3;
            options.m_DefaultSubtitles1 = m_DefaultSubtitleLng1;
            options.m_DefaultSubtitles2 = m_DefaultSubtitleLng2;
            options.m_DefaultSubtitles3 = m_DefaultSubtitleLng3;
            // At most one of the three levels is 1; for example, ASBT_AAC gives AC3 0, AAC 1 and
            // Mpg 0.
            options.m_AC3Level = ((m_PreferentialAudioFormat == EAudioSubTypes.ASBT_AC3) ? 1 : 0);
            options.m_AACLevel = ((m_PreferentialAudioFormat == EAudioSubTypes.ASBT_AAC) ? 1 : 0);
            options.m_MpgLevel = ((m_PreferentialAudioFormat == EAudioSubTypes.ASBT_MPS) ? 1 : 0);
            MinoBex.AV.SetLngDefaultSelectorOptions(options);
        }

    }
}
