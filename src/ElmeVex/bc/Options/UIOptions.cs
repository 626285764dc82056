/*
 * Holds the interface settings, reads and writes them in the "Options" section of an ini file, and
 * resets them to defaults. Most values sit in private backing fields behind setters that clamp
 * input. A few properties read and write static flags of the channel list view, the timeshift
 * engine and the time formatter instead, so changing this object also changes shared GUI state.
 * The scale is kept both as the user value and as a DPI-adjusted value that feeds the global font
 * scale.
 */
using System;
using DaldeRix.Skins.Common;
using PritaRio;
using CommonWin32;
using Tools;
using System.Text;

namespace ElmeVex.bc.Options
{
    /// <summary>
    /// Interface options. Several setters clamp their values and some write to static GUI state, so
    /// the order of assignments in Load and SetDefault matters.
    /// </summary>
    public class UIOptions
    {
        /// <summary>
        /// Set by Load and used by Save; it stays null until Load has run.
        /// </summary>
        private NetIniFile m_ini;

        public bool m_bCyclicMoving;
        public bool m_bAnimation;
        public bool m_bRightMenu;
        public bool m_bSearchChannelsOnlyByNumber;

        /// <summary>
        /// Derived value, written only by UpdateScaleDependedFromDpi.
        /// </summary>
        private int m__ScaleDependedFromDpi;
        private int m__ScaleDirect;
        /// <summary>
        /// Larger of the horizontal and vertical DPI, kept as a double so that 96 / m__maxDPI
        /// divides in floating point.
        /// </summary>
        private double m__maxDPI = -1;
        
        private TimeSpan m__TimeForOneChar;

        public bool m_bOldStyleOsdChannelListControl;

        public bool m_bShowIconInTreyBar;
        public bool m_bShowIconInTaskBar;
        public bool m_bSnapToDesktopBorder;

        /// <summary>
        /// Backing fields for the properties below; assign through the properties so that the
        /// clamps and GUI side effects apply.
        /// </summary>
        private bool m__bSingleClickChannelSelect;
        private int m__VolumeStep;
        private TimeSpan m__AutoHidePanelsTime;

        public bool m_bAdvancedInterfaceMode = true;

        public ElmeVex.Actions.ELeftRightUsing m_LeftRightUsing;
        /// <summary>
        /// Up/down keys use the same enum type as left/right, so both fields take the same set of
        /// actions.
        /// </summary>
        public ElmeVex.Actions.ELeftRightUsing m_UpDownUsing;
        public ElmeVex.Actions.EOKUsing m_OkUsing;
        public bool m_bVolumeKeyAsUpDown10x;
        public bool m_bChPlusKeyAsUpDown10x;

        public bool m_bEnableGuiSounds;

        /// <summary>
        /// Saved in the ini as its int value: Audo 0, Enable 1, Disable 2.
        /// </summary>
        public enum EDarkModeToggle { Audo, Enable, Disable }
        public EDarkModeToggle m_DarkModeToggle;
        public UIC.Actions.EAction m_ProgDVBVideoClick;

        /// <summary>
        /// Read-only and never saved; it mirrors the customization mode flag.
        /// </summary>
        public static bool bChannelListListVod
        {
            get
            {
                return Customization.g_bCustomORSMode;
            }
        }

        /// <summary>
        /// m_Scale is the user scale with the system DPI taken out; 100 means no extra scaling is
        /// needed.
        /// </summary>
        public bool IsNeedScale { get { return m__ScaleDependedFromDpi != 100; } }
        public int m_Scale { get { return m__ScaleDependedFromDpi; } }
        /// <summary>
        /// The same factor as m_Scale as a fraction, for example 125 gives 1.25; after each scale
        /// update it equals MyGuiScale.g_FontScaleDivBySys.
        /// </summary>
        public float m_ScaleF { get { return m__ScaleDependedFromDpi / 100f; } }
        
