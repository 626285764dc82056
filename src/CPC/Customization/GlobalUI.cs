/*
 * Static switches that the platform layer sets and the customization classes read to enable or
 * restrict UI features; for example, IsHide reads bTransparentUiBackground and the bool defaults
 * read bDefaultTopMenu.
 */
using BaseTypes;
using System.Collections.Generic;
using Tools;

namespace CPC.Customization
    {
    public class GlobalUI
        {
        public static string LastVersionOnSiteCfgPrefix      = "Droid";
        public static bool IsGoogleTV          = false;
        public static bool IsAdsVersion2       = false;
        public static bool IsPossiblePurchasePro       = false;
        public static bool IsGlobalAudioVolumePossible    = false;
        public static bool IsOnlyTouchUI        = false;
        public static bool bFixedLogsAndNoExportImport = false;
        public static bool bDisableInstallApk = true;
        public static bool bAllowLogosFromFolder = true;
        public static bool bAccessOnlyToAppDataFolder = false;
        public static bool bPossibleAutoFitAppWindow = false;
        public static bool IsVodFavoritesSupported=false;
        public static bool bPossibleContextMenu=false;
        public static bool bPossibleChListSelectMode=false;
        public static bool IsGridChannelListPossible= true;
        public static bool IsEpgGridPossible = true;
        public static bool IsEpgGridTVPossible = true;
        public static bool IsShareFilesPossible   = false;
        public static bool bPossibleEditList = true;
        public static bool bPossibleLockOrientation = true;
        public static bool bPossibleEqualizer= true;
        public static bool bPossibleStartAfterBoot=false;
 
        public static bool bPossibleExitDialog = true;
        public static bool bPossibleUserAgent = true;
        public static bool bPossibleSleep = false;
        public static bool bPossiblePowerOff = false;
        public static bool bPossibleToolTips = false;
        /// <summary>
        /// A null value means no device is excluded. NormalVersion.IsHideThisDevice returns false
        /// without iterating in that case.
        /// </summary>
        public static List<DeviceID> NotSupportedDevices = null;
        public static bool bDefault_ForceExitDialog = true;
        public static bool bDefaultTopMenu = true;
        /// <summary>
        /// When true, BaseCustom.IsHide hides TimelineTV.
        /// </summary>
        public static bool bTransparentUiBackground = false; // transparent backgroud and UI under him
        public static bool bNeedMinFullscreenAndCloseButtons = false;
        public static bool bImpossibleChangeOrientation = false;
        public static bool bIsBrightnessPossible = false;
        public static bool bSymbolRateX1000 = false;
        public static bool bOsdButtonsInBottom = false;
        public static bool bHideChannelTypeLogos = false;
        /// <summary> Raised while a click lands on an already checked TV source. </summary>
        public static bool bNeedDisableOfSourceButton = false;

        /// <summary>
        /// Follows IsEpgGridPossible, so disabling the EPG grid also disables its search.
        /// </summary>
        public static bool IsEpgGridSearchPossible { get { return IsEpgGridPossible; } }
        /// <summary>
        /// Read live from GlobalCPC on each access, not stored here.
        /// </summary>
        public static bool bPossibleOpenExternalFile { get { return GlobalCPC.IsAllowedFileOperation; } }
        public static bool bNoProgTVUI = false;

        /// <summary>
        /// Default aspect ratio, which starts in the unknown state.
        /// </summary>
        public static Ratio DefaultRatio = Ratio.Unknow();
        }
    }
