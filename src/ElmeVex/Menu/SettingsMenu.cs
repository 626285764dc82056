/*
 * Builds the settings menu and the hotkey actions that open the same settings dialogs. The TV
 * sources entry is disabled while any recording runs. One entry is added per provider type that
 * offers device options, and the type matching the current device carries the device-options
 * shortcut. A CI entry is added only when that function is available. The dialogs opened here do
 * nothing unless options access is allowed.
 */
using System;

using System.Windows.Forms;

using static CPC.PlatformDepended;
using static CPC.Loc;


using BaseTypes;
using ProvidersEngine;

using UIC.LeftMenuPages.ProgDVB;
using UIC.Actions.MenuHotKeysActions;
using UIC.DialogPanels.TVSourcesDlgPanel;

using ElmeVex.TvSources;
using Providers;
using ElmeVex.CD.TvSources;
using ElmeVex.CD;
using ElmeVex.bc;
using ElmeVex.PEWrapper;

using UIC.MenuModels;

namespace ElmeVex.Menu
{
	internal class SettingsMenu : ProgDvbMenuBase
	{
		public static UicMenuItemList Create()
		{
			UicMenuItemList menuList = new UicMenuItemList(UIC.AppWindows.AppWindowsManager.CurrentWindow);

			AvailableFunctions af = ProvidersManager._m.GetAllAvailableFunctions();

			// Manual tuning is not allowed while anything records, so the TV sources entry is
			// shown but disabled then.
			bool allowManualTune = !BaseEngine.RecordProcessID.IsAnyRecording();

			UicMenuItem item = menuList.AddMenuHotkeyAction(Shortcuts.SettingsTVSources);
			item.bEnabled = allowManualTune;
			menuList.AddSeparatorMark();

			var providersForDeviceOptions = TvSourcesManager._m.GetProvidersForDeviceOptions();

			Channel currentChannel		= BaseEngine.CurrentGraph.GetCurrentChannel();
			DeviceID currentDeviceID	= ChList.InfoFunctions.GetCurrentDeviceOrDeviceFromCurrentList(currentChannel);
			Provider currentProvider	= ProvidersManager._m.FindProviderForDeviceID(currentDeviceID);

			foreach (ProviderType pt in providersForDeviceOptions)
			{
				// The lambda captures the loop variable pt, so each entry opens options for its
				// own provider type.
				item = menuList.AddProcItem(pt.GetCaption(), delegate { ShowOptionsDevice(pt); });

				// Compare returning 0 means the IDs match, so at most the matching provider types
				// show the device-options shortcut.
				if (pt.GetDeviceID().Compare(currentDeviceID) == 0)
				{
					item.Hotkey = Shortcuts.SettingsDeviceOptions;
				}
			}

			menuList.AddSeparatorMark();

			// This is a bitwise flag test: the CI entry appears only when the combined available
			// functions include the CI flag.
			if ((af & AvailableFunctions.ProvidersEngine_CI) == AvailableFunctions.ProvidersEngine_CI)
			{
				item = menuList.AddMenuHotkeyAction(Shortcuts.SettingsCAM);
			}
			item = menuList.AddMenuHotkeyAction(Shortcuts.SettingsOptions);

			return menuList;
		}



		private static void ShowOptionsDevice(ProviderType pt)
		{
			if (!Customization._m.IsAccessToOptions()) return;

			DiseqTreeComparer tvc = new DiseqTreeComparer();

			if (pt != null)
			{
				var result = new DialogResultActionWithResult();
				pt.ShowBasicDialog(new CPC.PEWrapper.DialogOwner(MainForm._m), result);

				// Only a confirmed dialog saves the tree and then runs the comparer check, with
				// the main form as its dialog owner.
				if (result.Result)
				{
					TvSourcesManager._m.SaveTree();
					tvc.Check(new NetDiseqTreeComparerDialogs(MainForm._m), null);
				}
			}
		}


		#region HotKey Actions

		public class TVSourcesMenuHotKeyAction : BaseMenuHotKeyAction
		{
			public TVSourcesMenuHotKeyAction()
				: base(g.GetString("TV Sources"), Shortcuts.SettingsTVSources)
			{

			}

			public override bool Execute()
			{
				if (Customization._m.IsAccessToOptions())
				{
					if (TVSourcesDialogsManager.ShowDiseqDialog(MainForm._m, false))
					{
						TvSourcesManager._m.SaveTree();
						MainForm._m.UpdateControlsState();
					}
					// Returns true whenever access is allowed, even if the dialog was cancelled;
					// returns false only when access is denied.
					return true;
				}
				else return false;
			}
		}


		public class CamMenuHotKeyAction : BaseMenuHotKeyAction
		{
			public CamMenuHotKeyAction()
				: base(PLoc.GetString("Device_Caps_CI"), Shortcuts.SettingsCAM)
			{

			}

			public override bool Execute()
			{
				NotModalFormManager._m.CI.InvertShow(MainForm._m);
				return true;
			}
		}

		public class CurrentDeviceOptionsHotKeyAction : BaseMenuHotKeyAction
		{
			public CurrentDeviceOptionsHotKeyAction()
				: base(PLoc.GetString("Device_Caps_CI"), Shortcuts.SettingsDeviceOptions)
			{

			}

			public override bool Execute()
			{
				Channel currentChannel = BaseEngine.CurrentGraph.GetCurrentChannel();
				// With no current channel or no provider for its device, this returns false and no
				// dialog opens.
				if (currentChannel == null) return false;

				Provider p = ProvidersManager._m.FindProviderForDeviceID(currentChannel.m_ID.m_DevID);

				if (p == null) return false;

				SettingsMenu.ShowOptionsDevice(p.GetProviderType());

				return true;
			}
		}
		public class OptionsMenuHotKeyAction : BaseMenuHotKeyAction
		{
			public OptionsMenuHotKeyAction()
				: base(g.GetString("UI Options"), Shortcuts.SettingsOptions)
			{

			}

			public override bool Execute()
			{
				return ShowOptionsDialog();
			}

			public static bool ShowOptionsDialog(EOptionsPages start_page = EOptionsPages.Opt_Default)
			{
				if (!Customization._m.IsAccessToOptions()) return false;

				// Avoids: Unable to cast transparent proxy to type 'System.Windows.Forms.IWin32Window | System.MarshalByRefObject'.
				NotModalFormManager._m.CloseAllForms();

				using (ProgDVBOptionsForm pdof = new ProgDVBOptionsForm(start_page))
				{
					// The handler runs when the form closes, however it was closed, so audio and
					// video settings are applied even on cancel.
					pdof.FormClosed += MainForm._m.ApplyAudioVideoSettings;
					pdof.ShowDialog(UIApi._m.ActionList_GetDialogParent());

					// A restart requested by the form is started after the modal dialog returns,
					// while the form is still inside the using block.
					if (pdof.m_bRestartRequest)
					{
						MyCrashManager._m.CallNormalRestart();
					}
				}

				return true;
			}

		}
		#endregion
	}
}
