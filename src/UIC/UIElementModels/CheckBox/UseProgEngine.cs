/*
 * Shows whether EnginesSettings.UsedEngine is DVBEngine, and disables the box when
 * EnginePlatformApiCPCImp.IsPossible is false. OnOK stores nothing and always returns NoChanged,
 * so GetUIValue is how this class's checkbox state is read.
 */
using System;
using System.Text;
using static CPC.Loc;
using CPC.Customization;

namespace UIC.UIElementModels.CheckBox
{
	class UseProgEngine : BaseModel
	{
		public UseProgEngine (UIC.DialogPanels.BaseDlgPanel context)
			: base(context, null)
		{
			if (!CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.IsPossible)
				SetEnabled(false);
		}

		public override UIC.DialogPanels.EApplyDialogResult OnOK()
		{
			return UIC.DialogPanels.EApplyDialogResult.NoChanged;
		}
		public bool GetUIValue()
		{
			return GetValueFromUI();
		}

		protected override bool GetValue()
		{
			return CPC.Engines.Settings.EnginesSettings.UsedEngine == CPC.Engines.Settings.EnginesSettings.EEngine.DVBEngine;
		}
		protected override string GetValueName()
		{
			return "Options_UseProgEngine";
		}
		protected override string GetCaption()
		{
			string e = CPC.Loc.g.GetString("Use ProgEngine");
			string name = Manager.Current.GetEngineName();
			// When Manager.Current reports a non-empty engine name, that name replaces the fixed
			// engine name inside the localized caption. A null or empty name leaves the caption
			// unchanged.
			if (!string.IsNullOrEmpty(name))
				e = e.Replace("ProgDVB Engine", name);
			return e;
		}
		protected override string GetToolTip()
		{
			// Repeats the constructor's check, so a disabled box carries a fixed, unlocalized
			// error message instead of the localized hint.
			if (!CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.IsPossible)
			{
				return "ProgEngine start error";
			}
			else
			{
				return CPC.Loc.g.GetString("ProgEngine tooltipn1");
			}
		}
	}
}
