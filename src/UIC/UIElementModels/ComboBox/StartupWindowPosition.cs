/*
 * Chooses the main window's position at startup from Default, Stored and Fullscreen, stored in
 * Options.StartupWindowPosition. GetModeCaption supplies the localised text for the current value,
 * for each popup entry and for mapping the chosen text back in OnOK. The option is written only
 * when a listed mode matches and differs from the stored one.
 */
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
	internal class StartupWindowPosition : BaseModel
	{
		/// <summary>
		/// Popup order; modes not listed are neither offered nor accepted.
		/// </summary>
		private Options.EStartupWindowPosition[] _Modes = new Options.EStartupWindowPosition[] { Options.EStartupWindowPosition.Default, Options.EStartupWindowPosition.Stored, Options.EStartupWindowPosition.Fullscreen};

		public StartupWindowPosition(UIC.DialogPanels.BaseDlgPanel context) : base(context)
		{
			CreateView(context, null);
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();
			foreach (Options.EStartupWindowPosition qq in _Modes)
			{
				if (v == GetModeCaption(qq))
				{
					// Unchanged modes fall to the break and return NoChanged.
					if (Options.StartupWindowPosition != qq)
					{
						Options.StartupWindowPosition = qq;
						return UIC.DialogPanels.EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}
		#region StartupWindowPosition: задава позицията на прозореца при старт
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
			foreach (Options.EStartupWindowPosition qq in _Modes)
			{
				string s = GetModeCaption(qq);
				// The entry is marked by the index it will take before it is appended.
				if (s == currentValue) currentItemInList = list.Count;
				list.Add(s);
			}
		}
		#endregion


		protected override string GetValue()
		{
			return GetModeCaption(Options.StartupWindowPosition);
		}
		protected override string GetValueName()
		{
			return "Options_SWP";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Startup window position");
		}


		#region GetModeCaption: аналог на Enum2Caption
		public static string GetModeCaption(Options.EStartupWindowPosition mode)
		{
			switch (mode)
			{
				case Options.EStartupWindowPosition.Default: return CPC.Loc.g.GetString("Default");
				case Options.EStartupWindowPosition.Stored: return CPC.Loc.g.GetString("Saved");
				case Options.EStartupWindowPosition.Fullscreen: return CPC.Loc.g.GetString("Action_Fullscreen");
				// Unknown modes get an empty caption.
				default: return "";
			}
		}
		#endregion
	}
}
