/*
 * Keeps the build's identity and capability switches as mutable static fields that customizations
 * overwrite at start, plus three classifying properties over CpcPlatform. Those properties are
 * computed on every read rather than stored, so setting CpcPlatform later changes their answers at
 * once. The capability fields are not derived from CpcPlatform and keep their values when it
 * changes.
 */
namespace CPC.Customization
{
    /// <summary>
    /// What the current platform/build can do. Values are those of the Windows desktop build;
    /// customizations change them at start.
    /// </summary>
    public static class GlobalCPC
    {
        /// <summary>
        /// Disable, Disabled, Diasble, No and NoCheck are separate values, so a test against one of
        /// them does not match the others.
        /// </summary>
        public enum ENewVersionNotification { None, Disable, Disabled, Diasble, No, NoCheck, Scheduler, AppAbout }
        /// <summary>
        /// Release is pinned at 0, so an unset EBetaType reads as Release.
        /// </summary>
        public enum EBetaType { Release = 0, NoBeta, BetaLocal }
        public enum EExtProvidersMode { Base, Strong2, Disable, NotLoadEngine }
        public enum EScreenShotMode { None, FullScreen, AlbumFull, AlbumSmall, iPad, DebugMode }

        /// <summary>
        /// With this value IsWin32WindowsCpcPlatform and IsAnyWindowsCpcPlatform are both true and
        /// IsAnyIOSPlatform is false.
        /// </summary>
        public static ECpcPlatform CpcPlatform = ECpcPlatform.Win32WindowsDesktopProvider;
        public static string ApplicationName = "ElmeVex";
        public static string VersionHistoryFileName = "history.txt";
        public static EBetaType BetaType = EBetaType.Release;
        public static ENewVersionNotification NewVersionNotification = ENewVersionNotification.Scheduler;
        public static EExtProvidersMode ExtProvidersMode = EExtProvidersMode.Base;
        /// <summary>
        /// ScreenShortMode and bScreenShortMode are separate fields; nothing in this class keeps
        /// one in step with the other.
        /// </summary>
        public static EScreenShotMode ScreenShortMode = EScreenShotMode.None;
        public static bool bScreenShortMode = false;
        public static bool bScreenShortModeHideCaptions = false;

        public static bool IsProgDVBEnginePossible = true;
        public static bool IsMeldaTraEnginePossible = true;
        public static bool IsLibVlcPossible = false;
        public static bool IsFFMpegPossible = false;
        public static bool IsFFMpegHardwarePossible = false;
        public static bool IsExternalPossible = true;
        public static bool IsExoplayerPossible = false;
        public static bool IsMediaPlayerPossible = true;
        public static bool IsMPPlusPossible = false;
        public static bool IsMPPlusHLSPossible = false;
        public static bool IsOpenMAXPossible = false;
        public static bool IsVideoToolboxPossible = false;
        public static bool IsMediaStoreRecordingPossible = false;
        public static bool IsMediaStoreRecordingMode = false;
        public static bool IsWinCodecsMode = true;
        public static bool IsSpDifPossible = true;
        public static bool Is3DPossible = true;
        public static bool IsSmb_DlnaPossible = true;
        public static bool IsDVB = true;
        public static bool IsAllowedFileOperation = true;
        public static bool bVODPossible = true;
        public static bool bRecordPossible = true;
        public static bool bSupportMultiChannel2 = true;
        public static bool bYoutubeVOD = true;
        public static bool bYoutubeSupported = true;
        /// <summary>Media server folders keep two levels of folder names in the channel list.</summary>
        public static bool bMore2Levels = false;

        public static bool IsWin32WindowsCpcPlatform
        {
            get
            {
                // Only the eight listed members return true; Win32, WinX64 and Win32_XP, for
                // example, fall through to false.
                switch (CpcPlatform)
                {
                    case ECpcPlatform.Win32WindowsDesktopProvider:
                    case ECpcPlatform.Win32WindowsDesktopProvider2:
                    case ECpcPlatform.Win32WindowsDesktopNewMeldaTra:
                    case ECpcPlatform.Win32WindowsDesktopMeldaTra:
                    case ECpcPlatform.Win32WindowsDesktopSmartRec:
                    case ECpcPlatform.Win32WindowsNative:
                    case ECpcPlatform.Win32Windows:
                    case ECpcPlatform.Win32Portable:
                        return true;
                }
                return false;
            }
        }

        /// <summary>Any Windows build (desktop, store, phone).</summary>
        public static bool IsAnyWindowsCpcPlatform
        {
            get
            {
                string s = CpcPlatform.ToString();
                // The test works on the member's name with case-sensitive prefixes: WinCE and
                // Win32_XP pass on "Win", WP81 on "WP", Pd_winMedia on "Pd_win", while win_old and
                // AndroidTV fail, so renaming a member can change its answer.
                return s.StartsWith("Win") || s.StartsWith("Pd_win") || s.StartsWith("WP") || s == "CpcUWP"
                    || s == "UniversalWindows" || s == "UniversalWP" || s == "AnyWindows" || s == "AnyWin64";
            }
        }
        /// <summary>
        /// Gives the same result as IsAnyWindowsCpcPlatform, evaluated fresh on each read.
        /// </summary>
        public static bool IsWindowsCpcPlatform { get { return IsAnyWindowsCpcPlatform; } }

        public static bool IsAnyIOSPlatform
        {
            get
            {
                // Both spellings of iOS and iPhone are listed, plus the two tvOS members;
                // Apple_iOSiPad_arm64 is not listed, so it returns false.
                switch (CpcPlatform)
                {
                    case ECpcPlatform.iOS:
                    case ECpcPlatform.Ios:
                    case ECpcPlatform.iPhone:
                    case ECpcPlatform.IPhone:
                    case ECpcPlatform.IOS9Tvos:
                    case ECpcPlatform.AnyTvOS:
                        return true;
                }
                return false;
            }
        }
    }
}
