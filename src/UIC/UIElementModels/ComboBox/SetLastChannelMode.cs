/*
 * Chooses which channel is started when the program starts, stored in
 * Options.SetLastChannelOnStartMode. On Android the choices are narrowed to None and
 * SetLastChannel. GetModeCaption supplies the localised text for the current value, for the popup
 * entries and for mapping the chosen text back. OnOK writes only when a listed mode is matched and
 * differs from the stored one.
 */
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
	internal class SetLastChannelMode: BaseModel
	{
		/// <summary>
		/// The full list used outside Android.
		/// </summary>
		private Options.ESetLastChannelMode[]	_Modes		=	new Options.ESetLastChannelMode[] {Options.ESetLastChannelMode.None, Options.ESetLastChannelMode.SetLastChannel,  Options.ESetLastChannelMode.SetFirstChannelInList, Options.ESetLastChannelMode.ChannelList };


		public SetLastChannelMode(UIC.DialogPanels.BaseDlgPanel context):base(context)
		{
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android)
			{
				// Replaced before CreateView, so the view, the popup and OnOK all use the two
				// Android modes. A stored mode missing from this list is still shown by its
				// caption, but OnOK finds no match and returns NoChanged.
				_Modes = new Options.ESetLastChannelMode[] { Options.ESetLastChannelMode.None, Options.ESetLastChannelMode.SetLastChannel };
			}
			CreateView(context, null);
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();
			foreach (Options.ESetLastChannelMode qq in _Modes)
			{
				if (v == GetModeCaption(qq))
				{
					// The setting is written only when the mode actually changes; the break ends
					// the search otherwise.
					if (Options.SetLastChannelOnStartMode != qq)
					{
						Options.SetLastChannelOnStartMode = qq;
						return UIC.DialogPanels.EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}
		#region setLastChannelMode: задава кой канал се включва при старт
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
				foreach (Options.ESetLastChannelMode qq in _Modes)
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
			return GetModeCaption(Options.SetLastChannelOnStartMode);
		}
		protected override string GetValueName()
		{
			return "Options_SetLastChannel";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("SetLastChannelMode");
		}


		#region GetModeCaption: аналог на Enum2Caption
		/// <summary>
		/// Unknown modes get an empty caption.
		/// </summary>
		public static string GetModeCaption(Options.ESetLastChannelMode mode)
		{
			switch (mode)
			{
				case Options.ESetLastChannelMode.None: return CPC.Loc.g.GetString("None");
				case Options.ESetLastChannelMode.SetLastChannel: return CPC.Loc.g.GetString("SetLastChannelLabel");
				case Options.ESetLastChannelMode.SetFirstChannelInList: return CPC.Loc.g.GetString("SetFirstChannelInList");
				case Options.ESetLastChannelMode.ChannelList: return CPC.Loc.g.GetString("Channel list");
				default: return "";
			}

		}
		#endregion
	}
}
