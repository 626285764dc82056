/*
 * Chooses what the left and right keys do in the player, out of four actions stored in
 * Options.LeftRightActions. GetLeftRightModeCaption supplies the text everywhere: for the current
 * setting in GetValue, for each popup entry, and for mapping the chosen text back in OnOK. A
 * caption that matches no action leaves the setting untouched.
 */
using System.Collections.Generic;
using System.Text;

namespace UIC.UIElementModels.ComboBox
{
	internal class LeftRightControl: BaseModel
	{
		/// <summary>
		/// Order here is the order in the popup. Actions not listed are neither offered nor
		/// accepted by OnOK.
		/// </summary>
		private Options.ELeftRightActions[] _Modes = new Options.ELeftRightActions[] { Options.ELeftRightActions.Zoom, Options.ELeftRightActions.Volume, Options.ELeftRightActions.List_Properties, Options.ELeftRightActions.Timeshift };

		public LeftRightControl(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
			CreateView(context, null);
		}

		#region ValueName,Caption,Value:
		protected override string GetValue()
		{
			return GetLeftRightModeCaption(Options.LeftRightActions);
		}
		protected override string GetValueName()
		{
			return "Controls_leftRight";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("LeftRightModeLabel");
		}
		#endregion

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();
			foreach (Options.ELeftRightActions qq in _Modes)
			{
				if (v == GetLeftRightModeCaption(qq))
				{
					// The setting is written only when it differs. Otherwise the break ends the
					// search with NoChanged.
					if (Options.LeftRightActions != qq)
					{
						Options.LeftRightActions = qq;
						return UIC.DialogPanels.EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}

		#region Combobox setLeftRightKeyAction: с него се задава действието на леф+райт бутоните в плейъра.
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{


			foreach (Options.ELeftRightActions qq in _Modes)
			{
				// The entry is marked as selected by the index it will take, list.Count before the
				// Add.
				string v2 = GetLeftRightModeCaption(qq);
				if (v2 == currentValue) currentItemInList = list.Count;
				list.Add(GetLeftRightModeCaption(qq));
			}
		}
		#endregion

		#region GetLeftRightModeCaption: аналог на Options.Enum2Caption
		public static string GetLeftRightModeCaption(Options.ELeftRightActions mode)
		{
			switch (mode)
			{
				case Options.ELeftRightActions.Zoom: return CPC.Loc.g.GetString("Zoom");
				case Options.ELeftRightActions.Volume: return CPC.Loc.g.GetString("Volume");
				case Options.ELeftRightActions.List_Properties: return CPC.Loc.g.GetString("List_Properties");
				case Options.ELeftRightActions.Timeshift: return CPC.Loc.g.GetString("Timeshift");
				// Unknown actions get an empty caption and so never match a listed entry.
				default: return "";
			}
		}
		#endregion
	}
}
