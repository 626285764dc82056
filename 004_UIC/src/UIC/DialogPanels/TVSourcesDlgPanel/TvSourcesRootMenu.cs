/*
 * Builds the root menu of TV-source categories. Each item sends a TvSourceFilter command carrying
 * its EFilter to the right-side manager. GetFilters reloads the dialog state's device list and ORs
 * the category of each eligible device into one flag set. Optional categories appear only when one
 * of their devices is present. Create depends on that reload, since it then asks the same state
 * whether any local DVB tuner exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseEngine;
using Providers.Devices;
using Tools;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.UIElementModels;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
	/// <summary>
	/// TvSources Root Menu - filter dvb, internet, files]
	/// </summary>
	internal class TvSourcesRootMenu
	{
		/// <summary>
		/// Carries the chosen category with the TvSourceFilter command.
		/// </summary>
		public class UICFilterCommandsArgs : UICSimpleCommandsArgs
		{
			public TvSourcesDevicesSorter.EFilter Filter;
		}


		public static void Create(UicMenuItemList list, bool isGuiMenu)
		{
			List<TvSourcesDevicesSorter.EFilter> filters = GetFilters();
			foreach (TvSourcesDevicesSorter.EFilter filter in filters)
			{
				// Since C# 5, each foreach iteration has its own filter variable, so every item's
				// callback sends its own category.
				UicMenuItem it = new UicMenuItem(list.OwnerAppWindow, GetCaption(filter), 
					() =>
					{
						list.OwnerAppWindow.RightSideManager.SendSimpleCommand(EUICSimpleCommands.TvSourceFilter,
							new UICFilterCommandsArgs() { Filter = filter });
					});

				//24.10.2017 if withot dvbtuner - disable
				if (filter == TvSourcesDevicesSorter.EFilter.DVB && 
					TvSourcesDialogState._m.IsDvbPresent() == false)
				{
					it.bEnabled = false;
				}
				list.Add(it);
			}
		}

		/// <summary>
		/// UI GET LIST
		/// </summary>
		/// <returns></returns>
		public static List<TvSourcesDevicesSorter.EFilter> GetFilters()
		{
			// Init reloads the sorted device list on every call. GetPresentFlags below reads that
			// fresh list.
			TvSourcesDialogState._m.Init();
			TvSourcesDevicesSorter.EFilter presentFlag = GetPresentFlags();

			List<TvSourcesDevicesSorter.EFilter> filters = new List<TvSourcesDevicesSorter.EFilter>();
			// Order of the list: All, DVB when the platform supports it, then M3U, OTT, Portals,
			// FreeInternet, LocalFiles, DvbOverNet and Other. All and FreeInternet are added
			// whether or not matching devices exist.
			filters.Add(TvSourcesDevicesSorter.EFilter.All);
			if (CPC.Customization.GlobalCPC.IsDVB)
			{
				filters.Add(TvSourcesDevicesSorter.EFilter.DVB);
			}
			if ((presentFlag & TvSourcesDevicesSorter.EFilter.M3U) != 0)
			{
				filters.Add(TvSourcesDevicesSorter.EFilter.M3U);
			}
			//!!!! before free internet!
			if ((presentFlag & TvSourcesDevicesSorter.EFilter.OTT) != 0)
			{
				filters.Add(TvSourcesDevicesSorter.EFilter.OTT);
			}
			if ((presentFlag & TvSourcesDevicesSorter.EFilter.Portals) != 0)
			{
				filters.Add(TvSourcesDevicesSorter.EFilter.Portals);
			}
			filters.Add(TvSourcesDevicesSorter.EFilter.FreeInternet);
			if ((presentFlag & TvSourcesDevicesSorter.EFilter.LocalFiles) != 0)
			{
				filters.Add(TvSourcesDevicesSorter.EFilter.LocalFiles);
			}
			if ((presentFlag & TvSourcesDevicesSorter.EFilter.DvbOverNet) != 0)
			{
				filters.Add(TvSourcesDevicesSorter.EFilter.DvbOverNet);
			}
			if ((presentFlag & TvSourcesDevicesSorter.EFilter.Other) != 0)
			{
				filters.Add(TvSourcesDevicesSorter.EFilter.Other);
			}
			return filters;
		}

		/// <summary>
		/// Only devices that IsGoodDeviceForList accepts contribute. Example: one local library and
		/// one OTT device give LocalFiles | OTT = 0x28. A null list gives None, which leaves only
		/// the unconditional filters.
		/// </summary>
		private static TvSourcesDevicesSorter.EFilter GetPresentFlags()
		{
			List<DeviceInfoWrapper> lst = TvSourcesDialogState._m.Devices;
			if (lst == null)
			{
				return TvSourcesDevicesSorter.EFilter.None;
			}
			//24.10.2017 - только пресеты
			TvSourcesDevicesSorter.EFilter flag = TvSourcesDevicesSorter.EFilter.None;
			foreach (DeviceInfoWrapper it in lst)
			{
				if (TvSourcesSettingsDlgPanel.IsGoodDeviceForList(it))
				{
					flag |= TvSourcesDevicesSorter.GetFilter4ProviderDevice(it);
				}
			}

			return flag;
		}



		/// <summary>
		/// Caption of filter
		/// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		public static string GetCaption(TvSourcesDevicesSorter.EFilter filter)
		{
			switch (filter)
			{
				// None and any combined flag value have no caption and return null.
				default:
					return null;
				case TvSourcesDevicesSorter.EFilter.All:
					return CPC.Loc.g.GetString("VOD_All");
				case TvSourcesDevicesSorter.EFilter.DVB:
					return CPC.Loc.g.GetString("Hardware DVB/ATSC tuners");
				case TvSourcesDevicesSorter.EFilter.Portals:
					return CPC.Loc.g.GetString("Portals");
				case TvSourcesDevicesSorter.EFilter.OTT:
					return CPC.Loc.g.GetString("OTT providers");
				case TvSourcesDevicesSorter.EFilter.M3U:
					return CPC.Loc.g.GetString("Link to list of channels");
				case TvSourcesDevicesSorter.EFilter.LocalFiles:
					return CPC.Loc.g.GetString("Local or network files");
				case TvSourcesDevicesSorter.EFilter.FreeInternet:
					return CPC.Loc.g.GetString("Free channels from internet");
				case TvSourcesDevicesSorter.EFilter.Other:
					return CPC.Loc.g.GetString("Other");
				case TvSourcesDevicesSorter.EFilter.DvbOverNet:
					return CPC.Loc.g.GetString("DVB over network");
			}

		}
	}
}