        /// <summary>
        /// The DPI is read once and cached; -1 marks it as not yet read. Example: user 150 at 144
        /// dpi gives 150 * 96 / 144 = 100.
        /// </summary>
        private void UpdateScaleDependedFromDpi()
        {
            if (m__maxDPI < 0)
            {
                int xdpi, ydpi;
                Display.GetDPI(out xdpi, out ydpi);
                m__maxDPI = Math.Max(xdpi, ydpi);
            }
            // Floating point because m__maxDPI is a double: user 125 at 120 dpi gives 125 * 0.8 =
            // 100.
            var ss = m__ScaleDirect * (96 / m__maxDPI);
            // The cast truncates: user 130 at 144 dpi gives 86.67, and 86 is stored.
            m__ScaleDependedFromDpi = (int)ss;
            // Both global font factors are refreshed together. The first is the DPI-adjusted ratio
            // and the second is the raw user ratio.
            MyGuiScale.g_FontScaleDivBySys = m__ScaleDependedFromDpi / 100f;
            MyGuiScale.g_FontScaleUserValue = m__ScaleDirect / 100f;
        }

        /// <summary>
        /// Scale that matches the screen DPI: 144 DPI gives 150.
        /// </summary>
        public static int GetDefaultScale()
        {
            int dpiX, dpiY;
            Display.GetDPI(out dpiX, out dpiY);
            // Truncates toward zero, so 120 dpi gives 125 and 100 dpi gives 104.
            return (int)(Math.Max(dpiX, dpiY) / 96.0 * 100.0);
        }
        public int m_ScaleDirect
        {
            get
            {
                return m__ScaleDirect;
            }
            // Clamped to 50..400 percent. Every assignment recomputes the DPI-dependent scale and
            // the global font factors.
            set
            {
                // A damaged ini entry that reads as 0, for example, ends up as 50.
                if (value < 50)
                    m__ScaleDirect = 50;
                else if (value > 400)
                    m__ScaleDirect = 400;
                else
                    m__ScaleDirect = value;

                // Runs even when the clamped value is unchanged. The first time, it queries the
                // display DPI.
                UpdateScaleDependedFromDpi();
            }
        }    
       
        public TimeSpan m_TimeForOneChar
        {
            get
            {
                return m__TimeForOneChar;
            }
            set
            {
                // Clamped to 200 ms through 10 s.
                if (value < TimeSpan.FromMilliseconds(200))
                    m__TimeForOneChar = TimeSpan.FromMilliseconds(200);
                else if (value > TimeSpan.FromSeconds(10))
                    m__TimeForOneChar = TimeSpan.FromSeconds(10);
                else
                    m__TimeForOneChar = value;
            }
        }
        /// <summary>
        /// Not stored in this object: it maps to the inverted static tooltip flag of the channel
        /// list.
        /// </summary>
        public bool m_bShowHints
        {
            // The flag is static, so all UIOptions instances and channel list views see the same
            // value.
            get { return !DaldeRix.Skins.GUIChannelListView.g_DisableToolTip; }
            set { DaldeRix.Skins.GUIChannelListView.g_DisableToolTip = !value; }
        }
        public bool m_bSingleClickChannelSelect
        {
            get
            {
                return m__bSingleClickChannelSelect;
            }
            set
            {
                m__bSingleClickChannelSelect = value;
                // The bottom caption tooltip appears only without single-click select and with
                // hints on, so it depends on m_bShowHints as it is at this moment.
                DaldeRix.Skins.GUIChannelListView.g_ShowCaptionToolTipBottom = (!value) && m_bShowHints;
            }
        }
        public int m_VolumeStep
        {
            get
            {
                return m__VolumeStep;
            }
            // Clamped to 1..100.
            set
            {
                if (value > 100)
                    m__VolumeStep = 100;
                else if (value < 1)
                    m__VolumeStep = 1;
                else
                    m__VolumeStep = value;
            }
        }
        public TimeSpan m_AutoHidePanelsTime
        {
            get
            {
                return m__AutoHidePanelsTime;
            }
            // Clamped to 1..1000 seconds.
            set
            {
                if (value > TimeSpan.FromSeconds(1000))
                    m__AutoHidePanelsTime = TimeSpan.FromSeconds(1000);
                else if (value < TimeSpan.FromSeconds(1))
                    m__AutoHidePanelsTime = TimeSpan.FromSeconds(1);
                else
                    m__AutoHidePanelsTime = value;
            }
        }

