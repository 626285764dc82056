/*
 * Selects the screen orientation lock out of None, Portrait and Landscape.
 * Enum2Caption.LockOrientation provides the captions, and Managers.LockOrientation holds the
 * current mode and receives the new one.
 */
using System.Collections.Generic;
using System.Text;

namespace UIC.UIElementModels.ComboBox
{
	internal class LockOrientation: BaseModel
	{
		private CPC.Helpers.ELockOrientation[]	_Modes	=	new CPC.Helpers.ELockOrientation[] {	CPC.Helpers.ELockOrientation.None, CPC.Helpers.ELockOrientation.Portrait, CPC.Helpers.ELockOrientation.Landscape };

		public LockOrientation(UIC.DialogPanels.BaseDlgPanel context) : base(context)
		{
			CreateView(context, null);
		}

		protected override string GetValue()
		{
			return CPC.Helpers.Enum2Caption.LockOrientation(Managers.LockOrientation.SettingsMode);
		}
		protected override string GetValueName()
		{
			return "Controls_LockOrientation";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("LockOrientation");
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();
			// Text equal to the caption of the current mode means nothing was changed.
			if (v == GetValue()) return UIC.DialogPanels.EApplyDialogResult.NoChanged;
			foreach (CPC.Helpers.ELockOrientation qq in _Modes)
			{
				if (v == CPC.Helpers.Enum2Caption.LockOrientation(qq))
				{
					// Passes the matched mode to SetModeAndSAve and stops searching.
					Managers.LockOrientation.SetModeAndSAve(qq);
					break;
				}
			}
			// Reached for any text that differs from the current caption, so Changed is returned
			// even when no mode matched and nothing was passed on.
			return UIC.DialogPanels.EApplyDialogResult.Changed;
		}

		#region Combobox LockOrientation: задава заключването на ориентацията
		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{
			foreach (CPC.Helpers.ELockOrientation qq in _Modes)
			{
				string s2 = CPC.Helpers.Enum2Caption.LockOrientation(qq);
				if (s2 == currentValue) currentItemInList = list.Count;
				list.Add(s2);
			}
		}
		#endregion
	}
}
