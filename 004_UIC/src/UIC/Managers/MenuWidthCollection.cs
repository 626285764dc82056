/*
 * Keeps the menu width, as a fraction of the window, for each menu mode, orientation and size
 * class, and writes every change to an INI file as an integer scaled by 10000. The constructor
 * fills a fixed table of sixteen entries. Load binds the INI file and overwrites the table and two
 * separate widths with stored values clamped to 0.1–0.9. GetValue and SetValue then read or write
 * the entry chosen by the window's display state. SetValue needs Load to have run first, since the
 * INI file used for writing is only assigned there.
 */
using CPC.UIC.MenuModels;
using CPC.VideoWindows;
using System.Collections.Generic;
using CPC.MainWindows;

namespace UIC.Managers {
    /// <summary>
    /// One stored width: mode, size class and orientation identify it, and Value is the fraction of
    /// the window it takes.
    /// </summary>
    class MenuWidth {
        public DisplayState.EMenuWithMode Mode;
        public bool IsLarge;
        public bool IsPortret;
        public float Value;


        public MenuWidth(DisplayState.EMenuWithMode m, bool large, bool portret, float defValue) {
            Mode = m;
            IsLarge = large;
            IsPortret = portret;
            Value = defValue;
        }

        /// <summary>
        /// Builds the INI key from size, orientation and mode; for example a large portrait Radio
        /// entry gives Large_Portret_Radio. A mode missing from the switch gets only the size and
        /// orientation part.
        /// </summary>
        public string GenIniName() {
            string s = IsLarge ? "Large" : "Small";
            s += IsPortret ? "_Portret" : "_Landscape";
            switch (Mode) {
                case DisplayState.EMenuWithMode.Epg2: s += "_Epg"; break;
                case DisplayState.EMenuWithMode.Options: s += "_Options"; break;
                case DisplayState.EMenuWithMode.TvSources: s += "_TvSources"; break;
                case DisplayState.EMenuWithMode.VodInfo: s += "_Vod"; break;
                case DisplayState.EMenuWithMode.TV: s += "_TV"; break;
                case DisplayState.EMenuWithMode.Radio: s += "_Radio"; break;
                case DisplayState.EMenuWithMode.Scheduler: s += "_Scheduler"; break;
            }

            return s;
        }
    }


    public class MenuWidthCollection {

        /// <summary>
        /// Scale between a fractional width and the integer kept in the INI file: 0.4 is written as
        /// 4000 and read back as 4000 / 10000 = 0.4. The int cast truncates, so digits past four
        /// decimal places are lost.
        /// </summary>
        static float MenuSizeStoreKoof = 10000f;
        /// <summary>
        /// Width for ExtPanel mode; it stays zero until Load sets it.
        /// </summary>
        float _ExtWidthPanel;
        float _VodInfo;

        /// <summary>
        /// Size of one group in _List: the lookup adds it once for portrait and twice for large, so
        /// the list is four groups of four.
        /// </summary>
        const int COUNT_INDEX_IN_LIST = 4;

        List<MenuWidth> _List = new List<MenuWidth>();


