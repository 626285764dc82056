/*
 * Holds application-wide settings in the single instance _m and maps them to keys in MeldaTra.ini.
 * It also resolves where data and config files live. SetDefault sets every field to its built-in
 * value. Load calls SetDefault, then overrides each value that is present in the ini, and Save
 * writes the values back before saving the file. The data path is decided once from
 * Installation.ini next to the executable and then cached. GetShortPath and GetLongPath swap the
 * program folder for a token, so stored paths keep working when the install folder moves.
 */
using System;
using System.IO;
using Tools;
using System.Reflection;
using CommonWin32;
using System.Diagnostics;

using System.Windows.Forms;
using NoPCL;
using API = NoPCL.API;

namespace ElmeVex
{
    public class CMyOptions
    {
        private CMyOptions()
        {
            // SetDefault looks up the data path, which records the appx flag on _m
            _m = this;
            SetDefault();
        }

        public void Load()
        {
            // Defaults are applied first, so any key missing from the file keeps its built-in
            // value.
            SetDefault();
            // Reading ProgDVB_Ini here creates m_ini, which the direct m_ini reads below depend
            // on.
            m_APSettings.Load(ProgDVB_Ini);
            UI.Load(ProgDVB_Ini);
            // The enum is stored as an int, with the current value as the fallback.
            m_DisableScreenSaverMode = (EDisableScreenSaverMode)m_ini.ReadInt("Options", "DisableScreenSaver", (int)m_DisableScreenSaverMode);
            CPC.Engines.HybridTimeShift.bDisableArchive = m_ini.ReadBool("Options", "DisableArchiveFromTimeshift", CPC.Engines.HybridTimeShift.bDisableArchive);
            m_bMuteOnMinimize = m_ini.ReadBool("Options", "MuteOnMinimize", m_bMuteOnMinimize);
            m_bStartup_SetLastChannel = m_ini.ReadBool("Options", "SetLastChannel", m_bStartup_SetLastChannel);
            m_bStartup_ShowSplashScreen = m_ini.ReadBool("Options", "ShowSplash", m_bStartup_ShowSplashScreen);
            m_bStartup_RestoreWindowMode = m_ini.ReadBool("Options", "RestoreMode", m_bStartup_RestoreWindowMode);
            MultiChannel.Load(m_ini);
            // Stored as whole seconds; the default of 5 minutes is written as 300.
            m_SchedulerAdditionTime = TimeSpan.FromSeconds((double)m_ini.ReadInt("Options", "SchedulerAdditionTime", (int)m_SchedulerAdditionTime.TotalSeconds));
            m_SchedulerMode = (ProvidersEngine.Scheduler.ESchedulerMode)m_ini.ReadInt("Options", "SchedulerMode", (int)m_SchedulerMode);
            m_SchedulerLogin = m_ini.ReadString("Options", "SchedulerLogin", m_SchedulerLogin);
            // The password is stored encoded; the fallback is the encoded current value, so a
            // missing key decodes back to it.
            m_SchedulerPassword = API.Owner.Crypt_DecodeString(m_ini.ReadString("Options", "SchedulerPassword", API.Owner.Crypt_EncodeString(m_SchedulerPassword)));
            m_NitMode = (CPC.Scanner.ENitMode)m_ini.ReadInt("Options", "NitMode", (int)m_NitMode);
            // This key falls back to true rather than to the current value.
            BaseTypes.ChannelID.g_bOldStyleIptvIDGeneration = m_ini.ReadBool("Options", "UsingUrlForIptvIDGen", true);
            // This sets the same static flag as the DisableArchiveFromTimeshift read above, so
            // this key's value wins.
            CPC.Engines.HybridTimeShift.bDisableArchive = m_ini.ReadBool("Options", "DisableArchiveForTimeshiftScale", CPC.Engines.HybridTimeShift.bDisableArchive);
            m_Snapshot.Load(m_ini);
        }
        /// <summary>
        /// UI is saved before the Options keys, and the file is written to disk only by the final
        /// ProgDVB_Ini.Save call.
        /// </summary>
        public void Save()
        {
            // Writes go through the m_ini field, so ProgDVB_Ini must already have been opened, as
            // Load does.
            UI.Save(m_ini);
            m_ini.WriteInt("Options", "DisableScreenSaver", (int)m_DisableScreenSaverMode);
            m_ini.WriteBool("Options", "MuteOnMinimize", m_bMuteOnMinimize);
            m_ini.WriteBool("Options", "SetLastChannel", m_bStartup_SetLastChannel);
            m_ini.WriteBool("Options", "ShowSplash", m_bStartup_ShowSplashScreen);
            m_ini.WriteBool("Options", "RestoreMode", m_bStartup_RestoreWindowMode);
            MultiChannel.Save(m_ini);
            m_ini.WriteInt("Options", "SchedulerAdditionTime", (int)m_SchedulerAdditionTime.TotalSeconds);
            m_ini.WriteInt("Options", "SchedulerMode", (int)m_SchedulerMode);
            m_ini.WriteString("Options", "SchedulerLogin", m_SchedulerLogin);
            m_ini.WriteString("Options", "SchedulerPassword", API.Owner.Crypt_EncodeString(m_SchedulerPassword));
            m_ini.WriteInt("Options", "NitMode", (int)m_NitMode);
            m_Snapshot.Save(m_ini);
            ProgDVB_Ini.Save();
        }
        public void SaveOldStyleIptvIDGeneration()
        {
            ProgDVB_Ini.WriteBool("Options", "UsingUrlForIptvIDGen", BaseTypes.ChannelID.g_bOldStyleIptvIDGeneration);
        }
        public void SetDefault()
        {
            MultiChannel.SetDefault();
            UI.SetDefault();
            m_APSettings.SetDefault();
            m_DisableScreenSaverMode = EDisableScreenSaverMode.DisableSS;
            m_bMuteOnMinimize = false;
            // This is a static flag of HybridTimeShift, so resetting defaults here also changes it
            // for the timeshift engine.
            CPC.Engines.HybridTimeShift.bDisableArchive = false;
            m_bStartup_SetLastChannel = true;
            m_bStartup_ShowSplashScreen = true;
            m_bStartup_RestoreWindowMode = true;
            m_SchedulerAdditionTime = new TimeSpan(0, 5, 0);
            m_SchedulerMode = ProvidersEngine.Scheduler.ESchedulerMode.MsScheduler;
            m_SchedulerLogin = "";
            m_SchedulerPassword = "";
            m_NitMode = CPC.Scanner.ENitMode.UseOnlyNitInSpecialCase;
            m_Snapshot.SetDefault();
        }
        public void Apply()
        {
        }
        /// <summary>
        /// Declared above _m, so it already holds "" when _m is constructed; static initializers
        /// run in textual order.
        /// </summary>
        static string m_MeldaTraDataPath = "";
        /// <summary>
        /// Uses Installation.ini in the executable's folder. A StoreType of "all" (any case)
        /// selects the common application data folder and "user" selects the local one; any other
        /// value keeps the executable's folder. The result always ends with a backslash.
        /// </summary>
        private static string LookApplicationDataPath()
        {
            string RootPath = GetMyRootPath();
            Tools.NetIniFile Installation = new NetIniFile(GetMyRootPathFolder().OpenFileInfo("Installation.ini"), true, null);

            string StoreType = Installation.ReadString("Main", "StoreType", "");

            if (StoreType.ToLower() == "all") RootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\MeldaTra\\";
            if (StoreType.ToLower() == "user") RootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\MeldaTra\\";
            // This writes to _m, so it needs the constructor to have set _m before the first path
            // lookup.
            _m.m_bAppxMode = Installation.ReadBool("Main", "appx", false);
            // CreateDirectory does nothing for folders that already exist, so this is harmless on
            // every run.
            Directory.CreateDirectory(RootPath + "Record");
            Directory.CreateDirectory(RootPath + "Channels");
            Directory.CreateDirectory(RootPath + "ts");
            return RootPath;
        }

