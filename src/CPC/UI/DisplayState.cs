/*
 * Keeps process-wide display state in static fields: screen size in dips and pixels, the
 * dip-to-pixel density, orientation flags and side menu widths per mode. DisplayState forwards
 * width reads and writes to one shared MenuWidthCollection. That collection holds sixteen
 * MenuWidth entries (four modes, times landscape or portrait, times small or large) and picks one
 * using its static IsPortrait and IsLarge flags. MenuWidthCollection.Load must run before any
 * width is saved, because it supplies the ini file that SetValue writes to. Load also replaces the
 * constructor defaults with the stored values.
 */
using System;
using NoPCL;
using CPC.UI;
using CPC.Engines.Settings;
using BaseTypes;

namespace CPC.UI
{
    /**
     * \brief Состояние отображения, которое определят, какие компоненты UI будут показываться.
     */
    public class DisplayState
    {
        /// <summary>
        /// MenuWidthCollection.Load reads this to choose the default ExtPanel width: 0.8 for TV,
        /// 0.7 otherwise. Its value at the moment Load runs decides that default.
        /// </summary>
        public static EDisplayFormat DisplayFormat;
        /**
		 * \brief Событие, которые будет вызываться при смене разрешения и любых других парамтеров экрана.
		 */
        public static EventHandler OnScreenSizeChanged = null;

        /**
		 * \brief Размеры экрана.
		 */
        protected static double _ScreenWidthDip, _ScreenHeightDip;

        public static double DebugXdpi = 0;
        public static double DebugYdpi = 0;

        /**
          * \brief Сколько нужно пикселей (экранных, не густота), чтобы разместить в размере "дипов" (виртуальных пикселей, которые зависят от разрешения)
          */
        public static int DipToPixels(double dips)
        {
            // Adds 0.5 before the int cast so positive results round to nearest instead of down: 7
            // dips at density 1.5 gives 10.5 + 0.5 = 11 pixels.
            return (int)(dips * __Density + 0.5);
        }

        public static float PixelsToDip(float pix)
        {
            // The inverse of DipToPixels, without rounding: 33 pixels at density 1.5 gives 22
            // dips. The Density setter never leaves the divisor at zero.
            return (float)(pix / __Density);
        }

        /// <summary>
        /// VideoOptionsManager.GetPixelRatioScale divides width by height from these pixel sizes.
        /// </summary>
        public static float ScreenHeightPixels = 0, ScreenWidthPixels = 0;

        /**
		 * \brief Ширина экрана.
		 */
        public static double ScreenWidthDip
        {
            get { return _ScreenWidthDip; }
        }

        /**
		 * \brief Высота экрана.
		 */
        public static double ScreenHeightDip
        {
            get { return _ScreenHeightDip; }
        }

        private static double __Density = 1;

        /**
          * \brief Сколько физических пикселей экрана приходится на один дип (условный пиксель, который везде равен, независимо от реального разрешения и плотности).
          */
        public static double Density
        {
            get { return __Density; }
            set
            {
                __Density = value;
                // A zero density is replaced by 1.5, which keeps PixelsToDip from dividing by
                // zero. Any other value, negatives included, is stored as given.
                if (__Density == 0) __Density = 1.5;
            }
        }

        static public bool IsGoogleTV = false;


        public const bool IsNeedHideNavigation = true;
		
		/// <summary>
		/// One shared collection for the whole UI; IsPortrait below forwards to its static flag, so
		/// orientation is global rather than per instance.
		/// </summary>
		protected static MenuWidthCollection _MenuWidthCollection = new MenuWidthCollection();

        /// <summary>
        /// The flag is a static on MenuWidthCollection, so setting it here changes which width
        /// entry every GetMenuWidth and SetMenuWidth call uses.
        /// </summary>
        public static bool IsPortrait
        {
            set { MenuWidthCollection.IsPortrait = value; }
            get { return MenuWidthCollection.IsPortrait; }
        }

