/*
 * Holds the DVB tuner and scanner options, including a nested USALS dish position, and moves them
 * between the "DVB" ini section and memory. The constructor calls SetDefault, so m_Usals is never
 * null on a new object. Load resets first and then reads each key, and Save writes everything back
 * to EnginesSettings._Ini. Coordinates go through the ini as invariant-culture strings, and
 * durations as whole milliseconds.
 */
using System;
using Tools;

namespace CPC.Engines.Settings
{
    /// <summary>
    /// Settings of the DVB device engine. Ini section "DVB".
    /// </summary>
    public class DVBEngineSettings
    {
        /// <summary>
        /// USALS (motorised dish) position of the receiver, degrees.
        /// </summary>
        public class SUsalsSettings
        {
            public bool m_bEnabled;
            public double m_Latitude;
            public double m_Longitude;
            /// <summary>
            /// Stored in the ini as whole milliseconds; the default is 500 ms per degree.
            /// </summary>
            public TimeSpan m_PositionerDelayPerDegree;
        }

        const string SECTION = "DVB";

        public SUsalsSettings m_Usals;
        public CPC.Scanner.ENitMode m_NitMode;
        public bool m_bLockTunerEveryChannelChange;
        public bool m_bSendDiseqCommandEveryLock;
        public bool m_bEnableCI;
        /// <summary> symbol rates below this are skipped by the scanner </summary>
        public int m_MinSymbolRate;
        /// <summary>
        /// Stored in the ini as whole milliseconds; zero by default.
        /// </summary>
        public TimeSpan m_AdditionDelayAfterSetTransponder;
        public bool m_bPlayTimePmtParser;
        public bool m_bPlayTimePatParser;
        public bool m_bDualTunerEnabled;
        public bool m_bRefreshChannelForNetworkChannel;

        public DVBEngineSettings()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            // A fresh object is created on each call, so a reference to the old m_Usals taken
            // before SetDefault or Load no longer sees these values.
            m_Usals = new SUsalsSettings { m_PositionerDelayPerDegree = TimeSpan.FromMilliseconds(500) };
            // This is the enum member whose value is 0, the same value Load falls back to.
            m_NitMode = default(CPC.Scanner.ENitMode);
            m_bLockTunerEveryChannelChange = false;
            m_bSendDiseqCommandEveryLock = false;
            m_bEnableCI = true;
            m_MinSymbolRate = 0;
            m_AdditionDelayAfterSetTransponder = TimeSpan.Zero;
            m_bPlayTimePmtParser = true;
            m_bPlayTimePatParser = true;
            m_bDualTunerEnabled = false;
            m_bRefreshChannelForNetworkChannel = false;
        }

        /// <summary>
        /// Returns 0 both for a missing key (the fallback "0") and for text that is not an
        /// invariant number. For example, "51,5" fails because Float allows a decimal point but no
        /// comma, while "51.5" and "5.15e1" both give 51.5.
        /// </summary>
        static double ReadDouble(NetIniFile ini, string key)
        {
            double d;
            return double.TryParse(ini.ReadString(SECTION, key, "0"), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public void Load(NetIniFile ini)
        {
            // Resetting first leaves the defaults in place for keys missing from the ini, and
            // replaces m_Usals before its fields are filled.
            SetDefault();
            m_Usals.m_bEnabled = ini.ReadBool(SECTION, "UsalsEnabled", false);
            m_Usals.m_Latitude = ReadDouble(ini, "UsalsLatitude");
            m_Usals.m_Longitude = ReadDouble(ini, "UsalsLongitude");
            m_Usals.m_PositionerDelayPerDegree = TimeSpan.FromMilliseconds(ini.ReadInt(SECTION, "PositionerDelayPerDegree", 500));
            m_NitMode = (CPC.Scanner.ENitMode)ini.ReadInt(SECTION, "NitMode", 0);
            m_bLockTunerEveryChannelChange = ini.ReadBool(SECTION, "LockTunerEveryChannel", false);
            m_bSendDiseqCommandEveryLock = ini.ReadBool(SECTION, "SendDiseqEveryLock", false);
            m_bEnableCI = ini.ReadBool(SECTION, "EnableCI", true);
            m_MinSymbolRate = ini.ReadInt(SECTION, "MinSymbolRate", 0);
            m_AdditionDelayAfterSetTransponder = TimeSpan.FromMilliseconds(ini.ReadInt(SECTION, "DelayAfterSetTransponder", 0));
            m_bPlayTimePmtParser = ini.ReadBool(SECTION, "PmtParser", true);
            m_bPlayTimePatParser = ini.ReadBool(SECTION, "PatParser", true);
            m_bDualTunerEnabled = ini.ReadBool(SECTION, "DualTuner", false);
            m_bRefreshChannelForNetworkChannel = ini.ReadBool(SECTION, "RefreshNetworkChannel", false);
        }

        public void Save()
        {
            NetIniFile ini = EnginesSettings._Ini;
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            ini.WriteBool(SECTION, "UsalsEnabled", m_Usals.m_bEnabled);
            // Invariant culture keeps the decimal separator a dot on every locale, which is what
            // ReadDouble expects when it reads the value back.
            ini.WriteString(SECTION, "UsalsLatitude", m_Usals.m_Latitude.ToString(inv));
            ini.WriteString(SECTION, "UsalsLongitude", m_Usals.m_Longitude.ToString(inv));
            // Truncated to whole milliseconds; for example, 500.7 ms is saved as 500.
            ini.WriteInt(SECTION, "PositionerDelayPerDegree", (int)m_Usals.m_PositionerDelayPerDegree.TotalMilliseconds);
            ini.WriteInt(SECTION, "NitMode", (int)m_NitMode);
            ini.WriteBool(SECTION, "LockTunerEveryChannel", m_bLockTunerEveryChannelChange);
            ini.WriteBool(SECTION, "SendDiseqEveryLock", m_bSendDiseqCommandEveryLock);
            ini.WriteBool(SECTION, "EnableCI", m_bEnableCI);
            ini.WriteInt(SECTION, "MinSymbolRate", m_MinSymbolRate);
            ini.WriteInt(SECTION, "DelayAfterSetTransponder", (int)m_AdditionDelayAfterSetTransponder.TotalMilliseconds);
            ini.WriteBool(SECTION, "PmtParser", m_bPlayTimePmtParser);
            ini.WriteBool(SECTION, "PatParser", m_bPlayTimePatParser);
            ini.WriteBool(SECTION, "DualTuner", m_bDualTunerEnabled);
            ini.WriteBool(SECTION, "RefreshNetworkChannel", m_bRefreshChannelForNetworkChannel);
        }

        public void GetOldEngine(NetIniFile ini)
        {
            // Only the coordinates are read here. Unlike AVSettings.GetOldEngine, a missing key
            // sets the value to 0 rather than keeping the current one.
            m_Usals.m_Latitude = ReadDouble(ini, "UsalsLatitude");
            m_Usals.m_Longitude = ReadDouble(ini, "UsalsLongitude");
        }
    }
}
