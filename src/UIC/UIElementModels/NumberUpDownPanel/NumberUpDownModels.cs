/*
 * Binds numeric settings to number up-down panels, with one BaseModel subclass per setting. Each
 * class exposes the stored value in the units the panel shows through GetValue, and gives its
 * bounds, step, value name and caption. Most override OnOK to read GetValueFromUI, convert it back
 * to storage units, and return NoChanged when it equals the stored value. Otherwise they write it
 * to shared static settings (Options, EnginesSettings, AVSettings, provider or scheduler options)
 * and return Changed or ChangedNeedRefreshChannel. The font sizes, OSD transparency and teletext
 * page models also act on each edit through OnChanged. The conversions cover seconds to TimeSpan,
 * megabytes to bytes by shifting 20 bits, percent to a 0..255 scale or to a float fraction, and
 * hours to minutes.
 */
using System;
using System.Linq;
using System.Text;
using CPC;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.UIElementModels.NumberUpDownPanel
{
	/// <summary>
	/// Edits the channel-info auto-hide delay in whole seconds, from 2 to 30.
	/// </summary>
	class ChannelInfoAutoHideDelay : BaseModel
	{
		public ChannelInfoAutoHideDelay(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
		}
		public override EApplyDialogResult OnOK()
		{
			// The comparison is on exact TimeSpans, so a stored 2.5 s (shown as 2 by GetValue)
			// differs from the 2 s read back and is replaced with 2 s on OK.
			TimeSpan v = TimeSpan.FromSeconds(GetValueFromUI());
			if (Options.ChannelInfoAutoHideDelay == v)
				return EApplyDialogResult.NoChanged;
			Options.ChannelInfoAutoHideDelay = v;
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			// The cast truncates, so a stored 4.9 s is shown as 4.
			return (int)Options.ChannelInfoAutoHideDelay.TotalSeconds;
		}
		protected override int GetMaxValue()
		{
			return 30;
		}
		protected override int GetMinValue()
		{
			return 2;
		}
		protected override string GetValueName()
		{
			return "Options_ChannelInfoAutoHideDelay";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Hide channel info after"), p);
		}
	}
	/// <summary>
	/// Same pattern as ChannelInfoAutoHideDelay, for the menu auto-hide delay, 2 to 30 seconds.
	/// </summary>
	class MenuAutoHideDelay : BaseModel
	{
		public MenuAutoHideDelay(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
		}
		public override EApplyDialogResult OnOK()
		{
			TimeSpan v = TimeSpan.FromSeconds(GetValueFromUI());
			if (Options.MenuAutoHideDelay == v)
				return EApplyDialogResult.NoChanged;
			Options.MenuAutoHideDelay = v;
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			return (int)Options.MenuAutoHideDelay.TotalSeconds;
		}
		protected override int GetMaxValue()
		{
			return 30;
		}
		protected override int GetMinValue()
		{
			return 2;
		}
		protected override string GetValueName()
		{
			return "Options_MenuAutoHideDelay";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Hide menu after"), p);
		}
	}

	/// <summary>
	/// Font size model that applies the size on every edit as well as on OK, with bounds taken from
	/// Options rather than constants.
	/// </summary>
	class FontSize : BaseModel
	{
		public FontSize(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
		}
		public override EApplyDialogResult OnOK()
		{
			// The stored size is compared with the panel value, but OnChanged writes
			// Options.FontSize too, so this compares against whatever was last written there.
			if (Options.FontSize != GetValueFromUI())
			{
				Options.FontSize = GetValueFromUI();
				// OK refreshes the platform font size, but unlike OnChanged it does not reapply
				// skin and theme.
				PlatformDepended.API.DisplayPlatformApi.UpdateFontSize();
				return EApplyDialogResult.Changed;
			}
			return EApplyDialogResult.NoChanged;
		}
		/// <summary>
		/// Writes the size at once, refreshes the font, reapplies skin and theme so the new size
		/// shows, then passes the value to the base handler.
		/// </summary>
		protected override void OnChanged(int v)
		{
			Options.FontSize = v;
			PlatformDepended.API.DisplayPlatformApi.UpdateFontSize();
			AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
			base.OnChanged(v);
		}
		/// <summary>
		/// Each up or down press moves the size by 5.
		/// </summary>
		protected override int GetStepValue()
		{
			return 5;
		}
		protected override int GetValue()
		{
			return Options.FontSize;
		}
		protected override int GetMaxValue()
		{
			return Options.MaxFontSize;
		}
		protected override int GetMinValue()
		{
			return Options.MinFontSize;
		}
		protected override string GetValueName()
		{
			return "Options_FontSize";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Font size"), p);
		}
	}
	/// <summary>
	/// Same as FontSize, but bound to the second font size field and its own min and max.
	/// </summary>
	class FontSize2 : BaseModel
	{
		public FontSize2(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
		}
		public override EApplyDialogResult OnOK()
		{
			if (Options.FontSize2 != GetValueFromUI())
			{
				Options.FontSize2 = GetValueFromUI();
				PlatformDepended.API.DisplayPlatformApi.UpdateFontSize();
				return EApplyDialogResult.Changed;
			}
			return EApplyDialogResult.NoChanged;
		}
		protected override void OnChanged(int v)
		{
			Options.FontSize2 = v;
			PlatformDepended.API.DisplayPlatformApi.UpdateFontSize();
			AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
			base.OnChanged(v);
		}
		protected override int GetStepValue()
		{
			return 5;
		}
		protected override int GetValue()
		{
			return Options.FontSize2;
		}
		protected override int GetMaxValue()
		{
			return Options.MaxFontSize2;
		}
		protected override int GetMinValue()
		{
			return Options.MinFontSize2;
		}
		protected override string GetValueName()
		{
			return "Options_FontSize2";
		}
		protected override string GetCaption(int p)
		{
			// The literal "2" is appended to the localized text before p is formatted in.
			return string.Format(Loc.g.GetString("Font size") + "2", p);
		}
	}

	/// <summary>
	/// Shows OSD transparency as a percent from 0 to 100, while Options.OsdTransparency holds 0 to
	/// 255, and applies it on every edit.
	/// </summary>
	class OsdTransparency : BaseModel
	{
		/// <summary>
		/// Percent read from the platform at the last UpdateTransparencyValue. GetValue returns it,
		/// so OnOK compares against that reading and not against edits made since.
		/// </summary>
		int _Current = 0;
		int _Applied = 0;
		public OsdTransparency(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			// Loads the current platform transparency so the panel starts at the value in effect.
			UpdateTransparencyValue();
		}
		public override EApplyDialogResult OnOK()
		{
			// Trace: start at 50, edit to 55 (OnChanged writes 140), then back to 50 (writes 128).
			// OK then sees 50 == _Current and returns NoChanged, with 128 already stored.
			int v = GetValueFromUI();
			if (v == GetValue())
				return EApplyDialogResult.NoChanged;
			// If OnChanged already applied v, _Applied equals v and nothing is rewritten, but
			// Changed is still returned.
			ConvertAndSetValue(v);
			return EApplyDialogResult.Changed;
		}
		/// <summary>
		/// Applies each edit at once and, unlike FontSize, does not call the base OnChanged.
		/// </summary>
		protected override void OnChanged(int v)
		{
			ConvertAndSetValue(v);
		}
		/// <summary>
		/// Maps the 0..100 percent shown in the UI to the 0..255 scale stored in
		/// Options.OsdTransparency. The comparison is against _Applied, the percent last written
		/// here or read when UpdateTransparencyValue last ran, so only a new value is written.
		/// </summary>
		void ConvertAndSetValue(int v)
		{
			if (_Applied != v)
			{
				_Applied = v;
				// Examples of the mapping: 100 gives 255, 50 gives Math.Round(127.5) = 128, 5
				// gives Math.Round(12.75) = 13.
				if (v == 100)
					v = 255;
				else
					v = (int)Math.Round(v * 255.0 / 100.0);
				Options.OsdTransparency = v;
				AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
			}
		}
		public void UpdateTransparencyValue()
		{
			// Platform value 0..255 becomes a percent, so 128 gives Math.Round(50.196) = 50 and
			// 255 gives 100.
			_Current = UIC.PlatformDepended.API.DisplayPlatformApi.GetCurrentOsdTransparency();
			_Current = (int)Math.Round(_Current / 255.0 * 100.0);
			_Applied = _Current;
			SetValue(_Current);
		}
		protected override int GetStepValue()
		{
			return 5;
		}
		protected override int GetValue()
		{
			return _Current;
		}
		protected override int GetMaxValue()
		{
			return 100;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override string GetValueName()
		{
			return "Options_Transparency";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("OSD Transparency"), p);
		}
	}

	/// <summary>
	/// Timeshift buffer size shown in megabytes, stored in bytes. There is no OnOK, and the byte
	/// value is read out through GetUiValue.
	/// </summary>
	class TimeshiftSize : BaseModel
	{
		/// <summary>
		/// Upper bound for the panel, unlimited until SetMax gives one.
		/// </summary>
		int _Max = int.MaxValue;
		public TimeshiftSize(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}
		/// <summary>
		/// Widening to long before the shift keeps large sizes from overflowing, so 4096 MB gives
		/// 4294967296 bytes.
		/// </summary>
		public long GetUiValue()
		{
			long val = GetValueFromUI();
			return val << 20;
		}
		/// <summary>
		/// Lowers the panel value first when it is above the new limit, then stores the limit and
		/// calls OnChangeMaxValue. For example, with 2000 shown, SetMax(1024) sets the value to
		/// 1024.
		/// </summary>
		public void SetMax(int v)
		{
			long val = GetValueFromUI();
			if (val > v)
			{
				SetValue(v);
			}
			_Max = v;
			OnChangeMaxValue();
		}
		public void UpdateValue(CPC.Engines.Settings.AllSettings s)
		{
			// Shifting right by 20 turns the stored byte count into whole megabytes and drops any
			// part of a megabyte. The value is read from the given settings s.
			SetValue((int)(s.TimeShift.m_TsBufferSize >> 20));
		}
		protected override int GetValue()
		{
			// Reads the global engine settings, whereas UpdateValue reads the settings object
			// passed to it. For example, 1048576 bytes >> 20 gives 1.
			return (int)(CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsBufferSize >> 20);
		}
		protected override int GetMaxValue()
		{
			return _Max;
		}
		protected override int GetMinBorderValue()
		{
			return 30;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			// Each press moves the size by 20 MB.
			return 20;
		}
		protected override string GetValueName()
		{
			return "Options_TimeshiftSize";
		}
		protected override string GetCaption(int p)
		{
			// The caption ignores p and shows only the localized unit text.
			return Loc.g.GetString("SizeMB");
		}
	}

	/// <summary>
	/// Engine buffering in milliseconds, 0 to 60000, stepping by 100.
	/// </summary>
	class BufferingMS : BaseModel
	{
		public BufferingMS(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}
		/// <summary>
		/// Lets a caller test whether the panel differs from the stored value without writing
		/// anything.
		/// </summary>
		public bool IsChanged()
		{
			return CPC.Engines.Settings.EnginesSettings.BufferingMS != GetValueFromUI();
		}

		public override EApplyDialogResult OnOK()
		{
			if (CPC.Engines.Settings.EnginesSettings.BufferingMS == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.BufferingMS = GetValueFromUI();
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			return CPC.Engines.Settings.EnginesSettings.BufferingMS;
		}
		protected override int GetMaxValue()
		{
			return 60000;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 100;
		}
		protected override string GetValueName()
		{
			return "Options_Buffering";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Buffering (ms)"), p);
		}
		protected override string GetToolTip()
		{
			return Loc.g.GetString("Buffering tooltip");
		}

	}
	/// <summary>
	/// Update interval shown in whole hours, while the provider field stores minutes.
	/// </summary>
	class IntervalOfUpdates : BaseModel
	{
		/// <summary>
		/// GetValue handles a null provider by returning 0, but OnOK reads and writes through it,
		/// so OnOK needs a provider.
		/// </summary>
		Providers.CustomListProvider _Provider = null;
		public IntervalOfUpdates(BaseDlgPanel context, Providers.CustomListProvider prov, IGroup group)
			: base(context, group)
		{
			_Provider = prov;
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
			// Loads the value once _Provider is set. The base constructor runs before this body,
			// and a GetValue call made then would see a null provider and yield 0.
			SetValue(GetValue());
		}
		public override EApplyDialogResult OnOK()
		{
			// Hours become minutes here, so 3 hours compares and stores as 180.
			if (_Provider.m_IntervalBetweenUpdatesInMinutes == GetValueFromUI() * 60)
				return EApplyDialogResult.NoChanged;
			_Provider.m_IntervalBetweenUpdatesInMinutes = GetValueFromUI() * 60;
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			// Integer division drops partial hours, so 150 minutes is shown as 2.
			return _Provider == null ? 0 : (_Provider.m_IntervalBetweenUpdatesInMinutes / 60);
		}
		protected override int GetMaxValue()
		{
			return 500;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 1;
		}
		protected override string GetValueName()
		{
			return "Options_UpdateInterval";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Interval of updates in hours");
		}
	}

	/// <summary>
	/// Audio delay in milliseconds from -60000 to 60000 in steps of 50. A change asks for the
	/// channel to be refreshed.
	/// </summary>
	class AudioDelayMS : BaseModel
	{
		public AudioDelayMS(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}

		public override EApplyDialogResult OnOK()
		{
			if (CPC.Engines.Settings.EnginesSettings.AV.m_AudioDelayMS == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.AV.m_AudioDelayMS = GetValueFromUI();
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}
		protected override int GetValue()
		{
			return CPC.Engines.Settings.EnginesSettings.AV.m_AudioDelayMS;
		}
		protected override int GetMaxValue()
		{
			return 60000;
		}
		protected override int GetMinValue()
		{
			return -60000;
		}
		protected override int GetStepValue()
		{
			return 50;
		}
		protected override string GetValueName()
		{
			return "Options_AudioDelay";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Audio delay (ms)"), p);
		}

	}

	/// <summary>
	/// AGC period in milliseconds, disabled in the panel unless the engine in use is FFmpeg.
	/// </summary>
	class AudioAgcPeriodMS : BaseModel
	{
		public AudioAgcPeriodMS(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
			if (CPC.Engines.Settings.EnginesSettings.UsedEngine != CPC.Engines.Settings.EnginesSettings.EEngine.FFmpeg)
			{
				SetEnabled(false);
			}
		}

		public override EApplyDialogResult OnOK()
		{
			bool bEnabled; bool bNormLaud; TimeSpan val;
			// With no audio processor settings, nothing is written and NoChanged is returned.
			CPC.Engines.AP.AudioProcessorSettings apSettings = CPC.Engines.AP.AudioProcessorSettings.APSettings;
			if (apSettings != null)
			{
				TimeSpan newVal = TimeSpan.FromMilliseconds(GetValueFromUI());
				// The enabled and normalize flags are read only so they can be written back
				// unchanged, and only the period is replaced.
				apSettings.GetAgcSettings(out bEnabled, out bNormLaud, out val);
				if (newVal == val)
					return EApplyDialogResult.NoChanged;
				apSettings.SetAgcSettings(bEnabled, bNormLaud, newVal);

				return EApplyDialogResult.Changed;
			}
			return EApplyDialogResult.NoChanged;
		}
		protected override int GetValue()
		{
			// These defaults make GetValue return 0 when no audio processor settings exist.
			bool bEnabled = false; bool bNormLaud = false; TimeSpan val = TimeSpan.Zero;
			CPC.Engines.AP.AudioProcessorSettings apSettings = CPC.Engines.AP.AudioProcessorSettings.APSettings;
			if (apSettings != null)
			{

				apSettings.GetAgcSettings(out bEnabled, out bNormLaud, out val);
			}
			return (int)val.TotalMilliseconds;
		}
		protected override int GetMaxValue()
		{
			return 60000;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 500;
		}
		protected override string GetValueName()
		{
			return "AGC_Period";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Period (ms)"), p);
		}

	}
	/// <summary>
	/// Volume step from 1 to 100.
	/// </summary>
	class VolumeStep : BaseModel
	{
		public VolumeStep(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}

		public override EApplyDialogResult OnOK()
		{
			if (Options.VolumeStep == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			Options.VolumeStep = GetValueFromUI();
			// After storing, the audio engine is given the new step so it can rebuild its volume
			// steps. The returned value is not used here.
			CPC.Engines.Audio._m.UpdateVolumeStepValuesAndGetMaxVolume2(Options.VolumeStep);
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			return Options.VolumeStep;
		}
		protected override int GetMaxValue()
		{
			return 100;
		}
		protected override int GetMinValue()
		{
			return 1;
		}
		protected override int GetStepValue()
		{
			return 1;
		}
		protected override string GetValueName()
		{
			return "Options_VS";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Volume step"), p);
		}

	}

	/// <summary>
	/// Subtitle display time in seconds, 1 to 120. It uses the root group of the panel's creator
	/// instead of taking a group argument.
	/// </summary>
	class SubtitlesDisplayTime : BaseModel
	{
		public SubtitlesDisplayTime(BaseDlgPanel context)
			: base(context, context.Creator.RootGroup)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}

		public override EApplyDialogResult OnOK()
		{
			// TotalSeconds is a double compared with an int, so a stored 5.0 matches a panel value
			// of 5, while 5.5 does not.
			if (CPC.Engines.Settings.AVSettings.SubtitlesShowTime.TotalSeconds == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.AVSettings.SubtitlesShowTime = TimeSpan.FromSeconds(GetValueFromUI());
			CPC.Engines.Settings.AVSettings.g_OptionsHelperChanged = true;
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}
		protected override int GetValue()
		{
			return (int)CPC.Engines.Settings.AVSettings.SubtitlesShowTime.TotalSeconds;
		}
		protected override int GetMaxValue()
		{
			return 120;
		}
		protected override int GetMinValue()
		{
			return 1;
		}
		protected override int GetStepValue()
		{
			return 1;
		}
		protected override string GetValueName()
		{
			return "SubsTimeout";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Subtiles display time"), p);
		}

	}
	/// <summary>
	/// Subtitle scale is stored as a float factor and shown as a percent, so 1.25 appears as 125.
	/// The range is 20 to 300 in steps of 2.
	/// </summary>
	class SubtitlesScale : BaseModel
	{
		public SubtitlesScale(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}

		public override EApplyDialogResult OnOK()
		{
			// The cast truncates, so a factor whose percent is 125.5 compares as 125.
			if ((int)(CPC.Engines.Settings.AVSettings.SubtitlesScale * 100) == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.AVSettings.SubtitlesScale = GetValueFromUI() / 100f;
			CPC.Engines.Settings.AVSettings.g_OptionsHelperChanged = true;
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}
		protected override int GetValue()
		{
			return (int)(CPC.Engines.Settings.AVSettings.SubtitlesScale * 100);
		}
		protected override int GetMaxValue()
		{
			return 300;
		}
		protected override int GetMinValue()
		{
			return 20;
		}
		protected override int GetStepValue()
		{
			return 2;
		}
		protected override string GetValueName()
		{
			return "Options_SubScale";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Font size") + " (%)";
		}

	}
	/// <summary>
	/// Subtitle background transparency, a float from 0 to 1 shown as 0 to 100 percent.
	/// </summary>
	class SubtitlesBackTransparencyScale : BaseModel
	{
		public SubtitlesBackTransparencyScale(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}

		public override EApplyDialogResult OnOK()
		{
			if ((int)(CPC.Engines.Settings.AVSettings.SubtitlesBackTransparency * 100) == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.AVSettings.SubtitlesBackTransparency = GetValueFromUI() / 100f;
			CPC.Engines.Settings.AVSettings.g_OptionsHelperChanged = true;
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}
		protected override int GetValue()
		{
			return (int)(CPC.Engines.Settings.AVSettings.SubtitlesBackTransparency * 100);
		}
		protected override int GetMaxValue()
		{
			return 100;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 2;
		}
		protected override string GetValueName()
		{
			return "Options_SubTr";
		}
		protected override string GetCaption(int p)
		{
			// Takes the OSD transparency text, removes "OSD", trims it and adds " (%)". If the
			// localized text has no "OSD", it is used as it is.
			return Loc.g.GetString("OSD Transparency").Replace("OSD", "").Trim() + " (%)";
		}

	}

	/// <summary>
	/// Timeshift jump step in seconds, 5 to 200 in steps of 5. A change is also saved to the
	/// timeshift settings at once.
	/// </summary>
	public class TimeshiftStep : BaseModel
	{
		public TimeshiftStep(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}

		public override EApplyDialogResult OnOK()
		{
			if ((int)CPC.Engines.HybridTimeShift.m_TimeshiftStep.TotalSeconds== GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.HybridTimeShift.m_TimeshiftStep = TimeSpan.FromSeconds(GetValueFromUI());
			Options.SaveTimeShiftSettings();
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			return (int)CPC.Engines.HybridTimeShift.m_TimeshiftStep.TotalSeconds;
		}
		protected override int GetMaxValue()
		{
			return 200;
		}
		protected override int GetMinValue()
		{
			return 5;
		}
		protected override int GetStepValue()
		{
			return 5;
		}
		protected override string GetValueName()
		{
			return "Options_TS";
		}
		protected override string GetCaption(int p)
		{
			return string.Format(Loc.g.GetString("Timeshift step"), p);
		}

	}

	/// <summary>
	/// Recording split size shown in megabytes, stored in bytes, stepping by 1024 MB.
	/// </summary>
	class RecordSplitterSize : BaseModel
	{
		public RecordSplitterSize(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}
		public override EApplyDialogResult OnOK()
		{
			// Kept as long so the shift below does not overflow, so 4096 MB is stored as
			// 4294967296 bytes.
			long val = GetValueFromUI();
			if (val == GetValue())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.Record.m_SplitBySize = val << 20;
			return EApplyDialogResult.Changed;
		}
		public void UpdateValue(CPC.Engines.Settings.AllSettings s)
		{
			SetValue(GetValue(s.Record));
		}
		/// <summary>
		/// This overload lets UpdateValue load from a given settings object, while the override
		/// reads the global one.
		/// </summary>
		int GetValue(CPC.Engines.Settings.RecordSettings s)
		{
			return (int)(s.m_SplitBySize >> 20);
		}
		protected override int GetValue()
		{
			return GetValue(CPC.Engines.Settings.EnginesSettings.Record);
		}
		protected override int GetMaxValue()
		{
			return int.MaxValue;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 1024;
		}
		protected override string GetValueName()
		{
			return "Options_RecSzSpl";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Split file by size");
		}
	}

	/// <summary>
	/// Recording split length in whole minutes, stepping by 60 minutes.
	/// </summary>
	class RecordSplitterTime : BaseModel
	{
		public RecordSplitterTime(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}
		public override EApplyDialogResult OnOK()
		{
			long val = GetValueFromUI();
			if (val == GetValue())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.Record.m_SplitByTime = TimeSpan.FromMinutes(val);
			return EApplyDialogResult.Changed;
		}
		public void UpdateValue(CPC.Engines.Settings.AllSettings s)
		{
			SetValue(GetValue(s.Record));
		}
		int GetValue(CPC.Engines.Settings.RecordSettings s)
		{
			// The cast truncates partial minutes, so 90.5 minutes shows as 90.
			return (int)s.m_SplitByTime.TotalMinutes;
		}
		protected override int GetValue()
		{
			return GetValue(CPC.Engines.Settings.EnginesSettings.Record);
		}
		protected override int GetMaxValue()
		{
			return int.MaxValue;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 60;
		}
		protected override string GetValueName()
		{
			return "Options_RecTimeSpl";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Split file by time2");
		}
	}
	/// <summary>
	/// Minimum recording length in seconds, stepping by 60.
	/// </summary>
	class RecordMinFile : BaseModel
	{
		public RecordMinFile(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}
		public override EApplyDialogResult OnOK()
		{
			long val = GetValueFromUI();
			if (val == GetValue())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.Record.m_MinFileRec = TimeSpan.FromSeconds(val);
			return EApplyDialogResult.Changed;
		}
		public void UpdateValue(CPC.Engines.Settings.AllSettings s)
		{
			SetValue(GetValue(s.Record));
		}
		int GetValue(CPC.Engines.Settings.RecordSettings s)
		{
			return (int)s.m_MinFileRec.TotalSeconds;
		}
		protected override int GetValue()
		{
			return GetValue(CPC.Engines.Settings.EnginesSettings.Record);
		}
		protected override int GetMaxValue()
		{
			return int.MaxValue;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 60;
		}
		protected override string GetValueName()
		{
			return "Options_RecTimeMin";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Discard file shorter than");
		}
	}
	/// <summary>
	/// Teletext page selector from 100 to 999. It starts disabled and sends paging and page changes
	/// to its owner.
	/// </summary>
	class TeletextPageNumber : BaseModel
	{
		/// <summary>
		/// When true, OnChanged neither raises TextChanged nor informs the owner, so the value can
		/// be set from code without notifying them.
		/// </summary>
		public bool bDisableEvents = false;
		/// <summary>
		/// The owner supplies the current page, receives a typed page number and handles the arrow
		/// paging.
		/// </summary>
		public interface ITeletextPageNumberOwner
		{
			void TeletextPageNumberOwner_OnChangePage(int page);
			int TeletextPageNumberOwner_GetPageNumber();
			void TeletextPageNumberOwner_DoNextPage(int direction);
		}
		ITeletextPageNumberOwner _Owner = null;
		// Raised with the new number as text when the user changes it.
		public event Action<object, string> TextChanged;
		public TeletextPageNumber(BaseDlgPanel context, ITeletextPageNumberOwner txt, IGroup group)
			: base(context, group)
		{
			_Owner = txt;
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
			// Stays disabled until BackFocusable enables it.
			Enable(false);
		}
		/// <summary>
		/// Loads the owner's page into the panel, or 100 when there is no owner.
		/// </summary>
		public void AfterCreate()
		{
			SetValue(GetValue());
		}
		public void SetOwner(ITeletextPageNumberOwner txt)
		{
			_Owner = txt;
		}
		public void BackFocusable()
		{
			Enable(true);
		}
		protected override int GetValue()
		{
			return _Owner == null ? 100 : _Owner.TeletextPageNumberOwner_GetPageNumber();
		}
		protected override int GetMaxValue()
		{
			return 999;
		}
		protected override int GetMinValue()
		{
			return 100;
		}
		protected override int GetStepValue()
		{
			return 1;
		}
		protected override string GetValueName()
		{
			return "Teletext_Page";
		}
		protected override string GetCaption(int p)
		{
			return null;
		}
		/// <summary>
		/// The left arrow asks the owner for the previous page (direction -1) instead of
		/// decrementing the value, and returning true marks it handled. This needs an owner.
		/// </summary>
		protected override bool OnLeftClick()
		{
			_Owner.TeletextPageNumberOwner_DoNextPage(-1);
			return true;
		}
		protected override bool OnRightClick()
		{
			_Owner.TeletextPageNumberOwner_DoNextPage(1);
			return true;
		}
		/// <summary>
		/// Raises TextChanged before telling the owner, and does not call the base OnChanged.
		/// </summary>
		protected override void OnChanged(int v)
		{
			if (!bDisableEvents)
			{
				if (TextChanged != null) TextChanged(this, v.ToString());
				_Owner.TeletextPageNumberOwner_OnChangePage(v);
			}
		}
	}
	/// <summary>
	/// Proxy port limited to the TCP port range 1 to 65535, with no step override.
	/// </summary>
	class ProxyPort : BaseModel
	{
		public ProxyPort(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{

		}
		public override EApplyDialogResult OnOK()
		{
			int newValue = GetValueFromUI();
			if (CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Port == newValue)
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Port = newValue;
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			return CPC.Engines.Settings.EnginesSettings.Other.m_Proxy.m_Port;
		}
		protected override int GetMaxValue()
		{
			return 65535;
		}
		protected override int GetMinValue()
		{
			return 1;
		}
		protected override string GetValueName()
		{
			return "ProxyPort";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Port");
		}
	}
	/// <summary>
	/// Positioner wait per degree in milliseconds, 0 to 100000, stepping by 50.
	/// </summary>
	class PositionerDelay : BaseModel
	{
		public PositionerDelay(BaseDlgPanel context, IGroup group)
			: base(context, group)
		{
		}
		public override EApplyDialogResult OnOK()
		{
			// A negative panel value is treated as 0 before comparing and storing.
			int newValue = Math.Max(0,GetValueFromUI());
			if ((int)CPC.Engines.Settings.EnginesSettings.DVBEngine.m_Usals.m_PositionerDelayPerDegree.TotalMilliseconds == newValue)
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.DVBEngine.m_Usals.m_PositionerDelayPerDegree = TimeSpan.FromMilliseconds(newValue);
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			return (int)CPC.Engines.Settings.EnginesSettings.DVBEngine.m_Usals.m_PositionerDelayPerDegree.TotalMilliseconds;
		}
		protected override int GetMaxValue()
		{
			return 100000;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 50;
		}
		protected override string GetValueName()
		{
			return "PosStep";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Waiting time for positioner");
		}
	}
	/// <summary>
	/// General model whose caption, start value and bounds are given to the constructor. There is
	/// no OnOK, so nothing is written back, and the caption also serves as the value name.
	/// </summary>
	class BaseModel2 : BaseModel
	{
		string _Caption = "";
		int _Min = 0;
		int _Max = int.MaxValue;
		int _Value = 0;
		public BaseModel2(BaseDlgPanel context, IGroup group, string caption, int current, int min, int max)
			: base(context, group)
		{
			_Min = min;
			_Max = max;
			_Value = current;
			_Caption = caption;
			
			// These run after the fields are set, so the base sees this caption and value instead
			// of the field defaults.
			UpdateCaption();
			UpdateValue();
		}
		protected override int GetValue()
		{
			return _Value;
		}
		protected override int GetMaxValue()
		{
			return _Max;
		}
		protected override int GetMinValue()
		{
			return _Min;
		}
		protected override int GetStepValue()
		{
			return 1;
		}
		protected override string GetValueName()
		{
			return _Caption;
		}
		protected override string GetCaption(int p)
		{
			return _Caption;
		}

	}

	/// <summary>
	/// Extra scheduler time in seconds, 0 to 20000 in steps of 10, placed in the creator's root
	/// group.
	/// </summary>
	class SchedulerAddTime : BaseModel
	{
		public SchedulerAddTime(BaseDlgPanel context)
			: base(context, context.Creator.RootGroup)
		{
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
		}
		public override EApplyDialogResult OnOK()
		{
			// A double compared with an int, so only a whole-second stored time can match.
			if (OptionsElements.SchedulerOptions.AdditionTime.TotalSeconds == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			OptionsElements.SchedulerOptions.AdditionTime = TimeSpan.FromSeconds(GetValueFromUI());
			return EApplyDialogResult.Changed;
		}
		protected override int GetValue()
		{
			return (int)OptionsElements.SchedulerOptions.AdditionTime.TotalSeconds;
		}
		protected override int GetMaxValue()
		{
			return 20000;
		}
		protected override int GetMinValue()
		{
			return 0;
		}
		protected override int GetStepValue()
		{
			return 10;
		}
		protected override string GetValueName()
		{
			return "Sch_time";
		}
		protected override string GetCaption(int p)
		{
			return Loc.g.GetString("Scheduler Addition time");
		}

	}


}