        /// <summary>
        /// The only instance; the constructor is private.
        /// </summary>
        public static CMyOptions _m = new CMyOptions();

        public bool m_bNoGraphMode = false;
        public bool m_bProgTvMode = false;
        public bool m_bAppxMode = false;
        public EDisableScreenSaverMode m_DisableScreenSaverMode = EDisableScreenSaverMode.DisableSS;
        public bool m_bMuteOnMinimize = false;
        public bool m_bStartup_SetLastChannel = true;
        public bool m_bStartup_ShowSplashScreen = true;
        public bool m_bStartup_RestoreWindowMode = true;
        public BaseEngine.ModuleInfo m_MediaServer = new BaseEngine.ModuleInfo();
        public TimeSpan m_SchedulerAdditionTime = new TimeSpan(0, 5, 0);
        public ProvidersEngine.Scheduler.ESchedulerMode m_SchedulerMode = ProvidersEngine.Scheduler.ESchedulerMode.MsScheduler;

        public string m_SchedulerLogin = "";
        public string m_SchedulerPassword = "";
        public bool m_bForceDebugMode = false;
        public CPC.Scanner.ENitMode m_NitMode = CPC.Scanner.ENitMode.UseOnlyNitInSpecialCase;
        public string m_UploadKey = "";
        public bool m_DisableArchiveForTimeshiftScale
        {
            get
            {
                return CPC.Engines.HybridTimeShift.bDisableArchive;
            }
            set
            {
                // The key is written only when the value actually changes.
                if (CPC.Engines.HybridTimeShift.bDisableArchive != value)
                {
                    CPC.Engines.HybridTimeShift.bDisableArchive = value;
                    m_ini.WriteBool("Options", "DisableArchiveForTimeshiftScale", CPC.Engines.HybridTimeShift.bDisableArchive);
                }
            }
        }
        public bool bAllowUploadChannels
        {
            get
            {
                // When the key is missing the default is the opposite of appx mode: true normally,
                // false for appx installs.
                return ProgDVB_Ini.ReadBool("Options", "UploadOnlineChannels", !_m.m_bAppxMode);
            }
            set
            {
                ProgDVB_Ini.WriteBool("Options", "UploadOnlineChannels", value);
            }
        }
        public bool bConfigNoGraphMode
        {
            get
            {
                return ProgDVB_Ini.ReadBool("Options", "NoGraphMode", false);
            }
            set
            {
                ProgDVB_Ini.WriteBool("Options", "NoGraphMode", value);
            }
        }

