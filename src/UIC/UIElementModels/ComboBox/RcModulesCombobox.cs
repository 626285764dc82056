/*
 * Lists the remote control modules reported by the engine platform API, with a localised "None"
 * entry inserted at the front, and applies the chosen module's ID through Module_Set. _Current
 * indexes _RcModules, follows the selection through OnChanged, and decides the state of the
 * options button. On Android the button is enabled or disabled; elsewhere it is shown or hidden,
 * and the owner page is told to update. ShowDialog opens the selected module's settings dialog, or
 * plays an error sound when "None" is selected or the API is unavailable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static CPC.Loc;
using static UIC.PlatformDepended.API;
using BaseEngine;
using CPC.Engines.ProgEngine;
using CPC.Helpers;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
	///<summary>Пълни комбобокса с имената на всички налични RC модули и може да извика диалог за настройка на избрания модул.</summary>
	internal class RcModulesCombobox : BaseModel
	{
		/// <summary>
		/// Index 0 always holds the "None" entry, with an empty ID.
		/// </summary>
		List<ModuleInfo> _RcModules;
		/// <summary>
		/// Localised on each access; "None" is recognised by comparing against this text.
		/// </summary>
		private string NONE
		{
			get { return g.GetString("None"); }
		}
		/// <summary>
		/// After the constructor this always indexes _RcModules, counting the "None" entry.
		/// </summary>
		int _Current = -1;
		ButtonModel _OptionsButton = null;

		/// <summary>
		/// The last state applied to the button. It starts true, so a button first attached while
		/// "None" is selected gets hidden or disabled, while a selected module needs no change.
		/// </summary>
		bool _bButtonVisible = true;
		UIElementModelsViewCreator.ILeftMenuPageOwnerApi _OwnerApi;

		public RcModulesCombobox(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
			_OwnerApi = context.Creator.LeftMenuPageOwnerApi;
			EnginePlatformApiCPCImp epaci = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
			// Module_GetList reports the engine's current index through the out parameter. With no
			// API, the list stays null and _Current stays -1.
			if (epaci != null) _RcModules = epaci.Module_GetList(EModuleListType.RemoteControl, out _Current);
			if (_RcModules == null) _RcModules = new List<ModuleInfo>();
			ModuleInfo mi = new ModuleInfo();
			mi.Name = NONE;
			mi.ID = "";
			// Inserting "None" at the front shifts every module by one. A reported index of 2
			// therefore becomes 3, and a negative one selects "None".
			_RcModules.Insert(0, mi);
			if (_Current < 0) _Current = 0;
			else _Current++;
			CreateView(context, null);
		}

		public override void OnChanged(string v)
		{
			// The first module whose name equals the text becomes current. Text that matches no
			// module leaves _Current as it was.
			for (int i = 0; i < _RcModules.Count; i++)
			{
				if (_RcModules[i].Name == v)
				{

					_Current = i;
					UpdateButtonVisible();
					return;
				}
			}
		}
		public void SetOptionsButton(UIC.UIElementModels.ButtonModel bm)
		{
			_OptionsButton = bm;
			UpdateButtonVisible();
		}

		void UpdateButtonVisible()
		{
			if (_OptionsButton == null) return;
			// GetValue reads the module at _Current, not the combo text, so OnChanged must update
			// _Current before calling this.
			bool bVisible = GetValue() != NONE;
			if (_bButtonVisible == bVisible) return;
			_bButtonVisible = bVisible;
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android)
			{
				_OptionsButton.SetEnabled(bVisible);
			}
			else
			{
				_OptionsButton.SetVisible(bVisible);
				// Only the non-Android path changes visibility, so only it asks the owner page to
				// update its layout.
				_OwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			}
		}
		#region Supporting functions: ValueName,Caption,Value:
		protected override string GetValue()
		{
			return _RcModules[_Current].Name;
		}
		protected override string GetValueName()
		{
			return "RC Module";
		}
		protected override string GetCaption()
		{
			return g.GetString("RC Module");
		}
		#endregion

		public override EApplyDialogResult OnOK()
		{
			string moduleId = GetCurrentModuleID();

			IEnginePlatformApi epApi = EnginePlatformApiCPCImp.GetEnginePlatformApi();
			if (epApi != null)
			{
				// Reports Changed whenever the API exists, even if the same module is set again;
				// an empty ID is passed for "None".
				epApi.Module_Set(EModuleListType.RemoteControl, moduleId);
				return EApplyDialogResult.Changed;
			}
			return EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int currentItemInList)
		{

			foreach (ModuleInfo mi in _RcModules)
			{
				list.Add(mi.Name);
			}
			// Selects the entry by _Current instead of comparing currentValue.
			currentItemInList = _Current;
		}
		/// <summary>
		/// Maps the shown name to a module ID. "None" or an unknown name yields an empty string,
		/// and with duplicate names the first one wins.
		/// </summary>
		string GetCurrentModuleID()
		{
			string moduleName = GetValueFromUI();
			if (moduleName != NONE)
			{
				foreach (ModuleInfo mi in _RcModules)
				{
					if (mi.Name == moduleName)
					{
						return mi.ID;
					}
				}
			}
			return "";

		}
		public void ShowDialog()
		{
			string moduleId = GetCurrentModuleID();
			if (moduleId != "")
			{
				IEnginePlatformApi epApi = EnginePlatformApiCPCImp.GetEnginePlatformApi();
				if (epApi != null)
				{
					// Shown with no owner window handle and the current graph ID.
					epApi.Module_ShowDialog(IntPtr.Zero, EModuleListType.RemoteControl, moduleId, GraphID.Current());
					return;
				}
			}
			UIC.PlatformDepended.API.UiSounds.PlayError();

		}

	}
}
