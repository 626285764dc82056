/*
 * Reuses the MPEG-2 deinterlace box's mode list, captions and popup, but reads and writes
 * EnginesSettings.bDeinterlaceOfH264, with its own caption, tooltip and value name.
 */
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;
using CPC.Engines.Settings;
using CPC.Engines;
using Platforms;

namespace UIC.UIElemetModels.ComboBox
{
	///
	/// Combobox for selecting mode of deinterlacing H264 format of channel
	///
	internal class DeinterlaceOfH264 : DeinterlaceOfMpeg2
	{
		public DeinterlaceOfH264(LeftMenuPageModelContext context)
		            : base(context)
		{
		}
		
		/// <summary>
		/// Finds the mode whose caption matches the UI. The same mode as saved breaks out to
		/// NoChanged, and a different mode is stored and triggers a channel refresh. No match also
		/// returns NoChanged.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			string val = GetValueFromUI();
			foreach (var m in _Modes)
			{
				if (val == GetCaption(m))
				{
					if (EnginesSettings.bDeinterlaceOfH264 == m)
						break;
					EnginesSettings.bDeinterlaceOfH264 = m;
					return EApplyDialogResult.ChangedNeedRefreshChannel;
				}
			}
			return EApplyDialogResult.NoChanged;
		}

		protected override string GetValue()
		{
			return GetCaption(EnginesSettings.bDeinterlaceOfH264);
		}
		protected override string GetValueName()
		{
			return "Options_DeinterlaceOfH264";
		}
		
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Deinterlace") + " (h.264)";
		}
		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Deinterlace_CanBeSlow");
		}
	}
}
