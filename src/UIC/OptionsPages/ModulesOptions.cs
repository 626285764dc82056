/*
 * Lists each startup RC module from the engine as a checkbox, with dividers between entries but
 * not before the first. UpdateSettingsOnUI refetches the list and copies each module's enabled
 * flag into the matching checkbox by ID. ApplyOptions, unless the base apply reports an error,
 * sends every checkbox's module info back to the engine as the new startup RC list.
 */
using System.Collections.Generic;
using System.Text;

using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Controls;
using CPC.Engines.ProgEngine;

using CPC.Engines.Settings;

using BaseEngine;
using CPC.PlatformDepended;
using CPC.Loc;
using static UIC.OptionsPages.Helpers.Helpers2;

using UIC.LeftSide;
using UIC.PlatformDepended;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.EditBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.RadioButtonBoolPanel;
using UIC.RightSide;
using UIC.TopMenu;
using UIC.OptionsPages.Helpers;

namespace UIC.OptionsPages
{
	class ModulesOptions : LeftSideBasePage
	{
		/// <summary>
		/// Holds the checkboxes in creation order; each one wraps the ModuleInfo it edits.
		/// </summary>
		private List<ModuleCheckBox> _Items = new List<ModuleCheckBox>();

		public ModulesOptions(object parentView, ContextParams cp) : base(cp)
		{
			// Discards the second output of Module_GetList.
			int _;
			List<BaseEngine.ModuleInfo> items = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(BaseEngine.EModuleListType.StartupRC, out _);

			bool bFirst = true;
			foreach (BaseEngine.ModuleInfo info in items)
			{
				if (bFirst == false)
					UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				bFirst = false;
				_Items.Add(new ModuleCheckBox(this, info));
			}
		}

		public override string GetCaption()
		{
			return g.GetString("Modules");
		}

		public override void SwitchSimpleMode(bool simpl)
		{
		}

		public override void UpdateSettingsOnUI(AllSettings s)
		{
			int _;
			List<BaseEngine.ModuleInfo> items = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(BaseEngine.EModuleListType.StartupRC, out _);

			foreach (BaseEngine.ModuleInfo info in items)
			{
				// Matched by ID. Modules in the fresh list that have no checkbox are skipped, and
				// checkboxes missing from it keep their state.
				foreach (ModuleCheckBox b1 in _Items)
				{
					if (b1.Info.ID == info.ID)
					{
						b1.Info.bEnabled = info.bEnabled;
						b1.UpdateValue();
						break;
					}
				}
			}
		}

		public override EApplyDialogResult ApplyOptions()
		{
			EApplyDialogResult res = base.ApplyOptions();
			// On Error nothing is written, so the engine's module list stays as it was.
			if (res != EApplyDialogResult.Error)
			{
				List<ModuleInfo> items = new List<ModuleInfo>();
				foreach (ModuleCheckBox box in _Items)
				{
					items.Add(box.Info);
				}
				CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_Set(EModuleListType.StartupRC, items);
			}
			return res;
		}




	}
}
