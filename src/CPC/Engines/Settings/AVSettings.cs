/*
 * Holds per-instance picture and audio options plus static, process-wide subtitle and OSD options,
 * all kept in the "AV" ini section. Load resets to defaults first and then reads every key. Save
 * always writes to EnginesSettings._Ini, not to the file Load was given. The static subtitle
 * values are always read but are written only while g_OptionsHelperChanged is set, and Save clears
 * that flag after writing.
 */
using BaseEngine;
using BaseTypes;
using System;
using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Audio/video settings. Ini section "AV"; the subtitle look is shared by all graphs and
    /// kept in static fields.
    /// </summary>
    public class AVSettings
    {
        const string SECTION = "AV";

        /// <summary>
        /// Load builds it from the stored number cast to ushort, and Save writes its Value back
        /// under the same key.
        /// </summary>
        public Ratio m_DisplayRatio;
        public ELetterBox m_LetterBoxMode;
        public E3DViewingMethod m_3DViewingMethod;
        public int m_3DParallax;
        public bool m_b3DSwappedLR;
        public string m_IccFileName;
        public int m_AudioDelayMS;
        /// <summary>
        /// SetDefault leaves this field alone; Load sets it from the ini with 0 as the fallback.
        /// </summary>
        public EChannelChangeSpeed m_ChannelChangeSpeed;
        public bool m_bKeepOsdRatio;
        public bool m_bGuiOsdMode;
        public bool m_bDetectRealVideoSize;
        public bool m_bHighQualityResize;
        public EMultiDisplayMode m_MultiDisplayMode;
        public int m_MainDisplayLeft, m_MainDisplayTop, m_MainDisplayRight, m_MainDisplayBottom;

        public static string SubtitlesFont = "Arial";
        public static float SubtitlesScale = 1f;
        public static TimeSpan SubtitlesShowTime = TimeSpan.FromSeconds(5);
        public static bool bSubtitlesBackRect;
        /// <summary> 0..1 </summary>
        public static float SubtitlesBackTransparency = 0.5f;
        public static uint SubtitlesColor = 0xFFFFFFFF;
        public static uint SubtitlesBackRectColorARGB = 0x80000000;
        public static uint SubtitlesPerimeterColor = 0xFF000000;
        public static bool bProgDvbOsd2Mode = true;
        public static bool bMeldaTraOsd2Mode = true;
        /// <summary> set by option pages when a value here changed, so Save writes them </summary>
        public static bool g_OptionsHelperChanged;

        public void SetDefault()
        {
            m_DisplayRatio = new Ratio(0);
            m_LetterBoxMode = ELetterBox.LBM_NONE;
            m_3DViewingMethod = E3DViewingMethod.E3DVVM_Source;
            m_3DParallax = 0;
            m_b3DSwappedLR = false;
            m_IccFileName = "";
            m_AudioDelayMS = 0;
            m_bKeepOsdRatio = true;
            m_bGuiOsdMode = false;
            m_bDetectRealVideoSize = true;
            m_bHighQualityResize = true;
            m_MultiDisplayMode = EMultiDisplayMode.None;
        }

        public void Load(NetIniFile ini)
        {
            // Resetting first makes the reads below that pass the current field as fallback return
            // the defaults when a key is missing; for example, a missing KeepOsdRatio gives true.
            SetDefault();
            m_DisplayRatio = new Ratio((ushort)ini.ReadInt(SECTION, "DisplayRatio", 0));
            m_LetterBoxMode = (ELetterBox)ini.ReadInt(SECTION, "LetterBox", (int)m_LetterBoxMode);
            m_3DViewingMethod = (E3DViewingMethod)ini.ReadInt(SECTION, "3DMethod", (int)m_3DViewingMethod);
            m_3DParallax = ini.ReadInt(SECTION, "3DParallax", 0);
            m_b3DSwappedLR = ini.ReadBool(SECTION, "3DSwapped", false);
            m_IccFileName = ini.ReadString(SECTION, "IccFile", "");
            m_AudioDelayMS = ini.ReadInt(SECTION, "AudioDelayMS", 0);
            m_ChannelChangeSpeed = (EChannelChangeSpeed)ini.ReadInt(SECTION, "ChannelChangeSpeed", 0);
            m_bKeepOsdRatio = ini.ReadBool(SECTION, "KeepOsdRatio", m_bKeepOsdRatio);
            m_bGuiOsdMode = ini.ReadBool(SECTION, "GuiOsdMode", m_bGuiOsdMode);
            m_bDetectRealVideoSize = ini.ReadBool(SECTION, "DetectRealVideoSize", m_bDetectRealVideoSize);
            m_bHighQualityResize = ini.ReadBool(SECTION, "HighQualityResize", m_bHighQualityResize);
            m_MultiDisplayMode = (EMultiDisplayMode)ini.ReadInt(SECTION, "MultiDisplayMode", 0);
            m_MainDisplayLeft = ini.ReadInt(SECTION, "MainDisplayLeft", 0);
            m_MainDisplayTop = ini.ReadInt(SECTION, "MainDisplayTop", 0);
            m_MainDisplayRight = ini.ReadInt(SECTION, "MainDisplayRight", 0);
            m_MainDisplayBottom = ini.ReadInt(SECTION, "MainDisplayBottom", 0);

            SubtitlesFont = ini.ReadString(SECTION, "SubtitlesFont", SubtitlesFont);
            // Stored as a whole percent: 150 gives 1.5, and the fallback 100 gives 1.0.
            SubtitlesScale = ini.ReadInt(SECTION, "SubtitlesScale", 100) / 100f;
            // Only whole seconds are stored; the fallback 5 matches the field's initial value.
            SubtitlesShowTime = TimeSpan.FromSeconds(ini.ReadInt(SECTION, "SubtitlesShowTime", 5));
            bSubtitlesBackRect = ini.ReadBool(SECTION, "SubtitlesBackRect", false);
            // Stored as a percent: 50 gives 0.5. The result stays in the documented 0..1 range
            // only if the stored number is 0..100, and nothing here clamps it.
            SubtitlesBackTransparency = ini.ReadInt(SECTION, "SubtitlesBackTransparency", 50) / 100f;
            bProgDvbOsd2Mode = ini.ReadBool(SECTION, "Osd2Mode", bProgDvbOsd2Mode);
            // Both OSD flags follow the one "Osd2Mode" key, so after Load they are always equal.
            bMeldaTraOsd2Mode = bProgDvbOsd2Mode;
        }

        public void Save()
        {
            // Writes to the shared engine ini rather than to a file passed in, so
            // EnginesSettings.Load2 must already have set _Ini.
            NetIniFile ini = EnginesSettings._Ini;
            ini.WriteInt(SECTION, "DisplayRatio", m_DisplayRatio.Value);
            ini.WriteInt(SECTION, "LetterBox", (int)m_LetterBoxMode);
            ini.WriteInt(SECTION, "3DMethod", (int)m_3DViewingMethod);
            ini.WriteInt(SECTION, "3DParallax", m_3DParallax);
            ini.WriteBool(SECTION, "3DSwapped", m_b3DSwappedLR);
            ini.WriteString(SECTION, "IccFile", m_IccFileName);
            ini.WriteInt(SECTION, "AudioDelayMS", m_AudioDelayMS);
            ini.WriteInt(SECTION, "ChannelChangeSpeed", (int)m_ChannelChangeSpeed);
            ini.WriteBool(SECTION, "KeepOsdRatio", m_bKeepOsdRatio);
            ini.WriteBool(SECTION, "GuiOsdMode", m_bGuiOsdMode);
            ini.WriteBool(SECTION, "DetectRealVideoSize", m_bDetectRealVideoSize);
            ini.WriteBool(SECTION, "HighQualityResize", m_bHighQualityResize);
            ini.WriteInt(SECTION, "MultiDisplayMode", (int)m_MultiDisplayMode);
            ini.WriteInt(SECTION, "MainDisplayLeft", m_MainDisplayLeft);
            ini.WriteInt(SECTION, "MainDisplayTop", m_MainDisplayTop);
            ini.WriteInt(SECTION, "MainDisplayRight", m_MainDisplayRight);
            ini.WriteInt(SECTION, "MainDisplayBottom", m_MainDisplayBottom);
            // Guarding on the flag leaves the stored subtitle keys untouched when no option page
            // changed them.
            if (g_OptionsHelperChanged)
            {
                ini.WriteString(SECTION, "SubtitlesFont", SubtitlesFont);
                // The cast truncates toward zero, so a scale of 1.255 is saved as 125 and reloads
                // as 1.25.
                ini.WriteInt(SECTION, "SubtitlesScale", (int)(SubtitlesScale * 100));
                // Fractional seconds are dropped; for example, 2.5 s is saved as 2.
                ini.WriteInt(SECTION, "SubtitlesShowTime", (int)SubtitlesShowTime.TotalSeconds);
                ini.WriteBool(SECTION, "SubtitlesBackRect", bSubtitlesBackRect);
                ini.WriteInt(SECTION, "SubtitlesBackTransparency", (int)(SubtitlesBackTransparency * 100));
                // The flag is cleared only after writing, so the next Save skips the subtitle keys
                // unless an option page sets it again.
                g_OptionsHelperChanged = false;
            }
        }

        public void GetOldEngine(NetIniFile ini)
        {
            // Unlike Load, this keeps the current delay when the key is missing and leaves every
            // other field as it is.
            m_AudioDelayMS = ini.ReadInt(SECTION, "AudioDelayMS", m_AudioDelayMS);
        }
    }
}
