/*
 * Keeps menu width fractions for menu modes and display layouts, saved to an ini file as integers
 * scaled by 10000. The constructor builds sixteen MenuWidth entries, four modes in four layouts,
 * with defaults from customization. Load then reads overrides for them and for the VOD and
 * extension-panel widths, and keeps the ini for later writes. GetValue and SetValue map a window's
 * orientation and size mode to a list index. VodInfo and ExtPanel have their own fields, and None
 * and NoExtPanel return fixed values. Load must run before SetValue, which writes through the
 * stored ini.
 */
using System.Collections.Generic;
using UIC.AppWindows;

namespace UIC.Managers
{
    public class MenuWidthCollection
    {
        /// <summary>
        /// 0.35 is stored as 3500. Writes truncate, so 0.12345 becomes 1234 and reads back as
        /// 0.1234.
        /// </summary>
        private static float MenuSizeStoreKoof = 10000f;

        private float _ExtWidthPanel;
        private float _VodInfo;
        private List<MenuWidth> _List = new List<MenuWidth>();

        /// <summary>
        /// Number of entries per layout; the list holds four layouts of four modes.
        /// </summary>
        private const int COUNT_INDEX_IN_LIST = 4;

        #region Engine

        private Tools.NetIniFile _Ini;

        public MenuWidthCollection()
        {
            float z = CPC.Customization.Manager.Current.GetDefaultMenuWidthCollection();

            // A negative customization value selects the per-layout defaults below; otherwise
            // every entry starts at that one value.
            if (z < 0f)
            {
                // The order matters: small landscape, small portrait, large landscape, large
                // portrait, each as TV, Epg2, Radio, Scheduler. The index formula in GetValue and
                // SetValue depends on it.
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
            }
            else
            {
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, false, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, false, false, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, false, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, false, z));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, true, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, false, true, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, true, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, true, z));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, false, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, true, false, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, false, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, false, z));

                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, true, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg2, true, true, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, true, z));
                _List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, true, z));
            }

            // Default for VOD info, which Load later uses as the ini default.
            _VodInfo = 0.5f;
        }

        public float GetValue(UIC.AppWindows.AppWindow w, DisplayState.EMenuWithMode mode)
        {
            switch (mode)
            {
                // Fixed results that SetValue never stores. NoExtPanel returns 1.0, outside the
                // 0.1–0.9 range of stored values.
                case DisplayState.EMenuWithMode.None: return 0.1f;
                case DisplayState.EMenuWithMode.NoExtPanel: return 1.0f;
                case DisplayState.EMenuWithMode.VodInfo: return _VodInfo;
                case DisplayState.EMenuWithMode.ExtPanel: return _ExtWidthPanel;
                // Portrait adds 4 and Large or larger adds 8 to the mode's integer value, so each
                // mode's value must be its position 0–3 within a group. E.g. a mode of value 2 in
                // a large portrait layout reads index 2+4+8 = 14, the Radio large-portrait entry.
                default:
                    // For landscape and portret displays last 0, 4 elements
                    int index = (int)mode + (w.DisplayState.IsPortrait?COUNT_INDEX_IN_LIST:0) +
                                            (w.DisplayState.SizeMode >= DisplayState.ESizeMode.Large?COUNT_INDEX_IN_LIST*2:0);
                    return _List[index].Value;
            }
        }

        public void SetValue(UIC.AppWindows.AppWindow w, DisplayState.EMenuWithMode mode, float v)
        {
            // Clamps to 0.1–0.9 before storing, so 0.95 is saved as 0.9 (9000).
            if (v < 0.1f) v = 0.1f;
            if (v > 0.9f) v = 0.9f;

            switch (mode)
            {
                // These modes ignore the value and write nothing.
                case DisplayState.EMenuWithMode.NoExtPanel:
                case DisplayState.EMenuWithMode.None:
                    break;
                case DisplayState.EMenuWithMode.ExtPanel:
                    _ExtWidthPanel = v;
                    _Ini.WriteInt("MenuWidth", "ExtWidthPanel", (int)(v * MenuSizeStoreKoof));
                    break;
                case DisplayState.EMenuWithMode.VodInfo:
                    _VodInfo = v;
                    _Ini.WriteInt("MenuWidth", "VOD", (int)(v*MenuSizeStoreKoof));
                    break;

                default:
                    // For landscape and portret displays last 0, 4 elements
                    int index = (int)mode + (w.DisplayState.IsPortrait ? COUNT_INDEX_IN_LIST : 0) +
                                            (w.DisplayState.SizeMode >= DisplayState.ESizeMode.Large?COUNT_INDEX_IN_LIST*2:0);
                    _List[index].Value = v;
                    // The key comes from the entry's layout and mode, e.g. "Small_Landscape_TV".
                    _Ini.WriteInt("MenuWidth", _List[index].GenIniName(), (int)(v * MenuSizeStoreKoof));
                    break;
            }
        }

        public void Load(Tools.NetIniFile ini)
        {
            _Ini = ini;
            // Default for the extension panel: 0.8 on TV2 or PC display formats, 0.7 elsewhere.
            _ExtWidthPanel = (DisplayState.DisplayFormat2 == EDisplayFormat.TV2 ||
                              DisplayState.DisplayFormat2 == EDisplayFormat.PC) ?
                                0.8f :
                                0.7f;
            // The ini holds scaled integers. They land in the float fields and are divided back
            // below, so 7000 becomes 0.7.
            _ExtWidthPanel = ini.ReadInt("MenuWidth", "ExtWidthPanel", (int)(_ExtWidthPanel * MenuSizeStoreKoof));
            _VodInfo = ini.ReadInt("MenuWidth", "VOD", (int)(_VodInfo * MenuSizeStoreKoof));
            _VodInfo /= MenuSizeStoreKoof;
            // Clamped as in SetValue, so out-of-range stored values are pulled back into 0.1–0.9.
            if (_VodInfo < 0.1f) _VodInfo = 0.1f;
            if (_VodInfo > 0.9f) _VodInfo = 0.9f;

            _ExtWidthPanel /= MenuSizeStoreKoof;
            if (_ExtWidthPanel < 0.1f) _ExtWidthPanel = 0.1f;
            if (_ExtWidthPanel > 0.9f) _ExtWidthPanel = 0.9f;

            foreach (MenuWidth m in _List)
            {
                // Each entry's current value, from the constructor, serves as the default when its
                // key is missing.
                float v = ini.ReadInt("MenuWidth", m.GenIniName(), (int)(m.Value * MenuSizeStoreKoof));
                v /= MenuSizeStoreKoof;

                if (v < 0.1f) v = 0.1f;
                if (v > 0.9f) v = 0.9f;
                m.Value = v;
            }
        }

        #endregion
    }
}
