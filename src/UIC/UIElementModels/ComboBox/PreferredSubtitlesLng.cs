using static CPC.Loc;
using System;
using System.Collections.Generic;
using UIC.DialogPanels;
using BaseTypes;

namespace UIC.UIElementModels.ComboBox
{
	/// <summary>
	/// Same slots for subtitles; only the setting fields and save call differ.
	/// </summary>
	class PreferredSubtitlesLng : PreferredAudioLng
	{
		public PreferredSubtitlesLng(BaseDlgPanel context, int index)
			: base(context, index)
		{
		}

		protected override LanguageID GetByIndex()
		{
			switch (_Index)
			{
				case 0: return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng1;
				case 1: return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng2;
				case 2: return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng3;
				default: return LanguageID.Default();
			}
		}

		public override EApplyDialogResult OnOK()
		{
			LanguageID id = new LanguageID();
			id.SetFromLanguageName(GetValueFromUI());
			if (!GetByIndex().IsSame(id))
			{
				switch (_Index)
				{
					case 0: CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng1 = id; break;
					case 1: CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng2 = id; break;
					case 2: CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng3 = id; break;
				}
				// Subtitles are saved apart from audio settings.
				CPC.Engines.Settings.EnginesSettings.Languages.SaveSubtitles();
				return EApplyDialogResult.Changed;
			}
			else return EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(LanguageID.GetSortedLanguagesList());
			current = list.IndexOf(currentValue);
		}
	}
}
