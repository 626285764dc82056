using static CPC.Loc;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.DialogPanels;
using BaseTypes;

namespace UIC.UIElementModels.ComboBox
{
	/// <summary>
	/// One of three preferred audio language slots, picked by index 0 to 2.
	/// </summary>
	class PreferredAudioLng : BaseModel
	{
		protected int _Index;

		public PreferredAudioLng(BaseDlgPanel context, int index)
			: base(context)
		{
			_Index = index;
			CreateView(context);
		}

		protected virtual LanguageID GetByIndex()
		{
			switch (_Index)
			{
				case 0: return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng1;
				case 1: return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng2;
				case 2: return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng3;
				// Other indices read the default language and are never written.
				default: return LanguageID.Default();
			}
		}

		protected override string GetValue()
		{
			return GetByIndex().GetName();
		}

		protected override string GetValueName()
		{
			return "Audio_PA" + _Index.ToString();
		}

		protected override string GetCaption()
		{
			// Only the first slot shows a caption so the three read as one group.
			return _Index == 0 ? g.GetString("Preferred languages") : "";
		}

		public override EApplyDialogResult OnOK()
		{
			LanguageID id = new LanguageID();
			// The UI name is turned back into a LanguageID for comparison.
			id.SetFromLanguageName(GetValueFromUI());
			if (!GetByIndex().IsSame(id))
			{
				switch (_Index)
				{
					case 0: CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng1 = id; break;
					case 1: CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng2 = id; break;
					case 2: CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng3 = id; break;
				}
				// Saved once after the slot is set, only on a real change.
				CPC.Engines.Settings.EnginesSettings.Languages.SaveAudio();
				return EApplyDialogResult.Changed;
			}
			else return EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(LanguageID.GetSortedLanguagesList());
			// -1 when the current name is not in the sorted list.
			current = list.IndexOf(currentValue);
		}
	}
}