        /// <summary>
        /// Sets nothing, so fields hold type defaults such as false, 0 and TimeSpan.Zero, apart
        /// from the two fields with initializers.
        /// </summary>
        public UIOptions()
        {

        }
        /// <summary>
        /// Values already in the fields serve as defaults, so SetDefault should run first. Setters
        /// clamp whatever is read back from the file.
        /// </summary>
        public void Load(NetIniFile ini)
        {
            m_ini = ini;
            
            // SingleClickSelect is applied before ShowHints, so its tooltip side effect uses the
            // old hints state.
            m_bSingleClickChannelSelect = m_ini.ReadBool("Options", "SingleClickSelect", m_bSingleClickChannelSelect);
            m_bCyclicMoving = m_ini.ReadBool("Options", "CyclicMoving", m_bCyclicMoving);
            m_bAnimation = m_ini.ReadBool("Options", "Animation", m_bAnimation);
            m_bRightMenu = m_ini.ReadBool("Options", "RightMenu", m_bRightMenu);
            // The key Scale2 holds the user value, not the DPI-adjusted one; the setter derives
            // the adjusted scale again from the cached DPI.
            m_ScaleDirect = m_ini.ReadInt("Options", "Scale2", m_ScaleDirect);
            // Stored as whole milliseconds; the int cast drops any fraction of a millisecond in
            // the fallback.
            m_TimeForOneChar = TimeSpan.FromMilliseconds(m_ini.ReadInt("Options", "TimeForOneChar", (int)m_TimeForOneChar.TotalMilliseconds));
            
            m_bSearchChannelsOnlyByNumber = m_ini.ReadBool("Options", "SearchChannelsOnlyByNumber", m_bSearchChannelsOnlyByNumber);
            m_bOldStyleOsdChannelListControl = m_ini.ReadBool("Options", "OldStyleOsdChannelListControl", m_bOldStyleOsdChannelListControl);

            m_bAdvancedInterfaceMode = m_ini.ReadBool("Options", "AdvancedInterfaceMode", m_bAdvancedInterfaceMode);
                    
            // Misc
            m_bShowHints = m_ini.ReadBool("Options", "ShowHints", m_bShowHints);
            // Read from the key MinToTrey; Save writes the same key, so both must stay in step.
            m_bShowIconInTreyBar = m_ini.ReadBool("Options", "MinToTrey", m_bShowIconInTreyBar);
            m_bShowIconInTaskBar = m_ini.ReadBool("Options", "ShowIconInTaskBar", m_bShowIconInTaskBar);

            m_bSnapToDesktopBorder = m_ini.ReadBool("Options", "SnapToDesktopBorder", m_bSnapToDesktopBorder);
            m_VolumeStep = m_ini.ReadInt("Options", "VolumeStep", m_VolumeStep);
            // Timeshift settings are static on HybridTimeShift but are stored here with the UI
            // options.
            CPC.Engines.HybridTimeShift.m_TimeshiftStep = TimeSpan.FromSeconds(m_ini.ReadInt("Options", "TimeshiftStep", (int)CPC.Engines.HybridTimeShift.m_TimeshiftStep.TotalSeconds));
            // Both timeshift values are stored in whole seconds; the int cast truncates any
            // fraction in the current value used as fallback.
            CPC.Engines.HybridTimeShift.m_MaxScaleDuration = TimeSpan.FromSeconds(m_ini.ReadInt("Options", "MaxScaleDuration", (int)CPC.Engines.HybridTimeShift.m_MaxScaleDuration.TotalSeconds));
            m_AutoHidePanelsTime = TimeSpan.FromSeconds(m_ini.ReadInt("Options", "AutoHidePanelsTime", (int)m_AutoHidePanelsTime.TotalSeconds));
            // Enums are cast from the stored ints without validation.
            m_LeftRightUsing = (ElmeVex.Actions.ELeftRightUsing)m_ini.ReadInt("Options", "LeftRightUsing", (int)m_LeftRightUsing);
            m_UpDownUsing = (ElmeVex.Actions.ELeftRightUsing)m_ini.ReadInt("Options", "UpDownUsing", (int)m_UpDownUsing);
            m_OkUsing = (ElmeVex.Actions.EOKUsing)m_ini.ReadInt("Options", "OkUsing", (int)m_OkUsing);
            m_bVolumeKeyAsUpDown10x = m_ini.ReadBool("Options", "VolumeKeyAsUpDown10x", m_bVolumeKeyAsUpDown10x);
            m_bChPlusKeyAsUpDown10x = m_ini.ReadBool("Options", "ChPlusKeyAsUpDown10x", m_bChPlusKeyAsUpDown10x);
            
            m_bEnableGuiSounds = m_ini.ReadBool("Options", "EnableGuiSounds", m_bEnableGuiSounds);
            m_DarkModeToggle = (EDarkModeToggle)m_ini.ReadInt("Options", "DarkModeToggle", (int)m_DarkModeToggle);
            m_ProgDVBVideoClick = (UIC.Actions.EAction)m_ini.ReadInt("Options", "VideoClick", (int)m_ProgDVBVideoClick);
            
            // The static 24-hour flag of the time formatter; its current value is the fallback
            // when the key is missing.
            Tools.TimeFormat.b24HTimeMode = m_ini.ReadBool("Options", "24HTimeFormat", Tools.TimeFormat.b24HTimeMode);
            
        }

