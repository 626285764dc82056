/*
 * Builds a combo box of the AC3 playback ways this build and device can use, shows the saved way
 * as its value, and writes the user's pick back to engine settings on OK. The constructor fills
 * _Modes from capability checks before the view is created. The UI holds only captions, so
 * GetCurrentMode maps the shown text back to a mode by matching captions. Picking SPDIF-to-PCM
 * takes effect only after a confirmation box. OnChanged puts the saved way back on screen, and the
 * box's confirm callback sets SPDIF again.
 */
using System;
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;
using UIC.PopupDialogs;
using UIC.Helpers;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Customization;

namespace UIC.UIElemetModels.ComboBox
{
	///
	/// ComboBox representing playback way for ac3 channels
	///
	internal class Ac3PlaybackMode : BaseModel
	{
		/// <summary>
		/// Replaced in the constructor by the modes found available; the order built there is the
		/// order shown in the popup.
		/// </summary>
		private BaseTypes.EPlayerWay[] _Modes =
			new BaseTypes.EPlayerWay[1];

		public Ac3PlaybackMode(LeftMenuPageModelContext context)
		            : base(context)
		{
			// Each check adds one way only when it is available, so the list can end up empty or
			// with a single entry.
			List<BaseTypes.EPlayerWay> modes = new List<BaseTypes.EPlayerWay>();
			
			// Normal playback is offered only when the engine codec caps have the AC3 bit set.
			if ((ShortFunctions.GetEngineCodecsCaps() & EnEngineCodecsCaps.AC3) == EnEngineCodecsCaps.AC3)
			{
				modes.Add(BaseTypes.EPlayerWay.c_Normal);
			}
			if (GlobalCPC.IsLibVlcPossible)
				modes.Add(BaseTypes.EPlayerWay.c_LibVLC);
			if (GlobalCPC.IsExternalPossible)
				modes.Add(BaseTypes.EPlayerWay.c_External);
			if (GlobalCPC.IsMPPlusPossible)
			{
				modes.Add(BaseTypes.EPlayerWay.c_MPPlus);
			}
			if (GlobalCPC.IsMeldaTraEnginePossible)
				modes.Add(BaseTypes.EPlayerWay.c_BdaEngine);
			if (GlobalCPC.IsSpDifPossible)
				modes.Add(BaseTypes.EPlayerWay.c_SpdifDollyToPCM);
			if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
				modes.Add(BaseTypes.EPlayerWay.c_MediaCodecs);
			if (GlobalCPC.IsExoplayerPossible)
				modes.Add(BaseTypes.EPlayerWay.c_ExoplayerV2);

			_Modes = modes.ToArray();
			
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		/// <summary>
		/// True only when two or more modes were found, that is, when there is a real choice.
		/// </summary>
		public bool IsMoreObe()
		{
			return _Modes.Length > 1;

		}

		/// <summary>
		/// If no caption matches (for example a saved way that is not in _Modes), this falls back
		/// to c_Normal even when Normal was not offered.
		/// </summary>
		public BaseTypes.EPlayerWay GetCurrentMode()
		{
			string val = GetValueFromUI();
			foreach (var m in _Modes)
				if (GetModeCaption(m) == val)
					return m;
			return BaseTypes.EPlayerWay.c_Normal;
		}

		/// <summary>
		/// The argument is ignored and the UI value is read instead. On SPDIF the display is
		/// reverted to the saved way first, so the choice sticks only if the user confirms.
		/// </summary>
		public override void OnChanged(string v)
		{
			if (GetCurrentMode() == BaseTypes.EPlayerWay.c_SpdifDollyToPCM)
			{
				SetValue(GetModeCaption(EnginesSettings.Ac3PlaybackWay));
				MessageBox.ShowMessageBox(CPC.Loc.g.GetString("Caption_Confirmation"),
				                          CPC.Loc.g.GetString("It is posibility to output AC3"),
				                          SpdifPcmOkEvent,
				                          _Context.OwnerAppWindow);
			}
		}

		void SpdifPcmOkEvent()
		{
			SetValue(GetModeCaption(BaseTypes.EPlayerWay.c_SpdifDollyToPCM));
		}

		/// <summary>
		/// Asks for a channel refresh only when the chosen way differs from
		/// EnginesSettings.Ac3PlaybackWay.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			if (GetCurrentMode() == EnginesSettings.Ac3PlaybackWay)
				return EApplyDialogResult.NoChanged;

			EnginesSettings.Ac3PlaybackWay = GetCurrentMode();
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}

		protected override string GetValue()
		{
			return GetModeCaption(EnginesSettings.Ac3PlaybackWay);
		}
		protected override string GetValueName()
		{
			return "Options_ac3Mode";
		}

		protected override string GetCaption()
		{
			// Reuses the H.264 caption text by replacing "h.264" or "H.264" with "AC3"; a
			// translation spelled any other way is left as is.
			return CPC.Loc.g.GetString("Playback way for h.264 channels").Replace("h.264", "AC3").Replace("H.264", "AC3");
		}

		/// <summary>
		/// current gets list.Count before the Add, which is the index the matching caption will
		/// take; if nothing matches, current is left untouched.
		/// </summary>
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
		/// Normal and SPDIF get captions specific to this box, and other ways use the shared helper
		/// with the MPEG codec class. Captions must differ from each other, because modes are
		/// looked up by caption text.
		/// </summary>
		private static string GetModeCaption(BaseTypes.EPlayerWay m)
		{
			switch (m)
			{
				case BaseTypes.EPlayerWay.c_Normal: return CPC.Loc.g.GetString("As usual");
				case BaseTypes.EPlayerWay.c_SpdifDollyToPCM: return CPC.Loc.g.GetString("Output SPDIF as PCM");
			}
			return PlaybackModesConsts.GetPlaybackModeCaption(m, EChannelCodecClass.c_MPEG, false);
		}
	}
}
