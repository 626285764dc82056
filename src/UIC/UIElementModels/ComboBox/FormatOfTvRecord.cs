/*
 * Edits the recording format for TV channels. On Android it also adds an Options button that
 * switches the left side to the WMV format settings. The constructor builds the format list for
 * the platform, creates the view and then the button. UpdateButton keeps the button enabled only
 * while the combo shows the WMV caption, and OnChanged reruns it after each selection.
 * GetModeCaption is the static format-to-text mapping that FormatOfRadioRecord also uses, and
 * GetUIFormat maps the shown text back to a format.
 */
using System;
using System.Collections.Generic;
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
	internal class FormatOfTvRecord: BaseModel
	{
		/// <summary>
		/// Created only on Android; null elsewhere, so every use checks for null.
		/// </summary>
		protected ButtonModel _Options;
		/// <summary>
		/// The constructor body overwrites this value, and FormatOfRadioRecord overwrites it again
		/// after this constructor returns.
		/// </summary>
		protected ERecordFormat[] _Formats	=	new ERecordFormat[]{ ERecordFormat.RT_TS, ERecordFormat.RT_MPEG,};
		public FormatOfTvRecord(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
			// TS is always offered. Win32 Windows adds MKV and MP4, and Android adds WMV, so on
			// Android the list is TS, WMV.
			List<ERecordFormat> lMyFormats = new List<ERecordFormat>();
			lMyFormats.Add(ERecordFormat.RT_TS);
			if(CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
			{
				lMyFormats.Add(ERecordFormat.RT_MKV);
				lMyFormats.Add(ERecordFormat.RT_MP4);
			}
			bool bIsANDROID = CPC.Customization.GlobalCPC.CpcPlatform == ECpcPlatform.Android;
			if(bIsANDROID) lMyFormats.Add(ERecordFormat.RT_WMV);
			_Formats = lMyFormats.ToArray();

			// The view must exist before UpdateButton reads the UI value and before
			// ITextBox_EnableChangedEvent is called on _View.
			CreateView(context, null);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			if (bIsANDROID) _Options=new ButtonModel(context,context.Creator.RootGroup,g.GetString("UI Options"),"",OptionsClick,false,true);
			// A virtual call, so in FormatOfRadioRecord the radio override runs here, during base
			// construction.
			UpdateButton();
			// Turns on change events for the text box on Android, where the button has to follow
			// the selection.
			if(bIsANDROID) _View.ITextBox_EnableChangedEvent();
		}

		private void OptionsClick(object sender, EventArgs args)
		{
			_Context.OwnerAppWindow.DoSwitchModeHook(UIC.LeftSide.ELeftSideMode.MeldaTra_TvRecordFormatWmv);
		}

		/// <summary>
		/// Returns the first listed format whose caption equals the shown text, and RT_TS when none
		/// matches. For example, a saved RT_MPEG on Android shows its caption but is not listed, so
		/// OnOK would then store RT_TS.
		/// </summary>
		public ERecordFormat GetUIFormat()
		{
			string c=GetValueFromUI();
			foreach(ERecordFormat f in _Formats)
			{
				if(c==GetModeCaption(f)) return f;
			}
			return ERecordFormat.RT_TS;
		}
		public override EApplyDialogResult OnOK()
		{
			ERecordFormat f=GetUIFormat();
			if(EnginesSettings.Record.m_TvChannels!=f)
			{
				EnginesSettings.Record.m_TvChannels=f;
				return EApplyDialogResult.Changed;
			}
			return EApplyDialogResult.NoChanged;
		}
		public override void OnChanged(string v)
		{
			UpdateButton();
			// The button state is refreshed before the base handler runs.
			base.OnChanged(v);
		}

		protected virtual  void UpdateButton()
		{
			if(_Options!=null) _Options.SetEnabled(GetValueFromUI()==GetModeCaption(ERecordFormat.RT_WMV));
		}
		/// <summary>
		/// The button is shown and hidden together with the combo box.
		/// </summary>
		public override void SetVisible(bool v)
		{
			base.SetVisible(v);
			if(_Options!=null) _Options.SetVisible(v);
		}


		#region Combobox setRecFormat: с него се задава формата на записите на ТВ или Радио канали
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
			foreach(ERecordFormat f in _Formats)
			{
					string s=GetModeCaption(f);
					if(s==currentValue) currentItemInList=list.Count;
					list.Add(s);
			}
		}
		#endregion

		/// <summary>
		/// Virtual so the radio subclass can show m_RadioChannels instead.
		/// </summary>
		public virtual void UpdateValue(AllSettings s)
		{
			_View.SetValue(GetModeCaption(s.Record.m_TvChannels));
		}
		

		#region Supporting functions: ValueName,Caption,Value:
		protected override string GetValue()
		{
			return GetModeCaption(EnginesSettings.Record.m_TvChannels);
		}
		protected override string GetValueName()
		{
			return "Options_TvFomrat";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Format for TV channels");
		}
		#endregion

		/// <summary>
		/// Captions are fixed strings and are not passed through Loc. An unknown format yields an
		/// empty string.
		/// </summary>
		public static string GetModeCaption(ERecordFormat f)
		{
			switch(f)
			{
				case ERecordFormat.RT_MPA: return "Audio stream (*.mpa,*.ac3,*.aac)";
				case ERecordFormat.RT_TS: return "Transport stream (*.ts)";
				case ERecordFormat.RT_WMV: return "Windows Media Video (*.wmv)";
				case ERecordFormat.RT_MPEG: return "MPEG program stream (*.mpg)";
				case ERecordFormat.RT_WMA: return "Windows Media Audio (*.wma)";
				case ERecordFormat.RT_MKV: return "Matroska video file (*.mkv)";
				case ERecordFormat.RT_FLV: return "Flash Video (*.flv)";
				case ERecordFormat.RT_MP4: return "*.mp4";
				default:return "";
			}
			
		}
	}
}
