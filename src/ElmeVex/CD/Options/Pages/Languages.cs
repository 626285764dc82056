/*
 * Maps the audio and subtitle language preferences in s.Lng to six language combo boxes and a
 * preferred audio format combo, and back again. SetSettings fills each box with the sorted
 * language list and selects the stored language by name. GetLngFromComboBox rebuilds a LanguageID
 * from the box text. AnyChangesForApply compares all seven values, and GetSettings takes that
 * result before writing the values and saving s.Lng.
 */
namespace ElmeVex.CD.Options.Pages
{
    using BaseTypes;
    using CD.Utils;
    using System.Windows.Forms;

    internal class Languages : BaseClass
    {
        public Languages(AudioVideoSettingsForm f)
            : base(f)
        {
        }

        public override void SetToolTips()
        {
            m_Form.ToolTip1.SetToolTip(m_Form.AudioLanguagesGroupBox5, Loc.GetToolTips("Options_AudioLanguagesGroupBox5"));
            m_Form.ToolTip1.SetToolTip(m_Form.SubtitlesLanguagesGroupBox5, Loc.GetToolTips("Options_SubtitlesLanguagesGroupBox5"));
        }

        /// <summary>
        /// Refills the items on every call, then selects the stored language by setting Text to its
        /// name. If GetName throws, the exception is dropped and the text is left as it was.
        /// </summary>
        void FullLngComboBox(ComboBox cb, LanguageID lid)
        {
            cb.Items.Clear();
            foreach (string s in LanguageID.GetSortedLanguagesList())
                cb.Items.Add(s);
            try
            {
                cb.Text = lid.GetName(-1);
            }
            catch { }
        }

        /// <summary>
        /// Builds the language from whatever text the box holds, whether typed or selected.
        /// </summary>
        LanguageID GetLngFromComboBox(ComboBox cb)
        {
            LanguageID lid = new LanguageID();
            lid.SetFromLanguageName(cb.Text);
            return lid;
        }

        /// <summary>
        /// Index 0, 1 and 2 map to MPEG, AC3 and AAC. Any other index, including -1 for no
        /// selection, falls back to MPEG.
        /// </summary>
        BaseTypes.EAudioSubTypes GetPreferentialAudioFormat()
        {
            switch(m_Form.PreferentialAudioFormatComboBox1.SelectedIndex)
            {
                case 0: return BaseTypes.EAudioSubTypes.MPEG;
                case 1: return BaseTypes.EAudioSubTypes.AC3_Unknow;
                case 2: return BaseTypes.EAudioSubTypes.AAC_Unknow;
            }
            return BaseTypes.EAudioSubTypes.MPEG;
        }

        public override EChanged GetSettings(CPC.Engines.AllSettings s)
        {
            // Must run before the assignments below. Those make the stored values equal to the
            // form's values and would hide every change.
            EChanged ec = AnyChangesForApply(s);
         
            s.Lng.m_DefaultAudioLng1 = GetLngFromComboBox(m_Form.LnbAudioComboBox1);
            s.Lng.m_DefaultAudioLng2 = GetLngFromComboBox(m_Form.LnbAudioComboBox2);
            s.Lng.m_DefaultAudioLng3 = GetLngFromComboBox(m_Form.LnbAudioComboBox3);
            s.Lng.m_DefaultSubtitleLng1 = GetLngFromComboBox(m_Form.LnbSubtitleComboBox1);
            s.Lng.m_DefaultSubtitleLng2 = GetLngFromComboBox(m_Form.LnbSubtitleComboBox2);
            s.Lng.m_DefaultSubtitleLng3 = GetLngFromComboBox(m_Form.LnbSubtitleComboBox3);
            s.Lng.m_PreferentialAudioFormat = GetPreferentialAudioFormat();
            // Persists the language settings as soon as they are read from the form.
            s.Lng.Save();

            return ec;
        }

        public override EChanged AnyChangesForApply(CPC.Engines.AllSettings s)
        {
            // Returns on the first difference. Only Changed or NoChanges can come out, so language
            // edits never ask for a restart or a channel reset.
            if(!s.Lng.m_DefaultAudioLng1.Compare(GetLngFromComboBox(m_Form.LnbAudioComboBox1))) return EChanged.Changed;
            if(!s.Lng.m_DefaultAudioLng2.Compare(GetLngFromComboBox(m_Form.LnbAudioComboBox2))) return EChanged.Changed;
            if(!s.Lng.m_DefaultAudioLng3.Compare(GetLngFromComboBox(m_Form.LnbAudioComboBox3))) return EChanged.Changed;
            if(!s.Lng.m_DefaultSubtitleLng1.Compare(GetLngFromComboBox(m_Form.LnbSubtitleComboBox1))) return EChanged.Changed;
            if(!s.Lng.m_DefaultSubtitleLng2.Compare(GetLngFromComboBox(m_Form.LnbSubtitleComboBox2))) return EChanged.Changed;
            if(!s.Lng.m_DefaultSubtitleLng3.Compare(GetLngFromComboBox(m_Form.LnbSubtitleComboBox3))) return EChanged.Changed;
            if (s.Lng.m_PreferentialAudioFormat != GetPreferentialAudioFormat()) return EChanged.Changed;
            return EChanged.NoChanges;
        }

        public override bool SetSettings(bool isDefault, CPC.Engines.AllSettings s)
        {
            FullLngComboBox(m_Form.LnbAudioComboBox1, s.Lng.m_DefaultAudioLng1);
            FullLngComboBox(m_Form.LnbAudioComboBox2, s.Lng.m_DefaultAudioLng2);
            FullLngComboBox(m_Form.LnbAudioComboBox3, s.Lng.m_DefaultAudioLng3);
            FullLngComboBox(m_Form.LnbSubtitleComboBox1, s.Lng.m_DefaultSubtitleLng1);
            FullLngComboBox(m_Form.LnbSubtitleComboBox2, s.Lng.m_DefaultSubtitleLng2);
            FullLngComboBox(m_Form.LnbSubtitleComboBox3, s.Lng.m_DefaultSubtitleLng3);
            // A stored format outside these three leaves the previous selection in the combo.
            switch(s.Lng.m_PreferentialAudioFormat)
            {
                case BaseTypes.EAudioSubTypes.MPEG      : m_Form.PreferentialAudioFormatComboBox1.SelectedIndex = 0; break;
                case BaseTypes.EAudioSubTypes.AC3_Unknow: m_Form.PreferentialAudioFormatComboBox1.SelectedIndex = 1; break;
                case BaseTypes.EAudioSubTypes.AAC_Unknow: m_Form.PreferentialAudioFormatComboBox1.SelectedIndex = 2; break;
            }
            return true;
        }

        public override void SwitchToThisPage()
        {
        }
    }
}
