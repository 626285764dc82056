/*
 * Plain data holders with public fields that carry engine details, settings applied before
 * initialization, and runtime options. They contain no logic apart from a method that returns a
 * constant wrapper version and constructors that leave fields at their defaults.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace MinoBex
{
    /// <summary>
    /// Only public fields, filled by whoever creates the object; nothing here checks or derives
    /// their values.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class CAboutEngine
    {
        public string m_ExtName;
        public ERegistrationState m_RegistrationState;
        public ELicenceType m_LicenceType;
        public int m_EngineApiVersion;
        public int m_TrialDays;
        public int m_EngineVerion;
        public int m_ModuleApiVersion;
        public int m_PluginApiVersion;
        public bool m_bRelease;
        public bool m_bX64;
        public string m_CurDevice;
        public bool m_bNextGen;
        public bool m_bProgDVBActived;
        public bool m_bProgTvActived;

        /// <summary>
        /// Constant version of this wrapper, which can be compared with the engine's reported API
        /// versions.
        /// </summary>
        public int GetApiVersionOfWrapper()
        {
            // The value is fixed in code, so it changes only when this method is edited.
            return 171;
        }
    }

    /// <summary>
    /// Settings gathered before initialization; the constructor sets the path fields explicitly.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class CPreinitialization
    {
        public bool m_bNoGraphMode;
        public string m_ConfigPath2;
        public string m_ConfigFileName;
        public bool m_bCheckLastGoodExit;
        public bool m_bRestartApplication;
        public bool m_bEnableCrashReport;
        public bool m_bEnableTimeShiftIconsGeneration;
        /// <summary>
        /// Path for log files
        /// </summary>
        public string m_LogsPath;
        public int m_LogLevel;

        /// <summary>
        /// Path fields start as null and the icon generation flag starts off. The other fields keep
        /// their default values.
        /// </summary>
        public CPreinitialization()
        {
            // These assignments give the same values the fields would have by default, so null
            // paths and disabled icon generation hold for any new instance.
            m_ConfigPath2 = null;
            m_ConfigFileName = null;
            m_LogsPath = null;
            m_bEnableTimeShiftIconsGeneration = false;
        }
    }

    /// <summary>
    /// Runtime options held only as fields; nothing here validates them.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class COptions
    {
        public bool m_bRefreshChannelForNotNetworkChannel;
        public bool m_bSendDiseqCommandEveryLock;
        public bool m_bLockTunerEveryChannelChange;
        public bool m_bPlayTimePmtParser;
        public bool m_bPlayTimePatParser;
        public bool m_bDisableScreenSaver;
        public TimeSpan m_AdditionDelayAfterSetTransponder;
        public bool m_bEnableCI;
        public bool m_bUseOnlyOneCPU;
        public ProcessPriorityClass m_ProcessPriority;
        public bool m_bDebug_ShowAllMessages;
        public int m_MinSymbolRate;

        /// <summary>
        /// The empty constructor leaves every flag false, m_MinSymbolRate at zero and
        /// m_AdditionDelayAfterSetTransponder at TimeSpan.Zero.
        /// </summary>
        public COptions()
        {
        }
    }
}