        /// <summary>
        /// The numeric values of the first four members (TV 0 to Scheduler 3) are added directly
        /// into the width list index. Reordering them, or inserting a member before Scheduler,
        /// would shift every lookup.
        /// </summary>
        public enum EMenuWithMode
        {
            TV, Epg, Radio, Scheduler, ExtPanel, NoExtPanel, None
        }

        public static float GetMenuWidth(EMenuWithMode mode)
        {
            return _MenuWidthCollection.GetValue(mode);
        }
        public static void SetMenuWidth(EMenuWithMode mode, float v)
        {
            _MenuWidthCollection.SetValue(mode, v);
        }

        protected static float _OriginalScaledDensity = -1;
        public static float OriginalScaledDensity
        {
            get { return _OriginalScaledDensity; }
        }

        public static bool bIsPossibleForExtWidthPanel = false; //true для стандартных планшетов и TV
        public static bool bIsPossibleForExtPauseButton = false; //true для TV и телефонов
    }
}

namespace CPC.UI
{
    /// <summary>
    /// One stored width, keyed by mode, size class and orientation. After Load or SetValue, Value
    /// lies in 0.1..0.9.
    /// </summary>
    internal class MenuWidth
    {
        public DisplayState.EMenuWithMode Mode;
        public bool IsLarge, IsPortrait;
        public float Value;

        public MenuWidth(DisplayState.EMenuWithMode m, bool large, bool portrait, float defValue)
        {
            Mode = m;
            IsLarge = large;
            IsPortrait = portrait;
            Value = defValue;
        }

        /// <summary>
        /// Builds the ini key from size, orientation and mode; for example, large, portrait and
        /// Radio give "Large_Portret_Radio". ExtPanel, NoExtPanel and None add no suffix, but no
        /// list entry uses those modes.
        /// </summary>
        public string GenIniName()
        {
            string v = IsLarge ? "Large" : "Small";
            v += IsPortrait ? "_Portret" : "_Landscape";

            switch (Mode)
            {
                case DisplayState.EMenuWithMode.Epg: v += "_Epg"; break;
                case DisplayState.EMenuWithMode.TV: v += "_TV"; break;
                case DisplayState.EMenuWithMode.Radio: v += "_Radio"; break;
                case DisplayState.EMenuWithMode.Scheduler: v += "_Scheduler"; break;
            }
            return v;
        }
    }
}

namespace CPC.UI
{
    public class MenuWidthCollection
    {
        /// <summary>
        /// Kept outside the list. It stays 0 until Load sets it, so GetValue(ExtPanel) returns 0
        /// before then.
        /// </summary>
        private float _ExtWidthPanel = 0;
        /// <summary>
        /// Assigned only in Load. SetValue writes through it, so saving ExtPanel or a listed mode
        /// before Load hits a null reference.
        /// </summary>
        private Tools.NetIniFile _Ini;
        private System.Collections.Generic.List<MenuWidth> _List = new System.Collections.Generic.List<MenuWidth>();