        /// <summary>
        /// Builds four groups (small landscape, small portrait, large landscape, large portrait),
        /// each listing TV, Epg2, Radio and Scheduler in that order, which the index arithmetic
        /// depends on. A negative customization default selects the built-in widths; otherwise
        /// every entry starts at the customization value.
        /// </summary>
        public MenuWidthCollection() {

            float def_menu_width = CPC.Customization.Manager.Current.GetDefaultMenuWidthCollection();
            if (def_menu_width < 0) {
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, false, 0.4f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, false, false, 0.4f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, false, 0.4f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, false, 0.4f));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, true, 0.5f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, false, true, 0.5f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, true, 0.5f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, true, 0.5f));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, false, 0.3f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, true, false, 0.3f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, false, 0.3f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, false, 0.3f));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, true, 0.4f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, true, true, 0.4f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, true, 0.5f));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, true, 0.4f));
            } else {
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, false, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, false, false, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, false, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, false, def_menu_width));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, true, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, false, true, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, true, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, true, def_menu_width));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, false, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, true, false, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, false, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, false, def_menu_width));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, true, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, true, true, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, true, def_menu_width));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, true, def_menu_width));
            }

            _VodInfo = 0.5f;
        }


        /// <summary>
        /// None and NoExtPanel return fixed widths, NoExtPanel at 1.0, outside the 0.1–0.9 range
        /// kept for stored values. VodInfo and ExtPanel return their own fields, and other modes
        /// index into _List.
        /// </summary>
        public float GetValue(UIC.AppWindows.AppWindow w, DisplayState.EMenuWithMode mode) {
            switch (mode) {
            case DisplayState.EMenuWithMode.None:       return 0.1f;
            case DisplayState.EMenuWithMode.NoExtPanel: return 1.0f;
            case DisplayState.EMenuWithMode.VodInfo:    return _VodInfo;
            case DisplayState.EMenuWithMode.ExtPanel:   return _ExtWidthPanel;
            default: {
                // The index is (int)mode plus 4 when portrait plus 8 when the size mode is Big or
                // above, so (int)mode must give the slot within a group; for example value 1 in a
                // large portrait window gives 1 + 4 + 8 = 13, the second entry of the last group.
                int index = (int)mode + (w.DisplayState.IsPortrait ? COUNT_INDEX_IN_LIST : 0) + (w.DisplayState.SizeMode >= DisplayState.ESizeMode.Big ? COUNT_INDEX_IN_LIST * 2 : 0);
                return _List[index].Value;
                }
            }
        }


        /// <summary>
        /// Clamps v to 0.1–0.9 first, so 0.95 is kept as 0.9 and 0.05 as 0.1. It then updates the
        /// matching width in memory and writes it to the INI file at once.
        /// </summary>
        public void SetValue(UIC.AppWindows.AppWindow w, DisplayState.EMenuWithMode mode, float v) {
            if (v < 0.1f) {
                v = 0.1f;
            }
            if (v > 0.9f) {
                v = 0.9f;
            }

            switch (mode) {
            case DisplayState.EMenuWithMode.ExtPanel:
                    _ExtWidthPanel = v;
                    _Ini.WriteInt("MenuWidth", "ExtWidthPanel", (int)(v * MenuSizeStoreKoof));
                    break;
            case DisplayState.EMenuWithMode.VodInfo:
                    _VodInfo = v;
                    _Ini.WriteInt("MenuWidth", "VOD", (int)(v * MenuSizeStoreKoof));
                    break;
            default: {
                // None and NoExtPanel have fixed widths, so nothing is stored for them.
                if (mode == DisplayState.EMenuWithMode.None || mode == DisplayState.EMenuWithMode.NoExtPanel) {
                    break;
                }
                // Same index rule as GetValue, so the entry written here is the one GetValue reads
                // for the same window state.
                int index = (int)mode + (w.DisplayState.IsPortrait ? COUNT_INDEX_IN_LIST : 0) + (w.DisplayState.SizeMode >= DisplayState.ESizeMode.Big ? COUNT_INDEX_IN_LIST * 2 : 0);
                _List[index].Value = v;
                _Ini.WriteInt("MenuWidth", _List[index].GenIniName(), (int)(v * MenuSizeStoreKoof));
                }
                break;
            }
        }



        Tools.NetIniFile _Ini;

        public void Load(Tools.NetIniFile ini) {
            _Ini = ini;

            // The ExtPanel default is 0.8 for TV2 or PC display formats and 0.7 otherwise. Both
            // fields hold the raw integers read from the file until the divisions below.
            _ExtWidthPanel = (DisplayState.DisplayFormat2 == EDisplayFormat.TV2 || DisplayState.DisplayFormat2 == EDisplayFormat.PC) ? 0.8f : 0.7f;
            _ExtWidthPanel = _Ini.ReadInt("MenuWidth", "ExtWidthPanel", (int)(_ExtWidthPanel * MenuSizeStoreKoof));
            _VodInfo = _Ini.ReadInt("MenuWidth", "VOD", (int)(_VodInfo * MenuSizeStoreKoof));

            _VodInfo /= MenuSizeStoreKoof;
            if (_VodInfo < 0.1f) {
                _VodInfo = 0.1f;
            }
            if (_VodInfo > 0.9f) {
                _VodInfo = 0.9f;
            }
            _ExtWidthPanel /= MenuSizeStoreKoof;
            if (_ExtWidthPanel < 0.1f) {
                _ExtWidthPanel = 0.1f;
            }
            if (_ExtWidthPanel > 0.9f) {
                _ExtWidthPanel = 0.9f;
            }

            // Each entry reads its own key with its current value as the default, so a missing key
            // keeps the constructor width; a stored 9500 becomes 0.95 and is clamped to 0.9.
            foreach (MenuWidth mw in _List) {
                float val = ini.ReadInt("MenuWidth", mw.GenIniName(), (int)(mw.Value * MenuSizeStoreKoof));
                val /= MenuSizeStoreKoof;
                if (val < 0.1f) {
                    val = 0.1f;
                }
                if (val > 0.9f) {
                    val = 0.9f;
                }
                mw.Value = val;
            }
        }


    }
}
