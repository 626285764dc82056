/*
 * Reuses the TV recording format combo box for radio recordings. It swaps in its own format list,
 * reads and writes EnginesSettings.Record.m_RadioChannels instead of m_TvChannels, and drives the
 * inherited options button from the saved radio format. The base constructor already calls the
 * overridden GetValue and UpdateButton, so those parts run against the radio setting.
 */
using System.Text;
using CPC.Engines.Settings;
using static CPC.Loc;
using CPC.Customization;
using CPC.Engines.ProgEngine;
using BaseEngine;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using UIC.Managers;


namespace UIC.UIElementModels.ComboBox
{
	internal class FormatOfRadioRecord: FormatOfTvRecord
	{
		public FormatOfRadioRecord(UIC.DialogPanels.BaseDlgPanel context):base(context)
		{
			bool IsANDROID=CPC.Customization.GlobalCPC.CpcPlatform == ECpcPlatform.Android;
			// Android offers MPA, TS and WMA, and other platforms only MPA and TS. The base
			// constructor filled _Formats with the TV list, so it is replaced here and the view is
			// refreshed afterwards.
			_Formats=IsANDROID? new ERecordFormat[]{ERecordFormat.RT_MPA,ERecordFormat.RT_TS,ERecordFormat.RT_WMA} : new ERecordFormat[]{ERecordFormat.RT_MPA,ERecordFormat.RT_TS};
			UpdateValue();
		}
		#region IOnOK
		public override EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();
			foreach(ERecordFormat qq in _Formats)
			{
				if(v==FormatOfTvRecord.GetModeCaption(qq))
				{
					// Writes only when the saved radio format differs. The break after a match
					// skips the remaining formats.
					if(EnginesSettings.Record.m_RadioChannels!=qq)
					{
						EnginesSettings.Record.m_RadioChannels=qq;
						return EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return EApplyDialogResult.NoChanged;
		}
		#endregion
		public override void UpdateValue(AllSettings s)
		{
			_View.SetValue(FormatOfTvRecord.GetModeCaption(s.Record.m_RadioChannels));
		}

		protected override  void UpdateButton()
		{
			// Unlike the base, which enables the button from the combo text, this sets the
			// button's visibility from the saved m_RadioChannels value being RT_WMA.
			if(_Options!=null) _Options.SetVisible(EnginesSettings.Record.m_RadioChannels==ERecordFormat.RT_WMA);
		}

		#region Supporting functions: ValueName,Caption,Value:
		protected override string GetValue()
		{
			return FormatOfTvRecord.GetModeCaption(EnginesSettings.Record.m_RadioChannels);
		}
		protected override string GetValueName()
		{
			return "Options_Radio";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Format for Radio");
		}
		#endregion
	}
}
