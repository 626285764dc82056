/*
 * Maps each TV-source device to a sort key and to a filter category, and sorts the device list for
 * the TV sources panel. GetSortNetProviderIndex makes an integer whose bits 8–15 (SI_MASK) pick a
 * group and whose low byte orders entries inside that group. GetFilter4ProviderDevice masks that
 * key back to its group to choose an EFilter. The comparer uses the same key, through
 * GetSortIndex, as the first of five steps. Customization can override any key, and devices whose
 * provider is SpecialText are split further by their DLL id. UI_GetSortedListOfDevices fetches the
 * device list and sorts it with that comparer.
 */
using Providers.Devices;
using System;
using System.Collections.Generic;

#pragma warning disable IDE0059

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    // Функции для сортировки списка устройств для ProgDVBNet
    public class TvSourcesDevicesSorter
    {
        // Фильтры
        [Flags]
        public enum EFilter
        {
            /// <summary>
            /// None is also the start value when categories are OR-ed together, so it also means
            /// that no category was found.
            /// </summary>
            None = 0,       // Ошибка или не определено
            DVB = 1,        // ТВ-тюнеры и SatIP
            M3U = (1 << 1), // Плейлисты
            Portals = (1 << 2), // Порталы
            OTT = (1 << 3), // OTT провайдеры
            FreeInternet = (1 << 4), // Бесплатное из интернета
            LocalFiles = (1 << 5), // Локальные и сетевые файлы
            DvbOverNet = (1 << 6), // DVB через сеть
            Other = (1 << 7), // Другое

            /// <summary>
            /// All sets the eight bits used by DVB through Other, so (All &amp; f) != 0 holds for
            /// each single category f.
            /// </summary>
            All = 0xFF, // Все
        }

        // ID.All устройства tsreader
        private const uint TSReader_ID = 0xACF00000U;

        // Для сортировки: группа задаётся битами маски SI_MASK, младшие 8 бит - порядок внутри группы
        public static int SI_MASK = 0xFF00;
        /// <summary>
        /// Sorted ascending, the group values give the order of groups in the list: playlists
        /// (256), free internet lists (512), portals (1024), OTT (2048), local files (2304), DVB
        /// over network (2560), ProgDVB client (2816), other (3072), then SI_LAST. Combined groups
        /// OR two single bits, so every group value is still unique after masking with SI_MASK.
        /// </summary>
        private const int SI_IPTV_MASK = 1 << (8 + 0); // 256 - плейлисты
        private const int SI_TEMPLATE_M3U_MASK = 1 << (8 + 1); // 512 - бесплатные списки из интернета
        /// <summary>
        /// This is 512 + 255, the last key whose SI_MASK bits are still 512. WinkRu and FreeIPTV
        /// use 765 and 766 so they land at the end of the free-list group.
        /// </summary>
        private const int SI_TEMPLATE_M3U_MAX = 767; // максимальное значение в группе бесплатных списков
        private const int SI_PORTAL_MASK = 1 << (8 + 2); // 1024 - Порталы
        private const int SI_OTT_MASK = 1 << (8 + 3); // 2048 - OTT провайдеры
        private const int SI_LOCAL_MASK = SI_OTT_MASK | SI_IPTV_MASK; // 2304 - Локальные и по сети - файлы и плейлисты
        private const int SI_DVB_OVER_NETWORK_MASK = SI_OTT_MASK | SI_TEMPLATE_M3U_MASK; // 2560 - DVB Over Network
        private const int SI_PROGDVB_CLIENT_MASK = SI_DVB_OVER_NETWORK_MASK | (1 << 8); // 2816 - Получение каналов через ProgDVB клиент
        private const int SI_OTHER_MASK = SI_OTT_MASK | SI_PORTAL_MASK; // 3072 - Другое
        /// <summary>
        /// SI_LAST &amp; SI_MASK gives 0xFF00, which matches no group. Unknown providers therefore
        /// fall into EFilter.Other and sort after every named group.
        /// </summary>
        private const int SI_LAST = 0xFFFFF; // макс. зачение, для неопределённых

        // проверяет что это DVBReader/tsreader
        public static bool IsTsReader(BaseTypes.DeviceID dev)
        {
            // Compares the whole packed id value, not a single field of it.
            return dev.All == TSReader_ID;
        }


        // Возвращает группу к которой относится устройство
        public static EFilter GetFilter4ProviderDevice(DeviceInfoWrapper dev)
        {
            // There are two ways to reach Other here: by plugin DLL name, or by the packed device
            // id. Both are checked before any sort key is computed.
            if (dev.m_DllNameID.DllNameID == "tsreader") // DVB-сервер
                return EFilter.Other;

            else if (dev.m_ID.m_ID.All == TSReader_ID) // tsreader
                return EFilter.Other;

            else
            {
                // индекс согласно сортировки
                int i = GetSortNetProviderIndex(dev.m_ID);

                // Negative keys come from non-network devices (-1) or from any provider or
                // customization entry that returns a negative value. All of them are reported as
                // DVB.
                if (i < 0)
                {
                    return EFilter.DVB; // TV tuner
                }

                // Example: Localhost has key 2304 + 1 = 2305, and 2305 & 0xFF00 = 2304, so it maps
                // to LocalFiles. An unknown SpecialText device has key 612, which masks to 512 and
                // maps to FreeInternet.
                int j = i & SI_MASK;
                switch (j)
                {
                    case SI_LOCAL_MASK: return EFilter.LocalFiles; // Local or Network Files
                    case SI_OTT_MASK: return EFilter.OTT; // OTT провайдеры
                    case SI_TEMPLATE_M3U_MASK: return EFilter.FreeInternet; // Free Internet
                    case SI_PORTAL_MASK: return EFilter.Portals; // Порталы
                    case SI_IPTV_MASK: return EFilter.M3U; // M3U устройства
                    case SI_DVB_OVER_NETWORK_MASK: 
                    case SI_PROGDVB_CLIENT_MASK: return EFilter.DvbOverNet; // DVB over Net
                    case SI_OTHER_MASK: return EFilter.Other;
                    // Reached for SI_LAST, which masks to 0xFF00, and for any customization value
                    // whose high byte matches no group.
                    default:
                        return EFilter.Other;
                }
            }
        }


        // Возвращает "номер сортировки" источника ТВ
        public static int GetSortNetProviderIndex(BaseTypes.DeviceIDWT devID)
        {
            // Customization is asked first and can give any device a key, including tuners and
            // tsreader. int.MinValue means it has no entry for this device.
            int k0 = CPC.Customization.CpcEnginesCustomManager.Current.GetSortNetProviderIndex(devID);
            if (k0 != int.MinValue) return k0; // Сортировка провайдера из Customization

            // 3072 + 100 = 3172 keeps tsreader in the Other group but after TSReader2_KbpsTs
            // (3074) and TorrentTV_Plugin (3075).
            if (devID.m_ID.All == TSReader_ID)
                return SI_OTHER_MASK + 100; // последняя в списке        

            // Non-network devices get -1. That is the same value GetSortIndex gives tuners, so
            // they sort ahead of all network providers.
            if (!devID.m_ID.IsNetDevice)
            {
                return -1;
            }

            // Все провайдеры из стандартного списка 
            switch (devID.m_ID.NetProviderID)
            {
                // Within a group the added number is the position, and gaps are allowed. Providers
                // with equal keys are ordered by the later steps of the comparer.
                case Providers.Devices.ENetProvID.K24: return SI_OTT_MASK + 2;
                case Providers.Devices.ENetProvID.FileTeleport: return SI_OTT_MASK + 3;
                case Providers.Devices.ENetProvID.Cydanor: return SI_OTT_MASK + 4;
                case Providers.Devices.ENetProvID.GoodMane: return SI_OTT_MASK + 5;
                case Providers.Devices.ENetProvID.Dinasty: return SI_OTT_MASK + 6;
                case Providers.Devices.ENetProvID.MyPlaylist: return SI_OTT_MASK + 7;
                case Providers.Devices.ENetProvID.IptvXr: return SI_OTT_MASK + 8;
                case Providers.Devices.ENetProvID.HDVideoFree: return SI_OTT_MASK + 9;
                case Providers.Devices.ENetProvID.HD_Media: return SI_OTT_MASK + 10;
                case Providers.Devices.ENetProvID.Legional: return SI_OTT_MASK + 11;
                case Providers.Devices.ENetProvID.TvSt: return SI_OTT_MASK + 12;
                case Providers.Devices.ENetProvID.Novotelecom: return SI_OTT_MASK + 13;
                case Providers.Devices.ENetProvID.Vsetv: return SI_OTT_MASK + 14;
                case Providers.Devices.ENetProvID.SslTV: return SI_OTT_MASK + 15;

                case Providers.Devices.ENetProvID.Sopcast: return SI_DVB_OVER_NETWORK_MASK + 1;
                case Providers.Devices.ENetProvID.Acestream_http: return SI_DVB_OVER_NETWORK_MASK + 3;
                case Providers.Devices.ENetProvID.DvbOverSAT_IP: return SI_DVB_OVER_NETWORK_MASK + 5;
                case Providers.Devices.ENetProvID.Trilulilu: return SI_DVB_OVER_NETWORK_MASK + 6;

                case Providers.Devices.ENetProvID.ProgDVBClient: return SI_PROGDVB_CLIENT_MASK + 1; // Через ProgDVBClient

                case Providers.Devices.ENetProvID.TSReader2_KbpsTs: return SI_OTHER_MASK + 2;
                case Providers.Devices.ENetProvID.TorrentTV_Plugin: return SI_OTHER_MASK + 3;

                case Providers.Devices.ENetProvID.CustomPlaylist: return SI_IPTV_MASK + 1;
                case Providers.Devices.ENetProvID.IptvOrgPlaylist: return -2;

                case Providers.Devices.ENetProvID.AceStream: return SI_PORTAL_MASK + 1;
                case Providers.Devices.ENetProvID.FVLPlaylist: return SI_PORTAL_MASK + 2;
                case Providers.Devices.ENetProvID.PlanetaTV: return SI_PORTAL_MASK + 4;
                case Providers.Devices.ENetProvID.Vodlist: return SI_PORTAL_MASK + 5;
                case Providers.Devices.ENetProvID.NeoTV: return SI_PORTAL_MASK + 6;

                case Providers.Devices.ENetProvID.Localhost: return SI_LOCAL_MASK + 1;
                case Providers.Devices.ENetProvID.EdemTVm3u: return SI_LOCAL_MASK + 2;
                case Providers.Devices.ENetProvID.InternetTV: return SI_LOCAL_MASK + 3;

                // For SpecialText the order comes from the device's DLL id rather than from the
                // provider id.
                case Providers.Devices.ENetProvID.SpecialText:
                    int tvstID = devID.DllID;
                    return DetectTvstIndex(tvstID);
                // Counting down from SI_TEMPLATE_M3U_MAX keeps these two after the SpecialText
                // entries (513–516 and 612) in the free-list group.
                case Providers.Devices.ENetProvID.WinkRu: return SI_TEMPLATE_M3U_MAX - 2;
                case Providers.Devices.ENetProvID.FreeIPTV: return SI_TEMPLATE_M3U_MAX - 1;

                // These ids share the default path: the tuner type picks the key, and anything
                // else gets SI_LAST.
                case Providers.Devices.ENetProvID.Torrent:
                case Providers.Devices.ENetProvID.XmlTv:
                case Providers.Devices.ENetProvID.Adult:
                case Providers.Devices.ENetProvID.LiveResProv:
                default:
                    {
                        // Определяем по типу тюнера
                        if (devID.m_TunerType == BaseTypes.ETunerTypes.OnlineTV) return SI_TEMPLATE_M3U_MASK + 2; // Internet TV
                        if (devID.m_TunerType == BaseTypes.ETunerTypes.MPEG2) return SI_TEMPLATE_M3U_MASK + 1; // TVStation
                        // With a low byte of 0, this key (256) sorts before CustomPlaylist (257)
                        // inside the playlist group.
                        if (devID.m_TunerType == BaseTypes.ETunerTypes.IPTV) return SI_IPTV_MASK; // IPTV
                        return SI_LAST; // остальные
                    }
            }
        }

        // id провайдера тв-сорсов
        private enum ETVSTID
        {
            Unknow = 0,
            SlyNet = 1,
            M3uptCom = 2,
            Wink = 3,
            IPTVru = 4,
            Ngrch = 5,
            RadioBrowser = 6,
        }

        // определение провайдера по id
        private static ETVSTID DetectETVSTID(int id)
        {
            // The RadioBrowser range lies inside the SlyNet range, so it must be tested first.
            // Swapping the two tests would report those ids as SlyNet.
            if (id >= 32538 && id <= 32540) // Устройства RadioBrowser
                return ETVSTID.RadioBrowser;
            else if (id >= 32528 && id <= 32543) // сплошной диапазон
                return ETVSTID.SlyNet;
            else if (id == 32545)
                return ETVSTID.M3uptCom;
            else if (id == 32546)
                return ETVSTID.Wink;
            else if (id >= 32552 && id <= 32554)
                return ETVSTID.IPTVru;
            else if (id >= 32561 && id <= 32564)
                return ETVSTID.Ngrch;
            else
                return ETVSTID.Unknow;
        }

        // определяет позицию устройств тв-сорсов в сортировке
        private static int DetectTvstIndex(int id)
        {
            // Ngrch and RadioBrowser both get 513 and are then ordered by the comparer's later
            // steps.
            ETVSTID etvstID = DetectETVSTID(id);
            switch (etvstID)
            {
                case ETVSTID.Ngrch: return SI_TEMPLATE_M3U_MASK + 1;
                case ETVSTID.RadioBrowser: return SI_TEMPLATE_M3U_MASK + 1; // радиостанции
                case ETVSTID.SlyNet: return SI_TEMPLATE_M3U_MASK + 2;
                case ETVSTID.Wink: return SI_TEMPLATE_M3U_MASK + 3;
                case ETVSTID.IPTVru: return SI_TEMPLATE_M3U_MASK + 4;
                // 512 + 100 puts unknown ids after the known ones, but the key still masks to 512,
                // that is FreeInternet.
                default:
                    return SI_TEMPLATE_M3U_MASK + 100;
            }
        }

        /// <summary>
        /// Индекс группы устройства для сортировки
        /// </summary>
        private static int GetSortIndex(DeviceInfoWrapper x)
        {
            // Offsetting by Int32.MaxValue / 2 keeps net providers above tuners (-1) and below
            // tsreader.
            if (x.IsNetProvider)
                return Int32.MaxValue / 2 + GetSortNetProviderIndex(x.m_ID);

            else if (x.m_ID.m_ID.All == TSReader_ID)
                return Int32.MaxValue; // последний

            // Tuners and every other non-network device that is not tsreader share -1.
            return -1;
        }

        /// <summary>
        /// Функция сортировки устройств по группам, версии API, названию плагина, имени и состоянию
        /// </summary>
        private static int ui_stCompareDevices(DeviceInfoWrapper x, DeviceInfoWrapper y)
        {
            // 1. Сначала тюнеры, потом сетевые провайдеры и tsreader
            int k = GetSortIndex(x).CompareTo(GetSortIndex(y));
            // Step 1 compares group keys, and only equal keys go on to the later steps. Network
            // keys are offset by Int32.MaxValue / 2 (1073741823), so even SI_LAST gives
            // 1074790398, which stays below tsreader's Int32.MaxValue.
            if (k != 0)
                return k;


            // 2.
            if (x.m_Info != null && y.m_Info != null)
            {
                // Step 2 applies only when both devices have m_Info, and API version 200 or above
                // counts as new.
                int x2 = x.m_Info.m_ApiVersion < 200 ? 0 : 1;
                int y2 = y.m_Info.m_ApiVersion < 200 ? 0 : 1;
                // Example: x at version 210 and y at 150 give x2 = 1, y2 = 0 and t = 1. Returning
                // -1 then puts x first.
                int t = x2 - y2;
                if (t != 0)
                    return -t; // Сначала новые версии API
            }

            // 3.
            if (x.m_DllNameID.DllNameID != y.m_DllNameID.DllNameID)
                return string.Compare(x.m_DllNameID.DllNameID, y.m_DllNameID.DllNameID); // сортировка плагинов по алфавиту


            // 4.
            int s = string.Compare(x.Name, y.Name);
            // Names use string.Compare's default culture-sensitive comparison, and a null name
            // sorts before a non-null one. Equal names fall through to step 5, where enabled
            // devices come first.
            if (s != 0)
                return s;

            // 5.
            return (y.Enabled ? 1 : 0) - (x.Enabled ? 1 : 0); // Включенные выше

        }

        /// <summary>
        /// multi = true also brings in custom plugins (ManualAndCustomPlugins); false gives
        /// ManualPlugins only.
        /// </summary>
        public static List<DeviceInfoWrapper> UI_GetSortedListOfDevices(bool multi)
        {
            List<DeviceInfoWrapper> res = DeviceInfoWrapper.GetDeviceList(multi ? DeviceInfoWrapper.EGetParams.ManualAndCustomPlugins : DeviceInfoWrapper.EGetParams.ManualPlugins, true);
            // List.Sort is not stable, so devices that are equal under every step may come out in
            // any order.
            res.Sort(ui_stCompareDevices);

            return res;
        }
    }
}
