/*
 * Builds the settings menu. TV source items (the sources shortcut plus one device-options entry
 * per provider type) appear unless customization hides them, a CAM entry appears when the provider
 * of the current device supports CAM, and general options always close the menu. Device-option
 * clicks go through the registered device-options hotkey action.
 */
using System;
using UIC.AppWindows;

namespace UIC.MenuModels.TopMenus
{
	public class SettingsMenu
	{
		public static UicMenuItemList Create(AppWindow wnd)
		{
			UicMenuItemList list = new UicMenuItemList(wnd);

			// The TV sources shortcut is disabled while any recording is running.
			bool bFree = !BaseEngine.RecordProcessID.IsAnyRecording();

			BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

			BaseTypes.DeviceID deviceid = ChList.InfoFunctions.GetCurrentDeviceOrDeviceFromCurrentList(ch);

			var provider = Providers.ProvidersManager._m.FindProviderForDeviceID(deviceid);
			

			if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.TvSources))
			{
				var mi = list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.SettingsTVSources);
				if (mi != null)
					mi.bEnabled = bFree;

				list.AddSeparatorMark();
				var pss = Providers.TvSourcesManager._m.GetProvidersForDeviceOptions();
				foreach (Providers.ProviderType pt in pss)
				{
					Providers.ProviderType pt1 = pt;
					UicMenuItem mi1 = list.AddProcItem(pt1.GetCaption(), () => ShowOptionsDevice(pt1));
					// Only the provider type whose device ID matches the current device shows the
					// device-options hotkey.
					if (pt.GetDeviceID().Compare(deviceid) == 0)
					{
						mi1.Hotkey = Actions.MenuHotKeysActions.Shortcuts.SettingsDeviceOptions;
					}
				}

				list.AddSeparatorMark();
			}
			if (provider != null && ((provider.GetAvailableFunctions() & Providers.AvailableFunctions.EFlags.CAM) ==
			    Providers.AvailableFunctions.EFlags.CAM))
			{
				list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.SettingsCAM);
			}
			list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.SettingsOptions);
			
			return list;
		}
		/// <summary>
		/// Does nothing if the device-options shortcut is not registered or is not a
		/// UicCurrentDeviceOptionsHotKeyAction.
		/// </summary>
		static void ShowOptionsDevice(Providers.ProviderType pt)
		{
			var hka = Actions.ActionsManager._m.FindMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.SettingsDeviceOptions) as Actions.MenuHotKeysActions.UicCurrentDeviceOptionsHotKeyAction;
			if (hka != null)
			{
				hka.ShowOptionsDevice(pt);
			}
		}
	}

}