        /// <summary>
        /// Writes through the ini kept by Load, not the parameter, so Load must have been called
        /// before Save.
        /// </summary>
        public void Save(NetIniFile ini)
        {
            // Each key must match the one used in Load exactly, since every setting is read back
            // by key.
            m_ini.WriteBool("Options", "SingleClickSelect", m_bSingleClickChannelSelect);
            m_ini.WriteBool("Options", "CyclicMoving", m_bCyclicMoving);
            m_ini.WriteBool("Options", "Animation", m_bAnimation);
            m_ini.WriteBool("Options", "RightMenu", m_bRightMenu);
            // Saves the user value; on the next Load the setter turns it back into the
            // DPI-adjusted scale for the display.
            m_ini.WriteInt("Options", "Scale2", m_ScaleDirect);
            m_ini.WriteInt("Options", "TimeForOneChar", (int)m_TimeForOneChar.TotalMilliseconds);
            m_ini.WriteBool("Options", "SearchChannelsOnlyByNumber", m_bSearchChannelsOnlyByNumber);
            m_ini.WriteBool("Options", "OldStyleOsdChannelListControl", m_bOldStyleOsdChannelListControl);

            m_ini.WriteBool("Options", "AdvancedInterfaceMode", m_bAdvancedInterfaceMode);

            m_ini.WriteBool("Options", "ShowHints", m_bShowHints);
            m_ini.WriteBool("Options", "MinToTrey", m_bShowIconInTreyBar);
            m_ini.WriteBool("Options", "ShowIconInTaskBar", m_bShowIconInTaskBar);

            m_ini.WriteBool("Options", "SnapToDesktopBorder", m_bSnapToDesktopBorder);
            m_ini.WriteInt("Options", "VolumeStep", m_VolumeStep);
            // Saved from the engine's static fields, so the file gets their current values even
            // when they were changed outside this object.
            m_ini.WriteInt("Options", "TimeshiftStep", (int)CPC.Engines.HybridTimeShift.m_TimeshiftStep.TotalSeconds);
            m_ini.WriteInt("Options", "MaxScaleDuration", (int)CPC.Engines.HybridTimeShift.m_MaxScaleDuration.TotalSeconds);
            m_ini.WriteInt("Options", "AutoHidePanelsTime", (int)m_AutoHidePanelsTime.TotalSeconds);
            m_ini.WriteInt("Options", "LeftRightUsing", (int)m_LeftRightUsing);
            m_ini.WriteInt("Options", "UpDownUsing", (int)m_UpDownUsing);
            m_ini.WriteInt("Options", "OkUsing", (int)m_OkUsing);
            m_ini.WriteBool("Options", "VolumeKeyAsUpDown10x", m_bVolumeKeyAsUpDown10x);
            m_ini.WriteBool("Options", "ChPlusKeyAsUpDown10x", m_bChPlusKeyAsUpDown10x);

            m_ini.WriteBool("Options", "EnableGuiSounds", m_bEnableGuiSounds);
            m_ini.WriteInt("Options", "DarkModeToggle", (int)m_DarkModeToggle);
            m_ini.WriteInt("Options", "VideoClick", (int)m_ProgDVBVideoClick);
            m_ini.WriteBool("Options", "24HTimeFormat", Tools.TimeFormat.b24HTimeMode);
        }
        public void SetDefault()
        {
            // Assigned before m_bShowHints further down, so the bottom caption tooltip flag is
            // computed from the hints state the list view already had.
            m_bSingleClickChannelSelect = true;
            m_bCyclicMoving = true;
            m_bAnimation = true;
            m_bRightMenu = false;

            int xdpi; int ydpi;
            CommonWin32.Display.GetDPI(out xdpi , out ydpi);

            // DPI as a percent of 96, for example 144 dpi gives 150. A customization string can
            // override it, and the setter then removes the DPI part again.
            int maxdpi = (int)((((double)Math.Max(xdpi, ydpi)) / 96.0) * 100.0);

            // Whatever SafeToInt returns for the customization string still passes through the
            // 50..400 clamp.
            m_ScaleDirect = Tools.MyStrings.SafeToInt(Customization._m.GetString(Customization.EStrings.FontScale, maxdpi.ToString()));
            m_TimeForOneChar = TimeSpan.FromMilliseconds(2000);
            m_bOldStyleOsdChannelListControl = false;
            m_bOldStyleOsdChannelListControl = false;
            m_bShowIconInTreyBar = true;
            m_bShowIconInTaskBar = true;
            m_bAdvancedInterfaceMode = true;
            // Writes the static tooltip flag, so resetting defaults turns hints back on for the
            // channel list view globally.
            m_bShowHints = true;
            m_VolumeStep = 10;

            // Timeshift defaults are set by the engine instance itself, not by values held here.
            CPC.Engines.HybridTimeShift._m.SetDefaultSettings();
            // Customization can replace the 5-second hide delay; the setter then clamps it to
            // 1..1000 seconds.
            m_AutoHidePanelsTime = TimeSpan.FromSeconds(Customization._m.GetIntValue(Customization.EIntValues.OsdHideTime, 5));
            m_LeftRightUsing = ElmeVex.Actions.ELeftRightUsing.TimeShift;
            m_UpDownUsing = ElmeVex.Actions.ELeftRightUsing.ChangeChannel;
            m_OkUsing = ElmeVex.Actions.EOKUsing.ChannelList;
            m_bVolumeKeyAsUpDown10x = true;
            m_bChPlusKeyAsUpDown10x = true;

            m_bEnableGuiSounds = true;

            m_bSnapToDesktopBorder = true;

            // The 24-hour mode follows the formatter's own default rather than a fixed value.
            Tools.TimeFormat.b24HTimeMode = Tools.TimeFormat.IsDefault24Mode();
        }
        
      

    }
}