        public MenuWidthCollection()
        {
			// A negative value from the customization selects the built-in table below. Zero or
			// any positive value is used for all sixteen entries.
			float def=CPC.Customization.Manager.Current.GetDefaultMenuWidthCollection();

			if (def <0)
			{
			  
				// The entry order must match the index formula in GetValue and SetValue: small
				// landscape at 0-3, small portrait at 4-7, large landscape at 8-11, large portrait
				// at 12-15, each block in TV, Epg, Radio, Scheduler order.
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, false, 0.4f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, false, false, 0.4f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, false, 0.4f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, false, 0.4f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, true, 0.5f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, false, true, 0.5f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, true, 0.5f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, true, 0.5f));

				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, false, 0.3f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, true, false, 0.3f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, false, 0.3f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, false, 0.3f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, true, 0.4f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, true, true, 0.4f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, true, 0.5f));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, true, 0.4f));
			}
			else
			{
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, false, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, false, true, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, false, true, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, false, true, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, false, true, def));

				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, true, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, false, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.TV, true, true, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Epg, true, true, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Radio, true, true, def));
				_List.Add(new MenuWidth(DisplayState.EMenuWithMode.Scheduler, true, true, def));

            }
        }

        /// <summary>
        /// None, NoExtPanel and ExtPanel return before the list lookup, so only the four stored
        /// modes reach the index.
        /// </summary>
        public float GetValue(DisplayState.EMenuWithMode mode)
        {
            switch (mode)
            {
                case DisplayState.EMenuWithMode.None: return 0.1f;
                case DisplayState.EMenuWithMode.NoExtPanel: return 1;
                case DisplayState.EMenuWithMode.ExtPanel: return _ExtWidthPanel;
            }
            // Example: Radio (2), plus 4 for portrait, plus 8 for large, gives index 14. That is
            // the large portrait Radio entry, whose built-in default is 0.5.
            var index = (int)mode + (IsPortrait ? 4 : 0) + (IsLarge ? 8 : 0);
            var cg = _List[index];
            return cg.Value;
        }

        public void SetValue(DisplayState.EMenuWithMode mode, float v)
        {
            const float MenuSizeStoreKoof = 10000;
            // The clamp runs before the switch, so ExtPanel is also held to 0.1..0.9. None and
            // NoExtPanel ignore v.
            if (v < 0.1f) v = 0.1f;
            if (v > 0.9f) v = 0.9f;

            switch (mode)
            {
                case DisplayState.EMenuWithMode.ExtPanel:
                    _ExtWidthPanel = v;
                    // Stored as an integer scaled by 10000, so 0.25 becomes 2500. Load divides it
                    // back.
                    _Ini.WriteInt("MenuWidth", "ExtWidthPanel", (int)(v * MenuSizeStoreKoof));
                    return;
                case DisplayState.EMenuWithMode.NoExtPanel:
                case DisplayState.EMenuWithMode.None:
                    // None and NoExtPanel have fixed widths and are never saved.
                    return;
            }
            var index = (int)mode + (IsPortrait ? 4 : 0) + (IsLarge ? 8 : 0);
            var cg = _List[index];
            cg.Value = v;
            _Ini.WriteInt("MenuWidth", cg.GenIniName(), (int)(v * MenuSizeStoreKoof));
            return;
        }
        public static bool IsPortrait = false;
        public static bool IsLarge = false;

        public void Load(Tools.NetIniFile ini)
        {
            const float MenuSizeStoreKoof = 10000;
            _Ini = ini;
            // The default is passed to ReadInt in scaled form, so a missing key gives it back
            // after dividing: 0.7 becomes 7000, then 0.7 again.
            _ExtWidthPanel = DisplayState.DisplayFormat == EDisplayFormat.TV ? 0.8f : 0.7f;
            _ExtWidthPanel = _Ini.ReadInt("MenuWidth", "ExtWidthPanel", (int)(_ExtWidthPanel * MenuSizeStoreKoof));
            _ExtWidthPanel /= MenuSizeStoreKoof;
            if (_ExtWidthPanel < 0.1f) _ExtWidthPanel = 0.1f;
            if (_ExtWidthPanel > 0.9f) _ExtWidthPanel = 0.9f;

            foreach (var cg in _List)
            {
                // The constructor value is the fallback when the key is absent. Stored values are
                // clamped after dividing, so 9500 reads as 0.95 and becomes 0.9.
                float v = ini.ReadInt("MenuWidth", cg.GenIniName(), (int)(cg.Value * MenuSizeStoreKoof));
                v /= MenuSizeStoreKoof;
                if (v < 0.1f) v = 0.1f;
                if (v > 0.9f) v = 0.9f;
                cg.Value = v;
            }
        }

    }
}

namespace UIC
{
    internal class CPCWrapperUIC
    {
    }
}