        /// <summary>
        /// Token that stands for the program folder inside stored paths.
        /// </summary>
        static private string m_ProgramPathID = "%PROGRAM_DIR%";

        public static string GetApplicationDataPath()
        {
            // An empty string means the path has not yet been looked up; after the first call the
            // cached value is returned.
            if (m_MeldaTraDataPath == "")
            {
                m_MeldaTraDataPath = LookApplicationDataPath();
            }
            return m_MeldaTraDataPath;
        }
        public static PclFolder GetApplicationDataPathFolder()
        {
            return API.Owner.Folder_FromPath(GetApplicationDataPath());
        }

        public static string GetMyRootPath()
        {
            // Always ends with a backslash, so file names can be appended directly.
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
        }
        public static PclFolder GetMyRootPathFolder()
        {
            return API.Owner.Folder_FromPath(GetMyRootPath());
        }

        public static string GetUIConfigName()
        {
            return GetApplicationDataPath() + "MeldaTra.ini";
        }
        // Main settings file, the same one ProgDVB_Ini opens.
        public static string GetConfigName()
        {
            return GetUIConfigName();
        }
        public static string GetEngineConfigName()
        {
            return GetApplicationDataPath() + "MeldaTraEngine.ini";
        }
        public static string GetEngineModulesConfigName()
        {
            return GetApplicationDataPath() + "MeldaTraModules.ini";
        }
        private static NetIniFile m_ini = null;
        public static NetIniFile ProgDVB_Ini
        {
            get
            {
                if (m_ini == null)
                {
                    // Opened lazily on first access and shared by every reader and writer of
                    // MeldaTra.ini.
                    m_ini = new NetIniFile(GetApplicationDataPathFolder().OpenFileInfo("MeldaTra.ini"), false, null);
                }
                return m_ini;
            }
        }

        /// <summary>
        /// Example: with root C:\Prog\ trimmed to C:\Prog, C:\Prog\skins\a.png becomes
        /// %PROGRAM_DIR%\skins\a.png. The prefix match ignores case, and a name no longer than the
        /// root is returned unchanged.
        /// </summary>
        public static string GetShortPath(string file_name)
        {
            string Root = GetMyRootPath();
            if (Root.Length > 0 && Root[Root.Length - 1] == '\\')
            {
                Root = Root.Substring(0, Root.Length - 1);
            }
            if (file_name.Length > Root.Length && file_name.Substring(0, Root.Length).ToLower() == Root.ToLower())
            {
                return m_ProgramPathID + file_name.Substring(Root.Length);
            }
            return file_name;
        }
        /// <summary>
        /// Reverses GetShortPath: %program_dir%\skins\a.png, matched in any case, becomes
        /// C:\Prog\skins\a.png. Names without the token pass through unchanged.
        /// </summary>
        static public string GetLongPath(string file_name)
        {
            if (file_name.Length > m_ProgramPathID.Length && file_name.Substring(0, m_ProgramPathID.Length).ToLower() == m_ProgramPathID.ToLower())
            {
                string Root = GetMyRootPath();
                if (Root.Length > 0 && Root[Root.Length - 1] == '\\')
                {
                    Root = Root.Substring(0, Root.Length - 1);
                }
                return Root + file_name.Substring(m_ProgramPathID.Length);
            }
            return file_name;
        }


        #region Snapshot

        public ElmeVex.bc.Options.SnapshotOptions m_Snapshot = new ElmeVex.bc.Options.SnapshotOptions();

        #endregion

        #region SomeSection

        /// <summary>
        /// The process affinity mask captured when the options object is built.
        /// </summary>
        IntPtr m_DefaultProcessorMask = System.Diagnostics.Process.GetCurrentProcess().ProcessorAffinity;

        #endregion SomeSection

        public ElmeVex.bc.Options.MultiChannelOptions MultiChannel = new ElmeVex.bc.Options.MultiChannelOptions();
        public ElmeVex.bc.Options.UIOptions UI = new ElmeVex.bc.Options.UIOptions();
        public CPC.Engines.AP.AudioProcessorSettings m_APSettings = new CPC.Engines.AP.AudioProcessorSettings();

        /// <summary>
        /// Saved to the ini as its integer value, so renumbering members would change the meaning
        /// of existing settings files.
        /// </summary>
        public enum EDisableScreenSaverMode
        {
            NoDisable = 0,
            DisableSS = 1,
            DisableOnlyForTVChannels = 2,
        }
    }
}
