using System.Collections.Generic;

namespace CPC.Customization
{
    /// <summary>
    /// This class is called when some differences between UI versions are required.
    /// </summary>
    public class GlobalUI
    {
        /// <summary>
        /// Needed for initial update if there is no cache yet.
        /// </summary>
        public static string LastVersionOnSiteCfgPrefix = "Droid";
        /// <summary>
        /// Is it a TV release for google play ?
        /// </summary>
        public static bool IsGoogleTV = false;

        /// <summary>
        /// Static switches read by the UI. Releases set them at startup, before the UI reads them.
        /// </summary>
        public static bool IsAdsVersion2 = false;
        /// <summary>
        /// Whether purchasing the pro version from Google is possible.
        /// </summary>
        public static bool IsPossiblePurchasePro = false;
        /// <summary>
        /// Whether Global sound level can be changed.
        /// </summary>
        public static bool IsGlobalAudioVolumePossible = false;

        /// <summary>
        /// Touch Only UI - now only AppTV.
        /// </summary>
        public static bool IsOnlyTouchUI = false;
        /// <summary>
        /// Will try to restrict log database to simple file logging and disable Import/Export EPG files.
        /// </summary>
        public static bool bFixedLogsAndNoExportImport = false;

        /// <summary>
        /// 5.6.1 We have an update for APK from the site. But it is possible that there may be TV Apps from Google Play and the installer apk will be disabled here.
        /// </summary>
        public static bool bDisableInstallApk = true;

        /// <summary>
        /// Prohibits moving images to the channel folder. Used in Music.
        /// </summary>
        public static bool bAllowLogosFromFolder = true;

        /// <summary>
        /// Valid only for a custom version
        /// </summary>
        public static bool bAccessOnlyToAppDataFolder = false;

        public static bool bPossibleAutoFitAppWindow = false;

        public static bool IsVodFavoritesSupported = false;

        /// <summary>
        /// Possibility of context menu for channels >= 5.3 beta4
        /// </summary>
        public static bool bPossibleContextMenu = false;

        /// <summary>
        /// The possibility of the "Select the channel to select" mode
        /// Excludes its display just like TVSourceRoot.
        /// </summary>
        public static bool bPossibleChListSelectMode = false;

        /// <summary>
        /// Independent menu item with all channels for the channel list
        /// (this allows you to create a menu similar to EPG).
        /// </summary>
        public static bool IsGridChannelListPossible = true;

        /// <summary>
        /// Search for name, grid (GetText and CreateGrid). ProgMusic - CreateGrid
        /// </summary>
        public static bool IsEpgGridPossible = true;
        /// <summary>
        /// Derived, so it cannot be set apart from IsEpgGridPossible.
        /// </summary>
        public static bool IsEpgGridSearchPossible { get { return IsEpgGridPossible; } }
        public static bool IsEpgGridTVPossible = true;
        public static bool IsShareFilesPosssible = false;
        /// <summary>
        /// Custom. Do not use for new applications.
        /// </summary>
        public static bool bPossibleEditList = true;
        /// <summary>
        /// Whether the lock of orientation is possible. See if it is still used.
        /// </summary>
        public static bool bPossibleLockOrientation = true;

        public static bool bPossibleEqualizer = true;
        /// <summary>
        /// Can the application startup be installed after booting.
        /// Windows now only supports run parameters.
        /// </summary>
        public static bool bPossibleStartAfterBoot = false;
        public static bool bPossibleExitDialog = true;
        public static bool bPossibleUserAgent = true;

        public static bool bPossibleSleep = false;
        public static bool bPossiblePowerOff = false;

        public static bool bPossibleToolTips = false;

        /// <summary>
        /// This is the possibility of reading files from a folder that is not located
        /// in the data folder of the application
        /// </summary>
        public static bool bPossibleOpenExternalFile { get { return GlobalCPC.IsAllowedFileOperation; } }

        /// <summary>
        /// These devices will be hidden from the user.
        /// </summary>
        public static List<BaseTypes.DeviceID> NotSupportedDevices = null;
        public static bool bDefault_ForceExitDialog = true;

        /// <summary>
        /// Returned by BaseCustom as the default for EBool.DefaultAppTopMenu.
        /// </summary>
        public static bool bDefaultTopMenu = true;

        /// <summary>
        /// When true, BaseCustom hides the TV timeline.
        /// </summary>
        public static bool bTransparentUiBackground = false;
        /// <summary>
        /// Add custom minimized and closed button in top right corner of entire window. 
        /// </summary>
        public static bool bNeedMinFullscreenAndCloseButtons = false;

        public static bool bImpossibleChangeOrientation = false;
        public static bool bIsBrightnessPossible = false;
        /// <summary>
        /// Is the frequency of the satellite transponder set in KHz or in MHz?
        /// </summary>
        public static bool bSymbolRateX1000 = false;
        /// <summary>
        /// Show buttons below video
        /// </summary>
        public static bool bOsdButtonsInBottom = false;
        /// <summary>
        /// Set false if logotypes are now needed for TV, Radio. Used in ProgMusic.
        /// In the EPG, they will not be drawn and the search will be hidden.
        /// </summary>
        public static bool bHideChannelTypeLogos = false;
        public static bool bNoProgTVUI = false;
        /// <summary>
        /// The default ratio starts as Unknow.
        /// </summary>
        public static BaseTypes.Ratio DefaultRatio = BaseTypes.Ratio.Unknow();
    }
}
