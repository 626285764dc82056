/*
 * Builds the Settings top menu from TV source entries, per-provider device options, a CAM entry
 * and general options. The current device and its provider are worked out once from the current
 * channel. The device decides which entry shows the device-options hotkey, and the provider
 * decides whether the CAM entry appears.
 */
using UIC.AppWindows;
using UIC.Actions.MenuHotKeysActions;

using Providers;
using CPC.Engines.CaProvider;
using BaseTypes;
using BaseEngine;
using ChList;
using CPC.Engines;

namespace UIC.MenuModels.TopMenus
{
    public class SettingsMenu
    {
        public static UicMenuItemList Create(AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            // Only the TV sources entry is disabled during a recording; the device option entries
            // stay enabled.
            bool enable = !(RecordProcessID.IsAnyRecording());

            DeviceID did = InfoFunctions.GetCurrentDeviceOrDeviceFromCurrentList(CurrentChannelStore.UI_GetCurrent_Channel());
            Provider prov = ProvidersManager._m.FindProviderForDeviceID(did);

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.TvSources))
            {
                UicMenuItem mi = list.AddMenuHotkeyAction(Shortcuts.SettingsTVSources);
                if (mi != null)
                    mi.bEnabled = enable;

                list.AddSeparatorMark();

                foreach (ProviderType pt in TvSourcesManager._m.GetProvidersForDeviceOptions())
                {
                    UicMenuItem subitem = list.AddProcItem(pt.GetCaption(), () => ShowOptionsDevice(pt));

                    // The provider type whose device ID matches the current device shows the
                    // device-options hotkey.
                    if (pt.GetDeviceID().Compare(did) == 0)
                    {
                        subitem.Hotkey = Shortcuts.SettingsDeviceOptions;
                    }
                }
                list.AddSeparatorMark();
            }

            if ((prov != null) &&
                (prov.GetAvailableFunctions() & AvailableFunctions.CaDialog) == AvailableFunctions.CaDialog)
            {
                list.AddMenuHotkeyAction(Shortcuts.SettingsCAM);
            }

            list.AddMenuHotkeyAction(Shortcuts.SettingsOptions);
            return list;
        }

        /// <summary>
        /// Hands the provider type to the registered device-options hotkey action. Nothing happens
        /// if that action is missing or of another type.
        /// </summary>
        private static void ShowOptionsDevice(Providers.ProviderType pt)
        {
            var v1 = Actions.ActionsManager._m.FindMenuHotkeyAction(Shortcuts.SettingsDeviceOptions) as Actions.MenuHotKeysActions.UicCurrentDeviceOptionsHotKeyAction;
            if (v1 != null)
                ((Actions.MenuHotKeysActions.UicCurrentDeviceOptionsHotKeyAction)v1).ShowOptionsDevice(pt);
        }

    }
}
