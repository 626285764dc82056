/*
 * Builds the menu of TV-source filter categories and supplies their captions. GetFilters refreshes
 * the shared dialog state through Init and ORs together the category of each listed device. It
 * returns All, the DVB entry when the platform supports DVB, and FreeInternet always; every other
 * category appears only when some device falls into it. Create turns each filter into a menu item
 * whose click sends a TvSourceFilter command carrying that filter to the window's right-side
 * manager.
 */
using System.Collections.Generic;
using System.Text;

using UIC.MenuModels;
using UIC.AppWindows;
using UIC.DialogPanels;

using TvSourcesDevicesSorter = UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesDevicesSorter;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    class TvSourcesRootMenu
    {
        public static void Create(UicMenuItemList list, bool isGuiMenu)
        {
            List<TvSourcesDevicesSorter.EFilter> filters = GetFilters();
            
            foreach(TvSourcesDevicesSorter.EFilter f in filters)
            {
                // Each foreach iteration has its own f, so every item's delegate sends its own
                // filter.
                UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, GetCaption(f), delegate {
                    list.OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.TvSourceFilter, new UICFilterCommandsArgs() { Filter = f });
                });

                // The DVB entry is shown whenever the platform supports DVB, but it is greyed out
                // when no tuner is present.
                if (f == TvSourcesDevicesSorter.EFilter.DVB && !TvSourcesDialogState._m.IsDvbPresent())
                    mi.bEnabled = false;

                list.Add(mi);
            }
        }

        /// <summary>
        /// Возвращает список фильров
        /// </summary>
        public static List<TvSourcesDevicesSorter.EFilter> GetFilters()
        {
            // On its first call in a session, Init also saves device and DiSEqC state for a later
            // Restore or Apply.
            TvSourcesDialogState._m.Init();

            TvSourcesDevicesSorter.EFilter present = GetPresentFlags();

            List<TvSourcesDevicesSorter.EFilter> res = new List<TvSourcesDevicesSorter.EFilter>();
            res.Add(TvSourcesDevicesSorter.EFilter.All);
            if (CPC.Customization.GlobalCPC.IsDVB)
                res.Add(TvSourcesDevicesSorter.EFilter.DVB);
            if ((present & TvSourcesDevicesSorter.EFilter.M3U) != 0)
                res.Add(TvSourcesDevicesSorter.EFilter.M3U);
            if ((present & TvSourcesDevicesSorter.EFilter.OTT) != 0)
                res.Add(TvSourcesDevicesSorter.EFilter.OTT);
            if ((present & TvSourcesDevicesSorter.EFilter.Portals) != 0)
                res.Add(TvSourcesDevicesSorter.EFilter.Portals);
            // Free internet lists are offered even when no such device is present.
            res.Add(TvSourcesDevicesSorter.EFilter.FreeInternet);
            if ((present & TvSourcesDevicesSorter.EFilter.LocalFiles) != 0)
                res.Add(TvSourcesDevicesSorter.EFilter.LocalFiles);
            if ((present & TvSourcesDevicesSorter.EFilter.DvbOverNet) != 0)
                res.Add(TvSourcesDevicesSorter.EFilter.DvbOverNet);

            if ((present & TvSourcesDevicesSorter.EFilter.Other) != 0)
                res.Add(TvSourcesDevicesSorter.EFilter.Other);

            return res;
        }

        /// <summary>
        /// Возвращает флаги обнаруженных категорий
        /// </summary>
        private static TvSourcesDevicesSorter.EFilter GetPresentFlags()
        {
            // Null before Init has loaded the list, which gives no categories.
            List<Providers.Devices.DeviceInfoWrapper> devs = TvSourcesDialogState._m.Devices;
            if (devs == null)
                return TvSourcesDevicesSorter.EFilter.None;

            TvSourcesDevicesSorter.EFilter res = TvSourcesDevicesSorter.EFilter.None;
            foreach (Providers.Devices.DeviceInfoWrapper d in devs)
            {
                // Only devices accepted by TvSourcesSettingsDlgPanel.IsGoodDeviceForList add a
                // category.
                if (TvSourcesSettingsDlgPanel.IsGoodDeviceForList(d))
                {
                    res |= TvSourcesDevicesSorter.GetFilter4ProviderDevice(d);
                }
            }

            return res;
        }

        /// <summary>
        /// Возвращает название фильтра
        /// </summary>
        public static string GetCaption(TvSourcesDevicesSorter.EFilter filter)
        {
            switch (filter)
            {
                // Для TVSources
                case TvSourcesDevicesSorter.EFilter.DVB: return CPC.Loc.g.GetString("Hardware DVB/ATSC tuners");
                case TvSourcesDevicesSorter.EFilter.Portals: return CPC.Loc.g.GetString("Portals");
                case TvSourcesDevicesSorter.EFilter.OTT: return CPC.Loc.g.GetString("OTT providers");
                case TvSourcesDevicesSorter.EFilter.M3U: return CPC.Loc.g.GetString("Link to list of channels");
                case TvSourcesDevicesSorter.EFilter.LocalFiles: return CPC.Loc.g.GetString("Local or network files");
                case TvSourcesDevicesSorter.EFilter.FreeInternet: return CPC.Loc.g.GetString("Free channels from internet");
                case TvSourcesDevicesSorter.EFilter.Other: return CPC.Loc.g.GetString("Other");
                case TvSourcesDevicesSorter.EFilter.DvbOverNet: return CPC.Loc.g.GetString("DVB over network");

                // Все
                case TvSourcesDevicesSorter.EFilter.All: return CPC.Loc.g.GetString("VOD_All");
            }

            // None and combined flags have no caption here and get null.
            return null;
        }

        public class UICFilterCommandsArgs : UIC.AppWindows.UICSimpleCommandsArgs
        {
            /// <summary>
            /// The filter chosen in the menu, carried to whoever handles TvSourceFilter.
            /// </summary>
            public TvSourcesDevicesSorter.EFilter Filter;
        }
    }
}
