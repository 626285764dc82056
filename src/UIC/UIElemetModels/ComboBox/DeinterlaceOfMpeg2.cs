/*
 * Combo box that maps captions to EDeinterlaceMode values for MPEG-2 channels and stores the
 * choice in EnginesSettings.DeinterlaceOfMpeg2. The protected _Modes array and the static
 * GetCaption are shared with the H.264 subclass, which changes only the setting it reads and
 * writes. OnOK matches the UI caption against each mode's caption to find the pick.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Engines;

namespace UIC.UIElemetModels.ComboBox
{
	///
	/// Combobox for selecting mode of deinterlacing MPEG2 format of channel
	///
	internal class DeinterlaceOfMpeg2 : BaseModel
	{
		/// <summary>
		/// Only Disabled and Yadif are offered. BWDif and W3FDif have captions but are not in this
		/// list, so the popup never offers them.
		/// </summary>
		protected EnginesSettings.EDeinterlaceMode[] _Modes =
			new EnginesSettings.EDeinterlaceMode[2] { EnginesSettings.EDeinterlaceMode.Disabled, EnginesSettings.EDeinterlaceMode.Yadif };

		public DeinterlaceOfMpeg2(LeftMenuPageModelContext context)
		            : base(context)
		{
			CreateView(context);
		}

		/// <summary>
		/// A refresh is asked for only when the matched mode differs from the stored one. No match,
		/// or the same mode, returns NoChanged.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			string val = GetValueFromUI();
			foreach (var m in _Modes)
			{
				if (val == GetCaption(m))
				{
					if (EnginesSettings.DeinterlaceOfMpeg2 == m)
						break;
					EnginesSettings.DeinterlaceOfMpeg2 = m;
					return EApplyDialogResult.ChangedNeedRefreshChannel;
				}
			}
			return EApplyDialogResult.NoChanged;
		}

		protected override string GetValue()
		{
			return GetCaption(EnginesSettings.DeinterlaceOfMpeg2);
		}
		protected override string GetValueName()
		{
			return "Options_DeinterlaceOfMpeg2";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Deinterlace") + " (MPEG-2)";
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Only for FFmpeg mode");
		}

		/// <summary>
		/// current gets the index the matching caption is about to take.
		/// </summary>
		public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
		{
			foreach (var m in _Modes)
			{
				string mode = GetCaption(m);
				if (mode == currentValue)
					current = list.Count;
				list.Add(mode);
			}
		}

		/// <summary>
		/// Values not covered by the switch fall back to the enum name, so every mode gets a
		/// non-empty caption. Disabled reuses the TSMode_Disabled text key.
		/// </summary>
		protected static string GetCaption(EnginesSettings.EDeinterlaceMode mode)
		{
			switch (mode)
			{
				case EnginesSettings.EDeinterlaceMode.Disabled: return CPC.Loc.g.GetString("TSMode_Disabled");
				case EnginesSettings.EDeinterlaceMode.BWDif: return "BWDIF";
				case EnginesSettings.EDeinterlaceMode.W3FDif: return "W3FDIF";
				case EnginesSettings.EDeinterlaceMode.Yadif: return "YADIF";
			}
			return mode.ToString();
		}
	}
}
