/*
 * Gives every TV-source device a numeric sort index and a filter category, and sorts the device
 * list for the sources dialog. GetSortNetProviderIndex first asks the customization manager for an
 * index, then falls back to a built-in table. The table packs a group value into bits 0xff00 and a
 * position within the group into the low byte. GetFilter4ProviderDevice masks that group value to
 * choose an EFilter. GetSortIndex and ui_stCompareDevices build on the same index so that
 * List.Sort puts local tuners first, network providers next and the TS reader last.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.MRU;
using CPC.PlatformAPI.GuiStyle;
using CPC.PlatformDepended;
using CPC.UIElements;
using Providers;
using Providers.Devices;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.PopupDialogs;
using Thread = System.Threading.Thread;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
	/// <summary>
	/// Sort TVSource RootMenu
	/// </summary>
	public class TvSourcesDevicesSorter
	{
		/// <summary>
		/// Artificial masks for sorting
		/// TV source tree - localfiles, ip, dvb
		/// </summary>
		[Flags]
		public enum EFilter {
			/// <summary>
			/// no filter - do not display
			/// </summary>
			None = 0,
			/// <summary>
			/// Standart tuners DVB/ATSC/SatIp...
			/// </summary>
			DVB = 0x1,
			/// <summary>
			/// <para> Internet TV
			/// (such as streaming of IpTv, m3u, p2p);
			/// </para>
			/// </summary>
			M3U = 0x2,
			/// <summary>
			/// <para> Portals
			/// (such as CydanorTv, Milanbonda, DomaSeti, RosTelecom, MG_NET, TeleCentr)
			/// </para>
			/// </summary>
			Portals = 0x4,
			/// <summary>
			/// OTT sources
			/// </summary>
			OTT = 0x8,
			/// <summary>
			/// Free internet sources
			/// </summary>
			FreeInternet = 0x10,
			/// <summary>
			/// Local files, network files 
			/// </summary>
			LocalFiles = 0x20,
			/// <summary>
			/// Each filter is a single bit, so GetPresentFlags in the root menu can OR the
			/// categories of many devices into one value.
			/// </summary>
			DvbOverNet = 0x40,
			Other = 0x80,
			/// <summary>
			/// Combines all eight category bits (0x01 through 0x80).
			/// </summary>
			All = 0xff,
		}
		/// <summary>
		/// Keeps only the group byte of a sort index. For example, SI_OTT_MASK | 5 = 0x0805 masks
		/// to 0x0800, which is the OTT group.
		/// </summary>
		public static int SI_MASK = 0xff00;
		/// <summary>
		/// Compared against the whole DeviceID.All value, so only an exact match counts as the TS
		/// reader.
		/// </summary>
		private const uint TSReader_ID = (uint)0xACF00000;
		public static bool IsTsReader(DeviceID dev)
		{
			return dev.All == TSReader_ID;
		}
		/// <summary>
		/// The group constants are compared as whole values of the 0xff00 byte after masking, not
		/// tested as separate bits. This is why 0x0900 is a group of its own, distinct from 0x0800.
		/// </summary>
		private const int SI_IPTV_MASK = 0x0100 << 0; //256
		private const int SI_TEMPLATE_M3U_MASK = 0x0200 << 0; //512
		/// <summary>
		/// Works out to 0x02FF, the highest index that still masks to the template group.
		/// </summary>
		private const int SI_TEMPLATE_M3U_MAX = 0xff | SI_TEMPLATE_M3U_MASK;//512+256-1
		private const int SI_PORTAL_MASK = 0x0400 << 0;//1024
		private const int SI_OTT_MASK = 0x0800 << 0; //2048
		private const int SI_LOCAL_MASK = 0x0900 << 0; //2304
		private const int SI_DVB_OVER_NETWORK_MASK = 0x0A00 << 0;
		private const int SI_MELDATRA_CLIENT_MASK = 0x0B00 << 0;
		private const int SI_OTHER_MASK = 0xc00 << 0; //make sorted by device name
		/// <summary>
		/// Used for net devices that nothing else matched. 0xfffff masked with 0xff00 gives 0xff00,
		/// which no case handles, so GetFilter4ProviderDevice reports Other.
		/// </summary>
		private const int SI_LAST = 0xfffff; //1048575


		/// <summary>
		/// A device is checked first by DLL name and then by ID for the TS reader. Any negative
		/// sort index means a non-network (DVB) device. Otherwise the group byte picks the
		/// category. Example: MxLocalLib2 gives 0x0902, which masks to 0x0900 and so returns
		/// LocalFiles.
		/// </summary>
		public static EFilter GetFilter4ProviderDevice(DeviceInfoWrapper dev)
		{
			if (dev.m_DllNameID.DllNameID == "tsreader")
			{
				return EFilter.Other;
			}
			if (dev.m_ID.m_ID.All == TvSourcesDevicesSorter.TSReader_ID)
			{
				return EFilter.Other;
			}

			int iSortIndex = GetSortNetProviderIndex(dev.m_ID);
			if (iSortIndex < 0)
			{
				return EFilter.DVB;
			}

			// The default branch catches group bytes no case names, such as 0xff00 from SI_LAST,
			// or values a customization override returns.
			switch (iSortIndex & SI_MASK)
			{
				default:
					{
						return EFilter.Other;
					}
				case SI_LOCAL_MASK:
					return EFilter.LocalFiles;
				case SI_OTT_MASK:
					return EFilter.OTT;
				case SI_TEMPLATE_M3U_MASK:
					return EFilter.FreeInternet;
				case SI_PORTAL_MASK:
					return EFilter.Portals;
				case SI_IPTV_MASK:
					return EFilter.M3U;
				case SI_DVB_OVER_NETWORK_MASK:
				case SI_MELDATRA_CLIENT_MASK:
					return EFilter.DvbOverNet;
				// Both the TS reader index (SI_OTHER_MASK + 100 = 0x0C64) and the entries marked
				// "other" mask to 0x0C00 and land here.
				case SI_OTHER_MASK:
					return EFilter.Other;
			}
		}
		/// <summary>
		/// Меньшее значение выше в списке
		/// </summary>
		/// <param name="devID"></param>
		/// <returns></returns>
		public static int GetSortNetProviderIndex(DeviceIDWT devID)
		{
			// int.MinValue is the customization manager's way of saying it has no override. Any
			// other value, negative ones included, is returned as is.
			int index = CPC.Customization.CpcEnginesCustomManager.Current.GetSortNetProviderIndex(devID);
			if (index != int.MinValue)
			{
				return index;
			}

			DeviceID dev = devID.m_ID;
			if (dev.All == TvSourcesDevicesSorter.TSReader_ID)
			{
				return SI_OTHER_MASK + 100;
			}
			// -1 marks every non-network device. GetFilter4ProviderDevice treats any negative
			// value as DVB.
			if (dev.IsNetDevice == false)
			{
				return /*dvb*/ -1;
			}


			switch (dev.NetProviderID)
			{
				//OTT
				case ENetProvID.InfomirInternetProvider: return SI_OTT_MASK | 2;
				case ENetProvID.FileTeleportProvider: return SI_OTT_MASK | 3;
				case ENetProvID.CydanorTvClientApi_V3: return SI_OTT_MASK | 4;
				case ENetProvID.VogiOttIpTvProvider: return SI_OTT_MASK | 5;
				case ENetProvID.StalkerNetProvider: return SI_OTT_MASK | 6;
				case ENetProvID.DigitTVClient_v3: return SI_OTT_MASK | 7;
				case ENetProvID.PVA_M3u8_Provider: return SI_OTT_MASK | 8;
				case ENetProvID.LCWST_PVAM3U8: return SI_OTT_MASK | 9;
				case ENetProvID.VITAMIO_M3U: return SI_OTT_MASK | 10;
				case ENetProvID.ExoMedia_m3u: return SI_OTT_MASK | 11;
				case ENetProvID.MediaLibrary: return SI_OTT_MASK | 12;
				case ENetProvID.IspLocalLib: return SI_OTT_MASK | 13;
				case ENetProvID.UnknowProviderFree: return SI_OTT_MASK | 14;
				case ENetProvID.UnknowProviderFreeIpTvRu: return SI_OTT_MASK | 15;
				//dvb over network
				case ENetProvID.SatIpProviderNew: return SI_DVB_OVER_NETWORK_MASK | 1;
				case ENetProvID.TdtHdTnt: return SI_DVB_OVER_NETWORK_MASK | 3;
				case ENetProvID.SatIpProvider: return SI_DVB_OVER_NETWORK_MASK | 5;
				case ENetProvID.SatIpProvider2: return SI_DVB_OVER_NETWORK_MASK | 6;
				case ENetProvID.MeldaTraClient_V3: return SI_MELDATRA_CLIENT_MASK | 1;
				//other
				case ENetProvID.MeldaTraClient_V2: return SI_OTHER_MASK | 2;
				case ENetProvID.TorrentTvProvider: return SI_OTHER_MASK | 3;
				case ENetProvID.M3uProvider_v1_v2: return SI_IPTV_MASK | 1;
				// A negative result makes GetFilter4ProviderDevice classify this provider as DVB
				// even though it is a network device.
				case ENetProvID.UnknowProviderDvb: return -2;
				//portals
				case ENetProvID.UnknowProvider_Dvbt2: return SI_PORTAL_MASK | 1;
				case ENetProvID.HardwareTuner_Hybrid_DVBT: return SI_PORTAL_MASK | 2;
				case ENetProvID.UnknowProvider_AnalogCapture2: return SI_PORTAL_MASK | 4;
				case ENetProvID.VodProvider: return SI_PORTAL_MASK | 5;
				case ENetProvID.SatIpProvider3: return SI_PORTAL_MASK | 6;
				//local and network files
				case ENetProvID.MxLocalLib: return SI_LOCAL_MASK | 1;
				case ENetProvID.MxLocalLib2: return SI_LOCAL_MASK | 2;
				case ENetProvID.MxLocalLibNew: return SI_LOCAL_MASK | 3;
				//templates
				case ENetProvID.M3uProviderTemplate:
					// Template providers get their position from the ID range their DllID falls
					// in.
					return DetectTvstIndex(devID.DllID);
				case ENetProvID.TvstMagentaPlusTV:
					// 765 already has bit 0x0200 set, so the OR leaves 765. It still masks to
					// 0x0200, the template group, and sorts after the smaller template indexes.
					return SI_TEMPLATE_M3U_MASK | 765;
				case ENetProvID.TvstMagentaPlus:
					return SI_TEMPLATE_M3U_MASK | 766;

				default:
					// Unlisted providers are placed by tuner type. List links and free internet
					// share the template group, with free internet first (|1). Internet TV goes to
					// the IPTV group at position 0.
					if (devID.m_TunerType == ETunerType.LinkToList)
					{
						return SI_TEMPLATE_M3U_MASK | 2;
					}
					if (devID.m_TunerType == ETunerType.FreeInternet)
					{
						return SI_TEMPLATE_M3U_MASK | 1;
					}
					if (devID.m_TunerType == ETunerType.InternetTV)
					{
						return SI_IPTV_MASK | 0;
					}

					return /*unknow*/ SI_LAST;
			}
		}

		/// <summary>
		/// TVST IDs range
		/// </summary>
		private enum ETVSTID
		{ 
			Unknow = 0, SlyNet = 1, M3uptCom = 2, Wink, IPTVru, Ngrch, RadioBrowser,
		}
		/// <summary>
		/// The ranges are tested from top to bottom and the first one that matches wins. IDs
		/// outside every range give Unknow.
		/// </summary>
		private static ETVSTID DetectETVSTID(int id)
		{
			if (id >= 32528 && id <= 32543)
			{
				return ETVSTID.SlyNet;
			}
			if (id >= 32538 && id <= 32540)
			{
				return ETVSTID.RadioBrowser;
			}
			if (id == 32545)
			{
				return ETVSTID.M3uptCom;
			}
			if (id == 32546)
			{
				return ETVSTID.Wink;
			}
			if (id >= 32552 && id <= 32554)
			{
				return ETVSTID.IPTVru;
			}
			if (id >= 32561 && id <= 32564)
			{
				return ETVSTID.Ngrch;
			}
			return ETVSTID.Unknow;
		}

		/// <summary>
		/// Ngrch and RadioBrowser share position 1. M3uptCom and Unknow both fall to the default
		/// 100, which places them after the named templates. Example: id 32553 gives IPTVru, which
		/// is 0x0204.
		/// </summary>
		private static int DetectTvstIndex(int id)
		{
			switch (DetectETVSTID(id))
			{
				case ETVSTID.Ngrch: return SI_TEMPLATE_M3U_MASK | 1;
				case ETVSTID.RadioBrowser: return SI_TEMPLATE_M3U_MASK | 1;
				case ETVSTID.SlyNet: return SI_TEMPLATE_M3U_MASK | 2;
				case ETVSTID.Wink: return SI_TEMPLATE_M3U_MASK | 3;
				case ETVSTID.IPTVru: return SI_TEMPLATE_M3U_MASK | 4;
				default:
					return SI_TEMPLATE_M3U_MASK | 100;
			}
		}



		/// <summary>
		/// sort index of sourcetree device
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static int GetSortIndex(DeviceInfoWrapper x)
		{
			// Adding int.MaxValue / 2 lifts every network provider above the -1 of local tuners,
			// even when its own index is negative. The TS reader gets int.MaxValue so it sorts
			// last.
			if (x.IsNetProvider)
			{
				return (int.MaxValue / 2) + GetSortNetProviderIndex(x.m_ID);
			}

			if (x.m_ID.m_ID.All == TvSourcesDevicesSorter.TSReader_ID)
			{
				return int.MaxValue; 
			}

			return -1;

		}
		/// <summary>
		/// (provider, name)
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private static int ui_stCompareDevices(DeviceInfoWrapper x, DeviceInfoWrapper y)
		{
			// Comparison order: sort index, then API version, then DLL name, then display name,
			// then enabled state. Each later key breaks ties left by the earlier ones.
			int z1 = GetSortIndex(x).CompareTo(GetSortIndex(y));
			if (z1 != 0)
			{
				return z1;
			}


			//если симфер одинаковый, то первым идет 2е версии
			//ВАЖНО! иначе ошибки перезагрузки librarydll
			if (x.m_Info != null && y.m_Info != null)
			{
				// v1 is 1 when only x has an API version of 200 or higher, and -1 when only y
				// does. Negating it puts the newer-API device first.
				int v1 = (x.m_Info.m_ApiVersion >= 200 ? 1 : 0) - (y.m_Info.m_ApiVersion >= 200 ? 1 : 0);
				if (v1 != 0)
				{
					return -v1;
				}
			}


			if (x.m_DllNameID.DllNameID != y.m_DllNameID.DllNameID)
			{
				// string.Compare without options is culture-sensitive, so the DLL name order
				// depends on the current culture.
				return string.Compare(x.m_DllNameID.DllNameID, y.m_DllNameID.DllNameID);
			}

			//PE3-333 2 или несколько разных devid по одному dll
			int z4 = string.Compare(x.Name, y.Name);
			if (z4 != 0)
			{
				return z4;
			}

			// Enabled devices sort first. With x enabled and y disabled the result is 0 - 1 = -1.
			return (y.Enabled ? 1 : 0) - (x.Enabled ? 1 : 0);
		}

		/// <summary>
		/// Sort devices for UI (Get)
		/// </summary>
		/// <returns></returns>
		public static List<DeviceInfoWrapper> UI_GetSortedListOfDevices(bool multi)
		{
			// The multi flag chooses whether the engine list includes changer devices (AndChanger)
			// or only the base set. Either way the list is sorted in place before it is returned.
			List<DeviceInfoWrapper> devList = DeviceInfoWrapper.GetDeviceList(
				multi ? DeviceInfoWrapper.EGetParams.AndChanger : DeviceInfoWrapper.EGetParams.Base,
				true);
			
			
			devList.Sort(ui_stCompareDevices);
			return devList;
		}


	}
}
