/*
 * Combo box for the VOD playback way. The list is built from platform capabilities in a fixed
 * order, and that order is the popup order. OnOK saves the chosen way to
 * EnginesSettings.VodPlaybackWay. It also resets the forced way on the current playback channel's
 * parameters.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;
using CPC.Customization;
using Platforms;
using CPC.Engines;
using CPC.PlatformDepended;
using CPC.Engines.Settings;

namespace UIC.UIElemetModels.ComboBox
{
	internal class VodPlaybackMode : BaseModel
	{
		/// <summary>
		/// Replaced in the constructor by the modes found available.
		/// </summary>
		private BaseTypes.EPlayerWay[] _Modes =
			new BaseTypes.EPlayerWay[1] { BaseTypes.EPlayerWay.c_MPPlus };

		static bool IsWin32 
		{
			get { return GlobalCPC.IsWin32WindowsCpcPlatform; }
		}

		public VodPlaybackMode(LeftMenuPageModelContext PanelList)
			: base(PanelList)
		{
			List<BaseTypes.EPlayerWay> modes = new List<BaseTypes.EPlayerWay>();
			// On Win32 the first option is the CPC engine, when MeldaTra is possible. Elsewhere it
			// is FFmpeg, when possible. The options below are appended after it.
			if (IsWin32)
			{
				if (GlobalCPC.IsMeldaTraEnginePossible)
					modes.Add(BaseTypes.EPlayerWay.c_CPCEngine);
			}
			else
			{
				if (GlobalCPC.IsFFMpegPossible)
					modes.Add(BaseTypes.EPlayerWay.c_FFMpeg);
			}

			if (GlobalCPC.IsLibVlcPossible)
				modes.Add(BaseTypes.EPlayerWay.c_LibVLC);
			if (GlobalCPC.IsFFMpegHardwarePossible)
				modes.Add(BaseTypes.EPlayerWay.c_HardFFMpeg);
			if (GlobalCPC.IsVideoToolboxPossible)
				modes.Add(BaseTypes.EPlayerWay.c_VideoToolbox);
			if (GlobalCPC.IsExoplayerPossible)
				modes.Add(BaseTypes.EPlayerWay.c_ExoplayerV2);
			if (GlobalCPC.IsMediaPlayerPossible)
				modes.Add(BaseTypes.EPlayerWay.c_MPPlus);
			if (GlobalCPC.IsExternalPossible)
				modes.Add(BaseTypes.EPlayerWay.c_External);

			_Modes = modes.ToArray();

			CreateView(PanelList);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		/// <summary>
		/// Falls back to c_FFMpeg when no caption matches, even on Win32, where FFmpeg is not
		/// listed.
		/// </summary>
		public BaseTypes.EPlayerWay GetCurrentMode()
		{
			string val = GetValueFromUI();
			foreach (var m in _Modes)
				if (GetModeCaption(m) == val)
					return m;
			return BaseTypes.EPlayerWay.c_FFMpeg;
		}

		public override EApplyDialogResult OnOK()
		{
			if (EnginesSettings.VodPlaybackWay == GetCurrentMode())
				return EApplyDialogResult.NoChanged;

			EnginesSettings.VodPlaybackWay = GetCurrentMode();
			SetChannelParams currentP = CurrentChannelStore.CurrentPlaybackChannelParams;
			// The parameters are null when nothing is playing, and then only the setting is saved.
			if (currentP != null)
				currentP.ForcePlaybackWay = BaseTypes.EPlayerWay.c_Normal; //сбрасываем выбор режима проигрывания для передачи при переключении режима ВОД
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}

		protected override string GetValue()
		{
			return GetModeCaption(EnginesSettings.VodPlaybackWay);
		}
		protected override string GetValueName()
		{
			return "Options_Vod";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Playback way for VOD");
		}

		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("VOD tooltip");
		}

		public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
		{
			foreach (var m in _Modes)
			{
				string mode = GetModeCaption(m);
				if (mode == currentValue)
					current = list.Count;
				list.Add(mode);
			}
		}

		/// <summary>
		/// On Win32 the CPC engine uses the engine caption; every other way uses the shared helper
		/// with the MPEG codec class.
		/// </summary>
		private static string GetModeCaption(BaseTypes.EPlayerWay  m)
		{
			if (IsWin32)
				if (m == BaseTypes.EPlayerWay.c_CPCEngine)
					return PlaybackModesConsts.GetEngineCaption(EnginesSettings.EEngine.c_CPCEngine);
			return PlaybackModesConsts.GetPlaybackModeCaption(m, EChannelCodecClass.c_MPEG, false);
		}
	}
}
